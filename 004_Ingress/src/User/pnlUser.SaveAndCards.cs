/*
 * Saves a user's emergency-contact fields and maintains two grids on the user panel: a door-access
 * grid filled from a database lookup, and an in-memory card grid edited through the card dialog
 * held in cardWin. Save compares each trimmed textbox with the loaded user object, and writes and
 * logs only the fields that differ. The card add and update handlers validate the dialog's inputs
 * and check the card number through SQL calls before they rebuild or edit the DataTable behind
 * gridControl1. They close the dialog only on success, so cardWin must be assigned before either
 * runs. UpdateCardButtons recounts the ticked card rows to enable Edit and Delete according to the
 * user's privileges.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;


namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {

        #region Save 

        /// <summary>
        /// Chooses how btnCardUpdate_Click finds the row to edit: when true it maps the focused row
        /// handle through GetDataRowHandleByGroupRowHandle, otherwise it calls GetSelectedRow.
        /// </summary>
        bool hasUpdated;
        /// <summary>
        /// Dialog whose card number, issue date, remark and status controls both card handlers
        /// read; each handler closes it once the grid has been changed.
        /// </summary>
        winCard cardWin;


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Save()
        {
            try
            {
                // The && short-circuits, so the database update runs only when the trimmed text
                // differs from the stored value, and the log entry is written only when the update
                // returns true. For example, a stored "Ann" and a textbox holding " Ann " trims to
                // "Ann", so nothing is written.
                if (objUser.sEmergencyName != this.txtEmergencyName.Text.Trim() && AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "emergency_name", "user_level", this.txtEmergencyName.Text.Trim(), DbType.String))
                {
                    // The log entry records the old value from objUser and the new trimmed text,
                    // so the change can be traced.
                    AppLib.lib.clsFuncs.WriteClientUserLog("13", this.sTargetID, "sEmergencyName", "Emergency", objUser.sEmergencyName, this.txtEmergencyName.Text.Trim());
                }
                // Each field is handled independently, so a false return for one field does not
                // stop the others from being checked.
                if (objUser.sEmergencyContact != this.txtEmergencyContact.Text.Trim() && AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "emergency_contact", "user_level", this.txtEmergencyContact.Text.Trim(), DbType.String))
                {
                    AppLib.lib.clsFuncs.WriteClientUserLog("13", this.sTargetID, "sEmergencyContact", "Emergency", objUser.sEmergencyContact, this.txtEmergencyContact.Text.Trim());
                }
                if (objUser.sEmergencyRelation != this.txtEmergencyRelation.Text.Trim() && AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "emergency_relation", "user_level", this.txtEmergencyRelation.Text.Trim(), DbType.String))
                {
                    AppLib.lib.clsFuncs.WriteClientUserLog("13", this.sTargetID, "sEmergencyRelation", "Emergency", objUser.sEmergencyRelation, this.txtEmergencyRelation.Text.Trim());
                }
            }
            catch (Exception value)
            {
                // An exception in any of the three updates skips the remaining fields; updates
                // already written stay in the database.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, GetType().FullName, "1.2 Save", value.ToString());
            }
        }

        #endregion

        /// <summary>
        /// The schema built below matches the columns the access grid binds to. An iAccess of 0
        /// gives a blank grid, and any other value loads that access group's doors.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void PopulateGridDoor(int iAccess)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("iDoorID", typeof(int));
            dataTable.Columns.Add("iDevID", typeof(int));
            dataTable.Columns.Add("sDoorName", typeof(string));
            dataTable.Columns.Add("iInMapID", typeof(int));
            dataTable.Columns.Add("sInMapName", typeof(string));
            dataTable.Columns.Add("iOutMapID", typeof(int));
            dataTable.Columns.Add("sHoliday", typeof(string));
            dataTable.Columns.Add("checkBoxColumn", typeof(bool));
            try
            {
                this.gridControlAccess.BeginDataUpdate();
                if (iAccess == 0)
                {
                    // This is a fresh table with no columns, not the schema table built above.
                    this.gridControlAccess.ItemsSource = new DataTable();
                }
                else
                {
                    DataTable dataTable2 = AppLib.lib.clsSQL.User_GetAllAccessInfo(iAccess.ToString());
                    try
                    {
                        // A null or empty result leaves the schema-only table, so the grid shows
                        // its columns with no rows.
                        if (dataTable2 != null && dataTable2.Rows.Count > 0)
                        {
                            foreach (DataRow row in dataTable2.Rows)
                            {
                                DataRow dataRow = dataTable.NewRow();
                                dataRow["iDoorID"] = row["door_id"];
                                // dev_id and the map ids go through ToInt, while door_id is copied
                                // as it stands.
                                dataRow["iDevID"] = AppLib.lib.clsCommon.ToInt(row["dev_id"]);
                                dataRow["sDoorName"] = row["door_name"].ToString();
                                dataRow["iInMapID"] = AppLib.lib.clsCommon.ToInt(row["inzone_map_id"]);
                                dataRow["sInMapName"] = row["inzone_map_name"].ToString();
                                dataRow["iOutMapID"] = AppLib.lib.clsCommon.ToInt(row["outzone_map_id"]);
                                // The holiday flag is read as text, converted to an int and then
                                // turned into the label shown in the grid.
                                dataRow["sHoliday"] = AppLib.lib.clsFuncs.ReturnStringHolidayFlag(AppLib.lib.clsCommon.ToInt(row["doorhh_flag"].ToString()));
                                // Every door row starts unticked.
                                dataRow["checkBoxColumn"] = false;
                                dataTable.Rows.Add(dataRow);
                            }
                        }
                    }
                    finally
                    {
                        // The query table is disposed after its rows have been copied, even if a
                        // copy throws.
                        if (dataTable2 != null)
                            dataTable2.Dispose();
                    }
                    this.gridControlAccess.ItemsSource = dataTable;
                }
                this.gridControlAccess.EndDataUpdate();
                // Clearing the selection after the refill leaves no selection pointing at the
                // replaced rows.
                this.gridControlAccess.UnselectAll();
            }
            catch (Exception value)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, GetType().FullName, "1.5 PopulateGridDoor", value.ToString());
            }
        }


        #region Tableview CRUD


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateCardButtons()
        {
            // Counts the ticked data rows among the visible rows.
            int num = 0;
            for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
            {
                int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
                // Group rows are skipped because they carry no checkbox cell of their own.
                if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
                {
                    bool flag = Convert.ToBoolean(this.gridControl1.GetCellValue(rowHandleByVisibleIndex, "checkBoxColumn"));
                    if (flag)
                    {
                        num++;
                    }
                }
            }
            // Edit needs exactly one ticked row plus the EditCard privilege, while Delete needs at
            // least one plus RemoveCard. With 2 rows ticked, Edit is disabled and Delete is
            // enabled only if the user holds RemoveCard.
            this.btnCardEdit.IsEnabled = (num == 1 && AppLib.IngressLib.UserPrivilege.User.EditCard);
            this.btnCardDelete.IsEnabled = (num > 0 && AppLib.IngressLib.UserPrivilege.User.RemoveCard);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnCardAdd_Click()
        {
            // Receives by ref the id of the user who already holds the card, for the message
            // below.
            string sUserID = string.Empty;

            if (this.cardWin.txtCardNo.Text.Trim() == string.Empty || this.cardWin.datIssueDate.DateTime == null)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Card No./Issue Date is required!"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // The ownership check runs before the lost/stolen check, so a card that is already
                // assigned reports its owner's id.
                if (AppLib.lib.clsSQL.User_CheckCardNoExisted(objUser.sUserID, this.cardWin.txtCardNo.Text.Trim(), ref sUserID))
                {
                    string msg = string.Empty;
                    msg = AppLib.lib.clsFuncs.PopulateMultilangual("The card has been assigned to user id: @userID").Replace("@userID", sUserID);
                    MainWindow.ShowMessageBox(msg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else if (AppLib.lib.clsSQL.User_CheckCardLossStolen(this.cardWin.txtCardNo.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("The card number has been marked as lost/stolen!"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    // A new table is built with the card grid's columns. The new card is added
                    // first, and the grid's current rows are copied after it.
                    DataTable dataTable = new DataTable();
                    dataTable.Columns.Add("index", typeof(int));
                    dataTable.Columns.Add("activeFlag", typeof(bool));
                    dataTable.Columns.Add("userCardId", typeof(int));
                    dataTable.Columns.Add("userDateTime", typeof(string));
                    dataTable.Columns.Add("userCardNo", typeof(string));
                    dataTable.Columns.Add("userRemark", typeof(string));
                    dataTable.Columns.Add("globalDateTime", typeof(string));
                    dataTable.Columns.Add("checkBoxColumn", typeof(bool));
                    DateTime now = this.cardWin.datIssueDate.DateTime;
                    // An issue date equal to today at midnight is replaced with the current time,
                    // so it carries a time of day. A date picked for today becomes something like
                    // 14:05:31.250, while a date picked for yesterday stays at 00:00:00.
                    if (now == new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day))
                    {
                        now = DateTime.Now;
                    }
                    DataRow dataRow = dataTable.NewRow();
                    // The table is still empty here, so the new card always gets index 1.
                    dataRow["index"] = dataTable.Rows.Count + 1;
                    dataRow["checkBoxColumn"] = false;
                    // The new row gets card id 0, while copied rows keep the id shown in the grid.
                    dataRow["userCardId"] = 0;
                    dataRow["userDateTime"] = AppLib.lib.clsFuncs.Process_DateTime(now, now.ToString(AppLib.lib.clsFuncs.Card_ConvertDateTime()), true, true);
                    // This fixed format with milliseconds is what the update path and the save
                    // parse back (the update compares it to the millisecond), so it must parse.
                    dataRow["globalDateTime"] = now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    dataRow["userCardNo"] = this.cardWin.txtCardNo.Text.Trim();
                    dataRow["userRemark"] = this.cardWin.txtRemark.Text.Trim();
                    DataRow newRow = dataRow;
                    string columnName = "activeFlag";
                    bool? flag = this.cardWin.chkStatus.IsChecked;
                    bool flag2 = true;
                    // The active flag is set only when the status box is checked; an
                    // unchecked or indeterminate (null) box leaves it clear.
                    newRow[columnName] = (flag.GetValueOrDefault() == flag2 & flag.HasValue);
                    dataTable.Rows.Add(dataRow);
                    // Only rows counted by VisibleRowCount are carried into the new table, and
                    // group rows are skipped.
                    for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
                    {
                        int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
                        if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
                        {
                            dataRow = dataTable.NewRow();
                            // Text columns are copied from their display text, and index and
                            // userCardId are parsed back to int.
                            dataRow["index"] = AppLib.lib.clsCommon.ToInt(this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, "index"));
                            // The two boolean columns are read as cell values rather than display
                            // text, then converted with Convert.ToBoolean.
                            dataRow["activeFlag"] = Convert.ToBoolean(this.gridControl1.GetCellValue(rowHandleByVisibleIndex, "activeFlag"));
                            dataRow["userCardId"] = AppLib.lib.clsCommon.ToInt(this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, "userCardId"));
                            dataRow["userDateTime"] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, "userDateTime").ToString();
                            dataRow["globalDateTime"] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, "globalDateTime").ToString();
                            dataRow["userCardNo"] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, "userCardNo").ToString();
                            dataRow["userRemark"] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, "userRemark").ToString();
                            dataRow["checkBoxColumn"] = Convert.ToBoolean(this.gridControl1.GetCellValue(rowHandleByVisibleIndex, "checkBoxColumn"));
                            dataTable.Rows.Add(dataRow);
                        }
                    }
                    // The rebuilt table replaces the grid's source inside a Begin/End pair, so the
                    // grid refreshes once.
                    this.gridControl1.BeginDataUpdate();
                    this.gridControl1.ItemsSource = dataTable;
                    this.gridControl1.RefreshData();
                    this.gridControl1.EndDataUpdate();
                    // The header checkbox is cleared after the table is swapped in.
                    this.SetViewHeaderChecked(false);
                    // The dialog closes only on this success path. Every validation message above
                    // leaves it open for correction.
                    this.cardWin.Close();
                }
            }
            
        }

        /// <summary>
        /// Uses the same validation and ownership check as the add handler, but without the
        /// lost/stolen check. It edits the chosen row in place instead of rebuilding the table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnCardUpdate_Click()
        {
            string sUserID = string.Empty;

            if (this.cardWin.txtCardNo.Text.Trim() == string.Empty || this.cardWin.datIssueDate.DateTime == null)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Card No./Issue Date is required!"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                if (AppLib.lib.clsSQL.User_CheckCardNoExisted(objUser.sUserID, this.cardWin.txtCardNo.Text.Trim(), ref sUserID))
                {
                    string msg = string.Empty;
                    msg = AppLib.lib.clsFuncs.PopulateMultilangual("The card has been assigned to user id: @userID").Replace("@userID", sUserID);
                    MainWindow.ShowMessageBox(msg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    // These defaults are overwritten inside the try before they are used.
                    int rowIndex = 0;
                    string s = string.Empty;
                    string s2 = string.Empty;
                    DateTime now = DateTime.Now;
                    DateTime rowDate = DateTime.Now;
                    bool shiftFlag = false;
                    bool updating = false;
                    try
                    {
                        // Unlike the add path, the card number and remark are written to the grid
                        // without trimming.
                        s = this.cardWin.txtCardNo.Text;
                        s2 = this.cardWin.txtRemark.Text;
                        now = this.cardWin.datIssueDate.DateTime;

                        bool? flag = this.cardWin.chkStatus.IsChecked;
                        bool flag2 = true;
                        // The flag is true only when the status box is checked; unchecked or
                        // indeterminate (null) gives false.
                        shiftFlag = (flag.GetValueOrDefault() == flag2 & flag.HasValue);

                        if (hasUpdated)
                            rowIndex = this.gridControl1.GetDataRowHandleByGroupRowHandle(this.tableViewCard.FocusedRowHandle);
                        else
                            rowIndex = GetSelectedRow();
                        // The row's stored globalDateTime is parsed with Convert.ToDateTime. A
                        // value that does not parse throws into the catch before any cell has been
                        // changed.
                        rowDate = Convert.ToDateTime(this.gridControl1.GetCellValue(rowIndex, "globalDateTime"));
                        
                        this.gridControl1.BeginDataUpdate();
                        // Records that BeginDataUpdate has been called, so the catch knows whether
                        // it must end the update.
                        updating = true;
                        this.gridControl1.SetCellValue(rowIndex, "userCardNo", s);
                        this.gridControl1.SetCellValue(rowIndex, "userRemark", s2);
                        // The dates are compared as formatted text down to milliseconds. Both date
                        // columns are rewritten only when they differ; otherwise the row keeps its
                        // original timestamps.
                        if (rowDate.ToString("yyyy-MM-dd HH:mm:ss:fff") != now.ToString("yyyy-MM-dd HH:mm:ss:fff"))
                        {
                            this.gridControl1.SetCellValue(rowIndex, "userDateTime", now.ToString(AppLib.lib.clsFuncs.Card_ConvertDateTime()));
                            this.gridControl1.SetCellValue(rowIndex, "globalDateTime", now.ToString());
                        }
                        this.gridControl1.SetCellValue(rowIndex, "activeFlag", shiftFlag);
                        this.gridControl1.EndDataUpdate();
                        // The same table is detached and reattached, which makes the grid rebind
                        // to the edited rows.
                        DataTable dataTable = this.gridControl1.ItemsSource as DataTable;
                        this.gridControl1.BeginDataUpdate();
                        this.gridControl1.ItemsSource = null;
                        this.gridControl1.ItemsSource = dataTable;
                        this.gridControl1.RefreshData();
                        this.gridControl1.EndDataUpdate();
                        // Cleared before Close, so an exception from closing the dialog does not
                        // end the data update a second time in the catch.
                        updating = false;
                        this.cardWin.Close();
                    }
                    catch (Exception value)
                    {
                        if (updating)
                            this.gridControl1.EndDataUpdate();
                        AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, GetType().FullName, "btnCardUpdate_Click", value.ToString());
                        // The raw exception message is shown, and the dialog stays open.
                        MainWindow.ShowMessageBox(value.Message, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }   
            }
            
        }
        #endregion
    }
}
