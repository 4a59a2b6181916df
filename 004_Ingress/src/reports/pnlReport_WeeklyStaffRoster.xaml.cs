/*
 * Builds the weekly staff roster report inside a panel that LoadUI sets up: it prepares the date,
 * roster and sort selectors, applies translated text when the language has changed, restores the
 * user's saved selections and puts the shared report viewer into the main window's inner layout
 * panel. Clicking Generate checks the date range, locks the buttons through GenerateReport(true)
 * and starts bwReport. The worker fetches the roster DataTable and moves the progress bar through
 * the dispatcher. The completion handler binds the table to a DevExpress report, shows it in the
 * viewer, saves the selections and unlocks the buttons. The scheduler button fills a template row
 * from the current selections and opens the report options dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Data;
using AppLib.lib;
using AppLib.Data;
using DevExpress.XtraReports.UI;
using AppLib.IngressLib;

namespace Ingress.reports
{
    public partial class pnlReport_WeeklyStaffRoster : UserControl
    {
        /// <summary>
        /// Language the labels were last built for; it starts empty, so the first LoadUI always
        /// applies translated text and the sort items.
        /// </summary>
        private string sFormLanguageCode = string.Empty;
        private string HeaderType = string.Empty;
        private string sOrderBy = string.Empty;
        private string sDirection = string.Empty;
        /// <summary>
        /// bHasData is reset to true on each Generate click and set false by the worker when the
        /// query returns no rows; the report model receives it as HasData.
        /// </summary>
        private int nUserID = 0;
        private bool bHasData = true;
        /// <summary>
        /// The start and end dates are copied here on the UI thread so the worker thread reads
        /// these fields rather than the date controls.
        /// </summary>
        private DateTime dtRptDate;
        private DateTime dtRptDate1;
        /// <summary>
        /// One viewer instance for the panel's lifetime: LoadUI places it in the layout panel and
        /// each completed run loads a new report into it.
        /// </summary>
        private pnlReport pnl = new pnlReport();
        /// <summary>
        /// A single worker is reused for every generation; its handlers are detached and reattached
        /// on each click.
        /// </summary>
        private BackgroundWorker bwReport = new BackgroundWorker();

        public pnlReport_WeeklyStaffRoster()
        {
            try { InitializeComponent(); } catch { }
        }

        public void LoadUI()
        {
            HeaderType = MyCls.ReportType(39);
            DateSel.init();
            RosterSel.init();
            SortOrderSel.init();
            // A height of 0 hides the progress-bar row; btnGenerate_Click sets it to 40 while a
            // report is being built.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            nUserID = SystemSettings.SystemUserID;
            // The translated text and the sort list are rebuilt only when the language differs
            // from the one last applied, so repeated LoadUI calls in the same language skip this
            // step.
            if (sFormLanguageCode != SystemSettings.LanguageCode)
            {
                SetFormLanguage();
                AddComboSortOrderByItems();
                sFormLanguageCode = SystemSettings.LanguageCode;
            }
            // Runs after the sort items are added because it sets SelectedIndex on the sort combo.
            LoadReportSettings();
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Report_Manager");
            MainWindow.layoutPanel_Inner.Content = pnl;
            DateSel.ReportType = HeaderType;
        }

        private void SetFormLanguage()
        {
            string tt_GroupDutyAll = clsFuncs.PopulateMultilangual("Group", "Duty", "All");
            if (RosterSel.bAllRoster)
                RosterSel.DisplayText(tt_GroupDutyAll);

            btnGenerate.Content = clsFuncs.PopulateMultilangual("Report_Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Report_AddToScheduler");
        }

        private void AddComboSortOrderByItems()
        {
            try
            {
                // Keys 1–4 and 6–9 are the sort identifiers; there is no key "5". Some labels are
                // translated and others are literal text. A duplicate key would throw from Add,
                // and the exception is logged without populating the combo.
                Dictionary<string, string> itemList = new Dictionary<string, string>();
                itemList.Add("1", clsFuncs.PopulateMultilangual("EmployeeCode", "No"));
                itemList.Add("2", clsFuncs.PopulateMultilangual("EmployeeCard", "No"));
                itemList.Add("3", "UserId");
                itemList.Add("4", "EmployeeName");
                itemList.Add("6", clsFuncs.PopulateMultilangual("Attendance", "Group"));
                itemList.Add("7", clsFuncs.PopulateMultilangual("Attendance", "Card"));
                itemList.Add("8", "Date");
                itemList.Add("9", "Shift");
                SortOrderSel.PopulateComboBox(itemList);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReport_Attendance_WeeklyEmployeeActivity", "AddComboSortOrderByItems", "10", ex.ToString());
            }
        }

        /// <summary>
        /// Load records from the database to populate user interface
        /// </summary>
        private void LoadReportSettings()
        {
            // Loads this user's saved selections.
            AppLib.Data.model.WeeklyStaffRosterReport mdl = new AppLib.Data.model.WeeklyStaffRosterReport(nUserID);

            // Copy gives the roster selector its own table, so edits there do not change the
            // model's dtDuty.
            RosterSel.dtGroupDutyRoster = mdl.dtDuty.Copy();
            RosterSel.bAllRoster = mdl.bAllDuty;
            SortOrderSel.cboOrderBy.SelectedIndex = mdl.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = mdl.CboDirection;

            // Explicit start and end dates are restored only when the saved index is 0. They are
            // parsed with DateTime.Parse under the current culture. Any other index just selects
            // that preset.
            if (mdl.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(mdl.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(mdl.DateEnd));
            }
            else
                DateSel.cboDate.SelectedIndex = mdl.CboDateSelectedIndex;

            // Called after the table and the all-rosters flag are set so the display reflects
            // both.
            RosterSel.DisplayRoster();
        }

        /// <summary>
        /// Saving reports selection option records to the database.
        /// </summary>
        protected void SaveSettings()
        {
            // Saved as one pipe-delimited string: dateIndex|start|end|rosterIds|orderBy|direction.
            string sCbxIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dtStart = DateSel.datStart.DateTime;
            DateTime dtEnd = DateSel.datEnd.DateTime;
            // These locals hide the fields of the same name: they hold SelectedIndex values, while
            // the fields hold the combos' EditValue for the report.
            string sOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string strRosterID = string.Empty;
            if (RosterSel.bAllRoster)
                strRosterID = "All|";
            else
            {
                // Only DepartmentId is written per row. For department IDs 5 and 7 the loop gives
                // "5|7|" and RemoveLastChar trims it to "5|7". With all rosters the value is
                // "All|", which becomes "All||" once the next separator is appended.
                foreach (DataRow drRow in RosterSel.dtGroupDutyRoster.Rows)
                {
                    string sDepartmentId = drRow["DepartmentId"].ToString();
                    string sDutyId = drRow["DutyId"].ToString();

                    string r = sDepartmentId;
                    strRosterID = strRosterID + r + "|";
                }
                strRosterID = clsCommon.RemoveLastChar(strRosterID, 1);
            }

            // "hh:mm tt" is a 12-hour clock with an AM/PM marker, and the month abbreviation
            // follows the current culture.
            string field = sCbxIndex + "|" + dtStart.ToString("dd MMM yyyy hh:mm tt") + "|" + dtEnd.ToString("dd MMM yyyy hh:mm tt") + "|" + strRosterID + "|" + sOrderBy + "|" + sDirection;
            // Updates the user's existing row for key "40" if there is one, otherwise inserts it.
            if (Function.CheckReportExisted(nUserID, "40"))
                Function.SaveReportSettingsSelectedField(nUserID, field, "40");
            else
                Function.InsertReportSettingSelectedField(nUserID, field, "40");
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing null removes any running animation on Value, so the reset to 0 actually
                // takes effect.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                dtRptDate = DateSel.datStart.DateTime;
                dtRptDate1 = DateSel.datEnd.DateTime;
                // If nothing is selected, EditValue is null and ToString throws; the catch below
                // shows a message and unlocks the buttons.
                sOrderBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                sDirection = SortOrderSel.cboDirection.EditValue.ToString();
                bHasData = true;

                // Equal start and end dates are allowed. A reversed range returns before the
                // buttons are locked, so there is nothing to undo.
                if (dtRptDate > dtRptDate1)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Date_Range_Warning"), SystemSettings.SoftwareName,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                // Locks the buttons and sets the wait cursor before the worker starts; every
                // completion path unlocks them again.
                GenerateReport(true);
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                // Removing each handler before adding it keeps exactly one subscription after
                // repeated clicks. Without this, each click would add another copy and the
                // handlers would run several times.
                bwReport.DoWork -= new DoWorkEventHandler(bwReport_DoWork);
                bwReport.DoWork += new DoWorkEventHandler(bwReport_DoWork);
                bwReport.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bwReport_RunWorkerCompleted);
                bwReport.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwReport_RunWorkerCompleted);
                if (!bwReport.IsBusy)
                    bwReport.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                    SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_Attendance_WeeklyEmployeeActivity", "btnGenerate_Click", "328", ex.ToString());
                GenerateReport(false);
            }
        }

        private void bwReport_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread is given the en-GB culture for the query call and any formatting
            // done on this thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
            try
            {
                // DoWork runs off the UI thread, so every progress-bar and layout update is
                // marshalled through the dispatcher.
                Application.Current.Dispatcher.Invoke(() => Function.SetPercentPrgBar(prgBarGenerate, 80, 4));
                DataTable dtTable = Function.Report_GetWeeklyStaffRoster(dtRptDate, dtRptDate1, RosterSel.GetRosterID(), SystemSettings.UserRoleDepartment);
                // With no rows the panel finishes the bar, hides it and shows a message. The empty
                // table is still returned, so a report is built with HasData false.
                if (dtTable.Rows.Count == 0)
                {
                    Application.Current.Dispatcher.Invoke(() => Function.SetPercentPrgBar(prgBarGenerate, 100, 0));
                    Application.Current.Dispatcher.Invoke(() => fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel));
                    this.Dispatcher.Invoke(() => MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                        SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                    bHasData = false;
                }
                if (dtTable != null)
                    e.Result = dtTable;
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                        SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("pnlReport_Attendance_WeeklyEmployeeActivity", "bwReport_DoWork", "390", ex.ToString());
                });
                // BackgroundWorker passes this flag on as e.Cancelled, which makes the completion
                // handler skip building the report.
                e.Cancel = true;
            }
            // Runs after both the success path and the exception path.
            Application.Current.Dispatcher.Invoke(() => Function.SetPercentPrgBar(prgBarGenerate, 90, 1));
        }

        private void bwReport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result on a cancelled run throws, so this returns first and only
                // unlocks the UI.
                if (e.Cancelled)
                {
                    GenerateReport(false);
                    return;
                }

                // Both the report text direction and its layout direction follow whether the
                // current language is right-to-left.
                DevExpress.XtraReports.UI.RightToLeft rt = DevExpress.XtraReports.UI.RightToLeft.No;
                RightToLeftLayout rtl = RightToLeftLayout.No;
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rt = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rtl = RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataTable dt = (DataTable)e.Result;
                AppLib.Data.reports.rWeeklyStaffRoster xtraReport = new AppLib.Data.reports.rWeeklyStaffRoster(new AppLib.model.Report()
                {
                    sSortBy = sOrderBy,
                    sDirection = sDirection,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = bHasData
                });
                xtraReport.DataSource = dt;
                xtraReport.DataMember = "WeeklyEmployeeActivity";
                xtraReport.RightToLeft = rt;
                xtraReport.RightToLeftLayout = rtl;
                pnl.LoadUI(xtraReport, "");
                // Builds the document after it has been handed to the viewer; true asks DevExpress
                // to build it in the background.
                xtraReport.CreateDocument(true);
                // Selections are saved only after the report builds without throwing, so a failed
                // run keeps the previously saved settings.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                    SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_Attendance_WeeklyEmployeeActivity", "bwReport_RunWorkerCompleted", "453", ex.ToString());
            }
            // Runs after success or an exception, but not after a cancellation, which has already
            // returned.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            GenerateReport(false);
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string rosterID = string.Empty;
            this.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // Fills row 0 of the template table from the returned data. Cells 7, 9, 10 and 12
                // receive the report key, the sort index, the direction index and the roster IDs,
                // and the other cells are left as returned.
                DataTable dtReport = Function.GetAddReportScheduler();
                dtReport.Rows[0][7] = "40";
                dtReport.Rows[0][9] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dtReport.Rows[0][10] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dtReport.Rows[0][12] = RosterSel.GetRosterID();
                wReportOptions wReportOptions = new wReportOptions();
                wReportOptions.LoadAddFromReport(dtReport);
                wReportOptions.LoadUI("");
                // The arrow cursor is restored before the modal dialog opens so it does not show
                // the wait cursor.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                if (wReportOptions.ShowDialog() == true)
                {
                    // The confirmation appears only when the dialog returns true and reports that
                    // data was added.
                    if (wReportOptions.ReloadData)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Info_Added_Successfully"), MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound,
                    SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_Attendance_WeeklyEmployeeActivity", "btnAddToScheduler_Click", string.Empty, ex.ToString());
                return;
            }
        }

        private void GenerateReport(bool busy)
        {
            System.Windows.Window w = Window.GetWindow(this);
            if (busy)
            {
                // A shared application-wide flag that is set for the whole time this panel is
                // generating a report.
                SystemSettings.IsGenerateReport = true;
                w.Cursor = System.Windows.Input.Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                w.Cursor = System.Windows.Input.Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
