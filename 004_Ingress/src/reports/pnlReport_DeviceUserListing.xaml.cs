/*
 * A panel that lets the user pick a device (or all devices) and a sort column and direction, then
 * builds a device-user listing report. LoadUI prepares the selectors, refreshes translated text
 * only when the language changed, restores the user's saved choices and places the shared preview
 * panel in the main layout. Generate_Click shows a progress row and starts a BackgroundWorker.
 * ToBindData fetches the device rows and, on the UI thread, opens wDeviceUserListing and returns
 * its merged table. bw_RunWorkerCompleted then renders rDeviceUserListing into the preview and
 * saves the choices. btnAddToScheduler_Click pre-fills a scheduler row with the same choices.
 */
using AppLib.Data;
using AppLib.Data.model;
using AppLib.Data.reports;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.XtraReports.UI;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_DeviceUserListing.xaml
    /// </summary>
    public partial class pnlReport_DeviceUserListing 
    {
        private const string ClassName = nameof(pnlReport_DeviceUserListing);
        /// <summary>
        /// Language code last applied to the combo and labels; it starts empty, so the first LoadUI
        /// always fills them.
        /// </summary>
        private string sCulture = "";
        /// <summary>
        /// Sort index captured as text when Generate is clicked and passed to wDeviceUserListing.
        /// </summary>
        private string orderBy = String.Empty;
        private string direction = String.Empty;
        private int iUserID = 0;
        /// <summary>
        /// Reset to true on every Generate and set false by the worker when the merged table is
        /// null or empty; the report still gets built and receives this flag through its options.
        /// </summary>
        private bool _HasData = true;

        /// <summary>
        /// Holds the table fetched by the worker so the dialog lambda can pass it on.
        /// </summary>
        private DataTable aDeviceViewUser = new DataTable();
        private wDeviceUserListing wViewUser;
        /// <summary>
        /// One preview panel, reused: LoadUI puts it in the inner layout panel and each finished
        /// generation loads a new report into it.
        /// </summary>
        private pnlReport pnl = new pnlReport();
        /// <summary>
        /// One worker for the panel's lifetime; Generate_Click reattaches its handlers on every
        /// click.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();

        public pnlReport_DeviceUserListing()
        {
            try
            {
                InitializeComponent();
            }
            catch
            { }
        }

        /// <summary>
        /// UserID must be set before LoadPreviouslyEntered, because the saved settings are read per
        /// user.
        /// </summary>
        public void LoadUI()
        {
            try
            {
                DeviceSel.init();
                SortOrderSel.init();
         
                // Zero height hides the progress-bar row until a generation starts.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

                iUserID = SystemSettings.SystemUserID;

                // Rebuilding the sort list and labels is skipped when the language is unchanged
                // since the last call.
                if (sCulture != SystemSettings.LanguageCode)
                {
                    LoadComboBox();
                    PopulateMultilangual();
                    sCulture = SystemSettings.LanguageCode;
                }

                LoadPreviouslyEntered();
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(clsLanguage.LT_REPORT_DeviceUserListing);
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch
            { }
        }

        /// <summary>
        /// The selector text is replaced only in all-devices mode; a specific selection keeps its
        /// own display text.
        /// </summary>
        protected void PopulateMultilangual()
        {
            string strTmp = clsFuncs.PopulateMultilangual(clsLanguage.LT_REPORT_COMBO_ALL_DEVICES);
            if (DeviceSel.bAllDevice)
                DeviceSel.DisplayText(strTmp);

            btnGenerate.Content = clsFuncs.PopulateMultilangual(clsLanguage.LB_REPORT_GENERATE);
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual(clsLanguage.LB_REPORT_ADD_TO_SCHEDULE);
        }

        /// <summary>
        /// Keys are the table.column names offered for sorting, and values are the labels shown.
        /// Saved settings store the combo index, not the key, so if the combo lists entries in this
        /// order, reordering them changes what earlier saved indices select.
        /// </summary>
        private void LoadComboBox()
        {
            try
            {
                Dictionary<string, string> lookup = new Dictionary<string, string>();
                lookup.Add("DevUser.DeviceUserID", clsFuncs.PopulateMultilangual(clsLanguage.LB_REPORT_HEADER_USERID));
                lookup.Add("Device.DeviceSerialNo", clsFuncs.PopulateMultilangual(clsLanguage.LT_DEVICE_EMM_SERIAL_NO));
                lookup.Add("DevUser.DateEnrolled", clsLanguage.LB_REPORT_HEADER_DATE_ENROLLED);
                lookup.Add("DevUser.DeviceUserName", clsLanguage.LB_REPORT_HEADER_NAME);
                lookup.Add("DevUser.FPCount", clsFuncs.PopulateMultilangual(clsLanguage.LB_REPORT_HEADER_FINGERPRINT_COUNT));
                lookup.Add("DevUser.FaceCount", clsFuncs.PopulateMultilangual(clsLanguage.LB_REPORT_HEADER_FACES_COUNT));
                lookup.Add("DevUser.CardCount", clsLanguage.LB_REPORT_HEADER_CARD_COUNT);
                lookup.Add("DevUser.FPVeinCount", clsLanguage.LB_REPORT_HEADER_FPVEIN_COUNT);
                SortOrderSel.PopulateComboBox(lookup);
            }
            catch (System.Exception ex)
            {
                clsFuncs.WriteErrorLog(ClassName, clsMethod.GetCurrentMethodName(), ErrorLog.LOG_SEVERITY.CRITICAL, ex.Message);
            }
        }

        /// <summary>
        /// Copies the user's stored choices into the selectors, then DisplayDevice refreshes the
        /// device display from the fields just set.
        /// </summary>
        protected void LoadPreviouslyEntered()
        {
            DeviceUserListingReport _ReportInfo = new DeviceUserListingReport(iUserID);

            DeviceSel.bAllDevice = _ReportInfo.bAllDevice;
            DeviceSel.sDeviceSerialNo = _ReportInfo.DeviceSerialNo;
            SortOrderSel.cboOrderBy.SelectedIndex = _ReportInfo.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = _ReportInfo.CboDirection;

            DeviceSel.DisplayDevice();
        }

        /// <summary>
        /// Stores the choices as "device|orderIndex|direction". For example, all devices with sort
        /// index 2 and direction 1 gives ALL_DEVICES + "|2|1".
        /// </summary>
        protected void SaveSetting()
        {
            string sColumnSel = string.Empty;

            if (DeviceSel.bAllDevice)
            {
                sColumnSel = CommonConst.ALL_DEVICES;
            }
            else
            {
                // Escaping and then removing every backslash leaves ordinary text as it was, e.g.
                // "A.B" becomes "A\.B" and then "A.B".
                sColumnSel = Regex.Escape(DeviceSel.GetSelectedDevice());
                sColumnSel = sColumnSel.Replace(@"\", "");
            }

            string cboOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string cboDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();

            string ReportSetting = sColumnSel + "|" + cboOrderBy + "|" + cboDirection;   

            // An existing row for this user and report code is updated; otherwise a new one is
            // inserted.
            if (Function.CheckReportExisted(iUserID, CommonConst.REPORT_DEVICE_USER_LIST))
                Function.SaveReportSettingsSelectedField(iUserID, ReportSetting, CommonConst.REPORT_DEVICE_USER_LIST);
            else
                Function.InsertReportSettingSelectedField(iUserID, ReportSetting, CommonConst.REPORT_DEVICE_USER_LIST);
        }

        private void Generate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing null removes any animation still running on Value, so the reset to 0
                // below takes effect.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                // A 40-pixel height shows the progress row for the run.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                orderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                direction = SortOrderSel.cboDirection.SelectedIndex.ToString();

                // Cleared here so a previous empty result doesn't carry over into this run.
                _HasData = true;

                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                SetSystemToBusy(true);

                // Removing each handler before adding it keeps exactly one subscription, even
                // though this runs on every click.
                bw.DoWork -= new DoWorkEventHandler(ToBindData);
                bw.DoWork += new DoWorkEventHandler(ToBindData);

                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // A click while a run is still going starts no second run.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            catch (System.Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ClassName, clsMethod.GetCurrentMethodName(), ErrorLog.LOG_SEVERITY.INFO, ex.Message);
                SetSystemToBusy(false);
            }
        }

        /// <summary>
        /// Runs on the worker thread, so every control access below goes through Dispatcher.Invoke,
        /// which blocks until the UI thread finishes.
        /// </summary>
        private void ToBindData(object sender, DoWorkEventArgs e)
        {
            // Fixes the worker thread's culture so formatting and parsing during the fetch don't
            // depend on the user's language.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            try
            {
                using (DataTable dt = aDeviceViewUser = Function.Report_GetDeviceID(DeviceSel.GetSelectedDevice()))
                {
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                    }));

                    // With no device rows, the user gets a message and the run is cancelled, so
                    // the completed handler only clears the busy state.
                    if (!(aDeviceViewUser.Rows.Count > 0))
                    {
                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }));
                        e.Cancel = true;
                        return;
                    }

                    // The dialog must be created and shown on the UI thread. ShowDialog blocks
                    // there, and because Invoke waits, it also holds the worker until the dialog
                    // closes.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                        wViewUser = new wDeviceUserListing(aDeviceViewUser, orderBy, direction);
                        wViewUser.ShowDialog();

                        // When NormalExit is set, no report is built: the return leaves only the
                        // lambda, and Cancel makes the completed handler skip rendering.
                        if (wViewUser.NormalExit)
                        {
                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            e.Cancel = true;
                            return;
                        }

                        using (DataTable report = wViewUser.MergedUser)
                        {
                            Function.SetPercentPrgBar(prgBarGenerate, 90, 1);

                            // An empty or null merged table still reaches e.Result, with _HasData
                            // false, so a report is built that shows no rows.
                            if (report == null || !(report.Rows.Count > 0))
                            {
                                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                this._HasData = false;
                            }

                            e.Result = report;
                        }
                    }));
                }
            }
            catch (System.Exception ex)
            {
                // Any failure hides the progress row, shows the message, logs under the
                // "wUserListing" name and cancels the run.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                    fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("wUserListing", clsMethod.GetCurrentMethodName(), ErrorLog.LOG_SEVERITY.CASUAL, ex.Message);
                }));
                e.Cancel = true;
                return;
            }
        }

        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A cancelled run has already informed the user, so only the controls are
                // restored.
                if (e.Cancelled)
                {
                    SetSystemToBusy(false);
                    return;
                }

                RightToLeft rightToLeft = RightToLeft.No;
                RightToLeftLayout rightToLeftLayout = RightToLeftLayout.No;
                if (clsFuncs.IsRightToLeftLanguage() )
                {
                    rightToLeft = RightToLeft.Yes;
                    rightToLeftLayout = RightToLeftLayout.Yes;                
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                // The merged table returned by the dialog, which may be empty when HasData is
                // false.
                DataTable dtReport = (DataTable)e.Result;

                // Sort options are read from the combos again here, not from the strings captured
                // in Generate_Click.
                Report rOptions = new Report
                {
                    iOrderBy = SortOrderSel.cboOrderBy.SelectedIndex,
                    iDirection = SortOrderSel.cboDirection.SelectedIndex,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = this._HasData
                };

                rDeviceUserListing report = new rDeviceUserListing(rOptions)
                {
                    DataSource = dtReport,
                    DataMember = "DeviceUser",
                    RightToLeft = rightToLeft,
                    RightToLeftLayout = rightToLeftLayout
                };

                // The preview gets the report before CreateDocument(true) starts building its
                // pages in the background.
                pnl.LoadUI(report,"");

                report.CreateDocument(true);

                // Settings are saved only after the report was built without error.
                SaveSetting();
            }
            catch (System.Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(ClassName, clsMethod.GetCurrentMethodName(), ErrorLog.LOG_SEVERITY.CASUAL, ex.Message);
            }

            // Runs after both success and failure: hides the progress row and re-enables the
            // buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetSystemToBusy(false);
        }

        /// <summary>
        /// Fills row 0 of the scheduler template with this report's code, sort indices and device,
        /// then opens wReportOptions on it. Unlike SaveSetting, the device written here always
        /// comes from GetSelectedDevice, even in all-devices mode.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string sColumnSel = String.Empty;

            this.Cursor = Cursors.Wait;
            try
            {
                DataTable aCol = Function.GetAddReportScheduler();

                aCol.Rows[0][CommonConst.AS_REPORT_CODE] = CommonConst.REPORT_DEVICE_USER_LIST;
                sColumnSel = Regex.Escape(DeviceSel.GetSelectedDevice());
                sColumnSel = sColumnSel.Replace(@"\", "");

                aCol.Rows[0][CommonConst.AS_REPORT_ORDERBY] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                aCol.Rows[0][CommonConst.AS_REPORT_DIRECTION] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                aCol.Rows[0][CommonConst.AS_REPORT_DEVICE_SERIAL] = sColumnSel;

                wReportOptions objReportOption = new wReportOptions();
                objReportOption.LoadAddFromReport(aCol);
                objReportOption.LoadUI("");
                // The wait cursor is cleared before the modal dialog opens, so it doesn't stay
                // during user input.
                this.Cursor = Cursors.Arrow;
                if (objReportOption.ShowDialog() == true)
                {
                    // A success message appears only when the dialog returns true and sets
                    // ReloadData.
                    if (objReportOption.ReloadData)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.LB_ADD_REPORT_DEFINE_SUCCESS), MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Sets the global IsGenerateReport flag, the cursor of the host window and both buttons
        /// together, so a second Generate or a scheduler add can't start while a run is active.
        /// </summary>
        private void SetSystemToBusy(bool bBusy)
        {
            Window window = Window.GetWindow(this);
            if (bBusy)
            {
                SystemSettings.IsGenerateReport = true;
                window.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                window.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
