/*
 * Hosts the duty calendar detail report: it restores the user's saved options, lets the user pick
 * dates, rosters and sort order, and builds the report on a BackgroundWorker. Generate captures
 * the options into fields on the UI thread. The worker fetches the data set and posts progress
 * back through the dispatcher. The completion handler renders an rDutyCalendar into the shared
 * pnlReport viewer and then saves the options. Add to scheduler passes the same selections to a
 * scheduler dialog instead of running the report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.reports
{
    public partial class pnlReport_DutyCalendar : UserControl
    {
        #region variables
        /// <summary>
        /// Language in effect when the labels and sort combo were last filled; empty until the
        /// first LoadUI, so the first load always fills them.
        /// </summary>
        string sLanguageCode = string.Empty;
        string ReportType = "";
        /// <summary>
        /// The captured sort field and direction, the date range and ShowEmployee are set by
        /// btnGenerate_Click on the UI thread and read later by worker_DoWork, so they hold the
        /// options of the last Generate click.
        /// </summary>
        string sOrderField = string.Empty;
        string sDirection = string.Empty;
        bool ShowEmployee = false;
        int UserID = 0;
        DateTime DateFrom;
        DateTime DateTo;

        /// <summary>
        /// The single viewer placed in the main window's inner panel; every generated report is
        /// loaded into this same instance.
        /// </summary>
        private pnlReport pnl = new pnlReport();
        /// <summary>
        /// The report options object is replaced on each Generate click. The worker can clear
        /// HasData before the completion handler passes the object to the report.
        /// </summary>
        private AppLib.model.Report obj = new AppLib.model.Report();
        /// <summary>
        /// One worker is reused across clicks, so its handlers are detached and reattached on each
        /// click rather than stacked.
        /// </summary>
        BackgroundWorker worker = new BackgroundWorker();
        #endregion

        public pnlReport_DutyCalendar()
        {
            try
            {
                InitializeComponent();
            }
            catch
            { }
        }

        #region Load 
        /// <summary>
        /// Must run each time the panel is shown. It resets the selectors, hides the progress row,
        /// reloads the saved options and puts the viewer into the main window.
        /// </summary>
        public void LoadUI()
        {
            ReportType = "dutycalendardetailreport";
            DateSel.init();
            RosterSel.init();
            SortOrderSel.init();

            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            UserID = AppLib.IngressLib.SystemSettings.SystemUserID;

            // make sure not to re-populate when swithcing language
            if (sLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                ShowMultiLanguage();
                PopulateComboBox();
                sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }
            ShowOptions();

            MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("dutycalendardetailreport");
            MainWindow.layoutPanel_Inner.Content = pnl;

            DateSel.ReportType = ReportType;
        }

        private void ShowMultiLanguage()
        {
            // The all-rosters caption is written only when the selector is already in all-rosters
            // mode; ShowOptions later sets that mode from the saved settings.
            string allRoster = AppLib.lib.clsFuncs.PopulateMultilangual("allroster");
            if (RosterSel.bAllRoster) RosterSel.DisplayText(allRoster);
            gbOptions.Header = AppLib.lib.clsFuncs.PopulateMultilangual("options");
            chkEmployee.Content = AppLib.lib.clsFuncs.PopulateMultilangual("showemployeeid");
            btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual("generate");
            btnAddToScheduler.Content = AppLib.lib.clsFuncs.PopulateMultilangual("addtoscheduler");
        }

        private void PopulateComboBox()
        {
            try
            {
                // Keys are the sort expressions read back through cboOrderBy.EditValue in
                // btnGenerate_Click; a " DESC" suffix gives descending order. Values are the
                // captions shown in the list.
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("EmpNo", AppLib.lib.clsFuncs.PopulateMultilangual("employeeid"));
                data.Add("Work_DateTime", AppLib.lib.clsFuncs.PopulateMultilangual("datetimeasc"));
                data.Add("Work_DateTime DESC", "datetimedesc");
                data.Add("DepartmentAlias", "department");
                data.Add("DepartmentAlias DESC", AppLib.lib.clsFuncs.PopulateMultilangual("department"));
                data.Add("SectionAlias", AppLib.lib.clsFuncs.PopulateMultilangual("section"));
                data.Add("SectionAlias DESC", "section");
                data.Add("Timetable", "timetable");

                // Dictionary.Add throws on a repeated key, and any such exception is logged here
                // without stopping LoadUI.
                SortOrderSel.PopulateComboBox(data);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("pnlRptPayRollProcess~PopulateComboBox", "Populate combo data", "Exit 0", ex.ToString());
            }
        }

        private void ShowOptions()
        {
            // Reads this user's stored report settings, the same record that SaveSettings writes.
            AppLib.Data.model.DutyCalendarReport o = new AppLib.Data.model.DutyCalendarReport(UserID);
            RosterSel.dtGroupDutyRoster = o.dtDuty;
            RosterSel.bAllRoster = o.bAllDuty;
            SortOrderSel.cboOrderBy.SelectedIndex = o.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = o.CboDirection;
            chkEmployee.IsChecked = o.ChkUser;

            // Index 0 is the custom range: the stored start and end strings are parsed and shown.
            // Any other index is a preset that the date selector resolves itself.
            if (o.CboDateSelectedIndex == 0) // show date and time
            {
                DateSel.cboDate.SelectedIndex = 0; // use last remembered selected date index item 
                DateSel.datStart.DisplayDate(DateTime.Parse(o.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(o.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = o.CboDateSelectedIndex;
            }

            // Called after dtGroupDutyRoster and bAllRoster are assigned, so it shows the restored
            // roster choice.
            RosterSel.DisplayRoster();
        }

        #endregion Load

        #region Functions
        /// <summary>
        /// Serialises the current options into one semicolon-separated string: date option index,
        /// start and end as yyyy/MM/dd HH:mm, roster list, order index, direction index, then 1 or
        /// 0 for the employee box. It updates the existing DutyCalendar record for this user, or
        /// inserts one if none exists.
        /// </summary>
        protected void SaveSettings()
        {
            string Option = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime TimeFrom = DateSel.datStart.DateTime;
            DateTime TimeTo = DateSel.datEnd.DateTime;
            string OrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string Direction = SortOrderSel.cboDirection.SelectedIndex.ToString();


            string Roster = string.Empty;
            // A roster value of "0" stands for all rosters; otherwise each row's DutyRosterID is
            // written in square brackets.
            if (RosterSel.bAllRoster == true)
            {
                Roster = "0";
            }
            else
            {
                foreach (DataRow item in RosterSel.dtGroupDutyRoster.Rows)
                {
                    string DutyRosterID = item["DutyRosterID"].ToString();
                    string DutyRosterID1 = item["DutyRosterID1"].ToString();
                    string _new = "[" + DutyRosterID + "],";
                    Roster += _new + ",";
                }
                Roster = AppLib.lib.clsCommon.RemoveLastChar(Roster, 1);
            }

            string str = Option + ";" + TimeFrom.ToString("yyyy/MM/dd HH:mm") + ";" + TimeTo.ToString("yyyy/MM/dd HH:mm") + ";" + Roster + ";" + OrderBy + ";" + Direction + ";" + Convert.ToInt32(chkEmployee.IsChecked).ToString();
            if (AppLib.Data.Function.CheckReportExisted(UserID, "DutyCalendar"))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(UserID, str, "DutyCalendar");
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(UserID, str, "DutyCalendar");
            }
        }
        #endregion Functions

        #region Events
        /// <summary>
        /// Runs on the UI thread. It validates the range, captures all options into fields, locks
        /// the controls and starts the worker.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing any running animation on Value lets the bar restart at 0 instead of
                // continuing from the previous run.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                DateFrom = DateSel.DateFrom_DateTime;
                DateTo = DateSel.DateTo_DateTime;
                sOrderField = SortOrderSel.cboOrderBy.EditValue.ToString();
                sDirection = SortOrderSel.cboDirection.EditValue.ToString();
                ShowEmployee = (chkEmployee.IsChecked == true) ? true : false;

                // A start after the end stops here, before MouseEnable(true), so the buttons stay
                // enabled.
                if (DateFrom > DateTo)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_EndDateStartDate, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 20, 1);
                MouseEnable(true);

                obj = new AppLib.model.Report();
                // SetObjectReport fills the date range and sort settings into the new object. The
                // day-type contents from MainWindow are then added so the report can render each
                // kind of day.
                AppLib.lib.clsFuncs.SetObjectReport(obj, DateFrom, DateTo, false, sOrderField, sDirection);
                obj.ShowEmployee = ShowEmployee;
                obj.sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                obj.sUserName = AppLib.IngressLib.SystemSettings.SystemUserName;
                obj.gContentHoliday = MainWindow.gContentHoliday;
                obj.gContentOffday = MainWindow.gContentOffday;
                obj.gContentRestday = MainWindow.gContentRestday;
                obj.gContentWorkday = MainWindow.gContentWorkday;
                obj.HasData = true;
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Removing before adding keeps exactly one subscription per event even after many
                // clicks, so one run raises each handler once.
                worker.DoWork -= new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
                worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);

                worker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // If a previous run is still busy, no new run starts; the controls stay locked
                // until that run completes.
                if (!(worker.IsBusy))
                {
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog("pnlReport_DutyCalendar~btnGenerate_Click", "Handler generate click", "Exit 0", ex.ToString());
                MouseEnable(false);
            }
        }


        //worker do background process
        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Only this worker thread's culture is set to en-GB, which governs any
            // culture-dependent parsing or formatting done while fetching; the UI thread keeps its
            // own culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB"); System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
            try
            {
                // Dispatcher.Invoke blocks until the UI thread has run the lambda, so the bar is
                // updated before the query starts.
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 80, 4);
                }));

                // The query uses the date range and employee flag captured on the click, plus the
                // current roster selection and the user's role department.
                DataSet ds = AppLib.Data.Function.Report_GetDutyCalendar(DateFrom, DateTo, RosterSel.GetRosterID(), ShowEmployee, AppLib.IngressLib.SystemSettings.UserRoleDepartment);

                // With no tables, or an empty first table, the progress row is hidden and a
                // no-record message is shown. HasData is cleared, but the data set is still
                // returned, so the completion handler still builds the report.
                if (ds.Tables.Count == 0)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }));
                    obj.HasData = false;
                }
                else
                {
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                        }));
                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }));
                        obj.HasData = false;
                    }
                }

                if (ds != null)
                {
                    e.Result = ds;
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported and logged on the UI thread. Setting Cancel makes
                // e.Cancelled true in bw_RunWorkerCompleted, which then only unlocks the controls.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    AppLib.lib.clsFuncs.WriteErrorLog("pnlReport_DutyCalendar~bw_DoWork", "pnlReport_DutyCalendar: Creating Report", "Exit 0", ex.ToString());
                }));
                e.Cancel = true;
            }
            // Runs after both success and failure, moving the bar to 90 before the completion
            // handler sets 100.
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            }));
        }

        //worker_RunWorkerCompleted
        protected void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                {
                    MouseEnable(false);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft RTL = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout RTLLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                // Both the text direction and the layout mirroring follow the current UI language;
                // left-to-right is the default.
                if (AppLib.lib.clsFuncs.IsRightToLeftLanguage())
                {
                    RTL = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    RTLLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataSet ds = (DataSet)e.Result;

                AppLib.Data.reports.rDutyCalendar rpt = new AppLib.Data.reports.rDutyCalendar(obj);
                // The report binds to the table named "Work" in the returned data set.
                rpt.DataSource = ds; rpt.DataMember = "Work";
                rpt.RightToLeft = RTL;
                rpt.RightToLeftLayout = RTLLayout;
                // The report is handed to the shared viewer before CreateDocument builds its
                // pages.
                pnl.LoadUI(rpt, "");
                rpt.CreateDocument(true);
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog("pnlReport_DutyCalendar~bw_RunWorkerCompleted", "Finish creating report", "Exit 0", ex.ToString());
            }
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            MouseEnable(false);
        }

        /// <summary>
        /// Passes the current roster, sort and employee selections to the scheduler options dialog,
        /// which stores the report as a scheduled task instead of generating it now.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string RosterID = string.Empty;
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                DataTable dt = AppLib.Data.Function.GetAddReportScheduler();
                // The template row from GetAddReportScheduler is tagged with the duty calendar
                // detail report id; only row 0 is filled.
                dt.Rows[0]["Report"] = ((int)AppLib.Data.Language.enReport.S11_DutyCalendarDetail).ToString();
                // Roster ids are joined with commas, so rows 3 and 7 give "3,7," before
                // RemoveLastChar(…, 1) is applied.
                foreach (DataRow item in RosterSel.dtGroupDutyRoster.Rows)
                {
                    string DutyRosterID = item["RosterID"].ToString();
                    string _new = DutyRosterID;
                    RosterID += _new + ",";
                }
                RosterID = AppLib.lib.clsCommon.RemoveLastChar(RosterID, 1);
                dt.Rows[0]["SortOrderIndex"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                // The direction index is stored under SortOrderBy and the order index under
                // SortOrderIndex.
                dt.Rows[0]["SortOrderBy"] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0]["ShowEmployeeID"] = Convert.ToInt32(chkEmployee.IsChecked);
                dt.Rows[0]["GroupDutyID"] = RosterID;
                wReportOptions obj = new wReportOptions();
                obj.LoadAddFromReport(dt);
                obj.LoadUI("");
                // The wait cursor is cleared before the modal dialog opens. The catch clears it
                // too, since any failure here skips the dialog.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                if (obj.ShowDialog() == true)
                {
                    // The confirmation is shown only when the dialog returns true and reports that
                    // it saved a schedule.
                    if (obj.ReloadData)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("reportsentscheduleinfo"), MessageBoxImage.Information);
                    }
                }
            }
            catch
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        #endregion Events

        #region Options
        /// <summary>
        /// True locks the panel for a run: it sets the global IsGenerateReport flag, shows a wait
        /// cursor on the host window and disables both buttons. False reverses all three.
        /// </summary>
        private void MouseEnable(bool e)
        {
            Window w = Window.GetWindow(this);
            if (e == true)
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = true;
                w.Cursor = System.Windows.Input.Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = false;
                w.Cursor = System.Windows.Input.Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
        #endregion
    }
}
