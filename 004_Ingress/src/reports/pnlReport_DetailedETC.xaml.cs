/*
 * Builds the Detailed ETC report panel. LoadUI prepares the date, user and sort selectors, sets
 * the label text for the current language, fills the sort list and restores the options last saved
 * for this system user. When Generate is clicked, the chosen options are copied into fields and a
 * fresh Report object on the UI thread. A BackgroundWorker then fetches the DataSet using those
 * fields, and the completion handler binds the result to one of two report layouts, chosen by the
 * Detailed Short Only box. Settings are saved only after a report is built; Add to Scheduler packs
 * the same options into a scheduler row and opens an options dialog.
 */
using System;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using AppLib.lib;
using AppLib.model;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.Data.reports;
using Ingress.reports.popup;
using DevExpress.XtraReports.UI;

using System.Data.SqlClient;
using System.Threading;


namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_DetailedETC.xaml
    /// </summary>
    public partial class pnlReport_DetailedETC : UserControl
    {
        #region variable
        /// <summary>
        /// Starts empty, so the first LoadUI always runs PopulateLanguage; after that, labels are
        /// set again only when the language code changes.
        /// </summary>
        string LastCulture = "";
        /// <summary>
        /// TitleUserID is copied into the scheduler row's report name in btnAddToScheduler_Click.
        /// </summary>
        String TitleUser = "", TitleUserID = "";
        /// <summary>
        /// Copies of the check box states, taken in btnGenerate_Click, so the worker thread reads
        /// plain fields rather than WPF controls, which belong to the UI thread.
        /// </summary>
        bool chkgroupdept, chkworkottotal, chkRateperhr, chkOrigClock, bShowZeroHour, bDetailShortOnly;
        /// <summary>
        /// 2 when original clocking is to be shown, otherwise 0; this value goes to the data query
        /// and to the scheduler row.
        /// </summary>
        int iShowOriClocking = 0;
        int iSystemUserID;

        /// <summary>
        /// The date range captured on Generate; DoWork passes both through clsCommon.ToDate before
        /// the query.
        /// </summary>
        DateTime dtDateFrom;
        DateTime dtDateTo;
        /// <summary>
        /// Hold the EditValue text of the sort combos for SetObjectReport, while saved settings and
        /// scheduler rows store the SelectedIndex instead.
        /// </summary>
        string SortField = "", ShortDirection ="";

		/// <summary>
		/// pnl is the viewer placed in the main window's inner layout panel; each rendered report
		/// is loaded into it in bw_RunWorkerCompleted.
		/// </summary>
		pnlReport pnl = new pnlReport();
		/// <summary>
		/// Replaced on every Generate and shared by the worker, the report constructors, the
		/// AfterPrint handler and the export popup; HasData set to false marks an empty result.
		/// </summary>
		Report _Rp = new Report();

		/// <summary>
		/// One worker is reused for every run; its handlers are detached and attached again before
		/// each start, so each fires once per run.
		/// </summary>
		BackgroundWorker RunReportWorker = new BackgroundWorker();
		#endregion

		#region Data
		/// <summary>
		/// Only one of these two layouts is built per run, depending on bDetailShortOnly.
		/// </summary>
		rDetailedETC_Advance _gtlDetailedAdvance = null;
        rDetailedETC _gtlDetailed = null;
        /// <summary>
        /// The last fetched DataSet; the export popup reads its first table.
        /// </summary>
        DataSet _ds;
        #endregion Data

        public pnlReport_DetailedETC()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        /// <summary>
        /// Order matters here: the selectors are initialised before PopulateLanguage writes into
        /// UserSel, and the sort list is filled before LoadPreviouslyEntered restores its selected
        /// index. The progress row stays collapsed to zero height until Generate opens it.
        /// </summary>
        public void LoadUI()
        {
            this.DateSel.init();
            this.UserSel.init(false);
            this.SortOrderSel.init();

            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            
            iSystemUserID = SystemSettings.SystemUserID;

            if (LastCulture != SystemSettings.LanguageCode)
            {
                PopulateLanguage();
                LastCulture = SystemSettings.LanguageCode;
            }

            PopulateComboBox();
            LoadPreviouslyEntered();

            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Detailed ETC Report");
            // The main window shows the viewer pnl, not this options control.
            MainWindow.layoutPanel_Inner.Content = this.pnl;
            // The report type string is passed to the date selector as it stands.
            DateSel.ReportType = "DaileD";
        }

        private void PopulateLanguage()
        {
            // The all-users caption is pushed to the selector only in all-users mode; otherwise
            // the selector keeps showing the users it already holds.
            this.TitleUser = clsFuncs.PopulateMultilangual("User: ALL User");
            if (this.UserSel.bAllUser)
            {
                this.UserSel.DisplayText(this.TitleUser);
            }

            this.gbOption.Header = clsFuncs.PopulateMultilangual("Option");
            this.chkGroupBy.Content = clsFuncs.PopulateMultilangual("Group By Department");
            this.chkWorkOTTotal.Content = clsFuncs.PopulateMultilangual("Regular Hour & OT Hour Total");
            this.chkOriClocking.Content = clsFuncs.PopulateMultilangual("Display Original Clocking");
            this.chkRateHr.Content = clsFuncs.PopulateMultilangual("Display Rate per Hr");
            this.chkShowZeroHour.Content = clsFuncs.PopulateMultilangual("Show Weekly Off&Absent");
            this.chkDetailedShort.Content = clsFuncs.PopulateMultilangual("Detailed Short Only");
			this.btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            this.btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add to Scheduler");
        }

        private void PopulateComboBox()
        {
            try
            {
                // Keys are fixed English sort field names and values are the display text. The
                // user type and user ID entries take their text from the system user ID mode,
                // while "Roster Group", "Gender" and "Date" are shown as they are.
                var compboxOrderItems = new System.Collections.Generic.Dictionary<string, string> { };

                string language_Userid = Function.GetSystemUserIDModeLanguage();
                string value_Userid = Function.GetSystemUserIDModeValue();

                compboxOrderItems.Add("User Type (Employee,Staff)", language_Userid);
                compboxOrderItems.Add("Company", clsFuncs.PopulateMultilangual("Company"));
                compboxOrderItems.Add("User ID", value_Userid);
                compboxOrderItems.Add("Roster Group", "Roster Group");
                compboxOrderItems.Add("Dept", clsFuncs.PopulateMultilangual("Dept"));
                compboxOrderItems.Add("Nationality", clsFuncs.PopulateMultilangual("Nationality"));
                compboxOrderItems.Add("Gender", "Gender");
                compboxOrderItems.Add("Date", "Date");

                this.SortOrderSel.PopulateComboBox(compboxOrderItems);
            }
            catch (Exception ex)
            {
                // A failure is logged, not shown, and the sort combo is left as it was.
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
            }
        }

        protected void LoadPreviouslyEntered()
        {
            // Loads the settings stored for this system user, which SaveSettings writes.
            DetailedETCReport model = new DetailedETCReport(iSystemUserID);

            this.UserSel.dtUser = model.dtUser;
            this.UserSel.bAllUser = model.bAllUser;

            this.SortOrderSel.cboOrderBy.SelectedIndex = model.CboOrderBy;
            this.SortOrderSel.cboDirection.SelectedIndex = model.CboDirection;

            // Index 0 is the custom range, so the stored start and end strings are parsed and
            // shown; any other index lets the date selector work out the range itself.
            if (model.CboDateSelectedIndex == 0) //0: Custom Combobox
            {
                this.DateSel.cboDate.SelectedIndex = Convert.ToInt32(model.CboDateSelectedIndex);

                this.DateSel.datStart.DisplayDate(DateTime.Parse(model.DateStart));
                this.DateSel.datEnd.DisplayDate(DateTime.Parse(model.DateEnd));
            }
            else
            {
                this.DateSel.cboDate.SelectedIndex = model.CboDateSelectedIndex;
            }

            // Runs after both dtUser and bAllUser are set, so the caption shows the restored
            // selection.
            this.UserSel.DisplayUser();

            this.chkGroupBy.IsChecked = model.ChkGroupByDept;
            this.chkWorkOTTotal.IsChecked = model.ChkWorkOtTotal;
            this.chkOriClocking.IsChecked = model.ChkOriginalClock;
            this.chkRateHr.IsChecked = model.ChkRatePerHr;
            this.chkShowZeroHour.IsChecked = model.ChkShowZeroHour;
            this.chkDetailedShort.IsChecked = model.ChkDetailedShort;
        }

        protected void SaveSettings()
        {
            // The saved string is pipe-delimited: date index, start, end, users, sort index,
            // direction index, then six flags (group by dept, work/OT total, original clocking,
            // rate per hr, show zero hour, detailed short). Convert.ToInt32 on a bool? gives 1 for
            // true and 0 for false or null.
            string isDefaultCboDate = this.DateSel.GetCboDateSelectedIndex().ToString();
            DateTime startDate = this.DateSel.datStart.DateTime;
            DateTime endDate = this.DateSel.datEnd.DateTime;

            string _sortOrder = this.SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string _sortDirection = this.SortOrderSel.cboDirection.SelectedIndex.ToString();

            string listuser = string.Empty;
            // The users part is "All|" in all-users mode; otherwise it is each UserID in braces
            // followed by ';', so users 101 and 205 build "{101};{205};" before RemoveLastChar is
            // applied.
            if (this.UserSel.bAllUser)
            {
                listuser = "All|";
            }
            else
            {
	            foreach (DataRow dr in this.UserSel.dtUser.Rows)
	            {
	                string userid = dr["UserID"].ToString();
	                string fullname = dr["FullName"].ToString();
	                string type = dr["Type"].ToString();
	
	                string user_undefine = "{" + userid + "}";
	
	                listuser = listuser + user_undefine + ";";
	            }
	            listuser = clsCommon.RemoveLastChar(listuser, 1);
            }

            string data = isDefaultCboDate + "|" +
                          startDate.ToString("dd MMM yyyy") + "|" +
                          endDate.ToString("dd MMM yyyy") + "|" +
                          listuser + "|" +
                          _sortOrder + "|" +
                          _sortDirection + "|" +
                          Convert.ToInt32(chkGroupBy.IsChecked).ToString() + "|" +
                          Convert.ToInt32(chkWorkOTTotal.IsChecked).ToString() + "|" +
                          Convert.ToInt32(chkOriClocking.IsChecked).ToString() + "|" +
                          Convert.ToInt32(chkRateHr.IsChecked).ToString() + "|" +
                          Convert.ToInt32(chkShowZeroHour.IsChecked).ToString() + "|" +
                          Convert.ToInt32(chkDetailedShort.IsChecked).ToString();

            // The first save for this user inserts a row under the report key; later saves update
            // that row.
            if (Function.CheckReportExisted(iSystemUserID, "M8B"))
            {
                Function.SaveReportSettingsSelectedField(iSystemUserID, data, "M8B");
            }
            else
            {
                Function.InsertReportSettingSelectedField(iSystemUserID, data, "M8B");
            }
        }

        # region BUTTON

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The export button stays hidden until the new report prints with data.
                this.btnExportSeparateUser.Visibility = Visibility.Hidden;

                // Clearing the animation on Value first lets the reset to 0 take effect even if an
                // earlier animation is still driving the bar.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                this.fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                // Controls are read here on the UI thread, because the worker uses only these
                // fields.
                this.dtDateFrom = this.DateSel.DateFrom_DateTime;
                this.dtDateTo = this.DateSel.DateTo_DateTime;
                this.SortField = this.SortOrderSel.cboOrderBy.EditValue.ToString();
                this.ShortDirection = this.SortOrderSel.cboDirection.EditValue.ToString();
                this.chkgroupdept = chkGroupBy.IsChecked == true;
                this.chkworkottotal = chkWorkOTTotal.IsChecked == true;
                this.chkRateperhr = chkRateHr.IsChecked == true;
                this.chkOrigClock = chkOriClocking.IsChecked == true;
                this.iShowOriClocking = this.chkOrigClock ? 2 : 0 ;
                this.bShowZeroHour = chkShowZeroHour.IsChecked == true;
                this.bDetailShortOnly = chkDetailedShort.IsChecked == true;

                DateTime StartDate = this.dtDateFrom;
                DateTime EndDate = this.dtDateTo;

                // VALIDATE
                if (StartDate > EndDate)
                {
                    // An inverted range stops here, before the UI is locked or the worker is
                    // started.
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                else if (this.chkworkottotal)
                {
                    // This is only a warning: generation continues when neither the public nor the
                    // RPT option is set. bRDO is read but not tested.
                    bool bPublic = false, bRPT = false, bRDO = false;
                    Function.Roster_CheckOptions(ref bPublic, ref bRPT, ref bRDO);
                    if ((bPublic == false) && (bRPT == false))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("NOTE : Public & RPT & RDO not include check in option (<System Setup -> Employee Payroll Configure>) !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }

                Function.SetPercentPrgBar(prgBarGenerate, 10, 1f);
                // Disables both buttons and sets IsGenerateReport; the catch block below and the
                // completion handler both call SetWindowAsBusy(false) to undo this.
                SetWindowAsBusy(true);
                Function.SetPercentPrgBar(prgBarGenerate, 20, 1f);
                
                // A new Report for each run keeps HasData and options from the previous run from
                // carrying over.
                this._Rp = new Report();
                clsFuncs.SetObjectReport(_Rp, this.dtDateFrom, this.dtDateTo, this.chkgroupdept, this.SortField, this.ShortDirection);

                _Rp.sLanguageCode = SystemSettings.LanguageCode;
                _Rp.sUserName = SystemSettings.SystemUserName;
                _Rp.gContentInName = MainWindow.gContentInName;
                _Rp.gContentOutName = MainWindow.gContentOutName;

                _Rp.gContentHoliday = MainWindow.gContentHoliday;
                _Rp.gContentOffday = MainWindow.gContentOffday;
                _Rp.gContentRestday = MainWindow.gContentRestday;
                _Rp.gContentWorkday = MainWindow.gContentWorkday;
                _Rp.ShowRateHour = chkRateperhr;


                // HasData starts true; DoWork sets it to false when the query returns no table or
                // no rows.
                _Rp.HasData = true;

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1f);

                // Removing each handler before adding it keeps repeated clicks from stacking
                // duplicate subscriptions.
                this.RunReportWorker.DoWork -= RunReportWorker_DoWork;
                this.RunReportWorker.DoWork += RunReportWorker_DoWork;
                
                this.RunReportWorker.RunWorkerCompleted -= bw_RunWorkerCompleted;
                this.RunReportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                // If an earlier run is still busy, this click starts nothing.
                if (RunReportWorker.IsBusy != true)
                {
                    RunReportWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception while preparing reports "no record" and unlocks the window.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                this.SetWindowAsBusy(false);
            }
        }

        private void RunReportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread. Setting en-US here makes culture-sensitive conversions on
            // this thread ignore the user's regional settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            try
            {
                // UI controls are touched only through Dispatcher.Invoke, which blocks the worker
                // until the UI thread has run the action.
                Application.Current.Dispatcher.Invoke(new Action(() => { Function.SetPercentPrgBar(prgBarGenerate, 80, 4f); }));
                
                DataSet ds = Function.Report_GetDetailedETC(clsCommon.ToDate(this.dtDateFrom), clsCommon.ToDate(this.dtDateTo),UserSel.GetUser(), this.chkworkottotal , this.iShowOriClocking, this.bShowZeroHour, this.chkRateperhr, false, SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode, true);
                
                // No table or no rows: the bar is finished and hidden, a message is shown and
                // HasData is cleared. The DataSet is still returned, so the completion handler
                // still builds the report, but AfterPrint will not show the export button.
                if (ds.Tables.Count <= 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => { Function.SetPercentPrgBar(prgBarGenerate, 100, 0f); fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel); }));
                    this.Dispatcher.Invoke(() => MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                    this._Rp.HasData = false;
                }
                else if (ds.Tables[0].Rows.Count <= 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => { Function.SetPercentPrgBar(prgBarGenerate, 100, 0f); fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel); }));
                    this.Dispatcher.Invoke(() => MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                    this._Rp.HasData = false;
                }

                if (ds != null)
                {
                    e.Result = ds;
                }
            }
            catch (Exception ex)
            {
                // Logging runs inside the same dispatcher call as the message.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                }));
                // Setting Cancel makes e.Cancelled true in bw_RunWorkerCompleted, which then only
                // unlocks the window and builds no report.
                e.Cancel = true;
            }
            // Runs on both the success and the failure path.
            Application.Current.Dispatcher.Invoke(new Action(() => { Function.SetPercentPrgBar(prgBarGenerate, 90, 1f); }));
        }

        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A cancelled run returns before the progress row is collapsed below.
                if (e.Cancelled == true)
                {
                    this.SetWindowAsBusy(false);
                    return;
                }

                // The layout direction follows the current language and is applied to whichever
                // layout is built.
                RightToLeft rtl = RightToLeft.No;
                RightToLeftLayout rtllayout = RightToLeftLayout.No;
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rtl = RightToLeft.Yes;
                    rtllayout = RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0f);
                DataSet ds = (DataSet)e.Result;


                _ds = ds;

                // Both branches set up their layout the same way; only the report class differs.
                // DataMember "ReportResult" names the DataSet table that the layout binds to.
                if (this.bDetailShortOnly)
                {
                    _gtlDetailedAdvance = new rDetailedETC_Advance(_Rp);
                    _gtlDetailedAdvance.DataSource = ds;
                    _gtlDetailedAdvance.DataMember = "ReportResult";
                    _gtlDetailedAdvance.RightToLeft = rtl;
                    _gtlDetailedAdvance.RightToLeftLayout = rtllayout;

                    pnl.LoadUI(_gtlDetailedAdvance, "");
                    // CreateDocument(true) asks DevExpress to build the pages in the background.
                    _gtlDetailedAdvance.CreateDocument(true);
                    _gtlDetailedAdvance.AfterPrint += _gtlDetailed_AfterPrint;
                }
                else
                {
                    _gtlDetailed = new rDetailedETC(_Rp);
                    _gtlDetailed.DataSource = ds;
                    _gtlDetailed.DataMember = "ReportResult";
                    _gtlDetailed.RightToLeft = rtl;
                    _gtlDetailed.RightToLeftLayout = rtllayout;

                    pnl.LoadUI(_gtlDetailed, "");
                    _gtlDetailed.CreateDocument(true);
                    _gtlDetailed.AfterPrint += _gtlDetailed_AfterPrint;
                }

                // Reached only when the report was built without an exception, so a failed run
                // keeps the previously saved options.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
            }
            // Runs after the try block whether or not it succeeded.
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetWindowAsBusy(false);
        }

        /// <summary>
        /// Shared by both layouts; it relies on the _Rp of the run that produced the printed
        /// report.
        /// </summary>
        private void _gtlDetailed_AfterPrint(object sender, EventArgs e)
        {
            if (_Rp.HasData) btnExportSeparateUser.Visibility = Visibility.Visible;
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            // Users are stored the same way as in SaveSettings, "{id};" pairs with the last
            // character removed, except that all users is stored as an empty string.
            string selectedUser = string.Empty;
            this.Cursor = Cursors.Wait;
            try
            {
                DataTable dt = Function.GetAddReportScheduler();
                // Read again from the check box, since the field may still hold the value from the
                // last Generate.
                this.chkOrigClock = chkOriClocking.IsChecked == true;
                iShowOriClocking = this.chkOrigClock ? 2 : 0;
                dt.Rows[0][ConstantReport.REPORT_NAME] = TitleUserID;

                if (UserSel.bAllUser)
                {
                    dt.Rows[0][ConstantReport.USER_ID] = "";
                }
                else
                {
                    foreach (DataRow dr in UserSel.dtUser.Rows)
                    {
                        string userid = dr["UserID"].ToString();
                        string fullname = dr["FullName"].ToString();
                        string type = dr["Type"].ToString();

                        string user_undefine = "{" + userid + "}";
                        selectedUser = selectedUser + user_undefine + ";";
                    }
                    selectedUser = clsCommon.RemoveLastChar(selectedUser, 1);

                    dt.Rows[0][ConstantReport.USER_ID] = selectedUser;
                }

                // Sort options are stored as combo indices, the flags as 0 or 1, and clocking as 0
                // or 2, matching what Generate sends to the query.
                dt.Rows[0][ConstantReport.SORT_BY] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0][ConstantReport.SORT_DIRECTION] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0][ConstantReport.WORKOT_SUMMARY] = Convert.ToInt32(chkWorkOTTotal.IsChecked);
                dt.Rows[0][ConstantReport.GROUP_BY_DEPARTMENT] = Convert.ToInt32(chkGroupBy.IsChecked);
                dt.Rows[0][ConstantReport.SHOW_CLOCKING] = iShowOriClocking;
                dt.Rows[0][ConstantReport.SHOW_ZERO_HOUR] = Convert.ToInt32(chkShowZeroHour.IsChecked);
                dt.Rows[0][ConstantReport.SHOW_RATE_PER_HOUR] = Convert.ToInt32(chkRateHr.IsChecked);
                dt.Rows[0][ConstantReport.DETAILED_SHORT] = Convert.ToInt32(chkDetailedShort.IsChecked);


                wReportOptions popUp = new wReportOptions();
                popUp.LoadAddFromReport(dt);
                popUp.LoadUI("");

                // Reset before ShowDialog, because the modal dialog blocks until it closes.
                this.Cursor = Cursors.Arrow;

                bool? result = popUp.ShowDialog();
                if (result == true)
                {
                    // The message appears only when the dialog is accepted and reports ReloadData.
                    if (popUp.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Reports handled !! wait for few seconds to see the generated file.."), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                // Errors here are only logged; no message is shown.
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }
        

        /// <summary>
        /// IsGenerateReport is a global flag set while a run is in progress. Window.GetWindow needs
        /// this control to be hosted in a window.
        /// </summary>
        private void SetWindowAsBusy(bool value)
        {
            System.Windows.Window win = Window.GetWindow(this);
            if (value)
            {
                SystemSettings.IsGenerateReport = true;
                win.Cursor = Cursors.Wait;
                this.btnGenerate.IsEnabled = false;
                this.btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                win.Cursor = Cursors.Arrow;
                this.btnGenerate.IsEnabled = true;
                this.btnAddToScheduler.IsEnabled = true;
            }
        }
        private void btnExportSeparateUser_Click(object sender, RoutedEventArgs e)
        {
            popup.wExportSelectedUser w = new popup.wExportSelectedUser();
            // The export uses the results of the last run: the first table of _ds, the layout
            // choice and _Rp. The button becomes visible only after a run prints with data, so _ds
            // is set by then.
            w.LoadUI(_ds.Tables[0], "", this.bDetailShortOnly, false, this._Rp, UserSel.GetUser(), false);
            w.ShowDialog();
        }
        #endregion
    }
}
