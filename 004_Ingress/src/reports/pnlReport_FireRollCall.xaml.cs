/*
 * Builds a fire roll call report from options the user picks, running the query on a
 * BackgroundWorker and showing the resulting DevExpress report in a shared pnlReport viewer.
 * LoadUI prepares the selectors, translates labels when the language code has changed, fills the
 * sort choices and restores the user's saved options. btnGenerate_Click copies the current control
 * values into fields on the UI thread; genWorkerFR_DoWork reads only those fields and reaches the
 * UI through the dispatcher. bw_RunWorkerCompleted then builds the basic or advanced report,
 * chosen by the expander state, and SaveSettings stores the options. EnableGenerateUI locks and
 * unlocks the buttons around each run.
 */
using System;
using System.Data;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using DevExpress.XtraReports.UI;
using System.Windows.Controls;

namespace Ingress.reports
{
    using lib = AppLib.lib;
    using Data = AppLib.Data;
    using SystemSettings = AppLib.IngressLib.SystemSettings;

    public partial class pnlReport_FireRollCall : UserControl
    {
        /// <summary>
        /// Language code the labels were last translated into; starting empty means the first
        /// LoadUI call translates, and later calls translate again only when
        /// SystemSettings.LanguageCode has changed.
        /// </summary>
        private string sMultilangVal = "";
        /// <summary>
        /// Department and door filter strings are captured from the selectors in btnGenerate_Click,
        /// so the worker thread reads plain fields instead of touching controls.
        /// </summary>
        private string deptList = string.Empty;
        private string doorList = string.Empty;
        /// <summary>
        /// System user whose saved report options are loaded and written back; set from
        /// SystemSettings.SystemUserID in LoadUI.
        /// </summary>
        private int ownerID = 0;
        /// <summary>
        /// Sort index and direction are copied at generate time and passed to the report model in
        /// bw_RunWorkerCompleted.
        /// </summary>
        private int cboOrderBy = 0;
        private int cboOrderDirection = 0;
        private int iGroup = 0;
        /// <summary>
        /// Reset to true before each run and set to false by the worker when the query returns no
        /// rows; it reaches the report as HasData.
        /// </summary>
        private bool hasData = true;
        private bool bGroup = false;
        /// <summary>
        /// Snapshot of the expander taken at generate time; DoWork and RunWorkerCompleted both read
        /// it, so the query and the report class agree even if the expander is toggled while the
        /// worker runs.
        /// </summary>
        private bool bExpand = false;
        /// <summary>
        /// Assigned only in advanced mode; in basic mode they keep earlier values
        /// (DateTime.MinValue at first) and are only used in the start-after-end check.
        /// </summary>
        private DateTime dateFrom;
        private DateTime dateTo;
        /// <summary>
        /// Viewer panel created once and reused: LoadUI puts it into the main window's inner layout
        /// panel and every generated report is loaded into it.
        /// </summary>
        private pnlReport pnl;
        /// <summary>
        /// One worker reused for every run; its handlers are reattached on each click in
        /// btnGenerate_Click.
        /// </summary>
        private BackgroundWorker genWorker;

        public pnlReport_FireRollCall()
        {
            // The viewer and worker are created before InitializeComponent, and any exception from
            // InitializeComponent is swallowed.
            pnl = new pnlReport();
            genWorker = new BackgroundWorker();
            try
            {
                InitializeComponent();
            }
            catch { };
        }

        public void LoadUI()
        {
            try
            {
                // Selectors are initialised before LoadPreviouslyEntered assigns their tables and
                // flags.
                DeptSel.init();
                EmgDoorSel.init();

                // The progress row stays collapsed to zero height until a report is generated.
                this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                this.ownerID = SystemSettings.SystemUserID;

                if (sMultilangVal != SystemSettings.LanguageCode)
                {
                    PopulateMultilangual();
                    sMultilangVal = SystemSettings.LanguageCode;
                }
                // Sort choices are filled before LoadPreviouslyEntered, so the saved SelectedIndex
                // values point at populated items.
                PopulateReportSelectionData();
                LoadPreviouslyEntered();

                // Any exception in these steps is swallowed by the empty catch, so the panel can
                // end up only partly set up.
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(21));
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch { };
        }

