/*
 * Shows a per-day health screening grid of temperature, mask, door and remark logs for users and
 * visitors, lets the operator edit or add log rows, and saves the edits. The window stays disabled
 * while CheckValidation checks the license on a background worker. When that check finishes,
 * ShowDetailed loads the selected date into a master grid, where each user row has a nested Logs
 * table, and into a flat visitor grid. Cell-change and add-row handlers record which users and
 * visitor rows were touched in two tracking tables. ApplyChanged then replays only those against
 * the database. Changing the date or closing the window saves first, because reloading recreates
 * the tracking tables and drops anything not yet saved.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using System.ComponentModel;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winTemperature.xaml
    /// </summary>
    public partial class winTemperature : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Master source for gridControl1: one row per user, whose "Logs" column holds that user's
        /// log rows for the loaded date as a nested DataTable.
        /// </summary>
        DataTable dataTable_overall = new DataTable();
        /// <summary>
        /// Source for gridControlVisitor: a flat copy of the day's log rows marked as visitor.
        /// </summary>
        DataTable dataTable_overall2 = new DataTable();
        /// <summary>
        /// User IDs whose logs were edited or added since the last load; ApplyChanged walks only
        /// these users.
        /// </summary>
        DataTable oEditableDataTable;
        /// <summary>
        /// Visitor log Ids edited since the last load, plus the "Y2K" entry that btnAdd_Click
        /// writes; an existing visitor row is saved only if its Id is listed here.
        /// </summary>
        DataTable oEditableDataVisitor;
        DataRow DR;
        DataRow DRVisitor;
        /// <summary>
        /// Master user row that Add Row appends to, set by mouse-up and selection changes.
        /// </summary>
        DataRowView drvCurrent;
        /// <summary>
        /// Date whose data is currently shown; the date picker handler compares against it to
        /// decide whether to save and reload.
        /// </summary>
        DateTime issue_date = DateTime.Now;
        TableViewHitInfo info = null;
        /// <summary>
        /// Handle of the master row resolved on the last mouse-up, expanded before a row is added.
        /// </summary>
        int masterRowHandle = 0;
        /// <summary>
        /// True only while the constructor runs, so the radio-button handlers ignore checks fired
        /// during initialization.
        /// </summary>
        bool bLoading = true;

        public winTemperature()
        {
            InitializeComponent();
            Ingress.Helpers.AppHelper.ApplyTheme(this);
            // Binds to the shared main window object, so XAML bindings see its properties.
            this.DataContext = MainWindow.objMainWindow;
            // Starts the async license check, which later loads the data and re-enables the
            // window.
            CheckValidation();
            // Stays disabled until the license check completion handler sets IsEnabled back to
            // true.
            this.IsEnabled = false;
            PopulateMultilingual();
            datIssue.DisplayDate(DateTime.Now);
            // Subscribed after the initial date is set, so setting it does not trigger a save and
            // reload.
            datIssue.DropDownClosed += datIssue_DropDownClosed;
            bLoading = false;
        }

        /// <summary>
        /// Runs the license lookup off the UI thread and applies the result on completion. An empty
        /// result or a nonzero code from the key check counts as invalid. An invalid license is
        /// still allowed when the ADMS username, password and domain URL are all set. Otherwise the
        /// user is warned, and the window closes if the dialog returns false. After that the Door
        /// column and Download button are shown only when all three ADMS settings are present, and
        /// the day's data is loaded.
        /// </summary>
        protected void CheckValidation()
        {
            string info = string.Empty;
            bool isValid = false;
            try
            {
                using (BackgroundWorker bgCheckLicense = new BackgroundWorker())
                {
                    // The Lite edition reads activation details from a local file; other editions
                    // ask the server and yield an empty string if the command does not return 0.
                    bgCheckLicense.DoWork += delegate (object s, DoWorkEventArgs e)
                    {
                        if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.eLite)
                        {
                            e.Result = GetHealthLicenseDetails();
                        }
                        else
                        {
                            string res = AppLib.core.Client.Client_GetHealthCheckActivationInfo();
                            if (MainWindow.SendCommandToServer_BlockClientUI(AppLib.core.cCommand.sCMD_GETHEALTHACTIVATIONINFO + res, res) == 0)
                            {
                                e.Result = AppLib.lib.clsFuncs.GetCmdContentByID(res);
                            }
                            else
                            {
                                e.Result = "";
                            }
                        }
                    };
                    bgCheckLicense.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e)
                    {
                        // Runs on the UI thread, so it may touch controls and call ShowDetailed
                        // directly.
                        info = e.Result.ToString();
                        if (!string.IsNullOrEmpty(info))
                        {
                            // The details split into five parts in fixed order: activation key,
                            // serial number, hardware ID, activation type and edition.
                            string[] tmp = AppLib.lib.clsFuncs.GetHealthCheckActivationDetails(info);
                            string activationKey = tmp[0].Trim();
                            string serialNo = tmp[1].Trim();
                            string hardwareID = tmp[2].Trim();
                            string atype = tmp[3].Trim();
                            string edition = tmp[4].Trim();

                            // A return of 0 is the only value treated as a valid activation.
                            int nValid = AppLib.lib.clsFuncs.HealthCheck_IsValidActivationKey(activationKey, serialNo, hardwareID, edition, atype);
                            if (nValid == 0)
                            {
                                isValid = true;
                            }
                        }

                        if (!isValid)
                        {
                            // The warning is shown only when at least one ADMS setting is empty;
                            // with all three set, an invalid license passes silently.
                            if (MainWindow.gAdmsUsername == string.Empty || MainWindow.gAdmsPassword == string.Empty || MainWindow.gAdmsDomainUrl == string.Empty)
                            {
                                string stemp = AppLib.lib.clsFuncs.PopulateMultilangual("This feature cannot be used without a valid license");
                                wInteractionBox ow = new wInteractionBox(stemp, "Ok", "Cancel");
                                if (ow.ShowDialog() == false)
                                {
                                    this.Close();
                                    return;
                                }
                            }
                        }

                        // The Door column and Download button need all three ADMS settings,
                        // regardless of the license outcome.
                        if (MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty && MainWindow.gAdmsDomainUrl != string.Empty)
                        {
                            grcDoor.Visible = true;
                            btnDownload.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            grcDoor.Visible = false;
                            btnDownload.Visibility = Visibility.Hidden;
                        }

                        ShowDetailed(DateTime.Now);
                        this.IsEnabled = true;
                    };
                    bgCheckLicense.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "CheckValidation", e.Message);
            }

        }

        /// <summary>
        /// Returns the trimmed text of override.txt under the common application data folder's
        /// Ingress directory. It returns an empty string when the file is absent or reading fails,
        /// and the caller then treats the license as invalid.
        /// </summary>
        protected string GetHealthLicenseDetails()
        {
            string ret = string.Empty;
            try
            {
                string filePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ingress\\override.txt";
                if (System.IO.File.Exists(filePath) == true)
                {
                    ret = System.IO.File.ReadAllText(filePath).Trim();
                }
            }
            catch (Exception e)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "GetHealthLicenseDetails", e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Sets the title, button captions, radio captions and column headers of both grids through
        /// the translation lookup.
        /// </summary>
        protected void PopulateMultilingual()
        {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Health Screening");
            tblDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Please hover the mouse on the Celcius to see the rectified body temperature");
            chkExpand.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Expand All");

            grcNo.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("No."));
            grcUserID.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("User ID"));
            grcName.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Name"));
            grcDept.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Department"));
            btnDownload.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Download");
            btnAdd.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Add Row");
            btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Close");

            grcNoVisitor.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("No."));
            grcTime.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Time"));
            grcTemperature.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Temperature"));
            grcMask.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Mask"));
            grcAttnPhoto.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Attendance Photo"));
            grcDoor.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Door Sensor"));
            grcRemark.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Remark"));
            rdbUser.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Users");
            rdbVisitor.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Visitors");
        }

        /// <summary>
        /// Rebuilds every data source for the given date. It first recreates both tracking tables,
        /// so any edit not yet passed to ApplyChanged is lost. Each user from HealthScreening_User
        /// gets a master row, and that user's entries from HealthScreening_Get are copied into the
        /// row's Logs table. A user with no entries gets an empty clone with the same columns, so
        /// the detail grid still has a schema to add rows to. Errors are logged and leave the grids
        /// on whatever they last showed.
        /// </summary>
        protected void ShowDetailed(DateTime dTime)
        {
            oEditableDataTable = new DataTable();
            oEditableDataTable.Columns.Add("UserID", typeof(string));

            oEditableDataVisitor = new DataTable();
            oEditableDataVisitor.Columns.Add("VisitorId", typeof(string));

            dataTable_overall = new DataTable();
            dataTable_overall.Columns.Add("UserId");
            dataTable_overall.Columns.Add("Name");
            dataTable_overall.Columns.Add("Department");
            dataTable_overall.Columns.Add("Visitor");
            dataTable_overall.Columns.Add("Logs", typeof(DataTable));
            dataTable_overall2 = new DataTable();

            try
            {
                // The flag passed to HealthScreening_Get is set only for an MDB database when the
                // PC culture's time separator is ".".
                bool blnNepal = false;
                if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MDB && AppLib.IngressLib.SystemSettings.CulturePC.DateTimeFormat.TimeSeparator == ".")
                    blnNepal = true;

                DataRow DR;
                using (DataTable dtUsers = AppLib.Data.Function.HealthScreening_User())
                {
                    using (DataTable dtAll = AppLib.Data.Function.HealthScreening_Get(dTime, blnNepal))
                    {
                        for (int i = 0; i < dtUsers.Rows.Count; i++)
                        {
                            DR = dataTable_overall.NewRow();
                            DR["UserId"] = dtUsers.Rows[i]["UserId"];
                            DR["Name"] = dtUsers.Rows[i]["Name"];
                            DR["Department"] = dtUsers.Rows[i]["Department"];
                            DR["Visitor"] = dtUsers.Rows[i]["Visitor"];

                            // The user ID is quoted into the filter expression, so a user ID
                            // containing a single quote breaks the filter and lands in the catch.
                            DataRow[] drLogs = dtAll.Select("UserId = '" + dtUsers.Rows[i]["UserId"].ToString() + "'");
                            using (DataTable dt = dtAll.Clone())
                            {
                                if (drLogs.Length > 0)
                                {
                                    DR["Logs"] = drLogs.CopyToDataTable();
                                }
                                else
                                {
                                    DR["Logs"] = dt;
                                }
                            }

                            dataTable_overall.Rows.Add(DR);
                        }
                        dataTable_overall2 = dtAll.Clone();
                        // Visitor rows are those whose visitor column is exactly "Yes"; they keep
                        // the full log schema through the clone.
                        var logsVisitor = dtAll.Select("visitor = 'Yes'");

                        foreach (var log in logsVisitor)
                        {
                            dataTable_overall2.ImportRow(log);
                        }
                    }
                }

                // Binding runs through the dispatcher, and issue_date is taken from the picker so
                // later date comparisons match what is shown.
                Dispatcher.Invoke(() =>
                {
                    gridControl1.ItemsSource = dataTable_overall;
                    gridControlVisitor.ItemsSource = dataTable_overall2;
                    issue_date = datIssue.DateTime;
                });

                string search = "userid";
                // Searches are restricted to the userid column; clearing the search string shows
                // all rows.
                gridControl1.View.SearchColumns = search;
                gridControl1.View.SearchString = null;
            }
            catch (Exception e)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "clsWindows", "ShowAttnLog", e.Message);
            }
        }

        /// <summary>
        /// Writes tracked edits back to the database for the date in issue_date, and does nothing
        /// when both tracking tables are empty. A log row whose Operation is "I" is new: it is
        /// inserted with an empty Id only if it has a temperature or mask, or a remark. Any other
        /// row is deleted when temperature, mask and remark are all empty. Otherwise it is saved by
        /// Id only if its temperature, mask, door or remark differs from the stored entry whose
        /// UserID matches its LogPersonId. Any exception stops the pass and is logged.
        /// </summary>
        protected void ApplyChanged()
        {
            try
            {
                if (oEditableDataTable.Rows.Count > 0 || oEditableDataVisitor.Rows.Count > 0)
                {
                    bool blnNepal = false;
                    if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MDB && AppLib.IngressLib.SystemSettings.CulturePC.DateTimeFormat.TimeSeparator == ".")
                        blnNepal = true;

                    // Fresh database state for the loaded date, used as the baseline for deciding
                    // whether an existing row changed.
                    using (DataTable dtAllPerson = AppLib.Data.Function.HealthScreening_Get(issue_date, blnNepal))
                    {
                        for (int i = 0; i < oEditableDataTable.Rows.Count; i++)
                        {
                            string strUserId = oEditableDataTable.Rows[i]["UserId"].ToString();
                            DataRow[] drLogRows = dataTable_overall.Select("UserId = '" + strUserId + "'");
                            if (drLogRows.Length > 0)
                            {
                                DataTable dt = drLogRows[0]["Logs"] as DataTable;

                                foreach (DataRow dr in dt.Rows)
                                {
                                    string strDate = AppLib.lib.clsFuncs.ProcessDateTimeFormat(dr["Date"].ToString(), true);

                                    if (dr["Operation"].ToString() == "I")
                                    {
                                        // Example: Temperature "36.5" with empty Mask and Remark
                                        // is inserted; all three empty are skipped; only a Remark
                                        // is enough to insert.
                                        if (!(string.IsNullOrEmpty(dr["Temperature"].ToString()) && string.IsNullOrEmpty(dr["Mask"].ToString())) || !string.IsNullOrEmpty(dr["Remark"].ToString()))
                                        {
                                            DateTime dtTime = AppLib.lib.clsCommon.ToDateTime(dr["Time"].ToString());
                                            // New rows send the user ID and the time reformatted
                                            // to 24-hour HH:mm, so "02:05 PM" is sent as "14:05".
                                            AppLib.Data.Function.HealthScreening_SaveRow("", strUserId, dtTime.ToString("HH:mm"), strDate, dr["Temperature"].ToString(), dr["Mask"].ToString(), dr["Remark"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Assumes a baseline entry exists; without one, drLog[0]
                                        // throws and the remaining rows in this pass are not
                                        // saved.
                                        DataRow[] drLog = dtAllPerson.Select("UserID = '" + dr["LogPersonId"].ToString() + "'");

                                        if (string.IsNullOrEmpty(dr["Temperature"].ToString()) && string.IsNullOrEmpty(dr["Mask"].ToString()) && string.IsNullOrEmpty(dr["Remark"].ToString()))
                                        {
                                            AppLib.Data.Function.HealthScreening_DeleteRow(dr["Id"].ToString());
                                        }
                                        else
                                        {
                                            // The double negations reduce to: save when
                                            // Temperature, Mask or Door differ from the baseline,
                                            // or when Remark differs.
                                            if (!(!(dr["Temperature"].ToString() != drLog[0]["Temperature"].ToString()) && !(dr["Mask"].ToString() != drLog[0]["Mask"].ToString()) && !(dr["Door"].ToString() != drLog[0]["Door"].ToString())) || dr["Remark"].ToString() != drLog[0]["Remark"].ToString())
                                            {
                                                // Updates pass the Id with empty user and time, so
                                                // only the date, temperature, mask and remark are
                                                // sent.
                                                AppLib.Data.Function.HealthScreening_SaveRow(dr["Id"].ToString(), "", "", strDate, dr["Temperature"].ToString(), dr["Mask"].ToString(), dr["Remark"].ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Every row in the visitor grid is scanned, not just tracked ones; new
                        // rows are found by Operation, edited rows by the tracking table.
                        DataTable dtTableData = gridControlVisitor.ItemsSource as DataTable;
                        for (int i = 0; i < dtTableData.Rows.Count; i++)
                        {
                            // Visitor dates go through the _Second variant of the date formatter,
                            // unlike user dates.
                            string strDate = AppLib.lib.clsFuncs.ProcessDateTimeFormat_Second(dtTableData.Rows[i]["Date"].ToString(), true);

                            if (dtTableData.Rows[i]["Operation"].ToString() == "I")
                            {
                                if (!(string.IsNullOrEmpty(dtTableData.Rows[i]["Temperature"].ToString()) && string.IsNullOrEmpty(dtTableData.Rows[i]["Mask"].ToString())) || !string.IsNullOrEmpty(dtTableData.Rows[i]["Remark"].ToString()))
                                {
                                    DateTime dtTime = AppLib.lib.clsCommon.ToDateTime(dtTableData.Rows[i]["Time"].ToString());
                                    // New visitor rows are inserted with empty Id and empty user
                                    // ID.
                                    AppLib.Data.Function.HealthScreening_SaveRow("", "", dtTime.ToString("HH:mm"), strDate, dtTableData.Rows[i]["Temperature"].ToString(), dtTableData.Rows[i]["Mask"].ToString(), dtTableData.Rows[i]["Remark"].ToString());
                                }
                            }
                            else
                            {
                                // Existing visitor rows are considered only if their Id was
                                // recorded by the visitor cell-change handler.
                                DataRow[] drLog = oEditableDataVisitor.Select("VisitorId = '" + dtTableData.Rows[i]["Id"].ToString() + "'");
                                if (drLog.Length > 0)
                                {
                                    DataRow[] drLog2 = dtAllPerson.Select("UserID = '" + dtTableData.Rows[i]["LogPersonId"].ToString() + "'");
                                    if (string.IsNullOrEmpty(dtTableData.Rows[i]["Temperature"].ToString()) && string.IsNullOrEmpty(dtTableData.Rows[i]["Mask"].ToString()) && string.IsNullOrEmpty(dtTableData.Rows[i]["Remark"].ToString()))
                                    {
                                        AppLib.Data.Function.HealthScreening_DeleteRow(dtTableData.Rows[i]["Id"].ToString());
                                    }
                                    else
                                    {
                                        if (!(!(dtTableData.Rows[i]["Temperature"].ToString() != drLog2[0]["Temperature"].ToString()) && !(dtTableData.Rows[i]["Mask"].ToString() != drLog2[0]["Mask"].ToString()) && !(dtTableData.Rows[i]["Door"].ToString() != drLog2[0]["Door"].ToString())) || dtTableData.Rows[i]["Remark"].ToString() != drLog2[0]["Remark"].ToString())
                                        {
                                            AppLib.Data.Function.HealthScreening_SaveRow(dtTableData.Rows[i]["Id"].ToString(), "", "", strDate, dtTableData.Rows[i]["Temperature"].ToString(), dtTableData.Rows[i]["Mask"].ToString(), dtTableData.Rows[i]["Remark"].ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "ApplyChange", e.ToString());
            }
        }

        /// <summary>
        /// Orders UserId with an alphanumeric comparison rather than plain string order; other
        /// columns keep the default sort.
        /// </summary>
        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "UserId")
            {
                e.Handled = true;
                e.Result = TreeViewHelpers.ControlInvoker.CompareAlphanumeric(e.Value1.ToString(), e.Value2.ToString());
            }
        }

        /// <summary>
        /// The "No." column shows a running number from the row handle, so handle 0 displays as
        /// "1".
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No.")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Appends a blank log row stamped with the picker's date as yyyy-MM-dd and the current
        /// time, as "14:05" in 24-hour mode or "02:05 PM" otherwise. Nothing happens until a master
        /// row has been selected. In user mode the row goes into the selected user's Logs table,
        /// and the user is tracked so ApplyChanged visits them. In visitor mode the row goes into
        /// the visitor table.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (drvCurrent != null)
                {
                    if (rdbUser.IsChecked == true)
                    {
                        // Expands the target master row first so the added detail row is visible.
                        gridControl1.ExpandMasterRow(masterRowHandle, null);
                        DataTable dtLogs = drvCurrent["Logs"] as DataTable;
                        if (dtLogs != null)
                        {
                            string time;
                            if (AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
                                time = DateTime.Now.ToString("HH:mm");
                            else
                                time = DateTime.Now.ToString("hh:mm tt");
                            // Values are positional, so they must follow the column order of the
                            // table HealthScreening_Get returns.
                            dtLogs.Rows.Add(0, 0, drvCurrent["UserId"], datIssue.DateTime.ToString("yyyy-MM-dd"), time, "", "", false, "", "", "");

                            // Tracks the user once; a repeat Add Row for the same user adds no
                            // duplicate entry.
                            DataRow[] drFoundRows = oEditableDataTable.Select("UserID = " + drvCurrent["UserId"]?.ToString() + "");
                            if (drFoundRows.Length == 0)
                            {
                                DR = oEditableDataTable.NewRow();
                                DR[0] = drvCurrent["UserId"].ToString();
                                oEditableDataTable.Rows.Add(DR);
                            }
                        }
                    }
                    else
                    {
                        DataTable dt = gridControlVisitor.ItemsSource as DataTable;
                        string time;
                        if (AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
                            time = DateTime.Now.ToString("HH:mm");
                        else
                            time = DateTime.Now.ToString("hh:mm tt");
                        dt.Rows.Add(0, 0, 0, datIssue.DateTime.ToString("yyyy-MM-dd"), time, "", "", false, "", "", "");
                        // Reassigning the same table gives the visitor grid its source again after
                        // the row is added.
                        gridControlVisitor.ItemsSource = dt;

                        // Adds the "Y2K" entry only when the tracking table holds no other Id,
                        // which makes it non-empty so ApplyChanged's guard lets the visitor rows
                        // be saved.
                        DataRow[] drFoundRows = oEditableDataVisitor.Select("VisitorId != 'Y2K'");
                        if (drFoundRows.Length == 0)
                        {
                            DRVisitor = oEditableDataVisitor.NewRow();
                            DRVisitor[0] = "Y2K";
                            oEditableDataVisitor.Rows.Add(DRVisitor);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "btnAdd_Click", ex.ToString());
            }
        }

        /// <summary>
        /// On a real date change, saves edits for the old date before issue_date moves, then
        /// reloads; reversing the order would save the old edits under the new date.
        /// </summary>
        private void datIssue_DropDownClosed(object sender, RoutedEventArgs e)
        {
            try
            {
                if (issue_date != datIssue.DateTime)
                {
                    ApplyChanged();
                    issue_date = datIssue.DateTime;
                    ShowDetailed(datIssue.DateTime);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves which master user row Add Row should use. A non-negative handle from the
        /// focused view's master means a detail row was clicked, so its owning user row is taken.
        /// Otherwise the focused top-level row is used, with its handle read from the mouse
        /// position. Failures are ignored and leave the previous selection.
        /// </summary>
        private void gridControl1_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                masterRowHandle = (gridControl1.View.MasterRootRowsContainer.FocusedView as TableView).Grid.GetMasterRowHandle();
                if (masterRowHandle >= 0)
                {
                    drvCurrent = gridControl1.GetRow(masterRowHandle) as DataRowView;
                }
                else
                {
                    drvCurrent = gridControl1.GetFocusedRow() as DataRowView;
                    masterRowHandle = gridControl1.View.GetRowHandleByMouseEventArgs(e);
                }
            }
            catch
            {
            }
        }

        private void gridControl1_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Stores hit information for the right-clicked element; nothing else in this class
                // reads it.
                info = (gridControl1.View as TableView).CalcHitInfo(e.OriginalSource as DependencyObject);
            }
            catch
            {
            }
        }

        private void gridControl1_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Keeps the Add Row target in step with keyboard and programmatic selection
                // changes, not just mouse clicks.
                drvCurrent = gridControl1.GetFocusedRow() as DataRowView;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records the owner of an edited detail cell so ApplyChanged saves that user's logs, then
        /// commits the edit to the underlying DataRow.
        /// </summary>
        private void tableview_details_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                // The owning user comes from the edited log row itself.
                string strUserId = (e.Row as DataRowView)["UserId"].ToString();
                DataRow[] FindRows = oEditableDataTable.Select("UserID = '" + strUserId + "'");

                if (FindRows.Length == 0)
                {
                    DR = oEditableDataTable.NewRow();
                    DR[0] = strUserId;
                    oEditableDataTable.Rows.Add(DR);
                }

                // Committing pushes the value into the Logs table, which is the table ApplyChanged
                // reads.
                tableview_details.CommitEditing();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "tableview_details_CellValueChanged", ex.ToString());
            }
        }

        /// <summary>
        /// Passes key presses in the time editor to the shared time-input helper, but only in
        /// 24-hour mode.
        /// </summary>
        private void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (AppLib.IngressLib.SystemSettings.TimeFormat != AppLib.DateTimeFormat_TimeFormat.Hour24)
                return;
            TreeViewHelpers.ControlInvoker.HandleTimeInputKey(e.Key.ToString(), sender);
        }

        /// <summary>
        /// Saves before closing; if the save fails, its error is logged inside ApplyChanged and the
        /// window still closes.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ApplyChanged();
                this.Close();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "btnClose_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Hides and disables the window's minimize button; the button is looked up by its template
        /// part name, and a failed lookup is ignored.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = (Button)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName(this, DevExpress.Xpf.Core.DXWindow.ButtonParts.PART_Minimize.ToString());
                btn.IsEnabled = false;
                btn.Opacity = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expands every non-group row with a wait cursor; the cursor is reset after the loop even
        /// if an error was logged.
        /// </summary>
        private void chkExpand_Checked(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            try
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        gridControl1.ExpandMasterRow(i, null);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "ChkExpand_Checked", ex.ToString());
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Collapses all non-group rows inside a BeginDataUpdate/EndDataUpdate pair so the grid
        /// refreshes once. If an exception fires, EndDataUpdate is skipped.
        /// </summary>
        private void chkExpand_Unchecked(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            try
            {
                gridControl1.BeginDataUpdate();
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        gridControl1.CollapseMasterRow(i, null);
                    }
                }
                gridControl1.EndDataUpdate();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "ChkExpand_Unchecked", ex.ToString());
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Disables the action buttons while the modal download dialog is open, and re-enables them
        /// after it closes or fails. A true dialog result reloads the current date, which also
        /// resets the tracking tables.
        /// </summary>
        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnDownload.IsEnabled = false;
                btnAdd.IsEnabled = false;
                btnClose.IsEnabled = false;
                winDownloadHep win = new winDownloadHep();
                if (win.ShowDialog() == true)
                {
                    ShowDetailed(datIssue.DateTime);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "btnDownload_Click", ex.ToString());
            }
            btnDownload.IsEnabled = true;
            btnAdd.IsEnabled = true;
            btnClose.IsEnabled = true;
        }

        /// <summary>
        /// Shows the user grid and hides the visitor grid; ignored during construction.
        /// </summary>
        private void rdbUser_Checked(object sender, RoutedEventArgs e)
        {
            if (bLoading == true) return;
            gridControl1.Visibility = Visibility.Visible;
            gridControlVisitor.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the visitor grid and hides the user grid; ignored during construction.
        /// </summary>
        private void rdbVisitor_Checked(object sender, RoutedEventArgs e)
        {
            if (bLoading == true) return;
            gridControl1.Visibility = Visibility.Collapsed;
            gridControlVisitor.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Records the edited visitor row's Id once, so ApplyChanged saves that row.
        /// </summary>
        private void gridControlVisitor_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                string strUserId = gridControlVisitor.GetCellValue(e.RowHandle, "Id").ToString();
                DataRow[] FindRows = oEditableDataVisitor.Select("VisitorId = '" + strUserId + "'");

                if (FindRows.Length == 0)
                {
                    DRVisitor = oEditableDataVisitor.NewRow();
                    DRVisitor[0] = strUserId;
                    oEditableDataVisitor.Rows.Add(DRVisitor);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTemperature", "gridControlVisitor_CellValueChanged", ex.ToString());
            }
        }
    }
}
