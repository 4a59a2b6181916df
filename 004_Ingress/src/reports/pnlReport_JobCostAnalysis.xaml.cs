/*
 * The panel collects a date range, a user selection, a sort order and three option check boxes,
 * and builds a job cost analysis report from them on a background worker. The report is then shown
 * in a shared viewer panel. LoadUI fills the selectors, applies localized captions, restores the
 * user's saved choices and places the viewer into the main window's inner layout panel. Generate
 * copies the UI values into fields on the UI thread. The DoWork handler queries the data using
 * those fields, and the completion handler builds and renders the report from the returned table,
 * then saves the choices. The scheduler and per-user export buttons reuse the same selections, and
 * IsGenerateReport locks and unlocks the buttons while a run is in progress.
 */
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Globalization;
using System.Threading;
using System.Windows.Controls;
using AppLib.Data.model;
using AppLib.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.model;
using Ingress.reports.popup;
using AppLib.Data.reports;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_JobCostAnalysis.xaml
    /// </summary>
    public partial class pnlReport_JobCostAnalysis : UserControl
    {
        #region Constructor

        /// <summary>
        /// The constructor only builds the XAML tree; LoadUI must run afterwards to fill the
        /// selectors and restore saved values.
        /// </summary>
        public pnlReport_JobCostAnalysis()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        #endregion
       
        #region Declaration

        /// <summary>
        /// Language code last applied by Language(); it starts empty, so the first LoadUI always
        /// applies the captions.
        /// </summary>
        private string sLanguage = "";
        /// <summary>
        /// Localized caption shown in the user selector when all users are chosen.
        /// </summary>
        private string sUser = "";
        private string sOrderBy = "";
        private string sDirection = "";

        /// <summary>
        /// These options are copied from the check boxes in btnGenerate_Click, so the worker and
        /// completion handlers read fields instead of controls.
        /// </summary>
        private bool isGrouping = false;
        private bool showRateHour = false;
        private bool hasData = true;

        /// <summary>
        /// 2 when the original-clocking box is ticked and 0 otherwise; it is passed to the data
        /// query and stored as Setting2 for the scheduler.
        /// </summary>
        int OriClock = 0;
        private int systemUserID = 0;

        /// <summary>
        /// Selected indexes of the sort combos, captured at Generate time for the report model.
        /// </summary>
        private int OrderBy = 0;
        private int Direction = 0;
        private DateTime startDate = DateTime.MinValue;
        private DateTime endDate = DateTime.MinValue;
        /// <summary>
        /// Both are replaced by the date selector's own controls on each Generate; the completion
        /// and export handlers read DateTime_String from them.
        /// </summary>
        private FarsiDateControl df_Start = new FarsiDateControl();
        private FarsiDateControl df_End = new FarsiDateControl();

        /// <summary>
        /// The single viewer placed into the main window by LoadUI; each newly generated report is
        /// loaded into it.
        /// </summary>
        pnlReport pnl = new pnlReport();
        AppLib.model.Report _report = new AppLib.model.Report();
        BackgroundWorker BackGrndWorker = new BackgroundWorker();

        /// <summary>
        /// The last generated report and its data table; dtAll is kept so the per-user export can
        /// reuse the same rows without querying again.
        /// </summary>
        AppLib.Data.reports.rJobCostAnalysis rpt = null;
        DataTable dtAll= new DataTable();
        #endregion

        #region Load UI

        public void LoadUI()
        {
            try
            {
                //populate drop downlist
                DateSel.init();
                UserSel.init(false);
                SortOrderSel.init();

                // hide progress bar row

                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

                // The user ID must be set before LoadPreviouslyEntered, which reads the stored
                // settings for that user.
                systemUserID = SystemSettings.SystemUserID;

                //Language
                if (sLanguage != SystemSettings.LanguageCode)
                {
                    Language();
                    sLanguage = SystemSettings.LanguageCode;
                }

                // The sort combo is filled before the saved settings are restored, so the restored
                // SelectedIndex points at an existing item.
                PopulateComboBox();
                //load pervious entered value
                LoadPreviouslyEntered();

                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920444));
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch { }
        }
        
        /// <summary>
        /// Reads each localized caption through StringResources and PopulateMultilangual and
        /// assigns it to the option group, the check boxes and the two buttons.
        /// </summary>
        private void Language()
        {
            sUser = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920480));
            // The all-users label is only pushed to the selector when it is in all-users mode;
            // otherwise it keeps showing the chosen users.
            if (UserSel.bAllUser)
                UserSel.DisplayText(sUser);

            gbOption.Header = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920492));
            chkGroupBy.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920510));
            chkRateHr.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920538));
            chkOriClocking.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920554));
            
            btnGenerate.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920590));
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920610));
        }
        
        #endregion
        
        #region Populate Combo Box
        /// <summary>
        /// Builds the key-to-display pairs for the sort combo. Two of the display values come from
        /// Function helpers that depend on the system's user-ID mode. Dictionary.Add throws on a
        /// duplicate key; the catch then logs the error and SortOrderSel is never filled.
        /// </summary>
        private void PopulateComboBox()
        {
            try
            {
                Dictionary<string, string> dicOrderBy = new Dictionary<string, string>();

                string SortDepartment = Function.GetSystemUserIDModeLanguage();
                string SortUserID = Function.GetSystemUserIDModeValue();

                dicOrderBy.Add(StringResources.StringResources.GetString2(920634), SortDepartment);

                dicOrderBy.Add(StringResources.StringResources.GetString2(920664), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920694)));
                dicOrderBy.Add(StringResources.StringResources.GetString2(920706), SortUserID);

                dicOrderBy.Add(StringResources.StringResources.GetString2(920732), StringResources.StringResources.GetString2(920758));
                dicOrderBy.Add(StringResources.StringResources.GetString2(920770), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920808)));
                dicOrderBy.Add(StringResources.StringResources.GetString2(920830), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(920868)));

                dicOrderBy.Add(StringResources.StringResources.GetString2(920892), StringResources.StringResources.GetString2(920926));

                dicOrderBy.Add(StringResources.StringResources.GetString2(920936), StringResources.StringResources.GetString2(920970));

                SortOrderSel.PopulateComboBox(dicOrderBy);
            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog("MainWindow", "PopulateComboBox()", StringResources.StringResources.GetString2(921076), e.ToString());
            }
        }
        #endregion

        #region Load Previously Entered value

        /// <summary>
        /// Restores the last saved choices for this user from JobCostAnalysisReport. The user table
        /// and all-users flag are set first, so that DisplayUser at the end shows the restored
        /// selection.
        /// </summary>
        protected void LoadPreviouslyEntered()
        {
            JobCostAnalysisReport xml = new JobCostAnalysisReport(systemUserID);

            UserSel.dtUser = xml.dtUser;
            UserSel.bAllUser = xml.bAllUser;

            SortOrderSel.cboOrderBy.SelectedIndex = xml.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = xml.CboDirection;

            chkGroupBy.IsChecked = xml.ChkGroupByDept;
            chkRateHr.IsChecked = xml.ChkRatePerHr;
            chkOriClocking.IsChecked = xml.ChkOriginalClock;

            // Index 0 is the custom range, the only case that restores explicit dates.
            // DateTime.Parse reads the stored strings, which SaveSettings writes as yyyy-MM-dd.
            // Any other index lets the date selector apply its own preset range.
            if (xml.CboDateSelectedIndex == 0)//custom date
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(xml.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(xml.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = xml.CboDateSelectedIndex;
            }

            UserSel.DisplayUser();
        }
        #endregion

        #region Save Settings
        /// <summary>
        /// Serializes the current choices into one delimited string and stores it under report ID
        /// "4007". LoadPreviouslyEntered reads it back through JobCostAnalysisReport. The order is:
        /// date index, start, end, users, sort index, direction index, then the three check box
        /// flags.
        /// </summary>
        protected void SaveSettings()
        {
            string DateIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime DateStart = DateSel.datStart.DateTime;
            DateTime DateEnd = DateSel.datEnd.DateTime;

            string cboOrderByIndex = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string cboDirectionIndex = SortOrderSel.cboDirection.SelectedIndex.ToString();

            string strAllUserID = string.Empty;
            // In all-users mode a fixed resource string replaces the user list. Otherwise each
            // selected user adds a UserID element followed by a separator, and RemoveLastChar
            // trims the end of the built string.
            if (UserSel.bAllUser)
                strAllUserID = StringResources.StringResources.GetString2(921128);
            else
            {
                foreach (DataRow row in UserSel.dtUser.Rows)
                {
                    string UserID = row["UserID"].ToString();
                    string UserName = row["UserName"].ToString();
                    string UserIDNTName = row["UserIDnUserName"].ToString();

                    string insUser = "<UserID>" + UserID + "</UserID>";
                    strAllUserID = strAllUserID + insUser + "<--->";

                }
                strAllUserID = clsCommon.RemoveLastChar(strAllUserID, 1);
            }


            // IsChecked is a nullable bool, so Convert.ToInt32 takes the object overload: ticked
            // gives 1, while unticked and null both give 0.
            string XML = DateIndex + "</Content/>"
            + DateStart.ToString("yyyy-MM-dd") + "</SplitText/>"
            + DateEnd.ToString("yyyy-MM-dd") + "</SplitText/>"
            + strAllUserID + "</SplitText/>"
            + cboOrderByIndex + "</SplitText/>"
            + cboDirectionIndex + "</SplitText/>"
            + Convert.ToInt32(chkGroupBy.IsChecked).ToString() + "</SplitText/>"
            + Convert.ToInt32(chkRateHr.IsChecked).ToString() + "</SplitText/>"
            + Convert.ToInt32(chkOriClocking.IsChecked).ToString();

            // An existing settings row for this user and report is updated; otherwise a new one is
            // inserted.
            if (Function.CheckReportExisted(systemUserID,"4007"))
            {
                Function.SaveReportSettingsSelectedField(systemUserID , XML , "4007");
            }
            else
            {
                Function.InsertReportSettingSelectedField(systemUserID , XML , "4007");
            }
        }

        #endregion

        #region Generate Report

        /// <summary>
        /// Captures all inputs on the UI thread, checks the date range, locks the buttons and
        /// starts the background worker. The export button is hidden until a new report with data
        /// prints.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnExportSeparateUser.Visibility = Visibility.Collapsed;

                // Passing null to BeginAnimation removes any running value animation; without it,
                // the animated value would override setting Value to 0.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                df_Start = DateSel.datStart;
                df_End = DateSel.datEnd;

                startDate = df_Start.DateTime;
                endDate = df_End.DateTime;

                // If either combo has no EditValue, ToString throws, and the catch shows the
                // no-records message and unlocks the buttons.
                sOrderBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                sDirection = SortOrderSel.cboDirection.EditValue.ToString();
                OrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                Direction = SortOrderSel.cboDirection.SelectedIndex;

                isGrouping = chkGroupBy.IsChecked == true;
                showRateHour = chkRateHr.IsChecked == true;
                hasData = true;

                OriClock = chkOriClocking.IsChecked == true ? 2 : 0;

                // A start date after the end date only shows a message; the worker is not started
                // and the buttons stay enabled.
                if (df_Start.DateTime > df_End.DateTime)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, StringResources.StringResources.GetString2(921376)), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                    Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                    Function.SetPercentPrgBar(prgBarGenerate, 20, 1);
                    IsGenerateReport(true);

                    Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                    // Detaching before attaching keeps exactly one subscription of each handler
                    // across repeated clicks on the same worker.
                    BackGrndWorker.DoWork -= BackGrndWorker_DoWork;
                    BackGrndWorker.DoWork += new DoWorkEventHandler(BackGrndWorker_DoWork);
                    BackGrndWorker.RunWorkerCompleted -= bw_RunWorkerCompleted;
                    BackGrndWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                    // While a previous run is still busy, the click does not start another one.
                    if (!BackGrndWorker.IsBusy)
                    {
                        BackGrndWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_Preview", "btnGenerate_Click", StringResources.StringResources.GetString2(921508), ex.ToString());
                IsGenerateReport(false);
            }
        }

        /// <summary>
        /// Runs on a worker thread. The thread culture is set to en-US so that culture-sensitive
        /// formatting and parsing done on this thread does not follow the UI language.
        /// </summary>
        private void BackGrndWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            DataTable ReportDataTable = null;

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            try
            {
                // Progress bar updates must be marshalled to the UI thread through the dispatcher.
                Application.Current.Dispatcher.Invoke(() => {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                });
                ReportDataTable = Function.Report_GetJobCostAnalysis(clsCommon.ToDate(startDate), clsCommon.ToDate(endDate), UserSel.GetUser(), OriClock, showRateHour, SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode, true);
                // A null table and a table with zero rows are both treated as having no data.
                if (ReportDataTable == null)
                {
                    hasData = false;
                }
                else if (ReportDataTable.Rows.Count <= 0)
                    hasData = false;

                // Invoke is synchronous, so e.Result is assigned before DoWork returns. With no
                // data, e.Result stays null, and the completion handler still builds the report
                // with HasData false.
                this.Dispatcher.Invoke(() =>
                {
                    if (hasData)
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
                        e.Result = ReportDataTable;
                    }
                    else
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                });
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("pnlReport_JobCostAnalysis", "btnGenerate_Click", StringResources.StringResources.GetString2(2013696), ex.ToString());
                });
                // Setting Cancel makes RunWorkerCompleted report Cancelled, so that handler only
                // unlocks the buttons and does not build a report.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread, so controls can be touched directly here.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled == true)
                {
                    IsGenerateReport(false);
                    return;
                }

                // The report's right-to-left settings default to No and switch to Yes only for a
                // right-to-left UI language.
                DevExpress.XtraReports.UI.RightToLeft rightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataTable dt = (DataTable)e.Result;

                #region New Report


                // The model carries the captured range strings, sort texts and indexes, options
                // and data flag that the report layout uses.
                _report = new AppLib.model.Report()
                    {
                        sLanguageCode = SystemSettings.LanguageCode,
                        sUserName = SystemSettings.SystemUserName,
                        gContentInName = MainWindow.gContentInName,
                        gContentOutName = MainWindow.gContentOutName,
                        sStartDate = df_Start.DateTime_String,
                        sEndDate = df_End.DateTime_String,
                        sSortBy = sOrderBy,
                        sDirection = sDirection,
                        IsGrouping = isGrouping,
                        ShowRateHour = showRateHour,
                        iOrderBy = OrderBy,
                        iDirection = Direction,
                        HasData = hasData
                    };
                rpt = new AppLib.Data.reports.rJobCostAnalysis(_report);
                       
                dtAll = (DataTable)e.Result;
                rpt.DataSource =  (DataTable)e.Result  ;
                // The report binds to the table under the member name "Report".
                rpt.DataMember = "Report";
                rpt.RightToLeft = rightToLeft;
                rpt.RightToLeftLayout = rightToLeftLayout;
                pnl.LoadUI(rpt, "");
                // Passing true asks DevExpress to build the pages in the background after the
                // viewer has been given the report.
                rpt.CreateDocument(true);
                #endregion

                rpt.AfterPrint += Rpt_AfterPrint;

                // Settings are saved only after a report has been built without an exception.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_JobCostAnalysis", "bw_RunWorkerCompleted", StringResources.StringResources.GetString2(921712), ex.ToString());
            }

            // These lines run after success and after a caught error; the cancelled branch has
            // already returned after unlocking the buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            IsGenerateReport(false);
        }

        #endregion

        #region Export

        /// <summary>
        /// The per-user export button is revealed only when the last run returned rows.
        /// </summary>
        private void Rpt_AfterPrint(object sender, EventArgs e)
        {
            if (hasData == true)
                btnExportSeparateUser.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Prefills row 0 of the scheduler template from the current controls, not from the last
        /// generated run, and opens the report options dialog.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string sUser = string.Empty;
            Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                DataTable dt = Function.GetAddReportScheduler();

                OriClock = chkOriClocking.IsChecked == true ? 2 : 0;

                dt.Rows[0]["ReportName"] = StringResources.StringResources.GetString2(921784);

                // In all-users mode IsAllUser is set to an empty string and the User column is
                // left unchanged. Otherwise User receives the same UserID list format that
                // SaveSettings builds.
                if (UserSel.bAllUser)
                {
                    dt.Rows[0]["IsAllUser"] = "";
                }
                else
                {
                    foreach (DataRow row in UserSel.dtUser.Rows)
                    {
                        string UserID = row["UserID"].ToString();
                        string UserName = row["UserName"].ToString();
                        string UserNameOnly = row["UserName"].ToString();

                        string insUser = "<UserID>" + UserID + "</UserID>";

                        sUser = sUser + insUser + "<--->";

                    }
                    sUser = clsCommon.RemoveLastChar(sUser, 1);
                    dt.Rows[0]["User"] = sUser;
                }
                dt.Rows[0]["SortBy"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0]["Direction"] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                // Setting1 holds the grouping flag as 0 or 1, Setting2 holds OriClock as 0 or 2,
                // and Setting3 holds the rate-per-hour flag as 0 or 1.
                dt.Rows[0]["Setting1"] = Convert.ToInt32(chkGroupBy.IsChecked);
                dt.Rows[0]["Setting2"] = OriClock;
                dt.Rows[0]["Setting3"] = Convert.ToInt32(chkRateHr.IsChecked);
                wReportOptions wReport = new wReportOptions();
                wReport.LoadAddFromReport(dt);
                wReport.LoadUI("");
                Cursor = System.Windows.Input.Cursors.Arrow;
                // A confirmation message appears only when the dialog is accepted and reports that
                // data was reloaded.
                if (wReport.ShowDialog() == true)
                {
                    if (wReport.ReloadData == true)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(922050)), System.Windows.MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                Cursor = System.Windows.Input.Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }
        
        /// <summary>
        /// Exports dtAll using the options captured at the last Generate. The user list, however,
        /// comes from the selector's current state.
        /// </summary>
        private void btnExportSeparateUser_Click(object sender, RoutedEventArgs e)
        {
            wExportSelectedUser exportPopup = new wExportSelectedUser();
            exportPopup.LoadUI(dtAll, StringResources.StringResources.GetString2(922110), false, false, new AppLib.model.Report() {IsGrouping = isGrouping, sStartDate = df_Start.DateTime_String, sEndDate = df_End.DateTime_String,
            sSortBy = sOrderBy, sDirection = sDirection, ShowRateHour = showRateHour, sLanguageCode = SystemSettings.LanguageCode, sUserName = SystemSettings.SystemUserName, HasData = hasData}, UserSel.GetUser(), false);
            exportPopup.ShowDialog();
        }
        #endregion

        #region Report State

        /// <summary>
        /// Sets the global report-running flag and the owning window's cursor, and enables or
        /// disables Generate and Add to Scheduler together.
        /// </summary>
        internal void IsGenerateReport(bool isGenerating)
        {
            Window win = Window.GetWindow(this);
            if (isGenerating)
            {
                SystemSettings.IsGenerateReport = true;
                win.Cursor = System.Windows.Input.Cursors.Wait;

                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                win.Cursor = System.Windows.Input.Cursors.Arrow;

                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
        #endregion
    }
}
