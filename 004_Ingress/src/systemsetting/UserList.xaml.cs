/*
 * A user list window whose caller supplies user codes through ShowUserList. It loads those users'
 * details into dTableGlobal, binds that table to the grid and starts every row ticked. The
 * operator can untick rows, then reset the ticked users' passwords or export them to a CSV file.
 * Tick state is read and written through the grid's "Select" cell. selectAll, SetViewFlag and the
 * first column's header check box keep row ticks and the header tick in step. Mouse, key and check
 * box events all end in SetViewFlag, which recomputes the header tick after each change.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using DevExpress.Xpf.Core;

using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.systemsetting
{
    public partial class wUserList : DXWindow
    {
        #region ... Variables ...
        /// <summary>
        /// Name of the key currently held down. KeyDown sets it, KeyUp clears it, and mouse down
        /// passes it to FunctionUI.SelectRow.
        /// </summary>
        private string KeySelect = "";
        /// <summary>
        /// Grid data source whose column names come from clsLanguage. ShowUserList only appends
        /// rows to it and never clears it.
        /// </summary>
        public DataTable dTableGlobal;
        public wUserList()
        {
            InitializeComponent();
            FunctionUI.SetupUI(this);
            // Bindings declared in the XAML resolve against the main window object, not against
            // this window.
            this.DataContext = MainWindow.objMainWindow;
            dTableGlobal = new DataTable();
            dTableGlobal.Columns.Add(AppLib.lib.clsLanguage.check, typeof(Boolean));
            dTableGlobal.Columns.Add(AppLib.lib.clsLanguage.no, typeof(int));
            dTableGlobal.Columns.Add(AppLib.lib.clsLanguage.userid, typeof(string));
            dTableGlobal.Columns.Add(AppLib.lib.clsLanguage.full_name, typeof(string));
            dTableGlobal.Columns.Add(AppLib.lib.clsLanguage.department, typeof(string));

            
            // Expression column that DataTable recomputes: every row shows the largest no value in
            // the whole table plus one. For example, rows with no 4 and 7 both show 8.
            dTableGlobal.Columns.Add("Temp_menu", typeof(int), @"MAX([" + AppLib.lib.clsLanguage.no + @"])+1");
            // This call runs after InitializeComponent because it writes to the header and content
            // of controls that the XAML creates.
            SetTextLanguage();
        }
        /// <summary>
        /// Expects a table with a "Code" column. For codes 3 and 5, the loop builds "3,5," and the
        /// trailing comma is then trimmed. An empty table leaves the grid unbound. Any exception is
        /// swallowed without logging.
        /// </summary>
        public void ShowUserList(DataTable dTableUser)
        {
            string str = string.Empty;
            try
            {
                for (int i = 0; i < dTableUser.Rows.Count; i++)
                {
                    str = str + dTableUser.Rows[i]["Code"] + @",";
                }
                if (str != string.Empty)
                {
                    str = str.Remove(str.Length - 1, 1);
                    // The joined code list is passed as one argument, and the returned table holds
                    // the detail columns read below.
                    DataTable dtemp = clsSQL.User_GetTransferList_New(str);
                    try
                    {
                        if (dtemp != null)
                        {
                            if (dtemp.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtemp.Rows)
                                {
                                    DataRow drow = dTableGlobal.NewRow();

                                    // Every loaded user starts ticked, which is why the header is
                                    // set to ticked after binding.
                                    drow[AppLib.lib.clsLanguage.check] = true;
                                    // The code string is stored in an int column, so DataTable
                                    // converts it when the row is written.
                                    drow[AppLib.lib.clsLanguage.no] = dr["Code"].ToString();
                                    drow[AppLib.lib.clsLanguage.userid] = dr["Accese_Code"].ToString();
                                    // SystemSettings.IsLastNameFirst picks the order, giving
                                    // either "Surname Name" or "Name Surname".
                                    drow[AppLib.lib.clsLanguage.full_name] = (SystemSettings.IsLastNameFirst == true ? dr["Surname"].ToString() + " " + dr["Name"].ToString() : dr["Name"].ToString() + " " + dr["Surname"].ToString());
                                    drow[AppLib.lib.clsLanguage.department] = dr["Gp_Description"].ToString();
                                    dTableGlobal.Rows.Add(drow);
                                }
                            }
                        }
                    }
                    finally { if (dtemp != null) ((IDisposable)dtemp).Dispose(); }
                    // The grid is bound whenever at least one code was passed in, even if the
                    // lookup returned no rows.
                    gridControl1.ItemsSource = dTableGlobal;
                    SetViewHeaderChecked(true);
                }
            }
            catch
            {

            }
        }
        #endregion
        #region ... Function ...

        private void SetTextLanguage()
        {
            Title = clsFuncs.PopulateMultilangual("List_Users");
            tblDesc.Text = clsFuncs.PopulateMultilangual("List_Users");
            grcNo.Header = clsFuncs.PopulateMultilangual("No");
            grcUserID.Header = clsFuncs.PopulateMultilangual("UserID");
            grcName.Header = clsFuncs.PopulateMultilangual("Full_name");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("Department");
            btnExport.Content = clsFuncs.PopulateMultilangual("Export");            
            btnResetPwd.Content = clsFuncs.PopulateMultilangual("ResetPwd");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }
        /// <summary>
        /// Writes chkBool into the "Select" cell of every visible data row and skips group rows.
        /// BeginDataUpdate and EndDataUpdate batch the writes into one refresh. EndDataUpdate sits
        /// in finally so the grid is not left in update mode after an error.
        /// </summary>
        private void selectAll(bool chkBool)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        gridControl1.SetCellValue(rowHandle, "Select", chkBool);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "selectAll", "", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }
        /// <summary>
        /// Counts the ticked visible data rows, then ticks the header only if every visible row is
        /// ticked. Writing true back and calling CommitEditing pushes any pending check box edit
        /// into the data.
        /// </summary>
        protected void SetViewFlag()
        {
            int count = 0;
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool chkBool = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select"));
                        if (chkBool)
                        {
                            count = count + 1;
                            gridControl1.SetCellValue(rowHandle, "Select", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }
                // For 5 visible rows with 5 ticked, the header is ticked. With 4 ticked, or with
                // no rows at all, it is unticked.
                if (count == gridControl1.VisibleRowCount && count != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewFlag", "", ex.ToString());
            }
        }
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // The header template of the first column is rebuilt each time, so the header
                // check box shows status and carries the click handler below.
                gridControl1.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, (sender, e) =>
                {
                    try
                    {
                        DevExpress.Xpf.Editors.CheckEdit checkedit = sender as DevExpress.Xpf.Editors.CheckEdit;
                        // When the header box reads checked, every row is unticked and the grid
                        // selection cleared. Otherwise every row is ticked and all rows are
                        // selected.
                        if (checkedit.IsChecked == true)
                        {
                            selectAll(false);
                            gridControl1.UnselectAll();
                        }
                        else
                        {
                            selectAll(true);
                            gridControl1.SelectAll();
                        }
                        // Commits the cell writes and returns focus to the grid after the header
                        // click.
                        gridControl1.View.CommitEditing();
                        gridControl1.Focus();
                    }
                    catch (Exception ex)
                    {
                        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "HeaderCheck_Click", "", ex.ToString());
                    }
                }); ;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewHeaderChecked", "", ex.ToString());
            }
        }
        /// <summary>
        /// Returns the no values of the ticked rows as a quoted list for
        /// Function.ResetUserPassword. For ticked rows 3 and 8, it builds ",'3','8'" and returns
        /// "'3','8'". It returns an empty string when nothing is ticked.
        /// </summary>
        private string CheckExportLog()
        {
            bool chkBool = false;

            string userID = "";

            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowHandle))
                {
                    // The cell value is converted to text and parsed as a boolean.
                    chkBool = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select").ToString());

                    if (chkBool)
                    {
                        userID = userID + ",'" + gridControl1.GetCellValue(rowHandle, AppLib.lib.clsLanguage.no).ToString() + "'";
                    }
                }
            }
            if (userID != string.Empty)
                return userID.Remove(0, 1);
            else
                return userID;
        }
        #endregion

        #region ... Events ...
        /// <summary>
        /// Resets passwords for all ticked users in one call. The window closes only when the reset
        /// reports success. On failure a message is shown and the window stays open.
        /// </summary>
        private void btnResetPwd_Click(object sender, RoutedEventArgs e)
        {
            string userID = string.Empty;
            try
            {
                userID = CheckExportLog();
                // With nothing ticked, the user is prompted and no reset is attempted.
                if (userID == string.Empty)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please_select_user"), SystemSettings.SoftwareName,
                          MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (Function.ResetUserPassword(userID))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Successfully_completed"), SystemSettings.SoftwareName,
                          MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.Close();
                }
                else
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Information_not_up_to_date"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnResetPwd_Click", "", ex.ToString());
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Writes one line per ticked row to a user-chosen CSV file, holding the user ID, full name
        /// and department separated by a comma and a tab. Errors are logged, not shown.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool chkBool = false;
            try
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        chkBool = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select").ToString());
                        if (chkBool)
                        {
                            sb.AppendLine(gridControl1.GetCellValue(rowHandle, AppLib.lib.clsLanguage.userid).ToString() + ",\t" +
                                gridControl1.GetCellValue(rowHandle, AppLib.lib.clsLanguage.full_name).ToString() + ",\t" +
                                gridControl1.GetCellValue(rowHandle, AppLib.lib.clsLanguage.department).ToString());
                        }
                    }
                }
                // If no rows are ticked, the builder stays empty, so the save dialog is never
                // opened.
                if (sb.Length == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please_select_user"), SystemSettings.SoftwareName,
                              MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                string path = string.Empty;
                Microsoft.Win32.SaveFileDialog saveFile = new Microsoft.Win32.SaveFileDialog();
                saveFile.Title = clsFuncs.PopulateMultilangual("Save_as");

                saveFile.Filter = @"Export File (*.csv)|*.csv";
                saveFile.RestoreDirectory = true;
                if (saveFile.ShowDialog() == true)
                {
                    path = saveFile.FileName;

                    // Splits the path on backslashes to find its folder. For example,
                    // "C:\out\a.csv" gives file "a.csv" and folder "C:\out", and the folder is
                    // created if it is missing.
                    string[] fileName = path.Split('\\');
                    string file = fileName[fileName.Length - 1];

                    string folder = path.Replace("\\" + file, "");

                    if (!System.IO.Directory.Exists(folder))
                    {
                        System.IO.Directory.CreateDirectory(folder);
                    }

                    // File.CreateText replaces any existing file at the path with the new content.
                    using (System.IO.StreamWriter sw = System.IO.File.CreateText(path))
                    {
                        sw.Write(sb.ToString());
                    }

                    // Only Yes opens the saved file through the shell. No and Cancel both leave it
                    // closed.
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Information_Report_Confirmation_Ask"),
                        SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                    {
                        System.Diagnostics.Process.Start(path);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnExport_Click", "", ex.ToString());
            }
        }

        #region ... Events ...
        /// <summary>
        /// Applies row selection using the key held during the click, then recomputes the header
        /// tick. The finally block ends any open data update and commits the current edit, even
        /// after an error.
        /// </summary>
        private void gridControl1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                FunctionUI.SelectRow(gridControl1, KeySelect);
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "gridControl1_MouseDown", "", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }
        private void gridControl1_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

            // Clearing the key on release means later plain clicks are not treated as modified
            // clicks.
            KeySelect = "";
        }
        private void gridControl1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            KeySelect = e.Key.ToString();
        }
        private void grcNo_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // Cells in a column with field "No" display their row handle plus one, so the row with
            // handle 0 shows "1".
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }
        private void gridControl1_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Sorts "No" values as numbers held in text: a shorter string always sorts first, and
            // equal lengths fall back to Comparer.Default. For example, "9" against "10" gives -1,
            // so 9 comes before 10.
            if (e.Column.FieldName == "No")
            {
                e.Handled = true;
                string val1 = e.Value1.ToString();
                string val2 = e.Value2.ToString();
                if (val1.Length > val2.Length)
                    e.Result = 1;
                else if (val1.Length == val2.Length)
                    e.Result = Comparer.Default.Compare(val1, val2);
                else
                    e.Result = -1;
            }
        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // A row check box click recomputes the header tick and commits the edit through
            // SetViewFlag.
            SetViewFlag();
        }
        #endregion
        #endregion
    }
}
