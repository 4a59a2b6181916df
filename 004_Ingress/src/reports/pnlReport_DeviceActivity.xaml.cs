/*
 * Lets the user pick a date range, a device selection and a sort order, loads the matching device
 * movement rows on a BackgroundWorker, and shows them as a DevExpress report in a shared preview
 * panel. LoadUI has to run first: it sets up the selectors, reloads the localized texts only after
 * a language change, restores the user's saved criteria and places the preview panel in the main
 * window. A Generate click copies the dates and sort indexes into fields that the worker and the
 * completion handler read later. The worker hands back its DataTable through e.Result and clears
 * isReady when the table has no rows. Only a run that finishes without cancellation or error saves
 * the current criteria for the user.
 */
namespace Ingress.reports
{
    using AppLib.Data.reports;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class pnlReport_DeviceActivity : UserControl
    {
        /// <summary>
        /// Language code that was last applied; LoadUI compares the current code against it, so the
        /// sort list and button texts are rebuilt only when the language has changed.
        /// </summary>
        private string oldLanguage = "";
        /// <summary>
        /// Sort indexes copied from the combo boxes at Generate time; the completion handler passes
        /// them into the report model.
        /// </summary>
        private int iOrderBy = 0;
        private int iDirection = 0;
        /// <summary>
        /// Set in LoadUI; it selects whose saved report settings are read and written.
        /// </summary>
        private int iSystemUserID = 0;

        /// <summary>
        /// Reset to true on every Generate and set to false by the worker when the query returns no
        /// rows; it reaches the report as HasData.
        /// </summary>
        private Boolean isReady = true;
        /// <summary>
        /// Date range copied from DateSel at Generate time; the worker passes it to the query.
        /// </summary>
        private DateTime DateFrom_DateTime;
        private DateTime DateTo_DateTime;
        /// <summary>
        /// A single preview panel is reused: LoadUI places it in the main window, and each
        /// completed run loads its new report into it.
        /// </summary>
        private pnlReport pnl = new pnlReport();

        /// <summary>
        /// The same worker serves every run; Generate detaches and then reattaches the handlers, so
        /// each one fires once per run.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();

        public pnlReport_DeviceActivity()
        {
            try
            {
                this.InitializeComponent();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Must be called before the control is used. It initializes the date, device and sort
        /// selectors, then hides the progress row until Generate shows it at 40 pixels.
        /// </summary>
        public void LoadUI()
        {
            try
            {
                DateSel.RefreshLocalization();
                DeviceSel.init();
                this.SortOrderSel.init();

                this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

                iSystemUserID = AppLib.IngressLib.SystemSettings.SystemUserID;

                if (this.oldLanguage != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    // Runs before LoadPreviouslyEntered, so the restored SelectedIndex values
                    // point into a populated sort list.
                    this.LoadSortList();
                    this.PopulateMultilangual();

                    this.oldLanguage = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                LoadPreviouslyEntered();

                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(clsString.PreviewReport);

                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the sort combo with eight entries that map a sort key to its display text; some
        /// texts are translated and others are used as they stand. Any exception, such as
        /// Dictionary.Add throwing on a repeated key, is logged and the combo keeps its previous
        /// contents.
        /// </summary>
        private void LoadSortList()
        {
            try
            {
                System.Collections.Generic.Dictionary<string, string> dicData = new System.Collections.Generic.Dictionary<string, string>();

                dicData.Add(clsString.SortOrder0, AppLib.lib.clsFuncs.PopulateMultilangual(clsString.Sort0));
                dicData.Add(clsString.SortOrder1, AppLib.lib.clsFuncs.PopulateMultilangual(clsString.Sort1));
                dicData.Add(clsString.SortOrder2, clsString.Sort2);
                dicData.Add(clsString.SortOrder3, clsString.Sort3);
                dicData.Add(clsString.SortOrder4, AppLib.lib.clsFuncs.PopulateMultilangual(clsString.Sort4));
                dicData.Add(clsString.SortOrder5, AppLib.lib.clsFuncs.PopulateMultilangual(clsString.Sort5));
                dicData.Add(clsString.SortOrder6, clsString.Sort6);
                dicData.Add(clsString.SortOrder7, clsString.Sort7);

                SortOrderSel.PopulateComboBox(dicData);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(clsString.Title, clsString.FunctionLoadSortList, clsString.LocationLoadSortList, ex.ToString());
            }
        }

        protected void PopulateMultilangual()
        {
            // The translated "any" text is shown only while all devices are selected; a specific
            // device keeps its own display text.
            String strAnyCat = AppLib.lib.clsFuncs.PopulateMultilangual(clsString.Any);

            if (DeviceSel.bAllDevice)
            {
                DeviceSel.DisplayText(strAnyCat);
            }

            btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual(clsString.Generate);
            btnAddToScheduler.Content = AppLib.lib.clsFuncs.PopulateMultilangual(clsString.AddToScheduler);
        }

        /// <summary>
        /// Restores the criteria saved for the current user into the selectors. Date combo index 0
        /// stands for an explicit range, so the stored start and end dates are parsed and shown.
        /// Any other index is a preset range, and only the index is set. DisplayDevice runs last,
        /// after bAllDevice and the serial number have been assigned.
        /// </summary>
        protected void LoadPreviouslyEntered()
        {
            AppLib.Data.model.DeviceActivityReport rc = new AppLib.Data.model.DeviceActivityReport(iSystemUserID);

            DeviceSel.bAllDevice = rc.bAllDevice;
            DeviceSel.sDeviceSerialNo = rc.DeviceSerialNo;

            this.SortOrderSel.cboOrderBy.SelectedIndex = rc.CboOrderBy;
            this.SortOrderSel.cboDirection.SelectedIndex = rc.CboDirection;

            if (rc.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(rc.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(rc.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = rc.CboDateSelectedIndex;
            }

            DeviceSel.DisplayDevice();
        }

        /// <summary>
        /// Stores the criteria as six pipe-separated fields: date index, start, end, device, sort
        /// index and direction. The dates are written as dd/MM/yyyy. For example, date index 2 with
        /// all devices, sort 1 and direction 0 gives "2|start|end|(Any)|1|0", with the two
        /// formatted dates in place of start and end.
        /// </summary>
        protected void SaveSetting()
        {
            String bindDate = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime today = DateSel.datStart.DateTime;
            DateTime thisMonth = DateSel.datEnd.DateTime;
            String serialNo = String.Empty;

            if (DeviceSel.bAllDevice) serialNo = "(Any)";
            else
            {
                serialNo = (System.Text.RegularExpressions.Regex.Escape(DeviceSel.GetSelectedDevice()));
                serialNo = serialNo.Replace(" - ", "");
            }

            String orderby = this.SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            String direction = this.SortOrderSel.cboDirection.SelectedIndex.ToString();

            String reportSettings = bindDate + "|"
                                          + today.ToString("dd/MM/yyyy") + "|"
                                          + thisMonth.ToString("dd/MM/yyyy") + "|"
                                          + serialNo + "|"
                                          + orderby + "|"
                                          + direction;

            // Updates the user's existing row for this report number, or inserts a new row the
            // first time.
            if (AppLib.Data.Function.CheckReportExisted(iSystemUserID, clsString.PTADReportNo))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(iSystemUserID, reportSettings, clsString.PTADReportNo);
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(iSystemUserID, reportSettings, clsString.PTADReportNo);
            }
        }

        /// <summary>
        /// Starts a report run. It resets and shows the progress bar, copies the criteria into
        /// fields, rejects a start date later than the end date, and then starts the worker with
        /// the UI locked by SetCursorWait.
        /// </summary>
        private void btnGenerateClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // An active animation overrides the local value, so it is removed first; otherwise
                // setting Value to 0 would have no visible effect.
                this.prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                this.prgBarGenerate.Value = 0;

                this.fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                DateFrom_DateTime = DateSel.DateFrom_DateTime;
                DateTo_DateTime = DateSel.DateTo_DateTime;

                this.iOrderBy = this.SortOrderSel.cboOrderBy.SelectedIndex;
                this.iDirection = this.SortOrderSel.cboDirection.SelectedIndex;

                this.isReady = true;

                // This check returns before SetCursorWait(true) is called, so the buttons and
                // cursor do not need to be restored on this path.
                if (DateFrom_DateTime > DateTo_DateTime)// start date is greather than end date
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_EndDateStartDate, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 10, 1);
                AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 20, 1);
                this.SetCursorWait(true);

                AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 50, 1);

                // Removing each handler before adding it keeps exactly one subscription, no matter
                // how many times Generate is clicked.
                this.bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                this.bw.DoWork += new DoWorkEventHandler(bw_DoWork);

                this.bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // A click that arrives while a run is still in progress does not start a second
                // run.
                if (this.bw.IsBusy != true)
                {
                    this.bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog(clsString.Title, clsString.FunctionBtnGenerateClicked, clsString.LocationBtnGenerateClicked, ex.ToString());

                this.SetCursorWait(false);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so every UI update is marshalled through Dispatcher.Invoke,
        /// which blocks until the UI thread has run it.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The culture is set only on this worker thread, so it affects culture-sensitive
            // formatting and parsing done here and not on the UI thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fa-IR");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fa-IR");
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 80, 4);
                }));

                using (DataTable dt = AppLib.Data.Function.Report_GetDeviceMovement(DeviceSel.GetSelectedDevice(), AppLib.IngressLib.SystemSettings.LanguageCode, DateFrom_DateTime, DateTo_DateTime, false))
                {
                    // An empty result hides the progress row and shows a message, but the table is
                    // still returned, so a report is built with HasData set to false.
                    if (dt.Rows.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                        }));
                        this.Dispatcher.Invoke((Action)(() => MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk)));

                        this.isReady = false;
                    }

                    if (dt != null) e.Result = dt;
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    AppLib.lib.clsFuncs.WriteErrorLog(clsString.Title, clsString.FunctionBWDoWork, clsString.LocationBWDoWork, ex.ToString());
                }));
                // Setting Cancel makes the completion handler see Cancelled, restore the cursor
                // and skip building the report.
                e.Cancel = true;
            }

            // Runs after both the success path and the failure path.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 90, 1);
            }));
        }

        /// <summary>
        /// Raised on the UI thread once the worker finishes. It builds the report from e.Result,
        /// loads it into the preview panel and saves the criteria.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                {
                    this.SetCursorWait(false);
                    return;
                }
                else
                {
                    DevExpress.XtraReports.UI.RightToLeft rightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                    DevExpress.XtraReports.UI.RightToLeftLayout rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                    
                    // For a right-to-left language, both the text direction and the layout
                    // direction of the report are mirrored.
                    if (AppLib.lib.clsFuncs.IsRightToLeftLanguage())
                    {
                        rightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                        rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                    }

                    AppLib.Data.Function.SetPercentPrgBar(this.prgBarGenerate, 100, 0);

                    DataTable dt = (DataTable)e.Result;

                    // The report model uses the sort values copied at Generate time, not the
                    // current combo selections.
                    AppLib.Data.reports.rTerminalActivity rl = new AppLib.Data.reports.rTerminalActivity(new AppLib.model.Report() { iOrderBy = iOrderBy, iDirection = iDirection, sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode, sUserName = AppLib.IngressLib.SystemSettings.SystemUserName, HasData = this.isReady });
                    
                    rl.DataSource = dt;
                    rl.DataMember = "table";
                    rl.RightToLeft = rightToLeft;
                    rl.RightToLeftLayout = rightToLeftLayout;
                    
                    pnl.LoadUI(rl, "");
                    // The argument true asks DevExpress to build the report pages in the
                    // background after the panel has been given the report.
                    rl.CreateDocument(true);
                    
                    // Only reached when the report was built without an exception, so cancelled or
                    // failed runs leave the saved settings unchanged.
                    this.SaveSetting();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog(clsString.Title, clsString.FunctionBWRunWorkerCompleted, clsString.LocationBWRunWorkerCompleted, ex.ToString());
            }

            // Also runs after a caught exception, so the progress row is hidden and the buttons
            // are re-enabled.
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            this.SetCursorWait(false);
        }

        /// <summary>
        /// Opens the scheduler options dialog, prefilled with this report's number, the selected
        /// device and the sort selections. A confirmation message appears only when the dialog
        /// returns true and reports that data changed. Any exception is swallowed.
        /// </summary>
        private void btnAddToSchedulerClicked(object sender, RoutedEventArgs e)
        {
            string spSerialNo = string.Empty;

            this.Cursor = System.Windows.Input.Cursors.Wait;

            try
            {
                spSerialNo = System.Text.RegularExpressions.Regex.Escape(DeviceSel.GetSelectedDevice());
                spSerialNo = spSerialNo.Replace(" - ", "");

                DataTable dt = AppLib.Data.Function.GetAddReportScheduler();
                // Writes into row 0, so the table from GetAddReportScheduler must contain at least
                // one row.
                dt.Rows[0]["ReportId"] = clsString.PTADReportNo;
                dt.Rows[0]["SerialNo"] = spSerialNo;
                dt.Rows[0]["OrderBy"] = this.SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0]["SortType"] = this.SortOrderSel.cboDirection.SelectedIndex.ToString();

                wReportOptions wdw = new wReportOptions();
                wdw.LoadAddFromReport(dt);
                wdw.LoadUI("");

                // The normal cursor is restored before the modal dialog opens, because ShowDialog
                // blocks until the user closes it.
                this.Cursor = System.Windows.Input.Cursors.Arrow;

                bool? result = wdw.ShowDialog();

                if (result == true)
                {
                    if (wdw.ReloadData)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(clsString.Msg_AddScheduler), MessageBoxImage.Asterisk);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Locks or unlocks the UI during a run: it sets the shared IsGenerateReport flag, switches
        /// the window cursor and enables or disables both buttons. Calls with true and false are
        /// meant to be paired.
        /// </summary>
        private void SetCursorWait(bool drCursor)
        {
            Window win = Window.GetWindow(this);
            if (drCursor)
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = true;
                win.Cursor = System.Windows.Input.Cursors.Wait;

                this.btnGenerate.IsEnabled = false;
                this.btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = false;
                win.Cursor = System.Windows.Input.Cursors.Arrow;

                this.btnGenerate.IsEnabled = true;
                this.btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
