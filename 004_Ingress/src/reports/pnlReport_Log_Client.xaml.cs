/*
 * Builds and shows the client login audit trail report inside the main window's inner layout
 * panel. LoadUI prepares the date and sort selectors, rebuilds the dropdowns and captions only
 * when the language has changed, restores the user's saved choices, and installs the shared report
 * panel. Generate checks the dates, copies the selections into fields, and runs a reused
 * BackgroundWorker that fetches a DataSet off the UI thread. Its completion handler, back on the
 * UI thread, builds the report, binds it, hands it to the panel and saves the choices as one
 * pipe-separated setting. SetGeneratingState disables the buttons and sets a global flag for the
 * length of each run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Docking;
using lib = AppLib.lib;
using System.ComponentModel;


namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_Log_Client.xaml
    /// </summary>
    public partial class pnlReport_Log_Client : UserControl
    {

        /// <summary>
        /// Language the dropdowns and captions were last built for; it starts empty so the first
        /// LoadUI always builds them.
        /// </summary>
        string strLanguageCode;
        int iLoginUserID;
        int iModule;
        int cboOrderBy;
        int cboDirection;
        /// <summary>
        /// Reset to true at each Generate, cleared by the worker when no rows come back, and passed
        /// to the report model.
        /// </summary>
        bool hasData;
        /// <summary>
        /// startdate, enddate, iModule, cboOrderBy and cboDirection are written on the UI thread
        /// before the worker starts, and the worker reads these copies instead of the controls.
        /// </summary>
        DateTime startdate;
        DateTime enddate;
        /// <summary>
        /// Replaced by the DateSel pickers on each Generate, so these first instances are only
        /// placeholders.
        /// </summary>
        FarsiDateControl StartDate;
        FarsiDateControl EndDate;
        List<Remark> myRemarkList;
        List<ModuleName> myModuleList;
        /// <summary>
        /// One report viewer panel, reused for every run: LoadUI makes it the inner panel's content
        /// and each finished report is loaded into it.
        /// </summary>
        pnlReport pnl;
        /// <summary>
        /// Single worker reused across runs; Generate detaches and reattaches its handlers so they
        /// never stack up.
        /// </summary>
        BackgroundWorker bw;

        public pnlReport_Log_Client()
        {
            strLanguageCode = "";
            iLoginUserID = 0;
            iModule = 0;
            cboOrderBy = 0;
            cboDirection = 0;
            hasData = true;
            startdate = new DateTime();
            enddate = new DateTime();

            StartDate = new FarsiDateControl();
            EndDate = new FarsiDateControl();
            pnl = new pnlReport();

            bw = new BackgroundWorker();

            // A failure here is swallowed, leaving the control without its XAML content.
            try { InitializeComponent(); } catch { }
        }
        public void LoadUI()
        {
            try
            {
                DateSel.init();
                SortOrderSel.init();

                // The progress row stays collapsed until Generate expands it.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

                iLoginUserID = (int)AppLib.IngressLib.SystemSettings.SystemUserID;

                // Dropdowns are filled before LoadPreviouslyEntered so the saved indexes land in
                // populated lists.
                if (strLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    LoadOrderBySelection();
                    LoadDropdownlistModule();
                    this.PopulateMultilangual();
                    // Recorded only after all three steps succeed; if one throws, the next LoadUI
                    // call tries again.
                    strLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                LoadPreviouslyEntered();

                // Any exception in these steps is swallowed, so the caption and panel content are
                // skipped after an earlier failure.
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("AUDIT_TRAIL_REPORT"); ;
                MainWindow.layoutPanel_Inner.Content = pnl;


            }
            catch
            {
            }
        }

        protected void LoadDropdownlistModule()
        {
            try
            {
                myModuleList = new List<ModuleName>();
                cboModule.Items.Clear();

                // Blank entry at index 0, selected by default; Generate and the scheduler pass on
                // the selected index, not this value.
                myModuleList.Add(new ModuleName() { sModuleName = "", iModuleName = "" });

                using (DataTable dt = AppLib.lib.clsFuncs.GetAllModules())
                {
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        // Display text is translated from Menu_Code, and the value is ModuleID as
                        // a string.
                        myModuleList.Add(new ModuleName() { iModuleName = dt.Rows[i]["ModuleID"].ToString(), sModuleName = AppLib.lib.clsFuncs.PopulateMultilangual(dt.Rows[i]["Menu_Code"].ToString()) });
                    }
                }

                cboModule.ItemsSource = myModuleList;
                cboModule.DisplayMember = "sModuleName";
                cboModule.ValueMember = "iModuleName";
                cboModule.SelectedIndex = 0;
            }
            catch
            { }

        }

        private void LoadOrderBySelection()
        {
            try
            {

                // Keys are column expressions and values are labels: four labels are translated
                // and three are shown as literal text. A duplicate key would throw and be logged
                // below.
                Dictionary<string, string> orderby = new Dictionary<string, string>();
                orderby.Add("a.Name", AppLib.lib.clsFuncs.PopulateMultilangual("Name"));
                orderby.Add("a.User_Code", AppLib.lib.clsFuncs.PopulateMultilangual("Username"));
                orderby.Add("a.Login_At", "Login_At");
                orderby.Add("a.Success", "Success");
                orderby.Add("a.Remark", AppLib.lib.clsFuncs.PopulateMultilangual("Remark"));
                orderby.Add("a.Logout_At", "Logout_At");
                orderby.Add("a.End_Success", "End_Success");

                SortOrderSel.PopulateComboBox(orderby);

            }
            catch (Exception er)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("LoadOrderBySelection()", AppLib.IngressLib.SystemSettings.SystemUserName, DateTime.Now, er.ToString());
            }

        }

        protected void PopulateMultilangual()
        {
            // Only these three captions follow the language; this runs only when the language
            // changes.
            gbModule.Header = AppLib.lib.clsFuncs.PopulateMultilangual("MODULE_NAME"); ;
            btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual("GENERATE");
            btnAddToScheduler.Content = AppLib.lib.clsFuncs.PopulateMultilangual("ADD_TO_SCHEDULER");
        }

        protected void LoadPreviouslyEntered()
        {
            // Loads the user's stored choices, keyed by the login user ID.
            AppLib.Data.model.AuditTrailReport myAuditTrailReport = new AppLib.Data.model.AuditTrailReport((int)iLoginUserID);

            SortOrderSel.cboOrderBy.SelectedIndex = myAuditTrailReport.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex= myAuditTrailReport.CboDirection;

            cboModule.SelectedIndex = myAuditTrailReport.CboMudule;

            // Only index 0 restores the stored start and end dates. Any other index is restored on
            // its own and the pickers keep their current values. A stored date that DateTime.Parse
            // rejects throws into LoadUI's silent catch.
            if (myAuditTrailReport.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(myAuditTrailReport.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(myAuditTrailReport.DateEnd));

            }
            else
            {
                DateSel.cboDate.SelectedIndex = myAuditTrailReport.CboDateSelectedIndex;         
            }

        }

        protected void SaveSettings()
        {
           string strDateSelectedIndex   =  DateSel.GetCboDateSelectedIndex().ToString();
           string strSortOrderIndex      =  SortOrderSel.cboOrderBy.SelectedIndex.ToString();
           string strSortOrderDirection  =  SortOrderSel.cboDirection.SelectedIndex.ToString();
           string strModule              =  cboModule.SelectedIndex.ToString();

           DateTime myStartDate = DateSel.datStart.DateTime;
           DateTime myEndDate = DateSel.datEnd.DateTime;

           // Six fields: date index|start|end|order-by index|direction index|module index, e.g.
           // "0|start|end|2|1|0". The "/" in the format is the current culture's date separator.
           string strSettingValue = strDateSelectedIndex + "|" + myStartDate .ToString("yyyy/MM/dd") + "|" + myEndDate.ToString("yyyy/MM/dd") + "|" + strSortOrderIndex + "|" + strSortOrderDirection + "|" + strModule;

            // Updates the user's existing "AuditTrail_Report" row, or inserts one the first time.
            if (AppLib.Data.Function.CheckReportExisted(iLoginUserID, "AuditTrail_Report"))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(iLoginUserID, strSettingValue, "AuditTrail_Report");
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(iLoginUserID, strSettingValue, "AuditTrail_Report");
            }

        }


        //*******************************************************//
        //------------- Buttons on Form -------------------------//
        //*******************************************************//
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing the animation first is needed because an active animation on
                // ValueProperty would override the value set next.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                StartDate = DateSel.datStart;
                EndDate = DateSel.datEnd;

                startdate = StartDate.DateTime;
                enddate = EndDate.DateTime;
                iModule = cboModule.SelectedIndex;
                cboOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                cboDirection = SortOrderSel.cboDirection.SelectedIndex;

                hasData = true;

                // An empty display text means no date was chosen; the early returns happen before
                // the buttons are disabled, so no state needs undoing.
                if (string.IsNullOrEmpty(StartDate.DisplayDateTime) || string.IsNullOrEmpty(EndDate.DisplayDateTime))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please select report date !"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Equal dates pass, so a single-day range is allowed.
                if (startdate > enddate)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, "Start Date must not greater than End Date !"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                //Generate Report
                SetGeneratingState(true);

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Remove then add keeps exactly one subscription on the reused worker.
                bw.DoWork -= new DoWorkEventHandler(ReadDataWorker);
                bw.DoWork += new DoWorkEventHandler(ReadDataWorker);

                bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
                bw.RunWorkerCompleted += bw_RunWorkerCompleted;

                // If a run is still busy the click starts nothing new, and the running job's
                // completion resets the state.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            catch (Exception er)
            {
                // Any failure here is shown with the "no record found" message and logged.
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog("btnGenerate_Click(object sender, RoutedEventArgs e)", AppLib.IngressLib.SystemSettings.SystemUserName, DateTime.Now, er.ToString());
                SetGeneratingState(false);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so every UI change goes through a dispatcher, and Invoke blocks
        /// until the UI thread has run it.
        /// </summary>
        private void ReadDataWorker(object sender, DoWorkEventArgs e)
        {
            

            // Conversions made during the data call on this thread use en-US rules whatever the UI
            // language is.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-us");


            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 80, 4)));

                DataSet ds = new DataSet();

                // Passes the dates through ToDate, the module index as text, an empty string, the
                // order-by index, the direction index as text, the user's role department and the
                // language.
                ds = AppLib.Data.Function.Report_GetAuditTrail(AppLib.lib.clsCommon.ToDate(startdate), AppLib.lib.clsCommon.ToDate(enddate),
                                                 iModule.ToString(), "", cboOrderBy, cboDirection.ToString(), AppLib.IngressLib.SystemSettings.UserRoleDepartment, AppLib.IngressLib.SystemSettings.LanguageCode);

                // No tables and no rows are handled the same way: finish the bar, hide it, tell
                // the user and clear hasData. The DataSet is still returned, so an empty report is
                // built.
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count <= 0)
                    {

                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0)));
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel)));

                        this.Dispatcher.Invoke(() =>
                         MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk)
                        );
                        hasData = false;
                    }
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0)));

                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel)));

                    this.Dispatcher.Invoke(() =>
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk)
                    );
                    hasData = false;
                }


                if (ds != null)
                {
                    e.Result = ds;
                }


            }
            catch (Exception er)
            {
                this.Dispatcher.Invoke(() =>
                       {
                           MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                           AppLib.lib.clsFuncs.WriteErrorLog("ReadDataWorker(object sender, DoWorkEventArgs e)",AppLib.IngressLib.SystemSettings.SystemUserName, DateTime.Now, er.ToString());
                       }
                   );

                // Setting Cancel makes RunWorkerCompleted see Cancelled, so it skips building the
                // report.
                e.Cancel = true;
            }            

            // Runs after both the normal and the failed path.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 90, 1)));

        }

        /// <summary>
        /// Raised on the UI thread because the worker was started there, so controls can be touched
        /// directly.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                if (e.Cancelled)
                {
                    SetGeneratingState(false);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft myRightToLeft = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout myRightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                // Right-to-left languages flip both the text direction and the layout of the
                // report.
                if (AppLib.lib.clsFuncs.IsRightToLeftLanguage())
                {
                    myRightToLeft = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    myRightToLeftLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                DataSet ds = (DataSet)e.Result;
                // The header dates are read again from the pickers here, not from the copies the
                // worker used.
                AppLib.Data.reports.rLog_Client myReport = new AppLib.Data.reports.rLog_Client(new AppLib.model.Report()
                {
                    sStartDate = DateSel.datStart.DateTime_String,
                    sEndDate = DateSel.datEnd.DateTime_String,
                    sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode,
                    sUserName = AppLib.IngressLib.SystemSettings.SystemUserName,
                    HasData = hasData
                });

                myReport.DataSource = ds;
                // The DataSet must contain a table named "dtResult" for the report to find its
                // rows.
                myReport.DataMember = "dtResult";

                myReport.RightToLeft = myRightToLeft;
                myReport.RightToLeftLayout = myRightToLeftLayout;

                pnl.LoadUI(myReport);

                myReport.CreateDocument(true);

                // Choices are saved only when every step above succeeds, including runs that
                // return no rows.
                SaveSettings();

            }
            catch (Exception er)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog("bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)", AppLib.IngressLib.SystemSettings.SystemUserName, DateTime.Now, er.ToString());
            }

            // Runs after both success and a caught exception, hiding the bar and re-enabling the
            // buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            SetGeneratingState(false);

        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            try
            {
                // The returned table must have at least one row; row 0 is filled with this
                // report's name and current selections, and a missing row is caught and logged
                // below.
                DataTable dt = AppLib.Data.Function.GetAddReportScheduler();
                dt.Rows[0]["report_name"] = "Audit Trail Report";
                dt.Rows[0]["report_param_column"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0]["report_param_sort"]   = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0]["access_module"]       = cboModule.SelectedIndex.ToString();

                wReportOptions wRptOptions = new wReportOptions();
                wRptOptions.LoadAddFromReport(dt);
                wRptOptions.LoadUI();
                this.Cursor = Cursors.Arrow;

                // The message appears only when the dialog is accepted and it reports that data
                // was saved.
                if (wRptOptions.ShowDialog() == true)
                {
                    if (wRptOptions.ReloadData == true)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Saved"), MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                // This log call passes the control's text and the method name in place of the user
                // name and time used elsewhere.
                AppLib.lib.clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        private void SetGeneratingState(bool isGenerating)
        {
            // The control must be hosted in a window; otherwise there is no window whose cursor
            // can be set.
            Window myWindow = Window.GetWindow(this);
            if (isGenerating == true)            
            {
                // Global flag that other code can read to know a report is being built.
                AppLib.IngressLib.SystemSettings.IsGenerateReport = true;
                myWindow.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = false;
                myWindow.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    
    }

}
