/*
 * Runs a WPF panel that collects tardiness report options, fetches the report data on a
 * BackgroundWorker, and passes the finished DevExpress report to a shared preview panel. LoadUI
 * sets up the selector controls, translates captions only when the language has changed, fills the
 * combos and then restores the user's saved settings. The Generate click copies control values
 * into fields, validates them, and starts the worker. bw_DoWork queries a DataSet from those
 * fields, and bw_RunWorkerCompleted builds the report on the UI thread and saves the settings. The
 * seven tardiness check boxes and Select All keep each other in step through a reentrancy flag,
 * and Add to Scheduler copies the same options into a scheduler row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.model;
using AppLib.Data.reports;
using System.Threading;
using System.Globalization;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Windows.Media.Animation;
using System.Windows.Input;
using DevExpress.Xpf.Editors;

 namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_Tardiness.xaml
    /// </summary>
    public partial class pnlReport_Tardiness
    {
        #region GlobalVariables

            /// <summary>
            /// Language code the captions were last translated into. It starts empty so the first
            /// LoadUI call always translates.
            /// </summary>
            private string CurrLang = "";
            /// <summary>
            /// Semicolon-delimited tardiness option string captured on Generate and passed to the
            /// query on the worker thread.
            /// </summary>
            private string Selectfields = string.Empty;
            /// <summary>
            /// EditValue text of the sort combos, passed to SetObjectReport alongside the index
            /// fields below.
            /// </summary>
            private string orderBy = string.Empty;
            private string direction = string.Empty;

            /// <summary>
            /// Set from chkGroupBy on Generate and passed to SetObjectReport.
            /// </summary>
            private bool bShowDepartment = false;
            /// <summary>
            /// Set from chkWorkOTTotal, not from chkGroupBy. It turns on the WorkCode/OTCode check
            /// and is sent to the tardiness query.
            /// </summary>
            private bool bShowDepartmentTotal = false;
            private bool SelOriginalClock = false;

            /// <summary>
            /// Set to 2 when original clock times are shown, otherwise 0. It goes to
            /// Report_GetTardiness and to column 16 of the scheduler row.
            /// </summary>
            private int iGroupTotalType = 0;
            private int ordBy = 0;
            private int ordDirection = 0;

            /// <summary>
            /// These flags are true when the matching box is unchecked. If all seven are true,
            /// Generate stops with a message.
            /// </summary>
            private bool Dummy_ChkLateIn = false;
            private bool Dummy_ChkEarlyOut = false;
            private bool Dummy_ChkExtendedBreak = false;
            private bool Dummy_ChkMissPunch = false;
            private bool Dummy_ChkOvertime = false;
            private bool Dummy_ChkOnLeave = false;
            private bool Dummy_ChkAbsent = false;

            /// <summary>
            /// Reentrancy guard. While it is true, the check handlers skip their cascading updates
            /// so Select All and the seven boxes do not toggle each other in a loop.
            /// </summary>
            private bool Dummy_IsSelectAllByManual = false;

        private int intUserID = 0;
        private DateTime StartDate;
        private DateTime EndDate;

        /// <summary>
        /// The seven option boxes, kept together for the all-checked scans. The constructor fills
        /// this list.
        /// </summary>
        private List<CheckEdit> listTardinessOption = new List<CheckEdit>();

        /// <summary>
        /// A single preview panel shared by every run. LoadUI hosts it, and each completed run
        /// loads a new report into it.
        /// </summary>
        private pnlReport pnl = new pnlReport();
        /// <summary>
        /// Replaced on each Generate. The worker sets HasData to false when the query returns
        /// nothing.
        /// </summary>
        private Report rPrint = new Report();
        /// <summary>
        /// One worker reused across runs. Its handlers are detached before they are reattached on
        /// each click.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();

        #endregion

        #region Constructor

        public pnlReport_Tardiness()
        {
            try
            {
                InitializeComponent();
                // This must run after InitializeComponent, because that call creates the check-box
                // fields the list stores.
                Dummy_IsListData();
            }
            catch
            {

            }
        }

        #endregion

        #region LoadUI Related

        public void LoadUI()
        {
            // The selectors must be initialized before FillCombo populates SortOrderSel and before
            // saved values are pushed into them.
            DateSel.init(); 
            UserSel.init(false);  
            SortOrderSel.init();
            
            // The progress row stays collapsed until Generate expands it to 40 px.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            intUserID = SystemSettings.SystemUserID;
            if (CurrLang != SystemSettings.LanguageCode)
            {
                Dummy_LoadMultilangual();
                CurrLang = SystemSettings.LanguageCode;
            }

            // FillCombo runs before LoadPreviouslyEntered because the restore sets SelectedIndex
            // on cboOperator and the sort combos, which need items first.
            FillCombo();
            LoadPreviouslyEntered();

            MainWindow.layoutPanel_Inner.Caption = ("Tardiness Report").PopulateMultilangual();
            // Sets the inner layout panel's title and places the shared preview panel as its
            // content.
            MainWindow.layoutPanel_Inner.Content = pnl;
        }

        #endregion

        #region Databinding/Control Methods

        private void Dummy_IsListData()
        {
            //Combine Checkbox for easier control.

            listTardinessOption.Clear();
            listTardinessOption.Add(chkAbsent);
            listTardinessOption.Add(chkEarlyOut);
            listTardinessOption.Add(chkExtendedBreak);
            listTardinessOption.Add(chkLateIn);
            listTardinessOption.Add(chkMissPunch);
            listTardinessOption.Add(chkOnLeave);
            listTardinessOption.Add(chkOvertime);
        }

        /// <summary>
        /// Puts translated text on every caption. The user selector text is replaced only when all
        /// users are selected, so an explicit user list stays visible.
        /// </summary>
        private void Dummy_LoadMultilangual()
        {
            string name;
            name = ("All User(s)").PopulateMultilangual();
            if (UserSel.bAllUser == true)
            {
                UserSel.DisplayText(name);
            }

            gbOption.Header = ("Option(s)").PopulateMultilangual();
            hTardinessOption.Header = ("Tardiness Option(s)").PopulateMultilangual();
            
            chkGroupBy.Content = ("Group Total by Department AND show Department Total*").PopulateMultilangual();
            chkWorkOTTotal.Content = ("Show Work1/Work2/Work3/OT Total per Employee *").PopulateMultilangual();
            chkOriClocking.Content = ("Show Original Clock In, Clock Out").PopulateMultilangual();

            chkSelectAll.Content = ("Select All").PopulateMultilangual();
            chkAbsent.Content = ("Absent").PopulateMultilangual();
            chkEarlyOut.Content = ("Early Out").PopulateMultilangual();
            chkExtendedBreak.Content = ("Extended Break").PopulateMultilangual();
            chkLateIn.Content = ("Late In").PopulateMultilangual();
            chkMissPunch.Content = ("Miss Punch").PopulateMultilangual();
            chkOnLeave.Content = ("On Leave").PopulateMultilangual();
            chkOvertime.Content = ("OT").PopulateMultilangual();

            rbAll.Content = ("All Above Selected Field Count").PopulateMultilangual();
            rbEither.Content = ("Either One of Above Selected Field Count").PopulateMultilangual();

            lblTotal.Content = ("Total of Selected Fields Are").PopulateMultilangual();

            btnGenerate.Content = ("Generate Report").PopulateMultilangual();
            btnAddToScheduler.Content = ("Add\r\nto Scheduler*").PopulateMultilangual();
        }

        private void FillCombo()
        {
            try
            {
                // Comparison operators for the selected-fields total. Index 0 (">") is the default
                // until saved settings override it.
                List<string> lstCboByTotal = new List<string>() { ">", "<", "=" };
                cboOperator.ItemsSource = lstCboByTotal;
                cboOperator.SelectedIndex = 0;

                //Order By
                Dictionary<string, string> orderBy = new Dictionary<string, string>();
                // The EmployeeID and Dept labels come from Function helpers instead of the
                // translation call used for the other entries.
                string EmployeeID = Function.GetSystemUserIDModeLanguage();
                string Dept = Function.GetSystemUserIDModeValue_employeeidversion();
                // Keys are the internal sort names and values are the display text. Saved settings
                // and scheduler rows record the sort as SelectedIndex, so these entries map to
                // those stored indexes.
                orderBy.Add("EmployeeID", EmployeeID);
                orderBy.Add("Name",("Name").PopulateMultilangual());
                orderBy.Add("Dept", Dept);
                orderBy.Add("Date", "Date");
                orderBy.Add("Absent", ("Absent").PopulateMultilangual());
                orderBy.Add("EarlyOut", ("Early Out").PopulateMultilangual());
                orderBy.Add("ExtendedBreak", "Extended Break");
                orderBy.Add("LateIn", "Late In");

                SortOrderSel.PopulateComboBox(orderBy);
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the combos may be left partly filled.
                clsFuncs.WriteErrorLog("pnlReport_Tardiness.xaml.cs", "FillCombo", "31", ex.ToString());
            }
        }

        protected void LoadPreviouslyEntered()
        {
            // Loads the stored Tardiness settings for the current user. Every value below is
            // copied from it into a control.
            TardinessReport TR = new TardinessReport(intUserID);

            UserSel.dtUser = TR.dtUser;
            UserSel.bAllUser = TR.bAllUser;
            SortOrderSel.cboOrderBy.SelectedIndex = TR.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = TR.CboDirection;
            chkGroupBy.IsChecked = TR.ChkGroupByDept;
            chkWorkOTTotal.IsChecked = TR.ChkWorkOtTotal;
            chkOriClocking.IsChecked = TR.ChkOriginalClock;

            // Setting these boxes can fire CheckList_Checked/Unchecked, which may change Select
            // All during the restore.
            chkAbsent.IsChecked = TR.ChkTardinessAbsent;
            chkEarlyOut.IsChecked = TR.ChkTardinessEarlyOut;
            chkExtendedBreak.IsChecked = TR.ChkTardinessExtBreak;
            chkLateIn.IsChecked = TR.ChkTardinessLateIn;
            chkMissPunch.IsChecked = TR.ChkTardinessMissPunch;
            chkOnLeave.IsChecked = TR.ChkTardinessOnLeave;
            chkOvertime.IsChecked = TR.ChkTardinessOvertime;

            // Select All is ticked only if all seven restored boxes are ticked. It is never
            // explicitly cleared here.
            bool SelectAllByManual = true;
            foreach (var clcheckedtardiness in listTardinessOption)
            {
                if (clcheckedtardiness.IsChecked == false)
                {
                    SelectAllByManual = false;
                }
            }

            if (SelectAllByManual == true)
            {
                chkSelectAll.IsChecked = true;
            }

            rbAll.IsChecked = TR.RbAll;
            // Both radio buttons are set explicitly, so exactly one ends up checked whatever the
            // stored value.
            rbEither.IsChecked = !TR.RbAll;

            cboOperator.SelectedIndex = TR.CboOperator;
            txtTotal.Text = TR.sTotal;

            // Index 0 means a user-entered range. The stored dates are parsed with DateTime.Parse
            // under the current culture. For any other index, DateSel works out the range itself.
            if (TR.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(TR.DateStart));     //user selected Start date
                DateSel.datEnd.DisplayDate(DateTime.Parse(TR.DateEnd));           //user selected End date
            }
            else//selected specifc range data
            {
                DateSel.cboDate.SelectedIndex = TR.CboDateSelectedIndex;
            }

            UserSel.DisplayUser();          //to display name in comma seperator and not put select all filter
        }

        /// <summary>
        /// Builds one semicolon-joined record: date index; start and end as yyyyMMdd; users; sort
        /// index; direction index; group-by, Work/OT total and original-clock flags as 0/1; then
        /// the tardiness option string, which has its own semicolons.
        /// </summary>
        protected void SaveSettings(string sTardiness)
        {
            string cbSelIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime startdate = DateSel.datStart.DateTime;
            DateTime enddate = DateSel.datEnd.DateTime;

            string ordby = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string dir = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string sUser = string.Empty;

            if (UserSel.bAllUser)
            {
                // With all users selected, the literal text is stored instead of IDs.
                sUser = "All User(s)";
            }
            else
            {
                foreach (DataRow dr in UserSel.dtUser.Rows)
                {
                    string ID = dr["UserID"].ToString();
                    string displayname = dr["DisplayName"].ToString();
                    string expr = dr["Expr"].ToString();

                    if (displayname == "")
                        displayname = ID;

                    // Each user becomes "(ID;)" joined by commas. RemoveLastChar then removes the
                    // final character, so IDs 5 and 7 give "(5;),(7;)".
                    string sItem = "(" + ID + ";";

                    sUser = sUser + sItem + ")" + ",";
                }
                sUser = clsCommon.RemoveLastChar(sUser, 1);
            }

            // Convert.ToInt32 on the nullable IsChecked gives 1 for true and 0 for false or null.
            string Selectfields = cbSelIndex + ";" + startdate.ToString("yyyyMMdd") + ";" + enddate.ToString("yyyyMMdd") + ";" + sUser + ";" + ordby + ";" + dir + ";"
                + Convert.ToInt32(chkGroupBy.IsChecked).ToString() + ";" + Convert.ToInt32(chkWorkOTTotal.IsChecked).ToString() + ";" + Convert.ToInt32(chkOriClocking.IsChecked).ToString() + ";" + sTardiness;

            // Update if a Tardiness record already exists for this user, otherwise insert one.
            if (Function.CheckReportExisted(intUserID, "Tardiness"))
            {
                Function.SaveReportSettingsSelectedField(intUserID, Selectfields, "Tardiness");
            }
            else
            {
                Function.InsertReportSettingSelectedField(intUserID, Selectfields, "Tardiness");
            }
        }

        #endregion

        #region Progress Dialog

        /// <summary>
        /// Copies every control value into fields on the UI thread, because bw_DoWork and
        /// SetObjectReport read those fields rather than the controls.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            // Display progress bar before executing the main process
            try
            {
                // Passing null removes any running animation on Value. Without this, an active
                // animation would override the reset to 0.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                StartDate = DateSel.datStart.DateTime;
                EndDate = DateSel.datEnd.DateTime;

                bShowDepartment = chkGroupBy.IsChecked == true;
                bShowDepartmentTotal = chkWorkOTTotal.IsChecked == true;

                SelOriginalClock = chkOriClocking.IsChecked == true;
                iGroupTotalType = SelOriginalClock ? 2 : 0;

                // The inverted sense: each flag is true when its box is not checked.
                Dummy_ChkAbsent = chkAbsent.IsChecked == false;
                Dummy_ChkEarlyOut = chkEarlyOut.IsChecked == false;
                Dummy_ChkExtendedBreak = chkExtendedBreak.IsChecked == false;
                Dummy_ChkLateIn = chkLateIn.IsChecked == false;
                Dummy_ChkMissPunch = chkMissPunch.IsChecked == false;
                Dummy_ChkOnLeave = chkOnLeave.IsChecked == false;
                Dummy_ChkOvertime = chkOvertime.IsChecked == false;

                // A null EditValue here would throw, and the catch below would report it as no
                // records found.
                orderBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                direction = SortOrderSel.cboDirection.EditValue.ToString();
                ordBy = SortOrderSel.cboOrderBy.SelectedIndex;
                ordDirection = SortOrderSel.cboDirection.SelectedIndex;

                Selectfields = GetTardinessOption();

                // Both validations return before the progress row is shown or the buttons are
                // disabled, so nothing needs to be restored.
                if (StartDate > EndDate)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                if (Dummy_ChkAbsent == true && Dummy_ChkEarlyOut == true && Dummy_ChkExtendedBreak == true &&
                    Dummy_ChkLateIn == true && Dummy_ChkMissPunch == true && Dummy_ChkOnLeave == true && Dummy_ChkOvertime == true)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Please select at least one Tardiness type from Tardiness Option(s)."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                //--validation code for work ot total
                if (bShowDepartmentTotal)
                {
                    bool bShowWorkCode = false, bShowOTCode = false, bShowSalaryCode = false;
                    // Roster_CheckOptions fills the flags by ref. If both are false, only a
                    // warning is shown and generation still goes ahead.
                    Function.Roster_CheckOptions(ref bShowWorkCode, ref bShowOTCode, ref bShowSalaryCode);
                    if ((bShowWorkCode == false) && (bShowOTCode == false))
                    {
                        MainWindow.ShowMessageBox(("Neither WorkCode nor OTCode[Special A/B/C/D] was assigned to any employee. Thus ClockIn1,ClockOut1,ClockIn2, ClockOut2, ClockIn3,ClockOut3, ClockIn4,ClockOut4 will not be able to display!").PopulateMultilangual(), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }

                // Progress runs 10, 20 and 50 here, 80 and 90 in the worker, then 100 at
                // completion.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                // Disables both buttons, shows the wait cursor and sets the global
                // IsGenerateReport flag. The completion handler or the catch below undoes this.
                Dummy_StateEnableButton(true);
                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                // A new Report for each run, so HasData and sort settings from an earlier run do
                // not carry over.
                rPrint = new Report();
                clsFuncs.SetObjectReport(rPrint, StartDate, EndDate, bShowDepartment, orderBy, direction);
                rPrint.gContentInName = MainWindow.gContentInName;
                rPrint.gContentBreakName = MainWindow.gContentBreakName;
                rPrint.gContentResumeName = MainWindow.gContentResumeName;
                rPrint.gContentOutName = MainWindow.gContentOutName;
                rPrint.gContentOTName = MainWindow.gContentOTName;
                rPrint.gContentDoneName = MainWindow.gContentDoneName;

                rPrint.iOrderBy = ordBy;
                rPrint.iDirection = ordDirection;
                // HasData starts as true. The worker clears it when there are no tables or no
                // rows.
                rPrint.HasData = true;
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                //1st step : process the data 
                bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                // Removing the handler before adding it keeps exactly one subscription on the
                // shared worker after repeated clicks. Removing a handler that is not attached
                // does nothing.
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);

                //2nd step : after process the data set up the report. 
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // If a run is still in progress, this click starts nothing new.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Any exception before the worker starts is shown as "no record found", logged,
                // and the buttons are enabled again.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_Tardiness.xaml.cs", "btnGenerate_Click", "347", ex.ToString());
                Dummy_StateEnableButton(false);
            }
        }

        /// <summary>
        /// Runs on a pool thread. It fixes this thread's cultures to en-US for the query, and every
        /// UI update is marshalled through Dispatcher.Invoke.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)            //generate data
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            try
            {
                // Process generating report
                Application.Current.Dispatcher.Invoke(new Action(() => { Function.SetPercentPrgBar(prgBarGenerate, 80, 4); }));

                // Dates are converted by clsCommon.ToDate, and the user filter, option string and
                // role department narrow the result.
                DataSet ds = Function.Report_GetTardiness(clsCommon.ToDate(StartDate), clsCommon.ToDate(EndDate),
                                                            UserSel.GetUser(), Selectfields, bShowDepartmentTotal, 
                                                            iGroupTotalType, SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode, true);
                // With no tables, or an empty first table, the progress row is hidden, a message
                // is shown and HasData is cleared. The DataSet is still returned, so the
                // completion handler builds a report anyway.
                if (ds.Tables.Count == 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => { Function.SetPercentPrgBar(prgBarGenerate, 100, 0); fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel); }));
                    this.Dispatcher.Invoke(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    });
                    rPrint.HasData = false;
                }
                else
                {
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                       Application.Current.Dispatcher.Invoke(new Action(() => { Function.SetPercentPrgBar(prgBarGenerate, 100, 0); fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel); }));
                        this.Dispatcher.Invoke(() =>
                        {
                            MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        });
                        rPrint.HasData = false;
                    }
                }

                // The DataSet is handed to bw_RunWorkerCompleted through e.Result.
                if (!(ds == null))
                    e.Result = ds;
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("pnlReport_Tardiness.xaml.cs", "bw_DoWork", "412", ex.ToString());
                });
                // Setting Cancel makes e.Cancelled true in the completion handler, which then only
                // re-enables the buttons and returns.
                e.Cancel = true;
            }
            // This line runs after both the success path and the exception path.
            Application.Current.Dispatcher.Invoke(new Action(() => { Function.SetPercentPrgBar(prgBarGenerate, 90, 1); }));            
        }

        /// <summary>
        /// For a worker started from the UI thread, this runs back on the UI thread, so it can
        /// touch controls directly.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)      //process data
        {
            try
            {
                if (e.Cancelled)
                {
                    Dummy_StateEnableButton(false);            // Process is queued cancell
                    return;
                }

                // These keep their default enum values unless the current language reads right to
                // left.
                DevExpress.XtraReports.UI.RightToLeft right = new DevExpress.XtraReports.UI.RightToLeft();
                DevExpress.XtraReports.UI.RightToLeftLayout rtll = new DevExpress.XtraReports.UI.RightToLeftLayout();
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    right = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rtll = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                var ds = (DataSet)e.Result;
                // The option string is read again from the current controls, not from the
                // Selectfields field captured on Generate.
                var report = new rTardinessReport(rPrint, GetTardinessOption());
                report.DataSource = ds;
                // The report binds to the table named dtTardiness inside the returned DataSet.
                report.DataMember = "dtTardiness";
                report.RightToLeft = right;
                report.RightToLeftLayout = rtll;

                pnl.LoadUI(report, "");
                // The report is loaded into the panel first. CreateDocument(true) then builds the
                // pages in the background.
                report.CreateDocument(true);

                // Settings are saved only after a report has been built. Validation stops and
                // exceptions skip this save.
                SaveSettings(GetTardinessOption());
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_Tardiness.xaml.cs", "bw_RunWorkerCompleted", "478", ex.ToString());
            }

            // Runs after both success and an exception, though not on the cancelled path, which
            // returns earlier.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            Dummy_StateEnableButton(false);
        }

        #endregion

        #region Add To Scheduler

        /// <summary>
        /// Fills row 0 of the scheduler template by column position: 7 report name, 5 users, 12/13
        /// sort, 16 group total type, 17 Work/OT total, 18 group-by and 20 options. It then opens
        /// the options dialog.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string sUser = string.Empty;
            this.Cursor = Cursors.Wait;

            try
            {
                DataTable dt = Function.GetAddReportScheduler();

                SelOriginalClock = chkOriClocking.IsChecked == true;
                iGroupTotalType = SelOriginalClock ? 2 : 0;

                dt.Rows[0][7] = "Tardiness Report";
                if (UserSel.bAllUser)
                {
                    // In a scheduler row, all users is an empty string, whereas saved settings use
                    // the "All User(s)" text.
                    dt.Rows[0][5] = "";
                }
                else
                {
                    foreach (DataRow dr in UserSel.dtUser.Rows)
                    {
                        string ID = dr["UserID"].ToString();
                        string displayname = dr["DisplayName"].ToString();
                        string expr = dr["Expr"].ToString();

                        // The same "(ID;)" comma list that SaveSettings builds.
                        string sItem = "(" + ID + ";";
                        sUser = sUser + sItem + ")" + ",";
                    }
                    sUser = clsCommon.RemoveLastChar(sUser, 1);
                    dt.Rows[0][5] = sUser;
                }

                dt.Rows[0][12] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0][13] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0][16] = iGroupTotalType;

                // Column 17 takes the Work/OT total flag and column 18 the group-by flag.
                dt.Rows[0][17] = Convert.ToInt32(chkWorkOTTotal.IsChecked);
                dt.Rows[0][18] = Convert.ToInt32(chkGroupBy.IsChecked);

                dt.Rows[0][20] = GetTardinessOption();

                wReportOptions wOptions = new wReportOptions();
                wOptions.LoadAddFromReport(dt);
                wOptions.LoadUI("");

                // The wait cursor is cleared before the modal dialog opens.
                this.Cursor = Cursors.Arrow;

                if (wOptions.ShowDialog() == true)
                {
                    if (wOptions.ReloadData)
                    {
                        MainWindow.ShowMessageBox(("Reload Scheduler to fresh data.").PopulateMultilangual(),MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, after the cursor is put back.
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
            
        }

        #endregion

        #region OtherFunctions

        /// <summary>
        /// Sets the guard while ticking all seven boxes, so each resulting CheckList_Checked
        /// returns early instead of rescanning.
        /// </summary>
        private void chkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Dummy_IsSelectAllByManual == true)
                {
                    return;
                }
                else
                {
                    Dummy_IsSelectAllByManual = true;
                }

                chkAbsent.IsChecked = true;
                chkEarlyOut.IsChecked = true;
                chkExtendedBreak.IsChecked = true;
                chkLateIn.IsChecked = true;
                chkMissPunch.IsChecked = true;
                chkOnLeave.IsChecked = true;
                chkOvertime.IsChecked = true;

                // Clearing the guard lets later individual changes update Select All again.
                Dummy_IsSelectAllByManual = false;
            }
            catch
            {
            }
        }

        private void chkSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The guard is set when CheckList_Unchecked clears Select All after one box was
                // unticked. Returning here stops that from unticking all seven.
                if (Dummy_IsSelectAllByManual == true)
                {
                    return;
                }
                else
                {
                    chkAbsent.IsChecked = false;
                    chkEarlyOut.IsChecked = false;
                    chkExtendedBreak.IsChecked = false;
                    chkLateIn.IsChecked = false;
                    chkMissPunch.IsChecked = false;
                    chkOnLeave.IsChecked = false;
                    chkOvertime.IsChecked = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When the last unticked box is ticked, Select All is ticked. Its handler then sets all
        /// seven to true, which they already are.
        /// </summary>
        private void CheckList_Checked(object sender, RoutedEventArgs e)
        {
            if (Dummy_IsSelectAllByManual == true) return;

            bool bAllChecked = true;

            foreach (var cltardiness in listTardinessOption)
            {
                if (cltardiness.IsChecked == false)
                {
                    bAllChecked = false;
                }
            }

            if (bAllChecked == true)
            {
                chkSelectAll.IsChecked = true;
            }
        }

        private void CheckList_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The guard makes chkSelectAll_Unchecked return early, so only Select All is
                // cleared and the other boxes keep their state.
                Dummy_IsSelectAllByManual = true;
                chkSelectAll.IsChecked = false;
                Dummy_IsSelectAllByManual = false;
            }
            catch
            {
            }
        }

        //This method puts delimiters between the selected tardiness options

        private string GetTardinessOption()
        {
            // Seven 0/1 flags in the order Absent, EarlyOut, ExtendedBreak, LateIn, MissPunch,
            // OnLeave, OT, then the all/either flag, the operator and the total text. With Absent
            // and LateIn ticked, All mode, ">" and "3", this gives "1;0;0;1;0;0;0;1;>;3".
            return GetCheckBoxValue(chkAbsent).ToString() + ";" + GetCheckBoxValue(chkEarlyOut).ToString() + ";" + GetCheckBoxValue(chkExtendedBreak).ToString() + ";" +
                GetCheckBoxValue(chkLateIn).ToString() + ";" + GetCheckBoxValue(chkMissPunch).ToString() + ";" + GetCheckBoxValue(chkOnLeave).ToString() + ";" +
                GetCheckBoxValue(chkOvertime).ToString() + ";" + GetRadioButtonValue().ToString() + ";" + cboOperator.EditValue.ToString() + ";" + txtTotal.Text.ToString();
        }

        protected int GetCheckBoxValue(CheckEdit chk)
        {
            // An indeterminate (null) box counts as 0.
            if (chk.IsChecked == true) return 1; else return 0;
        }

        protected int GetRadioButtonValue()
        {
            // 1 means all selected fields count and 0 means either one counts, since rbEither is
            // the other choice.
            if (rbAll.IsChecked == true) return 1; else return 0;
        }

        //to enable or disable buttons
        
        private void Dummy_StateEnableButton(bool params1)
        {
            // This local hides the MainWindow class within this method. The cursor is set on
            // whichever window hosts the panel.
            Window MainWindow = Window.GetWindow(this);

            if (params1)
            {
                // A global flag that stays set from the start of a generation until completion or
                // failure clears it.
                SystemSettings.IsGenerateReport = true;
                MainWindow.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                MainWindow.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }


        #endregion
    }
}
