/*
 * Exports selected users either to a file (CSV, TXT, XLS or XLSX) or to a USB location in one of
 * several device formats. LoadUI picks the mode: it places an ExportToFile or an ExportToUSB panel
 * into stackPanel1 and stores the mode in _status. btnExport_Click later reads _status to call
 * ExportToFile or ExportToUSB, so LoadUI must run before Export is clicked. The file path builds a
 * table from the user-defined field list, the ordered column selection and a database query, binds
 * it to a second grid, and writes it by hand, through Excel automation or through DevExpress grid
 * export. The USB path copies the ticked grid rows into a table and hands it to a device library
 * writer, a byte-level pack writer or a keylock object, then reports success or failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using Microsoft.Win32;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using System.Linq;
using AppLib.Data;
using DevExpress.Xpf.Printing;
using System.Diagnostics;
using SystemSettings = AppLib.IngressLib.SystemSettings;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winExportUser.xaml
    /// </summary>
    public partial class winExportUser : DevExpress.Xpf.Core.DXWindow
    {
        #region Local Variable

        /// <summary>
        /// Panel created by LoadUI in file mode and null otherwise. ExportToFile, Export and
        /// clsSetMessageColumn all dereference it, so they may run only after
        /// LoadUI("EXPORT_TO_FILE").
        /// </summary>
        ExportToFile _exportToFile;
        /// <summary>
        /// Panel created by LoadUI in USB mode. Every USB writer reads its checkboxes, radio
        /// buttons, path box and grid, so it must be set before ExportToUSB runs.
        /// </summary>
        ExportToUSB _exportToUSB;
        /// <summary>
        /// Mode written by LoadUI and read by btnExport_Click. The exact text "EXPORT_TO_FILE"
        /// selects file export; any other value, including this initial empty string, selects USB
        /// export.
        /// </summary>
        string _status = string.Empty;
        /// <summary>
        /// Separator used only by the .txt export, chosen once in the constructor; CSV output
        /// always uses a comma.
        /// </summary>
        string _delimiter = string.Empty;
        /// <summary>
        /// Signature matches DependencyObject.SetValue, so UpdateProgress can wrap
        /// barProgress.SetValue and marshal it through Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(System.Windows.DependencyProperty dp, Object value);

        #endregion

        #region Constructor

        public winExportUser()
        {
            InitializeComponent();
            AppLib.lib.clsFuncs.PopulateMultilangual(this);
            // Bindings declared in the window's XAML resolve against the main window object.
            this.DataContext = MainWindow.objMainWindow;

            // CSVFormat 0 gives "." and any other value gives ","; for example, a setting of 1
            // makes the .txt export comma separated.
            _delimiter = SystemSettings.CSVFormat == 0 ? "." : ",";
            // Runs after the whole-window PopulateMultilangual call, so the title and button
            // captions set there are the final ones.
            this.InitDictionaryText_Language();
        }

        #region Init Dictionary Text & Language
        /// <summary>
        /// Sets the window title and both button captions from PopulateMultilangual results,
        /// replacing whatever text the XAML held.
        /// </summary>
        void InitDictionaryText_Language()
        {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Export Users");
            btnExport.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Export");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Exit");
        }
        #endregion

        #endregion

        #region Method

        /// <summary>
        /// Chooses the export mode and inserts the matching panel. It is meant to run once after
        /// construction: a second call adds another panel to stackPanel1 and replaces the stored
        /// reference, and only the newest panel is read at export time.
        /// </summary>
        public void LoadUI(string sStatus)
        {
            _status = sStatus;

            // Only this exact string selects the file panel; every other value, including null,
            // creates the USB panel.
            if (sStatus == "EXPORT_TO_FILE")
            {
                _exportToFile = new ExportToFile();
                stackPanel1.Children.Add(_exportToFile);
            }
            else
            {
                _exportToUSB = new ExportToUSB();
                stackPanel1.Children.Add(_exportToUSB);
            }
        }

        /// <summary>
        /// Checks the column selection, asks for a target file, builds the export table and writes
        /// it in the format named by the file extension. Both validation failures and the
        /// empty-order case return early and leave the window open. Otherwise the window closes at
        /// the end whether the user saved or cancelled the dialog.
        /// </summary>
        void ExportToFile()
        {
            // First check: at least one visible, non-group row of the panel's first grid has
            // Selected ticked.
            if (!CheckSelected(_exportToFile.gridControl1))
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select export column first."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Second check: the ordered column collection must not be empty, because
            // clsSetMessageColumn builds one order row per item in it.
            if (_exportToFile._collectionSelected.Count == 0)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select export column."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            DataTable tblUserDefined = AppLib.lib.clsSQL.User_GetUserDefined();
            // tblOrder holds one Field/ColField pair per chosen column. An exception inside
            // clsSetMessageColumn is logged and leaves a shorter or empty table, which the
            // row-count check below catches.
            DataTable tblOrder = clsSetMessageColumn(tblUserDefined);

            if (tblOrder.Rows.Count == 0)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please drag and drop to arrange the order."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            string sSavePath = string.Empty;
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Save file as");
            // The filter text comes from the shared helper, and the extension logic below depends
            // on its "text|pattern|text|pattern" layout.
            saveFile.Filter = AppLib.Data.Function.GetExtensionFilterOrder();
            saveFile.RestoreDirectory = true;

            if (saveFile.ShowDialog() == true)
            {
                // Filter splits into alternating text and pattern entries, so element (FilterIndex
                // - 1) * 2 is the text of the chosen filter; FilterIndex 2 gives element 2.
                string[] sSepFilter = saveFile.Filter.Split('|');
                string[] sFilter = sSepFilter[(saveFile.FilterIndex - 1) * 2].Split('.');

                // When the typed name has no extension, the last dot-separated piece of that
                // filter text is passed through RemoveLastChar(…, 1) and appended. For text such
                // as "CSV (*.csv)" the piece is "csv)", and dropping one character leaves "csv".
                if (System.IO.Path.GetExtension(saveFile.FileName).Equals(string.Empty))
                {
                    saveFile.FileName = saveFile.FileName + "." + AppLib.lib.clsCommon.RemoveLastChar(sFilter[sFilter.Length - 1], 1);
                }

                // SaveFavouriteExportExtension fills exportFormatBefore through ref. Only when it
                // returns true is that value stored as the default export format.
                AppLib.ExportFormat exportFormatBefore = 0;
                if (AppLib.Data.Function.SaveFavouriteExportExtension(System.IO.Path.GetExtension(saveFile.FileName), ref exportFormatBefore))
                    SystemSettings.DefaultExportFormat = exportFormatBefore;

                sSavePath = saveFile.FileName;

                // Export adds columns to gridControl2 as well as returning the data. The grid
                // needs the table as ItemsSource because the DevExpress branches export the grid
                // view, not the table.
                using (DataTable tblExport = Export(tblUserDefined, tblOrder))
                {

                    this._exportToFile.gridControl2.ItemsSource = tblExport;

                    // The extension is compared case-sensitively against four lowercase values.
                    // Any other extension, ".CSV" included, reaches default and writes no file in
                    // this switch.
                    switch (System.IO.Path.GetExtension(saveFile.SafeFileName))
                    {
                        case ".csv":
                            // CSV always uses a comma and the "User" sheet name, so CreateCSV
                            // writes a fresh file with a header line. The setting-based delimiter
                            // is used only for .txt.
                            CreateCSV(tblExport, sSavePath, ",", "User");
                            break;
                        case ".xls":
                            // On an offline server the workbook is built through Excel automation.
                            // Otherwise DevExpress exports the grid view into a sheet named
                            // "User".
                            if (AppLib.IngressLib.SystemSettings.IsOfflineServer())
                                // XLS Native
                                CreateXLS_Native(tblExport, sSavePath, false);
                            else
                            {
                                // PrintableControlLink wraps the grid view, so the export carries
                                // the column headers that Export gave gridControl2 rather than the
                                // table's column names.
                                PrintableControlLink link = new PrintableControlLink(this._exportToFile.gridControl2.View as DevExpress.Xpf.Printing.IPrintableControl);
                                link.ExportToXls(sSavePath, new DevExpress.XtraPrinting.XlsExportOptions() { SheetName = "User" });
                            }
                            break;
                        // TXT goes through the DevExpress CSV exporter with the separator chosen
                        // in the constructor.
                        case ".txt":
                            PrintableControlLink printableControlLink2 = new PrintableControlLink(this._exportToFile.gridControl2.View as DevExpress.Xpf.Printing.IPrintableControl);
                            printableControlLink2.ExportToCsv(sSavePath, new DevExpress.XtraPrinting.CsvExportOptions() { Separator = _delimiter });
                            break;
                        case ".xlsx":
                            // Same split as .xls, with isXlsx true so CreateXLS_Native saves in
                            // the default workbook format.
                            if (AppLib.IngressLib.SystemSettings.IsOfflineServer())
                                // XLSX Native
                                CreateXLS_Native(tblExport, saveFile.FileName, true);
                            else
                            {
                                PrintableControlLink link2 = new PrintableControlLink(this._exportToFile.gridControl2.View as DevExpress.Xpf.Printing.IPrintableControl);
                                link2.ExportToXlsx(sSavePath, new DevExpress.XtraPrinting.XlsxExportOptions() { SheetName = "User" });
                            }
                            break;
                        default:
                            break;
                    }
                }

                // Only a Yes answer opens the saved file with its associated program; No and
                // Cancel both fall through to closing the window.
                if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Export successfully. Do you want to view this file?"), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Information) ==
                     MessageBoxResult.Yes)
                    Process.Start(sSavePath);
            }
            this.Close();
        }

        /// <summary>
        /// Returns true as soon as one non-group visible row has a true Selected cell. Only handles
        /// up to VisibleRowCount are walked, so rows hidden by a filter or a collapsed group are
        /// not considered. Any exception, for example a Selected value Convert.ToBoolean cannot
        /// read, is logged and reported as false.
        /// </summary>
        bool CheckSelected(DevExpress.Xpf.Grid.GridControl gridControl1)
        {
            try
            {
                for (int rowHandle_i = 0; rowHandle_i < gridControl1.VisibleRowCount; rowHandle_i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(rowHandle_i);
                    // Group rows have no Selected cell of their own and are skipped.
                    if (gridControl1.IsGroupRowHandle(rowHandle) == false)
                    {
                        bool chk = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Selected"));

                        if (chk)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportUser", "CheckSelected", ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Builds the export table in two passes. The first pass adds one string column per
        /// user-defined field, each mirrored as a gridControl2 column carrying the field's header
        /// text. The second gathers the ticked users, queries their data, converts dates and coded
        /// values per row, and imports each row. The table has columns but no rows when either the
        /// field list or the user list came out empty.
        /// </summary>
        DataTable Export(DataTable tblUserDefined, DataTable tblOrder)
        {
            DataTable export = new DataTable();
            string UserIDFieldSelected = string.Empty;
            string HeaderFieldSelected = string.Empty;
            bool chk = false;
            bool hasFilter = false;
            // Each entry is a triple of column name, Type and ListOfValue, used in the second pass
            // to convert coded values in every row.
            List<string[]> filTerLst = new List<string[]>();
            foreach (DataRow rows in tblUserDefined.Rows)
            {
                // The tag tests run in this order using Contains, so the first matching tag
                // decides. The CB_, IMG_, TXTL_, TXTS_ and CBO_ tags each map to one fixed column
                // name for that tag.
                if (rows["Field"].ToString().Contains("CB_"))
                {
                    this._exportToFile.gridControl2.Columns.Add(new DevExpress.Xpf.Grid.GridColumn()
                    {
                        FieldName = "UserDefined_CB",
                        Header = rows["Header"].ToString()
                    });

                    export.Columns.Add("UserDefined_CB", typeof(string));
                    // Every handled field appends its raw Field text and a comma, building the
                    // field list that User_Export receives.
                    HeaderFieldSelected = HeaderFieldSelected + rows["Field"]?.ToString() + ",";
                }
                else if (rows["Field"].ToString().Contains("IMG_"))
                {
                    this._exportToFile.gridControl2.Columns.Add(new DevExpress.Xpf.Grid.GridColumn()
                    {
                        FieldName = "UserDefined_IMG",
                        Header = rows["Header"].ToString()
                    });

                    export.Columns.Add("UserDefined_IMG", typeof(string));
                    HeaderFieldSelected = HeaderFieldSelected + rows["Field"]?.ToString() + ",";
                }
                else if (rows["Field"].ToString().Contains("TXTL_"))
                {
                    this._exportToFile.gridControl2.Columns.Add(new DevExpress.Xpf.Grid.GridColumn()
                    {
                        FieldName = "UserDefined_TXTL",
                        Header = rows["Header"].ToString()
                    });

                    export.Columns.Add("UserDefined_TXTL", typeof(string));
                    HeaderFieldSelected = HeaderFieldSelected + rows["Field"]?.ToString() + ",";
                }
                else if (rows["Field"].ToString().Contains("TXTS_"))
                {
                    this._exportToFile.gridControl2.Columns.Add(new DevExpress.Xpf.Grid.GridColumn()
                    {
                        FieldName = "UserDefined_TXTS",
                        Header = rows["Header"].ToString()
                    });

                    export.Columns.Add("UserDefined_TXTS", typeof(string));
                    HeaderFieldSelected = HeaderFieldSelected + rows["Field"]?.ToString() + ",";
                }
                else if (rows["Field"].ToString().Contains("CBO_"))
                {
                    this._exportToFile.gridControl2.Columns.Add(new DevExpress.Xpf.Grid.GridColumn()
                    {
                        FieldName = "UserDefined_CBO",
                        Header = rows["Header"].ToString()
                    });

                    export.Columns.Add("UserDefined_CBO", typeof(string));
                    HeaderFieldSelected = HeaderFieldSelected + rows["Field"]?.ToString() + ",";
                }
                else if (rows["Field"].ToString().Contains("USR_"))
                {
                    // The token after the first underscore, cut at the first space, is searched
                    // for in the order table. For a Field of "USR_7 Extra" the token is "7" and
                    // the filter becomes ColField LIKE '%User_7%'.
                    string field_type = rows["Field"].ToString().Split('_')[1];
                    string lst_num = field_type.Split(' ')[0];
                    DataRow[] foundRows = null;
                    foundRows = tblOrder.Select("ColField LIKE '%User_" + lst_num + "%'");
                    // A USR_ field with no matching order row gets no column and is left out of
                    // the field list.
                    if (foundRows.Length != 0)
                    {
                        // The column name is the order row's Field with spaces turned into
                        // underscores and "User_" removed, so "User_Card No" becomes "Card_No".
                        this._exportToFile.gridControl2.Columns.Add(new DevExpress.Xpf.Grid.GridColumn()
                        {
                            FieldName = foundRows[0]["Field"].ToString().Replace(' ', '_').Replace("User_", string.Empty),
                            Header = rows["Header"].ToString()
                        });

                        export.Columns.Add(foundRows[0]["Field"].ToString().Replace(' ', '_').Replace("User_", string.Empty), typeof(string));
                        HeaderFieldSelected = HeaderFieldSelected + rows["Field"]?.ToString() + ",";

                        // chk switches on the per-row conversion loop of the second pass; only a
                        // matched USR_ field sets it.
                        chk = true;

                        // Only these three order-field names queue a conversion entry.
                        if (foundRows[0]["Field"].ToString() == "USR_DateFormat" || foundRows[0]["Field"].ToString() == "USR_CreateDate" || foundRows[0]["Field"].ToString() == "USR_LastEdit")
                            filTerLst.Add(new string[] { foundRows[0]["Field"].ToString().Replace(' ', '_').Replace("User_", string.Empty), foundRows[0]["Type"].ToString(), foundRows[0]["ListOfValue"].ToString() });

                    }
                }
                else
                {
                    // Fields without a known tag drop their first two characters to form the
                    // column name, so a Field of "XYName" becomes "Name".
                    this._exportToFile.gridControl2.Columns.Add(new DevExpress.Xpf.Grid.GridColumn()
                    {
                        FieldName = rows["Field"].ToString().Remove(0, 2),
                        Header = rows["Header"].ToString()
                    });

                    export.Columns.Add(rows["Field"].ToString().Remove(0, 2), typeof(string));
                    HeaderFieldSelected = HeaderFieldSelected + rows["Field"]?.ToString() + ",";
                }
            }

            // Walks the first grid again and collects each ticked user's UserID as a quoted,
            // comma-ended item, doubling single quotes so the text stays one SQL literal; "O'Hara"
            // becomes 'O''Hara',.
            for (int rowHandle_i = 0; rowHandle_i < this._exportToFile.gridControl1.VisibleRowCount; rowHandle_i++)
            {
                int rowHandle = this._exportToFile.gridControl1.GetRowHandleByVisibleIndex(rowHandle_i);
                if (this._exportToFile.gridControl1.IsGroupRowHandle(rowHandle) == false)
                {
                    hasFilter = Convert.ToBoolean(this._exportToFile.gridControl1.GetCellValue(rowHandle, "Selected").ToString());
                    if (hasFilter)
                    {
                        UserIDFieldSelected = UserIDFieldSelected + "'" + this._exportToFile.gridControl1.GetCellValue(rowHandle, "UserID").ToString().Replace("'", "''") + "',";
                    }
                }
            }

            // The database query runs only when at least one field and at least one user were
            // collected.
            if (HeaderFieldSelected != string.Empty && UserIDFieldSelected != string.Empty)
            {
                HeaderFieldSelected = HeaderFieldSelected.Remove(HeaderFieldSelected.Length - 2, 2);
                UserIDFieldSelected = UserIDFieldSelected.Remove(UserIDFieldSelected.Length - 2, 2);


                // The loop below reads To_Date, From_Date, USR_CreateDate and USR_LastEdit from
                // every returned row, so the User_Export result must contain those columns or the
                // indexer throws.
                using (DataTable source = AppLib.lib.clsSQL.User_Export(UserIDFieldSelected, HeaderFieldSelected))
                {
                    foreach (DataRow rows in source.Rows)
                    {
                        // For both calendar types the four date columns are rewritten with
                        // ToDateFormatByCalendarType, while empty values are stored as empty
                        // strings.
                        if (SystemSettings.Calendar == AppLib.CalendarType.Gregorian || SystemSettings.Calendar == AppLib.CalendarType.Hijri)
                        {
                            rows["To_Date"] = !string.IsNullOrEmpty(rows["To_Date"].ToString()) ? AppLib.Data.Function.ToDateFormatByCalendarType(rows["To_Date"].ToString()) : "";
                            rows["From_Date"] = !string.IsNullOrEmpty(rows["From_Date"].ToString()) ? AppLib.Data.Function.ToDateFormatByCalendarType(rows["From_Date"].ToString()) : "";
                            rows["USR_CreateDate"] = !string.IsNullOrEmpty(rows["USR_CreateDate"].ToString()) ? AppLib.Data.Function.ToDateFormatByCalendarType(rows["USR_CreateDate"].ToString()) : "";
                            rows["USR_LastEdit"] = !string.IsNullOrEmpty(rows["USR_LastEdit"].ToString()) ? AppLib.Data.Function.ToDateFormatByCalendarType(rows["USR_LastEdit"].ToString()) : "";
                        }

                        if (chk)
                        {
                            for (int i = 0; i < filTerLst.Count; i++)
                            {
                                string[] Array = filTerLst[i];
                                switch (Array[1])
                                {
                                    // Type 4 replaces a stored index with the matching item of the
                                    // semicolon list. With ListOfValue "A;B;C", a stored 1 becomes
                                    // "B", while 3 or more leaves the value as it was.
                                    case "4":
                                        if (!string.IsNullOrEmpty(rows[Array[0]].ToString()))
                                        {
                                            string[] ArrayList = Array[2].Split(';');
                                            int num = AppLib.lib.clsCommon.ToInt(rows[Array[0]]);
                                            if (num < ArrayList.Length)
                                            {
                                                rows[Array[0]] = ArrayList[num];
                                            }
                                        }
                                        break;
                                    // Type 5 maps "M" to Male and any other text, including empty,
                                    // to Female. On an MDB database with a double column it writes
                                    // 1 or 0 instead, because such a column cannot hold text.
                                    case "5":
                                        string gender = rows[Array[0]].ToString();
                                        if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MDB)
                                        {
                                            if (source.Columns[Array[0]].DataType == typeof(double))
                                                rows[Array[0]] = (gender == "M") ? 1 : 0;
                                            else
                                                rows[Array[0]] = (gender == "M") ? "Male" : "Female";
                                        }
                                        else
                                            rows[Array[0]] = (gender == "M") ? "Male" : "Female";
                                        break;
                                    // Type 7 applies the same calendar reformat as the fixed date
                                    // columns, under the same calendar condition.
                                    case "7":
                                        if (SystemSettings.Calendar == AppLib.CalendarType.Gregorian || SystemSettings.Calendar == AppLib.CalendarType.Hijri)
                                        {
                                            rows[Array[0]] = !string.IsNullOrEmpty(rows[Array[0]].ToString()) ? AppLib.Data.Function.ToDateFormatByCalendarType(rows[Array[0]].ToString()) : "";
                                        }
                                        break;
                                }
                            }
                        }

                        // ImportRow copies values into export by column name. Source columns with
                        // no export counterpart are dropped, and export columns absent from the
                        // source stay null.
                        export.ImportRow(rows);
                    }
                }
            }


            return export;
        }

        /// <summary>
        /// Turns the panel's ordered selection into Field/ColField rows in collection order. Field
        /// is the header with spaces replaced by underscores and ampersands removed, so "Card &amp;
        /// No" becomes "Card__No". ColField comes from export_user_GetColumnName for the
        /// ActualHeader. Errors are logged and the rows added so far are returned.
        /// </summary>
        DataTable clsSetMessageColumn(DataTable tblUserDefined)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Field", typeof(string));
            table.Columns.Add("ColField", typeof(string));

            try
            {

                foreach (var item in _exportToFile._collectionSelected)
                {
                    DataRow dr = table.NewRow();
                    dr["Field"] = item.Header.Replace(' ', '_').Replace("&", string.Empty);
                    dr["ColField"] = AppLib.Data.Function.export_user_GetColumnName(item.ActualHeader, tblUserDefined);
                    table.Rows.Add(dr);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportUser", "clsSetMessageColumn", ex.ToString());
            }

            return table;
        }

        /// <summary>
        /// Writes a DataTable as delimited text, one line per row, each value being its ToString
        /// output joined by the delimiter. The sheet name decides between overwrite-with-header and
        /// append-without-header.
        /// </summary>
        void CreateCSV(DataTable dt, string strFilePath, string delimiter, string sheetName)
        {
            string[] fileArray = strFilePath.Split('\\');
            string strFileName = fileArray[fileArray.Length - 1];
            string strDirectory = strFilePath.Replace('\\' + strFileName, "");

            if (!Directory.Exists(strDirectory))
            {
                Directory.CreateDirectory(strDirectory);
            }

            // Only "Time Attendance" and "User" create a fresh file with a header row. Every other
            // sheet name appends data rows to any existing file and writes no header.
            if (sheetName == "Time Attendance" || sheetName == "User")
            {

                // File.CreateText replaces any existing file. The first line lists the column
                // names in table order, and data lines follow.
                using (StreamWriter sw = File.CreateText(strFilePath))
                {
                    // The first-value flag puts the delimiter between values only, so no line
                    // starts or ends with one.
                    bool firstLine = true;
                    foreach (DataColumn col in dt.Columns)
                    {
                        if (!firstLine)
                            sw.Write(delimiter);
                        sw.Write(string.Format("{0}", col.ColumnName));
                        firstLine = false;
                    }
                    sw.WriteLine();
                    foreach (DataRow row in dt.Rows)
                    {
                        bool firstLine2 = true;
                        foreach (DataColumn col in dt.Columns)
                        {
                            if (!firstLine2)
                                sw.Write(delimiter);
                            sw.Write(string.Format("{0}", row[col].ToString()));
                            firstLine2 = false;
                        }
                        sw.WriteLine();
                    }
                }

            }
            else
            {
                // Append mode: an absent file is first created empty, then the data rows are added
                // after any existing content.
                if (!File.Exists(strFilePath))
                {
                    using (File.CreateText(strFilePath))
                    {
                    }
                }

                using (StreamWriter sw = File.AppendText(strFilePath))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        bool firstLine2 = true;
                        foreach (DataColumn col in dt.Columns)
                        {
                            if (!firstLine2)
                                sw.Write(delimiter);
                            string text = row[col].ToString();
                            sw.Write(string.Format("{0}", text));

                            firstLine2 = false;
                        }
                        sw.WriteLine();
                    }
                }

            }
        }

        /// <summary>
        /// Builds a workbook cell by cell through Excel automation and saves it as .xls or .xlsx.
        /// It needs Excel to be registered on the machine. Errors in the outer body are logged,
        /// while errors during saving are absorbed by the inner catch.
        /// </summary>
        void CreateXLS_Native(DataTable dt, string strFilePath, bool isXlsx)
        {
            // The COM object is created from a class ID and cast to Excel.Application. This line
            // sits outside the try, so a creation failure propagates to the handler in
            // btnExport_Click.
            Excel.Application xlApp = (Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            try
            {
                if (xlApp == null)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Microsoft Excel is not properly installed in your server."), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Information);
                    return;
                }

                object misValue = Type.Missing;
                Excel.Workbook oWB = xlApp.Workbooks.Add(misValue);
                // Excel collections are 1-based: the first worksheet is index 1 and the first cell
                // is [1,1].
                Excel.Worksheet oSheet = (Excel.Worksheet)oWB.Worksheets[1];

                // write columns header
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Row 1 holds the column names, and the data starts on row 2, so table row i
                    // lands on sheet row i + 2 and table row 0 on sheet row 2.
                    oSheet.Cells[1, i + 1] = dt.Columns[i].ColumnName;

                    // These three columns get the "@" text number format before any data is
                    // written. Values such as a card number with leading zeros then keep those
                    // zeros instead of being turned into numbers.
                    if (dt.Columns[i].ColumnName == "USR_IDCard" || dt.Columns[i].ColumnName == "USR_ENO" || dt.Columns[i].ColumnName == "USR_CardNo")
                        oSheet.Columns[i + 1, Type.Missing].NumberFormat = "@";
                }

                //write rows data
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        // Every cell is set through a separate COM call, so the time taken grows
                        // with rows times columns.
                        oSheet.Cells[i + 2, j + 1] = dt.Rows[i][j];
                    }
                }

                if (!string.IsNullOrEmpty(strFilePath))
                {
                    try
                    {
                        // .xlsx uses the default save format; .xls passes xlExcel8, the legacy
                        // binary workbook format.
                        if (isXlsx)
                            oWB.SaveAs(strFilePath, misValue, misValue, misValue, misValue, misValue, Excel.XlSaveAsAccessMode.xlNoChange, misValue, misValue, misValue, misValue, misValue);
                        else
                            oWB.SaveAs(strFilePath, Excel.XlFileFormat.xlExcel8, misValue, misValue, misValue, misValue, Excel.XlSaveAsAccessMode.xlNoChange, misValue, misValue, misValue, misValue, misValue);
                        // After saving, the workbook is closed, Excel quits, and the sheet,
                        // workbook and application references are released in that order.
                        oWB.Close(true, misValue, misValue);

                        xlApp.Quit();
                        Marshal.ReleaseComObject(oSheet);
                        Marshal.ReleaseComObject(oWB);
                        Marshal.ReleaseComObject(xlApp);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // With no path the workbook is shown in Excel instead of being saved.
                    xlApp.Visible = true;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportUser", "CreateXLS_Native", ex.ToString());
            }
        }

        #region Export to USB

        /// <summary>
        /// Checks the user selection and the USB path, copies the ticked users into a table, then
        /// runs the writer chosen by the format radio buttons. Success shows a message and closes
        /// the window; failure shows a message and leaves it open. If no format radio is checked,
        /// normal stays false and the failure message appears.
        /// </summary>
        void ExportToUSB()
        {
            if (!CheckSelected(_exportToUSB.gridControl1))
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select user."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (_exportToUSB.txtUSBPath.Text.Trim() == "")
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select location."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // GetSelectedUser walks the same grid as CheckSelected, so the table holds at least
            // one row unless that walk throws.
            DataTable tbl = GetSelectedUser();
            bool normal = false;

            if (_exportToUSB.rdbColor.IsChecked == true)
                normal = ExportColorUser(tbl);
            else if (_exportToUSB.rdbBW.IsChecked == true)
                normal = ExportNormalUser(tbl);
            else if (_exportToUSB.rdbAwdmsAcc.IsChecked == true)
                normal = ExportAwdmsUser(tbl);
            else if (_exportToUSB.rdbKeylock.IsChecked == true)
            {
                // Keylock export needs a device chosen in cboKeylock, because its EditValue keys
                // the access-group, door and upload-folder lookups.
                if (_exportToUSB.cboKeylock.Text.ToString().Trim() == string.Empty)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select access control device."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                normal = ExportKeylockUser(tbl);
            }

            if (normal)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Export successfully."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                this.Close();
            }
            else
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Export fail."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

        }

        /// <summary>
        /// Writes user, fingerprint, face and palm data into .BIO files under the USB path through
        /// class_ZKUSB_Management. Records are first queued with Put calls, each given the total
        /// record count of its kind, and the Write calls then produce the files. Returns true only
        /// when the user file write returns 0 and the photo step, if requested, succeeded;
        /// exceptions are logged and give false.
        /// </summary>
        bool ExportColorUser(DataTable tblUser)
        {
            bool chk_flag = false;
            bool photoFlag = false;

            string strPerson_PHOTO = string.Empty;
            string strPath_USERINFO = string.Empty;
            string strPath_TEMPLATE = string.Empty;
            string strPath_TEMPLATE10 = string.Empty;
            string strPath_FACE = string.Empty;
            string strPerson = string.Empty;
            string strPath_BIOTEMPLATE = string.Empty;

            int iTotalUser = 0;
            int iTotalFp = 0;
            int iTotalFinger = 0;
            int iTotalFaceTemp = 0;
            int iTotalPalmTemp = 0;
            short iReserved = 0;
            short iFaceMax = 0;

            try
            {
                // SavePathFileName leaves an empty USERINFO.BIO in place and returns its path. The
                // other files are prepared the same way only when their checkbox is ticked.
                SavePathFileName("USERINFO.BIO", ref strPath_USERINFO);
                AppLib.Data.class_ZKUSB_Management clZK = new AppLib.Data.class_ZKUSB_Management();

                // The filter string, for example "person #1#,#2#" for users 1 and 2, is the
                // argument for all the count queries.
                strPerson_PHOTO = GetUserIDFilter(tblUser);

                if (_exportToUSB.chkFP.IsChecked == true)
                {
                    SavePathFileName("TEMPLATE.BIO", ref strPath_TEMPLATE);
                    SavePathFileName("FINGER10.BIO", ref strPath_TEMPLATE10);
                    // The false and true flags count the two template sets that are written to
                    // TEMPLATE.BIO and FINGER10.BIO respectively.
                    iTotalFp = AppLib.lib.clsSQL.User_GetFPTotalCount(strPerson_PHOTO, false);
                    iTotalFinger = AppLib.lib.clsSQL.User_GetFPTotalCount(strPerson_PHOTO, true);
                }

                if (_exportToUSB.chkFace.IsChecked == true)
                {
                    SavePathFileName("FACE.BIO", ref strPath_FACE);
                    iTotalFaceTemp = AppLib.lib.clsSQL.User_GetFaceTotalCount(strPerson_PHOTO);
                }

                if (_exportToUSB.chkPalm.IsChecked == true)
                {
                    SavePathFileName("BIOTEMPLATE.BIO", ref strPath_BIOTEMPLATE);
                    iTotalPalmTemp = AppLib.lib.clsSQL.User_GetPalmTotalCount(strPerson_PHOTO);
                }

                iTotalUser = tblUser.Rows.Count;

                #region Set Reserved, FaceBlockSize

                // Reserved and FaceBlockSize depend on the model radio: VX5FEM600 gives 0 and 15,
                // VX6FEM600 gives 7 and 15, and any other choice gives 7 and 12. Both are set on
                // clZK before any record is queued.
                if (_exportToUSB.rdbVX5FEM600.IsChecked == true)
                {
                    iReserved = 0;
                    iFaceMax = 15;
                }
                else if (_exportToUSB.rdbVX6FEM600.IsChecked == true)
                {
                    iReserved = 7;
                    iFaceMax = 15;
                }
                else
                {
                    iReserved = 7;
                    iFaceMax = 12;
                }

                clZK.Reserved = iReserved;
                clZK.FaceBlockSize = iFaceMax;

                #endregion

                int iSearchPerson = 0;
                foreach (DataRow rows in tblUser.Rows)
                {
                    string UserID = rows["USR_UserID"].ToString();
                    // The card field defaults to "FFFFFFFF". It is replaced only when the card
                    // option is ticked and the user has a non-empty USR_IDCard.
                    string cardNo = "FFFFFFFF";

                    if (_exportToUSB.chkCard.IsChecked == true)
                    {
                        if (rows["USR_IDCard"].ToString() != "")
                            cardNo = rows["USR_IDCard"].ToString();
                    }

                    string pinNo = rows["USR_ID"].ToString();

                    // UserIDFormat 0 sends the user ID as an integer via ToInt, and any other
                    // format sends the original string. The template calls below repeat the same
                    // split.
                    if (SystemSettings.UserIDFormat == 0)
                    {
                        clZK.SSR_PutUserFileDataCard(AppLib.lib.clsCommon.ToInt(UserID), pinNo, rows["USR_Name"].ToString(), AppLib.lib.clsCommon.ToInt(rows["USR_Category"]), 1, "", cardNo, iTotalUser);
                    }
                    else
                    {
                        clZK.SSR_PutUserFileDataCard(UserID, pinNo, rows["USR_Name"].ToString(), AppLib.lib.clsCommon.ToInt(rows["USR_Category"]), 1, "", cardNo, iTotalUser);
                    }

                    if (_exportToUSB.chkFP.IsChecked == true)
                    {
                        using (DataTable tblFP = AppLib.lib.clsSQL.User_GetFPTemplate(UserID, false))
                        {
                            if (tblFP != null && tblFP.Rows.Count > 0)
                            {
                                foreach (DataRow rowsFP in tblFP.Rows)
                                {
                                    if (SystemSettings.UserIDFormat == 0)
                                    {
                                        clZK.PutTemplateFileData(AppLib.lib.clsCommon.ToInt(UserID), AppLib.lib.clsCommon.ToInt(rowsFP["FP_Index"]), rowsFP["FP_Template"].ToString(), iTotalFp);
                                    }
                                    else
                                    {
                                        clZK.PutTemplateFileData(UserID, AppLib.lib.clsCommon.ToInt(rowsFP["FP_Index"]), rowsFP["FP_Template"].ToString(), iTotalFp);
                                    }
                                }
                            }
                        }

                        using (DataTable tblFP10 = AppLib.lib.clsSQL.User_GetFPTemplate(UserID, true))
                        {
                            if (tblFP10 != null && tblFP10.Rows.Count > 0)
                            {
                                foreach (DataRow rowsFP in tblFP10.Rows)
                                {
                                    if (SystemSettings.UserIDFormat == 0)
                                    {
                                        clZK.PutFinger10FileData(AppLib.lib.clsCommon.ToInt(UserID), AppLib.lib.clsCommon.ToInt(rowsFP["FP_Index"]), rowsFP["FP_Template"].ToString(), iTotalFinger);
                                    }
                                    else
                                    {
                                        clZK.PutFinger10FileData(UserID, AppLib.lib.clsCommon.ToInt(rowsFP["FP_Index"]), rowsFP["FP_Template"].ToString(), iTotalFinger);
                                    }
                                }
                            }
                        }

                    }

                    if (_exportToUSB.chkFace.IsChecked == true)
                    {
                        // Face templates are queued only when USR_UserID parses as an int, since
                        // PutFaceFileData is called only with the numeric form.
                        bool isNumeric = int.TryParse(rows["USR_UserID"].ToString(), out iSearchPerson);

                        using (DataTable tblFace = AppLib.lib.clsSQL.User_GetFaceTemplate(UserID))
                        {
                            if (tblFace != null && tblFace.Rows.Count > 0 && isNumeric)
                            {
                                foreach (DataRow rowsFace_Tmp in tblFace.Rows)
                                {
                                    clZK.PutFaceFileData(AppLib.lib.clsCommon.ToInt(UserID), rowsFace_Tmp["Face_Template"].ToString(), iTotalFaceTemp);
                                }
                            }
                        }
                    }
                    // Accumulates "#id#" per user, so users 1 and 2 give "#1##2#" before
                    // RemoveLastChar is applied. The photo upload and the palm lookup both take
                    // this string.
                    strPerson = strPerson + "#" + UserID + "#";

                }
                strPerson = AppLib.lib.clsCommon.RemoveLastChar(strPerson, 1);


                if (_exportToUSB.chkPhoto.IsChecked == true)
                {
                    // photoFlag records whether the picture upload reported success, and it
                    // decides the final result further down.
                    photoFlag = AppLib.Data.Function.UploadUserPictureUSB(_exportToUSB.txtUSBPath.Text.Trim(), strPerson, false);
                }

                if (_exportToUSB.chkPalm.IsChecked == true)
                {
                    using (DataTable tblPalm = AppLib.Data.Function.User_GetPalm(strPerson))
                    {
                        if (tblPalm != null && tblPalm.Rows.Count > 0)
                        {
                            for (int i = 0; i < tblPalm.Rows.Count; i++)
                            {
                                // Each palm row carries its own PalmUserPIN, so palm records are
                                // queued after the user loop and counted by tblPalm's row total.
                                clZK.PutBiotemplateFileData(tblPalm.Rows[i]["PalmUserPIN"].ToString(), AppLib.lib.clsCommon.ToInt(tblPalm.Rows[i]["BioNumber"]), tblPalm.Rows[i]["BioData"].ToString(), AppLib.lib.clsCommon.ToInt(tblPalm.Rows[i]["BioTypeNo"]), AppLib.lib.clsCommon.ToInt(tblPalm.Rows[i]["Major_Ver"]), AppLib.lib.clsCommon.ToInt(tblPalm.Rows[i]["Minor_Ver"]), AppLib.lib.clsCommon.ToInt(tblPalm.Rows[i]["BioFormat"]), AppLib.lib.clsCommon.ToInt(tblPalm.Rows[i]["BioTemp_Format"]), AppLib.lib.clsCommon.ToInt(tblPalm.Rows[i]["BioQuality"]), AppLib.lib.clsCommon.ToInt(tblPalm.Rows[i]["BioTempSize"]), tblPalm.Rows.Count);
                            }
                        }
                    }
                }

                // The user file is written first. A nonzero result skips every other file and
                // leaves the result false.
                if (clZK.SSR_WriteUserFile(strPath_USERINFO) == 0)
                {
                    if (_exportToUSB.chkFP.IsChecked == true)
                    {
                        clZK.WriteTemplateFile(strPath_TEMPLATE);
                        clZK.WriteFinger10File(strPath_TEMPLATE10);
                    }

                    if (_exportToUSB.chkPalm.IsChecked == true)
                    {
                        clZK.WriteBiotemplateFile(strPath_BIOTEMPLATE);
                    }

                    if (_exportToUSB.chkFace.IsChecked == true)
                    {
                        clZK.WriteFaceFile(strPath_FACE);
                    }

                    // With the photo box ticked, the result follows the upload outcome; with it
                    // unticked, the result is success. If IsChecked is null, none of the three
                    // branches runs and the result stays false.
                    if (_exportToUSB.chkPhoto.IsChecked == true && photoFlag)
                    {
                        chk_flag = true;
                    }
                    else if (_exportToUSB.chkPhoto.IsChecked == false)
                    {
                        chk_flag = true;
                    }
                    else if (_exportToUSB.chkPhoto.IsChecked == true && !photoFlag)
                    {
                        chk_flag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportUser", "ExportColorUser", ex.ToString());
            }

            return chk_flag;
        }

        /// <summary>
        /// Black-and-white variant. It writes USERINFO.BIO and, if ticked, TEMPLATE.BIO and
        /// FINGER10.BIO using the non-SSR calls, which take integer user IDs only. Returns true
        /// when WriteUserFile returns 0; errors are logged and give false.
        /// </summary>
        bool ExportNormalUser(DataTable tblUser)
        {
            string strPerson_PHOTO = string.Empty;
            string strPath_USERINFO = string.Empty;
            string strPath_TEMPLATE = string.Empty;
            string strPath_TEMPLATE10 = string.Empty;
            int iTotalUser = 0;
            int iTotalFp = 0;
            int iTotalFinger = 0;

            bool chk_flag = false;
            try
            {
                SavePathFileName("USERINFO.BIO", ref strPath_USERINFO);
                AppLib.Data.class_ZKUSB_Management clZK = new AppLib.Data.class_ZKUSB_Management();

                iTotalUser = tblUser.Rows.Count;
                strPerson_PHOTO = GetUserIDFilter(tblUser);

                if (_exportToUSB.chkFP.IsChecked == true)
                {
                    SavePathFileName("TEMPLATE.BIO", ref strPath_TEMPLATE);
                    SavePathFileName("FINGER10.BIO", ref strPath_TEMPLATE10);
                    iTotalFp = AppLib.lib.clsSQL.User_GetFPTotalCount(strPerson_PHOTO, false);
                    iTotalFinger = AppLib.lib.clsSQL.User_GetFPTotalCount(strPerson_PHOTO, true);
                }


                bool searchPerson = false;
                int iSearchPerson = 0;

                foreach (DataRow rows in tblUser.Rows)
                {

                    // A non-numeric USR_UserID fails the parse below and is skipped by continue,
                    // so that user is left out of every file, although iTotalUser still counts it.
                    int iUserIndex = AppLib.lib.clsCommon.ToInt(rows["USR_UserID"]);

                    searchPerson = int.TryParse(rows["USR_UserID"].ToString(), out iSearchPerson);
                    if (!searchPerson)
                    {
                        continue;
                    }

                    string cardNo = "FFFFFFFF";

                    if (_exportToUSB.chkCard.IsChecked == true)
                    {
                        if (rows["USR_IDCard"].ToString() != "")
                            cardNo = rows["USR_IDCard"].ToString();
                    }

                    clZK.PutUserFileDataCard(iUserIndex, rows["USR_Name"].ToString(), rows["USR_ID"].ToString(), AppLib.lib.clsCommon.ToInt(rows["USR_Category"]), 1, "", cardNo, iTotalUser);

                    if (_exportToUSB.chkFP.IsChecked == true)
                    {
                        // Templates are looked up by the integer's string form, so a stored ID of
                        // "007" is queried as "7".
                        using (DataTable tblFP = AppLib.lib.clsSQL.User_GetFPTemplate(iUserIndex.ToString(), false))
                        {
                            if (tblFP != null && tblFP.Rows.Count > 0)
                            {
                                foreach (DataRow rowsFP in tblFP.Rows)
                                    clZK.PutTemplateFileData(iUserIndex, AppLib.lib.clsCommon.ToInt(rowsFP["FP_Index"]), rowsFP["FP_Template"].ToString(), iTotalFp);
                            }
                        }

                        using (DataTable tblFP10 = AppLib.lib.clsSQL.User_GetFPTemplate(iUserIndex.ToString(), true))
                        {
                            if (tblFP10 != null && tblFP10.Rows.Count > 0)
                            {
                                foreach (DataRow rowsFP in tblFP10.Rows)
                                    clZK.PutFinger10FileData(iUserIndex, AppLib.lib.clsCommon.ToInt(rowsFP["FP_Index"]), rowsFP["FP_Template"].ToString(), iTotalFinger);
                            }
                        }

                    }

                }

                // Template files are written only after the user file write returns 0, matching
                // the colour export's order.
                if (clZK.WriteUserFile(strPath_USERINFO) == 0)
                {
                    if (_exportToUSB.chkFP.IsChecked == true)
                    {
                        clZK.WriteTemplateFile(strPath_TEMPLATE);
                        clZK.WriteFinger10File(strPath_TEMPLATE10);
                    }
                    chk_flag = true;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportUser", "ExportNormalUser", ex.ToString());
            }

            return chk_flag;
        }

        /// <summary>
        /// Writes the selected users to User.pak and UserFace.pak as byte records, optionally
        /// writes palm data to UserPalm.pak and UserPalmVein.pak, and uploads photos. It then moves
        /// everything into an IngressAppUpdater\appfile\&lt;DeviceAccID&gt;\AttSync\DevAcc folder
        /// per device account. Returns true unless an exception occurs, which is logged and gives
        /// false.
        /// </summary>
        bool ExportAwdmsUser(DataTable tblUser)
        {
            bool chk_flag = true;
            string strUsb_Path = string.Empty;
            string strFace_Path = string.Empty;
            string strPalm_Path = string.Empty;
            string strPalmVein_Path = string.Empty;
            string allPhoto_Path = string.Empty;
            string allFace_Path = string.Empty;

            string strPerson = string.Empty;

            string UserID = string.Empty;
            string CardNo = string.Empty;
            string sAccType = string.Empty;
            string T1 = string.Empty;
            string T2 = string.Empty;
            string T3 = string.Empty;
            string T4 = string.Empty;
            string T5 = string.Empty;
            string T6 = string.Empty;
            string T7 = string.Empty;
            string T8 = string.Empty;
            string T9 = string.Empty;
            // udisk supplies ConvertNumberToByte, which produces the byte arrays for every numeric
            // field written below.
            AppLib.Data.lib.UDiskStructVisibleLight udisk = new AppLib.Data.lib.UDiskStructVisibleLight();

            try
            {
                strUsb_Path = _exportToUSB.txtUSBPath.Text.Trim() + @"\User.pak";
                strFace_Path = _exportToUSB.txtUSBPath.Text.Trim() + @"\UserFace.pak";
                strPalm_Path = _exportToUSB.txtUSBPath.Text.Trim() + @"\UserPalm.pak";
                strPalmVein_Path = _exportToUSB.txtUSBPath.Text.Trim() + @"\UserPalmVein.pak";
                allPhoto_Path = _exportToUSB.txtUSBPath.Text.Trim() + @"\Capture";
                allFace_Path = _exportToUSB.txtUSBPath.Text.Trim() + @"\FaceCapture";

                // Both streams use FileMode.Create, replacing any earlier files of the same name
                // at the USB root.
                using (FileStream fs = new FileStream(strUsb_Path, FileMode.Create))
                {
                    using (FileStream fsFace = new FileStream(strFace_Path, FileMode.Create))
                    {
                        //write header
                        fs.WriteByte(1);
                        // Each file opens with a leading byte, then a byte equal to the number of
                        // ascending values that follow, then those values. User.pak gets 1, then
                        // 11, then 1 to 11; UserFace.pak gets 2, then 3, then 1 to 3.
                        fs.WriteByte(11);
                        for (int i = 1; i <= 11; i++)
                        {
                            fs.WriteByte(Convert.ToByte(i));
                        }

                        fsFace.WriteByte(2);
                        fsFace.WriteByte(3);
                        for (int i = 1; i <= 3; i++)
                        {
                            fsFace.WriteByte(Convert.ToByte(i));
                        }


                        //write record
                        for (int i = 0; i < tblUser.Rows.Count; i++)
                        {
                            strPerson = strPerson + "#" + tblUser.Rows[i]["USR_UserID"].ToString() + "#";
                            // The record ID is the 1-based position in tblUser, not the stored
                            // user ID. The stored ID is only gathered into strPerson for the photo
                            // and palm lookups.
                            UserID = (i + 1).ToString();

                            if (_exportToUSB.chkCard.IsChecked == true)
                                CardNo = tblUser.Rows[i]["USR_IDCard"].ToString();
                            else
                                CardNo = "";

                            T1 = tblUser.Rows[i]["USR_Name"].ToString();
                            T2 = tblUser.Rows[i]["USR_Contact"].ToString();
                            T7 = tblUser.Rows[i]["USR_Membership"].ToString();
                            T3 = tblUser.Rows[i]["USR_Address"].ToString();
                            sAccType = tblUser.Rows[i]["USR_Category"].ToString();

                            // Fields are written as a length byte followed by their bytes, and an
                            // empty field is a single 0 byte.
                            byte[] bUserID = udisk.ConvertNumberToByte(AppLib.lib.clsCommon.ToInt(UserID));
                            fs.WriteByte(Convert.ToByte(bUserID.Length));
                            fs.Write(bUserID, 0, bUserID.Length);

                            // A card value of 1 to 10 characters is stored numerically through
                            // Convert.ToInt64, which throws on non-digit text and so ends the
                            // export as a failure. Values of 11 or more characters are written to
                            // the later field instead.
                            if (CardNo.Length != 0 && CardNo.Length < 11)
                            {
                                byte[] bArray = udisk.ConvertNumberToByte(Convert.ToInt64(CardNo));
                                fs.WriteByte(Convert.ToByte(bArray.Length));
                                fs.Write(bArray, 0, bArray.Length);
                            }
                            else
                            {
                                fs.WriteByte(0);
                            }

                            // Name bytes are ASCII, so non-ASCII characters become '?', and
                            // Convert.ToByte throws for a name over 255 bytes. The same bytes also
                            // open this user's record in UserFace.pak. An empty name writes 0 to
                            // User.pak only, so that face record holds just its four trailing
                            // bytes.
                            if (T1.Length != 0)
                            {
                                byte[] funs = Encoding.ASCII.GetBytes(T1);
                                fs.WriteByte(Convert.ToByte(funs.Length));
                                fs.Write(funs, 0, funs.Length);

                                fsFace.WriteByte(Convert.ToByte(funs.Length));
                                fsFace.Write(funs, 0, funs.Length);
                            }
                            else
                            {
                                fs.WriteByte(0);
                            }

                            if (T2.Length != 0)
                            {
                                byte[] prog = Encoding.ASCII.GetBytes(T2);
                                fs.WriteByte(Convert.ToByte(prog.Length));
                                fs.Write(prog, 0, prog.Length);
                            }
                            else
                            {
                                fs.WriteByte(0);
                            }

                            // Membership "1" is written as the fixed pair 1, 1, and other values
                            // go through ConvertNumberToByte. An empty membership writes nothing,
                            // so the record then has no bytes for this field.
                            if (T7.Length != 0)
                            {
                                if (T7 == "1")
                                {
                                    fs.WriteByte(1);
                                    fs.WriteByte(1);
                                }
                                else
                                {
                                    byte[] endl = udisk.ConvertNumberToByte(AppLib.lib.clsCommon.ToInt(T7));
                                    fs.WriteByte(Convert.ToByte(endl.Length));
                                    fs.Write(endl, 0, endl.Length);
                                }
                            }

                            // Every record carries these two constant fields, each written as
                            // length 1 with value 0.
                            fs.WriteByte(1);
                            fs.WriteByte(0);
                            fs.WriteByte(1);
                            fs.WriteByte(0);

                            if (T3.Length != 0)
                            {
                                byte[] addr = Encoding.ASCII.GetBytes(T3);
                                fs.WriteByte(Convert.ToByte(addr.Length));
                                fs.Write(addr, 0, addr.Length);
                            }
                            else
                            {
                                fs.WriteByte(0);
                            }

                            // USR_Category sets the byte written here: "0" gives 0, "1" gives 2,
                            // "2" gives 6, "3" gives 14, and anything else gives 0. For category
                            // "2" the record gets the bytes 1, 6.
                            if (sAccType.Length != 0)
                            {
                                int iPrivilege = 0;
                                switch (sAccType)
                                {
                                    case "0":
                                        iPrivilege = 0;
                                        break;
                                    case "1":
                                        iPrivilege = 2;
                                        break;
                                    case "2":
                                        iPrivilege = 6;
                                        break;
                                    case "3":
                                        iPrivilege = 14;
                                        break;
                                    default:
                                        iPrivilege = 0;
                                        break;
                                }

                                fs.WriteByte(1);
                                fs.WriteByte(Convert.ToByte(iPrivilege));
                            }

                            fs.WriteByte(1);
                            fs.WriteByte(0);

                            // Card values of 11 or more characters are stored here. The number's
                            // bytes are cut after the last nonzero byte, so trailing zero bytes
                            // are not written. An all-zero result gives index -1 and a zero-length
                            // field.
                            if (!(CardNo.Length < 11))
                            {
                                byte[] bPassword = udisk.ConvertNumberToByte(AppLib.lib.clsCommon.ToLong(CardNo));
                                int index = System.Array.FindLastIndex(bPassword,
                                delegate (byte b)
                                {
                                    return (b != 0);
                                });
                                System.Array.Resize(ref bPassword, index + 1);
                                fs.WriteByte(Convert.ToByte(bPassword.Length));
                                fs.Write(bPassword, 0, bPassword.Length);
                            }
                            else
                            {
                                fs.WriteByte(0);
                            }

                            // Every face record ends with four bytes of value 1.
                            fsFace.WriteByte(1);
                            fsFace.WriteByte(1);
                            fsFace.WriteByte(1);
                            fsFace.WriteByte(1);
                        }
                    }
                }
                // Only the final "#" is dropped, so users 1 and 2 give "#1##2". An empty string
                // stays empty.
                strPerson = strPerson != string.Empty ? strPerson.Remove(strPerson.Length - 1, 1) : "";

                if (_exportToUSB.chkPhoto.IsChecked == true)
                {
                    AppLib.Data.Function.UploadUserPictureUSB(_exportToUSB.txtUSBPath.Text.Trim(), strPerson, false);
                }

                // Face pictures use the same upload with the flag set to true. The results of both
                // uploads are not checked, so they never change the return value.
                if (_exportToUSB.chkFace.IsChecked == true)
                {
                    AppLib.Data.Function.UploadUserPictureUSB(_exportToUSB.txtUSBPath.Text.Trim(), strPerson, true);
                }

                // Palm files are written only when ticked, from the User_GetPalm rows for the
                // gathered users.
                if (_exportToUSB.chkPalm.IsChecked == true)
                {
                    using (FileStream fsBio = new FileStream(strPalm_Path, FileMode.Create))
                    {
                        using (FileStream fsBioVein = new FileStream(strPalmVein_Path, FileMode.Create))
                        {
                            //write header
                            fsBio.WriteByte(16);
                            // UserPalm.pak opens with 16, then 13, then 1 to 13; UserPalmVein.pak
                            // opens with 17, then 2, then 1 and 2.
                            fsBio.WriteByte(13);
                            for (int i = 1; i <= 13; i++)
                            {
                                fsBio.WriteByte(Convert.ToByte(i));
                            }

                            fsBioVein.WriteByte(17);
                            fsBioVein.WriteByte(2);
                            fsBioVein.WriteByte(1);
                            fsBioVein.WriteByte(2);

                            using (DataTable tblPalmUser = AppLib.Data.Function.User_GetPalm(strPerson))
                            {
                                //write record
                                for (int i = 0; i < tblPalmUser.Rows.Count; i++)
                                {
                                    // Palm record IDs are again 1-based row positions, written to
                                    // both files so that a UserPalm record and its UserPalmVein
                                    // data share an ID.
                                    UserID = (i + 1).ToString();
                                    CardNo = tblPalmUser.Rows[i]["PalmUserPIN"].ToString();
                                    T1 = tblPalmUser.Rows[i]["BioNumber"].ToString();
                                    T2 = tblPalmUser.Rows[i]["BioTypeNo"].ToString();
                                    T3 = tblPalmUser.Rows[i]["BioFormat"].ToString();
                                    T4 = tblPalmUser.Rows[i]["Major_Ver"].ToString();
                                    T5 = tblPalmUser.Rows[i]["Minor_Ver"].ToString();
                                    T6 = tblPalmUser.Rows[i]["BioTemp_Format"].ToString();
                                    T7 = tblPalmUser.Rows[i]["BioQuality"].ToString();
                                    T8 = tblPalmUser.Rows[i]["BioTempSize"].ToString();
                                    T9 = tblPalmUser.Rows[i]["BioData"].ToString();

                                    byte[] bioNumber = udisk.ConvertNumberToByte(AppLib.lib.clsCommon.ToInt(UserID));

                                    fsBio.WriteByte(Convert.ToByte(bioNumber.Length));
                                    fsBio.Write(bioNumber, 0, bioNumber.Length);

                                    fsBioVein.WriteByte(Convert.ToByte(bioNumber.Length));
                                    fsBioVein.Write(bioNumber, 0, bioNumber.Length);

                                    byte[] bioPin = Encoding.ASCII.GetBytes(CardNo);
                                    fsBio.WriteByte(Convert.ToByte(bioPin.Length));
                                    fsBio.Write(bioPin, 0, bioPin.Length);

                                    // padding
                                    fsBio.WriteByte(0);
                                    fsBio.WriteByte(0);

                                    // Eight single-byte fields follow, each written as 1 and then
                                    // the value. Convert.ToByte throws for values above 255 or
                                    // non-numeric text, which ends the export as a failure.
                                    fsBio.WriteByte(1);
                                    fsBio.WriteByte(Convert.ToByte(T1));

                                    fsBio.WriteByte(1);
                                    fsBio.WriteByte(Convert.ToByte(T2));

                                    fsBio.WriteByte(1);
                                    fsBio.WriteByte(Convert.ToByte(T3));

                                    fsBio.WriteByte(1);
                                    fsBio.WriteByte(Convert.ToByte(T4));

                                    fsBio.WriteByte(1);
                                    fsBio.WriteByte(Convert.ToByte(T5));

                                    fsBio.WriteByte(1);
                                    fsBio.WriteByte(Convert.ToByte(T6));

                                    fsBio.WriteByte(1);
                                    fsBio.WriteByte(Convert.ToByte(T7));

                                    fsBio.WriteByte(1);
                                    fsBio.WriteByte(Convert.ToByte(T8));

                                    fsBio.WriteByte(Convert.ToByte(bioNumber.Length));
                                    fsBio.Write(bioNumber, 0, bioNumber.Length);

                                    byte[] BioData = Encoding.ASCII.GetBytes(T9);
                                    // UserPalmVein stores the length bytes from
                                    // ConvertNumberToByte without a length prefix of their own,
                                    // followed by the ASCII data.
                                    byte[] BioDataLen = udisk.ConvertNumberToByte(AppLib.lib.clsCommon.ToInt(BioData.Length));
                                    fsBioVein.Write(BioDataLen, 0, BioDataLen.Length);
                                    fsBioVein.Write(BioData, 0, BioData.Length);
                                }
                            }
                        }
                    }
                }

                // Places the files into device folders. The first device account receives the
                // moved files and pictures, and each later account gets a fresh folder filled by
                // copying the first one. With no rows, account folder "1" is used; with a null
                // table, the files stay at the USB root.
                using (var tbl = AppLib.Data.Function.GetAllAwdms_DeviceAcc())
                {
                    if (tbl != null)
                    {
                        if (tbl.Rows.Count > 0)
                        {
                            for (int i = 0; i < tbl.Rows.Count; i++)
                            {
                                // Built from row 0 on every pass, so in later passes it still
                                // names the first account's folder, which then serves as the copy
                                // source.
                                string sDeviceAccDir = string.Format(@"{0}\IngressAppUpdater\appfile\{1}\AttSync\DevAcc", _exportToUSB.txtUSBPath.Text.Trim(), tbl.Rows[0]["DeviceAccID"]);
                                if (i == 0)
                                {
                                    // An existing DevAcc folder is deleted with all its contents
                                    // and recreated, so only this export's files remain in it.
                                    if (Directory.Exists(sDeviceAccDir))
                                    {
                                        Directory.Delete(sDeviceAccDir, true);
                                        Directory.CreateDirectory(sDeviceAccDir);
                                    }
                                    else
                                    {
                                        Directory.CreateDirectory(sDeviceAccDir);
                                    }
                                    // Each pack keeps its name inside the folder. A file that was
                                    // not produced, such as an unrequested palm pack, is skipped.
                                    if (File.Exists(strUsb_Path))
                                    {
                                        File.Move(strUsb_Path, sDeviceAccDir + @"\User.pak");
                                    }
                                    if (File.Exists(strFace_Path))
                                    {
                                        File.Move(strFace_Path, sDeviceAccDir + @"\UserFace.pak");
                                    }

                                    if (File.Exists(strPalm_Path))
                                    {
                                        File.Move(strPalm_Path, sDeviceAccDir + @"\UserPalm.pak");
                                    }

                                    if (File.Exists(strPalmVein_Path))
                                    {
                                        File.Move(strPalmVein_Path, sDeviceAccDir + @"\UserPalmVein.pak");
                                    }

                                    if (Directory.Exists(allPhoto_Path))
                                    {
                                        string allPhoto_Path_dest = sDeviceAccDir + @"\Capture";
                                        Directory.CreateDirectory(allPhoto_Path_dest);
                                        // Only .jpg files are moved, searched recursively.
                                        // Subfolder paths are kept by swapping the source root for
                                        // the destination root, and the emptied source folder is
                                        // then deleted.
                                        foreach (var sSrc in Directory.GetFiles(allPhoto_Path, "*.jpg", SearchOption.AllDirectories))
                                        {
                                            File.Move(sSrc, sSrc.Replace(allPhoto_Path, allPhoto_Path_dest));
                                        }

                                        Directory.Delete(_exportToUSB.txtUSBPath.Text.Trim() + @"\Capture", true);
                                    }
                                    if (Directory.Exists(allFace_Path))
                                    {
                                        string allFace_Path_dest = sDeviceAccDir + @"\FaceCapture";
                                        Directory.CreateDirectory(allFace_Path_dest);
                                        foreach (var sSrc in Directory.GetFiles(allFace_Path, "*.jpg", SearchOption.AllDirectories))
                                        {
                                            File.Move(sSrc, sSrc.Replace(allFace_Path, allFace_Path_dest));
                                        }

                                        Directory.Delete(allFace_Path, true);
                                    }
                                }
                                else
                                {
                                    string sDeviceAccDir_MultiDevice = string.Format(@"{0}\IngressAppUpdater\appfile\{1}\AttSync\DevAcc", _exportToUSB.txtUSBPath.Text.Trim(), tbl.Rows[i]["DeviceAccID"]);
                                    if (Directory.Exists(sDeviceAccDir_MultiDevice))
                                    {
                                        Directory.Delete(sDeviceAccDir_MultiDevice, true);
                                        Directory.CreateDirectory(sDeviceAccDir_MultiDevice);
                                    }
                                    else
                                    {
                                        Directory.CreateDirectory(sDeviceAccDir_MultiDevice);
                                    }

                                    // Depends on the first pass having already filled the first
                                    // account's folder.
                                    AppLib.Data.Function.CopyFilesRecursively(sDeviceAccDir, sDeviceAccDir_MultiDevice);
                                }
                            }
                        }
                        else
                        {
                            // Without any device account row, the data goes under account folder
                            // "1", with the same clear, move and picture steps.
                            string sDeviceAccDir = _exportToUSB.txtUSBPath.Text.Trim() + @"\IngressAppUpdater\appfile\1\AttSync\DevAcc";
                            if (Directory.Exists(sDeviceAccDir))
                            {
                                Directory.Delete(sDeviceAccDir, true);
                                Directory.CreateDirectory(sDeviceAccDir);
                            }
                            else
                            {
                                Directory.CreateDirectory(sDeviceAccDir);
                            }
                            if (File.Exists(strUsb_Path))
                            {
                                File.Move(strUsb_Path, sDeviceAccDir + @"\User.pak");
                            }
                            if (File.Exists(strFace_Path))
                            {
                                File.Move(strFace_Path, sDeviceAccDir + @"\UserFace.pak");
                            }

                            if (File.Exists(strPalm_Path))
                            {
                                File.Move(strPalm_Path, sDeviceAccDir + @"\UserPalm.pak");
                            }

                            if (File.Exists(strPalmVein_Path))
                            {
                                File.Move(strPalmVein_Path, sDeviceAccDir + @"\UserPalmVein.pak");
                            }

                            if (Directory.Exists(allPhoto_Path))
                            {
                                string allPhoto_Path_dest = sDeviceAccDir + @"\Capture";
                                Directory.CreateDirectory(allPhoto_Path_dest);
                                foreach (var sSrc in Directory.GetFiles(allPhoto_Path, "*.jpg", SearchOption.AllDirectories))
                                {
                                    File.Move(sSrc, sSrc.Replace(allPhoto_Path, allPhoto_Path_dest));
                                }

                                Directory.Delete(_exportToUSB.txtUSBPath.Text.Trim() + @"\Capture", true);
                            }
                            if (Directory.Exists(allFace_Path))
                            {
                                string allFace_Path_dest = sDeviceAccDir + @"\FaceCapture";
                                Directory.CreateDirectory(allFace_Path_dest);
                                foreach (var sSrc in Directory.GetFiles(allFace_Path, "*.jpg", SearchOption.AllDirectories))
                                {
                                    File.Move(sSrc, sSrc.Replace(allFace_Path, allFace_Path_dest));
                                }

                                Directory.Delete(allFace_Path, true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportUser", "ExportAwdmsUser", ex.ToString());
                return false;
            }

            return chk_flag;
        }

        /// <summary>
        /// Loads holidays, timezones, user access levels, user records and fingerprint templates
        /// into an Ingressus object, then writes them to KeyLock\en_upload\&lt;door ROUT_IP&gt;\
        /// under the USB path. The progress bar steps from 1 to 5 between the stages. Returns the
        /// result of Keylock_WriteAllDataToDevice; exceptions are logged and give false.
        /// </summary>
        bool ExportKeylockUser(DataTable tblUser)
        {
            bool flag = false;
            bool checkC = false;
            string txtPath = string.Empty;
            string strPerson = string.Empty;
            int itotalUser = 0;
            int itotalFP = 0;
            int iTimezone_ID = 0;
            int iFaceBlockSize = 0;
            string strTZ1 = string.Empty;
            string strTZ2 = string.Empty;
            string strTZ3 = string.Empty;

            long iSun1 = 0, iSun2 = 0, iSun3 = 0;
            long iMon1 = 0, iMon2 = 0, iMon3 = 0;
            long iTue1 = 0, iTue2 = 0, iTue3 = 0;
            long iWed1 = 0, iWed2 = 0, iWed3 = 0;
            long iThu1 = 0, iThu2 = 0, iThu3 = 0;
            long iFri1 = 0, iFri2 = 0, iFri3 = 0;
            long iSat1 = 0, iSat2 = 0, iSat3 = 0;
            long iHol1 = 0;
            long iHol2 = 0;
            long iHol3 = 0;

            // Records every user given an access level. The Set User stage writes only users
            // listed here.
            DataTable tblAccLvl = new DataTable();
            tblAccLvl.Columns.Add("USER_ID", typeof(string));

            try
            {
                Ingressus.Ingressus objIngressus = new Ingressus.Ingressus();

                itotalUser = tblUser.Rows.Count;

                strPerson = GetUserIDFilter(tblUser);

                if (_exportToUSB.chkFP.IsChecked == true)
                {
                    itotalFP = AppLib.lib.clsSQL.User_GetFPTotalCount(strPerson, true);
                }

                // Maximum 5 matches the five UpdateProgress calls, so the bar is full after the
                // final write.
                barProgress.Visibility = Visibility.Visible;

                UpdateProgressBarDelegate updatePbDelegate = null;

                this.barProgress.Maximum = 5;

                // checkC gates the database holidays and timezones; when it is false, the default
                // holiday and default timezone branches run instead.
                checkC = AppLib.lib.clsSQL.Access_CheckAccessGroup_DoorExisted(this._exportToUSB.cboKeylock.EditValue.ToString());

                #region Holiday

                using (var tblHoliday = AppLib.lib.clsSQL.Access_GetHoliday())
                {
                    if (tblHoliday != null && tblHoliday.Rows.Count > 0 && checkC)
                    {
                        foreach (DataRow rows in tblHoliday.Rows)
                        {
                            // Holiday ranges are built in the current year from the stored month
                            // and day. An invalid month or day makes the DateTime constructor
                            // throw, which ends the export as a failure.
                            DateTime dtStart = new DateTime(DateTime.Now.Year, AppLib.lib.clsCommon.ToInt(rows["Hol_FromMonth"]), AppLib.lib.clsCommon.ToInt(rows["Hol_FromDay"]));
                            DateTime dtEnd = new DateTime(DateTime.Now.Year, AppLib.lib.clsCommon.ToInt(rows["Hol_ToMonth"]), AppLib.lib.clsCommon.ToInt(rows["Hol_ToDay"]));

                            // Hol_IsFixed text maps NON_FIXED to 1, FIXED to 2 and WEEKLY to 3;
                            // unknown text keeps 1.
                            int iIsFixed = 1;
                            string strIsFixed = rows["Hol_IsFixed"].ToString();
                            if (strIsFixed == "NON_FIXED")
                                iIsFixed = 1;
                            else if (strIsFixed == "FIXED")
                                iIsFixed = 2;
                            else if (strIsFixed == "WEEKLY")
                                iIsFixed = 3;

                            // Every day of the range is sent as its own yyyy-MM-dd entry, so a
                            // range from the 1st to the 3rd produces three calls.
                            foreach (DateTime day in AppLib.lib.clsFuncs.EachDay(dtStart, dtEnd))
                            {
                                objIngressus.SetHolidayData(day.ToString("yyyy-MM-dd"), iIsFixed, 2);
                            }
                        }
                    }
                    else // default holiday
                    {
                        objIngressus.SetHolidayData("2100-01-01", 1, 2);
                    }
                }

                #endregion

                UpdateProgress(updatePbDelegate, 1);

                #region Timezone

                using (var tblTimeSetDefault = AppLib.lib.clsSQL.Access_GetTimeSet())
                {
                    if (tblTimeSetDefault != null && tblTimeSetDefault.Rows.Count > 0 && checkC)
                    {
                        foreach (DataRow rowTimeset in tblTimeSetDefault.Rows)
                        {
                            // Each time set produces one SetTimezoneData call under its own
                            // TimeSet_ID.
                            iTimezone_ID = AppLib.lib.clsCommon.ToInt(rowTimeset["TimeSet_ID"]);

                            using (var tblTimeZone = AppLib.lib.clsSQL.Access_GetTimeZone_ByTimeSetID(iTimezone_ID.ToString()))
                            {
                                if (tblTimeZone != null && tblTimeZone.Rows.Count > 0)
                                {
                                    foreach (DataRow rows in tblTimeZone.Rows)
                                    {
                                        // TZ1, TZ2 and TZ3 rows supply the three slot strings. A
                                        // slot absent from this time set keeps the text from the
                                        // previous time set, or empty text for the first one.
                                        switch (rows["TMZ_Day"].ToString())
                                        {
                                            case "TZ1":
                                                strTZ1 = rows["TMZ_Timezone"].ToString();
                                                break;
                                            case "TZ2":
                                                strTZ2 = rows["TMZ_Timezone"].ToString();
                                                break;
                                            case "TZ3":
                                                strTZ3 = rows["TMZ_Timezone"].ToString();
                                                break;
                                        }
                                    }

                                    // Each slot string holds seven 8-character segments in day
                                    // order from Sunday to Saturday, at offsets 0, 8 and so on up
                                    // to 48. It must therefore be at least 56 characters long, or
                                    // Substring throws.
                                    iSun1 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ1.Substring(0, 8));
                                    iSun2 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ2.Substring(0, 8));
                                    iSun3 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ3.Substring(0, 8));
                                    iMon1 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ1.Substring(8, 8));
                                    iMon2 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ2.Substring(8, 8));
                                    iMon3 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ3.Substring(8, 8));
                                    iTue1 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ1.Substring(16, 8));
                                    iTue2 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ2.Substring(16, 8));
                                    iTue3 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ3.Substring(16, 8));
                                    iWed1 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ1.Substring(24, 8));
                                    iWed2 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ2.Substring(24, 8));
                                    iWed3 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ3.Substring(24, 8));
                                    iThu1 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ1.Substring(32, 8));
                                    iThu2 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ2.Substring(32, 8));
                                    iThu3 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ3.Substring(32, 8));
                                    iFri1 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ1.Substring(40, 8));
                                    iFri2 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ2.Substring(40, 8));
                                    iFri3 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ3.Substring(40, 8));
                                    iSat1 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ1.Substring(48, 8));
                                    iSat2 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ2.Substring(48, 8));
                                    iSat3 = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTZ3.Substring(48, 8));

                                    using (var tblTimeZoneHoliday = AppLib.lib.clsSQL.Access_GetTimeZone_Holiday())
                                    {
                                        if (tblTimeZoneHoliday != null && tblTimeZoneHoliday.Rows.Count > 0)
                                        {
                                            foreach (DataRow rowsHoliday in tblTimeZoneHoliday.Rows)
                                            {
                                                string strTemp = rowsHoliday["Holiday"].ToString();
                                                long iHoliday = 0;
                                                // Holiday slots use the first 8 characters of the
                                                // Holiday text, keyed by the same TZ tags. The
                                                // values persist from one time set to the next.
                                                iHoliday = AppLib.lib.clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(strTemp.Substring(0, 8));

                                                switch (rowsHoliday["TMZ_Day"].ToString())
                                                {
                                                    case "TZ1":
                                                        iHol1 = iHoliday;
                                                        break;
                                                    case "TZ2":
                                                        iHol2 = iHoliday;
                                                        break;
                                                    case "TZ3":
                                                        iHol3 = iHoliday;
                                                        break;
                                                }
                                            }
                                        }
                                    }

                                    // Each of the three holiday values fills three consecutive
                                    // arguments after the 21 day values.
                                    objIngressus.SetTimezoneData(iTimezone_ID, iSun1, iSun2, iSun3, iMon1, iMon2, iMon3, iTue1, iTue2, iTue3, iWed1, iWed2, iWed3, iThu1, iThu2, iThu3, iFri1, iFri2, iFri3, iSat1, iSat2, iSat3, iHol1, iHol1, iHol1, iHol2, iHol2, iHol2, iHol3, iHol3, iHol3);
                                }
                            }
                        }
                    }
                    else // default timezone
                    {
                        // Without database time sets, every day slot and holiday slot receives
                        // 2359, sent once under iTimezone_ID 0.
                        long tzSun = 2359;
                        iSun3 = tzSun;
                        iSun2 = tzSun;
                        iSun1 = tzSun;
                        long tzMon = 2359;
                        iMon3 = tzMon;
                        iMon2 = tzMon;
                        iMon1 = tzMon;
                        long tzTue = 2359;
                        iTue3 = tzTue;
                        iTue2 = tzTue;
                        iTue1 = tzTue;
                        long tzWed = 2359;
                        iWed3 = tzWed;
                        iWed2 = tzWed;
                        iWed1 = tzWed;
                        long tzThu = 2359;
                        iThu3 = tzThu;
                        iThu2 = tzThu;
                        iThu1 = tzThu;
                        long tzFri = 2359;
                        iFri3 = tzFri;
                        iFri2 = tzFri;
                        iFri1 = tzFri;
                        long tzSat = 2359;
                        iSat3 = tzSat;
                        iSat2 = tzSat;
                        iSat1 = tzSat;
                        long tzHol = 2359;
                        iHol3 = tzHol;
                        iHol2 = tzHol;
                        iHol1 = tzHol;
                        objIngressus.SetTimezoneData(iTimezone_ID, iSun1, iSun2, iSun3, iMon1, iMon2, iMon3, iTue1, iTue2, iTue3, iWed1, iWed2, iWed3, iThu1, iThu2, iThu3, iFri1, iFri2, iFri3, iSat1, iSat2, iSat3, iHol1, iHol1, iHol1, iHol2, iHol2, iHol2, iHol3, iHol3, iHol3);
                    }
                }
                #endregion

                UpdateProgress(updatePbDelegate, 2);

                #region Assign Acc level for Employee

                // Users of each access group tied to the chosen door get that door's
                // Door_TimeSetGrp as their access level. Without any door-group row, every
                // selected user gets level 1.
                using (DataTable tblAccessGroup_Door = AppLib.lib.clsSQL.Access_GetAccessGroup_Door(this._exportToUSB.cboKeylock.EditValue.ToString()))
                {
                    if (tblAccessGroup_Door != null && tblAccessGroup_Door.Rows.Count > 0)
                    {
                        foreach (DataRow drDoorGrp in tblAccessGroup_Door.Rows)
                        {
                            int iTimeSetGrp = AppLib.lib.clsCommon.ToInt(drDoorGrp["Door_TimeSetGrp"]);

                            using (var tblAccess_User = AppLib.lib.clsSQL.Access_GetAccess_User(drDoorGrp["AccessGroupID"].ToString()))
                            {
                                if (tblAccessGroup_Door != null && tblAccessGroup_Door.Rows.Count > 0)
                                {
                                    foreach (DataRow drUser in tblAccess_User.Rows)
                                    {
                                        // USR_ID is the numeric key passed to the device, while
                                        // USR_UserID is the text kept in tblAccLvl for matching in
                                        // the next stage.
                                        int iUser = AppLib.lib.clsCommon.ToInt(drUser["USR_ID"]);

                                        DataRow nRow = tblAccLvl.NewRow();
                                        nRow["USER_ID"] = drUser["USR_UserID"];
                                        tblAccLvl.Rows.Add(nRow);
                                        objIngressus.SetUserAccessLevel(iUser, iTimeSetGrp, 1);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (DataRow drUser in tblUser.Rows)
                        {
                            int iUser = AppLib.lib.clsCommon.ToInt(drUser["USR_ID"]);

                            DataRow nRow = tblAccLvl.NewRow();
                            nRow["USER_ID"] = drUser["USR_UserID"];
                            tblAccLvl.Rows.Add(nRow);
                            objIngressus.SetUserAccessLevel(iUser, 1, 1);
                        }
                    }
                }
                #endregion

                UpdateProgress(updatePbDelegate, 3);

                #region Set User
                // Selected users that are not in tblAccLvl, meaning no access group of the door
                // lists them, are not written.
                foreach (DataRow rows in tblUser.Rows)
                {
                    int iUserID = AppLib.lib.clsCommon.ToInt(rows["USR_ID"]);
                    DataRow[] foundRows;
                    // The stored user ID text is matched exactly.
                    foundRows = tblAccLvl.Select("USER_ID = '" + rows["USR_UserID"].ToString().Replace("'", "''") + "'");
                    if (foundRows.Length != 0)
                    {
                        string strCardIndex = "FFFFFFFF";
                        if (_exportToUSB.chkCard.IsChecked == true)
                        {
                            if (rows["USR_IDCard"].ToString() != "")
                                strCardIndex = rows["USR_IDCard"].ToString();
                        }

                        // Category sets iFaceBlockSize: 0 gives 0, 1 and 3 give 6, and 2 gives 14.
                        // Any other category keeps the previous user's value, which is 0 before
                        // the first user.
                        switch (AppLib.lib.clsCommon.ToInt(rows["USR_Category"]))
                        {
                            case 0:
                                iFaceBlockSize = 0;
                                break;
                            case 1:
                                iFaceBlockSize = 6;
                                break;
                            case 2:
                                iFaceBlockSize = 14;
                                break;
                            case 3:
                                iFaceBlockSize = 6;
                                break;
                        }

                        if (rows["USR_Category"].ToString() == "0")
                            objIngressus.SetUserInfo(iUserID, iFaceBlockSize, rows["USR_UserID"].ToString(), strCardIndex, 0, rows["USR_Contact"].ToString(), "", "");
                        else
                            objIngressus.SetUserInfo(iUserID, iFaceBlockSize, rows["USR_UserID"].ToString(), strCardIndex, 0, rows["USR_Contact"].ToString(), "", "");

                        if (_exportToUSB.chkFP.IsChecked == true)
                        {
                            // Templates come from the true-flag set, the one written to
                            // FINGER10.BIO by the colour export, looked up by USR_ID.
                            using (var tblFP = AppLib.lib.clsSQL.User_GetFPTemplate(iUserID.ToString(), true))
                            {
                                if (tblFP != null && tblFP.Rows.Count > 0)
                                {
                                    foreach (DataRow rowsFP in tblFP.Rows)
                                        objIngressus.SetUserTemplate(iUserID, AppLib.lib.clsCommon.ToInt(rowsFP["FP_Index"]), 1, rowsFP["FP_Template"].ToString());
                                }
                            }
                        }
                    }

                }
                #endregion

                UpdateProgress(updatePbDelegate, 4);

                // The upload folder is named after the door's ROUT_IP record and is created if
                // missing.
                string usbPath = AppLib.lib.clsSQL.Device_Door_GetSingleRecord(this._exportToUSB.cboKeylock.EditValue.ToString(), "ROUT_IP");
                txtPath = _exportToUSB.txtUSBPath.Text.Trim() + @"\KeyLock\en_upload\" + usbPath + @"\";

                if (!Directory.Exists(txtPath))
                    Directory.CreateDirectory(txtPath);

                // The result is exactly the write call's return value; all earlier stages only
                // fill the object.
                if (objIngressus.Keylock_WriteAllDataToDevice(txtPath))
                    flag = true;

                UpdateProgress(updatePbDelegate, 5);

                // The bar is hidden only when no stage threw; after an exception it stays visible.
                this.barProgress.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportUser", "ExportKeylockUser", ex.ToString());
            }

            return flag;
        }

        #endregion

        /// <summary>
        /// The incoming delegate is replaced, so callers may pass null. SetValue runs through
        /// Dispatcher.Invoke at Background priority, and DoEvents then lets the bar repaint while
        /// the export keeps the UI thread busy.
        /// </summary>
        private void UpdateProgress(UpdateProgressBarDelegate updatePbDelegate, int value)
        {
            updatePbDelegate = new UpdateProgressBarDelegate(barProgress.SetValue);
            Dispatcher.Invoke(updatePbDelegate, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)value });
            DoEvents();
        }

        /// <summary>
        /// Pushes a nested dispatcher frame whose exit callback is queued at Background priority.
        /// All pending work of higher priority, including layout and rendering, therefore runs
        /// before the frame ends and control returns.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
            (SendOrPostCallback)delegate (object arg)
            {
                var f = arg as DispatcherFrame;
                f.Continue = false;
            }, frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Copies the ticked, non-group visible rows of the USB grid into the fixed-schema table
        /// that every USB writer reads. Grid fields map to USR_ columns, with FaceIndex feeding
        /// USR_Membership. Any exception stops the walk silently and returns the rows added so far.
        /// </summary>
        DataTable GetSelectedUser()
        {
            DataTable source = new DataTable();

            source.Columns.Add("USR_ID", typeof(string));
            source.Columns.Add("USR_UserID", typeof(string));
            source.Columns.Add("USR_Name", typeof(string));
            source.Columns.Add("USR_Category", typeof(int));
            source.Columns.Add("USR_IDCard", typeof(string));
            source.Columns.Add("USR_Membership", typeof(int));
            source.Columns.Add("USR_Picture", typeof(int));
            source.Columns.Add("USR_Contact", typeof(string));
            source.Columns.Add("USR_Address", typeof(string));

            try
            {
                for (int rowHandle_i = 0; rowHandle_i < this._exportToUSB.gridControl1.VisibleRowCount; rowHandle_i++)
                {
                    int rowHandle = this._exportToUSB.gridControl1.GetRowHandleByVisibleIndex(rowHandle_i);
                    if (this._exportToUSB.gridControl1.IsGroupRowHandle(rowHandle) == false)
                    {
                        bool chk = Convert.ToBoolean(this._exportToUSB.gridControl1.GetCellValue(rowHandle, "Selected").ToString());
                        if (chk)
                        {
                            DataRow newRow = source.NewRow();
                            newRow["USR_ID"] = this._exportToUSB.gridControl1.GetCellValue(rowHandle, "ID").ToString();
                            newRow["USR_UserID"] = this._exportToUSB.gridControl1.GetCellValue(rowHandle, "UserID").ToString();
                            newRow["USR_Name"] = this._exportToUSB.gridControl1.GetCellValue(rowHandle, "Name").ToString();
                            // Category, FaceIndex and Picture go through ToInt because their
                            // target columns are int; the others are stored as text.
                            newRow["USR_Category"] = AppLib.lib.clsCommon.ToInt(this._exportToUSB.gridControl1.GetCellValue(rowHandle, "Category").ToString());
                            newRow["USR_IDCard"] = this._exportToUSB.gridControl1.GetCellValue(rowHandle, "ID_Card").ToString();
                            newRow["USR_Membership"] = AppLib.lib.clsCommon.ToInt(this._exportToUSB.gridControl1.GetCellValue(rowHandle, "FaceIndex"));
                            newRow["USR_Picture"] = AppLib.lib.clsCommon.ToInt(this._exportToUSB.gridControl1.GetCellValue(rowHandle, "Picture"));
                            newRow["USR_Contact"] = this._exportToUSB.gridControl1.GetCellValue(rowHandle, "Contact")?.ToString();
                            newRow["USR_Address"] = this._exportToUSB.gridControl1.GetCellValue(rowHandle, "Address")?.ToString();
                            source.Rows.Add(newRow);
                        }
                    }
                }
            }
            catch
            {
            }

            return source;
        }

        /// <summary>
        /// Makes sure an empty file exists at the USB path for strFileName and returns that path
        /// through ref. An existing file is deleted and recreated, so no earlier content survives.
        /// </summary>
        void SavePathFileName(string strFileName, ref string strPath)
        {
            strPath = _exportToUSB.txtUSBPath.Text.Trim() + @"\" + strFileName;
            if (!File.Exists(strPath))
            {
                using (FileStream sw = File.Create(strPath))
                {
                }
            }
            else
            {
                File.Delete(strPath);

                using (FileStream sw = File.Create(strPath))
                { }
            }
        }

        /// <summary>
        /// Builds the "person" filter used by the count queries. With users 1 and 2 the loop gives
        /// "person #1#,#2#,"; removing the last two characters and adding "#" yields "person
        /// #1#,#2#". With no users the result is "person #". Errors are swallowed and the text
        /// built so far is returned.
        /// </summary>
        string GetUserIDFilter(DataTable tblUser)
        {
            string result = string.Empty;
            try
            {
                result = "person ";
                foreach (DataRow row in tblUser.Rows)
                {
                    result = result + "#" + row["USR_UserID"].ToString() + "#,";
                }

                result = tblUser.Rows.Count != 0 ? result.Remove(result.Length - 2, 2) : result;
                result = result + "#";
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Calls the export that _status selects, but returns without exporting when
        /// IsServerConfigurationChange reports true. Exceptions not handled inside the export
        /// methods are logged here and leave the window open.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                if (_status == "EXPORT_TO_FILE")
                {
                    ExportToFile();
                }
                else
                {
                    ExportToUSB();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportUser", "btnExport_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Closes the window without exporting; any files already written stay in place.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
