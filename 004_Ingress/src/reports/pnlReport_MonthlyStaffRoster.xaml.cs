/*
 * Collects options for a monthly staff roster report (date range, rosters, designation, sort
 * order, schedule-count flag), runs the query on a BackgroundWorker and shows the resulting
 * DataTable in a DevExpress report hosted by a shared preview panel. LoadUI must run first: it
 * initializes the selector controls, translates captions when the language changed, restores the
 * user's saved options and places the preview panel in the main window. btnGenerate_Click copies
 * control values into fields that the worker and completion handler then read. After a report is
 * built, the options are saved back so the next LoadUI restores them. SetEnableDisable brackets
 * each run by toggling the buttons, the window cursor and a global generating flag.
 */
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace Ingress.reports
{
    public partial class pnlReport_MonthlyStaffRoster : UserControl
    {
        /// <summary>
        /// Language code the captions were last translated into; it starts empty, so the first
        /// LoadUI always translates and fills the combo boxes.
        /// </summary>
        string selectedlanguage;

        /// <summary>
        /// Key under which options are saved and loaded, and the report type handed to DateSel.
        /// </summary>
        string sReportType;
        string sSortBy;
        string sDirection;
        int User_ID;

        /// <summary>
        /// Both are set on the UI thread at click time; the worker sets HasData to false when the
        /// query returns no rows, and the completion handler passes both to the report.
        /// </summary>
        bool ShowScheduleCount;
        bool HasData;

        /// <summary>
        /// Captured from the date selector at click time, so the worker and completion handler use
        /// the same range.
        /// </summary>
        DateTime dToDate;
        DateTime dFromDate;

        /// <summary>
        /// One preview panel instance is reused for every generated report.
        /// </summary>
        pnlReport pnl;
        /// <summary>
        /// A single worker is reused across clicks; its handlers are re-attached on each click.
        /// </summary>
        BackgroundWorker bgworker;

        public pnlReport_MonthlyStaffRoster()
        {
            try
            {
                InitializeComponent();
            }
            catch
            {
            }

            selectedlanguage = "";
            sReportType = "";
            sSortBy = "";
            sDirection = "";
            User_ID = 0;
            ShowScheduleCount = false;
            // HasData starts true and is reset to true before every run.
            HasData = true;

            pnl = new pnlReport();
            bgworker = new BackgroundWorker();
        }

        public void LoadUI()
        {
            //Initialize variable
            sReportType = clsLanguage.MonthlyStaffRoster;
            // The selectors are initialized before fRetrieveGenerateSetting writes saved values
            // into them.
            DateSel.init();
            RosterSel.init();
            SortOrderSel.init();

            // The progress row stays collapsed until a run starts; btnGenerate_Click opens it to
            // 40 pixels.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            User_ID = SystemSettings.SystemUserID;
            // Captions and sort combo items are rebuilt only when the language changed since the
            // last LoadUI.
            if (selectedlanguage != SystemSettings.LanguageCode)
            {
                Language();
                loadComboBox();
                selectedlanguage = SystemSettings.LanguageCode;
            }

            // Runs after loadComboBox so the saved SelectedIndex values point at items that
            // already exist.
            fRetrieveGenerateSetting();

            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Generate Report Option");
            MainWindow.layoutPanel_Inner.Content = pnl;
            DateSel.ReportType = sReportType;
        }

        private void Language()
        {
            string sOption = clsFuncs.PopulateMultilangual("Component Option");

            // The roster selector's text is replaced only while all rosters are selected.
            if (RosterSel.bAllRoster)
            {
                RosterSel.DisplayText(sOption);
            }          

            gbDesignation.Header = clsFuncs.PopulateMultilangual("Designation");
            gbOption.Header = clsFuncs.PopulateMultilangual("Report Option");
            chkScheduleCount.Content = clsFuncs.PopulateMultilangual("Show Schedule Count");
            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add To Scheduler");
        }

        private void loadComboBox()
        {
            try
            {
                // The keys number each text and value, so "OrderByText1" (Staff ID) pairs with
                // "OrderByValue1" ("Staff_ID") and "DirectionText1" with "DESC"; only the texts
                // are translated, the values stay fixed.
                Dictionary<string, string> oCbo_OrderBy = new Dictionary<string, string>();
                oCbo_OrderBy.Add("OrderByText0", clsFuncs.PopulateMultilangual("Staff Full Name"));
                oCbo_OrderBy.Add("OrderByText1", clsFuncs.PopulateMultilangual("Staff ID"));
                oCbo_OrderBy.Add("OrderByValue0", "Staff_Name");
                oCbo_OrderBy.Add("OrderByValue1", "Staff_ID");
                oCbo_OrderBy.Add("DirectionText0", clsFuncs.PopulateMultilangual("Ascending"));
                oCbo_OrderBy.Add("DirectionText1", clsFuncs.PopulateMultilangual("Descending"));
                oCbo_OrderBy.Add("DirectionValue0", "ASC");
                oCbo_OrderBy.Add("DirectionValue1", "DESC");

                SortOrderSel.PopulateComboBox(oCbo_OrderBy);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Report", "pnlReport_MonthlyStaffRoster", "loadComboBox()", ex.ToString());
            }
        }

        private void fRetrieveGenerateSetting()
        {
            // Built from the user ID, this object supplies the options saved by SaveSettings for
            // this user.
            MonthlyStaffRosterReport obj = new MonthlyStaffRosterReport(User_ID);

            RosterSel.dtGroupDutyRoster = obj.dtDuty;
            RosterSel.bAllRoster = obj.bAllDuty;

            SortOrderSel.cboOrderBy.SelectedIndex = obj.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = obj.CboDirection;      
            chkScheduleCount.IsChecked = obj.ChkScheCount;

            // Index 0 uses the stored explicit start and end dates; any other index lets the date
            // selector work out the range itself through its selection-changed event.
            if (obj.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;    // this is to fire selected change event
                DateSel.datStart.DisplayDate(DateTime.Parse(obj.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(obj.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = obj.CboDateSelectedIndex;  // this is to fire selected change event
            }

            // Rosters and designation are shown only after the roster table and all-rosters flag
            // above are set.
            RosterSel.DisplayRoster();
            cboDesignation.GetDesignation(obj.sDesignation);
        }

        protected void SaveSettings()
        {
            string sDateType = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dStart = DateSel.datStart.DateTime;
            DateTime dEnd = DateSel.datEnd.DateTime;
            string iCboSortOrder = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string iCboDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string sRosterID = string.Empty;
            string sDesignation = string.Empty;

            // When all rosters are selected the literal "All" is stored instead of an ID list.
            if (RosterSel.bAllRoster)
            {
                sRosterID = "All";
            }
            else
            {
                // IDs are joined with commas: rows with IDs 3 and 7 give "3,7," and RemoveLastChar
                // trims it to "3,7".
                foreach (DataRow row in RosterSel.dtGroupDutyRoster.Rows)
                {
                    string _RosterID = row["Roster_ID"].ToString();
                    string _RosterName = row["Roster_Name"].ToString();

                    string tempID = _RosterID;
                    sRosterID += tempID + ",";
                }
                sRosterID = clsCommon.RemoveLastChar(sRosterID, 1);
            }

            // An empty designation is stored as a single space, so the last field of the settings
            // string is never empty.
            if (String.IsNullOrWhiteSpace(cboDesignation.ReturnSelectedString)) { sDesignation = " "; } else { sDesignation = cboDesignation.ReturnSelectedString; }
            // Field order is date type, start, end, roster IDs, sort index, direction index,
            // schedule flag (0 or 1), designation; the roster list adds its own commas, so the
            // field count grows with the number of rosters.
            string sValue = sDateType + "," + dStart.ToString("yyyy-MM-dd") + "," + dEnd.ToString("yyyy-MM-dd") + "," + sRosterID + "," +
                iCboSortOrder + "," + iCboDirection + "," + Convert.ToInt32(chkScheduleCount.IsChecked).ToString()+ "," + sDesignation;

            // Updates the user's existing settings row for this report type, or inserts one the
            // first time.
            if (Function.CheckReportExisted(User_ID, sReportType))
            {
                Function.SaveReportSettingsSelectedField(User_ID, sValue, sReportType);
            }
            else
            {
                Function.InsertReportSettingSelectedField(User_ID, sValue, sReportType);
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the animation on Value first is needed because a running WPF animation
                // would override the local reset to 0.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                dFromDate = DateSel.datStart.DateTime;
                dToDate = DateSel.datEnd.DateTime;
                // A null EditValue throws here, which lands in the catch below and re-enables the
                // buttons.
                sSortBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                sDirection = SortOrderSel.cboDirection.EditValue.ToString();

                ShowScheduleCount = chkScheduleCount.IsChecked == true;
              
                HasData = true;

                // Only a reversed range is rejected; equal start and end dates are allowed.
                if (dFromDate > dToDate)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "From Date should be earlier than To Date."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                    Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                    Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                    SetEnableDisable(true);

                    Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                    // Removing before adding keeps each handler attached exactly once however many
                    // times the button is clicked.
                    bgworker.DoWork -= bgworker_DoWork;
                    bgworker.DoWork += bgworker_DoWork;
                    bgworker.RunWorkerCompleted -= bgworker_RunWorkerCompleted;
                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;

                    // While a previous run is still busy no new run starts, though the buttons are
                    // already disabled above.
                    if (!bgworker.IsBusy)
                    {
                        bgworker.RunWorkerAsync();
                    }

                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("Report", "pnlReport_MonthlyStaffRoster", "Btn Generate", ex.ToString());
                SetEnableDisable(false);
            }
        }

        void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Cancelled is true when DoWork set e.Cancel after an exception; the error was
                // already shown there, so only the buttons are restored and e.Result is never
                // read.
                if (e.Cancelled)
                {
                    SetEnableDisable(false);
                    return;
                }

                // for reverse display
                DevExpress.XtraReports.UI.RightToLeft reverse = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout reverseLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                // Right-to-left languages mirror both the report text and its layout.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    reverse = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    reverseLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }
                // for reverse display
                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                // DoWork sets e.Result whenever it is not cancelled, including the zero-row case,
                // so an empty table still produces a report with HasData false.
                DataTable dt = (DataTable)e.Result;

                // Sort and schedule options come from the fields captured at click time, not from
                // the controls now.
                AppLib.Data.reports.rMonthlyStaffRoster rAT = new AppLib.Data.reports.rMonthlyStaffRoster(new AppLib.model.Report()
                {
                    sSortBy = sSortBy,
                    sDirection = sDirection,
                    dStartDate = dFromDate,
                    ShowScheduleCount = ShowScheduleCount,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = HasData
                }, "M");

                rAT.DataSource = dt;
                // The data member name matches the query method used in DoWork.
                rAT.DataMember = "Report_GetMonthlyStaffRoster";
                rAT.RightToLeft = reverse;
                rAT.RightToLeftLayout = reverseLayout;

                // The report is handed to the preview panel before its document is created.
                pnl.LoadUI(rAT, "");
                rAT.CreateDocument(true);

                // Settings are saved only after a report was built; an exception above skips this,
                // leaving the previous saved options.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("Report", "pnlReport_MonthlyStaffRoster", "btnGenerate_Click.bgworker_RunWorkerCompleted", ex.ToString());
            }

            // Reached on success and after an exception; the cancelled path returned earlier after
            // restoring only the buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetEnableDisable(false);
        }

        void bgworker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Fixes the worker thread's formatting culture to en-GB whatever the user's own
            // culture is.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");

            try
            {
                // The progress bar is a UI element, so updates from the worker are marshalled to
                // the UI thread with Invoke, which waits until they finish.
                Application.Current.Dispatcher.Invoke((Action)delegate { Function.SetPercentPrgBar(prgBarGenerate, 80, 4); });
                
                DataTable dt = Function.Report_GetMonthlyStaffRoster(dFromDate, dToDate, RosterSel.GetRosterID(), cboDesignation.ReturnSelectedString , ShowScheduleCount, SystemSettings.UserRoleDepartment);

                // With no rows the progress is completed, the row hidden and a message shown, but
                // the table is still returned so the completion handler builds an empty report.
                if (dt.Rows.Count == 0)
                {
                    Application.Current.Dispatcher.Invoke((Action)delegate { Function.SetPercentPrgBar(prgBarGenerate, 100, 0); });
                    this.Dispatcher.Invoke((Action)delegate { fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel); });
                    this.Dispatcher.Invoke((Action)delegate { MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information); });
                    HasData = false;
                }

                if (dt != null)
                {
                    e.Result = dt;
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke((Action)delegate
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("Report", "pnlReport_MonthlyStaffRoster", "BackgroundWorker.bgworker_DoWork", ex.ToString());
                });

                // Makes e.Cancelled true in the completion handler, which then skips building the
                // report.
                e.Cancel = true;
            }

            // Both the success and the exception paths reach 90 before the completion handler sets
            // 100.
            Application.Current.Dispatcher.Invoke((Action)delegate { Function.SetPercentPrgBar(prgBarGenerate, 90, 1); });
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string sRosterID = string.Empty;
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // The scheduler template table is expected to hold at least one row, which is
                // filled with this report's options.
                DataTable dtAdd = Function.GetAddReportScheduler();
                dtAdd.Rows[0]["AddSchedulerType"] = "MonthlyStaffRoster";
                //get roster as comma-separated value
                foreach (DataRow row in RosterSel.dtGroupDutyRoster.Rows)
                {
                    string _RosterID = row["Roster_ID"].ToString();
                    string _RosterName = row["Roster_Name"].ToString();

                    string tempID = _RosterID;
                    sRosterID += tempID + ",";
                }
                sRosterID = clsCommon.RemoveLastChar(sRosterID, 1);
                // Extra3 to Extra5 use the same encodings as SaveSettings: sort index, direction
                // index and schedule flag 0 or 1.
                dtAdd.Rows[0]["Extra3"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dtAdd.Rows[0]["Extra4"] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dtAdd.Rows[0]["Extra5"] = Convert.ToInt32(chkScheduleCount.IsChecked);
                dtAdd.Rows[0]["MRoster_ID"] = sRosterID;
                dtAdd.Rows[0]["MDesignation"] = cboDesignation.ReturnSelectedString;
                

                wReportOptions addRptOption = new wReportOptions();
                addRptOption.LoadAddFromReport(dtAdd);
                addRptOption.LoadUI("");
                // The cursor is restored before the modal dialog opens, since ShowDialog blocks
                // until it closes.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                if (addRptOption.ShowDialog() == true)
                {
                    // The confirmation shows only when the dialog returned true and reports that
                    // data should be reloaded.
                    if (addRptOption.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Report has been added to the scheduler."), System.Windows.MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        private void SetEnableDisable(bool enable)
        {
            Window window = Window.GetWindow(this);

            // True marks a run in progress: it sets the global flag, shows the wait cursor and
            // disables both buttons; false reverses all three.
            if (enable)
            {
                SystemSettings.IsGenerateReport = true;
                window.Cursor = System.Windows.Input.Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                window.Cursor = System.Windows.Input.Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
