/*
 * Lets the user pick schedules and a sort order, builds a clocking schedule report on a
 * BackgroundWorker, and shows it in a shared report panel. LoadUI restores the user's saved
 * selections and refreshes captions when the language has changed. btnGenerate_Click fills
 * _objReport and starts the worker. bw_DoWork fetches the DataSet off the UI thread and sends
 * progress and messages through the dispatcher. bw_RunWorkerCompleted binds the result, displays
 * it and saves the selections. btnAddToScheduler_Click turns the same selections into a row for
 * the scheduling options dialog.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using static AppLib.Data.Function;
using static AppLib.lib.clsFuncs;
using System.Globalization;
using AppLib.IngressLib;
using AppLib.Data.reports;
using AppLib.Data.model;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using DevExpress.XtraReports.UI;
using static AppLib.lib.clsCommon;


namespace Ingress.reports
{
    public partial class pnlReport_ClockingSchedule : UserControl
    {
        /// <summary>
        /// Language code that the captions were last built for. It starts empty, so the first
        /// LoadUI always loads the localized text.
        /// </summary>
        string _UserCulture = "";
        /// <summary>
        /// Sort field and direction, taken from the combo EditValues on each Generate click and
        /// passed into the report object.
        /// </summary>
        string _sOrderField = "", _sOrderDirection = "";
        int iUserID = 0;
        /// <summary>
        /// Viewer panel created once. LoadUI places it in the main window's inner layout panel, and
        /// each generated report is loaded into it.
        /// </summary>
        pnlReport pnl;
        /// <summary>
        /// Report parameters, replaced on every Generate click. The worker clears HasData on it,
        /// and the completion handler hands it to rClockingSchedule.
        /// </summary>
        AppLib.model.Report _objReport=new AppLib.model.Report();
        /// <summary>
        /// A single worker is reused for every run, which is why the handlers are re-attached
        /// carefully in btnGenerate_Click.
        /// </summary>
        private BackgroundWorker bw;

        /// <summary>
        /// Any exception from InitializeComponent is caught and ignored, so the control is still
        /// constructed and the fields keep the values set here.
        /// </summary>
        public pnlReport_ClockingSchedule()
        {
            _UserCulture = "";
            _sOrderField = "";
            _sOrderDirection = "";
            iUserID = 0;
            pnl = new pnlReport();
            _objReport = new AppLib.model.Report();
            bw = new BackgroundWorker();
            try
            {
                InitializeComponent();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Order matters here: both selectors are initialised before saved values are pushed into
        /// them. The progress row is hidden, captions are localized only on a language change, and
        /// then the panel is shown in the main window.
        /// </summary>
        public void LoadUI(string type)
        {
            ScheduleSel.init();
            SortOrderSel.init();

            // The progress row stays at zero height until a Generate click sets it to 40 pixels.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            #region load current settings
            iUserID = AppLib.IngressLib.SystemSettings.SystemUserID;
            // The check runs before _UserCulture is updated. A second call with the same language
            // skips the localized caption and combo reload, while a language switch between calls
            // triggers it again.
            if (_UserCulture != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                LoadGridViewMultilangual();
                LoadOrderByComboMutilangual();
            }
            _UserCulture = AppLib.IngressLib.SystemSettings.LanguageCode;
            #endregion

            #region load schedule
            // Reads the stored selections for iUserID, so it must run after iUserID is set above.
            LoadScheduleLastValue();
            #endregion

            #region assign controls to main window
            MainWindow.layoutPanel_Inner.Caption = PopulateMultilangual(StringResources.StringResources.GetString2(945642));
            // The same pnl instance is reused, so later reports replace the content shown inside
            // it.
            MainWindow.layoutPanel_Inner.Content = pnl;
            #endregion
        }

        #region Events

        private void LoadGridViewMultilangual()
        {
            // The localized "all" text is shown only when the all-schedules flag is set. Otherwise
            // the selector keeps its listed schedules.
            string DefaultItemAll = PopulateMultilangual(StringResources.StringResources.GetString2(945678));

            if (ScheduleSel.bAllSche)
                ScheduleSel.DisplayText(DefaultItemAll);

            btnGenerate.Content = PopulateMultilangual(StringResources.StringResources.GetString2(945690));

            btnAddToScheduler.Content = PopulateMultilangual(StringResources.StringResources.GetString2(945710));
        }

        private void LoadOrderByComboMutilangual()
        {
            try
            {
                // Keys are raw resource strings. Some display values pass through
                // PopulateMultilangual and others are used as is. A duplicate key makes Add throw,
                // which the catch below logs, and the combo is then left unpopulated.
                Dictionary<string, string> myDic = new Dictionary<string, string>();
                myDic.Add(StringResources.StringResources.GetString2(945734), PopulateMultilangual(StringResources.StringResources.GetString2(945764)));
                myDic.Add(StringResources.StringResources.GetString2(945788), PopulateMultilangual(StringResources.StringResources.GetString2(945818)));
                myDic.Add(StringResources.StringResources.GetString2(945830), StringResources.StringResources.GetString2(945856));
                myDic.Add(StringResources.StringResources.GetString2(945880), StringResources.StringResources.GetString2(945906));
                myDic.Add(StringResources.StringResources.GetString2(945934), PopulateMultilangual(StringResources.StringResources.GetString2(945972)));
                myDic.Add(StringResources.StringResources.GetString2(945994), PopulateMultilangual(StringResources.StringResources.GetString2(946032)));
                myDic.Add(StringResources.StringResources.GetString2(946056), StringResources.StringResources.GetString2(946090));
                myDic.Add(StringResources.StringResources.GetString2(946100), StringResources.StringResources.GetString2(946134));
                SortOrderSel.PopulateComboBox(myDic);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(946146), StringResources.StringResources.GetString2(946164), StringResources.StringResources.GetString2(946258), ex.ToString());
            }
        }

        /// <summary>
        /// ClockingScheduleReport is built from the user ID and supplies the saved schedule table,
        /// the all flag and both combo indexes. DisplaySchedule runs last so it renders the values
        /// just assigned.
        /// </summary>
        private void LoadScheduleLastValue()
        {
            ClockingScheduleReport objClockingSchedule = new ClockingScheduleReport(iUserID);
            ScheduleSel.dtSchedule = objClockingSchedule.dtSchedule;
            ScheduleSel.bAllSche = objClockingSchedule.bAllSchedule;
            SortOrderSel.cboOrderBy.SelectedIndex = objClockingSchedule.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = objClockingSchedule.CboDirection;
            ScheduleSel.DisplaySchedule();
        }

        // save last selected value to database
        protected void SaveSettings()
        {
            // Indexes are stored rather than values. Restoring in LoadScheduleLastValue therefore
            // depends on the combo lists keeping the same order.
            string iCboOrderByIndex = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string iCboDirectionIndex = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string sSelectedSchedule = string.Empty;

            // When all schedules are chosen, a single resource token is stored instead of the row
            // list.
            if (ScheduleSel.bAllSche)
            {
                sSelectedSchedule = StringResources.StringResources.GetString2(946310);
            }
            else {
                // Each row's value is appended followed by a separator. For rows A and B this
                // gives A, separator, B, separator, and RemoveLastChar then drops one trailing
                // character.
                foreach (DataRow drRow in ScheduleSel.dtSchedule.Rows)
                {
                    string sValue = drRow[StringResources.StringResources.GetString2(946320)].ToString();
                    string sType = drRow[StringResources.StringResources.GetString2(946344)].ToString();

                    string sTempValue = sValue;
                    sSelectedSchedule = sSelectedSchedule + sTempValue + StringResources.StringResources.GetString2(946356);
                }

                sSelectedSchedule = AppLib.lib.clsCommon.RemoveLastChar(sSelectedSchedule, 1);
            }
            // Packs the schedule part, the order-by index and the direction index into one string,
            // with a resource separator between each part.
            string sCommand = sSelectedSchedule + StringResources.StringResources.GetString2(946362) +
                iCboOrderByIndex + StringResources.StringResources.GetString2(946368) + iCboDirectionIndex;

            // Updates the user's existing settings row if one exists, and inserts one otherwise.
            if (CheckReportExisted(iUserID, StringResources.StringResources.GetString2(946374)))
            {
                SaveReportSettingsSelectedField(iUserID, sCommand, StringResources.StringResources.GetString2(946382));
            }
            else
            {
                InsertReportSettingSelectedField(iUserID, sCommand, StringResources.StringResources.GetString2(946390));
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing null removes any running animation on Value. Without this, a leftover
                // animation would override the reset to 0.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                SetPercentPrgBar(prgBarGenerate, 10, 1);
                // EditValue.ToString throws if nothing is selected. The catch below then shows a
                // message and re-enables the buttons.
                _sOrderField = SortOrderSel.cboOrderBy.EditValue.ToString();
                _sOrderDirection = SortOrderSel.cboDirection.EditValue.ToString();
                SetPercentPrgBar(prgBarGenerate, 20, 1);

                ToggleSearchButton(true);
                _objReport = new AppLib.model.Report();
                SetObjectReport(_objReport, DateTime.Now, DateTime.Now, false, _sOrderField, _sOrderDirection);
                _objReport.sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                _objReport.sUserName = AppLib.IngressLib.SystemSettings.SystemUserName;
                // HasData starts true for each run. The worker clears it when the query returns no
                // rows.
                _objReport.HasData = true;
                SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Each handler is removed before being added, so repeated clicks leave exactly one
                // subscription. Without the removal, one run would fire the handlers once per
                // earlier click.
                bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                // If a run is still busy the click starts nothing new. The buttons stay disabled
                // until that run's completion handler re-enables them.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(946398), StringResources.StringResources.GetString2(946416), StringResources.StringResources.GetString2(946512), ex.ToString());
                ToggleSearchButton(false);
            }
        }

        /// <summary>
        /// Runs on a pool thread, so every progress bar and message box call goes through a
        /// synchronous dispatcher Invoke. The DataSet is returned through e.Result, and an
        /// exception sets e.Cancel, which the completion handler sees as Cancelled.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // A worker thread's culture is separate from the UI thread's, so it is set here for
            // the formatting done during the query.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(StringResources.StringResources.GetString2(946576));
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(StringResources.StringResources.GetString2(946590));
            try
            {
                Application.Current.Dispatcher.Invoke((System.Action)(() =>
                {
                    SetPercentPrgBar(prgBarGenerate, 80, 4);
                }));
                DataSet dsResult = Report_GetClockingSchedule(ScheduleSel.GetAllSchedule());

                // Two empty outcomes are handled: no tables at all, or the first two tables both
                // empty. Both show the no-record message and clear HasData, but the DataSet is
                // still passed on and a report is still built.
                if (dsResult.Tables.Count < 1)
                {
                    Application.Current.Dispatcher.Invoke((System.Action)(() =>
                    {
                        SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));
                    this.Dispatcher.Invoke(() =>
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    });
                    _objReport.HasData = false;
                }
                else if (dsResult.Tables[0].Rows.Count < 1 && dsResult.Tables[1].Rows.Count < 1)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    });
                    _objReport.HasData = false;
                }

                if (dsResult != null)
                    e.Result = dsResult;
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(2014164), StringResources.StringResources.GetString2(2014182), StringResources.StringResources.GetString2(2014256), ex.ToString());
                }));
                // Setting e.Cancel makes RunWorkerCompletedEventArgs.Cancelled true, so the
                // completion handler skips building the report.
                e.Cancel = true;
            }
            // Reached after both a normal run and a caught failure, moving the bar to 90 before
            // completion sets 100.
            Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                SetPercentPrgBar(prgBarGenerate, 90, 1);
            }));
        }

        /// <summary>
        /// Raised on the UI thread because the worker was started from a click handler, so controls
        /// are touched directly here. A cancelled run only re-enables the buttons and returns.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                {
                    ToggleSearchButton(false);
                    return;
                }

                // Defaults to left-to-right, switched to right-to-left for both text and layout
                // when the current language reads that way.
                RightToLeft rtl = RightToLeft.No;
                RightToLeftLayout rtlLayout = RightToLeftLayout.No;
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rtl = RightToLeft.Yes;
                    rtlLayout = RightToLeftLayout.Yes;
                }


                SetPercentPrgBar(prgBarGenerate, 100, 0);

                //Set datasource for report 
                DataSet dsResult = (DataSet)e.Result;
                // The report receives the same _objReport filled in btnGenerate_Click, including
                // the HasData value the worker may have cleared.
                rClockingSchedule presetReport = new rClockingSchedule(_objReport);
                presetReport.DataSource = dsResult;
                presetReport.DataMember = StringResources.StringResources.GetString2(946604);
                presetReport.RightToLeft = rtl; presetReport.RightToLeftLayout = rtlLayout;

                // The report is placed in the panel before CreateDocument(true) so the viewer
                // shows the document as it is generated.
                pnl.LoadUI(presetReport, clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(946628)));
                presetReport.CreateDocument(true);

                // Selections are saved only when the report was built without an exception, so a
                // failed run keeps the previous saved settings.
                SaveSettings();

            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(946664), StringResources.StringResources.GetString2(946682), StringResources.StringResources.GetString2(946770), ex.ToString());
            }
            // Runs after success or a caught exception, hiding the progress row and restoring the
            // buttons and cursor.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            ToggleSearchButton(false);
        }

        /// <summary>
        /// Fills the first row of the template table from GetAddReportScheduler with a report
        /// identifier, the schedule list and both order indexes, then opens the options dialog
        /// modally. Unlike SaveSettings, the rows are always joined here, even when all schedules
        /// are chosen.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string selectedSchedule = string.Empty;
            this.Cursor = Cursors.Wait;

            try
            {
                DataTable dtRowValue = GetAddReportScheduler();
                // Writes into row 0, so the table returned must contain at least one row.
                // Otherwise the exception is caught and logged below.
                dtRowValue.Rows[0][StringResources.StringResources.GetString2(946816)] = StringResources.StringResources.GetString2(946842);

                foreach (DataRow drRow in ScheduleSel.dtSchedule.Rows)
                {
                    string sValue = drRow[StringResources.StringResources.GetString2(946850)].ToString();
                    string sType = drRow[StringResources.StringResources.GetString2(946874)].ToString();

                    string sTempValue = sValue;
                    selectedSchedule = selectedSchedule + sTempValue + StringResources.StringResources.GetString2(946886);
                }

                selectedSchedule = AppLib.lib.clsCommon.RemoveLastChar(selectedSchedule, 1);

                string sOrder = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                string sOrderDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();

                dtRowValue.Rows[0][StringResources.StringResources.GetString2(946892)] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dtRowValue.Rows[0][StringResources.StringResources.GetString2(946918)] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dtRowValue.Rows[0][StringResources.StringResources.GetString2(946948)] = selectedSchedule;

                wReportOptions WReportOption = new wReportOptions();
                WReportOption.LoadAddFromReport(dtRowValue);
                WReportOption.LoadUI(StringResources.StringResources.GetString2(946628));

                // The wait cursor is cleared before the modal dialog opens, and again in the
                // catch, so it never stays stuck after a failure.
                this.Cursor = Cursors.Arrow;
                // ShowDialog returns a nullable bool. The confirmation appears only when the
                // dialog was accepted and it reports ReloadData as true.
                if (WReportOption.ShowDialog() == true)
                {
                    if (WReportOption.ReloadData == true)
                        MainWindow.ShowMessageBox(PopulateMultilangual(StringResources.StringResources.GetString2(946976)), MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }

        }

        #endregion

        /// <summary>
        /// Passing true marks a report run in the global IsGenerateReport flag, sets the hosting
        /// window's cursor to wait and disables both buttons; false reverses all three.
        /// Window.GetWindow returns null when the control has no window, so the control must be
        /// hosted in a window when this is called.
        /// </summary>
        private void ToggleSearchButton(bool bToggle)
        {
            Window thisWindow = Window.GetWindow(this) as Window;

            if (bToggle)
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = true;
                thisWindow.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = false;
                thisWindow.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
