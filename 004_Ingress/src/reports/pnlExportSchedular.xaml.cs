/*
 * Shows and manages scheduled export jobs in a tabbed panel: a list of schedules that can be
 * added, edited, removed, imported or run at once, a run-history search, and settings for the
 * export folder and whether scheduler jobs run. LoadUI is the entry point each time the panel is
 * shown. It retranslates when the language changes, applies privileges, then calls LoadDefault,
 * which picks what to load from the selected tab, and LoadSettings. Raw schedule and history rows
 * are rewritten in place into display text by GetEveryDescription, GetDataDescription and
 * GetUserDeptCount before binding. The settings area uses an edit flag that the edit, save, cancel
 * and tab-change handlers all share, mirrored into the global IsEditState.
 */
using System; 
using System.Collections.Generic; 
using System.Data; 
using System.Reflection;
using System.Windows; 
using System.Windows.Documents; 
using System.Windows.Input; 
using System.Windows.Controls; 
using AppLib.lib; 
using AppLib.Data; 
using AppLib; 
using System.IO;
using System.Windows.Controls.Primitives;
using Ingress.reports.scheduler;
using System.DirectoryServices;
using System.Configuration;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlExportSchedular.xaml
    /// </summary>
    public partial class pnlExportScheduler : UserControl
    {
        /// <summary>
        /// Caches the language code last applied by PopulateMultilangual. LoadUI compares it with
        /// the current system language, so headers, captions and the cached phrases below are
        /// retranslated, and the options dialog rebuilt, only when the language has changed.
        /// </summary>
        private string sAppLanguageCode = string.Empty;
        /// <summary>
        /// Compared with the current calendar setting in LoadUI; whenever the two strings differ,
        /// edited is set true, so the next history load uses the today-only HistorySearch path.
        /// </summary>
        private string sCalendarType = string.Empty;
        /// <summary>
        /// Holds the time format last applied to the history start and end time editors, so
        /// clsCommon.SetTimeFormat runs again only after the regional time format changes.
        /// </summary>
        private string sRegionalTimeFormat = string.Empty;
        /// <summary>
        /// Translated phrases filled by PopulateMultilangual and returned by GetDataDescription for
        /// the data column; until PopulateMultilangual has run they stay empty, and the data column
        /// would show blank text.
        /// </summary>
        private string titleEvery = string.Empty;
        private string aDay = string.Empty;
        private string aDayExceptWeekEnds = string.Empty;
        private string dayOf = string.Empty;
        private string mondayToFriday = string.Empty;
        private string firstDay = string.Empty;
        private string specifyDay = string.Empty;
        private string specifyMonth = string.Empty;
        /// <summary>
        /// Chooses which history loader LoadDefault calls: true runs HistorySearch (today's
        /// records, resetting the date pickers), false runs History with the user's chosen range.
        /// It starts true and HistorySearch clears it, so only the first history view after a reset
        /// uses the today-only query.
        /// </summary>
        private Boolean edited = Convert.ToBoolean(true);
        /// <summary>
        /// True while the Setting tab is in edit mode. Every toggle mirrors it into
        /// AppLib.IngressLib.SystemSettings.IsEditState.
        /// </summary>
        Boolean IsChecked = false;
        /// <summary>
        /// Company information table read by LoadSettings; Store_Option compares its first row's
        /// ExportSchedularPath with the edited text to decide whether to write. If it has no rows,
        /// that lookup throws and the save returns false.
        /// </summary>
        private DataTable dtCompany = new DataTable();
        /// <summary>
        /// Single options dialog reused for both add and edit; ShowReportOptions loads it per
        /// report ID and DisposeReportOptions closes it.
        /// </summary>
        private wExportOptions wOption = null;
        /// <summary>
        /// Import dialog of the current import, kept as a field because btnImportData_Click, fired
        /// from the dialog's own Import button, reads its dtGlobal table and closes it.
        /// </summary>
        private winExportImportFile wImport = null;
        /// <summary>
        /// False while LoadUI runs, so DXTabControl1_SelectionChanged ignores tab changes until
        /// LoadUI has finished its own LoadDefault call.
        /// </summary>
        private Boolean loaded = false;
        /// <summary>
        /// Builds the XAML tree and creates the options dialog up front, so ShowReportOptions has
        /// an instance even before LoadUI recreates it.
        /// </summary>
        public pnlExportScheduler()
        {
            InitializeComponent();
            if (wOption == null)
            {
                wOption = new wExportOptions();
            }
        }

        /// <summary>
        /// Applies translated text to tab headers, grid column headers, buttons and labels, and
        /// caches the phrases used for the data column. Grid columns are addressed by position, so
        /// reordering the report or history columns in XAML means changing these indexes; report
        /// columns 0 and 6 get no header here.
        /// </summary>
        protected void PopulateMultilangual()
        {
            dXTabItem1.Header = clsFuncs.PopulateMultilangual("List of Report");
            dXTabItem2.Header = clsFuncs.PopulateMultilangual("Search");
            dxTabItem3.Header = clsFuncs.PopulateMultilangual("Setting");
            grcUsername.Header = clsFuncs.PopulateMultilangual("Name");
            grdReport.Columns[1].HeaderTemplate = clsLanguage.CreateColumnHeader(clsLanguage.Label_Name);
            grdReport.Columns[2].HeaderTemplate = clsLanguage.CreateColumnHeader(clsFuncs.PopulateMultilangual("Schedule."));
            grdReport.Columns[3].HeaderTemplate = clsLanguage.CreateColumnHeader(clsFuncs.PopulateMultilangual("Runtime."));
            grdReport.Columns[4].HeaderTemplate = clsLanguage.CreateColumnHeader(clsFuncs.PopulateMultilangual("Data"));
            grdReport.Columns[5].HeaderTemplate = clsLanguage.CreateColumnHeader(clsFuncs.PopulateMultilangual("Last Run"));
            // The line break makes the header render on two lines, "User/" above "Department",
            // each part translated separately.
            grdReport.Columns[7].HeaderTemplate = clsLanguage.CreateColumnHeader(clsFuncs.PopulateMultilangual("User/") + "\n" + clsFuncs.PopulateMultilangual("Department"));
            grdReport.Columns[8].HeaderTemplate = clsLanguage.CreateColumnHeader(clsFuncs.PopulateMultilangual("Enb.?"));
            grdReport.Columns[9].HeaderTemplate = clsLanguage.CreateColumnHeader(clsFuncs.PopulateMultilangual("Run Report"));
            grdReport.Columns[10].HeaderTemplate = clsLanguage.CreateColumnHeader(clsLanguage.Label_Description);


            btnAddReport.Content = clsFuncs.PopulateMultilangual("Add (F7)");
            btnEditReport.Content = clsFuncs.PopulateMultilangual("Edit (F7)");
            btnRemoveReport.Content = clsFuncs.PopulateMultilangual("Remove (F7)");
            btnImportFile.Content = clsFuncs.PopulateMultilangual("Import From File");

            txtViewAll.Text = clsFuncs.PopulateMultilangual("View All Schedules");
            txtGroupByReportName.Text = clsFuncs.PopulateMultilangual("Group by Report Name");
            // These cached phrases are not shown directly; GetDataDescription returns them per row
            // when the grids are filled.
            titleEvery = clsFuncs.PopulateMultilangual("Every");
            aDay = clsFuncs.PopulateMultilangual("day/s");
            aDayExceptWeekEnds = clsFuncs.PopulateMultilangual("day/s except weekends (Saturday and Sunday)");
            dayOf = clsFuncs.PopulateMultilangual("day/s of");
            mondayToFriday = clsFuncs.PopulateMultilangual("Monday to Friday");
            firstDay = clsFuncs.PopulateMultilangual(" first day");
            specifyDay = clsFuncs.PopulateMultilangual("specified day/s");
            specifyMonth = clsFuncs.PopulateMultilangual("specified month/s");

            lblPeriod.Text = clsFuncs.PopulateMultilangual("Period");
            btnSearch.Content = clsFuncs.PopulateMultilangual("Search");

            grcUsername_history.Header = clsFuncs.PopulateMultilangual("Name");
            grdHistory.Columns[1].Header = clsLanguage.Label_Name;
            grdHistory.Columns[2].Header = clsLanguage.Label_Description;
            grdHistory.Columns[3].Header = clsFuncs.PopulateMultilangual("Schedule");
            grdHistory.Columns[4].Header = clsFuncs.PopulateMultilangual("Run Time");
            grdHistory.Columns[5].Header = clsFuncs.PopulateMultilangual("Data");
            grdHistory.Columns[6].Header = clsFuncs.PopulateMultilangual("Started On");
            grdHistory.Columns[7].Header = clsFuncs.PopulateMultilangual("Finished On");
            txtViewAllHistory.Text = clsFuncs.PopulateMultilangual("View History by all Users");

            grpOptions.Header = clsFuncs.PopulateMultilangual("MSSQL Main Database");
            txtPerformReportJob.Text = clsFuncs.PopulateMultilangual("Perform Export Scheduler Job");
            lblExportSchedularPath.Text = clsFuncs.PopulateMultilangual("Temporary File Export Scheduler Path");

            btnApply.Content = clsFuncs.PopulateMultilangual("Save (F7)");
            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        /// <summary>
        /// Refreshes the panel each time it is shown: retranslates on a language change, applies
        /// the view-all and button privileges, reapplies the time format when it changes, then
        /// loads the grid for the current tab and the Setting tab values. loaded is cleared first
        /// and set at the end so tab events during the refresh do not trigger a second load.
        /// </summary>
        public void LoadUI()
        {
            loaded = false;
            if (sAppLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                sAppLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                PopulateMultilangual();
                // A new options dialog is created so it is built with the newly applied language;
                // the previous instance is replaced.
                wOption = new wExportOptions();
            }

            if (sCalendarType != AppLib.IngressLib.SystemSettings.Calendar.ToString())
            {
                edited = Convert.ToBoolean(true);
            }

            // Without the privilege the view-all boxes are hidden and also unchecked, so
            // LoadDefault and the history loaders take their non-view-all paths.
            if (AppLib.IngressLib.UserPrivilege.Attendance.ViewScheduledExportJob)
            {
                chkViewAll.Visibility = Visibility.Visible;
                chkViewAll.IsEnabled = true;

                chkViewAllHistory.Visibility = Visibility.Visible;
                chkViewAllHistory.IsEnabled = true;
            }
            else
            {
                chkViewAll.Visibility = Visibility.Hidden;
                chkViewAll.IsEnabled = false;
                chkViewAll.IsChecked = false;

                chkViewAllHistory.Visibility = Visibility.Hidden;
                chkViewAllHistory.IsEnabled = false;
                chkViewAllHistory.IsChecked = false;
            }

            // SetTimeFormat is reapplied only when the format string differs from the cached one,
            // and the cache is updated afterwards.
            if (sRegionalTimeFormat != AppLib.IngressLib.SystemSettings.TimeFormat.ToString())
            {
                clsCommon.SetTimeFormat(txtStartTime, txtEndTime);
                sRegionalTimeFormat = AppLib.IngressLib.SystemSettings.TimeFormat.ToString();
            }

            // LoadDefault fills the grid for the selected tab; LoadSettings then reloads dtCompany
            // and the Setting tab controls.
            LoadDefault();
            LoadSettings();

            // These run after LoadDefault, so on this path Edit and Remove end up enabled by the
            // ExportSchedular privilege alone, replacing the row-count check LoadDefault applied.
            btnAddReport.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ExportSchedular;
            btnEditReport.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ExportSchedular;
            btnRemoveReport.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ExportSchedular;
            btnImportFile.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ExportSchedular;
            // The Run Report column is shown only to users allowed to run scheduled jobs.
            grcRun.Visible = AppLib.IngressLib.UserPrivilege.Attendance.RunScheduledExportJob;

            loaded = true;
        }
        /// <summary>
        /// Fills the Setting tab from storage: the path comes from the first company row and is
        /// left unchanged when there are no rows, and the perform-job box is checked only when the
        /// stored value is exactly "1". Any error is swallowed and leaves the controls as they
        /// were. Also called after save, cancel and a declined tab-change save to restore stored
        /// values.
        /// </summary>
        protected void LoadSettings()
        {
            try
            {
                // dtCompany is replaced with a fresh query result on every call, so Store_Option
                // always compares against the values last loaded here.
                using (dtCompany = clsFuncs.GetAllCompanyInfo())
                {
                    if (dtCompany.Rows.Count > 0)
                    {
                        txtExportSchedularPath.Text = dtCompany.Rows[0]["ExportSchedularPath"].ToString();
                    }
                }
                chkPerformReportJob.IsChecked = clsFuncs.GetSystemSettingsValue("PerformExportSchedularJobs") == "1" ? true : false;
            }
            catch { }
        }

        /// <summary>
        /// Loads the grid for the selected tab. On index 0 it fetches schedules, rewrites each
        /// row's user, count, schedule, data and date columns into display text, and binds them; on
        /// any index other than 0 and 1 it loads history instead. Edit and Remove are then enabled
        /// only when the schedule table has rows and the user has the ExportSchedular privilege.
        /// Exceptions are swallowed.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                // Starts empty so that, when history or nothing is loaded, the row-count check at
                // the end sees zero rows and disables Edit and Remove.
                DataTable dt = new DataTable();
                if (dXTabControl1.SelectedIndex == 0)
                {
                    // Workforce installs without a login screen always use the plain list with the
                    // user column hidden, whatever the view-all box says.
                    if (AppLib.IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Workforce && AppLib.IngressLib.SystemSettings.IsEnableLoginScreen == false)
                    {
                        grcUsername.Visible = false;

                        using (dt = Function.GetAllExportScheduler())
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // The raw user and department ID columns become a display name,
                                // and the user and department lists become a count label through
                                // GetUserDeptCount.
                                dr["username"] = Function.GetExportSchedulerName(dr["userID"].ToString(),dr["deptID"].ToString());
                                dr["userCount"] = GetUserDeptCount(dr["UserName"].ToString(), dr["DeptName"].ToString());
                                // every and data are overwritten in place with translated
                                // descriptions, both chosen by the row's export and template
                                // types.
                                dr["every"] = GetEveryDescription(dr["every"].ToString(),dr["ExportType"].ToString(),dr["ReportTemplateType"].ToString());
                                dr["data"] = GetDataDescription(dr["data"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                                // An empty LastRun stays empty; otherwise it is reformatted for
                                // the configured calendar.
                                dr["LastRun"] = dr["LastRun"].ToString() != "" ? clsCommon.ToDateFormatByCalendarType_NoDDD(dr["LastRun"].ToString()) : "";

                                // Only under the Persian calendar is runtime rewritten into
                                // calendar-specific date-time text; other calendars keep the
                                // stored value.
                                if (AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian)
                                    dr["runtime"] = Function.ToDateTimeFormatByCalendarType(dr["runtime"].ToString());
                            }
                            grdReport.ItemsSource = dt;
                        }
                    }
                    else
                    {
                        // With view-all checked, the all-users query is used and the user column
                        // is shown first at width 40; unchecked, the default query is used and the
                        // column hidden.
                        if (chkViewAll.IsChecked.Value == true)
                        {
                            grcUsername.Visible = true;
                            grcUsername.VisibleIndex = 0;
                            grcUsername.Width = 40;

                            using (dt = Function.GetAllExportScheduler_All())
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    dr["username"] = Function.GetExportSchedulerName(dr["userID"].ToString(), dr["deptID"].ToString());
                                    dr["userCount"] = GetUserDeptCount(dr["UserName"].ToString(), dr["DeptName"].ToString());
                                    dr["every"] = GetEveryDescription(dr["every"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                                    dr["data"] = GetDataDescription(dr["data"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                                    dr["LastRun"] = dr["LastRun"].ToString() != "" ? clsCommon.ToDateFormatByCalendarType_NoDDD(dr["LastRun"].ToString()) : "";

                                    if (AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian ||  AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian)
                                        dr["runtime"] = Function.ToDateTimeFormatByCalendarType(dr["runtime"].ToString());
                                }
                                grdReport.ItemsSource = dt;
                            }
                        }
                        else
                        {
                            grcUsername.Visible = false;

                            using (dt = Function.GetAllExportScheduler())
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    dr["username"] = Function.GetExportSchedulerName(dr["userID"].ToString(), dr["deptID"].ToString());
                                    dr["userCount"] = GetUserDeptCount(dr["UserName"].ToString(), dr["DeptName"].ToString());
                                    dr["every"] = GetEveryDescription(dr["every"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                                    dr["data"] = GetDataDescription(dr["data"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                                    dr["LastRun"] = dr["LastRun"].ToString() != "" ? clsCommon.ToDateFormatByCalendarType_NoDDD(dr["LastRun"].ToString()) : "";

                                    if (AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian)
                                        dr["runtime"] = Function.ToDateTimeFormatByCalendarType(dr["runtime"].ToString());
                                }
                                grdReport.ItemsSource = dt;
                            }
                        }

                    }
                }
                else
                {
                    // Index 1 loads nothing here; history is fetched only for higher indexes, over
                    // today's range through HistorySearch while edited is true, otherwise through
                    // History with the picked range.
                    if (dXTabControl1.SelectedIndex != 1)
                    {
                        if (edited)
                            HistorySearch();
                        else
                            History();
                    }
                }
                // On any tab but the first, dt is still the empty table created above, so this
                // disables Edit and Remove.
                Boolean vP = dt.Rows.Count > 0 && AppLib.IngressLib.UserPrivilege.Attendance.ExportSchedular == true ? true : false;
                btnEditReport.IsEnabled = vP == true ? true : false;
                btnRemoveReport.IsEnabled = vP == true ? true : false;
            }
            catch { }
        }

        /// <summary>
        /// Loads today's history: it sets the pickers to display today and tomorrow, queries from
        /// 00:00:00 to 23:59:59 of the current day, rewrites each row for display and binds the
        /// grid. It then clears edited so later history loads go through History and the pickers. A
        /// message is shown when no rows come back.
        /// </summary>
        private void HistorySearch()
        {
            string sLogin = string.Empty; 
            int iUserID = 0;
            if (chkViewAllHistory.IsChecked ==true)
            {
                grcUsername_history.Visible = true;
                grcUsername_history.VisibleIndex = 0;
                sLogin = "";
            }
            else
            {
                grcUsername_history.Visible = false;
                // Without view-all, the query gets an extra condition on the current user; a
                // SystemUserID of 0 is mapped to 1, giving " and userid = 1", while user 25 gives
                // " and userid = 25".
                iUserID = AppLib.IngressLib.SystemSettings.SystemUserID == 0 ? 1 : AppLib.IngressLib.SystemSettings.SystemUserID;
                sLogin = " and userid = " + iUserID.ToString() + "";
            }
            // Only the pickers' displayed dates change; the query range below is built from
            // DateTime.Now, not read from them.
            datStart.DisplayDate_Today();
            datEnd.DisplayDate(DateTime.Now.AddDays(+1));
            DateTime StartDate = DateTime.Now;
            DateTime EndDate = DateTime.Now;
            StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            EndDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
            using (DataTable dt = Function.GetExportSchedulerHistory(StartDate, EndDate, sLogin))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    dr["username"] = Function.GetExportSchedulerName(dr["userID"].ToString(), dr["deptID"].ToString());
                    dr["every"] = GetEveryDescription(dr["every"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                    dr["data"] = GetDataDescription(dr["data"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                    // startRun is reformatted like LastRun in the list, and createdate is
                    // rewritten for the Persian calendar only.
                    dr["startRun"] = dr["startRun"].ToString() != "" ? clsCommon.ToDateFormatByCalendarType_NoDDD(dr["startRun"].ToString()) : "";
                    if (AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian)
                        dr["createdate"] = Function.ToDateTimeFormatByCalendarType(dr["createdate"].ToString());
                }
                if (dt != null)
                    grdHistory.ItemsSource = dt;

                // On an empty result the grid is still bound to the empty table, so earlier rows
                // disappear before the message is shown.
                if (dt.Rows.Count < 1)
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No history available in search condition."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Reached only when the query and row rewriting finish; an exception leaves edited
                // true, so the next load tries the today range again.
                edited = Convert.ToBoolean(false);
            }
        }

        /// <summary>
        /// Loads history for the range in the pickers and time editors, validating it first.
        /// Invalid input shows a message and returns without touching the grid; any exception is
        /// written to the error log instead of being raised.
        /// </summary>
        private void History()
        {       
            String sLogin = String.Empty; String sSearchStartDate = String.Empty, sSearchEndDate = String.Empty, sdate1 =String.Empty,sdate2 =String.Empty; 
            String sStartTime = String.Empty, sEndTime = String.Empty; 
            DateTime sDateTime1 = DateTime.Now;DateTime sDateTime2 = DateTime.Now;
            int sUserID = 0;
            try
            {
                if (chkViewAllHistory.IsChecked ==true)
                {
                    grcUsername_history.Visible = true;
                    grcUsername_history.VisibleIndex = 0;
                    sLogin = "";
                }
                else
                {
                    grcUsername_history.Visible = false;
                    sUserID = AppLib.IngressLib.SystemSettings.SystemUserID == 0 ? 1 : AppLib.IngressLib.SystemSettings.SystemUserID;
                    // Same user filter as in HistorySearch, with user 0 mapped to 1.
                    sLogin = " and userid = " + sUserID.ToString() + "";
                }

                DateTime StartDate = this.datStart.DateTime;
                sdate1 = StartDate.ToString();
                DateTime EndDate = this.datEnd.DateTime;
                sdate2 = EndDate.ToString();

                // The time editors are read as text; a null EditValue makes ToString throw, and
                // the search ends in the error log.
                sStartTime = txtStartTime.EditValue.ToString();
                sEndTime = txtEndTime.EditValue.ToString();

                if (sdate1==string.Empty || sdate2==string.Empty)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select the  From and To date."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // The start bound is the start date followed by the processed start time, e.g. a
                // picked date plus 08:00 gives that date at 08:00.
                sSearchStartDate = clsCommon.ToDate(sdate1) + " " + clsFuncs.ProcessDateTimeFormat(sStartTime, true);

                // The end bound is moved one minute past the chosen end time, so an end time of
                // 17:30 becomes 17:31 before being formatted in 24-hour form.
                EndDate = clsCommon.ToDateTime(clsCommon.ToDate(sdate2) + " " + clsFuncs.ProcessDateTimeFormat(sEndTime, true));
                EndDate = EndDate.AddMinutes(1);

                sSearchEndDate = clsCommon.ToDateFormat_24Hour(EndDate.ToString());

                // Dates are compared on the picker values; only when both are equal are the two
                // times compared, so a later start time on an earlier date is accepted.
                DateTime Sd = this.datStart.DateTime;
                DateTime Ed = this.datEnd.DateTime;

                if (Sd > Ed)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select valid From and To Date."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                else if (Sd == Ed)
                {
                    // Convert.ToDateTime parses the times with the current culture; text it cannot
                    // parse throws, and the search ends in the error log.
                    DateTime dateStart1 = Convert.ToDateTime(sStartTime);
                    DateTime dateEnd1 = Convert.ToDateTime(sEndTime);
                    if (dateStart1 > dateEnd1)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select valid From and To Time."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }

                // Both bound strings are parsed back to DateTime for the query; the user filter
                // fragment is passed on unchanged.
                sDateTime1 = clsCommon.ToDateTime(sSearchStartDate);
                sDateTime2 = clsCommon.ToDateTime(sSearchEndDate);
                using (DataTable dt = Function.GetExportSchedulerHistory(sDateTime1, sDateTime2, sLogin))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["username"] = Function.GetExportSchedulerName(dr["userID"].ToString(), dr["deptID"].ToString());
                        dr["every"] = GetEveryDescription(dr["every"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                        dr["data"] = GetDataDescription(dr["data"].ToString(), dr["ExportType"].ToString(), dr["ReportTemplateType"].ToString());
                        dr["startRun"] = dr["startRun"].ToString() != "" ? clsCommon.ToDateFormatByCalendarType_NoDDD(dr["startRun"].ToString()) : "";
                        if (AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian || AppLib.IngressLib.SystemSettings.Calendar == CalendarType.Persian)
                            dr["createdate"] = Function.ToDateTimeFormatByCalendarType(dr["createdate"].ToString());
                    }
                    if (dt != null)
                        grdHistory.ItemsSource = dt;

                    if (dt.Rows.Count < 1)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No history available in search condition."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        #region Functions - Main Function
        /// <summary>
        /// Switches the Setting tab between edit (true) and view (false). Each control is enabled
        /// only if the user also holds its privilege: the path box and browse button need system
        /// parameter rights, the perform-job box needs the run-job right. In edit mode Save and
        /// Cancel replace the Edit button; in view mode the reverse.
        /// </summary>
        private void changeForm(Boolean a)
        {
            // The chained assignment sets IsEnabled and IsTabStop together, so a disabled control
            // is also skipped by Tab.
            txtExportSchedularPath.IsEnabled = txtExportSchedularPath.IsTabStop = AppLib.IngressLib.UserPrivilege.SystemSettings.SystemParamenterSettings == true ? a : false;
            btnExportSchedularPathBrowse.IsEnabled = btnExportSchedularPathBrowse.IsTabStop = AppLib.IngressLib.UserPrivilege.SystemSettings.SystemParamenterSettings == true ? a : false;
            chkPerformReportJob.IsEnabled = chkPerformReportJob.IsTabStop = AppLib.IngressLib.UserPrivilege.Attendance.RunScheduledExportJob == true ? a : false;

            if (a == true)
            {
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region Functions - Report    
        /// <summary>
        /// Opens the options dialog for the focused row's report ID. It does nothing when the
        /// server configuration has changed or the grid shows no rows, and errors are swallowed.
        /// </summary>
        protected void EditReportScheduler()
        {if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (grdReport.VisibleRowCount == 0) return;
                ShowReportOptions(grdReport.GetFocusedRowCellValue("reportID").ToString());
            }
            catch { }
        }

        /// <summary>
        /// Loads the reused options dialog with the given report ID (an empty ID, as the Add button
        /// passes, opens it for a new schedule), shows it modally, and reloads the list if the
        /// dialog reports a change. The wait cursor covers only the loading; it is set back to the
        /// arrow before the dialog opens and again at the end, even after an error.
        /// </summary>
        protected void ShowReportOptions(string reportID)
        {
            try
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                wOption.LoadUI(reportID);
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                wOption.ShowDialog();
                if (wOption.ReloadData)
                {
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    LoadDefault();
                }

            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message);
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        #endregion

        #region General

        /// <summary>
        /// Saves the Setting tab and flips the edit mode. The perform-job flag is always written;
        /// the path is written, audited and followed by a restart prompt only when it differs from
        /// the stored value. Returns false if the path update fails, before the edit mode is
        /// flipped, or on any exception; otherwise true.
        /// </summary>
        protected Boolean Store_Option()
        {
            Boolean desOuput = false;
            try
            {
                // Stored as the integer form of the box state, which LoadSettings reads back as
                // checked only for "1".
                clsFuncs.UpdateSystemSettings("PerformExportSchedularJobs", clsCommon.ConvertBoolToInt(chkPerformReportJob.IsChecked).ToString());

                string sExportSchedularPath = txtExportSchedularPath.Text.Trim();

                // Trimmed values are compared, so differences in leading or trailing whitespace
                // alone do not count as a change.
                if (dtCompany.Rows[0]["ExportSchedularPath"].ToString().Trim() != sExportSchedularPath)
                {
                    if (clsFuncs.UpdateSystemCompanyInfo("ExportSchedularPath", sExportSchedularPath))
                    {
                        // The audit records the old and new path with the current user ID and the
                        // second element of the selected navigation node's Tag, which must be an
                        // object array of at least two entries.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemParameters.ToString(), "Edit System Paramenter", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),((object[])MainWindow.selectedNode.Tag)[1].ToString(),"ExportSchedularPath", dtCompany.Rows[0]["ExportSchedularPath"].ToString().Trim(), sExportSchedularPath, "System Parameters");
                        // desOuput becomes true only when the path actually changed and was saved;
                        // it alone triggers the restart prompts below.
                        desOuput = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // Template and Workforce installs get different prompt text but the same restart
                // call, made only on Yes.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Template & desOuput == true)
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Software will be restarted. Continue?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Function.restartServices();
                    }
                }

                if (desOuput == true && AppLib.IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Workforce)
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Change will be reflected after restart Software. Continue?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Function.restartServices();
                    }
                }
                

                // The edit mode is flipped as in btnEdit_Click; after a save from edit mode the
                // form returns to view mode.
                if (IsChecked)
                {
                    changeForm(false);
                    IsChecked = false;
                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                }
                else
                {
                    changeForm(true);
                    IsChecked = true;
                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Closes the reused options dialog; any error from Close is swallowed.
        /// </summary>
        public void DisposeReportOptions()
        {
            try
            {
                if (wOption != null)
                {
                    wOption.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Turns comma-separated user and department lists into a count label, and only one list
        /// may be filled. Departments "4,8,15" with no users give "3,Dept" (translated word); users
        /// "12" with no departments give "1,User". When both lists are filled or both are empty the
        /// result is the translated "N/A".
        /// </summary>
        protected string GetUserDeptCount(string sUserList, string sDeptList)
        {
            string sCount = clsFuncs.PopulateMultilangual("N/A");
            try
            {
                if (sDeptList != "" && sUserList == "")
                {
                    string[] sStringToListDept = sDeptList.Split(',');
                    sCount = sStringToListDept.Length + ","+ clsFuncs.PopulateMultilangual("Dept");
                }
                else if (sDeptList == "" && sUserList != "")
                {
                    string[] sStringToListEmp = sUserList.Split(',');
                    sCount = sStringToListEmp.Length + ","+ clsFuncs.PopulateMultilangual("User");
                }
            }
            catch { }
            return sCount;
        }

        /// <summary>
        /// Maps the stored schedule code to a translated label. For Employee Export with a template
        /// type other than TAL only the employee-related codes are known and anything else gives
        /// "N/A"; for all other rows the fuller set applies, "None" gives "N/A" and an unknown code
        /// gives an empty string. Matching is exact and case-sensitive.
        /// </summary>
        protected string GetEveryDescription(string every, string exportType, string templateType)
        {
            if (exportType == "Employee Export" && templateType != "TAL")
            {
                switch (every)
                {
                    case "Employee Master":
                        return clsFuncs.PopulateMultilangual("Employee Export");
                    case "Finger Usage":
                        return clsFuncs.PopulateMultilangual("Finger Usage Export");
                    case "Workcode Usage":
                        return clsFuncs.PopulateMultilangual("Workcode Usage Export");
                    case "Thumb Print":
                        return clsFuncs.PopulateMultilangual("Thumb Print Export");
                    case "Image Face":
                        return clsFuncs.PopulateMultilangual("Face Image Photo Export");
                    case "Image Signature":
                        return clsFuncs.PopulateMultilangual("Signature Image Photo Export");
                    case "Other Photo": return "Other Photo Export";
                    case "Access Control":
                        return clsFuncs.PopulateMultilangual("Access Control Export");
                    default:
                        return clsFuncs.PopulateMultilangual("N/A");
                }
            }
            else
            {
                switch (every)
                {
                    case "Employee Master":
                        return clsFuncs.PopulateMultilangual("Employee Export");
                    case "Finger Usage":
                        return clsFuncs.PopulateMultilangual("Finger Usage Export");
                    case "Workcode Usage":
                        return clsFuncs.PopulateMultilangual("Workcode Usage Export");
                    case "Thumb Print":
                        return clsFuncs.PopulateMultilangual("Thumb Print Export");
                    case "Image Face":
                        return clsFuncs.PopulateMultilangual("Face Image Photo Export");
                    case "Image Signature":
                        return clsFuncs.PopulateMultilangual("Signature Image Photo Export");
                    case "Other Photo":
                        return clsFuncs.PopulateMultilangual("Other Photo Export");
                    case "Transaction In Out Detail":
                        return clsFuncs.PopulateMultilangual("Transaction In Out Detail Export");
                    case "Transaction In Out Hour":
                        return clsFuncs.PopulateMultilangual("Transaction In Out Hour Export");
                    case "Transaction In Out Time":
                        return clsFuncs.PopulateMultilangual("Transaction In Out Time Export");
                    case "Transaction In Out Work":
                        return clsFuncs.PopulateMultilangual("Transaction In Out Work Export");
                    case "Timesheet Generation":
                        return clsFuncs.PopulateMultilangual("Timesheet Generation Export");
                    case "Access Control":
                        return clsFuncs.PopulateMultilangual("Access Control Export");
                    case "Steriod Entry":
                        return clsFuncs.PopulateMultilangual("Steriod Entry Export");
                    // Punch rule codes are built from three translated parts, e.g. "1p1day" gives
                    // "Transaction: Every: 1 Punch / Day" in English.
                    case "1p1day":
                        return (clsFuncs.PopulateMultilangual("Transaction") + ": " + clsFuncs.PopulateMultilangual("Every") + ": " + clsFuncs.PopulateMultilangual("1 Punch / Day"));
                    case "1p2day":
                        return clsFuncs.PopulateMultilangual("Transaction") + ": " + clsFuncs.PopulateMultilangual("Every") + ": " + clsFuncs.PopulateMultilangual("1 Punch / Day by Last Punch");
                    case "1pday":
                        return clsFuncs.PopulateMultilangual("Transaction") + ": " + clsFuncs.PopulateMultilangual("Every") + ": " + clsFuncs.PopulateMultilangual("1 Punch / Day by Same Punch");
                    case "None":
                        return clsFuncs.PopulateMultilangual("N/A");
                    default:
                        return "";
                }
            }            
        }

        /// <summary>
        /// Maps the stored data code to one of the phrases cached by PopulateMultilangual. Employee
        /// Export rows with a non-TAL template get an empty string, and any unknown code falls back
        /// to the cached "Every" phrase.
        /// </summary>
        protected string GetDataDescription(string data, string sExportType, string sTemplateType)
        {
            if (sExportType == "Employee Export" && sTemplateType != "TAL")
                return "";
            else
            {
                switch (data)
                {
                    case "Employee Master":
                        return titleEvery;
                    case "Finger Usage":
                        return aDay;
                    case "Workcode Usage":
                        return aDayExceptWeekEnds;
                    case "Thumb Print":
                        return dayOf;
                    case "Image Face":
                        return mondayToFriday;
                    case "Image Signature":
                        return firstDay;
                    case "Other Photo":
                        return specifyDay;
                    case "Transaction In Out Detail":
                        return specifyMonth;
                    default:
                        return titleEvery;
                }                
            }            
        }

        /// <summary>
        /// Runs before a tab switch while the Setting tab is in edit mode. Yes saves through
        /// Store_Option, which also flips the edit mode; No leaves edit mode and reloads the stored
        /// settings, discarding the unsaved edits. The switch itself is not cancelled in either
        /// case.
        /// </summary>
        private void tabControl_SelectionChanging(object sender, DevExpress.Xpf.Core.TabControlSelectionChangingEventArgs e)
        {if (MainWindow.IsServerConfigurationChange()) return;
            if (IsChecked)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Save data?"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Store_Option();
                }
                else
                {
                    if (IsChecked)
                    {
                        changeForm(false);
                        IsChecked = false;
                        AppLib.IngressLib.SystemSettings.IsEditState = false;
                    }
                    else
                    {
                        changeForm(true);
                        IsChecked = true;
                        AppLib.IngressLib.SystemSettings.IsEditState = true;
                    }
                    LoadSettings();
                }
            }
        }

        /// <summary>
        /// Reloads the grid for the newly selected tab, but only after LoadUI has completed, since
        /// loaded is false during it.
        /// </summary>
        private void DXTabControl1_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            if (!this.loaded)
                return;
            try
            {
                LoadDefault();
            }
            catch { }
        }

       
        #region Button - Reports

        /// <summary>
        /// A mouse-up outside any data row gives a negative row handle and clears the selection.
        /// </summary>
        private void GridControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (grdReport.View.GetRowHandleByMouseEventArgs(e) < 0)
                    grdReport.SelectedItem = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message);
            }
        }
        /// <summary>
        /// Double-clicks on headers or empty space give a negative handle and are ignored; on a row
        /// it opens the focused row for editing.
        /// </summary>
        private void grdReport_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int rowHandle = grdReport.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle < 0)
                return;
            EditReportScheduler();
        }
       
        /// <summary>
        /// Queues an immediate run of one schedule: the row is found from the clicked button, must
        /// have status "1", and its stored commandSchedule text is inserted as a scheduler command.
        /// A confirmation appears only when the insert succeeds, and an empty command does nothing.
        /// The cursor is reset to the arrow at the end in every case.
        /// </summary>
        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
          
            try
            {
                // The button sits inside a grid cell, so its row comes from the visual tree
                // element rather than from the focused row.
                int rowHandle = tableView1.GetRowHandleByTreeElement(sender as DependencyObject);
                if (rowHandle < 0)
                    return;
                // Any status other than "1", including an empty one, stops the run with a message.
                if (!grdReport.GetCellValue(rowHandle, "status").ToString().Equals("1"))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Data is not enabled."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                this.Cursor = System.Windows.Input.Cursors.Wait;
                string Command = grdReport.GetCellValue(rowHandle, "commandSchedule").ToString();
                if (Command != "")
                {
                    if (Function.InsertSchedulerExportCommand(Command))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Started Scheduler Export Task. Please wait..."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message);
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void btnAddReport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            ShowReportOptions("");
        }

        private void btnEditReport_Click(object sender, RoutedEventArgs e)
        {
            EditReportScheduler();
        }
       
        /// <summary>
        /// Deletes the focused schedule after a Yes confirmation. The email entry is removed first;
        /// only when that succeeds is the schedule itself removed and the deletion audited. The
        /// list is reloaded whether or not the removal succeeded, but declining the prompt returns
        /// without a reload.
        /// </summary>
        private void btnRemoveReport_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
           
            try
            {
                if (grdReport.View.FocusedRowHandle >= 0)
                {
                    string sel_exportID = grdReport.GetFocusedRowCellValue("reportID").ToString();
                    string sel_reportName = grdReport.GetFocusedRowCellValue("name").ToString();

                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Export Profile name") + " " + sel_reportName + " will be deleted. Are you sure?", AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return;

                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    if (Function.RemoveEmailExportScheduler(sel_exportID))
                    {
                        Function.RemoveExportScheduler(sel_exportID);                        
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ExportScheduler_Email.ToString(), "Delete Schedule", sel_exportID, sel_reportName, "", "","","Delete Schedule");
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Successfully removed scheduler."), MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed in remove scheduler."), MessageBoxImage.Asterisk);
                    }
                    LoadDefault();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message);
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion

        #region Button - Import File
        /// <summary>
        /// Opens a new import dialog and wires its Import button to btnImportData_Click before
        /// showing it modally; the dialog is closed once ShowDialog returns and the cursor reset.
        /// </summary>
        private void btnImportFile_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                wImport = new winExportImportFile();
                wImport.btnImport.Click += new RoutedEventHandler(btnImportData_Click);
                wImport.ShowDialog();
            }
            catch { }
            wImport.Close();
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Imports each row of the dialog's dtGlobal table through ImportFileIntoExportScheduler
        /// and counts the rows it accepted. A summary appears only when at least one succeeded, so
        /// a null or empty table, or all rows failing, gives no message. The dialog is then closed
        /// and the list reloaded.
        /// </summary>
        private void btnImportData_Click(object sender, RoutedEventArgs e)
        {
            int iResult = 0;
            try
            {
                if (wImport.dtGlobal != null)
                {
                    if (wImport.dtGlobal.Rows.Count > 0)
                    {
                        foreach (DataRow dr in wImport.dtGlobal.Rows)
                        {
                            if (Function.ImportFileIntoExportScheduler(dr))
                            {
                                iResult = iResult + 1;
                            }
                        }
                    }
                }

                if (iResult > 0)
                {
                    // For example, three accepted rows give "3 schedulers were successfully
                    // imported." with both phrase parts translated.
                    MainWindow.ShowMessageBox(iResult.ToString() + " " + clsFuncs.PopulateMultilangual("schedulers were successfully") + " " + clsFuncs.PopulateMultilangual("imported."), MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message);
            }
            wImport.Close();
            LoadDefault();
        }
        #endregion

        #region CheckBox - View All

        /// <summary>
        /// Reloads the list so it switches between the all-users query and the default one; errors
        /// are swallowed.
        /// </summary>
        private void chkViewAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadDefault();
            }
            catch { }
        }
     
        #endregion

        #region Button - Group By
        /// <summary>
        /// Checked groups the list by report name and adds a per-group count summary only when the
        /// tree-view count setting is on; unchecked removes grouping and all group summaries.
        /// </summary>
        private void chkGroupByReportName_Click(object sender, RoutedEventArgs e)
        {
            if (chkGroupByReportName.IsChecked == false)
            {
                grdReport.ClearGrouping();
                grdReport.GroupSummary.Clear();
            }
            else
            {
                grdReport.GroupBy("name", false);
                DevExpress.Xpf.Grid.GridSummaryItem item = 
                    new DevExpress.Xpf.Grid.GridSummaryItem
                    {
                        FieldName = "name",
                        DisplayFormat =   clsFuncs.PopulateMultilangual("Total") + " : {0}",
                        SummaryType = DevExpress.Data.SummaryItemType.Count
                    };
                if(AppLib.IngressLib.SystemSettings.IsDisplayCountTreeView) grdReport.GroupSummary.Add(item);
            }
        }
        #endregion

        #region Button - Browse

        /// <summary>
        /// Opens a folder picker with no owner window and copies the chosen folder into the path
        /// box; cancelling leaves the box unchanged, and errors are swallowed.
        /// </summary>
        private void btnExportSchedularPath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Ingress.Resources.FolderSelectDialog folder = new Ingress.Resources.FolderSelectDialog();
                if (folder.ShowDialog(IntPtr.Zero))
                {
                    this.txtExportSchedularPath.Text = folder.FileName;
                }
            }
            catch { }            
        }  
        #endregion

        #region Basic Functions

        /// <summary>
        /// Flips the Setting tab between edit and view mode and mirrors the new state into
        /// IsEditState.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (IsChecked)
            {
                changeForm(false);
                IsChecked = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                changeForm(true);
                IsChecked = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Saves through Store_Option and, on success, reloads the settings from storage so the
        /// form shows what was stored; errors are logged with full detail.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                if (Store_Option())
                {
                    LoadSettings();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Flips the edit mode and then, unless the server configuration changed, reloads stored
        /// settings to discard edits. The flip comes before the server check, so the mode changes
        /// even when the reload is skipped.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (IsChecked)
            {
                changeForm(false);
                IsChecked = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                changeForm(true);
                IsChecked = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }
            if (MainWindow.IsServerConfigurationChange()) return;
            LoadSettings();
        }

        /// <summary>
        /// Runs History for the chosen range under a wait cursor and logs any error it raises.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                History();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Shared click handler that reloads the current tab's grid, with errors swallowed.
        /// </summary>
        private void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadDefault();
            }
            catch { }
        }

        #endregion      
    }
}
