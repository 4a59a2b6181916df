/*
 * Maintains two DevExpress grids of SMS records: terminal messages on tab 0 and employee messages
 * on tab 1, each with a view mode and an edit mode. ShowPanel loads every record through
 * clsFuncs.GetAllSMS, splits the rows by sType into copies bound to each grid, and keeps the
 * loaded table in dtOldSMS so audit entries can show earlier values. In edit mode, adding,
 * updating and deleting change only the grid tables, and deletions are queued in dtDeleteSMS.
 * ApplyChanged then removes the queued rows, inserts or updates each remaining row of the current
 * grid, and reloads. UserType, set from the selected tab, decides which grid every helper works
 * on, and the edit flag is copied into SystemSettings.IsEditState.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AppLib.lib;
using AppLib.IngressLib;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

using Ingress;
using Ingress.lib;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlSMS.xaml
    /// </summary>
    public partial class pnlSMS : System.Windows.Controls.UserControl
    {
        #region Private Members

        /// <summary>
        /// Edit-mode flag. Every place that flips it also sets SystemSettings.IsEditState, so the
        /// two stay equal. It gates checkbox handling, double-click editing and the Update button.
        /// </summary>
        bool isEditState;
        /// <summary>
        /// True when the update dialog was opened by a double-click and false when it was opened by
        /// the Update button. UpdateSMSToGrid uses it to choose between the focused row and the
        /// first checked row.
        /// </summary>
        bool rightClick;
        /// <summary>
        /// Name of the key currently held down in the terminal grid. It is set on PreviewKeyDown
        /// and emptied on PreviewKeyUp, so it is non-empty only while a key is pressed, which is
        /// when grSMS_PreviewMouseDown applies keyboard selection.
        /// </summary>
        string keyValue;
        /// <summary>
        /// Same role as keyValue, but for the employee grid and its handlers.
        /// </summary>
        string keyValue1;
        /// <summary>
        /// Language code the captions were last built for. ShowPanel rebuilds captions only when
        /// SystemSettings.LanguageCode differs from this value.
        /// </summary>
        string clientLanguage;

        /// <summary>
        /// Working table. ShowPanel fills it with rows of both types. AddSMSToGrid and
        /// DeleteSMSFromGrid replace it with a new table holding only the current grid's rows and
        /// bind that table to the grid.
        /// </summary>
        public DataTable dtSMS;
        /// <summary>
        /// Refers to the table ShowPanel built. The grids bind copies made by CopyToDataTable, and
        /// later edits assign new tables to dtSMS, so this keeps the loaded values that
        /// GetOldValues reads for audit entries.
        /// </summary>
        public DataTable dtOldSMS;
        /// <summary>
        /// Deletions queued during one edit session, with nSMSID and sSMSID columns. btnEdit_Click
        /// creates or empties it, DeleteSMSFromGrid fills it, and DeleteSMSFromDB consumes it.
        /// </summary>
        public DataTable dtDeleteSMS;
        /// <summary>
        /// Dialog currently open for add or update. btnOK_Click, AddSMSToGrid and UpdateSMSToGrid
        /// read its text boxes and date editors, so it must be assigned before its OK button can
        /// fire.
        /// </summary>
        wUpdateSMS wdChange;
        /// <summary>
        /// Index of the selected tab: 0 makes the terminal grid current, and any other value makes
        /// the employee grid current.
        /// </summary>
        int UserType;

        /// <summary>
        /// Signature matches DependencyObject.SetValue, so UpdateSMSToDB can post progress-bar
        /// values through Dispatcher.Invoke.
        /// </summary>
        private delegate void delegatedProgress(DependencyProperty dp, object value);

        #endregion

        #region Construct

        /// <summary>
        /// Starts in view mode with UserType 0, so the terminal grid is current until the tab
        /// changes. No data is loaded until ShowPanel is called.
        /// </summary>
        public pnlSMS()
        {
            InitializeComponent();

            isEditState = false;
            rightClick = false;
            keyValue = string.Empty;
            keyValue1 = string.Empty;
            clientLanguage = string.Empty;
            UserType = 0;

            // Removing the handler before adding it keeps a single subscription, so the tab
            // handler, which may prompt to save, runs once per change.
            tabUC.SelectionChanged -= tabUC_SelectionChanged;
            tabUC.SelectionChanged += tabUC_SelectionChanged;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fills captions from language keys. Terminal and employee columns and buttons share the
        /// same text through chained assignments.
        /// </summary>
        public void PopulateMultilingual()
        {
            // PadRight(150) appends spaces until the header text is 150 characters long, which
            // widens each tab header.
            tabTerminal.Header = clsFuncs.PopulateMultilangual("List_TerminalMsg").PadRight(150);
            tabEmployee.Header = clsFuncs.PopulateMultilangual("List_EmployeeMsg").PadRight(150);

            grcENo.Header = grcTNo.Header = clsFuncs.PopulateMultilangual("List_SMSNo");
            grcESMSID.Header = grcTSMSID.Header = clsFuncs.PopulateMultilangual("List_SMSID");
            grcESMS.Header = grcTSMS.Header = clsFuncs.PopulateMultilangual("List_SMS");
            grcEStartDate.Header = grcTStartDate.Header = clsFuncs.PopulateMultilangual("List_StartDate");
            grcEEndDate.Header = grcTEndDate.Header = clsFuncs.PopulateMultilangual("List_EndDate");
            btnEdit.Content = clsFuncs.PopulateMultilangual("List_Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("List_Cancel");
            btnApply.Content = clsFuncs.PopulateMultilangual("List_Apply");
            btnAddE.Content = btnAddT.Content = clsFuncs.PopulateMultilangual("List_Add");
            btnUpdateE.Content = btnUpdateT.Content = clsFuncs.PopulateMultilangual("List_Update");
            btnDeleteE.Content = btnDeleteT.Content = clsFuncs.PopulateMultilangual("List_Delete");
            btnUpload.Content = clsFuncs.PopulateMultilangual("UploadCreditCard");
            btnClear.Content = clsFuncs.PopulateMultilangual("XtraReport66.Caption");
        }
        #endregion
        #region Private Methods

        // To Show the SMS Panel with Terminal and Employee Lists
        public void ShowPanel()
        {
            // Builds the table from scratch on each call, so a reload drops unsaved grid edits.
            // sStartDate and sEndDate hold display text, while sValueStartDate and sValueEndDate
            // hold yyyyMMdd strings for the dialog and the database calls.
            dtSMS = new DataTable();
            dtSMS.Columns.Add("nNo", typeof(System.Int32));
            dtSMS.Columns.Add("nSMSID", typeof(System.Int32));
            dtSMS.Columns.Add("sSMSID", typeof(System.String));
            dtSMS.Columns.Add("sSMS", typeof(System.String));
            dtSMS.Columns.Add("sStartDate", typeof(System.String));
            dtSMS.Columns.Add("sEndDate", typeof(System.String));
            dtSMS.Columns.Add("sValueStartDate", typeof(System.String));
            dtSMS.Columns.Add("sValueEndDate", typeof(System.String));
            dtSMS.Columns.Add("sType", typeof(System.String));
            // bSelect backs the checkbox column, and every loaded row starts unchecked.
            dtSMS.Columns.Add("bSelect", typeof(System.Boolean));

            try
            {
                // Captions are rebuilt only when the language has changed since the last call,
                // then the new code is remembered.
                if (clientLanguage != SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    clientLanguage = SystemSettings.LanguageCode;
                }

                // One query returns both message types. The using block disposes the source table
                // once its rows are copied.
                using (DataTable dt = clsFuncs.GetAllSMS())//terminal sms & employee sms
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow row = dtSMS.NewRow();
                        row["nNo"] = dr["nNo"];

                        // nSMSID is the key used later for updates and deletes. Rows created by
                        // AddSMSToGrid carry 0 instead, which UpdateSMSToDB treats as a new record
                        // to insert.
                        row["nSMSID"] = clsCommon.ToInt(dr["nSMSID"].ToString());
                        row["sSMSID"] = dr["sSMSID"].ToString();
                        row["sSMS"] = dr["sSMS"].ToString();

                        // Remove(11) keeps only the first 11 characters of the configured format.
                        // For a pattern such as "dd/MM/yyyy HH:mm" that leaves "dd/MM/yyyy ", so
                        // only the date part is displayed.
                        row["sStartDate"] = clsCommon.ToDateFormat(dr["sStartDate"].ToString(), SystemSettings.DateFormat.Remove(11));
                        row["sEndDate"] = clsCommon.ToDateFormat(dr["sEndDate"].ToString(), SystemSettings.DateFormat.Remove(11));

                        // The same dates are re-parsed and written as yyyyMMdd: eight digits with
                        // the year first, so string order matches date order.
                        row["sValueStartDate"] = clsCommon.ToDateTime(dr["sStartDate"].ToString()).ToString("yyyyMMdd");
                        row["sValueEndDate"] = clsCommon.ToDateTime(dr["sEndDate"].ToString()).ToString("yyyyMMdd");

                        row["sType"] = dr["sType"].ToString();
                        row["bSelect"] = false;
                        dtSMS.Rows.Add(row);
                    }
                }

                //save the value before updated
                dtOldSMS = dtSMS;

                // Rows with sType '0' go to the terminal grid and rows with '1' go to the employee
                // grid, matching tab indexes 0 and 1. Rows with any other sType appear in neither
                // grid.
                DataRow[] rowsT = dtSMS.Select("sType ='0'");
                // CopyToDataTable throws InvalidOperationException on an empty sequence, so an
                // empty result binds an empty Clone with the same columns instead. Each grid gets
                // its own copy, so grid edits leave dtSMS and dtOldSMS unchanged.
                if (rowsT.Length > 0)
                    grdTerminal.ItemsSource = rowsT.CopyToDataTable();
                else
                    grdTerminal.ItemsSource = dtSMS.Clone();

                DataRow[] rowsE = dtSMS.Select("sType ='1'");
                if (rowsE.Length > 0)
                    grdEmployee.ItemsSource = rowsE.CopyToDataTable();
                else
                    grdEmployee.ItemsSource = dtSMS.Clone();

                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;

                // Ends every load in view mode, with the header checkbox cleared and buttons set
                // from privileges.
                SetButtonEnabledState();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the grids keep whatever was bound before
                // the failed load.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-ShowPanel", "Error on Load SMS.", ex.ToString());
            }
        }

        /// <summary>
        /// Forces view mode and sets button availability from UserPrivilege.Device. Edit is offered
        /// when the user holds any one of the add, delete or upload rights.
        /// </summary>
        protected void SetButtonEnabledState()
        {
            SetViewHeaderChecked(false);
            EnabledController(false);

            isEditState = false;
            SystemSettings.IsEditState = false;
            btnEdit.IsEnabled = (UserPrivilege.Device.AddSMS || UserPrivilege.Device.DeleteSMS || UserPrivilege.Device.UploadSMS);
            btnClear.IsEnabled = UserPrivilege.Device.ClearSMS;
            // Upload is enabled only when the current tab's grid shows at least one row and the
            // user has the upload right. For example, an empty employee grid disables it even when
            // the right is held.
            if (UserType == 0)//terminal 
            {
                if (grdTerminal.VisibleRowCount > 0)
                    btnUpload.IsEnabled = UserPrivilege.Device.UploadSMS;
                else
                    btnUpload.IsEnabled = false;
            }
            else//employee
            {
                if (grdEmployee.VisibleRowCount > 0)
                    btnUpload.IsEnabled = UserPrivilege.Device.UploadSMS;
                else
                    btnUpload.IsEnabled = false;
            }
        }


        // To trigger the Edit button Event
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between view and edit mode using the same steps as the public
            // EnabledController().
            if (isEditState)
            {
                EnabledController(false);
                isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                isEditState = true;
                SystemSettings.IsEditState = true;
            }

            // After each click dtDeleteSMS exists and is empty, so deletions queued in an earlier
            // session are dropped. DeleteSMSFromGrid relies on the table existing.
            if (dtDeleteSMS == null)
            {
                dtDeleteSMS = new DataTable();
                dtDeleteSMS.Columns.Add("nSMSID", typeof(System.Int32));
                dtDeleteSMS.Columns.Add("sSMSID", typeof(System.String));
            }
            else
                dtDeleteSMS.Rows.Clear();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the mode the same way btnEdit_Click does, then reloads from the database.
            // ShowPanel discards grid edits and returns to view mode through
            // SetButtonEnabledState.
            if (isEditState)
            {
                EnabledController(false);
                isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                isEditState = true;
                SystemSettings.IsEditState = true;
            }

            // When the server configuration check returns true, the reload is skipped and the
            // toggled mode stays in effect.
            if (MainWindow.IsServerConfigurationChange()) return;

            //reload the data
            ShowPanel();
        }

        /// <summary>
        /// Writes queued deletions and grid rows to the database through ApplyChanged, unless the
        /// server configuration check returns true.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            ApplyChanged();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // New records default both dates to today at midnight, as "yyyy-MM-dd 00:00:00"
                // text.
                string sDateTime = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
                // The "Add" status makes btnOK_Click check the new ID against every row of both
                // grids and then call AddSMSToGrid.
                wdChange = new wUpdateSMS("", "", sDateTime, sDateTime, "Add");
                // Each click creates a new dialog, so each dialog gets the OK handler attached
                // once.
                wdChange.btnOK.Click += btnOK_Click;
                wdChange.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-btnAdd_Click", "Add Button Fail", ex.ToString());
            }
        }

        /// <summary>
        /// Opens the dialog in "Update" mode, prefilled from the row focused below. Setting
        /// rightClick to false tells UpdateSMSToGrid to find the checked row again.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            int focusedRow = 0;

            string sSMSID = string.Empty;
            string sSMS = string.Empty;
            string sStartDate = string.Empty;
            string sEndDate = string.Empty;

            try
            {
                // Outside edit mode the button does nothing.
                if (!isEditState) return;
                // The button edits the one checked row, which UpdateSMSToGrid writes: focus it, so
                // the dialog and the duplicate check in btnOK_Click read that same row.
                GridControl grd = GetCurrentGridControl();
                for (int row = 0; row < grd.VisibleRowCount; row++)
                {
                    int rowHandle = grd.GetRowHandleByVisibleIndex(row);
                    // If several rows are checked, the last one in visible order ends up focused.
                    // controlsEnabled enables this button only when exactly one row is checked.
                    if (!grd.IsGroupRowHandle(rowHandle) && Convert.ToBoolean(grd.GetCellValue(rowHandle, "bSelect")))
                        grd.View.FocusedRowHandle = rowHandle;
                }
                if (IsTerminalMessage())
                {
                    focusedRow = grdTerminal.View.FocusedRowHandle;

                    rightClick = false;
                    sSMSID = grdTerminal.GetCellValue(focusedRow, grcTSMSID.FieldName).ToString();
                    sSMS = grdTerminal.GetCellValue(focusedRow, grcTSMS.FieldName).ToString();
                    // The dialog receives the yyyyMMdd value columns, not the display date text.
                    sStartDate = grdTerminal.GetCellValue(focusedRow, grcTValueStartDate.FieldName).ToString();
                    sEndDate = grdTerminal.GetCellValue(focusedRow, grcTValueEndDate.FieldName).ToString();
                }
                else
                {
                    focusedRow = grdEmployee.View.FocusedRowHandle;

                    rightClick = false;
                    sSMSID = grdEmployee.GetCellValue(focusedRow, grcESMSID.FieldName).ToString();
                    sSMS = grdEmployee.GetCellValue(focusedRow, grcESMS.FieldName).ToString();
                    sStartDate = grdEmployee.GetCellValue(focusedRow, grcEValueStartDate.FieldName).ToString();
                    sEndDate = grdEmployee.GetCellValue(focusedRow, grcEValueEndDate.FieldName).ToString();
                }
                wdChange = new wUpdateSMS(sSMSID, sSMS, sStartDate, sEndDate, "Update");
                // Removing the handler before adding it guarantees a single OK handler on this
                // dialog.
                wdChange.btnOK.Click -= btnOK_Click;
                wdChange.btnOK.Click += btnOK_Click;
                wdChange.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-btnUpdate_Click", "Update Button Fail", ex.ToString());
            }
        }

        // To trigger the Delete button Event
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Changes only the grid: checked rows move into dtDeleteSMS and disappear from the
            // list, and the database is touched only when changes are applied.
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                DeleteSMSFromGrid();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-btnDelete_Click", "Delete Button Fail", ex.ToString());
            }
        }

        /// <summary>
        /// Validates the dialog, rejects an SMS ID already used in either grid, then changes the
        /// grid. The dialog closes only after every check passes; each warning returns first and
        /// leaves the dialog open for correction.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // Any ID text that clsCommon.ToInt turns into 0 is rejected as blank.
                if (clsCommon.ToInt(wdChange.txtSMSID.Text.Trim()) == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("List_SMS_IDCannotBlank"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else
                {
                    // All four fields must be non-empty after trimming; otherwise the
                    // missing-field warning in the else branch is shown.
                    if (wdChange.txtSMSID.Text.Trim() != "" &&
                            wdChange.txtSMS.Text.Trim() != "" &&
                            wdChange.txtDateFrom.DateTime_String != "" &&
                            wdChange.txtDateTo.DateTime_String != "")
                    {
                        if (wdChange.txtDateFrom.DateTime_String == "" || wdChange.txtDateTo.DateTime_String == "")
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("List_SMS_SMSIDCannotBlank"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }

                        // A start date after the end date is rejected. Equal dates pass, so a
                        // message lasting a single day is valid.
                        if (wdChange.txtDateFrom.DateTime > wdChange.txtDateTo.DateTime)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("List_SMS_SMSEndDateCannotLesthan"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }

                        // IDs are compared as the integers clsCommon.ToInt returns, not as text.
                        int iSMSID = clsCommon.ToInt(wdChange.txtSMSID.Text.Trim());
                        GridControl grd = GetCurrentGridControl();
                        // The reverse grid is the other tab's list. Checking it keeps each ID
                        // unique across terminal and employee messages together.
                        GridControl grdReverse = GetReverseGridControl();
                        switch (wdChange.status)
                        {
                            case "Add":
                                // For Add, every data row of both grids is checked, skipping group
                                // rows, because the new ID has no row of its own yet.
                                for (int row = 0; row < grd.VisibleRowCount; row++)
                                {
                                    int rowHandle = grd.GetRowHandleByVisibleIndex(row);
                                    if (!grd.IsGroupRowHandle(rowHandle))
                                    {
                                        if (clsCommon.ToInt(grd.GetCellValue(rowHandle, "sSMSID")) == iSMSID)
                                        {
                                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("List_SMS_SMSIDExist"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                            return;
                                        }
                                    }
                                }

                                for (int row = 0; row < grdReverse.VisibleRowCount; row++)
                                {
                                    int rowHandle = grdReverse.GetRowHandleByVisibleIndex(row);
                                    if (!grdReverse.IsGroupRowHandle(rowHandle))
                                    {
                                        if (clsCommon.ToInt(grdReverse.GetCellValue(rowHandle, "sSMSID")) == iSMSID)
                                        {
                                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("List_SMS_SMSIDExist"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                            return;
                                        }
                                    }
                                }

                                AddSMSToGrid();
                                break;

                            case "Update":
                                // Retrieve the row handle that is focused
                                int currentRowHandle = -1;

                                // The focused row is converted to a data row handle so the row
                                // being edited can be excluded from the comparison below.
                                if (IsTerminalMessage())
                                    currentRowHandle = grdTerminal.GetDataRowHandleByGroupRowHandle(tableViewT1.FocusedRowHandle);
                                else
                                    currentRowHandle = grdTerminal.GetDataRowHandleByGroupRowHandle(tableViewE1.FocusedRowHandle);

                                for (int row = 0; row < grd.VisibleRowCount; row++)
                                {
                                    int rowHandle = grd.GetRowHandleByVisibleIndex(row);
                                    if (!grd.IsGroupRowHandle(rowHandle))
                                    {
                                        // Skipping the edited row lets an unchanged ID pass. For
                                        // example, editing ID 12 and saving it as 12 is accepted,
                                        // while changing it to 15 fails if another row already
                                        // holds 15.
                                        if (!(rowHandle == currentRowHandle))
                                        {
                                            if (clsCommon.ToInt(grd.GetCellValue(rowHandle, "sSMSID")) == iSMSID)
                                            {
                                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("List_SMS_SMSIDExist"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                                return;
                                            }
                                        }
                                    }
                                }

                                // The other grid contains no row being edited, so any match there
                                // is a duplicate.
                                for (int row = 0; row < grdReverse.VisibleRowCount; row++)
                                {
                                    int rowHandle = grdReverse.GetRowHandleByVisibleIndex(row);
                                    if (!grdReverse.IsGroupRowHandle(rowHandle))
                                    {
                                        if (clsCommon.ToInt(grdReverse.GetCellValue(rowHandle, "sSMSID")) == iSMSID)
                                        {
                                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("List_SMS_SMSIDExist"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                            return;
                                        }
                                    }
                                }
                                UpdateSMSToGrid();
                                break;
                        }
                        // Reached only after the grid has been changed.
                        wdChange.Close();
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("List_SMS_MissandNotValied"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-btnOK_Click", "OK Button Fail", ex.ToString());
            }
        }

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The upload dialog depends on the tab: wUploadSMS with (true, true) for terminals
                // and wUploadUserSMS for employees. Neither receives rows from this panel.
                if (IsTerminalMessage())
                {
                    wUploadSMS wUpload = new wUploadSMS(true, true);
                    wUpload.ShowDialog();
                }
                else
                {
                    wUploadUserSMS wUploadEmployee = new wUploadUserSMS();
                    wUploadEmployee.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-btnUpload_Click", "Upload Button Fail", ex.ToString());
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clear reuses wUploadSMS with false as the first argument and the
                // terminal-or-employee choice as the second.
                wUploadSMS wUpload = new wUploadSMS(false, IsTerminalMessage());
                wUpload.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-btnClear_Click", "Clear Button Fail", ex.ToString());
            }
        }

        // To Change the Custom Display Text into a Sequence Number
        private void grSMS_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Shows the row handle plus one instead of the stored nNo. For example, handle 0
            // displays "1" and handle 4 displays "5".
            if (e.Column.FieldName == "nNo")
                e.DisplayText = ((e.RowHandle + 1).ToString());
        }

        // To Perform Pressing an Arrow Button or a Typing for Selection on the List on mouse down in Terminal
        private void grSMS_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Ignored in view mode, where the checkbox column is hidden.
            if (!isEditState) return;
            try
            {
                // Keyboard selection applies only while a key is held when the mouse is pressed,
                // because keyValue is emptied on key-up. Enter or Tab toggles the focused row's
                // checkbox; Up or Down rebuilds the checks from the grid selection.
                if (keyValue != "")
                {
                    // BeginDataUpdate and EndDataUpdate batch the cell changes so the grid
                    // refreshes once.
                    grdTerminal.BeginDataUpdate();

                    int iRowIndex = grdTerminal.View.FocusedRowHandle;
                    int iMarkNo = 0;
                    bool IsCheck = clsCommon.ToBoolean(grdTerminal.GetFocusedRowCellValue("bSelect"));

                    if (keyValue == Key.Enter.ToString() || keyValue == Key.Tab.ToString())
                    {
                        grdTerminal.SetFocusedRowCellValue("bSelect", !IsCheck);
                    }
                    else if (keyValue == Key.Down.ToString() || keyValue == Key.Up.ToString())
                    {
                        // Clears every checkbox first, then checks exactly the rows in
                        // SelectedItems. For example, three selected rows leave three rows
                        // checked.
                        for (int row = 0; row < grdTerminal.VisibleRowCount; row++)
                        {
                            int rowHandle = grdTerminal.GetRowHandleByVisibleIndex(row);
                            if (!grdTerminal.IsGroupRowHandle(rowHandle))
                            {
                                grdTerminal.SetCellValue(rowHandle, "bSelect", false);
                            }
                        }

                        foreach (DataRowView drv in grdTerminal.SelectedItems)
                        {
                            drv["bSelect"] = true;
                            iMarkNo += 1;
                        }
                    }
                    grdTerminal.EndDataUpdate();
                }

                // Runs on every mouse press in edit mode, whether or not a key is held. It syncs
                // the header checkbox and then recomputes Update and Delete availability.
                SetViewFlag();

                controlsEnabled();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-grSMS_PreviewMouseDown", "Please select row", ex.ToString());
            }
        }

        private void grSMS_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Stores the key name, such as "Enter" or "Down", which grSMS_PreviewMouseDown
            // compares against Key values.
            keyValue = e.Key.ToString();
        }

        private void grSMS_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            keyValue = "";
        }

        // To Perform Row Double Click on the List in Terminal
        private void grSMS_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            // Double-click editing needs the update right, a non-negative row handle under the
            // pointer, and edit mode.
            if (!UserPrivilege.Device.UpdateSMS) return;

            int rowClick = grdTerminal.View.GetRowHandleByMouseEventArgs(e);
            if (rowClick < 0 || !isEditState) return;

            string sSMSID = string.Empty;
            string sSMS = string.Empty;
            string sStartDate = string.Empty;
            string sEndDate = string.Empty;

            try
            {
                // Setting rightClick to true makes UpdateSMSToGrid write to the focused row rather
                // than the first checked row.
                rightClick = true;
                sSMSID = grdTerminal.GetCellValue(rowClick, grcTSMSID.FieldName).ToString();
                sSMS = grdTerminal.GetCellValue(rowClick, grcTSMS.FieldName).ToString();
                sStartDate = grdTerminal.GetCellValue(rowClick, grcTValueStartDate.FieldName).ToString();
                sEndDate = grdTerminal.GetCellValue(rowClick, grcTValueEndDate.FieldName).ToString();

                wdChange = new wUpdateSMS(sSMSID, sSMS, sStartDate, sEndDate, "Update");
                wdChange.btnOK.Click -= btnOK_Click;
                wdChange.btnOK.Click += btnOK_Click;
                wdChange.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-grSMS_MouseDoubleClick", "Error on select data.", ex.ToString());
            }
        }

        // To Change the Custom Display Text into a Sequence Number
        private void grEmployee_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "nNo")
                e.DisplayText = ((e.RowHandle + 1).ToString());
        }

        // To Perform Pressing an Arrow Button or a Typing for Selection on the List on mouse down in Employee
        private void grEmployee_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Employee copy of grSMS_PreviewMouseDown, driven by keyValue1 and the employee grid.
            if (!isEditState) return;
            try
            {
                if (keyValue1 != "")
                {
                    grdEmployee.BeginDataUpdate();

                    int iRowIndex = grdEmployee.View.FocusedRowHandle;
                    int iMarkNo = 0;
                    bool IsCheck = clsCommon.ToBoolean(grdEmployee.GetFocusedRowCellValue("bSelect"));

                    if (keyValue1 == Key.Enter.ToString() || keyValue1 == Key.Tab.ToString())
                    {
                        grdEmployee.SetFocusedRowCellValue("bSelect", !IsCheck);
                    }
                    else if (keyValue1 == Key.Down.ToString() || keyValue1 == Key.Up.ToString())
                    {
                        for (int row = 0; row < grdEmployee.VisibleRowCount; row++)
                        {
                            int rowHandle = grdEmployee.GetRowHandleByVisibleIndex(row);
                            if (!grdEmployee.IsGroupRowHandle(rowHandle))
                            {
                                grdEmployee.SetCellValue(rowHandle, "bSelect", false);
                            }
                        }

                        foreach (DataRowView drv in grdEmployee.SelectedItems)
                        {
                            drv["bSelect"] = true;
                            iMarkNo += 1;
                        }
                    }
                    grdEmployee.EndDataUpdate();
                }

                SetViewFlag();

                controlsEnabled();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-grEmployee_PreviewMouseDown", "Please select row", ex.ToString());
            }
        }

        private void grEmployee_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Stores the key name for grEmployee_PreviewMouseDown, mirroring grSMS_PreviewKeyDown.
            keyValue1 = e.Key.ToString();
        }

        private void grEmployee_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            keyValue1 = "";
        }

        // To Perform Row Double Click on the List in Employee
        private void grEmployee_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (!UserPrivilege.Device.UpdateSMS) return;

            // Reads through GetCurrentGridControl, so it uses whichever grid the current tab
            // selects, together with the employee column field names.
            GridControl grd = GetCurrentGridControl();

            int rowClick = grd.View.GetRowHandleByMouseEventArgs(e);
            if (rowClick < 0 || !isEditState) return;

            string sSMSID = string.Empty;
            string sSMS = string.Empty;
            string sStartDate = string.Empty;
            string sEndDate = string.Empty;

            try
            {
                rightClick = true;
                sSMSID = grd.GetCellValue(rowClick, grcESMSID.FieldName).ToString();
                sSMS = grd.GetCellValue(rowClick, grcESMS.FieldName).ToString();
                sStartDate = grd.GetCellValue(rowClick, grcEValueStartDate.FieldName).ToString();
                sEndDate = grd.GetCellValue(rowClick, grcEValueEndDate.FieldName).ToString();

                wdChange = new wUpdateSMS(sSMSID, sSMS, sStartDate, sEndDate, "Update");
                wdChange.btnOK.Click -= btnOK_Click;
                wdChange.btnOK.Click += btnOK_Click;
                wdChange.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-grEmployee_MouseDoubleClick", "Error on select data.", ex.ToString());
            }
        }


        // To Perform Clicking the Change Boolean Value on the Header
        private void chkViewHeader_Click(object sender, RoutedEventArgs e)
        {
            // Header clicks matter only in edit mode, where they re-sync the header state and the
            // Update and Delete buttons.
            if (isEditState)
            {
                SetViewFlag();

                controlsEnabled();
            }
        }


        //To trigger the Tab Change Event
        private void tabUC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // When the server configuration check returns true, the tab change is not processed
            // and UserType keeps its previous value.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // Leaving a tab in edit mode asks whether to save. Yes runs ApplyChanged on the
                // tab being left, because UserType still holds the old index at this point. No
                // leaves edit mode without reloading.
                if (isEditState)
                {
                    if (MainWindow.ShowMessageBox(clsLanguage.Msg_ClientChangeTabSave, SystemSettings.SoftwareName,
                            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        ApplyChanged();
                    }
                    else
                    {
                        EnabledController(false);
                        isEditState = false;
                        SystemSettings.IsEditState = false;
                    }
                }

                // The selected index becomes UserType (0 terminal, 1 employee).
                // SetButtonEnabledState then resets to view mode for the new tab.
                UserType = tabUC.SelectedIndex;
                SetButtonEnabledState();
            }
            catch { }
        }

        // To trigger the Change Controller Enabled Status Event
        public void EnabledController()
        {
            // Public toggle using the same steps as btnEdit_Click, except that it does not create
            // or empty dtDeleteSMS.
            if (isEditState)
            {
                EnabledController(false);
                isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                isEditState = true;
                SystemSettings.IsEditState = true;
            }
        }

        //To Set the Related Elements Enable or not
        protected void EnabledController(bool isEnabled)
        {
            // True shows the checkbox column and the data columns in a fixed order, hides Upload,
            // Clear and Edit, and shows Apply and Cancel. False hides the checkbox columns,
            // disables all row buttons, and restores Edit and the privilege-based Upload and
            // Clear.
            if (isEnabled)
            {
                grcTNo.Visible = grcENo.Visible =
                    grcTSMSID.Visible = grcESMSID.Visible =
                    grcTSMS.Visible = grcESMS.Visible =
                    grcTStartDate.Visible = grcEStartDate.Visible =
                    grcTEndDate.Visible = grcEEndDate.Visible = false;


                SelectT1.Visible = SelectE1.Visible =
                    grcTNo.Visible = grcENo.Visible =
                    grcTSMSID.Visible = grcESMSID.Visible =
                    grcTSMS.Visible = grcESMS.Visible =
                    grcTStartDate.Visible = grcEStartDate.Visible =
                    grcTEndDate.Visible = grcEEndDate.Visible = true;

                // Index 0 puts the checkbox column leftmost. The same indexes apply to the
                // terminal (T) and employee (E) columns.
                SelectT1.VisibleIndex = SelectE1.VisibleIndex = 0;
                grcTNo.VisibleIndex = grcENo.VisibleIndex = 1;
                grcTSMSID.VisibleIndex = grcESMSID.VisibleIndex = 2;
                grcTSMS.VisibleIndex = grcESMS.VisibleIndex = 3;
                grcTStartDate.VisibleIndex = grcEStartDate.VisibleIndex = 4;
                grcTEndDate.VisibleIndex = grcEEndDate.VisibleIndex = 5;

                btnUpload.Visibility = Visibility.Hidden;
                btnClear.Visibility = Visibility.Hidden;
                // Add depends only on the add right. Update and Delete keep their state until
                // controlsEnabled counts checked rows.
                btnAddT.IsEnabled = btnAddE.IsEnabled = UserPrivilege.Device.AddSMS;

                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                // isEnabled is false in this branch, so both checkbox columns are hidden.
                SelectT1.Visible = SelectE1.Visible = isEnabled;

                btnUpload.Visibility = UserPrivilege.Device.UploadSMS ? Visibility.Visible : Visibility.Hidden;
                btnClear.Visibility = UserPrivilege.Device.ClearSMS ? Visibility.Visible : Visibility.Hidden;
                btnAddT.IsEnabled = btnAddE.IsEnabled = false;
                btnUpdateT.IsEnabled = btnUpdateE.IsEnabled = false;
                btnDeleteT.IsEnabled = btnDeleteE.IsEnabled = false;

                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
            // The header checkbox is reset to unchecked in both modes.
            SetViewHeaderChecked(false);
        }

        //To Set the Update and Delete button enable or not according to the CheckBox Value
        private void controlsEnabled()
        {
            // Counts checked data rows in the current grid. Exactly one checked row enables
            // Update, and one or more enable Delete, each subject to its right. For example, two
            // checked rows turn Update off and Delete on.
            int iCount = 0;

            if (IsTerminalMessage())
            {
                for (int row = 0; row < grdTerminal.VisibleRowCount; row++)
                {
                    int rowHandle = grdTerminal.GetRowHandleByVisibleIndex(row);
                    if (!grdTerminal.IsGroupRowHandle(rowHandle))
                    {
                        bool isChecked = Convert.ToBoolean(grdTerminal.GetCellValue(rowHandle, "bSelect"));
                        if (isChecked == true)
                            iCount = iCount + 1;
                    }
                }

                btnUpdateT.IsEnabled = iCount == 1 ? UserPrivilege.Device.UpdateSMS : false;
                btnDeleteT.IsEnabled = iCount > 0 ? UserPrivilege.Device.DeleteSMS : false;
            }
            else
            {
                for (int row = 0; row < grdEmployee.VisibleRowCount; row++)
                {
                    int rowHandle = grdEmployee.GetRowHandleByVisibleIndex(row);
                    if (!grdEmployee.IsGroupRowHandle(rowHandle))
                    {
                        bool isChecked = Convert.ToBoolean(grdEmployee.GetCellValue(rowHandle, "bSelect"));
                        if (isChecked == true)
                            iCount = iCount + 1;
                    }
                }

                btnUpdateE.IsEnabled = iCount == 1 ? UserPrivilege.Device.UpdateSMS : false;
                btnDeleteE.IsEnabled = iCount > 0 ? UserPrivilege.Device.DeleteSMS : false;
            }
        }

        //To Delete the Value from Database
        public void DeleteSMSFromDB()
        {
            try
            {
                // Audit label that separates terminal SMS entries from user SMS entries.
                string sLogDevice = string.Empty;
                if (IsTerminalMessage())
                {
                    sLogDevice = "Device SMS";
                }
                else
                {
                    sLogDevice = "Device('User SMS')";
                }

                // Deletes each queued row by nSMSID and writes an audit entry with its sSMSID only
                // when RemoveSMS returns true. A false return skips only that row's audit entry.
                // If dtDeleteSMS was never created, the loop throws and the catch logs it.
                foreach (DataRow dr in dtDeleteSMS.Rows)
                {
                    if (clsFuncs.RemoveSMS(dr["nSMSID"].ToString()))
                    {
                        clsFuncs.WriteAuditTrail_NoHyphen(clsConst.ClientLog_TableName.Client_Config.ToString(), sLogDevice, dr["sSMSID"].ToString(), "", "Delete by List");
                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-DeleteSMSFromDB", "Error on Delete SMS on table.", ex.ToString());
            }
        }

        //To Update the Value to the Database
        public void UpdateSMSToDB()
        {
            int newRow = 0;
            try
            {
                // Writes every visible data row of the current grid to the database, showing
                // progress as it goes.
                GridControl grd = GetCurrentGridControl();

                barProgress.Visibility = Visibility.Visible;
                delegatedProgress pro = null;
                // The maximum is VisibleRowCount, and the value advances once per visible row,
                // group rows included.
                barProgress.Maximum = grd.VisibleRowCount;
                // This local hides the field of the same name. It sends 1 for terminal and 2 for
                // employee messages to InsertSMS, unlike the 0/1 tab index.
                int UserType = 0;
                string LogDevice = string.Empty;
                if (IsTerminalMessage())
                {
                    UserType = 1;
                    LogDevice = "Device SMS";
                }
                else
                {
                    UserType = 2;
                    LogDevice = "Device('User SMS')";
                }


                for (int i = 0; i < grd.VisibleRowCount; i++)
                {
                    // Setting the value through Dispatcher.Invoke at Background priority and then
                    // calling DoEvents lets the bar repaint while this loop runs on the UI thread.
                    pro = new delegatedProgress(this.barProgress.SetValue);
                    this.Dispatcher.Invoke(pro, System.Windows.Threading.DispatcherPriority.Background, new object[]
                    {
                        ProgressBarEdit.ValueProperty, (double) newRow
                    });
                    DoEvents();
                    // newRow counts the rows already handled, so the bar shows 0 on the first pass
                    // and reaches Maximum minus one on the last.
                    newRow++;

                    int rowHandle = grd.GetRowHandleByVisibleIndex(i);
                    if (!grd.IsGroupRowHandle(rowHandle))
                    {
                        // The terminal column objects supply only FieldName here, for either grid,
                        // so both grids must bind the same field names.
                        int iSMSID = clsCommon.ToInt(grd.GetCellValue(rowHandle, grcTID.FieldName).ToString());
                        string sSMSID = grd.GetCellValue(rowHandle, grcTSMSID.FieldName).ToString();
                        string sSMS = grd.GetCellValue(rowHandle, grcTSMS.FieldName).ToString();
                        string sStartDate = grd.GetCellValue(rowHandle, grcTValueStartDate.FieldName).ToString();
                        string sEndDate = grd.GetCellValue(rowHandle, grcTValueEndDate.FieldName).ToString();

                        // nSMSID 0 marks a row added during this session, which is inserted. Any
                        // other value updates the stored record field by field.
                        if (iSMSID == 0)
                        {
                            if (clsFuncs.InsertSMS(sSMSID, sSMS, sStartDate, sEndDate, UserType))
                                clsFuncs.WriteAuditTrail_NoHyphen(clsConst.ClientLog_TableName.Client_Config.ToString(), LogDevice, sSMSID, "", "Update by List - insert into db");
                        }
                        else
                        {
                            // Each field is updated separately and audited only when its update
                            // call returns true. The old value in the audit entry comes from
                            // dtOldSMS through GetOldValues.
                            if (clsFuncs.UpdateSMSByID(iSMSID.ToString(), "nSMSID", sSMSID))
                            {
                                string OldValues = GetOldValues(iSMSID, grcTSMSID.FieldName);
                                clsFuncs.WriteAuditTrail_NoHyphenWithChildNoHyphen(clsConst.ClientLog_TableName.Client_Config.ToString(), LogDevice, sSMSID, "Name : ", OldValues, sSMSID, "");
                            }
                            if (clsFuncs.UpdateSMSByID(iSMSID.ToString(), "sSMS", sSMS))
                            {
                                string OldValues = GetOldValues(iSMSID, grcTSMS.FieldName);
                                clsFuncs.WriteAuditTrail_NoHyphenWithChildNoHyphen(clsConst.ClientLog_TableName.Client_Config.ToString(), LogDevice, sSMSID, "Start Date : ", OldValues, sSMS, "");
                            }
                            if (clsFuncs.UpdateSMSDateByID(iSMSID.ToString(), "sStartDateFormat", sStartDate))
                            {
                                string OldValues = GetOldValues(iSMSID, grcTStartDate.FieldName);
                                clsFuncs.WriteAuditTrail_NoHyphenWithChildNoHyphen(clsConst.ClientLog_TableName.Client_Config.ToString(), LogDevice, sSMSID, "Start Date : ", OldValues, sStartDate, "");
                            }
                            if (clsFuncs.UpdateSMSByID(iSMSID.ToString(), "sEndDate", sEndDate))
                            {
                                string OldValues = GetOldValues(iSMSID, grcTEndDate.FieldName);
                                clsFuncs.WriteAuditTrail_NoHyphenWithChildNoHyphen(clsConst.ClientLog_TableName.Client_Config.ToString(), LogDevice, sSMSID, "End Date : ", OldValues, sEndDate, "");
                            }
                        }
                    }
                }

                // Hides the bar and toggles the mode. When called from ApplyChanged in edit mode
                // this returns to view mode, and ShowPanel then resets the buttons again.
                barProgress.Visibility = Visibility.Hidden;
                if (isEditState)
                {
                    EnabledController(false);
                    isEditState = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    EnabledController(true);
                    isEditState = true;
                    SystemSettings.IsEditState = true;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining rows; rows already written are not reverted,
                // and the progress bar is not hidden.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-UpdateSMSToDB", "Error on Update SMS on table.", ex.ToString());
            }
        }

        //Add New Record to Terminal and Employee GridView
        private void AddSMSToGrid()
        {
            // Rebuilds the current grid's table from its visible data rows plus the new record,
            // numbering nNo from 1. For example, three existing rows get 1 to 3 and the new row
            // gets 4.
            int nNo = 1;
            dtSMS = new DataTable();
            dtSMS.Columns.Add("nNo", typeof(System.Int32));
            dtSMS.Columns.Add("nSMSID", typeof(System.Int32));
            dtSMS.Columns.Add("sSMSID", typeof(System.String));
            dtSMS.Columns.Add("sSMS", typeof(System.String));
            dtSMS.Columns.Add("sStartDate", typeof(System.String));
            dtSMS.Columns.Add("sEndDate", typeof(System.String));
            dtSMS.Columns.Add("sValueStartDate", typeof(System.String));
            dtSMS.Columns.Add("sValueEndDate", typeof(System.String));
            dtSMS.Columns.Add("sType", typeof(System.String));
            dtSMS.Columns.Add("bSelect", typeof(System.Boolean));
            try
            {
                DataRow row;
                GridControl grd = GetCurrentGridControl();

                for (int i = 0; i < grd.VisibleRowCount; i++)
                {
                    int rowHandle = grd.GetRowHandleByVisibleIndex(i);
                    if (!grd.IsGroupRowHandle(rowHandle))
                    {

                        row = dtSMS.NewRow();
                        row["nNo"] = nNo;
                        row["nSMSID"] = clsCommon.ToInt(grd.GetCellValue(rowHandle, "nSMSID"));
                        row["sSMSID"] = grd.GetCellValue(rowHandle, "sSMSID");
                        row["sSMS"] = grd.GetCellValue(rowHandle, "sSMS");
                        row["sStartDate"] = grd.GetCellValue(rowHandle, "sStartDate");
                        row["sEndDate"] = grd.GetCellValue(rowHandle, "sEndDate");
                        row["sValueStartDate"] = grd.GetCellValue(rowHandle, "sValueStartDate");
                        row["sValueEndDate"] = grd.GetCellValue(rowHandle, "sValueEndDate");
                        row["bSelect"] = false;
                        dtSMS.Rows.Add(row);
                        nNo++;
                    }
                }
                //new record
                row = dtSMS.NewRow();
                row["nNo"] = nNo;
                // nSMSID 0 marks the row as unsaved, so UpdateSMSToDB inserts it when changes are
                // applied.
                row["nSMSID"] = 0;
                row["sSMSID"] = wdChange.txtSMSID.Text.Trim();
                row["sSMS"] = wdChange.txtSMS.Text.Trim();
                // Display text comes from clsCommon.ToDateFormat and the value columns from
                // yyyyMMdd, the same split that ShowPanel uses.
                row["sStartDate"] = clsCommon.ToDateFormat(wdChange.txtDateFrom.DateTime);
                row["sEndDate"] = clsCommon.ToDateFormat(wdChange.txtDateTo.DateTime);
                row["sValueStartDate"] = wdChange.txtDateFrom.DateTime.ToString("yyyyMMdd");
                row["sValueEndDate"] = wdChange.txtDateTo.DateTime.ToString("yyyyMMdd");
                row["bSelect"] = false;
                dtSMS.Rows.Add(row);

                // Binding the new table replaces this grid's source, and dtSMS now holds only this
                // grid's rows. UnselectAll clears any leftover selection.
                grd.BeginDataUpdate();
                grd.ItemsSource = dtSMS;
                grd.UnselectAll();
                grd.EndDataUpdate();
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-AddSMSToGrid", "Error on adding SMS into table.", ex.ToString());
            }
        }

        //Update the Effected Record from Terminal and Employee Grids
        private void UpdateSMSToGrid()
        {
            int iRow = 0;
            try
            {
                GridControl grd = GetCurrentGridControl();
                //retrieve the row handle that is focused
                if (rightClick)
                {
                    // A double-click edit uses the focused row, converted to a data row handle.
                    if (IsTerminalMessage())
                    {
                        iRow = grd.GetDataRowHandleByGroupRowHandle(tableViewT1.FocusedRowHandle);
                    }
                    else
                    {
                        iRow = grd.GetDataRowHandleByGroupRowHandle(tableViewE1.FocusedRowHandle);
                    }
                }
                else
                {
                    // Otherwise the first checked row in visible order is used. If none is
                    // checked, the loop ends with iRow holding the last visible row's handle.
                    for (int row = 0; row < grd.VisibleRowCount; row++)
                    {
                        iRow = grd.GetRowHandleByVisibleIndex(row);
                        if (!grd.IsGroupRowHandle(iRow))
                        {
                            bool isChecked = Convert.ToBoolean(grd.GetCellValue(iRow, "bSelect"));
                            if (isChecked == true)
                                break;
                        }

                    }
                }
                // Changes are written into the bound table only; the database is updated when
                // changes are applied.
                grd.BeginDataUpdate();
                grd.SetCellValue(iRow, "sSMSID", wdChange.txtSMSID.Text.Trim());
                grd.SetCellValue(iRow, "sSMS", wdChange.txtSMS.Text.Trim());
                grd.SetCellValue(iRow, "sStartDate", clsCommon.ToDateFormat(wdChange.txtDateFrom.DateTime));
                grd.SetCellValue(iRow, "sEndDate", clsCommon.ToDateFormat(wdChange.txtDateTo.DateTime));
                grd.SetCellValue(iRow, "sValueStartDate", wdChange.txtDateFrom.DateTime_String);
                grd.SetCellValue(iRow, "sValueEndDate", wdChange.txtDateTo.DateTime_String);

                grd.EndDataUpdate();
                // CommitEditing posts any pending cell edit into the bound row.
                grd.View.CommitEditing();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-UpdateSMSToGrid", "Error on updating SMS on table.", ex.ToString());
            }
        }

        //To Delete the Effected Record from Terminal and Employee Grids
        private void DeleteSMSFromGrid()
        {
            // Splits the current grid: checked rows go to dtDeleteSMS, and the rest are copied
            // into a new dtSMS and renumbered. For example, with four rows and row 2 checked, the
            // remaining rows are numbered 1, 2 and 3.
            int nNo = 1;
            dtSMS = new DataTable();
            dtSMS.Columns.Add("nNo", typeof(System.Int32));
            dtSMS.Columns.Add("nSMSID", typeof(System.Int32));
            dtSMS.Columns.Add("sSMSID", typeof(System.String));
            dtSMS.Columns.Add("sSMS", typeof(System.String));
            dtSMS.Columns.Add("sStartDate", typeof(System.String));
            dtSMS.Columns.Add("sEndDate", typeof(System.String));
            dtSMS.Columns.Add("sValueStartDate", typeof(System.String));
            dtSMS.Columns.Add("sValueEndDate", typeof(System.String));
            dtSMS.Columns.Add("sType", typeof(System.String));
            dtSMS.Columns.Add("bSelect", typeof(System.Boolean));
            try
            {
                GridControl grd = GetCurrentGridControl();

                //copy the data from the source and change it as you wish
                for (int row = 0; row < grd.VisibleRowCount; row++)
                {
                    int rowHandle = grd.GetRowHandleByVisibleIndex(row);
                    if (!grd.IsGroupRowHandle(rowHandle))
                    {
                        bool isChecked = Convert.ToBoolean(grd.GetCellValue(rowHandle, "bSelect"));
                        if (isChecked == true)
                        {

                            // Requires dtDeleteSMS to exist, which btnEdit_Click ensures when edit
                            // mode is entered through it.
                            DataRow row2 = dtDeleteSMS.NewRow();
                            row2["nSMSID"] = clsCommon.ToInt(grd.GetCellValue(rowHandle, "nSMSID"));
                            row2["sSMSID"] = grd.GetCellValue(rowHandle, "sSMSID");
                            dtDeleteSMS.Rows.Add(row2);
                        }
                        else
                        {
                            DataRow newRow = dtSMS.NewRow();
                            newRow["nNo"] = nNo;
                            newRow["nSMSID"] = clsCommon.ToInt(grd.GetCellValue(rowHandle, "nSMSID"));
                            newRow["sSMSID"] = grd.GetCellValue(rowHandle, "sSMSID");
                            newRow["sSMS"] = grd.GetCellValue(rowHandle, "sSMS");
                            newRow["sStartDate"] = grd.GetCellValue(rowHandle, "sStartDate");
                            newRow["sEndDate"] = grd.GetCellValue(rowHandle, "sEndDate");
                            newRow["sValueStartDate"] = grd.GetCellValue(rowHandle, "sValueStartDate");
                            newRow["sValueEndDate"] = grd.GetCellValue(rowHandle, "sValueEndDate");
                            newRow["sType"] = grd.GetCellValue(rowHandle, "sType");
                            newRow["bSelect"] = false;
                            dtSMS.Rows.Add(newRow);

                            nNo++;
                        }
                    }
                }

                // With no rows left the header is cleared; otherwise its checked state is left as
                // it was.
                if (dtSMS.Rows.Count == 0)
                {
                    SetViewHeaderChecked(false);
                }
                grd.BeginDataUpdate();
                grd.ItemsSource = dtSMS;
                grd.UnselectAll();
                grd.EndDataUpdate();
                // All kept rows were written unchecked, so this turns Update and Delete off.
                controlsEnabled();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-DeleteSMSFromGrid", "Error on deleting SMS into table.", ex.ToString());
            }
        }

        //To Change multiple CheckEdit to true or false
        private void SelectView(bool state)
        {
            // Sets every data row's checkbox in the current grid to state.
            GridControl grd = GetCurrentGridControl();
            grd.BeginDataUpdate();
            try
            {
                for (int row = 0; row <= grd.VisibleRowCount - 1; row++)
                {
                    int rowHandle = grd.GetRowHandleByVisibleIndex(row);
                    if (!grd.IsGroupRowHandle(rowHandle))
                    {
                        grd.SetCellValue(rowHandle, "bSelect", state);
                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-SelectView", "Error.", ex.ToString());
            }
            finally
            {
                // The finally block pairs EndDataUpdate with BeginDataUpdate even after an error,
                // and always refreshes Update and Delete availability.
                grd.EndDataUpdate();
                controlsEnabled();
            }
        }

        //To Set the Effected BooleanCheckBox Value to True;
        protected void SetViewFlag()
        {
            try
            {
                // Counts checked data rows, writes true back to each one and commits editing.
                int iCount = 0;
                GridControl grd = GetCurrentGridControl();
                for (int row = 0; row <= grd.VisibleRowCount - 1; row++)
                {
                    int rowHandle = grd.GetRowHandleByVisibleIndex(row);
                    if (!grd.IsGroupRowHandle(rowHandle))
                    {
                        bool isCheck = clsCommon.ToBoolean(grd.GetCellValue(rowHandle, "bSelect"));
                        if (isCheck)
                        {
                            iCount = iCount + 1;
                            grd.SetCellValue(rowHandle, "bSelect", true);
                            grd.View.CommitEditing();
                        }
                    }
                }

                // The header is checked only when the count equals VisibleRowCount and is not
                // zero. For example, 3 of 3 rows checks it, while 2 of 3 rows or an empty grid
                // leaves it unchecked.
                if (iCount == grd.VisibleRowCount && iCount != 0)
                {
                    SetViewHeaderChecked(true);
                }
                else
                {
                    SetViewHeaderChecked(false);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-SetViewFlag", "Error.", ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the header template of the grid's first column with a checkbox that clsFuncs
        /// builds in the given state, wired to chkViewHeader_MouseDown.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                ((GridColumn)GetCurrentGridControl().Columns[0]).HeaderTemplate = clsFuncs.PopulateHeaderckeckedBoxWithMouseEvent(status, this.chkViewHeader_MouseDown);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-SetViewHeaderChecked", "SetViewHeaderChecked()", ex.ToString());
            }
        }

        //To Perform Clicking on CheckAll Checkbox
        private void chkViewHeader_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Acts on the header state from before the click. A checked header clears all
            // checkboxes and the selection; an unchecked one checks all rows and selects them,
            // keeping selection and checkboxes consistent.
            try
            {
                GridControl grd = GetCurrentGridControl();
                // If the sender is not a CheckEdit, ce is null, the check below throws, and the
                // catch logs it.
                CheckEdit ce = sender as CheckEdit;
                if (ce.IsChecked == true)
                {
                    SelectView(false);
                    grd.UnselectAll();
                }
                else
                {
                    SelectView(true);
                    grd.SelectAll();
                }

                grd.View.CommitEditing();
                grd.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-SetViewHeaderChecked", "ChangedCheckedState()", ex.ToString());
            }
        }

        //To Allow the other process to be responded for a short time
        private void DoEvents()
        {
            // Pushes a nested dispatcher frame, and the queued Background-priority callback ends
            // it. PushFrame therefore returns only after pending work of higher priority, such as
            // rendering and input, has been processed.
            var frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate (object arg)
            {
                var f = arg as System.Windows.Threading.DispatcherFrame;
                f.Continue = false;

            }), frame);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }


        #endregion

        #region Protected Methods
        // To check whether the user is working on Terminal Message or Employee Message
        protected bool IsTerminalMessage()
        {

            // Tab index 0 means terminal messages, and any other index means employee messages.
            if (UserType == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected GridControl GetCurrentGridControl()
        {
            if (IsTerminalMessage())
            {
                return grdTerminal;
            }
            else
            {
                return grdEmployee;
            }
        }

        /// <summary>
        /// Returns the other tab's grid, which btnOK_Click uses for cross-tab duplicate ID checks.
        /// </summary>
        protected GridControl GetReverseGridControl()
        {
            if (IsTerminalMessage())
            {
                return grdEmployee;
            }
            else
            {
                return grdTerminal;
            }
        }

        protected string GetOldValues(int iID, string sColName)
        {
            // Finds the first dtOldSMS row with a matching nSMSID, such as "nSMSID = 12", and
            // returns the named column as text. It returns an empty string when no row matches,
            // for example for a record inserted after the last load.
            DataRow[] rws = dtOldSMS.Select("nSMSID = " + iID.ToString() + "");

            if (rws.Length > 0)
                return rws[0][sColName].ToString();
            else
                return string.Empty;
        }

        // Delete and Update the List
        public void ApplyChanged()
        {
            // Order matters: queued deletions run first, then inserts and updates of the remaining
            // grid rows, then ShowPanel reloads so the grids, dtOldSMS and buttons match the
            // database.
            this.Cursor = Cursors.Wait;
            try
            {
                DeleteSMSFromDB();

                UpdateSMSToDB();

                ShowPanel();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlSMS-ApplyChanged", "Apply Changed", ex.ToString());
            }
            // Placed after the catch so the cursor returns to the arrow even when an error was
            // logged.
            this.Cursor = Cursors.Arrow;
        }

        #endregion
    }
}
