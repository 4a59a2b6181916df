/*
 * Lets the user choose a date range, users, a sort order and display options, then produces either
 * a gross wages report or a weekly wages report in a viewer panel. LoadUI picks the mode, restores
 * that mode's saved choices and places the viewer into the main layout. btnGenerate_Click copies
 * the choices into fields and into clsWages/clsReport, then starts workerReport.
 * workerReport_DoWork fetches the DataSet off the UI thread and posts progress through the
 * Dispatcher. workerReport_RunWorkerCompleted binds the data to a report, shows it and saves the
 * choices. btnAddToScheduler_Click packs the same choices into a scheduler row and opens the
 * options dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Threading;
using System.ComponentModel;
using System.Data.SqlClient;
using Newtonsoft.Json;
using AppLib.lib;
using AppLib.Data;
using AppLib.Data.reports;
using AppLib.Data.model;
using AppLib;
using AppLib.IngressLib;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Ingress.reports
{
    public partial class pnlReport_GrossWages : UserControl
    {
        #region "Declaration"

        /// <summary>
        /// Language code the labels and sort list were last built for; LoadUI rebuilds them only
        /// when the current code differs from this value.
        /// </summary>
        string vLanguage = string.Empty;
        /// <summary>
        /// Report key for the current mode, "WeeklyWagesReport" or "GrossWagesReport"; it is handed
        /// to DateSel.ReportType, and the same strings key the saved settings.
        /// </summary>
        string vTransTime = "";
        string vSortName = "";
        string vDirection = "";
        /// <summary>
        /// Selects the mode: which settings load and save, which query runs, which report class is
        /// built and which scheduler name is used.
        /// </summary>
        Boolean vIsWeekly = false;
        /// <summary>
        /// These four flags are copied from the check boxes when Generate is clicked; the worker
        /// and the report setup read the copies.
        /// </summary>
        Boolean vIsGroupBy = false;
        Boolean vShowZeroHour = false;
        Boolean vShowRateHour = false;
        Boolean vShowJobCost = false;
        int vUserID = 0;
        /// <summary>
        /// Start and end of the report range, taken from DateSel on each Generate click and passed
        /// to the data query.
        /// </summary>
        DateTime vDate;
        DateTime vDateEnd;
        /// <summary>
        /// Viewer panel; LoadUI makes it the content of the inner layout panel, and the completion
        /// handler loads each built report into it.
        /// </summary>
        pnlReport pnl = new pnlReport();
        /// <summary>
        /// Replaced on every Generate click, so each run starts from fresh wage rates and report
        /// options.
        /// </summary>
        AppLib.model.Wages clsWages = new AppLib.model.Wages();
        AppLib.model.Report clsReport = new AppLib.model.Report();

        /// <summary>
        /// One worker serves every run; its handlers are re-attached on each click, and IsBusy
        /// stops overlapping starts.
        /// </summary>
        private BackgroundWorker workerReport = new BackgroundWorker();

        #endregion

        public pnlReport_GrossWages()
        {
            try
            {
                // Any exception from InitializeComponent is caught and discarded, so construction
                // still completes.
                InitializeComponent();
            }
            catch { }
        }

        #region "Private Sub"

        /// <summary>
        /// Prepares the panel for one mode. It initialises the three selectors, collapses the
        /// progress row to 0 px and records the mode and report key. In weekly mode the options
        /// group and check boxes are hidden, Generate moves to row 3 and the weekly settings are
        /// loaded. In gross mode the check boxes are shown in rows 0 to 3, Generate moves to row 4
        /// and the gross settings are loaded. DateSel.ReportType is set last, after the saved date
        /// selection has been applied.
        /// </summary>
        public void LoadUI(bool isWeekly)
        {
            this.DateSel.init();
            this.UserSel.init(false);
            this.SortOrderSel.init();
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            vIsWeekly = isWeekly;
            if (vIsWeekly)
            {
                vTransTime = "WeeklyWagesReport";
            }
            else
            {
                vTransTime = "GrossWagesReport";
            }

            vUserID = SystemSettings.SystemUserID;
            // Rebuilding only on a language change keeps repeated calls from re-populating the
            // sort combo and labels in the same language.
            if (vLanguage != SystemSettings.LanguageCode)
            {
                loadSortOrder();
                loadUI();
                vLanguage = SystemSettings.LanguageCode;
            }


            if (isWeekly)
            {
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("weekly_wages");
                gbOption.Visibility = Visibility.Collapsed;
                chkGroupBy.Visibility = Visibility.Hidden;
                chkZeroHour.Visibility = Visibility.Hidden;
                chkRateHr.Visibility = Visibility.Hidden;
                chkJobCost.Visibility = Visibility.Hidden;
                // Row 3 is the row gbOption uses in gross mode; gbOption is collapsed here, so
                // Generate takes its place.
                Grid.SetRow(btnGenerate, 3);
                loadWeeklySettings();
            }
            else
            {
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("gross_wages");
                gbOption.Visibility = Visibility.Visible;
                chkGroupBy.Visibility = Visibility.Visible;
                chkZeroHour.Visibility = Visibility.Visible;
                chkRateHr.Visibility = Visibility.Visible;
                chkJobCost.Visibility = Visibility.Visible;
                Grid.SetRow(gbOption, 3);
                Grid.SetRow(chkGroupBy, 0);
                Grid.SetRow(chkZeroHour, 1);
                Grid.SetRow(chkRateHr, 2);
                Grid.SetRow(chkJobCost, 3);
                Grid.SetRow(btnGenerate, 4);

                loadSettings();
            }

            MainWindow.layoutPanel_Inner.Content = pnl;

            DateSel.ReportType = vTransTime;
        }

        /// <summary>
        /// Applies translated texts to the option labels and buttons; when all users are selected,
        /// the user selector shows the translated "All" instead of a list.
        /// </summary>
        private void loadUI()
        {
            string sAll = clsFuncs.PopulateMultilangual("All");

            if (UserSel.bAllUser)
                UserSel.DisplayText(sAll);

            gbOption.Header = clsFuncs.PopulateMultilangual("Option");
            chkGroupBy.Content = clsFuncs.PopulateMultilangual("Group By Department");
            chkRateHr.Content = clsFuncs.PopulateMultilangual("Show Wages Rate Per Hour");
            chkZeroHour.Content = clsFuncs.PopulateMultilangual("Show Zero Hour Employees");
            chkJobCost.Content = clsFuncs.PopulateMultilangual("Show Job Cost");
            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add To Scheduler");
        }

        /// <summary>
        /// Fills the sort combo. Each key is a column expression and each value is its display
        /// text; the first and third entries take their text and key from the system user-ID mode.
        /// Saved settings and scheduler rows store the combo's selected index, not the key, so the
        /// position of each entry matters.
        /// </summary>
        private void loadSortOrder()
        {
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                string vDefName = Function.GetSystemUserIDModeLanguage();
                string vDefValue = Function.GetSystemUserIDModeValue();

                data.Add("txp", vDefName);
                data.Add("[Ingress_User].[UserName]", clsFuncs.PopulateMultilangual("User Name"));
                data.Add("Ingress_User.UserID", vDefValue);
                data.Add("[Ingress_Userrole].[RoleName]", "User Role");
                data.Add("[Ingress_UserDept].[Description]", clsFuncs.PopulateMultilangual("Department"));
                data.Add("[Ingress_UserGrp].[Description]", clsFuncs.PopulateMultilangual("Group"));
                data.Add("[Ingress_UserPos].[Description]", "Position");
                data.Add("[Ingress_UserCompany].[Description]", "Company");

                SortOrderSel.PopulateComboBox(data);
            }
            catch (Exception ex)
            {
                // A failure here is only logged, under the name "pnlReport_Wages", and the combo
                // keeps whatever it held before.
                AppLib.lib.clsFuncs.WriteErrorLog("pnlReport_Wages", ".LoadSortOrder()", "ex", ex.ToString());
            }
        }

        /// <summary>
        /// Restores the gross report choices stored for vUserID: user selection, sort indexes, the
        /// four flags and the date choice.
        /// </summary>
        private void loadSettings()
        {
            GrossWagesReport model = new GrossWagesReport(vUserID);
            UserSel.dtUser = model.dtUser;
            UserSel.bAllUser = model.bAllUser;
            SortOrderSel.cboOrderBy.SelectedIndex = model.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = model.CboDirection;
            chkGroupBy.IsChecked = (model.ChkGroupByDept);
            chkZeroHour.IsChecked = (model.ChkShowZeroHour);
            chkRateHr.IsChecked = (model.ChkRatePerHr);
            chkJobCost.IsChecked = (model.ChkJobCost);
            // Only date index 0 applies the stored start and end strings; for any other index only
            // the selection is restored. DateTime.Parse throws on an unparsable string, and
            // nothing here catches it, so the exception reaches the caller of LoadUI.
            if (model.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(model.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(model.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = model.CboDateSelectedIndex;
            }
            // Called after dtUser and bAllUser are set, so the selector displays the restored
            // selection.
            UserSel.DisplayUser();
        }

        /// <summary>
        /// Same as loadSettings but for the weekly report, which stores no option flags.
        /// </summary>
        private void loadWeeklySettings()
        {
            WeeklyWagesReport model = new WeeklyWagesReport(vUserID);
            UserSel.dtUser = model.dtUser;
            UserSel.bAllUser = model.bAllUser;
            SortOrderSel.cboOrderBy.SelectedIndex = model.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = model.CboDirection;
            if (model.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(model.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(model.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = model.CboDateSelectedIndex;
            }
            UserSel.DisplayUser();
        }

        /// <summary>
        /// Saves the current gross choices as one comma-joined string: date index, start and end as
        /// yyyy-MM-dd, user list, order index, direction index, then group-by, zero-hour, rate and
        /// job-cost as 0 or 1. Convert.ToInt32 on a checked box gives 1, and on an unchecked or
        /// null one gives 0.
        /// </summary>
        protected void SaveSettingsGross()
        {
            string sCboDate = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dteStart = DateSel.datStart.DateTime;
            DateTime dteEnd = DateSel.datEnd.DateTime;
            string sOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string userIDList = string.Empty;
            // "*" stands for all users. Otherwise each user becomes {"UserID":"n"}, so users 5 and
            // 9 give {"UserID":"5"},{"UserID":"9"}. Because this list contains commas itself, the
            // number of comma-separated pieces in the settings string changes with the number of
            // selected users.
            if (UserSel.bAllUser)
            {
                userIDList = "*";
            }
            else
            {
                foreach (DataRow dr in UserSel.dtUser.Rows)
                {
                    string userID = dr["userID"].ToString();
                    string deptID = dr["deptID"].ToString();
                    string groupID = dr["groupID"].ToString();
                    string codeOV = "{\"UserID\":\"" + userID + "\"},";
                    userIDList = userIDList + codeOV;
                }
                // Each loop pass appends a trailing comma; this trims the one left after the last
                // user.
                userIDList = clsCommon.RemoveLastChar(userIDList, 1);
            }

            string settings = sCboDate + "," + dteStart.ToString("yyyy-MM-dd") + ","
                        + dteEnd.ToString("yyyy-MM-dd") + ","
            + userIDList + "," + sOrderBy + "," + sDirection + "," + Convert.ToInt32(chkGroupBy.IsChecked).ToString()
            + "," + Convert.ToInt32(chkZeroHour.IsChecked).ToString() + "," + Convert.ToInt32(chkRateHr.IsChecked).ToString()
            + "," + Convert.ToInt32(chkJobCost.IsChecked).ToString();

            // Updates the stored row when one exists for this user and report key, otherwise
            // inserts one, so each user keeps one settings row per report.
            if (Function.CheckReportExisted(vUserID, "GrossWagesReport"))
                Function.SaveReportSettingsSelectedField(vUserID, settings, "GrossWagesReport");
            else
                Function.InsertReportSettingSelectedField(vUserID, settings, "GrossWagesReport");
        }

        /// <summary>
        /// Weekly counterpart of SaveSettingsGross: the first six fields in the same order and
        /// format, without the four flags.
        /// </summary>
        protected void SaveSettingsWeekly()
        {
            string sCboDate = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dteStart = DateSel.datStart.DateTime;
            DateTime dteEnd = DateSel.datEnd.DateTime;
            string sOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string userIDList = string.Empty;
            if (UserSel.bAllUser)
            {
                userIDList = "*";
            }
            else
            {
                foreach (DataRow dr in UserSel.dtUser.Rows)
                {
                    string userID = dr["userID"].ToString();
                    string deptID = dr["deptID"].ToString();
                    string groupID = dr["groupID"].ToString();
                    string codeOV = "{\"UserID\":\"" + userID + "\"},";
                    userIDList = userIDList + codeOV;
                }
                userIDList = clsCommon.RemoveLastChar(userIDList, 1);
            }

            string settings = sCboDate + "," + dteStart.ToString("yyyy-MM-dd") + ","
                + dteEnd.ToString("yyyy-MM-dd")
            + "," + userIDList + "," + sOrderBy + "," + sDirection;

            if (Function.CheckReportExisted(vUserID, "WeeklyWagesReport"))
                Function.SaveReportSettingsSelectedField(vUserID, settings, "WeeklyWagesReport");
            else
                Function.InsertReportSettingSelectedField(vUserID, settings, "WeeklyWagesReport");
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A running animation on Value overrides local values in WPF; clearing it first
                // lets the reset to 0 take effect.
                prgBarGenerate.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;

                // Opens the progress row to 40 px; the worker and the completion handler collapse
                // it again.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                vDate = DateTime.Now;
                vDateEnd = DateTime.Now;
                clsWages = new AppLib.model.Wages();
                clsReport = new AppLib.model.Report();
                DayOfWeek vFirstDayOfWeek = SystemSettings.FirstDayOfWeek;
                vDate = DateSel.datStart.DateTime;
                vDateEnd = DateSel.datEnd.DateTime;
                // Sort name and direction are taken from EditValue here, while saved settings and
                // scheduler rows use SelectedIndex.
                vSortName = SortOrderSel.cboOrderBy.EditValue.ToString();
                vDirection = SortOrderSel.cboDirection.EditValue.ToString();

                // A null (indeterminate) check box counts as false.
                vIsGroupBy = (chkGroupBy.IsChecked == true ? true : false);
                vShowZeroHour = (chkZeroHour.IsChecked == true ? true : false);
                vShowRateHour = (chkRateHr.IsChecked == true ? true : false);
                vShowJobCost = (chkJobCost.IsChecked == true ? true : false);

                // A start later than the end stops here, before the buttons are disabled or the
                // worker starts.
                if (vDate > vDateEnd)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }


                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                // Disables Generate and Add To Scheduler and shows the wait cursor until the
                // completion handler or the catch below re-enables them.
                SetPnlVisible(true);

                // Wage rates for work, overtime and differential overtime for each day type
                // (workday, holiday, rest day, off day) come from MainWindow. The gross query and
                // rGrossWages both receive this object.
                clsWages.WD_Work = MainWindow.gWorkday_Wages_WorkHour;
                clsWages.WD_OT = MainWindow.gWorkday_Wages_OTHour;
                clsWages.WD_DiffOT = MainWindow.gWorkday_Wages_DiffOTHour;
                clsWages.HD_Work = MainWindow.gHoliday_Wages_WorkHour;
                clsWages.HD_OT = MainWindow.gHoliday_Wages_OTHour;
                clsWages.HD_DiffOT = MainWindow.gHoliday_Wages_DiffOTHour;
                clsWages.RD_Work = MainWindow.gRestday_Wages_WorkHour;
                clsWages.RD_OT = MainWindow.gRestday_Wages_OTHour;
                clsWages.RD_DiffOT = MainWindow.gRestday_Wages_DiffOTHour;
                clsWages.OD_Work = MainWindow.gOffday_Wages_WorkHour;
                clsWages.OD_OT = MainWindow.gOffday_Wages_OTHour;
                clsWages.OD_DiffOT = MainWindow.gOffday_Wages_DiffOTHour;
                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                clsFuncs.SetObjectReport(clsReport, vDate, vDateEnd, vIsGroupBy, vSortName, vDirection);

                clsReport.sLanguageCode = SystemSettings.LanguageCode;
                clsReport.sUserName = SystemSettings.SystemUserName;
                clsReport.gContentHoliday = MainWindow.gContentHoliday;
                clsReport.gContentOffday = MainWindow.gContentOffday;
                clsReport.gContentRestday = MainWindow.gContentRestday;
                clsReport.gContentWorkday = MainWindow.gContentWorkday;
                clsReport.ShowRateHour = vShowRateHour;
                clsReport.dStartDate = vDate;
                clsReport.dEndDate = vDateEnd;
                clsReport.ShowJobCost = vShowJobCost;
                // Starts each run as having data; the worker sets it to false when the query
                // returns no rows.
                clsReport.HasData = true;
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Removing a handler that is not attached does nothing, so remove-then-add leaves
                // each handler attached once. Adding alone would stack copies and run DoWork
                // several times per start.
                workerReport.DoWork -= new DoWorkEventHandler(workerReport_DoWork);
                workerReport.DoWork += new DoWorkEventHandler(workerReport_DoWork);
                workerReport.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(workerReport_RunWorkerCompleted);
                workerReport.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerReport_RunWorkerCompleted);

                // RunWorkerAsync throws when the worker is still busy, so a click during a run
                // starts nothing new.
                if (!workerReport.IsBusy)
                {
                    workerReport.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Any failure while preparing the run shows the no-record message, is logged, and
                // re-enables the buttons.
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound,
                                AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Hand);

                AppLib.lib.clsFuncs.WriteErrorLog("btnGenerate_Click", "", "Msg_NoRecordFound", ex.ToString());
                SetPnlVisible(false);
            }
        }

        /// <summary>
        /// Runs on a background thread. Setting en-GB as the thread culture makes culture-sensitive
        /// formatting and parsing inside the data calls use that culture, whatever the UI thread
        /// uses.
        /// </summary>
        void workerReport_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");

            try
            {
                // The progress bar belongs to the UI thread, so updates from here go through
                // Dispatcher.Invoke, which waits until the update has run.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                }));
                DataSet dsRpt = new DataSet();

                // Weekly mode queries only the range, the selected users and the role department;
                // gross mode also passes the three display flags and the wage rates.
                if (vIsWeekly)
                {
                    dsRpt = Function.Report_GetWeeklyWages(vDate, vDateEnd, UserSel.GetUser(), SystemSettings.UserRoleDepartment, true);
                }
                else
                {
                    dsRpt = Function.Report_GetGrossWages(vDate, vDateEnd, UserSel.GetUser(), SystemSettings.UserRoleDepartment, vShowZeroHour, vShowRateHour, vShowJobCost, clsWages, true);
                }

                // The Count check runs first, so Tables[0] is never read from an empty DataSet.
                // With no rows the progress row is collapsed and a message is shown. HasData
                // becomes false, but the result is still returned, so the completion handler
                // builds a report without data.
                if (dsRpt.Tables.Count <= 0 || dsRpt.Tables[0].Rows.Count == 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));
                    this.Dispatcher.Invoke(() => { MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information); });
                    clsReport.HasData = false;
                }

                if (dsRpt != null)
                {
                    e.Result = dsRpt;
                }
            }
            catch (Exception ex)
            {
                // The message box and log write are marshalled to the UI thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound,
                                    AppLib.IngressLib.SystemSettings.SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
                    AppLib.lib.clsFuncs.WriteErrorLog("Exception", "btnFilter_Click", "event", ex.ToString());
                }));
                // Setting Cancel makes e.Cancelled true in the completion handler, which then
                // returns before reading e.Result.
                e.Cancel = true;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            }));
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends. A cancelled run only re-enables the buttons.
        /// Reading e.Result rethrows an exception that escaped DoWork, and the catch below handles
        /// it.
        /// </summary>
        void workerReport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                {
                    SetPnlVisible(false);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft vRightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout vRightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                // For right-to-left languages, both text direction and layout of the report are
                // mirrored.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    vRightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    vRightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataSet dsRpt = (DataSet)e.Result;
                if (vIsWeekly)
                {
                    rWeeklyWagesReport rpt = new rWeeklyWagesReport(clsReport);
                    rpt.DataSource = dsRpt;
                    // DataMember picks the table the report binds to, so "Weekly_Wages" and
                    // "Gross_Wages" must match table names in the DataSet each query returns.
                    rpt.DataMember = "Weekly_Wages";
                    rpt.RightToLeft = vRightToLeft;
                    rpt.RightToLeftLayout = vRightToLeftLayout;
                    pnl.LoadUI(rpt, "");
                    rpt.CreateDocument(true);
                    // Settings are saved only after the report is built; a failure while building
                    // goes to the catch and leaves the stored settings unchanged.
                    SaveSettingsWeekly();
                }
                else
                {
                    rGrossWages rpt = new rGrossWages(clsReport, clsWages);
                    rpt.DataSource = dsRpt;
                    rpt.DataMember = "Gross_Wages";
                    rpt.RightToLeft = vRightToLeft;
                    rpt.RightToLeftLayout = vRightToLeftLayout;
                    pnl.LoadUI(rpt, "");
                    rpt.CreateDocument(true);
                    SaveSettingsGross();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound,
                                AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                AppLib.lib.clsFuncs.WriteErrorLog("workerReport_RunWorkerCompleted", "", "Msg_NoRecordFound", ex.ToString());
            }

            // Runs after success and after the catch alike, so the progress row closes and the
            // buttons come back either way.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetPnlVisible(false);
        }



        /// <summary>
        /// Copies the current choices into the first row of the scheduler template and opens the
        /// report options dialog with it. Gross mode also copies the four flags as 0 or 1. If the
        /// template has no rows, Rows[0] throws; the catch only logs it and restores the cursor.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            // Collects the selected users in the same {"UserID":"n"} list format that the settings
            // strings use.
            string gAttendanceIDList = string.Empty;
            this.Cursor = Cursors.Wait;
            try
            {

                DataTable dtAddJob = Function.GetAddReportScheduler();
                if (vIsWeekly)
                {
                    dtAddJob.Rows[0]["ReportName"] = "Weekly";
                }
                else
                {
                    dtAddJob.Rows[0]["ReportName"] = "Wages";
                    dtAddJob.Rows[0]["IsGroup"] = Convert.ToInt32(chkGroupBy.IsChecked);
                    dtAddJob.Rows[0]["IsShowZeroHourEmployees"] = Convert.ToInt32(chkZeroHour.IsChecked);
                    dtAddJob.Rows[0]["IsShowWagesRate"] = Convert.ToInt32(chkRateHr.IsChecked);
                    dtAddJob.Rows[0]["IsShowJobCost"] = Convert.ToInt32(chkJobCost.IsChecked);
                }

                if (UserSel.bAllUser)
                {
                    // All users is stored here as an empty string, whereas the saved report
                    // settings use "*".
                    dtAddJob.Rows[0]["UserIDList"] = "";
                }
                else
                {
                    foreach (DataRow dr in UserSel.dtUser.Rows)
                    {
                        string userID = dr["userID"].ToString();
                        string deptID = dr["deptID"].ToString();
                        string groupID = dr["groupID"].ToString();
                        string codeOV = "{\"UserID\":\"" + userID + "\"},";
                        gAttendanceIDList = gAttendanceIDList + codeOV;
                    }
                    gAttendanceIDList = clsCommon.RemoveLastChar(gAttendanceIDList, 1);
                    dtAddJob.Rows[0]["UserIDList"] = gAttendanceIDList;
                }
                dtAddJob.Rows[0]["Orderby"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dtAddJob.Rows[0]["Direction"] = SortOrderSel.cboDirection.SelectedIndex.ToString();

                wReportOptions wOpt = new wReportOptions();
                wOpt.LoadAddFromReport(dtAddJob);
                wOpt.LoadUI("");
                // The wait cursor is cleared before the modal dialog opens, so it does not stay on
                // while the user works in the dialog.
                this.Cursor = Cursors.Arrow;
                bool? res = wOpt.ShowDialog();
                // A confirmation appears only when the dialog returns true and reports that it
                // changed data.
                if (res == true)
                {
                    if (wOpt.ReloadData == true)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule Report Added"), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                AppLib.lib.clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }



        /// <summary>
        /// enable/disable the generate and scheduler buttons and set the wait cursor
        /// </summary>
        private void SetPnlVisible(bool bIsVisible)
        {
            // Window.GetWindow returns null when the control is not inside a window, so this may
            // only run while the panel is hosted. IsGenerateReport mirrors the busy state in the
            // shared settings.
            Window parent = Window.GetWindow(this);
            if (bIsVisible)
            {
                SystemSettings.IsGenerateReport = true;
                parent.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                parent.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }


        #endregion
    }
}
