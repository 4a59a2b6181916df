/*
 * Builds a report that lists the employees held on selected terminal devices, using saved
 * selections and a background run that ends in a DevExpress report. LoadUI restores the device and
 * sort choices stored for the current user and places the shared report viewer panel in the main
 * window. Generate first reads the sort indices on the UI thread. The worker then resolves device
 * IDs and opens a modal employee dialog on the UI thread. The completion handler binds the
 * returned table to the report and, only on success, saves the choices back. A separate button
 * passes the same choices to the report scheduler dialog.
 */
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AppLib.Data.reports;
using DevExpress.Xpf.Docking;
using AppLib.Data.model;

namespace Ingress.reports
{
    public partial class pnlReport_TerminalEmpListing : UserControl
    {
        /// <summary>
        /// Language whose captions were last applied here; comparing it with the system language
        /// avoids rebuilding the combo box and captions on every LoadUI call.
        /// </summary>
        string sLanguageCode = "";
        /// <summary>
        /// Sort index copied on the UI thread at Generate time, so the worker can pass it to the
        /// dialog without reading the combo box.
        /// </summary>
        string sCboOrderBy = string.Empty;
        string sCboDirection = string.Empty;
        int nUserID = 0;
        /// <summary>
        /// Cleared when the dialog returns an empty table; the report model receives it so it can
        /// render a no-data result.
        /// </summary>
        bool HasData = true;
        DataTable dtDevice = new DataTable();

        wTerminalEmployee wTerminalEmp;
        /// <summary>
        /// One report viewer panel, reused for every generated report and shown as the main
        /// window's inner content.
        /// </summary>
        pnlReport pnl = new pnlReport();

        /// <summary>
        /// A single worker is reused across runs, which is why handlers are detached and reattached
        /// before each start.
        /// </summary>
        System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();

        public pnlReport_TerminalEmpListing()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        public void LoadUI()
        {
            try
            {
                // Device Selection
                DeviceSel.init();
                SortOrderSel.init();

                // A zero-height row hides the progress bar until Generate opens the row to 40
                // pixels.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                nUserID = SystemSettings.SystemUserID;
                // Combo labels and captions are rebuilt only when the system language differs from
                // the one applied last.
                if (sLanguageCode != SystemSettings.LanguageCode)
                {
                    populateComboBox();
                    PopulateMultilangual();
                    sLanguageCode = SystemSettings.LanguageCode;
                }
                LoadPreviouslyEntered();

                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(Resources_EN.Report_TerminalEmpList);
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch { }
        }

        // Populate and Translate the controls
        protected void PopulateMultilangual()
        {
            // Device Selection
            String AllDeviceCap = clsFuncs.PopulateMultilangual(Resources_EN.General_AllDevice);
            if (DeviceSel.bAllDevice)
            {
                DeviceSel.DisplayText(AllDeviceCap);
            }

            btnGenerate.Content = clsFuncs.PopulateMultilangual(Resources_EN.ReportGenerate);
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual(Resources_EN.ReportAddToScheduler);
        }

        private void populateComboBox()
        {
            try
            {
                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();

                // Keys are the stored sort indices; the saved settings and the scheduler keep the
                // combo's SelectedIndex, so the entry order must match these keys.
                dic.Add("0", clsFuncs.PopulateMultilangual(Resources_EN.General_DeviceName));
                dic.Add("1", clsFuncs.PopulateMultilangual(Resources_EN.General_DeviceSerialNo));
                dic.Add("2", Resources_EN.General_StaffID);

                dic.Add("3", Resources_EN.General_StaffName);
                dic.Add("4", clsFuncs.PopulateMultilangual(Resources_EN.General_TerminalDepartment));

                dic.Add("5", clsFuncs.PopulateMultilangual(Resources_EN.General_TerminalPosition));
                dic.Add("6", Resources_EN.General_TerminalDuty);

                dic.Add("7", Resources_EN.General_TerminalAccessLevel);

                SortOrderSel.PopulateComboBox(dic);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReport_AttendanceDetailed", "populateComboBox", Resources_EN.Error_Populating_ComboBox, ex.ToString());
            }
        }

        protected void LoadPreviouslyEntered()
        {
            // Reads this user's previously stored device choice and sort indices.
            TerminalEmpListingReport report = new TerminalEmpListingReport(nUserID);

            DeviceSel.bAllDevice = report.bAllDevice;
            DeviceSel.sDeviceSerialNo = report.DeviceSerialNo;

            SortOrderSel.cboOrderBy.SelectedIndex = report.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = report.CboDirection;

            // Device Selection
            DeviceSel.DisplayDevice();
        }

        protected void SaveSetting()
        {
            string sSelectedDevice = string.Empty;

            // "NONE" marks the all-devices choice in the stored string instead of a device list.
            if (DeviceSel.bAllDevice)
            {
                sSelectedDevice = "NONE";
            }
            else
            {
                // After escaping, every backslash is deleted, so the stored text holds no
                // backslash characters.
                sSelectedDevice = Regex.Escape(DeviceSel.GetSelectedDevice());
                sSelectedDevice = sSelectedDevice.Replace(@"\", "");
            }

            string cboOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string cboDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            // Pipe-separated form values, e.g. all devices with order index 2 and direction 1 give
            // "NONE|2|1".
            string sFormValues = sSelectedDevice + "|" + cboOrderBy + "|" + cboDirection;

            // Updates the existing settings row for this user and report, or inserts one when none
            // exists yet.
            if (Function.CheckReportExisted(nUserID, clsReport.TerminalEmpListing))
            {
                Function.SaveReportSettingsSelectedField(nUserID, sFormValues, clsReport.TerminalEmpListing);
            }
            else
            {
                Function.InsertReportSettingSelectedField(nUserID, sFormValues, clsReport.TerminalEmpListing);
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing any animation on Value first lets the reset to 0 take effect; an active
                // animation would otherwise override the local value.
                prgBarGenerate.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                sCboOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                sCboDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();

                // Reset for each run, so an empty result from an earlier run doesn't carry over.
                HasData = true;
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Disables both buttons and sets the wait cursor until the completion handler
                // restores them.
                SetUIControlState(true);

                // Removing before adding keeps exactly one subscription however many times
                // Generate is clicked; removing a handler that isn't attached does nothing.
                bw.DoWork -= new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
                bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);

                bw.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // A run still in progress is not restarted; its own completion re-enables the
                // controls.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_StaffDetailed", "btnGenerate_Click", clsLanguage.Msg_ErrorWhileDownload, ex.ToString());
                SetUIControlState(false);
            }
        }

        private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Fixes the worker thread's culture, so formatting done during the run does not follow
            // the machine's regional settings.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");

            try
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                });

