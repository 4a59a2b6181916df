/*
 * Produces the entry/exit listing on a background worker. LoadUI readies the pickers and shows the
 * preview pnl, the Generate click checks the period, and DoWork fetches the event rows off the UI
 * thread. The completion handler builds a Report header from bHasData, binds the rows to rEventLog
 * and renders into pnl. The fields dtDateFrom, dtDateTo, sUsers and bHasData carry state between
 * the click, the worker and the completion handler.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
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
    // The Entry Exit report's panel, which the main window's report list opens: Generate lists
    // the door controllers' events of the chosen users in the period, each with its in/out state,
    // as the access control event report reads them (all doors, all event types).
    public partial class pnlReport_EntryExit : UserControl
    {
        DateTime dtDateFrom;
        DateTime dtDateTo;
        string sUsers = "";
        /// <summary>
        /// Records whether the last query returned rows. The click sets it true, the worker sets it
        /// false on no rows, and the completion handler passes it to the report as HasData.
        /// </summary>
        bool bHasData = true;

        pnlReport pnl = new pnlReport();

        BackgroundWorker RunReportWorker = new BackgroundWorker();

        public pnlReport_EntryExit()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        /// <summary>
        /// Call this before Generate. The date picker only refreshes its texts here, while the user
        /// picker is initialised.
        /// </summary>
        public void LoadUI()
        {
            this.DateSel.RefreshLocalization();
            this.UserSel.init(false);
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            this.btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");

            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Entry Exit");
            MainWindow.layoutPanel_Inner.Content = this.pnl;
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The bar's animation is removed first so the reset to 0 holds rather than the
                // animated value.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;

                this.dtDateFrom = this.DateSel.DateFrom_DateTime;
                this.dtDateTo = this.DateSel.DateTo_DateTime;
                this.sUsers = this.UserSel.GetUser();
                this.bHasData = true;

                // This check comes before the progress row is shown and busy is set. A start after
                // the end, e.g. the 10th to the 3rd, just returns with a message; equal dates
                // pass.
                if (this.dtDateFrom > this.dtDateTo)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                this.fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                SetWindowAsBusy(true);
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1f);

                // Dropping each handler before adding it leaves one subscription per handler
                // however many clicks there are, so a run does not call them twice.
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
                // An early failure shows the no-record message, logs the error and clears busy;
                // the progress row stays as it was.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                this.SetWindowAsBusy(false);
            }
        }

        private void RunReportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Dates are written with clsCommon.DateFormatOdbc under the invariant culture, so
                // the text does not follow the user's regional settings.
                DataTable dt = Function.Report_GetEventLog(this.dtDateFrom.ToString(clsCommon.DateFormatOdbc, CultureInfo.InvariantCulture), this.dtDateTo.ToString(clsCommon.DateFormatOdbc, CultureInfo.InvariantCulture), "", "", "", this.sUsers,
                    SystemSettings.UserRoleDepartment, SystemSettings.UserRoleDoorGroup, SystemSettings.LanguageCode, 0, "0", true);
                // A table with no rows is still returned and rendered; the flag only tells the
                // report there is no data.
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

                // The Report is built here on the UI thread, taking HasData from the flag the
                // worker set.
                rEventLog report = new rEventLog(new Report { sLanguageCode = SystemSettings.LanguageCode, sUserName = SystemSettings.SystemUserName, HasData = this.bHasData });
                report.DataSource = (DataTable)e.Result;
                // The rows bind as the "tblEventLog" member of the DataTable from DoWork.
                report.DataMember = "tblEventLog";
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    report.RightToLeft = RightToLeft.Yes;
                    report.RightToLeftLayout = RightToLeftLayout.Yes;
                }

                pnl.LoadUI(report, "");
                // CreateDocument(true) builds the pages in the background after pnl holds the
                // report.
                report.CreateDocument(true);
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
            }
            // After success or a caught error, the progress row is hidden and Generate is enabled
            // again.
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetWindowAsBusy(false);
        }

        private void SetWindowAsBusy(bool value)
        {
            System.Windows.Window win = Window.GetWindow(this);
            SystemSettings.IsGenerateReport = value;
            win.Cursor = value ? System.Windows.Input.Cursors.Wait : System.Windows.Input.Cursors.Arrow;
            this.btnGenerate.IsEnabled = !value;
        }
    }
}