        private void PopulateReportSelectionData()
        {
            try
            {
                // The eight entries are handed to SortOrderSel.PopulateComboBox; two values come
                // from the current user's ID mode and the rest are looked-up or translated
                // strings. A duplicate key makes Add throw, which is caught and logged and leaves
                // the combo unfilled.
                System.Collections.Generic.Dictionary<string, string> item = new System.Collections.Generic.Dictionary<string, string>();
                string kategoriPemohon = Data.Function.GetSystemUserIDModeLanguage();
                string kategoriPemohonMode = Data.Function.GetSystemUserIDModeValue();
                item.Add(Config.SW.xQ4DZzYjji(198), kategoriPemohon);
                item.Add(Config.SW.xQ4DZzYjji(225), AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(4505)));
                item.Add(Config.SW.xQ4DZzYjji(248), kategoriPemohonMode);
                item.Add(Config.SW.xQ4DZzYjji(275), Config.SW.xQ4DZzYjji(3017));
                item.Add(Config.SW.xQ4DZzYjji(291), AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(3705)));
                item.Add(Config.SW.xQ4DZzYjji(319), AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(1961)));
                item.Add(Config.SW.xQ4DZzYjji(338), Config.SW.xQ4DZzYjji(2055));
                item.Add(Config.SW.xQ4DZzYjji(371), Config.SW.xQ4DZzYjji(2086));
                SortOrderSel.PopulateComboBox(item);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(Config.SW.xQ4DZzYjji(2120), Config.SW.xQ4DZzYjji(2135), Config.SW.xQ4DZzYjji(2182), ex.Message);
            }
        }

        protected void PopulateMultilangual()
        {
            // The shared translated text is shown only in a selector that currently has everything
            // selected; a selector holding specific items keeps its own display.
            string sMultilanguage = AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(4490));
            if (DeptSel.bAllDept)
            {
                DeptSel.DisplayText(sMultilanguage);
            }

            if (EmgDoorSel.bAllEmgDoor)
            {
                EmgDoorSel.DisplayText(sMultilanguage);
            }

            gbOption.Header = AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(4471));
            expander.Header = AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(4484));
            chkGroupBy.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(4428));
            btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(4409));
            btnAddToScheduler.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(4112));
        }

        protected void LoadPreviouslyEntered()
        {
            // Saved options for this user are read through Data.model.FireRollCall and pushed into
            // the controls.
            Data.model.FireRollCall fr = new Data.model.FireRollCall(ownerID);
            bool result = false;

            // Tables and flags are assigned before DisplayDepartment and DisplayEmgDoor further
            // down, which render them.
            DeptSel.bAllDept = fr.bAllDept;
            DeptSel.dtDept = fr.dtDept;

            EmgDoorSel.bAllEmgDoor = fr.bAllEmgDoor;
            EmgDoorSel.dtEmgDoor = fr.dtEmgDoor;

            SortOrderSel.cboOrderBy.SelectedIndex = fr.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = fr.CboDirection;

            this.chkGroupBy.IsChecked = fr.ChkGroupByDept;
            
            // The chained assignment sets the expander and keeps its value; gbOption is then set
            // to the opposite, as the expander handlers do, which still applies when the value did
            // not change and no Expanded or Collapsed event fired.
            result = this.expander.IsExpanded = fr.bExpanded;

            DeptSel.DisplayDepartment();
            EmgDoorSel.DisplayEmgDoor();

            if (result == true)
            {
                gbOption.IsEnabled = false;
            }
            else
            {
                gbOption.IsEnabled = true;
            }

            // Index 0 restores an explicit start and end date; any other saved index is applied as
            // the selection alone. DateTime.Parse uses the current culture, and a bad stored
            // string throws up to LoadUI's catch.
            if (fr.CboDateSelectedIndex == 0)
            {
                this.DateSel.cboDate.SelectedIndex = 0;
                this.DateSel.datStart.DisplayDate(DateTime.Parse(fr.DateStart));
                this.DateSel.datEnd.DisplayDate(DateTime.Parse(fr.DateEnd));
            }
            else
            {
                this.DateSel.cboDate.SelectedIndex = fr.CboDateSelectedIndex;
            }
        }

        protected void SaveSettings()
        {
            // Gathers every option into one delimited string and stores it for ownerID, updating
            // an existing row or inserting a new one.
            string cboDate = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime datStart = this.DateSel.datStart.DateTime;
            DateTime datEnd = this.DateSel.datEnd.DateTime;
            string cboOrderBy = this.SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string cboOrderDirection = this.SortOrderSel.cboDirection.SelectedIndex.ToString();

            // The expander flag decides whether real selector lists are stored or fixed values in
            // their place.
            int exp = this.expander.IsExpanded ? 1 : 0;
            int bCustEntLog = 0;

            string devList = string.Empty;
            string doorList = string.Empty;

            if (exp == 1)
            {
                if (DeptSel.bAllDept)
                {
                    devList = Config.SW.xQ4DZzYjji(4455);
                }
                else
                {
                    // Each ID is appended followed by a separator, then RemoveLastChar is called
                    // with a count of 1 on the result; an empty table leaves the list as an empty
                    // string before that call.
                    foreach (DataRow dr in DeptSel.dtDept.Rows)
                    {
                        string EntityID = dr[Config.SW.xQ4DZzYjji(4461)].ToString();
                        devList = devList + EntityID + Config.SW.xQ4DZzYjji(4487);
                    }
                    devList = AppLib.lib.clsCommon.RemoveLastChar(devList, 1);
                }

                if (EmgDoorSel.bAllEmgDoor)
                {
                    doorList = Config.SW.xQ4DZzYjji(4489);
                }
                else
                {
                    foreach (DataRow dr in EmgDoorSel.dtEmgDoor.Rows)
                    {
                        string DoorID = dr[Config.SW.xQ4DZzYjji(4495)].ToString();
                        doorList = doorList + DoorID + Config.SW.xQ4DZzYjji(4521);
                    }
                    doorList = AppLib.lib.clsCommon.RemoveLastChar(doorList, 1);
                }
            }
            else
            {
                // In basic mode fixed looked-up values stand in for both lists.
                devList = Config.SW.xQ4DZzYjji(4527);
                doorList = Config.SW.xQ4DZzYjji(4536);
            }

            // Field order is order-by index, direction, group flag, expander flag, bCustEntLog
            // (always 0 here), department list, door list, date index, start and end; whatever
            // parses it must use the same order. Convert.ToInt32 gives 0 for an unset or false
            // checkbox and 1 for true.
            string s = cboOrderBy
                + Config.SW.xQ4DZzYjji(0)
                + cboOrderDirection
                + Config.SW.xQ4DZzYjji(4546)
                + Convert.ToInt32(chkGroupBy.IsChecked).ToString() 
                + Config.SW.xQ4DZzYjji(4552)
                + exp.ToString()
                + Config.SW.xQ4DZzYjji(4558)
                + bCustEntLog.ToString()
                + Config.SW.xQ4DZzYjji(4567)
                + devList
                + Config.SW.xQ4DZzYjji(4573)
                + doorList
                + Config.SW.xQ4DZzYjji(4579)
                + cboDate 
                + Config.SW.xQ4DZzYjji(4591)
                + datStart.ToString(Config.SW.xQ4DZzYjji(33))
                + Config.SW.xQ4DZzYjji(4617)
                + datEnd.ToString(Config.SW.xQ4DZzYjji(33)) 
                + Config.SW.xQ4DZzYjji(4629);

            if (Data.Function.CheckReportExisted(ownerID, Config.SW.xQ4DZzYjji(821)))
            {
                Data.Function.SaveReportSettingsSelectedField(ownerID, s, Config.SW.xQ4DZzYjji(4655));
            }
            else
            {
                Data.Function.InsertReportSettingSelectedField(ownerID, s, Config.SW.xQ4DZzYjji(4684));
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the animation on ValueProperty first matters because a running
                // animation would override the local reset to 0.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                this.fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                Data.Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                Data.Function.SetPercentPrgBar(prgBarGenerate, 20, 1);
                // Control values are snapshotted into fields here, on the UI thread, for the
                // worker to read.
                this.cboOrderBy = this.SortOrderSel.cboOrderBy.SelectedIndex;
                this.cboOrderDirection = this.SortOrderSel.cboDirection.SelectedIndex;
                this.bGroup = this.chkGroupBy.IsChecked == true;
                this.bExpand = this.expander.IsExpanded;


                this.iGroup = 0;
                this.deptList = string.Empty;
                this.doorList = string.Empty;

                if (bExpand == true)
                {
                    deptList = DeptSel.GetDept();
                    doorList = EmgDoorSel.GetEmgDoor();
                    this.dateFrom = this.DateSel.DateFrom_DateTime;
                    this.dateTo = this.DateSel.DateTo_DateTime;
                }
                this.hasData = true;

                // The date check returns before EnableGenerateUI is called, so both buttons stay
                // enabled.
                if (dateFrom > dateTo)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                Data.Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                EnableGenerateUI(true);
                // Removing and then adding each handler leaves exactly one subscription, however
                // many times the button is clicked.
                this.genWorker.DoWork -= new DoWorkEventHandler(genWorkerFR_DoWork);
                this.genWorker.DoWork += new DoWorkEventHandler(genWorkerFR_DoWork);
                this.genWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                this.genWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bool bWorkerBusy = this.genWorker.IsBusy;

                // A click while a run is in progress starts nothing, since RunWorkerAsync throws
                // InvalidOperationException on a busy worker.
                if (!bWorkerBusy)
                {
                    this.genWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                AppLib.lib.clsFuncs.WriteErrorLog(Config.SW.xQ4DZzYjji(4724), Config.SW.xQ4DZzYjji(4736), Config.SW.xQ4DZzYjji(4814), ex.Message);
                EnableGenerateUI(false);
            }
        }

        private void genWorkerFR_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread, so the culture is set here for formatting done on this
            // thread; UI updates below go through the synchronous Dispatcher.Invoke because the
            // controls belong to the UI thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Config.SW.xQ4DZzYjji(31));
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Config.SW.xQ4DZzYjji(31));

            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    Data.Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                }));
                DataTable dtReport = new DataTable();
                // Advanced mode queries with the date range passed through ToDate plus the two
                // filter lists; basic mode runs the query with no arguments.
                if (bExpand == true)
                {
                    dtReport = Data.Function.Report_GetFireRollAdvance(AppLib.lib.clsCommon.ToDate(dateFrom), AppLib.lib.clsCommon.ToDate(dateTo), deptList, doorList);
                }
                else
                {
                    dtReport = Data.Function.Report_GetFireRoll();
                }
                
                dtReport.TableName = Config.SW.xQ4DZzYjji(4852);

                // An empty result hides the progress row and shows a message, but the table is
                // still returned, so a report is built with HasData set to false.
                if (dtReport.Rows.Count <= 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }));
                    hasData = false;
                }

                if (dtReport != null)
                {
                    e.Result = dtReport;
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    AppLib.lib.clsFuncs.WriteErrorLog(Config.SW.xQ4DZzYjji(2012850), Config.SW.xQ4DZzYjji(2012868), Config.SW.xQ4DZzYjji(2012934), ex.Message);
                }));
                // Setting Cancel makes RunWorkerCompleted see Cancelled and only unlock the UI.
                e.Cancel = true;
            }
            // This progress step also runs after a caught error.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                Data.Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            }));
        }

        /// <summary>
        /// Raised on the UI thread that started the worker, so controls and pnl are used directly
        /// here.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Returning before reading e.Result matters, because Result throws
                // InvalidOperationException when the work was cancelled.
                if (e.Cancelled)
                {
                    EnableGenerateUI(false);
                    return;
                }

                RightToLeft rightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                RightToLeftLayout rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                if (AppLib.lib.clsFuncs.IsRightToLeftLanguage())
                {
                    rightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                DataTable dtReport = (DataTable)e.Result;

                // Basic and advanced reports get the same model and right-to-left settings and
                // differ only in report class and DataMember.
                if (!bExpand)
                {
                    var r = new Data.reports.rFireRoll(new AppLib.model.Report()
                    {
                        sLanguageCode = SystemSettings.LanguageCode,
                        sUserName = SystemSettings.SystemUserName,
                        iOrderBy = cboOrderBy,
                        iDirection = cboOrderDirection,
                        IsGrouping = bGroup,
                        HasData = hasData,
                    });
                    r.DataSource = dtReport;
                    r.DataMember = Config.SW.xQ4DZzYjji(4917);
                    r.RightToLeft = rightToLeft;
                    r.RightToLeftLayout = rightToLeftLayout;
        
                    pnl.LoadUI(r, Config.SW.xQ4DZzYjji(927));
                    // CreateDocument(true) builds the pages in the background after the report is
                    // handed to the viewer.
                    r.CreateDocument(true);
                }
                else
                {
                    var r = new Data.reports.rFireRollAdvance(new AppLib.model.Report()
                    {
                        sLanguageCode = SystemSettings.LanguageCode,
                        sUserName = SystemSettings.SystemUserName,
                        iOrderBy = cboOrderBy,
                        iDirection = cboOrderDirection,
                        IsGrouping = bGroup,
                        HasData = hasData,
                    });
                    r.DataSource = dtReport;
                    r.DataMember = Config.SW.xQ4DZzYjji(4931);
                    r.RightToLeft = rightToLeft;
                    r.RightToLeftLayout = rightToLeftLayout;

                    pnl.LoadUI(r, Config.SW.xQ4DZzYjji(927));
                    r.CreateDocument(true);
                }
                // Options are saved only after a report was built, so a failed or cancelled run
                // leaves the stored settings unchanged.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                AppLib.lib.clsFuncs.WriteErrorLog(Config.SW.xQ4DZzYjji(4945), Config.SW.xQ4DZzYjji(4963), Config.SW.xQ4DZzYjji(5043), ex.Message);
            }
            // Runs after success and after a caught error alike, hiding the progress row and
            // unlocking the buttons.
            this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            EnableGenerateUI(false);
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            try
            {
                // The template from GetAddReportScheduler must have at least one row; otherwise
                // Rows[0] throws and the error is logged. Its first row gets the current sort,
                // direction and group choices.
                DataTable dt = Data.Function.GetAddReportScheduler();
                dt.Rows[0][Config.SW.xQ4DZzYjji(5089)] = Config.SW.xQ4DZzYjji(5115);
                dt.Rows[0][Config.SW.xQ4DZzYjji(3193)] = this.SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0][Config.SW.xQ4DZzYjji(3157)] = this.SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0][Config.SW.xQ4DZzYjji(3167)] = Convert.ToInt32(this.chkGroupBy.IsChecked);

                wReportOptions win = new wReportOptions();
                win.LoadAddFromReport(dt);
                win.LoadUI(Config.SW.xQ4DZzYjji(927));

                // The wait cursor is cleared before the modal ShowDialog so the user works the
                // dialog with a normal cursor.
                this.Cursor = Cursors.Arrow;
                var result = win.ShowDialog();
                if (result == true)
                {
                    // The message appears only when the dialog was confirmed and reports
                    // ReloadData.
                    if (win.ReloadData)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(Config.SW.xQ4DZzYjji(5143)), MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                AppLib.lib.clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            };
        }

        private void expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Options group and expander are kept in opposite states: collapsed enables gbOption,
            // expanded disables it.
            gbOption.IsEnabled = true;
        }

        private void expander_Expanded(object sender, RoutedEventArgs e)
        {
            gbOption.IsEnabled = false;
        }

        private void EnableGenerateUI(bool bEnable)
        {
            // Window.GetWindow returns null when the control is not hosted in a window, in which
            // case setting the cursor throws.
            Window win = Window.GetWindow(this);

            if (bEnable)
            {
                // True marks a run in progress: the global flag is set, the wait cursor is shown
                // and both buttons are disabled; false reverses all three.
                SystemSettings.IsGenerateReport = true;
                win.Cursor = Cursors.Wait;
                this.btnGenerate.IsEnabled = false;
                this.btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                win.Cursor = Cursors.Arrow;
                this.btnGenerate.IsEnabled = true;
                this.btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
