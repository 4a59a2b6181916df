/*
 * Event handlers for an attendance export window. They reorder the rows of dtFieldsInUse, check
 * the export query, and turn key-plus-click gestures into check marks on the first grid. They also
 * switch the date, time and path defaults between two radio buttons, and pick an output file whose
 * extension decides whether appending is allowed. Handlers share sKeyDown, which is set by the key
 * handlers and read on mouse down, along with isFormatVerified and dtFieldsInUse. Most handlers
 * catch exceptions and write them to the error log instead of showing them.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
        
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winExportAtt.xaml
    /// </summary>
    public partial class winExportAtt : DevExpress.Xpf.Core.DXWindow
    {
        #region Grid

        private void btnMoveUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The focused row handle is used directly as an index into dtFieldsInUse, so the
                // grid must list rows in table order. The row's values are copied into a new row,
                // the original is removed, and the copy is inserted one position higher.
                int fRowHandle = gridControl3.View.FocusedRowHandle;

                // At the top row (handle 0) nothing happens. With handle 3, the row moves to index
                // 2 and focus follows it.
                if (fRowHandle - 1 < 0)
                    return;

                DataRow row = dtFieldsInUse.Rows[fRowHandle];
                DataRow drNew = dtFieldsInUse.NewRow();
                drNew.ItemArray = row.ItemArray;
                dtFieldsInUse.Rows.Remove(row);
                dtFieldsInUse.Rows.InsertAt(drNew, fRowHandle - 1);
                gridControl3.View.FocusedRowHandle = fRowHandle - 1;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Localize.MsgErrorLoad, "winExportAtt_btnMoveUp_Click", ex.ToString());
            }
        }

        private void btnMoveDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int fRowHandle = gridControl3.View.FocusedRowHandle;

                // With 5 rows, handle 4 is the last index and returns at once. Handle 2 moves the
                // row to index 3.
                if (fRowHandle + 1 > dtFieldsInUse.Rows.Count - 1)
                    return;

                DataRow row = dtFieldsInUse.Rows[fRowHandle];
                DataRow drNew = dtFieldsInUse.NewRow();
                drNew.ItemArray = row.ItemArray;
                dtFieldsInUse.Rows.Remove(row);
                dtFieldsInUse.Rows.InsertAt(drNew, fRowHandle + 1);
                gridControl3.View.FocusedRowHandle = fRowHandle +1;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Localize.MsgErrorLoad, "winExportAtt_btnMoveDown_Click", ex.ToString());
            }
        }

        #endregion

        #region Verify

        private void btnVerifyFormat_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace-only query shows a prompt and leaves the previous result text
            // and verified flag untouched.
            if (txtExportFormat.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("str_pls_enter_export_query"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            string result = string.Empty;
            bool success = false;
            try
            {
                // VerifyExportFormat fills result with the failure detail, which is appended on a
                // new line under the invalid message.
                success = VerifyExportFormat(ref result);
                if (success)
                    tblResult.Text = clsFuncs.PopulateMultilangual("str_valid_export_query");
                else
                    tblResult.Text = clsFuncs.PopulateMultilangual("str_invalid_export_query") + Environment.NewLine + result;

                // The flag is only updated when verification finishes. If it throws, the flag
                // keeps its earlier value.
                isFormatVerified = success;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnVerifyFormat_Click", "Bring data to show", ex.ToString());
            }

            // The result area is made visible even after a logged exception, so it may still show
            // an older message.
            tblResult.Visibility = System.Windows.Visibility.Visible;
        }

        private void txtExportFormat_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Any edit hides the last verdict so it is not read as applying to the changed query.
            tblResult.Visibility = System.Windows.Visibility.Hidden;
        }

        #endregion

        #region Init Variables and Form

        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // The number column shows the display position, not stored data. Row handle 0 shows
            // "1", and the numbers change when the grid is re-sorted.
            if (e.Column.FieldName == "clmNo")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void gridControl1_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Device and user ID columns are ordered through CompareValue.ToInt32 on their string
            // forms, replacing the grid's own comparison. Other columns keep the default sort.
            if (e.Column.FieldName == "clmDeviceID" || e.Column.FieldName == "clmUserID")
            {
                e.Handled = true;
                e.Result = CompareValue.ToInt32(e.Value1.ToString(), e.Value2.ToString());
            }
        }

        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The click only changes check marks while a key is held. sKeyDown holds the name
                // of the last key pressed and is cleared on key up.
                if (sKeyDown != "")
                {

                    // Begin/EndDataUpdate wrap the bulk cell changes so the grid refreshes once.
                    // An exception before EndDataUpdate skips the closing call.
                    gridControl1.BeginDataUpdate();
                    int Current_row = gridControl1.View.FocusedRowHandle;
                    int counter = 0;
                    bool isChecked = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("clmCheck"));
                    if (sKeyDown == "Up" || sKeyDown == "Down")
                    {
                        // Holding Up or Down while clicking flips the focused row's check mark.
                        gridControl1.SetFocusedRowCellValue("clmCheck", !isChecked);
                    }
                    else if (sKeyDown == "LeftShift" || sKeyDown == "RightShift")
                    {
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            // Group rows carry no data cell, so only data rows are cleared. Then
                            // every selected item is checked, making the check marks match the
                            // Shift selection.
                            if (!gridControl1.IsGroupRowHandle(rHandle))
                            {
                                gridControl1.SetCellValue(rHandle, "clmCheck", false);
                            }

                        }
                        foreach (DataRowView dr in gridControl1.SelectedItems)
                        {
                            dr["clmCheck"] = true;
                            counter++;
                        }
                    }
                    gridControl1.EndDataUpdate();
                }
                // The view flag is refreshed after every click, including clicks with no key held.
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnSelectAll_Click", "Bring data to show", ex.ToString());
            }
        }

        private void gridControl1_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            sKeyDown = "";
        }

        private void gridControl1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key.ToString gives names such as "Up" or "LeftShift", which MouseDown compares
            // against.
            sKeyDown = e.Key.ToString();
        }

        private void clmCheck_Click(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        private void clmHeader_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit chk = sender as DevExpress.Xpf.Editors.CheckEdit;
                // The header state is read on mouse down, before the click toggles it. A checked
                // header clears every flag and the selection, and an unchecked one sets them all.
                if (chk.IsChecked == true)
                {
                    SetAllUserFlags(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetAllUserFlags(true);
                    gridControl1.SelectAll();
                }

                //Force editors in grid to commit their values.
                gridControl1.View.CommitEditing();

                // Focus returns to the grid so its key handlers keep receiving keys.
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clmCheck_MouseDown", "CLM Check", ex.ToString());
            }
        }

        #endregion

        #region Misc

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            dXTabControl1.IsTabStop = dXTabControl1.IsEnabled = false;
            // The range becomes the current calendar month. On the 14th of March, fromDate is 1
            // March and the end is 1 April minus one day, which is 31 March.
            DateTime fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            datStart.DisplayDate(fromDate);
            datEnd.DisplayDate(fromDate.AddMonths(1).AddDays(-1));
            // In this mode the ODBC option and the tab control are disabled and output to a path
            // is forced.
            rdbOdbcPath.IsTabStop = rdbOdbcPath.IsEnabled = false;
            rdbOutputPath.IsChecked = true;
            rdbOdbcPath.IsChecked = false;
            // The end time is written in the text form that matches the configured 12- or 24-hour
            // format.
            if (SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
                txtEndTime.Text = "23:59:00";
            else
                txtEndTime.Text = "11:59:00 PM";
        }

        private void RadioButton_Checked_1(object sender, RoutedEventArgs e)
        {
            dXTabControl1.IsTabStop = dXTabControl1.IsEnabled = true;
            // This mode re-enables both options and defaults to a range from today to tomorrow,
            // ending at 07:30.
            datStart.DisplayDate(DateTime.Now);
            datEnd.DisplayDate(DateTime.Now.AddDays(1));
            rdbOdbcPath.IsTabStop = rdbOdbcPath.IsEnabled = true;
            if (SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
                txtEndTime.Text = "07:30:00";
            else
                txtEndTime.Text = "07:30:00 AM";
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog
                {
                    Title = clsFuncs.PopulateMultilangual("str_export"),
                    Filter = Function.GetExtensionFilterOrder(),
                    RestoreDirectory = true,
                    OverwritePrompt = false,
                };
                if (dlg.ShowDialog() == true)
                {
                    string[] filt = dlg.Filter.Split('|');
                    // The filter string alternates description and pattern, so the pattern for the
                    // 1-based FilterIndex n sits at element 2(n-1). Index 2 gives element 2.
                    string[] extfilt = filt[(dlg.FilterIndex - 1) * 2].Split('.');

                    if (Path.GetExtension(dlg.FileName).Equals(string.Empty))
                    {
                        // A name without an extension takes one from the chosen pattern: the text
                        // after its last '.', with the final character dropped by RemoveLastChar.
                        dlg.FileName = dlg.FileName + "." + clsCommon.RemoveLastChar(extfilt[extfilt.Length - 1], 1);
                    }
                    ExportFormat format = ExportFormat.CSV;
                    // The default export format changes only when the extension maps to a known
                    // format. Otherwise the local CSV value is discarded.
                    if (Function.SaveFavouriteExportExtension(Path.GetExtension(dlg.FileName), ref format))
                    {
                        SystemSettings.DefaultExportFormat = format;
                    }
                    txtPath.Text = dlg.FileName;
                    txtPath.ToolTip = dlg.FileName;
                    // The path becomes read-only once picked through the dialog.
                    txtPath.IsReadOnly = true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Localize.MsgErrorMessage, "winExportAttendance_btnBrowse_Click", ex.ToString());
            }
        }

        #endregion

        private void txtPath_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtPath.Text.Trim()))
                {                
                    string[] filename = txtPath.Text.Split('\\');
                    // The extension is the text after the last '.' of the last '\' segment. For
                    // "C:\out\att.CSV" it is "CSV". A name without a dot is compared whole.
                    string[] _file = filename[filename.Length - 1].Split('.');                

                    // Only all-lower or all-upper spellings match. csv and txt enable appending,
                    // xml and json disable it, and any other case such as "Csv" leaves the
                    // checkbox unchanged.
                    if (_file[_file.Length - 1] == "csv" || _file[_file.Length - 1] == "CSV")
                    {
                        chkAppend.IsEnabled = true;
                    }
                    else if (_file[_file.Length - 1] == "xml" || _file[_file.Length - 1] == "XML")
                    {
                        chkAppend.IsEnabled = false;
                    }
                    else if (_file[_file.Length - 1] == "txt" || _file[_file.Length - 1] == "TXT")
                    {
                        chkAppend.IsEnabled = true;
                    }
                    else if (_file[_file.Length - 1] == "json" || _file[_file.Length - 1] == "JSON")
                    {
                        chkAppend.IsEnabled = false;
                    }                
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "txtPath_EditValueChanged", "Bring data to show", ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
