/*
 * Produces the attendance sheet on a background worker. LoadUI readies the pickers and the
 * starting period for a mode and shows the preview pnl. The Generate click checks the period and
 * prepares a fresh Report, DoWork fetches the data off the UI thread, and the completion handler
 * binds it to a layout and renders it into pnl. The click sets dtDateFrom, dtDateTo, sUsers and
 * _Rp before RunWorkerAsync because the worker reads them, and SetWindowAsBusy keeps Generate
 * disabled until the run ends.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using AppLib.Data;
using AppLib.Data.reports;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.XtraReports.UI;

namespace Ingress.reports
{
    // The Attendance Sheet report's panel, which the main window's report list opens in a mode
    // (DAILY, WEEKLY, MONTHLY, TABULAR): the mode sets the period it starts with (the day, the
    // week, the month), and Generate shows the generated sheet's values of the users in that
    // period, as the detailed ETC report reads them. TABULAR lists them as MONTHLY does.
    public partial class pnlReport_AttendanceSheet : UserControl
    {
        /// <summary>
        /// The mode from LoadUI; only "WEEKLY" changes the layout later, and any other value gets
        /// rETC.
        /// </summary>
        string sMode = "";
        DateTime dtDateFrom;
        DateTime dtDateTo;
        string sUsers = "";

        pnlReport pnl = new pnlReport();
        /// <summary>
        /// Header data for the report, replaced on each click so that a HasData false from an empty
        /// run does not carry into the next.
        /// </summary>
        Report _Rp = new Report();

        BackgroundWorker RunReportWorker = new BackgroundWorker();

        public pnlReport_AttendanceSheet()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        /// <summary>
        /// Call this before Generate: it stores the mode and readies the pickers. Start and end
        /// begin at today, so DAILY shows today to today. WEEKLY asks GetDateSelection_kw for this
        /// week, and every other mode, TABULAR or an unknown text included, asks for this month.
        /// </summary>
        public void LoadUI(string mode)
        {
            this.sMode = mode;
            this.DateSel.init();
            this.UserSel.init(false);
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            this.btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");

            DateTime start = DateTime.Today, end = DateTime.Today;
            if (mode == "WEEKLY")
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisWeek, ref start, ref end);
            else if (mode != "DAILY")
                Function.GetDateSelection_kw(AppLib.Data.DateSelection.ThisMonth, ref start, ref end);
            this.DateSel.datStart.DisplayDate(start);
            this.DateSel.datEnd.DisplayDate(end);

            // The raw mode is appended, e.g. the translated title followed by " (WEEKLY)".
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Attendance Sheet") + " (" + mode + ")";
            MainWindow.layoutPanel_Inner.Content = this.pnl;
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing any running animation on Value first lets the reset to 0 take effect,
                // since an active animation overrides a set value.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                this.fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                this.dtDateFrom = this.DateSel.DateFrom_DateTime;
                this.dtDateTo = this.DateSel.DateTo_DateTime;
                this.sUsers = this.UserSel.GetUser();

                // A start after the end, e.g. the 10th to the 3rd, stops here and hides the row
                // again; equal dates pass.
                if (this.dtDateFrom > this.dtDateTo)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }

                SetWindowAsBusy(true);
                this._Rp = new Report();
                clsFuncs.SetObjectReport(_Rp, this.dtDateFrom, this.dtDateTo, false, "", "");
                _Rp.sLanguageCode = SystemSettings.LanguageCode;
                _Rp.sUserName = SystemSettings.SystemUserName;
                _Rp.HasData = true;
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1f);

                // Removing each handler before adding it keeps one subscription however often
                // Generate is clicked. Without the removal, every click would add another copy and
                // each run would call the handlers several times.
                this.RunReportWorker.DoWork -= RunReportWorker_DoWork;
                this.RunReportWorker.DoWork += RunReportWorker_DoWork;
                this.RunReportWorker.RunWorkerCompleted -= bw_RunWorkerCompleted;
                this.RunReportWorker.RunWorkerCompleted += bw_RunWorkerCompleted;
                if (RunReportWorker.IsBusy != true)
                {
                    RunReportWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // A failure before the worker starts shows the no-record message, logs the error
                // and clears busy; the progress row keeps its height.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                this.SetWindowAsBusy(false);
            }
        }

        private void RunReportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread, so messages go through Dispatcher.Invoke and data returns
            // only through e.Result.
            try
            {
                DataSet ds = Function.Report_GetDetailedETC(clsCommon.ToDate(this.dtDateFrom), clsCommon.ToDate(this.dtDateTo), this.sUsers, false, 0, false, false, false, SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode, true);
                // Only a set with no tables counts as empty; tables without rows go on to the
                // report.
                if (ds.Tables.Count <= 0)
                {
                    this.Dispatcher.Invoke(() => MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                    this._Rp.HasData = false;
                }
                e.Result = ds;
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                }));
                // Cancel makes the completion handler see Cancelled and skip the report.
                e.Cancel = true;
            }
        }

        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled == true)
                {
                    this.SetWindowAsBusy(false);
                    return;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0f);

                // The week's sheet is the weekly layout; the day, the month and the tabular
                // listing are the time card's.
                XtraReport report = this.sMode == "WEEKLY" ? (XtraReport)new rWeeklyAttendanceSheet(_Rp) : new rETC(_Rp);
                // The DataSet from DoWork is bound, with its "ReportResult" table as the rows.
                report.DataSource = (DataSet)e.Result;
                report.DataMember = "ReportResult";
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    report.RightToLeft = RightToLeft.Yes;
                    report.RightToLeftLayout = RightToLeftLayout.Yes;
                }

                pnl.LoadUI(report, "");
                // CreateDocument(true) builds the pages in the background after the report is
                // placed in pnl.
                report.CreateDocument(true);
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
            }
            // Reached after success or a caught error; it hides the progress row and enables
            // Generate again.
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetWindowAsBusy(false);
        }

        /// <summary>
        /// Keeps the shared SystemSettings.IsGenerateReport flag, the cursor of the window holding
        /// this control, and the Generate button in step.
        /// </summary>
        private void SetWindowAsBusy(bool value)
        {
            System.Windows.Window win = Window.GetWindow(this);
            SystemSettings.IsGenerateReport = value;
            win.Cursor = value ? System.Windows.Input.Cursors.Wait : System.Windows.Input.Cursors.Arrow;
            this.btnGenerate.IsEnabled = !value;
        }
    }
}
