/*
 * Runs a WPF panel that searches attendance audit logs and shows them in a DevExpress grid. The
 * filters cover a date and time range, users, devices, work code, check type and verify type.
 * ShowPanel refreshes labels and filter defaults, applies privileges and reads the newest log
 * timestamp through Function_ExecuteData. It then either loads today's records once
 * (Function_SearchAudit) or reruns the current filtered search (Function_Search). Each search
 * builds query fragment strings from the filters, fetches rows and matching photo markers on a
 * BackgroundWorker, and binds the result to gridControl1 in the completion handler on the UI
 * thread. The result is kept in dtDataAudit so the false-log checkbox can re-filter it without a
 * new query, and photo columns are shown or hidden from the marker values of the visible rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Markup;

using DevExpress.Xpf;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlDataAuditList.xaml
    /// </summary>
    public partial class pnlDataAuditList : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Language code and time format cached from the last ShowPanel. They start empty, so the
        /// first call always applies labels and time format; later calls redo that work only when
        /// the system setting has changed.
        /// </summary>
        string sLanguageCode;
        string sTimeFormat;

        /// <summary>
        /// Lookup lists used as combo item sources for the verify_type, verify_code and check_type
        /// grid columns in Function_SearchAudit's completion handler. Function_InitItem rebuilds
        /// them on every ShowPanel.
        /// </summary>
        List<AppLib.model.VerifyTypeCollection> ivVerifyTypeList;
        List<AppLib.model.VerifyTypeCollection> ivAccessVerifyTypeList;
        List<AppLib.model.VerifyTypeCollection> ivCheckTypeList;

        /// <summary>
        /// dtUserList holds the users picked in the user popup and feeds the user filter.
        /// dtDoorList only receives a schema here. dtDataAudit is the unfiltered table behind the
        /// grid, which the false-log checkbox re-filters.
        /// </summary>
        DataTable dtUserList;
        DataTable dtDoorList;
        DataTable dtDataAudit;

        /// <summary>
        /// True means no user or device restriction, and the user and device filter strings then
        /// become empty. bIsReadyToLoad stays true until the first today-only load completes; after
        /// that, ShowPanel runs the filtered search instead.
        /// </summary>
        Boolean chkAllUserIsChecked;
        Boolean chkAllDoorIsChecked;
        Boolean bIsReadyToLoad;

        /// <summary>
        /// Purge and export dialogs, created anew on each button click.
        /// </summary>
        winPurgeAtt swdpwin;
        winExportAtt wewin;

        int iNoOfDataInDB;
        Boolean isDoubleClicked;
        /// <summary>
        /// gAnotherDoor holds the selected device names and gAnotherDoorSerialNo their
        /// comma-separated serial numbers from the device popup. The serials drive
        /// Function_GetString_SelectedDoor.
        /// </summary>
        string gAnotherDoor;
        string gAnotherDoorSerialNo;
        /// <summary>
        /// oldTimeStamp is row 0's log timestamp from Function_ExecuteData, converted to the
        /// Persian or Minguo calendar when that calendar is set. TimeStampMsg is the text appended
        /// to not-found messages. gAnotherTimeStamp keeps the same timestamp unconverted, for use
        /// as a search bound.
        /// </summary>
        string oldTimeStamp;
        string TimeStampMsg;
        string gAnotherTimeStamp;
        /// <summary>
        /// Audit row count taken before the purge dialog opens; it is compared afterwards to decide
        /// whether the grid needs refreshing.
        /// </summary>
        int iBeforeDeleteNoOfData;

        /// <summary>
        /// Sets field defaults before InitializeComponent and disables the outer scroll viewer's
        /// scroll bars. It also gives the user and device tables their column schemas; dtUserList
        /// is later handed to the user popup as the current selection.
        /// </summary>
        public pnlDataAuditList()
        {
            this.sLanguageCode = string.Empty;
            this.sTimeFormat = string.Empty;
            dtUserList = new DataTable();
            dtDoorList = new DataTable();
            dtDataAudit = new DataTable();
            chkAllUserIsChecked = true;
            chkAllDoorIsChecked = true;
            bIsReadyToLoad = true;
            iNoOfDataInDB = -1;
            this.isDoubleClicked = false;
            this.gAnotherDoor = "";
            this.gAnotherDoorSerialNo = "";
            this.oldTimeStamp = "";
            this.TimeStampMsg = "";
            this.gAnotherTimeStamp = "";
            this.iBeforeDeleteNoOfData = 0;
            InitializeComponent();
            scrollViewer.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            scrollViewer.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;

            dtUserList.Columns.Clear();
            dtUserList.Columns.Add("user_id");
            dtUserList.Columns.Add("user_name");
            dtUserList.Columns.Add("user_surname");

            dtDoorList.Columns.Clear();
            dtDoorList.Columns.Add("device_id");
            dtDoorList.Columns.Add("device_name");
            dtDoorList.Columns.Add("device_serialno");
        }


        /// <summary>
        /// Entry point each time the panel is shown, and the order of steps matters. Labels and
        /// time format come first, then Function_InitItem resets the filter controls.
        /// Function_ExecuteData runs before any search so that TimeStampMsg holds the latest log
        /// timestamp for not-found messages; its returned table is not used here. Exceptions are
        /// logged rather than rethrown.
        /// </summary>
        public void ShowPanel()
        {
            try
            {
                if (sLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    Function_AssignMultilingual();
                    sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                if (sTimeFormat != AppLib.IngressLib.SystemSettings.TimeFormat.ToString())
                {
                    AppLib.lib.clsCommon.SetTimeFormat(txtStartTime, txtEndTime);
                    sTimeFormat = AppLib.IngressLib.SystemSettings.TimeFormat.ToString();
                }

                Function_InitItem();

                //Privilege
                btnPurge.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.PurgeAuditData;
                // Buttons follow the current user's attendance privileges. Search, recent log and
                // the user and device pickers all share the SearchAuditData right.
                btnSearch.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.SearchAuditData;
                btnRecentLog.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.SearchAuditData;
                btnExport.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ExportAuditData;
                btnUser.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.SearchAuditData;
                btnDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.SearchAuditData;
                // Turns the false-log checkbox on, which makes Function_FilterFalseLog return the
                // full view, invalid rows included.
                chkIsFalseLog.IsChecked = true;
                Function_ExecuteData();
                // The first show loads only today's records. Once that load completes,
                // bIsReadyToLoad is false and later shows rerun the search with the current filter
                // settings.
                if (bIsReadyToLoad)
                    Function_SearchAudit();
                else
                    Function_Search();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlDataAuditList", "ShowPanel", ex.ToString());
            }
        }

        #region Function

        /// <summary>
        /// Append multilingual text for this panel
        /// Fcuntion_InitItem is called after this function
        /// </summary>
        void Function_AssignMultilingual()
        {
            // The user and device text boxes are relabelled only while no specific selection
            // exists, so a chosen list of names is not overwritten by the "all" label.
            if (chkAllUserIsChecked)
                txtUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("all_users");

            if (chkAllDoorIsChecked)
                txtDoor.Text = AppLib.lib.clsFuncs.PopulateMultilangual("all_devices");

            // The group header shows the CTRL+E shortcut next to the translated filter label.
            grpFilter.Header = AppLib.lib.clsFuncs.PopulateMultilangual("filter") + " (CTRL+E)";

            tblFrom.Text = AppLib.lib.clsFuncs.PopulateMultilangual("from");
            tblTo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("to");
            tblUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("user");
            tblDoor.Text = AppLib.lib.clsFuncs.PopulateMultilangual("device");
            tblCheckType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("check_type");
            tblVerifyType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("verify_type");
            tblWorkCode.Text = AppLib.lib.clsFuncs.PopulateMultilangual("workcode");

            btnExport.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btn_export");
            btnSearch.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btn_search");
            btnPurge.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btn_purge");
            btnRecentLog.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btn_recentlog");

            tblIsFalseLog.Text = AppLib.lib.clsFuncs.PopulateMultilangual("txt_IsFalseLog");
            grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual("no");
            grcName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("user");
            grcDesc.Header = AppLib.lib.clsFuncs.PopulateMultilangual("device");
            grcCheckType.Header = AppLib.lib.clsFuncs.PopulateMultilangual("check_type");
            grcVerifyCode.Header = AppLib.lib.clsFuncs.PopulateMultilangual("verify_type");
            grcWorkCode.Header = AppLib.lib.clsFuncs.PopulateMultilangual("workcode");
            grcClocking.Header = AppLib.lib.clsFuncs.PopulateMultilangual("clocking");
            grcUserID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("txt_user_id");
            grcEmployeeID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("employee_id");
            grcDate.Header = AppLib.lib.clsFuncs.PopulateMultilangual("date");
            grcIO.Header = AppLib.lib.clsFuncs.PopulateMultilangual("in_out");
            // The photo, attendance-photo and validity columns carry no header text.
            grcAttnPhoto.Header = "";
            grcPhoto.Header = "";
            grcPhoto1.Header = "";
            grcIsValid.Header = "";

            chkShowAttnPhoto.Content = AppLib.lib.clsFuncs.PopulateMultilangual("attn_photo");
        }

        /// <summary>
        /// Resets the filter controls to defaults on every ShowPanel: the start date becomes today
        /// and the end date tomorrow, and the work code, check type and verify type combos are
        /// refilled. It also reloads the lookup lists for the grid combo columns and resets column
        /// visibility. Errors are logged and swallowed, so any steps after the failing one are
        /// skipped.
        /// </summary>
        void Function_InitItem()
        {
            try
            {
                datStart.DisplayDate_Today();
                datEnd.DisplayDate(DateTime.Now.AddDays(1));
                AppLib.lib.clsCommon.SetTimeFormat(txtStartTime, txtEndTime);

                cboWorkCode.GetWorkcode();
                cboWorkCode.SetHeaderChecked(true);

                cboCheckType.GetCheckType();
                cboCheckType.SetHeaderChecked(true);
                // ivVerifyTypeList comes from List_GetCheckType and later serves the verify_type
                // column. ivAccessVerifyTypeList comes from List_GetVerifyType and serves
                // verify_code.
                ivVerifyTypeList = AppLib.Data.Function.List_GetCheckType();

                cboVerifyType.GetVerifyType();
                cboVerifyType.SetHeaderChecked(true);
                ivAccessVerifyTypeList = AppLib.Data.Function.List_GetVerifyType();

                // Maps check-type codes to display names taken from MainWindow. Code 0 shows
                // blank, and codes 1 to 6 use the In, Break, Resume, Out, OT and Done names; for
                // example, a row with check_type 4 shows gContentOutName.
                ivCheckTypeList = new List<AppLib.model.VerifyTypeCollection>();
                ivCheckTypeList.Add(new AppLib.model.VerifyTypeCollection() { iVerify = 0, sVerify = "" });
                ivCheckTypeList.Add(new AppLib.model.VerifyTypeCollection() { iVerify = 1, sVerify = MainWindow.gContentInName });
                ivCheckTypeList.Add(new AppLib.model.VerifyTypeCollection() { iVerify = 2, sVerify = MainWindow.gContentBreakName });
                ivCheckTypeList.Add(new AppLib.model.VerifyTypeCollection() { iVerify = 3, sVerify = MainWindow.gContentResumeName });
                ivCheckTypeList.Add(new AppLib.model.VerifyTypeCollection() { iVerify = 4, sVerify = MainWindow.gContentOutName });
                ivCheckTypeList.Add(new AppLib.model.VerifyTypeCollection() { iVerify = 5, sVerify = MainWindow.gContentOTName });
                ivCheckTypeList.Add(new AppLib.model.VerifyTypeCollection() { iVerify = 6, sVerify = MainWindow.gContentDoneName });

                // Every column is hidden first and then shown again in the sequence below.
                grcNo.Visible = false;
                grcDesc.Visible = false;
                grcUserID.Visible = false;
                grcEmployeeID.Visible = false;
                grcName.Visible = false;
                grcClocking.Visible = false;
                grcCheckType.Visible = false;
                grcVerifyCode.Visible = false;
                grcWorkCode.Visible = false;
                grcDate.Visible = false;
                grcIO.Visible = false;

                grcIO.Visible = true;
                grcDate.Visible = true;
                grcWorkCode.Visible = true;
                grcVerifyCode.Visible = true;
                grcCheckType.Visible = true;
                grcClocking.Visible = true;
                grcName.Visible = true;
                // At most one of the employee-id and user-id columns is shown, chosen by
                // SystemUserIDMode. If the mode is neither of the two, both stay hidden.
                grcEmployeeID.Visible = AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.EmployeeID ? true : false;
                grcUserID.Visible = AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.UserID ? true : false;
                grcDesc.Visible = true;
                grcNo.Visible = true;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList", "Function_InitItem", ex.ToString());
            }

        }

        /// <summary>
        /// Loads today's audit rows, 00:00 to 23:59, with no filters on a background thread and
        /// binds them to the grid. Its completion clears bIsReadyToLoad, so ShowPanel calls it only
        /// until that first load completes. An empty result offers to open the download window, and
        /// Function_Search runs if that window reports it processed logs.
        /// </summary>
        void Function_SearchAudit()
        {
            // Users without the search privilege get a message, and nothing is queried.
            if (!AppLib.IngressLib.UserPrivilege.Attendance.SearchAuditData)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("txt_search_privilege_deny"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            DateTime dTimeStart;
            DateTime dTimeEnd;
            dTimeStart = DateTime.Now;
            dTimeEnd = DateTime.Now;
            try
            {
                // Bounds are formatted to minutes, so the end becomes today at 23:59.
                dTimeStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                dTimeEnd = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                DataTable dtAudit = new DataTable();
                System.ComponentModel.BackgroundWorker workerThread = new System.ComponentModel.BackgroundWorker();
                workerThread.DoWork += (s, args) =>
                {
                    // Empty strings fill the positions where Function_Search passes its user,
                    // device, work code, check type, verify type and timestamp fragments, so no
                    // filter is applied.
                    using (dtAudit = AppLib.Data.Function.AuditData_GetPanelMerged(dTimeStart.ToString("yyyy-MM-dd HH:mm"), dTimeEnd.ToString("yyyy-MM-dd HH:mm"), "", "", "", "", "", ""))
                    {
                        // Light rows for the same period link audit records to attendance photos.
                        // When there are none, every MarkerID is set empty without searching.
                        using (DataTable dtLightImage = AppLib.Data.Function.AuditData_GetLight(chkAllUserIsChecked, dTimeStart.ToString("yyyy-MM-dd HH:mm"), dTimeEnd.ToString("yyyy-MM-dd HH:mm"), ""))
                        {
                            Boolean bHaveImage = dtLightImage.Rows.Count > 0 ? true : false;

                            if (dtAudit != null)
                            {
                                for (int i = 0; i < dtAudit.Rows.Count; i++)
                                {
                                    // Verify times are shown with a colon separator, so 08.30
                                    // becomes 08:30.
                                    dtAudit.Rows[i]["verify"] = dtAudit.Rows[i]["verify"].ToString().Replace('.', ':');
                                    if (bHaveImage)
                                    {
                                        // A light row matches on log id, log date and dTimeStamp
                                        // together. The first match supplies MarkerID, which the
                                        // photo columns later use to load images.
                                        DataRow[] dr = dtLightImage.Select("nLogID = " + dtAudit.Rows[i]["nLogID"] + " AND nLogDate = '" + dtAudit.Rows[i]["nLogDate"] + "' AND dTimeStamp = '" + dtAudit.Rows[i]["dTimeStamp"] + "'");
                                        dtAudit.Rows[i]["MarkerID"] = dr.Length > 0 ? dr[0]["MarkerID"] : "";
                                    }
                                    else
                                    {
                                        dtAudit.Rows[i]["MarkerID"] = "";
                                    }
                                    // For Persian or Minguo calendars, the timestamp and
                                    // created-date strings are rewritten in that calendar for
                                    // display. The unconverted dTimeStamp remains the value the
                                    // timestamp column sorts by.
                                    if (AppLib.IngressLib.SystemSettings.Calendar == AppLib.CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == AppLib.CalendarType.Minguo)
                                    {
                                        dtAudit.Rows[i]["timestamp"] = AppLib.Data.Function.ToDateTimeFormatByCalendarType(dtAudit.Rows[i]["timestamp"].ToString());
                                        dtAudit.Rows[i]["createddate"] = AppLib.Data.Function.ToDateFormatByCalendarType(dtAudit.Rows[i]["createddate"].ToString());
                                    }
                                }
                            }
                        }
                    }
                };
                workerThread.RunWorkerCompleted += (s, args) =>
                {
                    if (dtAudit != null)
                    {
                        // The completion handler runs on the UI thread, so binding the grid and
                        // setting the combo sources happen here. dtDataAudit receives the same
                        // table for the false-log filter.
                        gridControl1.ItemsSource = dtDataAudit = dtAudit;
                    }
                    ((ComboBoxEditSettings)(gridControl1.Columns["verify_type"].EditSettings)).ItemsSource = ivVerifyTypeList;
                    ((ComboBoxEditSettings)(gridControl1.Columns["verify_code"].EditSettings)).ItemsSource = ivAccessVerifyTypeList;
                    ((ComboBoxEditSettings)(gridControl1.Columns["check_type"].EditSettings)).ItemsSource = ivCheckTypeList;
                    // From this point on, ShowPanel calls Function_Search instead of this method.
                    bIsReadyToLoad = false;
                    if ((dtAudit.Rows.Count < 1))
                    {
                        // TimeStampMsg, set by Function_ExecuteData, tells the user the timestamp
                        // of the newest stored log.
                        if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("txt_data_notfound") + "\n" + AppLib.lib.clsFuncs.PopulateMultilangual("txt_download_attendance_log") + "\n\n" + TimeStampMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                        {
                            winDownloadAtt winDownloadAtt = new winDownloadAtt();
                            winDownloadAtt.ShowDialog();
                            if (winDownloadAtt.isAfterProcess)
                            {
                                // A completed download reruns the filtered search over the range
                                // currently set in the date and time controls.
                                Function_Search();
                            }
                        }
                    }
                    // Photo controls are refreshed after binding because they read the grid's
                    // visible rows.
                    ShowAttnPhotoControl();
                };
                // RunWorkerAsync returns at once, so ShowPanel continues while the query runs; the
                // handlers above finish the work.
                workerThread.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList", "Function_SearchAudit", ex.ToString());
            }
        }

        /// <summary>
        /// Runs the filtered search from the panel's controls. Validation happens on the UI thread.
        /// The count, query and photo matching run on a BackgroundWorker that reports steps 1 to 5
        /// on barProgress. The completion handler binds the grid and reports empty or capped
        /// results.
        /// </summary>
        void Function_Search()
        {
            string sDateStart = string.Empty;
            string sDateEnd = string.Empty;

            string sRemark = string.Empty;
            string sCheckType = string.Empty;
            string sVerifyType = string.Empty;
            string sUser = string.Empty;
            string sDoor = string.Empty;
            string sDateFrom = string.Empty;
            string sDateTo = string.Empty;

            string sStart = string.Empty;
            string sEnd = string.Empty;
            try
            {
                sDateStart = datStart.DateTime.ToString();
                // Ranges over 30 days are refused with a message and no query is run; for example,
                // 1 March to 2 April is 32 days.
                if ((datEnd.DateTime - datStart.DateTime).TotalDays > 30)
                {
                    sDateEnd = datStart.DateTime.AddMonths(1).ToString();
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("data_audit_search_30_days_only"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                else
                {
                    sDateEnd = datEnd.DateTime.ToString();
                }

                // The time editor values hold the start and end times of day, which are combined
                // with the dates below.
                sStart = txtStartTime.EditValue.ToString();
                sEnd = txtEndTime.EditValue.ToString();

                if (sDateStart == string.Empty || sDateEnd == string.Empty)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("error_date"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // An end date earlier than the start date is rejected.
                if (AppLib.lib.clsCommon.ToDateTime(datEnd.DateTime.ToString()) < AppLib.lib.clsCommon.ToDateTime(datStart.DateTime.ToString()))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("date_error_end_past_start"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                Cursor = Cursors.Wait;
                
                UpdateProgressBar updatePbDelegate = null;

                // Five progress steps: filters built, rows fetched, rows processed, completion
                // started, grid bound.
                barProgress.Maximum = 5d;
                barProgress.Visibility = System.Windows.Visibility.Visible;
                
                // sDateFrom joins the start date with the start time in the form
                // ProcessDateTimeFormat returns.
                sDateFrom = AppLib.lib.clsCommon.ToDate(sDateStart) + " " + AppLib.lib.clsFuncs.ProcessDateTimeFormat(sStart, true);
                // sDateTo is pushed one minute past the chosen end time so records inside that
                // last minute are included; for example, an end of 17:30 queries up to 17:31.
                sDateTo = AppLib.lib.clsCommon.ToDateFormat_24Hour(AppLib.lib.clsCommon.ToDateTime(AppLib.lib.clsCommon.ToDate(sDateEnd) + " " + AppLib.lib.clsFuncs.ProcessDateTimeFormat(sEnd, true)).AddMinutes(1).ToString());
                // A combo whose ReturnValue equals the translated "all" text adds no fragment.
                // Otherwise its comma-separated selection is passed through seperateString, so 1,3
                // becomes 1,3) AND.
                sRemark = cboWorkCode.ReturnValue != AppLib.lib.clsFuncs.PopulateMultilangual("txt_all") ? seperateString(cboWorkCode.ReturnValue, sRemark) : sRemark;
                sCheckType = cboCheckType.ReturnValue != AppLib.lib.clsFuncs.PopulateMultilangual("txt_all") ? seperateString(cboCheckType.ReturnValue, sCheckType) : sCheckType;
                sVerifyType = cboVerifyType.ReturnValue != AppLib.lib.clsFuncs.PopulateMultilangual("txt_all") ? seperateString(cboVerifyType.ReturnValue, sVerifyType) : sVerifyType;
                // The device and user fragments are empty when all devices or all users are
                // selected.
                sDoor = Function_GetString_SelectedDoor();
                sUser = !chkAllUserIsChecked ? Function_GetString_SelectedUser() : string.Empty;

                updateProgressBar(updatePbDelegate, 1);
                DataTable dtLog = null;
                // Forces a garbage collection before the next result set is loaded.
                GC.Collect();

                Boolean isLimit = false;
                using (BackgroundWorker workerUpdateProgress = new System.ComponentModel.BackgroundWorker())
                {
                    workerUpdateProgress.DoWork += (s, args) =>
                    {
                        string sTimestamp = string.Empty;
                        // The row count is checked only when the start and end date strings
                        // differ. If the count exceeds gDataAuditList_DisplayCount, SQLGetRow
                        // supplies a timestamp that becomes the query's last argument, and isLimit
                        // later triggers the txt_sorry_only notice.
                        if (sDateStart != sDateEnd)
                        {
                            int iDataCount = AppLib.Data.Function.AuditData_Count(sDateFrom, sDateTo, sUser);
                            isLimit = iDataCount > MainWindow.gDataAuditList_DisplayCount ? true : false;
                            if (isLimit)
                            {
                                sTimestamp = AppLib.lib.clsFuncs.SQLGetRow(MainWindow.gDataAuditList_DisplayCount);
                            }
                        }

                        using (dtLog = AppLib.Data.Function.AuditData_GetPanelMerged(sDateFrom, sDateTo, sUser, sDoor, sRemark, sCheckType, sVerifyType, sTimestamp))
                        {
                            // updateProgressBar hands the value to the UI thread through
                            // Dispatcher.Invoke, which is why it is called from this worker.
                            updateProgressBar(updatePbDelegate, 2);

                            using (DataTable dtLightImage = AppLib.Data.Function.AuditData_GetLight(chkAllUserIsChecked, sDateFrom, sDateTo, sUser))
                            {
                                Boolean bHaveImage = dtLightImage.Rows.Count > 0 ? true : false;

                                if (dtLog != null)
                                {
                                    for (int i = 0; i < dtLog.Rows.Count; i++)
                                    {
                                        // Same per-row processing as in Function_SearchAudit:
                                        // colon separator, MarkerID lookup and calendar
                                        // conversion.
                                        dtLog.Rows[i]["verify"] = dtLog.Rows[i]["verify"].ToString().Replace('.', ':');
                                        if (bHaveImage)
                                        {
                                            DataRow[] dr = dtLightImage.Select("nLogID = " + dtLog.Rows[i]["nLogID"] + " AND nLogDate = '" + dtLog.Rows[i]["nLogDate"] + "' AND dTimeStamp = '" + dtLog.Rows[i]["dTimeStamp"] + "'");
                                            dtLog.Rows[i]["MarkerID"] = dr.Length > 0 ? dr[0]["MarkerID"] : "";
                                        }
                                        else
                                        {
                                            dtLog.Rows[i]["MarkerID"] = "";
                                        }
                                        if (AppLib.IngressLib.SystemSettings.Calendar == AppLib.CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == AppLib.CalendarType.Minguo)
                                        {
                                            dtLog.Rows[i]["timestamp"] = AppLib.Data.Function.ToDateTimeFormatByCalendarType(dtLog.Rows[i]["timestamp"].ToString());
                                            dtLog.Rows[i]["createddate"] = AppLib.Data.Function.ToDateFormatByCalendarType(dtLog.Rows[i]["createddate"].ToString());
                                        }
                                    }
                                }
                            }
                            updateProgressBar(updatePbDelegate, 3);
                        }
                    };

                    workerUpdateProgress.RunWorkerCompleted += (s, args) =>
                    {
                        updateProgressBar(updatePbDelegate, 4);
                        if (dtLog != null)
                        {
                            // The grid source and dtDataAudit are both cleared and then set to the
                            // new table.
                            gridControl1.ItemsSource = null;
                            dtDataAudit = null;
                            gridControl1.ItemsSource = dtDataAudit = dtLog;
                        }
                        // Photo controls depend on the newly bound rows, so they are refreshed
                        // after binding.
                        ShowAttnPhotoControl();
                        updateProgressBar(updatePbDelegate, 5);
                        // This handler runs on the UI thread, so the pause keeps the full bar on
                        // screen for half a second before it is hidden.
                        System.Threading.Thread.Sleep(500);
                        barProgress.Visibility = System.Windows.Visibility.Hidden;
                        Cursor = Cursors.Arrow;

                        // An empty result shows the not-found message with the newest-log note.
                        // Otherwise, a capped result shows txt_sorry_only.
                        if (dtLog.Rows.Count < 1)
                        {
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("txt_data_notfound") + "\n" + TimeStampMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            if (isLimit)
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("txt_sorry_only"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                        }
                    };
                    workerUpdateProgress.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList", "Function_Search", ex.ToString());
            }
        }

        /// <summary>
        /// Shows the most recent logs without asking for a date range. Function_ExecuteData fetches
        /// rows with the current filters, and the span of those rows is written back into the date
        /// and time controls. Only the photo matching and row formatting run on the worker.
        /// </summary>
        void Function_SearchRecentLog()
        {
            string sUser = string.Empty;
            string sDateFrom = string.Empty;
            string sDateTo = string.Empty;
            try
            {
                Cursor = Cursors.Wait;
                UpdateProgressBar updatePbDelegate = null;

                barProgress.Maximum = 5d;
                barProgress.Visibility = System.Windows.Visibility.Visible;

                sUser = !chkAllUserIsChecked ? Function_GetString_SelectedUser() : string.Empty;

                updateProgressBar(updatePbDelegate, 1);
                DataTable dtLog = null;
                GC.Collect();

                using (BackgroundWorker workerUpdateProgress = new BackgroundWorker())
                {
                    // Function_ExecuteData runs synchronously on the UI thread here. The worker
                    // gets a DoWork handler only when rows came back; otherwise it completes at
                    // once and the completion handler takes the empty branch.
                    using (dtLog = Function_ExecuteData())
                    {
                        if (dtLog.Rows.Count > 0)
                        {
                            workerUpdateProgress.DoWork += (s, args) =>
                            {
                                // sDateTo is row 0's raw timestamp (gAnotherTimeStamp). sDateFrom
                                // is row 99's timestamp, or the last row's when fewer than 100
                                // came back; for example, 40 rows use row 39 and 250 rows use row
                                // 99.
                                sDateTo = gAnotherTimeStamp;
                                sDateFrom = dtLog.Rows.Count < 100 ? dtLog.Rows[dtLog.Rows.Count - 1]["timestamp"].ToString() : dtLog.Rows[99]["timestamp"].ToString();
                                // The photo range takes its end date from gAnotherTimeStamp and
                                // its end time from oldTimeStamp, which is the calendar-converted
                                // form of the same row 0 value.
                                string sLightTo = AppLib.lib.clsCommon.ToDate(sDateTo) + " " + AppLib.lib.clsFuncs.ProcessDateTimeFormat(oldTimeStamp, true);
                                string sLightFrom = AppLib.lib.clsCommon.ToDate(sDateFrom) + " " + AppLib.lib.clsFuncs.ProcessDateTimeFormat(sDateFrom, true);
                                updateProgressBar(updatePbDelegate, 2);

                                using (DataTable dtLightImage = AppLib.Data.Function.AuditData_GetLight(chkAllUserIsChecked, sLightFrom, sLightTo, sUser))
                                {
                                    Boolean bHaveImage = dtLightImage.Rows.Count > 0 ? true : false;

                                    if (dtLog != null)
                                    {
                                        for (int i = 0; i < dtLog.Rows.Count; i++)
                                        {
                                            dtLog.Rows[i]["verify"] = dtLog.Rows[i]["verify"].ToString().Replace('.', ':');
                                            if (bHaveImage)
                                            {
                                                DataRow[] dr = dtLightImage.Select("nLogID = " + dtLog.Rows[i]["nLogID"] + " AND nLogDate = '" + dtLog.Rows[i]["nLogDate"] + "' AND dTimeStamp = '" + dtLog.Rows[i]["dTimeStamp"] + "'");
                                                dtLog.Rows[i]["MarkerID"] = dr.Length > 0 ? dr[0]["MarkerID"] : "";
                                            }
                                            else
                                            {
                                                dtLog.Rows[i]["MarkerID"] = "";
                                            }
                                            // A remark of 0 shows as a dash in the work code
                                            // column; any other remark keeps the stored work code.
                                            dtLog.Rows[i]["workcode"] = dtLog.Rows[i]["remark"].ToString() == "0" ? "-" : dtLog.Rows[i]["workcode"];
                                            if (AppLib.IngressLib.SystemSettings.Calendar == AppLib.CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == AppLib.CalendarType.Minguo)
                                            {
                                                dtLog.Rows[i]["timestamp"] = AppLib.Data.Function.ToDateTimeFormatByCalendarType(dtLog.Rows[i]["timestamp"].ToString());
                                                dtLog.Rows[i]["createddate"] = AppLib.Data.Function.ToDateFormatByCalendarType(dtLog.Rows[i]["createddate"].ToString());
                                            }
                                        }
                                    }
                                }
                                updateProgressBar(updatePbDelegate, 3);
                            };
                        }
                    }

                    workerUpdateProgress.RunWorkerCompleted += (s, args) =>
                    {
                        updateProgressBar(updatePbDelegate, 4);
                        // The date pickers and time editors are set to the span just loaded, so a
                        // later Search reruns it as a range.
                        datStart.DisplayDate(sDateFrom);
                        datEnd.DisplayDate(sDateTo);
                        AppLib.lib.clsCommon.SetTime(txtStartTime, AppLib.lib.clsCommon.ToDateTime(sDateFrom));
                        AppLib.lib.clsCommon.SetTime(txtEndTime, AppLib.lib.clsCommon.ToDateTime(sDateTo));
                        if (dtLog.Rows.Count > 0)
                        {
                            gridControl1.ItemsSource = dtDataAudit = dtLog;
                        }
                        else
                        {
                            // With no rows, the grid is cleared and the filters go back to today
                            // through tomorrow with the default time format.
                            gridControl1.ItemsSource = dtDataAudit = null;
                            datStart.DisplayDate_Today();
                            datEnd.DisplayDate(DateTime.Now.AddDays(1));
                            AppLib.lib.clsCommon.SetTimeFormat(txtStartTime, txtEndTime);
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("txt_data_notfound"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        ShowAttnPhotoControl();
                        updateProgressBar(updatePbDelegate, 5);
                        System.Threading.Thread.Sleep(500);
                        barProgress.Visibility = System.Windows.Visibility.Hidden;
                        Cursor = Cursors.Arrow;
                    };
                    workerUpdateProgress.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList", "Function_SearchRecentLog", ex.ToString());
            }
        }

        /// <summary>
        /// Turns a comma-separated selection into a query list tail. Each item and a comma are
        /// appended to var, the last character is dropped, and ") AND" is added; with var empty,
        /// 2,5 gives 2,5) AND.
        /// </summary>
        string seperateString(string s, string var)
        {
            string[] remark = s.Split(',');
            foreach (string str in remark)
            {
                var = var + str + ",";
            }

            var = AppLib.lib.clsCommon.RemoveLastChar(var, 1);
            var = var + ") AND";

            return var;
        }

        /// <summary>
        /// Builds the user filter fragment from dtUserList. Sorting by user_id and calling
        /// ToTable(true) replaces the field with a copy that has duplicate rows removed. Each id
        /// has single quotes doubled and is wrapped in quote-and-comma separators; the last
        /// character is then dropped and ") AND" appended.
        /// </summary>
        string Function_GetString_SelectedUser()
        {
            dtUserList.DefaultView.Sort = "user_id ASC";
            dtUserList = dtUserList.DefaultView.ToTable(true);

            string sUser = "('";
            foreach (DataRow dr in dtUserList.Rows)
            {
                sUser = sUser + "', '" + dr["user_id"]?.ToString().Replace("'", "''") + "', '";
            }

            sUser = AppLib.lib.clsCommon.RemoveLastChar(sUser, 1);
            sUser += ") AND";
            return sUser;
        }

        /// <summary>
        /// Builds the device fragment from gAnotherDoorSerialNo in the same way as the user
        /// fragment, trimming each serial. It returns empty when all devices are selected or when
        /// any exception occurs.
        /// </summary>
        string Function_GetString_SelectedDoor()
        {
            string sDevice = string.Empty;
            try
            {
                if (chkAllDoorIsChecked)
                    return "";

                string sCommaSeparatedStrings = "('";

                string[] sSplitStr = gAnotherDoorSerialNo.Trim().Split(',');
                foreach (string listItem in sSplitStr)
                {
                    sCommaSeparatedStrings = sCommaSeparatedStrings + "', '" + listItem.Trim().Replace("'", "''") + "', '";
                }

                sCommaSeparatedStrings = AppLib.lib.clsCommon.RemoveLastChar(sCommaSeparatedStrings, 1);
                sDevice = sCommaSeparatedStrings + ") AND";
                return sDevice;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Fetches transaction logs through AuditData_Get100TransLog using the current work code,
        /// check type, verify type, device and user filters. It records row 0's timestamp in
        /// oldTimeStamp, TimeStampMsg and gAnotherTimeStamp. With no rows, those fields keep their
        /// previous values.
        /// </summary>
        DataTable Function_ExecuteData()
        {
            string s1 = string.Empty;
            string s2 = string.Empty;
            string s3 = string.Empty;
            string s4 = string.Empty;
            string s5 = string.Empty;
            // s1 to s3 are the work code, check type and verify type fragments, s4 is the user
            // fragment and s5 the device fragment; they are passed as user, device, work code,
            // check type, verify type.
            s1 = cboWorkCode.ReturnValue != AppLib.lib.clsFuncs.PopulateMultilangual("txt_all") ? seperateString(cboWorkCode.ReturnValue, s1) : s1;
            s2 = cboCheckType.ReturnValue != AppLib.lib.clsFuncs.PopulateMultilangual("txt_all") ? seperateString(cboCheckType.ReturnValue, s2) : s2;
            s3 = cboVerifyType.ReturnValue != AppLib.lib.clsFuncs.PopulateMultilangual("txt_all") ? seperateString(cboVerifyType.ReturnValue, s3) : s3;
            s5 = Function_GetString_SelectedDoor();
            s4 = !chkAllUserIsChecked ? Function_GetString_SelectedUser() : string.Empty;
            using (DataTable dt = AppLib.Data.Function.AuditData_Get100TransLog(s4, s5, s1, s2, s3, true))
            {
                if (dt.Rows.Count > 0)
                {
                    if (AppLib.IngressLib.SystemSettings.Calendar == AppLib.CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == AppLib.CalendarType.Minguo)
                        oldTimeStamp = AppLib.Data.Function.ToDateTimeFormatByCalendarType(dt.Rows[0]["timestamp"].ToString());
                    else
                        oldTimeStamp = dt.Rows[0]["timestamp"].ToString();

                    // TimeStampMsg is set only when the timestamp text is non-empty; it gives
                    // not-found messages the date of the newest log.
                    if (oldTimeStamp != string.Empty)
                        TimeStampMsg = AppLib.lib.clsFuncs.PopulateMultilangual("detectedlog_from") + "\n" + oldTimeStamp;
                    gAnotherTimeStamp = dt.Rows[0]["timestamp"].ToString();
                }
                return dt;
            }
        }

        /// <summary>
        /// Returns the view the grid binds when the false-log checkbox changes. It stores dt as
        /// dtDataAudit so later toggles start from the full table. When checked, every row is
        /// shown; when unchecked, only rows with IsValid = 1 are kept.
        /// </summary>
        DataView Function_FilterFalseLog(DataTable dt)
        {
            dtDataAudit = dt;
            if (dt == null)
                return null;
            else if (!(dt.Rows.Count > 0))
                return dt.DefaultView;
            else
            {
                if (chkIsFalseLog.IsChecked == true)
                    return dt.DefaultView;

                DataRow[] dr = dt.Select("IsValid = 1");
                // CopyToDataTable throws on an empty row array, so an empty clone with the same
                // columns is returned instead.
                if (dr.Length == 0)
                    return dt.Clone().DefaultView;
                return dr.CopyToDataTable().DefaultView;
            }
        }

        #endregion

        /// <summary>
        /// Clears the double-click flag when the pointer leaves the grid.
        /// </summary>
        private void GridControl1_MouseLeave(object sender, MouseEventArgs e)
        {
            isDoubleClicked = false;
        }

        private void GridControl1_PreviewMouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// The No column shows the row handle plus one, so numbering follows the grid's current
        /// order; handle 0 displays 1.
        /// </summary>
        private void GridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void GridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // verify and checktime are compared as times through CompareTime rather than as
            // strings.
            if (e.Column.FieldName == "verify" || e.Column.FieldName == "checktime")
            {
                e.Handled = true;
                e.Result = AppLib.lib.clsCommon.CompareTime(e.Value1.ToString(), e.Value2.ToString());
            }
            // timestamp may hold calendar-converted text, so sorting uses each row's hidden
            // dTimeStamp value. If either value parses to DateTime.MinValue, the handler returns
            // without setting a result. Otherwise the later time sorts after the earlier one, and
            // equal times give -1.
            if (e.Column.FieldName == "timestamp")
            {
                e.Handled = true;
                object value1 = e.Source.GetCellValueByListIndex(e.ListSourceRowIndex1, "dTimeStamp");
                object value2 = e.Source.GetCellValueByListIndex(e.ListSourceRowIndex2, "dTimeStamp");
                DateTime dtEmpty = Convert.ToDateTime("0001-01-01 00:00:00");
                DateTime dt1 = AppLib.lib.clsCommon.ToDateTime(value1.ToString());
                DateTime dt2 = AppLib.lib.clsCommon.ToDateTime(value2.ToString());
                if (dt1 == dtEmpty)
                    return;
                if (dt2 == dtEmpty)
                    return;
                if (dt1 > dt2)
                    e.Result = 1;
                else
                    e.Result = -1;
            }
        }

        /// <summary>
        /// Checks for a server configuration change first. The search then runs with the false-log
        /// checkbox forced on, so all rows are shown.
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            Cursor = Cursors.Wait;

            try
            {
                chkIsFalseLog.IsChecked = true;
                Function_Search();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList",
                    "BtnSearch_Click",
                    ex.ToString());
            }

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Replaces the row style with one based on the current style plus a fixed row height: 80
        /// when true, 20 when false.
        /// </summary>
        private void SetHeight(bool height)
        {
            System.Windows.Style style = new System.Windows.Style(typeof(DevExpress.Xpf.Grid.RowControl), tableView1.RowStyle);
            if (height)
            {
                style.Setters.Add(new System.Windows.Setter(HeightProperty, 80.0));
            }
            else
            {
                style.Setters.Add(new System.Windows.Setter(HeightProperty, 20.0));
            }
            tableView1.RowStyle = style;
        }

        /// <summary>
        /// Records the audit row count, then opens the purge dialog modally. Removing the OK
        /// handler before adding it keeps a single subscription on this window's button.
        /// </summary>
        private void BtnPurge_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                iBeforeDeleteNoOfData = AppLib.lib.clsSQL.AuditData_Count();

                swdpwin = new winPurgeAtt();
                swdpwin.btnOK.Click -= new RoutedEventHandler(SWDP_OK_Click);
                swdpwin.btnOK.Click += new RoutedEventHandler(SWDP_OK_Click);
                swdpwin.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList", "BtnPurge_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Runs when the purge dialog's OK button is clicked. Function_Search runs only if the row
        /// count differs from the count taken when the dialog opened, and that new count becomes
        /// the baseline.
        /// </summary>
        private void SWDP_OK_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            Cursor = Cursors.Wait;
            try
            {
                int iAfterDeleteNoOfData = AppLib.lib.clsSQL.AuditData_Count();
                if (iBeforeDeleteNoOfData != iAfterDeleteNoOfData)
                {
                    Function_Search();
                    iBeforeDeleteNoOfData = iAfterDeleteNoOfData;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList",
                    "SWDP_OK_Click",
                    ex.ToString());
            }

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the export dialog modally and leaves the grid untouched.
        /// </summary>
        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                wewin = new winExportAtt();
                wewin.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList",
                    "BtnExport_Click",
                    ex.ToString());
            }
        }

        /// <summary>
        /// Opens the device picker with the current serials and "all" flag. On OK, it stores the
        /// "all" flag, shows the chosen names and keeps their serial numbers for
        /// Function_GetString_SelectedDoor. Cancelling keeps the previous selection.
        /// </summary>
        private void BtnDoor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isGrpAccess = true;
                Ingress.reports.popup.wDevice w = new Ingress.reports.popup.wDevice(gAnotherDoorSerialNo, chkAllDoorIsChecked, true, isGrpAccess, false, false, false);
                bool? bb = w.ShowDialog();
                if (bb == true)
                {
                    chkAllDoorIsChecked = w.AllSelected;
                    gAnotherDoor = txtDoor.Text = w.DevName;
                    gAnotherDoorSerialNo = w.DevSerialNo;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList",
                    "BtnDevice_Click",
                    ex.ToString());
            }
        }

        /// <summary>
        /// Opens the user picker with the current selection table. On OK, dtUserList is replaced by
        /// the popup's UserInfo and the text box lists the chosen names joined by commas.
        /// </summary>
        private void BtnUser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Ingress.reports.popup.wUser w = new Ingress.reports.popup.wUser(dtUserList, txtUser.Text.Trim(), chkAllUserIsChecked, true, true, false);
                bool? value = w.ShowDialog();
                if (value == true)
                {
                    chkAllUserIsChecked = w.AllSelected;
                    dtUserList = w.UserInfo;
                    txtUser.Text = string.Join(", ", w.UserName);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList",
                    "BtnUser_Click",
                    ex.ToString());
            }
        }

        /// <summary>
        /// Recent log button: checks for a configuration change, turns the false-log checkbox on,
        /// and runs Function_SearchRecentLog.
        /// </summary>
        private void BtnQuick_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;
            try
            {
                chkIsFalseLog.IsChecked = true;
                Function_SearchRecentLog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList",
                    "BtnQuick_Click",
                    ex.ToString());
            }
        }

        /// <summary>
        /// Passes the key name to CheckNumericValue for the time editor that raised the event.
        /// </summary>
        private void StartTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AppLib.lib.clsFuncs.CheckNumericValue(sender, e.Key.ToString());
        }

        /// <summary>
        /// Both checkbox events refresh photo column visibility.
        /// </summary>
        private void chkShowAttnPhoto_Checked(object sender, RoutedEventArgs e)
        {
            ShowAttnPhotoControl();
        }

        private void chkShowAttnPhoto_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowAttnPhotoControl();
        }

        /// <summary>
        /// Rebinds the grid from dtDataAudit without running a new query.
        /// </summary>
        private void ChkIsFalseLog_CheckedChanged(object sender, RoutedEventArgs e)
        {
            gridControl1.ItemsSource = Function_FilterFalseLog(dtDataAudit);
        }

        /// <summary>
        /// Collects the attendance-photo values of the visible rows. With no non-empty value, the
        /// photo checkbox is disabled, hidden and unchecked, and both photo columns are hidden.
        /// Otherwise the checkbox is shown: checked shows grcPhoto1, unchecked shows grcPhoto.
        /// </summary>
        protected void ShowAttnPhotoControl()
        {
            int iRowCount = gridControl1.VisibleRowCount;
            List<object> lstAttnPhotoID = new List<object>();
            for (int i = 0; i < iRowCount; i++)
                lstAttnPhotoID.Add(gridControl1.GetCellValue(i, grcAttnPhoto));

            // Empty values are removed, so only rows that carry a photo reference count.
            lstAttnPhotoID.RemoveAll(item => item.ToString() == "");
            if (!lstAttnPhotoID.Any())
            {
                chkShowAttnPhoto.IsEnabled = false;
                chkShowAttnPhoto.Visibility = Visibility.Hidden;
                chkShowAttnPhoto.IsChecked = false;
                grcPhoto.Visible = false;
                grcPhoto1.Visible = false;
            }
            else
            {
                chkShowAttnPhoto.IsEnabled = true;
                chkShowAttnPhoto.Visibility = Visibility.Visible;
                if (chkShowAttnPhoto.IsChecked == true)
                {
                    grcPhoto.Visible = false;
                    grcPhoto1.Visible = true;
                }
                else
                {
                    grcPhoto.Visible = true;
                    grcPhoto1.Visible = false;
                }
            }
        }

        /// <summary>
        /// Matches DependencyObject.SetValue, so barProgress.SetValue can be invoked through the
        /// dispatcher.
        /// </summary>
        delegate void UpdateProgressBar(DependencyProperty dp, object value);

        /// <summary>
        /// Sets barProgress to iCurrStep on the UI thread at Background priority, then calls
        /// doEvents so the bar repaints. The incoming delegate argument is replaced before use, so
        /// callers pass null.
        /// </summary>
        void updateProgressBar(UpdateProgressBar updatePbDelegate, int iCurrStep)
        {
            try
            {
                updatePbDelegate = new UpdateProgressBar(barProgress.SetValue);
                Dispatcher.Invoke(updatePbDelegate,
                  System.Windows.Threading.DispatcherPriority.Background,
                  new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)iCurrStep });
                doEvents();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                    "pnlDataAuditList",
                    "updateProgressBar",
                    ex.ToString());
            }
        }


        /// <summary>
        /// Pushes a nested dispatcher frame that ends once a Background-priority callback runs.
        /// Queued work at higher priority, such as rendering, is processed before the frame exits.
        /// </summary>
        void doEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new System.Threading.SendOrPostCallback(delegate (object arg)
                {
                    DispatcherFrame f = arg as DispatcherFrame;
                    f.Continue = false;
                }),
           frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Supplies images for the unbound photo columns, loading each row's photo by MarkerID with
        /// one AttnPhoto_GetById query per requested cell. Photo is loaded only while the photo
        /// checkbox is checked; Photo1 is loaded regardless. A row with no MarkerID gets a null
        /// Photo1 value.
        /// </summary>
        private void GridControl1_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            if (e.Column.FieldName == "Photo" && e.IsGetData && chkShowAttnPhoto.IsChecked == true)
            {
                string strMarkerId = e.GetListSourceFieldValue("MarkerID") as string;
                if (!string.IsNullOrEmpty(strMarkerId))
                {
                    using (System.Data.DataTable dt = AppLib.lib.clsSQL.AttnPhoto_GetById(strMarkerId))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                            e.Value = AppLib.lib.clsFileManager.Byte2Image(dt.Rows[0]["Photo"].ToString());
                        else
                            e.Value = null;
                    }
                }
            }
            // Photo1 reads the Photo1 field of the same attendance-photo row, and gets null when
            // no row is found.
            if (e.Column.FieldName == "Photo1")
            {
                string strMarkerId = e.GetListSourceFieldValue("MarkerID") as string;
                if (!string.IsNullOrEmpty(strMarkerId))
                {
                    using (System.Data.DataTable dt = AppLib.lib.clsSQL.AttnPhoto_GetById(strMarkerId))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                            e.Value = AppLib.lib.clsFileManager.Byte2Image(dt.Rows[0]["Photo1"].ToString());
                        else
                            e.Value = null;
                    }
                }
                else
                    e.Value = null;
            }
        }

    }
}