                // Turns the selected devices into a table of device IDs; with no rows there is
                // nothing to list, and the run is cancelled.
                dtDevice = Function.Report_GetDeviceID(DeviceSel.GetSelectedDevice());

                if (dtDevice.Rows.Count <= 0)
                {
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    });
                    Dispatcher.Invoke(new Action(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }));
                    // Setting Cancel makes RunWorkerCompleted see Cancelled and only restore the
                    // controls.
                    e.Cancel = true;
                }
                else
                {
                    // The employee dialog needs the UI thread; Invoke blocks the worker until the
                    // dialog closes, so e.Result or e.Cancel is set before DoWork returns.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        wTerminalEmp = new wTerminalEmployee(dtDevice, sCboOrderBy, sCboDirection);
                        bool? dr = wTerminalEmp.ShowDialog();

                        if (dr == true)
                        {
                            DataTable data = wTerminalEmp.dtToParent;

                            // An empty table is still passed on, with HasData false, so a report
                            // is still produced.
                            if (data.Rows.Count <= 0)
                            {
                                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                HasData = false;
                            }

                            if (data != null)
                            {
                                e.Result = data;
                            }
                        }
                        else
                        {
                            // Closing the dialog without confirming cancels the run, so no report
                            // is built and no settings are saved.
                            e.Cancel = true;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("pnlReport_StaffArrangement", "bw_DoWork", "Error Downloading Data", ex.ToString());
                }));
                e.Cancel = true;
            }

            // Runs after both success and failure; the completion handler later moves the bar to
            // 100.
            Application.Current.Dispatcher.Invoke(delegate
            {
                Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            });
        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns, so it can touch controls directly.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                {
                    SetUIControlState(false);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft rightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                // Report text direction and layout follow the current language; both stay No for
                // left-to-right languages.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataTable data = (DataTable)e.Result;

                rDeviceUserListing report = new rDeviceUserListing(new AppLib.model.Report()
                {
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = HasData
                });

                report.DataSource = data;
                // The report binds to the member named "Data" of the returned table.
                report.DataMember = "Data";
                report.RightToLeft = rightToLeft;
                report.RightToLeftLayout = rightToLeftLayout;

                pnl.LoadUI(report, "");
                // The viewer is given the report before its document is built.
                report.CreateDocument(true);

                // Settings are saved only after a successful build, so cancelled or failed runs
                // leave the stored choices unchanged.
                SaveSetting();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_StaffDetailed", "bw_RunWorkerCompleted", clsLanguage.Msg_ErrorWhileGenerateReport, ex.ToString());
            }
            // Runs after both success and exception, hiding the bar and re-enabling the buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetUIControlState(false);
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string sSelectedDevice = string.Empty;
            this.Cursor = Cursors.Wait;
            
            try
            {
                // The returned table supplies a new scheduler row in row 0, which is filled with
                // this report's ID and current choices.
                DataTable dt = Function.GetAddReportScheduler();

                dt.Rows[0][GlobalVar.DBREPORTFIELDID] = clsReport.TerminalEmpListing;
                sSelectedDevice = Regex.Escape(DeviceSel.GetSelectedDevice());
                sSelectedDevice = sSelectedDevice.Replace(@"\", "");
                // The order-by index goes into the first direction field and the sort direction
                // into the second.
                dt.Rows[0][GlobalVar.DBREPORTFIELDDIRECTION] = SortOrderSel.cboOrderBy.SelectedIndex.ToString() ;
                dt.Rows[0][GlobalVar.DBREPORTFIELDDIRECTION2] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0][GlobalVar.DBREPORTDEVICESERIALNO] = sSelectedDevice;
                wReportOptions wReport = new wReportOptions();
                wReport.LoadAddFromReport(dt);
                wReport.LoadUI("");

                // The cursor goes back to normal before the modal dialog opens.
                this.Cursor = Cursors.Arrow;

                // Shows the scheduler options modally; a confirmation message appears only when
                // the dialog returns true and reports that data should reload.
                bool? dr = wReport.ShowDialog();

                if (dr == true)
                {
                    if (wReport.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Resources_EN.Report_SchedulerAdded), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the cursor is reset and the error logged, with no message shown to
                // the user.
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        private void SetUIControlState(bool bRunning)
        {
            // Uses the host window's cursor, so the wait cursor covers the whole window while a
            // report runs.
            Window wdw = Window.GetWindow(this);

            if (bRunning)
            {
                // A global flag that marks a report generation as running.
                SystemSettings.IsGenerateReport = true;
                wdw.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                wdw.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
