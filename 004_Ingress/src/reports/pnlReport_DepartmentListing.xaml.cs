/*
 * Produces the department listing on a background worker. LoadUI shows the empty preview pnl, and
 * the Generate click prepares a fresh Report and starts the worker. DoWork fetches the departments
 * off the UI thread, passing SystemSettings.UserRoleDepartment, and the completion handler binds
 * them to rDepartmentListing and renders into pnl. SetWindowAsBusy keeps Generate disabled from
 * the click until the run ends.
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
    // The Department Listing report's panel, which the main window's report list opens: Generate
    // lists the departments the system user may see, each with the department above it and its
    // number of active users, as pnlReport_User lists the users.
    public partial class pnlReport_DepartmentListing : UserControl
    {
        pnlReport pnl = new pnlReport();
        /// <summary>
        /// Header data for the report; each click replaces it, and the worker sets its HasData and
        /// iTotalRecord.
        /// </summary>
        Report _Rp = new Report();

        BackgroundWorker RunReportWorker = new BackgroundWorker();

        public pnlReport_DepartmentListing()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        /// <summary>
        /// Call this before Generate. With no inputs to set up, it only hides the progress row,
        /// labels the button and places pnl in the main window.
        /// </summary>
        public void LoadUI()
        {
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            this.btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");

            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Department Listing");
            MainWindow.layoutPanel_Inner.Content = this.pnl;
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The bar's animation is cleared before the reset, as an active animation would
                // hold Value.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                this.fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                // There is no input to check, so the run goes straight to busy.
                SetWindowAsBusy(true);
                this._Rp = new Report();
                _Rp.sLanguageCode = SystemSettings.LanguageCode;
                _Rp.sUserName = SystemSettings.SystemUserName;
                _Rp.HasData = true;
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1f);

                // Removing then adding keeps a single subscription of each handler across repeated
                // clicks, so one run calls each handler once.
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
                // On an early failure the no-record message is shown, the error logged and busy
                // cleared, with the progress row left showing.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                this.SetWindowAsBusy(false);
            }
        }

        private void RunReportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread; the only input is SystemSettings.UserRoleDepartment.
                DataSet ds = Function.Report_GetDepartmentListing(SystemSettings.UserRoleDepartment);
                // Empty means the "Department" table has no rows. If that table is missing, the
                // lookup yields null, the access throws and the catch cancels the run.
                if (ds.Tables["Department"].Rows.Count <= 0)
                {
                    this.Dispatcher.Invoke(() => MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                    this._Rp.HasData = false;
                }
                // Set even on an empty result: 12 department rows give iTotalRecord 12, and none
                // give 0.
                this._Rp.iTotalRecord = ds.Tables["Department"].Rows.Count;
                e.Result = ds;
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
                }));
                // With Cancel set, the completion handler returns before building a report.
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

                rDepartmentListing report = new rDepartmentListing(_Rp);
                report.DataSource = (DataSet)e.Result;
                // The "Department" table, the one DoWork counted, supplies the report's rows.
                report.DataMember = "Department";
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    report.RightToLeft = RightToLeft.Yes;
                    report.RightToLeftLayout = RightToLeftLayout.Yes;
                }

                pnl.LoadUI(report, "");
                // CreateDocument(true) builds the pages in the background once the report sits in
                // pnl.
                report.CreateDocument(true);
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ex.Source, MethodBase.GetCurrentMethod().Name, clsCommon.GetPath(FilePath.PATH_LOG_UAT), ex.ToString());
            }
            // Runs after success or a caught error, hiding the progress row and re-enabling
            // Generate.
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
