/*
 * A WPF panel for the device connectivity report: it restores the user's last date range, device
 * and sort choices, builds the report on a background worker, and shows it in a shared report
 * panel. LoadUI must run first. It sets up the selectors, rebuilds language-dependent text,
 * restores saved choices and puts the panel into the main window. btnGenerate_Click copies the
 * inputs into fields and starts the worker. bw_DoWork fetches a DataTable and
 * bw_RunWorkerCompleted binds it to the report and saves the settings. SetBusy locks the buttons
 * and sets a global flag while this runs, and the scheduler button passes the same choices to an
 * options dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.reports {

    /// <summary>
    /// pnlReport_DeviceConnectivity
    /// </summary>
    public partial class pnlReport_DeviceConnectivity : System.Windows.Controls.UserControl {
        /// <summary>
        /// Holds the language the sort items and captions were last built for. It starts empty, so
        /// the first LoadUI always builds them.
        /// </summary>
        private string _languageCode = "";
        /// <summary>
        /// Sort field and direction are read on the UI thread at generate time and later passed to
        /// the report model.
        /// </summary>
        private string _sortBy = string.Empty;
        private string _direction = string.Empty;
        private int _userId = 0;
        /// <summary>
        /// Reset to true on every generate and cleared by the worker when the query returns no
        /// rows; the report is still built, with HasData false.
        /// </summary>
        private bool _hasData = true;
        /// <summary>
        /// The date range is copied into fields before the worker starts, so the worker reads these
        /// fields instead of the date controls.
        /// </summary>
        private DateTime _dateFrom = default(DateTime);
        private DateTime _dateTo = default(DateTime);
        /// <summary>
        /// One viewer panel is reused for every generated report; LoadUI puts it into the main
        /// window.
        /// </summary>
        private pnlReport pnl = new pnlReport();
        /// <summary>
        /// One worker is reused across clicks, so its handlers are removed and re-added on each
        /// click to keep exactly one subscription.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();

        public pnlReport_DeviceConnectivity() {
            try {
                InitializeComponent();
            } catch {
            }
        }

        public void LoadUI() {
            try {
                DeviceSel.init();
                SortOrderSel.init();
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                _userId = SystemSettings.SystemUserID;
                // The sort items must exist before LoadPreviouslyEntered sets SelectedIndex on
                // them. Rebuilding only when the language changed avoids re-filling the combos on
                // every visit.
                if (_languageCode != SystemSettings.LanguageCode) {
                    PopulateSortOrder();
                    PopulateMultilangual();
                    _languageCode = SystemSettings.LanguageCode;
                }
                LoadPreviouslyEntered();
                // If LoadPreviouslyEntered throws, for example on an unparsable saved date, this
                // caption and the panel assignment are skipped by the catch.
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(889190));
                MainWindow.layoutPanel_Inner.Content = pnl;
            } catch {
            }
        }

        protected void PopulateMultilangual() {
            string allDevices = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(889232));
            // The all-devices text is written only when all devices are chosen; otherwise the
            // selector keeps showing the chosen device.
            if (DeviceSel.bAllDevice) {
                DeviceSel.DisplayText(allDevices);
            }
            btnGenerate.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(889244));
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(889264));
        }

        /// <summary>
        /// Each key is paired with its displayed text; some texts are translated and others are
        /// used as is. A duplicate key would make Add throw, and the catch below would log it and
        /// leave the combo unfilled.
        /// </summary>
        private void PopulateSortOrder() {
            try {
                Dictionary<string, string> items = new Dictionary<string, string>();
                items.Add(StringResources.StringResources.GetString2(889288), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(889318)));
                items.Add(StringResources.StringResources.GetString2(889338), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(889368)));
                items.Add(StringResources.StringResources.GetString2(889392), StringResources.StringResources.GetString2(889418));
                items.Add(StringResources.StringResources.GetString2(889438), StringResources.StringResources.GetString2(889464));
                items.Add(StringResources.StringResources.GetString2(889488), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(889526)));
                items.Add(StringResources.StringResources.GetString2(889548), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(889586)));
                items.Add(StringResources.StringResources.GetString2(889610), StringResources.StringResources.GetString2(889644));
                items.Add(StringResources.StringResources.GetString2(889654), StringResources.StringResources.GetString2(889688));
                // The item order matters: saved settings and the scheduler store the combo index,
                // not the key.
                SortOrderSel.PopulateComboBox(items);
            } catch (Exception ex) {
                clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(889700), StringResources.StringResources.GetString2(889718), StringResources.StringResources.GetString2(889816), ex.ToString());
            }
        }

        /// <summary>
        /// The settings model is loaded per user id. Only when the saved date index is 0 are the
        /// stored start and end dates parsed and shown; any other index restores just that preset
        /// choice.
        /// </summary>
        protected void LoadPreviouslyEntered() {
            AppLib.Data.model.DeviceConnectivityReport settings = new AppLib.Data.model.DeviceConnectivityReport(_userId);
            if (settings.CboDateSelectedIndex == 0) {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(settings.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(settings.DateEnd));
            } else {
                DateSel.cboDate.SelectedIndex = settings.CboDateSelectedIndex;
            }
            DeviceSel.bAllDevice = settings.bAllDevice;
            DeviceSel.sDeviceSerialNo = settings.DeviceSerialNo;
            DeviceSel.DisplayDevice();
            // Sort choices are restored by position, so they depend on PopulateSortOrder adding
            // its items in the same order each time.
            SortOrderSel.cboOrderBy.SelectedIndex = settings.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = settings.CboDirection;
        }

        /// <summary>
        /// Builds one delimited string with these parts in order: date index, start date, end date,
        /// devices, order-by index and direction index. It then updates the user's saved record if
        /// one exists or inserts a new one.
        /// </summary>
        protected void SaveSetting() {
            string cboDateIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dateStart = DateSel.datStart.DateTime;
            DateTime dateEnd = DateSel.datEnd.DateTime;
            string devices = string.Empty;
            string orderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string direction = SortOrderSel.cboDirection.SelectedIndex.ToString();
            // A fixed marker is stored for all devices; otherwise the selected device text is
            // regex-escaped and a fixed substring is removed from it.
            if (DeviceSel.bAllDevice) {
                devices = StringResources.StringResources.GetString2(889868);
            } else {
                devices = Regex.Escape(DeviceSel.GetSelectedDevice());
                devices = devices.Replace(StringResources.StringResources.GetString2(889878), "");
            }
            string settings = cboDateIndex + StringResources.StringResources.GetString2(889884) + dateStart.ToString(StringResources.StringResources.GetString2(889890)) + StringResources.StringResources.GetString2(889914) + dateEnd.ToString(StringResources.StringResources.GetString2(889920)) + StringResources.StringResources.GetString2(889944) + devices + StringResources.StringResources.GetString2(889950) + orderBy + StringResources.StringResources.GetString2(889956) + direction;
            if (Function.CheckReportExisted(_userId, StringResources.StringResources.GetString2(889962))) {
                Function.SaveReportSettingsSelectedField(_userId, settings, StringResources.StringResources.GetString2(889970));
            } else {
                Function.InsertReportSettingSelectedField(_userId, settings, StringResources.StringResources.GetString2(889978));
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e) {
            try {
                // Passing null removes any running animation on Value; otherwise the animated
                // value would hide the reset to 0.
                prgBarGenerate.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                // Shows the 40-pixel progress row; every other path hides it by setting the height
                // to 0.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);
                _dateFrom = DateSel.DateFrom_DateTime;
                _dateTo = DateSel.DateTo_DateTime;
                // If no sort item is selected, EditValue is null and ToString throws. The catch
                // then shows a message and releases the busy state.
                _sortBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                _direction = SortOrderSel.cboDirection.EditValue.ToString();
                _hasData = true;
                // Returns before SetBusy(true), so the buttons stay enabled and the user can
                // correct the dates.
                if (_dateFrom > _dateTo) {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                SetBusy(true);
                bw.DoWork -= bw_DoWork;
                bw.DoWork += bw_DoWork;
                bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
                bw.RunWorkerCompleted += bw_RunWorkerCompleted;
                // If a run is still in progress, no second run starts. The earlier run's
                // completion handler clears the busy state.
                if (!bw.IsBusy) {
                    bw.RunWorkerAsync();
                }
            } catch (Exception ex) {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(890034), StringResources.StringResources.GetString2(890052), StringResources.StringResources.GetString2(890152), ex.ToString());
                SetBusy(false);
            }
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e) {
            // Sets the culture on the worker thread only, so the query call formats values with
            // this culture instead of the UI thread's.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(StringResources.StringResources.GetString2(890216));
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(StringResources.StringResources.GetString2(890230));
            try {
                // The worker thread cannot touch WPF controls, so every progress update goes
                // through the dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(() => Function.SetPercentPrgBar(prgBarGenerate, 80, 4)));
                DataTable dt = Function.Report_GetDeviceConnectivity(_dateFrom, _dateTo, DeviceSel.GetSelectedDevice());
                // With no rows the progress bar completes, its row is hidden and a message is
                // shown. The empty table is still passed on, so the report is built with HasData
                // false.
                if (!(dt.Rows.Count > 0)) {
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));
                    this.Dispatcher.Invoke(new Action(() => MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk)));
                    _hasData = false;
                }
                if (dt != null) {
                    e.Result = dt;
                }
            } catch (Exception ex) {
                this.Dispatcher.Invoke(new Action(() => {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(2012058), StringResources.StringResources.GetString2(2012076), StringResources.StringResources.GetString2(2012154), ex.ToString());
                }));
                // Setting Cancel here makes e.Cancelled true in the completion handler, which then
                // only releases the busy state.
                e.Cancel = true;
            }
            // Runs after both the success path and the error path.
            Application.Current.Dispatcher.Invoke(new Action(() => Function.SetPercentPrgBar(prgBarGenerate, 90, 1)));
        }

        /// <summary>
        /// Runs on the UI thread, where the worker was started, so it can use the controls
        /// directly.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            try {
                if (e.Cancelled) {
                    SetBusy(false);
                    return;
                }
                // Right-to-left is off by default; text direction and layout are both switched on
                // together for right-to-left languages.
                DevExpress.XtraReports.UI.RightToLeft rightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                if (clsFuncs.IsRightToLeftLanguage()) {
                    rightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }
                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataTable dt = (DataTable)e.Result;
                // The report model gets the sort choices captured at click time, not the current
                // combo values.
                AppLib.Data.reports.rDeviceConnectivity report = new AppLib.Data.reports.rDeviceConnectivity(new AppLib.model.Report() {
                    sSortBy = _sortBy,
                    sDirection = _direction,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = _hasData
                });
                report.DataSource = dt;
                report.DataMember = StringResources.StringResources.GetString2(890244);
                report.RightToLeft = rightToLeft;
                report.RightToLeftLayout = rightToLeftLayout;
                // The report is placed in the shared viewer before its document is created.
                pnl.LoadUI(report, "");
                report.CreateDocument(true);
                // Settings are saved only after the report was built without an exception, so a
                // failed run keeps the previous saved choices.
                SaveSetting();
            } catch (Exception ex) {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(890258), StringResources.StringResources.GetString2(890276), StringResources.StringResources.GetString2(890368), ex.ToString());
            }
            // Runs after both the try and the catch, so the progress row is hidden and the buttons
            // re-enabled either way.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetBusy(false);
        }

        /// <summary>
        /// Fills the first row of the scheduler template table with a report identifier, the
        /// devices and the two sort indexes, then opens the options dialog. An empty table makes
        /// Rows[0] throw, which is logged.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e) {
            string devices = string.Empty;
            this.Cursor = Cursors.Wait;
            try {
                devices = Regex.Escape(DeviceSel.GetSelectedDevice());
                devices = devices.Replace(StringResources.StringResources.GetString2(890414), "");
                DataTable dt = Function.GetAddReportScheduler();
                dt.Rows[0][StringResources.StringResources.GetString2(890420)] = StringResources.StringResources.GetString2(890446);
                dt.Rows[0][StringResources.StringResources.GetString2(890454)] = devices;
                dt.Rows[0][StringResources.StringResources.GetString2(890478)] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0][StringResources.StringResources.GetString2(890504)] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                wReportOptions options = new wReportOptions();
                options.LoadAddFromReport(dt);
                options.LoadUI("");
                // The cursor is reset before the modal dialog opens, so the wait cursor is not
                // shown while the dialog is up.
                this.Cursor = Cursors.Arrow;
                if (options.ShowDialog() == true) {
                    // The message appears only when the dialog was accepted and reports that data
                    // should be reloaded.
                    if (options.ReloadData) {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(890534)), MessageBoxImage.Asterisk);
                    }
                }
            } catch (Exception ex) {
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Toggles three things together: the global report-generation flag, the hosting window's
        /// cursor, and both action buttons.
        /// </summary>
        private void SetBusy(bool busy) {
            Window window = Window.GetWindow(this);
            if (busy) {
                SystemSettings.IsGenerateReport = true;
                window.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            } else {
                SystemSettings.IsGenerateReport = false;
                window.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
