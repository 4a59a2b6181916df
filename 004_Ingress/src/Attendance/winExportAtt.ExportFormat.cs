/*
 * Part of an attendance export window: it checks a typed export format pattern, records numbered
 * print flags on the shared obj, turns device names into IDs, and writes audit records for a date
 * and time range to a file. SetPrintFlag fills obj, which ExportAuditDataType1 passes to its data
 * query together with columns built from dtFieldsInUse. Both export methods build the range from
 * the datStart and datEnd pickers and move the end one minute later. They then choose a writer
 * from the extension of the path in txtPath. Swap reorders an observable collection in place, and
 * DoEvents lets queued dispatcher work run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winExportAtt.xaml
    /// </summary>
    public partial class winExportAtt : DXWindow
    {
        /// <summary>
        /// Sets one boolean on the shared obj, picked by the string key "1" through "11". Any other
        /// key, including null, matches no case and leaves obj unchanged. The flags set here are
        /// later passed with obj to the data query in ExportAuditDataType1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPrintFlag(string a, bool b)
        {
            switch (a)
            {
                case "1":
                    obj.isFirst = b;
                    break;
                case "2":
                    obj.isSecond = b;
                    break;
                case "3":
                    obj.isThird = b;
                    break;
                case "4":
                    obj.isFourth = b;
                    break;
                case "5":
                    obj.isFifth = b;
                    break;
                case "6":
                    obj.isSixth = b;
                    break;
                case "7":
                    obj.isSeventh = b;
                    break;
                case "8":
                    obj.isNinth = b;
                    break;
                case "9":
                    obj.isEighth = b;
                    break;
                case "10":
                    obj.isTenth = b;
                    break;
                case "11":
                    obj.isEleventh = b;
                    break;
            }
        }
        /// <summary>
        /// Splits the pattern into runs of the same repeated character. For example, "DD-MM-YYYY"
        /// gives "DD", "-", "MM", "-", "YYYY". A run is added when the character changes, and the
        /// last run is added when the loop reaches the final index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> SplitFormatTokens(string a)
        {
            List<string> result = new List<string>();
            string text = string.Empty;
            string text2 = string.Empty;
            for (int i = 0; i < a.Length; i++)
            {
                string text3 = a[i].ToString();
                // text2 holds the previous character, so a run continues only while the current
                // character equals the one before it.
                if (i != 0)
                {
                    text2 = a[i - 1].ToString();
                }
                if (i == 0)
                {
                    text = text3;
                }
                else
                {
                    if (text3 == text2)
                    {
                        text += text3;
                    }
                    else
                    {
                        result.Add(text);
                        text = text3;
                    }
                    if (text.Length > 0 && i == a.Length - 1)
                    {
                        result.Add(text);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns true only when the trimmed format is not empty and every checked run has an
        /// accepted length. Letters without a length rule (F, N, T, U, A, C, X) and characters such
        /// as separators are accepted at any length. Messages are appended to err, not written over
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool VerifyExportFormat(ref string err)
        {
            bool result = false;
            string text = txtExportFormat.Text.Trim();
            List<string> list = new List<string>();
            List<string> list2 = new List<string>();
            int length = text.Length;
            // An empty or blank format skips every check and returns false, leaving err as it was.
            if (text.Trim() != "")
            {
                list = SplitFormatTokens(text);
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        int length2 = list[i].Length;
                        // Only the first character of a run matters, because SplitFormatTokens
                        // gives runs of one repeated character. The case of the letter is
                        // significant: 'M' is month and 'm' is minute.
                        char c = list[i][0];
                        switch (c)
                        {
                            case 'D':
                                if (length2 != 2)
                                {
                                    result = false;
                                    list2.Add("Day : DD");
                                }
                                break;
                            case 'F':
                                break;
                            case 'M':
                                if (length2 != 2)
                                {
                                    result = false;
                                    list2.Add("Month : MM");
                                }
                                break;
                            case 'N':
                                break;
                            case 'Y':
                                // Year is the only field that accepts two lengths. For example,
                                // "YYY" has length 3 and adds the year message.
                                if (length2 != 2 && length2 != 4)
                                {
                                    result = false;
                                    list2.Add("Year : YY or YYYY");
                                }
                                break;
                            case 'h':
                                if (length2 != 2)
                                {
                                    result = false;
                                    list2.Add("Hour : hh");
                                }
                                break;
                            case 'm':
                                if (length2 != 2)
                                {
                                    result = false;
                                    list2.Add("Minute : mm");
                                }
                                break;
                            case 's':
                                if (length2 != 2)
                                {
                                    result = false;
                                    list2.Add("Second : ss");
                                }
                                break;
                            case 'T':
                                break;
                            case 'U':
                                break;
                            case 'A':
                            case 'C':
                            case 'X':
                                break;
                        }
                    }
                }
                // The result set inside the loop is not the answer; only this check on the message
                // count decides it. For example, "D-MM" gives the single message "Day : DD". Two
                // failures are joined as "Day : DD - Month : MM".
                if (list2.Count == 0)
                {
                    result = true;
                }
                else
                {
                    for (int j = 0; j < list2.Count; j++)
                    {
                        err += list2[j];
                        if (j != list2.Count - 1)
                        {
                            err += " - ";
                        }
                    }
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a DataTable filter of the form Name in ('A','B'). Each name is trimmed and its
        /// single quotes are doubled, so "B'C" becomes 'B''C'. Returns the third column of each
        /// matching row of Function.DeviceID() as a comma-separated list. When a is true, each
        /// value is wrapped in quotes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDeviceIds(List<string> split, bool a)
        {
            string expression = "";
            foreach (string text in split)
            {
                expression = expression + "'" + text.Trim().Replace("'", "''") + "',";
            }
            // Drops the trailing comma. The closing parenthesis then pairs with the opening "(" added
            // in the Select call below.
            expression = clsCommon.RemoveLastChar(expression, 1);
            expression += ")";
            DataTable dataTable = Function.DeviceID();
            StringBuilder stringBuilder = new StringBuilder();
            DataRow[] array = dataTable.Select("Name in (" + expression);
            foreach (DataRow dataRow in array)
            {
                if (a)
                {
                    stringBuilder.Append("'" + dataRow[2] + "'").Append(",");
                }
                else
                {
                    stringBuilder.Append(dataRow[2]).Append(",");
                }
            }
            // The trailing comma is removed, so for example "'5','7'," is returned as "'5','7'".
            string text2 = stringBuilder.ToString();
            return clsCommon.RemoveLastChar(text2, 1);
        }
        /// <summary>
        /// Exchanges the positions of two items. If either item is missing, or both resolve to the
        /// same index, the collection is left unchanged. IndexOf gives the first occurrence, so
        /// with duplicate items the first copies are the ones moved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Swap<T>(ObservableCollection<T> collection, T obj1, T obj2)
        {
            if (!collection.Contains(obj1) || !collection.Contains(obj2))
            {
                return;
            }
            List<int> list = new List<int>
            {
                collection.IndexOf(obj1),
                collection.IndexOf(obj2)
            };
            if (list[0] == list[1])
            {
                return;
            }
            // Sorting lets the higher index be removed first, so the lower index still points at
            // the right slot. For example, swapping y and w in [x,y,z,w] uses indices 1 and 3.
            // Removing both gives [x,z]. Inserting w at 1 and then y at 3 gives [x,w,z,y].
            list.Sort();
            List<T> list2 = new List<T>
            {
                collection[list[0]],
                collection[list[1]]
            };
            collection.RemoveAt(list[1]);
            collection.RemoveAt(list[0]);
            collection.Insert(list[0], list2[1]);
            collection.Insert(list[1], list2[0]);
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends when a Background-priority callback runs. By
        /// then, queued work of higher priority, such as input and rendering, has been processed,
        /// so the window can update during a long operation on the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoEvents()
        {
            DispatcherFrame dispatcherFrame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, (SendOrPostCallback)delegate (object parameter)
            {
                ((DispatcherFrame)parameter).Continue = false;
            }, dispatcherFrame);
            Dispatcher.PushFrame(dispatcherFrame);
        }

        /// <summary>
        /// Returns true only when the rows were written to a file through a matching extension
        /// case. Finding no rows, choosing the non-file output, an unmatched extension or any
        /// exception all return false. Exceptions are caught and discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExportAuditDataType1(string sDateFrom, string sDateTo, string sTimeFrom, string sTimeTo, string sUserList, string sDeviceList, ref string sSavePath, bool _bIsInvalid)
        {
            bool flag = false;
            int sTotalPageCount = 0;
            int iPageNo = 0;
            int iPageRow = 0;
            try
            {
                gridControl2.Columns.Clear();
                // Each field in use becomes a grid column. A single field of type String sets
                // flag, which the data query receives. The Width values of the fields with Order 1
                // and Order 2 are passed on to the padded PDF writer.
                foreach (DataRow row in dtFieldsInUse.Rows)
                {
                    if (row["Type"].ToString() == "String")
                    {
                        flag = true;
                    }
                    gridControl2.Columns.Add(new GridColumn
                    {
                        FieldName = row["AttributeName"].ToString(),
                        Header = row["DisplayName"].ToString()
                    });
                    if (row["Order"].ToString() == "1")
                    {
                        iPageNo = clsCommon.ToInt(row["Width"]);
                    }
                    if (row["Order"].ToString() == "2")
                    {
                        iPageRow = clsCommon.ToInt(row["Width"]);
                    }
                }
                sSavePath = txtPath.Text.Trim();
                // The text after the last backslash and then after the last dot is taken as the
                // extension. It is compared ignoring case; an extension that matches no case
                // writes nothing and the method returns false.
                string[] array = sSavePath.Split(new char[1]
                {
                    '\\'
                });
                string[] array2 = array[array.Length - 1].Split(new char[1]
                {
                    '.'
                });
                // The append checkbox is passed to the text writers as "1" or "0".
                string arg = chkAppend.IsChecked == true ? "1" : "0";
                // The start is the date from datStart plus the formatted start time. The end is
                // the date from datEnd plus the end time, moved one minute later. For example, an
                // end time of 17:30 is queried as 17:31, so records inside the final minute fall
                // within the range.
                sDateFrom = datStart.DateTime.ToString("yyyy-MM-dd") + " " + clsFuncs.ProcessDateTimeFormat(sTimeFrom, true);
                string text2 = datEnd.DateTime.ToString("yyyy-MM-dd") + " " + clsFuncs.ProcessDateTimeFormat(sTimeTo, true);
                sDateTo = clsCommon.ToDateFormat_24Hour(clsCommon.ToDateTime(text2).AddMinutes(1.0).ToString());
                // The query also receives obj, with its print flags from SetPrintFlag. It fills
                // sTotalPageCount by reference.
                using (DataTable dataTable2 = Function.ExportAuditData_GetTable_Type1(sUserList, sDeviceList, sDateFrom, sDateTo, obj, flag, ref sTotalPageCount, _bIsInvalid))
                {
                    if (dataTable2.Rows.Count > 0)
                    {
                        // When the file output option is not selected, the rows go to DatxExportData_list
                        // and the method returns false even though data was found.
                        if (rdbOutputPath.IsChecked == true)
                        {
                            // The grid is bound and its edits committed before
                            // PrintableControlLink is built, because the xls and xlsx fallback
                            // paths export what the grid view shows.
                            gridControl2.ItemsSource = dataTable2;
                            gridControl2.View.CommitEditing();
                            PrintableControlLink printableControlLink = new PrintableControlLink((TableView)gridControl2.View);
                            string text3 = array2[array2.Length - 1];
                            switch (text3.ToLowerInvariant())
                            {
                                // The PDF case writes the table through WriteDataTablePadded,
                                // passing the widths of the Order 1 and Order 2 fields.
                                case "pdf":
                                    WriteDataTablePadded(dataTable2, sSavePath, "", arg, iPageNo, iPageRow);
                                    break;
                                case "xls":
                                    // When this check is true, both spreadsheet types go through
                                    // ExportToExcelByLines, with the bool telling xlsx from xls. Otherwise
                                    // the grid link exports with the sheet name "Audit Data".
                                    if (IsExcelInstalled())
                                    {
                                        ExportToExcelByLines(dataTable2, sSavePath, false);
                                    }
                                    else
                                    {
                                        XlsExportOptions obj = new XlsExportOptions
                                        {
                                            SheetName = "Audit Data"
                                        };
                                        printableControlLink.ExportToXls(sSavePath ?? "", obj);
                                    }
                                    break;
                                // Files with the htm extension go to WriteDataTable with the
                                // window's _delimeter and the append flag.
                                case "htm":
                                    WriteDataTable(dataTable2, sSavePath, _delimeter, arg);
                                    break;
                                case "xlsx":
                                    if (IsExcelInstalled())
                                    {
                                        ExportToExcelByLines(dataTable2, sSavePath, true);
                                    }
                                    else
                                    {
                                        XlsxExportOptions obj2 = new XlsxExportOptions
                                        {
                                            SheetName = "Audit Data"
                                        };
                                        printableControlLink.ExportToXlsx(sSavePath ?? "", obj2);
                                    }
                                    break;
                                default:
                                    return false;
                            }
                            return true;
                        }
                        DatxExportData_list(dataTable2);
                        return false;
                    }
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No_Item_Found"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Runs the same date range logic as ExportAuditDataType1, but uses the second audit query
        /// and needs IsExcelInstalled() to be true before it writes anything. The extension match
        /// here is case-sensitive. "pdf" and "html" go to ExportAuditDataFile, whose bool selects
        /// html. Any other extension writes nothing yet returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExportAuditDataType2(string sDateFrom, string sDateTo, string sTimeFrom, string sTimeTo, string sUserList, string sDeviceList, ref string sSavePath, bool _bIsInvalid)
        {
            try
            {
                sDateFrom = datStart.DateTime.ToString("yyyy-MM-dd") + " " + clsFuncs.ProcessDateTimeFormat(sTimeFrom, true);

                string text2 = datEnd.DateTime.ToString("yyyy-MM-dd") + " " + clsFuncs.ProcessDateTimeFormat(sTimeTo, true);

                sDateTo = clsCommon.ToDateFormat_24Hour(clsCommon.ToDateTime(text2).AddMinutes(1.0).ToString());
                {
                    using (DataTable dataTable = Function.AuditData_GetAuditDataType2(sUserList, sDeviceList, sDateFrom, sDateTo, _bIsInvalid))
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            if (IsExcelInstalled())
                            {
                                // The save path is read only after the Excel check passes, so in
                                // the other paths the ref sSavePath keeps the caller's value.
                                sSavePath = txtPath.Text.Trim();
                                string[] strArary = sSavePath.Split('\\');
                                string[] nameArray = strArary[strArary.Length - 1].Split('.');
                                string expression = nameArray[nameArray.Length - 1];
                                switch (expression)
                                {
                                    case ("pdf"):
                                        {
                                            ExportAuditDataFile(dataTable, sSavePath, false);
                                            break;
                                        }
                                    case ("html"):
                                        {
                                            ExportAuditDataFile(dataTable, sSavePath, true);
                                            break;
                                        }
                                }
                                return true;
                            }
                            // When IsExcelInstalled() returns false, a message box is shown
                            // instead of exporting, and the method falls through to return false.
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(""), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            // An empty result shows the "No_Item_Found" message and returns false.
                            // This is the same outcome as the empty-result path in
                            // ExportAuditDataType1.
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No_Item_Found"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
