/*
 * Lets a user view and edit the list of leave types in a grid, staging every add, edit, import and
 * delete in an in-memory DataTable until Apply writes them to the database. ShowPanel loads the
 * rows, and the Edit button switches into edit mode and creates a fresh deleteLeave table, which
 * must exist before any row is deleted. While editing, the add, import and edit dialogs feed
 * CreateLeaveFromGrid or UpdateLeaveFromGrid, and Delete moves the Ids of checked rows into
 * deleteLeave. Apply runs DeleteLeaveFromDB, then SaveGridToDB, then ShowPanel, so removed Ids are
 * stripped from export templates and new Ids are appended to them before the list is reloaded.
 * Cancel toggles edit mode off and reloads, dropping everything staged.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Threading;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using System.Threading;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using System.Windows.Input;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlLeaveType.xaml
    /// </summary>
    public partial class pnlLeaveType : UserControl
    {
        #region VARIABLES.....
        /// <summary>
        /// busyEdit is true while the panel is in edit mode, and the mouse, checkbox and
        /// double-click handlers do nothing without it. isAddEdit is set to true by the
        /// double-click handler and makes UpdateLeaveFromGrid use the focused row instead of the
        /// first checked row.
        /// </summary>
        bool busyEdit = false, isAddEdit = false;
        /// <summary>
        /// langCode remembers which language the captions were last translated into, so ShowPanel
        /// only re-translates after a change. keyEntry holds the name of the key currently held
        /// down on the grid and is empty when no key is held.
        /// </summary>
        string entry = string.Empty, langCode = string.Empty, keyEntry = string.Empty;
        /// <summary>
        /// dtLeaveType is rebuilt from scratch by each grid operation and rebound as the grid
        /// source. deleteLeave gathers the Ids of rows removed from the grid until Apply deletes
        /// them from the database.
        /// </summary>
        public DataTable dtLeaveType, deleteLeave;

        /// <summary>
        /// The add/edit dialog currently open. btnOK_Click, CreateLeaveFromGrid and
        /// UpdateLeaveFromGrid read its name and description boxes and its status.
        /// </summary>
        UpdateLeaveType EditLeave;
        /// <summary>
        /// The import dialog. It is kept as a field so btnConfirm_Click can read its DataLeaveType
        /// table after the dialog's Import button is clicked.
        /// </summary>
        winImportLeaveType win = null;

        /// <summary>
        /// Matches the signature of DependencyObject.SetValue, so SaveGridToDB can pass
        /// barProgress.SetValue to Dispatcher.Invoke.
        /// </summary>
        private delegate void SetValueDelegate(DependencyProperty dp, object value);
        #endregion

        #region FORM.....
        public pnlLeaveType()
        {
            // The XAML wires up the grid events, buttons and columns used below. No data is loaded
            // until ShowPanel is called.
            InitializeComponent();
        }
        #endregion

        //This is a function used to translate the form to the required language
        #region POPULATE MULTILINGUAL...
        public void PopulateMultilingual()
        {
            /* Use to populate multilingual */

            ((DevExpress.Xpf.Docking.BaseLayoutItem)MainWindow.dpLeaveType).Caption = clsFuncs.PopulateMultilangual("Leave");

            // Column headers and button captions are looked up by their English key text and
            // replaced with the text for the current language.
            grcNo.Header = clsFuncs.PopulateMultilangual("No.");
            grcName.Header = clsFuncs.PopulateMultilangual("Name");
            grcDesc.Header = clsFuncs.PopulateMultilangual("Description");

            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            btnApply.Content = clsFuncs.PopulateMultilangual("Apply");
            btnAdd.Content = clsFuncs.PopulateMultilangual("Add");
            btnDelete.Content = clsFuncs.PopulateMultilangual("Delete");
            btnImportFile.Content = clsFuncs.PopulateMultilangual("Import");

        }
        #endregion

        //This is a function used to display the leave types
        #region SHOW PANEL...
        public void ShowPanel()
        {
            // The grid always works on a table with the columns No, Id, Name, Description and
            // isSelected. The create, delete and import methods build the same shape, so the grid
            // columns keep binding after ItemsSource is replaced.
            DataRow dr;
            dtLeaveType = new DataTable();
            dtLeaveType.Columns.Add("No", typeof(int));
            dtLeaveType.Columns.Add("Id", typeof(int));
            dtLeaveType.Columns.Add("Name", typeof(string));
            dtLeaveType.Columns.Add("Description", typeof(string));
            dtLeaveType.Columns.Add("isSelected", typeof(bool));

            try
            {
                // Translation runs on the first call, when langCode is still empty, and again only
                // when the system language changes between calls.
                if (langCode != SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    langCode = SystemSettings.LanguageCode;
                }

                // Edit mode is reachable with any one of the add, edit or remove privileges. The
                // individual buttons are then limited again in EnabledController(bool).
                btnEdit.IsEnabled = (UserPrivilege.Attendance.AddLeaveType || UserPrivilege.Attendance.EditLeaveType || UserPrivilege.Attendance.RemoveLeaveType);

                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

                // The table returned by LeaveType_Get is disposed after its rows have been copied
                // into dtLeaveType, which the grid keeps using.
                using (DataTable dt = clsSQL.LeaveType_Get())
                {
                    foreach (DataRow dtrow in dt.Rows)
                    {
                        dr = dtLeaveType.NewRow();
                        // No takes the database Id here, but gridControl1_CustomColumnDisplayText
                        // replaces what is shown with the row's position, so the stored value is
                        // never displayed.
                        dr["No"] = dtrow["Id"];
                        dr["Id"] = Convert.ToInt32(dtrow["Id"]);
                        dr["Name"] = dtrow["Name"].ToString();
                        dr["Description"] = dtrow["Description"].ToString();
                        // Every row starts unchecked, which matches the header checkbox being
                        // reset just below.
                        dr["isSelected"] = false;
                        dtLeaveType.Rows.Add(dr);
                    }
                }
                gridControl1.ItemsSource = dtLeaveType;
                // Rebuilds the header checkbox unchecked so it agrees with the freshly loaded
                // rows.
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so on an exception the grid keeps whatever source it
                // had before.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_PAN-LE-001# " + "ShowPanel", "Errors: Unable display leave list on panel. Error: ", ex.ToString()); // Write log
            }
        }
        #endregion

        #region ENABLED CONTROL...
        /// <summary>
        /// Enabled or disabled controls based var busyEdit.
        /// </summary>
        public void EnabledController()
        {
            // Toggles between edit and view mode and keeps SystemSettings.IsEditState in step with
            // busyEdit. SaveGridToDB and the button handlers repeat the same toggle inline.
            if (busyEdit == true)
            {
                EnabledController(false);
                busyEdit = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                busyEdit = true;
                SystemSettings.IsEditState = true;
            }

        }

        /// <summary>
        /// Enabled or disabled controls based on isEnabled.
        /// </summary>
        /// <param name="isEnabled"></param>
        protected void EnabledController(bool isEnabled)
        {
            // Select1 is shown only while editing, so rows can be checked only in edit mode.
            Select1.Visible = isEnabled;
            if (isEnabled == true)
            {
                btnAdd.Visibility = Visibility.Visible;
                btnDelete.Visibility = Visibility.Visible;
                btnImportFile.Visibility = Visibility.Visible;
                // Import appends new leave types, so it is gated by the add privilege, the same as
                // Add.
                btnAdd.IsEnabled = UserPrivilege.Attendance.AddLeaveType ? true : false;
                btnDelete.IsEnabled = (UserPrivilege.Attendance.RemoveLeaveType) ? true : false;
                btnImportFile.IsEnabled = UserPrivilege.Attendance.AddLeaveType ? true : false;
                // Edit is swapped out for Apply and Cancel while editing, and the else branch
                // swaps them back.
                btnEdit.Visibility = Visibility.Collapsed;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                btnAdd.Visibility = Visibility.Collapsed;
                btnDelete.Visibility = Visibility.Collapsed;
                btnImportFile.Visibility = Visibility.Collapsed;
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Collapsed;
                btnCancel.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// Enables Delete only when at least one non-group row is checked and the user holds the
        /// remove privilege. For example, with two rows checked and no remove privilege the button
        /// stays disabled.
        /// </summary>
        private void EnabledDeletebtn()
        {
            int selectCount = 0;
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle2 = gridControl1.GetRowHandleByVisibleIndex(i);
                if (gridControl1.IsGroupRowHandle(rowHandle2)) continue;
                bool IsFlag = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle2, "isSelected"));
                if (IsFlag)
                    selectCount++;
            }


            btnDelete.IsEnabled = (selectCount > 0 ? UserPrivilege.Attendance.RemoveLeaveType ? true : false : false);


        }
        #endregion

        //This is the function for new entry insert into the grid
        #region CREATE LEAVE FROM GRID...
        /// <summary>
        /// Create new Leave from grid.
        /// </summary>
        protected void CreateLeaveFromGrid()
        {
            DataRow dr;
            // dtLeaveType is replaced with an empty table before the limit check, and the grid is
            // rebound only after a successful copy.
            dtLeaveType = new DataTable();
            dtLeaveType.Columns.Add("No", typeof(int));
            dtLeaveType.Columns.Add("Id", typeof(int));
            dtLeaveType.Columns.Add("Name", typeof(string));
            dtLeaveType.Columns.Add("Description", typeof(string));
            dtLeaveType.Columns.Add("isSelected", typeof(bool));

            try
            {
                // Blocks the add when the database already holds more than 30 leave types or the
                // grid shows exactly 30 rows. For example, 29 rows in the grid still allows one
                // more.
                int iCount = clsSQL.LeaveType_GetTotalCount();
                if (iCount > 30 || gridControl1.VisibleRowCount == 30)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("迪迈支持最多30种假日类型，您无法添加新的假期"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Copies the grid as it is now, including staged edits and earlier unsaved rows,
                // because the grid rather than the database holds pending changes.
                for (int y = 0; y < gridControl1.VisibleRowCount; y++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(y);
                    if (gridControl1.IsGroupRowHandle(rowHandle)) continue; //Skip grouping row
                    dr = dtLeaveType.NewRow();
                    // GetCellDisplayText returns the position text set by
                    // gridControl1_CustomColumnDisplayText, so copied rows are renumbered by
                    // position.
                    dr["No"] = gridControl1.GetCellDisplayText(rowHandle, "No");
                    // Id is parsed from display text. Rows not yet saved carry Id 0, so they are
                    // still recognised as new by SaveGridToDB.
                    dr["Id"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "Id"));
                    dr["Name"] = gridControl1.GetCellDisplayText(rowHandle, "Name").ToString();
                    dr["Description"] = gridControl1.GetCellDisplayText(rowHandle, "Description").ToString();
                    dr["isSelected"] = false;


                    dtLeaveType.Rows.Add(dr);
                }

                dr = dtLeaveType.NewRow();
                // The new row is numbered after the copied rows. For example, 5 existing rows give
                // the new row No 6.
                dr["No"] = dtLeaveType.Rows.Count + 1;
                // Id 0 marks the row as not yet in the database. SaveGridToDB creates a record for
                // each row with this value.
                dr["Id"] = 0;
                dr["Name"] = EditLeave.txtName.Text.Trim();
                dr["Description"] = EditLeave.txtDesc.Text.Trim();
                dr["isSelected"] = false;
                dtLeaveType.Rows.Add(dr);

                gridControl1.ItemsSource = dtLeaveType;

                // Clears the grid's row selection after rebinding, since the new table's rows all
                // start unchecked.
                gridControl1.UnselectAll();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_PAL-LE-002# " + "CreateLeaveFromGrid", "Errors: Unable to create new leave from the list gird. Error: ", ex.ToString()); // Write log
            }

        }

        /// <summary>
        /// [OVERLOAD] Create new Leave from grid.
        /// </summary>
        /// <param name="dtLeaveImportFile"></param>
        protected void CreateLeaveFromGrid(DataTable dtLeaveImportFile)
        {
            DataRow dr;
            dtLeaveType = new DataTable();
            dtLeaveType.Columns.Add("No", typeof(int));
            dtLeaveType.Columns.Add("Id", typeof(int));
            dtLeaveType.Columns.Add("Name", typeof(string));
            dtLeaveType.Columns.Add("Description", typeof(string));
            dtLeaveType.Columns.Add("isSelected", typeof(bool));

            try
            {
                int iCount = clsSQL.LeaveType_GetTotalCount();
                // Uses the same 30-type limit as the single add, checked once before any imported
                // row is read.
                if (iCount > 30 || gridControl1.VisibleRowCount == 30)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("迪迈支持最多30种假日类型，您无法添加新的假期"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                for (int y = 0; y < gridControl1.VisibleRowCount; y++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(y);
                    if (gridControl1.IsGroupRowHandle(rowHandle)) continue; //Skip grouping row
                    dr = dtLeaveType.NewRow();
                    dr["No"] = gridControl1.GetCellDisplayText(rowHandle, "No");
                    dr["Id"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "Id"));
                    dr["Name"] = gridControl1.GetCellDisplayText(rowHandle, "Name").ToString();
                    dr["Description"] = gridControl1.GetCellDisplayText(rowHandle, "Description").ToString();
                    dr["isSelected"] = false;


                    dtLeaveType.Rows.Add(dr);
                }

                // Imported rows are appended until the grid holds 30 types; the rest are not
                // added.
                foreach (DataRow dtrow in dtLeaveImportFile.Rows)
                {
                    // Worked example: with 28 rows copied and 5 imported rows, rows 29 and 30 are
                    // added and the loop stops before the other three.
                    if (dtLeaveType.Rows.Count >= 30) break;
                    dr = dtLeaveType.NewRow();
                    // Like the single add, imported rows are numbered by position and given Id 0
                    // so they are created on Apply.
                    dr["No"] = dtLeaveType.Rows.Count + 1;
                    dr["Id"] = 0;
                    dr["Name"] = dtrow["Name"].ToString();
                    dr["Description"] = dtrow["Description"].ToString();
                    dr["isSelected"] = false;
                    dtLeaveType.Rows.Add(dr);
                }

                gridControl1.ItemsSource = dtLeaveType;

                gridControl1.UnselectAll();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_PAL-LE-002# " + "CreateLeaveFromGrid", "Errors: Unable to create new leave from the list gird. Error: ", ex.ToString()); // Write log
            }

        }
        #endregion

        //This is the function for the editing of the existing selected grid
        #region UPDATE LEAVE FROM GRID...
        /// <summary>
        /// Update current Leave from grid.
        /// </summary>
        protected void UpdateLeaveFromGrid()
        {
            int rowHandle = 0;
            try
            {
                // In the edit path the target is the focused row, converted to a data row handle
                // in case a group row has focus.
                if (isAddEdit) rowHandle = gridControl1.GetDataRowHandleByGroupRowHandle(tableView1.FocusedRowHandle);
                else
                {
                    // loop until the item is selected
                    for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                    {
                        // Without isAddEdit the first checked row is used. If none is checked, the
                        // loop ends with rowHandle set to the last visible row it visited.
                        rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                        if (gridControl1.IsGroupRowHandle(rowHandle)) continue;
                        bool IsFlag = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "isSelected"));
                        if (IsFlag == true)
                            break;
                    }
                }

                // Both cells are written inside one data update so the grid refreshes once, and
                // CommitEditing then pushes the values into the bound table.
                gridControl1.BeginDataUpdate();
                gridControl1.SetCellValue(rowHandle, "Name", EditLeave.txtName.Text.Trim());
                gridControl1.SetCellValue(rowHandle, "Description", EditLeave.txtDesc.Text.Trim());
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_PUL-LE-003# " + "UpdateLeaveFromGrid", "Errors: Unable to update leave from the list gird. Error: ", ex.ToString()); // Write log
            }

        }
        #endregion

        //This is the function for the deleting of the existing selected grid
        #region DELETE LEAVE FROM GRID...
        /// <summary>
        /// Delete current Leave from grid.
        /// </summary>
        protected void DeleteLeaveFromGrid()
        {
            // A new table receives only the rows that stay. Unlike the create path, no limit check
            // is done before it replaces the grid source.
            dtLeaveType = new DataTable();
            dtLeaveType.Columns.Add("No", typeof(int));
            dtLeaveType.Columns.Add("Id", typeof(int));
            dtLeaveType.Columns.Add("Name", typeof(string));
            dtLeaveType.Columns.Add("Description", typeof(string));
            dtLeaveType.Columns.Add("isSelected", typeof(bool));

            try
            {
                DataRow dr;

                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle)) continue; //Skip grouping row
                    bool IsFlag = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "isSelected"));
                    // Unchecked rows are kept with their current position number and Id.
                    if (IsFlag == false)
                    {
                        dr = dtLeaveType.NewRow();
                        dr["No"] = gridControl1.GetCellDisplayText(rowHandle, "No");
                        dr["Id"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "Id"));
                        dr["Name"] = gridControl1.GetCellDisplayText(rowHandle, "Name").ToString();
                        dr["Description"] = gridControl1.GetCellDisplayText(rowHandle, "Description").ToString();
                        dr["isSelected"] = false;

                        dtLeaveType.Rows.Add(dr);
                    }
                    else
                    {
                        // The Ids of checked rows are appended to deleteLeave, which needs
                        // btnEdit_Click to have created it. Rows deleted across several clicks in
                        // one edit session add up in this table.
                        dr = deleteLeave.NewRow();
                        dr["Id"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "Id"));
                        deleteLeave.Rows.Add(dr);
                    }
                }

                // When every row was deleted, the header checkbox is reset so it does not stay
                // ticked over an empty grid.
                if (dtLeaveType.Rows.Count == 0)
                {
                    SetViewHeaderChecked(false);
                }
                gridControl1.ItemsSource = dtLeaveType;

                gridControl1.UnselectAll();
                // After the rebind no rows are checked, so this call disables Delete again.
                EnabledDeletebtn();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_PDL-LE-004# " + "DeleteLeaveFromGrid", "Errors: Unable to delete leave from the list gird. Error: ", ex.ToString()); // Write log
            }
        }
        #endregion

        //This is the function for the deleting of the removed leave types from the DB
        #region DELETE LEAVE FROM DB...
        public void DeleteLeaveFromDB()
        {
            string leaveType = string.Empty;
            // Maps each current leave type Id to the dynamic export header for its 1-based
            // position, and is used later to find which export_format entries belong to a deleted
            // type.
            DataTable dtAttn_MillionMatch = new DataTable();
            dtAttn_MillionMatch.Columns.Add("id");
            dtAttn_MillionMatch.Columns.Add("key_header");
            DataRow dr;

            int j = 1;
            int index = 0;
            int length = 0;

            try
            {
                // The map is built before any removal, so header keys reflect the order of leave
                // types as stored before this Apply. For example, the third type returned is
                // paired with the header for "3".
                using (DataTable dt4g = clsSQL.LeaveType_Get())
                {
                    foreach (DataRow Dorow4g in dt4g.Rows)
                    {
                        dr = dtAttn_MillionMatch.NewRow();
                        dr["id"] = Dorow4g["Id"].ToString();
                        dr["key_header"] = clsFuncs.export_attsummary_GetDynamicHeader(j.ToString());
                        dtAttn_MillionMatch.Rows.Add(dr);
                        j = j + 1;
                    }
                }

                foreach (DataRow dtrow in deleteLeave.Rows)
                {
                    // The description is read before the record is removed, because after removal
                    // it could no longer be fetched for the log entry.
                    leaveType = clsSQL.LeaveType_GetSingleRecord(dtrow["Id"].ToString(), "Description");

                    // The log entry is written only when the remove call reports success. The
                    // template cleanup below runs either way.
                    if (clsSQL.LeaveType_Remove(dtrow["Id"].ToString()) == true)
                    {
                        //log
                        entry = dtrow["Id"]?.ToString() + "|" + leaveType + "|";
                        clsFuncs.WriteClientAttendanceLog("Remove leave type", entry, "Remove", "Leave Type", leaveType, "");
                        //log
                    }

                    // Summary export settings are re-read for each deleted Id, so each pass sees
                    // the export_format written by the previous pass.
                    using (DataTable dtSummary = clsSQL.ExportAttn_Summary_Get())
                    {
                        foreach (DataRow dtrow2 in dtSummary.Rows)
                        {
                            if (dtrow2["export_format"].ToString() != "")
                            {

                                // export_format is a comma-separated list of "header:value" items.
                                // Only the part before the first colon is matched against the
                                // header map.
                                string[] spliceString = dtrow2["export_format"].ToString().Split(',');
                                string convertString = "";

                                foreach (string item in spliceString)
                                {
                                    string[] itemValue = item.Split(':');
                                    // Single quotes are doubled because the header is embedded in
                                    // a DataTable.Select filter string.
                                    DataRow[] row = dtAttn_MillionMatch.Select("key_header = '" + itemValue[0].Replace("'", "''") + "'");
                                    if (row.Length != 0)
                                    {
                                        // An item is dropped only when its header maps to the
                                        // deleted Id. Items with unknown headers are always kept.
                                        // For example, "H1:a,H2:b" with H2 mapped to the deleted
                                        // Id becomes "H1:a".
                                        if (row[0]["id"].ToString() != dtrow["Id"].ToString()) { convertString = convertString + item + ","; }
                                    }
                                    else
                                    {
                                        convertString = convertString + item + ",";
                                    }
                                }

                                // Removes the trailing comma left by the loop. An export_format
                                // whose items were all dropped becomes an empty string.
                                if (convertString != "") { convertString = convertString.Remove(convertString.Length - 1, 1); }

                                // The filtered export_format is written back into export_format
                                // only when it differs from the stored value.
                                if (convertString != dtrow2["export_format"].ToString())
                                {
                                    clsSQL.ExportAttn_Summary_UpdateSingleRecord_NoParams(dtrow2["id"].ToString(), "export_format", convertString);
                                }
                            }
                        }
                    }

                    #region "[ Million Match Setting ]"
                    using (DataTable dtMM = AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_GetAll())
                    {
                        foreach (DataRow row in dtMM.Rows)
                        {
                            // Template rows whose data_objMatch is empty are skipped. The rest
                            // have their entries for the deleted Id cut out of data_objMatch.
                            string strData = row["data_objMatch"].ToString();
                            if (strData != "")
                            {
                                // line_nameMatch is split on "|" into "id,name" items, and only
                                // items whose first field equals the deleted Id are cut out.
                                string[] spliceString = row["line_nameMatch"].ToString().Split('|');

                                foreach (string item in spliceString)
                                {
                                    string[] itemValue = item.Split(',');

                                    if (dtrow["Id"].ToString() == itemValue[0].ToString())
                                    {
                                        if (strData.Contains(item))
                                        {
                                            // Removes the first occurrence of the item plus the
                                            // one character after it. For example,
                                            // "3,Sick|7,Annual|" with item "7,Annual" becomes
                                            // "3,Sick|".
                                            index = strData.IndexOf(item, 0);
                                            length = item.Length + 1;
                                            strData = strData.Remove(index, length);
                                            itemValue = null;
                                        }
                                    }
                                }

                                // The trimmed string is compared with the row's data column, and
                                // the template is written back only when the two differ.
                                if (strData != row["data"].ToString())
                                {
                                    AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_UpdateExportTemplate(row["rowid"].ToString(), strData);
                                }
                            }
                        }
                    }

                    #endregion

                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, so Ids after the failing one are not processed, and
                // it is only logged. btnApply_Click still goes on to SaveGridToDB.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_DLD-LE-005# " + "DeleteLeaveFromDB", "Errors: Unable to delete leave from the DB. Error: ", ex.ToString()); // Write log
            }
        }
        #endregion

        //This is the function that saving the creating / editing grid to the DB
        #region SAVE GRID TO DB...
        public void SaveGridToDB()
        {
            int id = 0, totalRow = 0;
            string leaveName = string.Empty, leaveDesc = string.Empty;
            string entryOld = string.Empty, entryNew = string.Empty;

            StringBuilder sb = new StringBuilder();

            try
            {
                // Add, Delete and Import are hidden while saving so the grid cannot change during
                // the loop.
                btnAdd.Visibility = Visibility.Collapsed;
                btnDelete.Visibility = Visibility.Collapsed;
                btnImportFile.Visibility = Visibility.Collapsed;

                barProgress.Visibility = Visibility.Visible;
                SetValueDelegate ret = null;
                // The bar's maximum counts all visible rows. Its value is set to the number of
                // rows already passed, so with 4 rows it shows 0, 1, 2 and 3.
                barProgress.Maximum = (double)gridControl1.VisibleRowCount;

                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    ret = barProgress.SetValue;
                    // The value is set through the dispatcher at background priority, and DoEvents
                    // then lets the bar repaint while this loop keeps the UI thread busy.
                    this.Dispatcher.Invoke(ret, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)totalRow });
                    DoEvents();
                    totalRow++;

                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle)) continue; //Skip grouping row

                    // As in the copy methods, values come from display text. Id 0 selects the
                    // create path and any other Id selects the update path.
                    id = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "Id"));
                    leaveName = gridControl1.GetCellDisplayText(rowHandle, "Name").ToString();
                    leaveDesc = gridControl1.GetCellDisplayText(rowHandle, "Description").ToString();

                    if (id == 0)
                    {
                        // A returned Id of 0 is treated as a failed create, and then neither the
                        // log nor the export templates are touched.
                        long newId = clsSQL.LeaveType_Create(leaveName, leaveDesc);
                        if (newId != 0)
                        {
                            //log
                            entry = newId.ToString() + "|" + leaveName + "|";
                            clsFuncs.WriteClientAttendanceLog("Create leave type", entry, "New", "Leave Type", "", leaveName);
                            //log

                            // Prepare all the entry to insert into the Export Template...
                            #region "[ Million Match Setting ]"
                            using (DataTable dtMM = AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_GetAll())
                            {
                                foreach (DataRow row in dtMM.Rows)
                                {
                                    string objGrid = row["data_objMatch"].ToString();

                                    if (objGrid != "")
                                    {
                                        // Each template with a non-empty data_objMatch gets
                                        // "newId,name|" appended. For example, "3,Annual|" with
                                        // newId 12 and name "Sick" becomes "3,Annual|12,Sick|".
                                        string strNewGridID = newId.ToString() + "," + leaveName + "|";
                                        sb = sb.Append(objGrid);
                                        sb = sb.Append(strNewGridID);
                                        objGrid = sb.ToString();

                                        //Update to DB...
                                        if (objGrid != row["data"].ToString())
                                        {
                                            AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_UpdateExportTemplate(row["rowid"].ToString(), objGrid);
                                        }
                                        //Update to DB...

                                        sb.Clear();
                                    }
                                }
                            }

                            #endregion
                        }
                    }
                    else
                    {
                        // Name and Description are updated in separate calls, and each call is
                        // logged only when it returns true. The ref argument receives the value
                        // used as the old value in the log.
                        if (clsSQL.LeaveType_UpdateSingleRecord(id.ToString(), "Name", leaveName, ref entryOld) == true)
                        {
                            //log
                            entry = id.ToString() + "|" + leaveName + "|";
                            clsFuncs.WriteClientAttendanceLog("Edit leave type", entry, "Edit", "Leave Type", entryOld, leaveName);
                            //log
                        }

                        if (clsSQL.LeaveType_UpdateSingleRecord(id.ToString(), "Description", leaveDesc, ref entryNew) == true)
                        {
                            //log
                            entry = id.ToString() + "|" + leaveName + "|";
                            clsFuncs.WriteClientAttendanceLog("Edit leave type", entry, "Edit", "Leave Type", entryNew, leaveDesc);
                            //log
                        }
                    }
                }

                // The same toggle as EnabledController() follows. Since Apply is only shown in
                // edit mode, this normally takes the panel back to view mode.
                barProgress.Visibility = Visibility.Collapsed;

                if (busyEdit == true)
                {
                    EnabledController(false);
                    busyEdit = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    EnabledController(true);
                    busyEdit = true;
                    SystemSettings.IsEditState = true;
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_SGD-LE-005# " + "SaveGridToDB", "Errors: Unable to save the list gird into the database. Error: ", ex.ToString()); // Write log
            }
        }
        #endregion

        // Enable or disable all the check box in the grid
        #region SET VIEW FLAG...
        private void SetAllViewFlag(bool bStatus)
        {
            // All checkbox writes are batched into one grid update. The finally block ends the
            // update and refreshes Delete even if a write throws.
            gridControl1.BeginDataUpdate();
            try
            {
                for (int j = 0; j <= gridControl1.VisibleRowCount - 1; j++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(j);
                    if (gridControl1.IsGroupRowHandle(rowHandle))
                        continue;
                    gridControl1.SetCellValue(rowHandle, "isSelected", bStatus);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_SVF-LE-006# " + "SetViewFlag", "Errors: Unable to set view flag true / false. Error: ", ex.ToString()); // Write log
            }
            finally
            {
                gridControl1.EndDataUpdate();
                EnabledDeletebtn();
            }
        }

        /// <summary>
        /// Counts the checked rows and sets the header checkbox to match. It is ticked only when
        /// every visible row is checked and at least one exists, so an empty grid gives false, and
        /// 3 of 3 checked gives true.
        /// </summary>
        protected void SetViewFlag()
        {
            int totalselect = 0;
            try
            {
                for (int j = 0; j <= gridControl1.VisibleRowCount - 1; j++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(j);
                    if (gridControl1.IsGroupRowHandle(rowHandle))
                        continue;
                    bool IsFlag = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "isSelected"));
                    if (IsFlag == true)
                    {
                        totalselect += 1;
                        // Rewrites checked rows as true and commits the edit, so the checkbox
                        // value sits in the bound table before the count is compared.
                        gridControl1.SetCellValue(rowHandle, "isSelected", true);
                        gridControl1.View.CommitEditing();
                    }
                }

                if (totalselect == gridControl1.VisibleRowCount && totalselect != 0) SetViewHeaderChecked(true);
                else SetViewHeaderChecked(false);

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_SVF-LE-006# " + "SetViewFlag", "Errors: Unable to set view flag true / false. Error: ", ex.ToString()); // Write log
            }

        }

        protected void SetViewHeaderChecked(bool status)
        {
            // Header's checkbox
            try
            {
                // Column 0 is the selection column. Its header is rebuilt as a checkbox in the
                // given state, wired to chkHeader_Click.
                gridControl1.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, new MouseButtonEventHandler(chkHeader_Click));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_SHC-LE-007# " + "SetViewHeaderChecked", "Errors: Unable to set view header checked. Error: ", ex.ToString()); // Write log
            }
        }

        private void chkHeader_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var chk = sender as CheckEdit;
                // A ticked header clears every row and an unticked one checks every row. The
                // grid's row selection is kept in step with the checkboxes.
                if (chk.IsChecked == true)
                {
                    SetAllViewFlag(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetAllViewFlag(true);
                    gridControl1.SelectAll();
                }

                gridControl1.View.CommitEditing();
                // Focus returns to the grid so the keyboard handlers keep receiving keys after a
                // header click.
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_ISA-LE-008# " + "ChkHeader_Click", "Errors: Unable to click the check box of header. Error: ", ex.ToString()); // Write log
            }
        }
        #endregion

        #region CALL BACK...
        /// <summary>
        /// Runs a nested dispatcher loop until a callback queued at background priority ends it, so
        /// every pending higher-priority item, such as rendering and input, is processed first.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame dispatcherFrame = new DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(frame => (frame as DispatcherFrame).Continue = false), dispatcherFrame);
            System.Windows.Threading.Dispatcher.PushFrame(dispatcherFrame);
        }
        #endregion

        #region GRID...........
        //This is function for the custom column display
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Shows the No column as the row's position, from its row handle plus one (handle 0
            // shows "1"), whatever number is stored in the row.
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }
        #endregion

        //This is function for the mouse down on the grid, it toggles or resets the selected checkboxes depending on the key being held
        #region GRID MOUSE DOWN...
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Ignored outside edit mode, where the selection column is hidden.
            if (busyEdit == false)
                return;

            try
            {
                // A non-empty keyEntry means a key is still held during the click, because KeyDown
                // sets it and KeyUp clears it.
                if (keyEntry != "")
                {
                    gridControl1.BeginDataUpdate();
                    int currentRowHandle = gridControl1.View.FocusedRowHandle;
                    int selected = 0;
                    bool IsFlag = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("isSelected"));

                    // Enter or Space flips the focused row's checkbox.
                    if (keyEntry == Key.Enter.ToString() || keyEntry == Key.Space.ToString())
                    {
                        gridControl1.SetFocusedRowCellValue("isSelected", !IsFlag);
                    }
                    else if (keyEntry == Key.Up.ToString() || keyEntry == Key.Down.ToString())
                    {
                        // Clear all selected
                        for (int j = 0; j < gridControl1.VisibleRowCount; j++)
                        {
                            int rowHandle2 = gridControl1.GetRowHandleByVisibleIndex(j);
                            if (gridControl1.IsGroupRowHandle(rowHandle2)) continue;
                            gridControl1.SetCellValue(rowHandle2, "isSelected", false);
                        }

                        //Rest of it select one item
                        foreach (DataRowView dtrow in gridControl1.SelectedItems)
                        {
                            dtrow["isSelected"] = true;
                            selected += 1;
                        }
                    }
                    gridControl1.EndDataUpdate();
                }
                // This runs on every click in edit mode, with or without a held key, so the header
                // checkbox and the Delete button follow clicks made directly on row checkboxes.
                SetViewFlag();
                EnabledDeletebtn();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_TLL_MouseUp_001 " + "pnlLeaveType_gridControl1_MouseDown", "Errors: Unable to execute mouse down event. Error: ", ex.ToString()); // Write log
            }
            finally
            {
                // When a key was held, the grid update is ended again here and the checkbox edit
                // is committed.
                if (busyEdit == true && keyEntry != "")
                {
                    gridControl1.EndDataUpdate();
                    gridControl1.View.CommitEditing();
                }
            }

        }
        #endregion

        #region GRID KEY DOWN...
        //This is function for the key detection when it down
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // The key name is compared against Key.ToString() values in the mouse handler.
            keyEntry = e.Key.ToString();
        }
        #endregion

        #region GRID KEY UP...
        //This is function for the key detection when it up
        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            keyEntry = "";
        }
        #endregion

        //This is function for the opening of the update form for the edit of certain leave types
        #region GRID P/E EVENT...
        private void pnlLeaveType_GridPE(object sender, MouseButtonEventArgs e)
        {
            // Opening the editor requires no pending server configuration change, the edit
            // privilege, a data row under the mouse (a negative handle means none) and edit mode.
            if (MainWindow.IsServerConfigurationChange()) { return; }
            if (UserPrivilege.Attendance.EditLeaveType == false) return;
            int rowHandle = gridControl1.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle < 0) return;
            if (busyEdit == false) return;
            string name = string.Empty, description = string.Empty;

            try
            {
                // Sets the flag UpdateLeaveFromGrid reads, so it writes to the focused row.
                isAddEdit = true;
                name = gridControl1.GetCellValue(rowHandle, "Name").ToString();
                description = gridControl1.GetCellValue(rowHandle, "Description").ToString();

                EditLeave = new UpdateLeaveType(name, description, "Edit");
                // Detaching before attaching leaves exactly one btnOK_Click subscription on the
                // dialog's OK button.
                EditLeave.btnOK.Click -= new RoutedEventHandler(btnOK_Click); EditLeave.btnOK.Click += new RoutedEventHandler(btnOK_Click);
                // The dialog is modal. btnOK_Click runs while it is open and closes it.
                EditLeave.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_TSPE_rangeControl2_MouseDoubleClick " + "pnlLeaveType_GridPE", "Errors: Unable to shift page from leave type to schedule setting. Error: ", ex.ToString()); // Write log
            }
        }
        #endregion

        #region SELECT CHECKBOX CLICK...
        /// <summary>
        /// Row checkbox clicks only update the header state and the Delete button while editing.
        /// </summary>
        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            if (busyEdit == true)
            {
                SetViewFlag();
                EnabledDeletebtn();
            }
        }
        #endregion

        //This is function for the opening of the form to add new leave type
        #region ADD BTN CLICK...
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {

            if (MainWindow.IsServerConfigurationChange()) { return; }
            try
            {
                // An empty dialog in "Add" mode, so btnOK_Click calls CreateLeaveFromGrid.
                EditLeave = new UpdateLeaveType("", "", "Add");
                EditLeave.btnOK.Click += new RoutedEventHandler(btnOK_Click);
                EditLeave.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_TAC-LE-0012 " + "btnAdd_Click", "Errors: Unable to shift page from leave type to add new leave type. Error: ", ex.ToString()); // Write log
            }

        }
        #endregion

        //The function for the ok button that accept and push back to the grid table. for both add and edit.
        #region OK BTN CLICK...
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            try
            {
                // A blank or whitespace-only name shows a message and returns before Close, so the
                // dialog stays open for correction.
                if (EditLeave.txtName.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("假期类型不能为空"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // The dialog's status chooses the action, and any other status just closes the
                // dialog. Both actions change only the grid, and nothing reaches the database
                // until Apply.
                switch (EditLeave.status)
                {
                    case "Add":
                        this.CreateLeaveFromGrid();
                        break;
                    case "Edit":
                        this.UpdateLeaveFromGrid();
                        break;
                    default:
                        break;
                }
                EditLeave.Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_TOK-LE-0012 " + "btnOK_Click", "Errors: Unable to shift page from leave type to add new leave type. Error: ", ex.ToString()); // Write log
            }

        }

        #endregion

        //This is the event for the delete to link to DeleteLeaveFromGrid();
        #region DELETEBTN CLICK...
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            try
            {
                // Removes checked rows from the grid and stages their Ids. The database is changed
                // only by Apply.
                this.DeleteLeaveFromGrid();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_TDE-LE-013 " + "btnDelete_Click", "Errors: Unable to shift page from leave type to delete a new leave type. Error: ", ex.ToString()); // Write log
            }
        }
        #endregion

        //This is the event for import button that opens a new form to import leave types
        #region IMPORT FILE...
        private void ImportFile_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            // The wait cursor covers the modal import dialog and is restored after it closes.
            // Exceptions are swallowed, so the restore still runs.
            this.Cursor = Cursors.Wait;

            try
            {
                win = new winImportLeaveType();
                win.btnImport.Click += new RoutedEventHandler(btnConfirm_Click);
                win.ShowDialog();
            }
            catch
            {
            }
            this.Cursor = Cursors.Arrow;
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            try
            {
                // Appends the dialog's imported table to the grid, subject to the 30-row limit in
                // the overload.
                CreateLeaveFromGrid(win.DataLeaveType);
            }
            catch
            {
            }

        }
        #endregion

        //This is the event for the edit button that will enable all the button for set or edit
        #region EDIT BTN CLICK...
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Every Edit click replaces deleteLeave, so no deletions from an earlier session carry
            // into this one.
            deleteLeave = new DataTable();
            deleteLeave.Columns.Add("Id", typeof(int));

            if (busyEdit == true)
            {
                EnabledController(false);
                busyEdit = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                busyEdit = true;
                SystemSettings.IsEditState = true;
            }
        }
        #endregion

        //This is the event for the cancel button that leaves the edit state and reloads the list
        #region CANCEL BTN CLICK...
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel is only visible in edit mode, so this toggle normally returns to view mode.
            if (busyEdit == true)
            {
                EnabledController(false);
                busyEdit = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                busyEdit = true;
                SystemSettings.IsEditState = true;
            }

            // The reload from the database discards staged grid changes, but it is skipped when
            // the server configuration has changed, even though the mode has already been toggled.
            if (MainWindow.IsServerConfigurationChange()) { return; }
            ShowPanel();
        }
        #endregion

        //This is the function for applying the deleted, created and edited leave types to the DB
        #region APPLY BTN CLICK...
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) { return; }
            this.Cursor = Cursors.Wait;
            try
            {
                // Deletions run first, while the database still holds the old list that
                // DeleteLeaveFromDB maps to export headers. New rows are created afterwards, and
                // the reload then replaces Id 0 rows with their database Ids.
                DeleteLeaveFromDB();
                SaveGridToDB();
                ShowPanel();
            }
            catch (Exception ex)
            {
                // Each called method catches and logs its own errors, so one failing step does not
                // stop the next.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_TDD-LE-013 " + "btnApply_Click", "Errors: Unable to delete leave type. Error: ", ex.ToString()); // Write log
            }
            this.Cursor = Cursors.Arrow;
        }
        #endregion
    }
}
