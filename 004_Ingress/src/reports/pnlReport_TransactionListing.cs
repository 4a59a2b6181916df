/*
 * Lists punches for the chosen users and range through the click, background-worker and completion
 * steps. The click handler stores the range and users in fields and resets a has-data flag. The
 * worker fetches one DataTable and clears the flag when it is empty. The completion handler builds
 * the Report header from that flag, binds the table and shows the report in the shared viewer. No
 * header object is kept between runs; only the flag and the captured inputs are shared.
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
    // The Transaction Listing report's panel, which the main window's report list opens: Generate
    // lists the punches (auditdata) of the chosen users in the period, with the device and check
    // type of each, as the user movement report reads them.
    public partial class pnlReport_TransactionListing : UserControl
    {
        /// <summary>
        /// These are copied from the selectors on each click, so the worker reads a fixed range and
        /// user list.
        /// </summary>
        DateTime dtDateFrom;
        DateTime dtDateTo;
        string sUsers = "";
        /// <summary>
        /// This flag is set to true on every click, may be cleared by the worker when no rows come
        /// back, and is read when the report header is built at completion.
        /// </summary>
        bool bHasData = true;

        /// <summary>
        /// The one viewer that every run loads its report into; LoadUI puts it in the main window.
        /// </summary>
        pnlReport pnl = new pnlReport();

        BackgroundWorker RunReportWorker = new BackgroundWorker();

        public pnlReport_TransactionListing()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        public void LoadUI()
        {
            // Refreshes the date selector's localisation instead of calling init, then initialises
            // the user selector and collapses the progress row.
            this.DateSel.RefreshLocalization();
            this.UserSel.init(false);
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            this.btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");

            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Transaction Listing");
            MainWindow.layoutPanel_Inner.Content = this.pnl;
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                // The animation on Value is cleared first, so setting 0 takes effect.
                prgBarGenerate.Value = 0;

                this.dtDateFrom = this.DateSel.DateFrom_DateTime;
                this.dtDateTo = this.DateSel.DateTo_DateTime;
                this.sUsers = this.UserSel.GetUser();
                // The flag is reset before the range check, so a leftover false from the last
                // empty run never reaches a new report.
                this.bHasData = true;

                // Here the progress row is shown only after the range passes, so a reversed range
                // returns with nothing to undo.
                if (this.dtDateFrom > this.dtDateTo)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                this.fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                SetWindowAsBusy(true);
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1f);

                // One subscription per event is kept by removing before adding; without that,
                // repeated clicks would run the query and the report once per earlier click.
                this.RunReportWorker.DoWork -= RunReportWorker_DoWork;
                this.RunReportWorker.DoWork += RunReportWorker_DoWork;
                this.RunReportWorker.RunWorkerCompleted -= bw_RunWorkerCompleted;
                this.RunReportWorker.RunWorkerCompleted += bw_RunWorkerCompleted;
                // While the worker is busy the click starts nothing, and the busy state stays set
                // until that run completes.
                if (RunReportWorker.IsBusy != true)
                {
                    RunReportWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Setup failures are logged, shown with the no-record message, and the busy state
                // is cleared.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                this.SetWindowAsBusy(false);
            }
        }

        /// <summary>
        /// Runs on a pool thread. The bHasData write here is read only after completion, and UI
        /// work goes through Dispatcher.Invoke.
        /// </summary>
        private void RunReportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DataTable dt = Function.Report_GetUserMovement(this.sUsers, SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode, this.dtDateFrom, this.dtDateTo, true, false);
                // Zero rows still produces a report: the table is passed on, and the header is
                // marked as having no data.
                if (dt.Rows.Count <= 0)
                {
                    this.Dispatcher.Invoke(() => MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                    this.bHasData = false;
                }
                e.Result = dt;
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                }));
                // Cancel makes e.Cancelled true at completion, so e.Result, which throws on a
                // cancelled run, is never read.
                e.Cancel = true;
            }
        }

        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // After a cancelled run only the busy state is cleared before returning.
                if (e.Cancelled == true)
                {
                    this.SetWindowAsBusy(false);
                    return;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0f);

                // The header is built here from the current language, user name and the flag; it
                // is not kept after the run.
                rUserMovement report = new rUserMovement(new Report { sLanguageCode = SystemSettings.LanguageCode, sUserName = SystemSettings.SystemUserName, HasData = this.bHasData });
                report.DataSource = (DataTable)e.Result;
                // DataMember names the dtUserMovement table that the report binds to.
                report.DataMember = "dtUserMovement";
                // Right-to-left languages switch the reading order and mirror the layout.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    report.RightToLeft = RightToLeft.Yes;
                    report.RightToLeftLayout = RightToLeftLayout.Yes;
                }

                // The viewer receives the report, then CreateDocument(true) builds its pages in
                // the background.
                pnl.LoadUI(report, "");
                report.CreateDocument(true);
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
            }
            // Runs after success and after a caught failure, so the progress row collapses and
            // Generate is re-enabled.
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetWindowAsBusy(false);
        }

        /// <summary>
        /// The shared IsGenerateReport flag, the window cursor and the Generate button are switched
        /// together, so no second run starts while the fields are in use.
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
