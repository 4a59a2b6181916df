/*
 * Produces the leave listing through the same three-step flow: click, background fetch,
 * completion. The click handler checks the selected range and user list, stores them in fields and
 * fills a Report header. The worker fetches a DataSet for them. The completion handler binds one
 * named table of that set to the report and shows it in the shared viewer. The fields and the
 * header object are shared by the handlers, so Generate stays disabled until the run ends.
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
    // The On Leave Listing report's panel, which the main window's report list opens: Generate
    // shows the users' leave days in the period, as Generate left them on the attendance sheet.
    public partial class pnlReport_OnLeaveListing : UserControl
    {
        /// <summary>
        /// These are copied when Generate is clicked; the worker reads only these copies, never the
        /// selectors.
        /// </summary>
        DateTime dtDateFrom;
        DateTime dtDateTo;
        string sUsers = "";

        /// <summary>
        /// Each run's report is loaded into this single viewer, which LoadUI places in the main
        /// window.
        /// </summary>
        pnlReport pnl = new pnlReport();
        /// <summary>
        /// A new header is made on each run and shared between DoWork, which may clear HasData, and
        /// the report built at completion.
        /// </summary>
        Report _Rp = new Report();

        /// <summary>
        /// One worker serves all runs; a click made while it is busy starts nothing.
        /// </summary>
        BackgroundWorker RunReportWorker = new BackgroundWorker();

        public pnlReport_OnLeaveListing()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        public void LoadUI()
        {
            // Must run before the first Generate. Unlike the health screen panel it sets no
            // default date entry, so the selector keeps whatever its init chooses.
            this.DateSel.init();
            this.UserSel.init(false);
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            this.btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");

            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("On Leave Listing");
            MainWindow.layoutPanel_Inner.Content = this.pnl;
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the animation on Value first lets the bar really return to 0 before a
                // new run.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                // The 40-pixel progress row appears at once and is collapsed on every exit path.
                this.fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                this.dtDateFrom = this.DateSel.DateFrom_DateTime;
                this.dtDateTo = this.DateSel.DateTo_DateTime;
                this.sUsers = this.UserSel.GetUser();

                // When the start date is after the end date the run stops before anything is
                // marked busy.
                if (this.dtDateFrom > this.dtDateTo)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }

                SetWindowAsBusy(true);
                this._Rp = new Report();
                // The header is prepared on the UI thread before the worker starts; HasData starts
                // as true.
                clsFuncs.SetObjectReport(_Rp, this.dtDateFrom, this.dtDateTo, false, "", "");
                _Rp.sLanguageCode = SystemSettings.LanguageCode;
                _Rp.sUserName = SystemSettings.SystemUserName;
                _Rp.HasData = true;
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1f);

                // Removing then re-adding keeps one handler each. Otherwise repeated clicks would
                // stack handlers and repeat the query and the report once per earlier click.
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
                // A setup exception is reported with the no-record message, logged, and the busy
                // state is cleared.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                this.SetWindowAsBusy(false);
            }
        }

        /// <summary>
        /// Runs off the UI thread. Message boxes go through Dispatcher.Invoke, which waits until
        /// the user closes them.
        /// </summary>
        private void RunReportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DataSet ds = Function.Report_GetOnLeaveListing(this.dtDateFrom, this.dtDateTo, this.sUsers, SystemSettings.UserRoleDepartment);
                // Only a set with no tables counts as empty here; tables with zero rows pass
                // through, and HasData stays true.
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
                // Cancel makes the completion handler see e.Cancelled, so it skips e.Result, which
                // would throw on a cancelled run.
                e.Cancel = true;
            }
        }

        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A cancelled run only clears the busy state and returns.
                if (e.Cancelled == true)
                {
                    this.SetWindowAsBusy(false);
                    return;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0f);

                rOnLeaveListing report = new rOnLeaveListing(_Rp);
                // The whole DataSet is the data source, and DataMember picks the dtOnLeaveListing
                // table from it; if that table is absent the report has nothing to bind to.
                report.DataSource = (DataSet)e.Result;
                report.DataMember = "dtOnLeaveListing";
                // Right-to-left languages switch both the reading order and the mirrored layout.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    report.RightToLeft = RightToLeft.Yes;
                    report.RightToLeftLayout = RightToLeftLayout.Yes;
                }

                // The viewer gets the report before CreateDocument(true) starts building pages in
                // the background.
                pnl.LoadUI(report, "");
                report.CreateDocument(true);
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
            }
            // Reached after success or a caught failure, so every completed run ends with the
            // button enabled again.
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetWindowAsBusy(false);
        }

        /// <summary>
        /// Sets the shared IsGenerateReport flag, the wait or arrow cursor on the host window, and
        /// the state of Generate together, keeping the shared fields unchanged while the worker
        /// runs.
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
