/*
 * Builds the error-log report panel: the user picks a date range, a module and a sort order, and
 * the panel fetches matching error-log rows and shows them as a DevExpress report. LoadUI fills
 * the module and sort lists for the current language and restores the user's last choices.
 * btnGenerate_Click copies the control values into fields and starts a BackgroundWorker; bw_DoWork
 * queries the data off the UI thread and sends progress-bar updates back through the Dispatcher.
 * bw_RunWorkerCompleted builds rLog_Error from the returned table, hands it to the shared
 * pnlReport viewer and saves the choices so a later LoadUI can restore them.
 * btnAddToScheduler_Click passes the same selections to a scheduling dialog instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.XtraReports.UI;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.Data.reports;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using Ingress.reports;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_Log_Error.xaml
    /// </summary>
    public partial class pnlReport_Log_Error : UserControl
    {
        /// <summary>
        /// The constructor only builds the XAML-defined tree; lists, labels and saved choices are
        /// filled later by LoadUI.
        /// </summary>
        public pnlReport_Log_Error()
        {
            try
            {
                InitializeComponent();
            }
            catch
            { }
        }

        #region Variables
        /// <summary>
        /// Language whose lists were last loaded. It starts empty, so the first LoadUI with a
        /// non-empty language code always builds the lists.
        /// </summary>
        string LangCode = "";

        /// <summary>
        /// this variable store the Ingress User ID
        /// </summary>
        int userid = 0;

        /// <summary>
        /// These fields snapshot control values on the UI thread in btnGenerate_Click, because
        /// bw_DoWork runs on a worker thread and must not read WPF controls directly.
        /// </summary>
        int cboModuleIndex = 0;
        int cboOrderBy = 0;
        int cboDirection = 0;
        /// <summary>
        /// Reset to true on each Generate click, set to false by bw_DoWork when the query returns
        /// no rows, and read by bw_RunWorkerCompleted when building the Report object.
        /// </summary>
        bool HasData = true;

        /// <summary>
        /// this is Start Date control
        /// </summary>
        FarsiDateControl StartDate = new FarsiDateControl();

        /// <summary>
        /// this is End Date control
        /// </summary>
        FarsiDateControl EndDate = new FarsiDateControl();

        /// <summary>
        /// Start and end of the range, copied from the date controls before the worker starts.
        /// </summary>
        DateTime sDate = new DateTime();
        DateTime eDate = new DateTime();

        /// <summary>
        /// Single viewer panel reused for every generated report; LoadUI shows it in the main
        /// window's inner panel.
        /// </summary>
        private pnlReport pnl = new pnlReport();

        #endregion

        /// <summary>
        /// One worker is reused for every run, so its handlers are detached and re-attached on each
        /// click rather than added again.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();

        #region Load UI
        /// <summary>
        /// Load User Interface Components content and some variables value
        /// </summary>
        public void LoadUI()
        {
            try
            {
                // this initiate the dropdown date type
                DateSel.init();

                SortOrderSel.init();

                // hide Progress bar row
                fRowPrgBar.Height = new GridLength(0.0, GridUnitType.Pixel);

                // get current logged in Ingress User ID
                userid = SystemSettings.SystemUserID;

                // The language-dependent lists and labels are rebuilt only when the language has
                // changed since the last load. The saved choices below are restored on every call.
                if (LangCode != SystemSettings.LanguageCode)
                {
                    LoadDropdownlistModule();

                    PopulateComboBox();

                    PopulateMultilangual();

                    // get language code when load UI
                    LangCode = SystemSettings.LanguageCode;
                }

                try
                {
                    // Runs in its own try so that bad or missing saved settings are only logged,
                    // and the caption and viewer below are still set.
                    LoadPreviouslyEntered();
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("Ingress.reports.pnlReport_Log_Error", "LoadUI", "", ex.ToString());
                }

                // change group header text and content
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual(clsLanguage.Report_ErrorLog);
                // Shows the shared report viewer, which stays empty until a report is generated.
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch
            { }
        }

        /// <summary>
        /// Populate Module dropdown list
        /// </summary>
        protected void LoadDropdownlistModule()
        {
            try
            {
                // Clears the list so repeated calls after a language change don't keep old
                // entries.
                this.cboModule.Items.Clear();

                List<ModuleName> snames = new List<ModuleName>();
                // A blank entry sits at index 0, so the module at data row i appears at combo
                // index i + 1. The worker sends the selected index, not ValueMember, to the query,
                // so index 0 means this blank choice.
                snames.Add(new ModuleName() {sModuleName = "", iModuleName = ""});

                using (DataTable modules = clsFuncs.GetAllModules())
                {
                    for (int i = 0; i <= modules.Rows.Count - 1; i++)
                    {
                        snames.Add(new ModuleName()
                        {
                            iModuleName = modules.Rows[i]["Module"].ToString(),
                            sModuleName = clsFuncs.PopulateMultilangual(modules.Rows[i]["ModuleName"].ToString())
                        });
                    }
                }

                cboModule.ItemsSource = snames;
                cboModule.DisplayMember = "sModuleName";
                cboModule.ValueMember = "iModuleName";

                // Starts on the blank entry; LoadPreviouslyEntered may then select the saved
                // index.
                cboModule.SelectedIndex = 0;
            }
            catch
            { }
        }

        private void PopulateComboBox()
        {
            try
            {
                // Each key is a field name paired with an alias and maps to its on-screen label.
                // Dictionary.Add throws on a duplicate key, and that lands in the catch below,
                // which only logs it.
                Dictionary<string, string> snames = new Dictionary<string, string>();

                snames.Add("ID.sID", clsFuncs.PopulateMultilangual(clsLanguage.SortOrderSel_TableField_ID));
                snames.Add("Module.sModule", clsFuncs.PopulateMultilangual(clsLanguage.SortOrderSel_TableField_ModuleID));
                snames.Add("Username.sUsername", clsLanguage.ErrorLog_Username);
                snames.Add("Description.sDescription", clsLanguage.ErrorLog_Description);
                snames.Add("UpdatedDateTime.dDateTime", clsFuncs.PopulateMultilangual(clsLanguage.SortOrderSel_TableField_DateTime));
                snames.Add("UpdatedBy.sUpdatedBy", clsFuncs.PopulateMultilangual(clsLanguage.SortOrderSel_TableField_UpdatedBy));
                snames.Add("Status.sStatus", clsLanguage.ErrorLog_Status);
                snames.Add("Host.sHost", clsLanguage.ErrorLog_Host);

                // The order-by index chosen from this list is later sent to the query as a plain
                // integer.
                SortOrderSel.PopulateComboBox(snames);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("", "", "", ex.ToString());
            }
        }

        protected void PopulateMultilangual()
        {
            this.gbModule.Header = clsFuncs.PopulateMultilangual(clsLanguage.ErrorLog_Module);
            this.btnGenerate.Content = clsFuncs.PopulateMultilangual(clsLanguage.btnGenerate_Content);
            this.btnAddToScheduler.Content = clsFuncs.PopulateMultilangual(clsLanguage.btnAddToScheduler_Content);
        }

        #endregion

        #region Load Records

        /// <summary>
        /// This method is load all previously entered in the User Interface 
        /// </summary>
        protected void LoadPreviouslyEntered()
        {
            // Loads the saved settings for this user, which SaveSettings writes under the
            // "ErrorLog" key.
            ErrorLogReport settings = new ErrorLogReport(userid);

            this.SortOrderSel.cboOrderBy.SelectedIndex = settings.CboOrderBy;
            this.SortOrderSel.cboDirection.SelectedIndex = settings.CboDirection;
            this.cboModule.SelectedIndex = settings.CboMudule;

            int cboIndex = settings.CboDateSelectedIndex;
            // Index 0 is the custom-range choice, so the explicit start and end dates are
            // restored. Any other index is a preset range, and only the index is restored.
            // DateTime.Parse throws on text it can't read, and LoadUI catches and logs that.
            if (cboIndex == 0)
            {
                this.DateSel.cboDate.SelectedIndex = 0;
                this.DateSel.datStart.DisplayDate(DateTime.Parse(settings.DateStart));
                this.DateSel.datEnd.DisplayDate(DateTime.Parse(settings.DateEnd));
            }
            else
            {
                this.DateSel.cboDate.SelectedIndex = settings.CboDateSelectedIndex;
            }
        }

        #endregion

        #region Save Setting
        protected void SaveSettings()
        {
            // Gathers the current selections as text for one delimited settings string.
            string cbo_Date_SelectedIndex = DateSel.GetCboDateSelectedIndex().ToString();

            string cboOrderByIndex = this.SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string cboDirectionIndex = this.SortOrderSel.cboDirection.SelectedIndex.ToString();

            string cboModuleIndex = this.cboModule.SelectedIndex.ToString();

            DateTime date1 = this.DateSel.datStart.DateTime;
            DateTime date2 = this.DateSel.datEnd.DateTime;

            // Fields are joined with "*#*" in a fixed order: date-selection index, start, end,
            // order-by, direction, module. For example, date index 2, order 1, direction 0 and
            // module 3 give "2*#*start*#*end*#*1*#*0*#*3". Any reader of this string must split it
            // in the same order.
            string setting = cbo_Date_SelectedIndex + "*#*" + date1.ToString("MM/dd/yyyy") + "*#*" + date2.ToString("MM/dd/yyyy") + 
                "*#*" + cboOrderByIndex + "*#*" + cboDirectionIndex + "*#*" + cboModuleIndex;

            // Updates the row that already exists for this user and report, and inserts one only
            // on the first save.
            if (Function.CheckReportExisted(userid, "ErrorLog"))
            {
                Function.SaveReportSettingsSelectedField(userid, setting, "ErrorLog");
            }
            else
            {
                Function.InsertReportSettingSelectedField(userid, setting, "ErrorLog");
            }
        }
        #endregion

        /// <summary>
        /// This include event before or after generate report, 
        /// eg : get report data, save report settings, etc
        /// </summary>
        #region Data Grid Generate Report event

        /// <summary>
        /// Even handler for generate button
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removes any running animation on Value; otherwise the animated value would
                // override the reset to 0 just below.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;

                // Points the date fields at the live DateSel controls so the empty-text check and
                // the worker use the user's current entries.
                this.StartDate = DateSel.datStart;
                this.EndDate = DateSel.datEnd;

                this.sDate = this.StartDate.DateTime;
                this.eDate = this.EndDate.DateTime;

                // Snapshots the list indexes for the worker thread.
                this.cboModuleIndex = this.cboModule.SelectedIndex;

                this.cboDirection = this.SortOrderSel.cboDirection.SelectedIndex;
                this.cboOrderBy = this.SortOrderSel.cboOrderBy.SelectedIndex;

                // Reset here so an empty result from a previous run doesn't carry over.
                this.HasData = true;

                // check all the required field
                if (String.IsNullOrEmpty(StartDate.DisplayDateTime) || String.IsNullOrEmpty(EndDate.DisplayDateTime))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.Msg_DateSelection),
                        SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    // Stops before the progress row is shown or the cursor changes, so nothing
                    // needs restoring.
                    return;
                }

                // this portion is for background worker
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                // Shows the progress row and steps the bar through fixed milestones: 10, 20 and 50
                // here, 80 and 90 in the worker, and 100 on completion.
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                // waiting cursor
                wait(true);

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Removing before adding keeps exactly one subscription. Without it, each click
                // would add another handler, and a single run would query and build the report
                // several times.
                bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);

                bw.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // Buttons are disabled by wait(true), so a second run normally can't start while
                // one is busy.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Restores the cursor and buttons here, because no worker run will do it.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK,
                    MessageBoxImage.Error);

                clsFuncs.WriteErrorLog("Ingress.reports.pnlReport_Log_Error", "btnGenerate_Click", "", ex.ToString());

                wait(false);
            }
        }

        /// <summary>
        /// this method will call Data. Function to retrieve report data
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Sets en-US for this worker thread only, so culture-dependent formatting or parsing
            // done here does not follow the user's regional settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US"); 

            try
            {
                // This code runs off the UI thread, so every progress-bar or window change goes
                // through the Dispatcher.
                Application.Current.Dispatcher.Invoke(
                    new Action(delegate()
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                    }
                ));


                // get Report Data
                DataTable dt = Function.Report_GetErrorLog(clsCommon.ToDate(sDate), clsCommon.ToDate(eDate), 
                    cboModuleIndex.ToString(), cboOrderBy, cboDirection.ToString(), SystemSettings.LanguageCode);

                // An empty result still continues. The message is shown and HasData is cleared,
                // but the empty table is still returned, so the completed handler builds a report
                // marked as having no data.
                if (dt.Rows.Count <= 0)
                {
                    Application.Current.Dispatcher.Invoke(
                        new Action(delegate()
                        {
                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0d);
                            fRowPrgBar.Height = new GridLength(0.0, GridUnitType.Pixel);
                        }
                    ));

                    Dispatcher.Invoke(new Action(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK,
                            MessageBoxImage.Information);
                    }));
                    HasData = false;
                }

                // Any table, even an empty one, becomes e.Result for bw_RunWorkerCompleted.
                if (dt != null)
                {
                    e.Result = dt;
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    clsFuncs.WriteErrorLog("Ingress.reports.pnlReport_Log_Error", "btnGenerate_Click", "", ex.ToString());
                }));
                // Setting Cancel makes e.Cancelled true in bw_RunWorkerCompleted, which then skips
                // building the report.
                e.Cancel = true;
            }

            // Runs after both the success and the failure paths.
            Application.Current.Dispatcher.Invoke(
                new Action(delegate()
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
                }
            ));
        }

        /// <summary>
        /// this method will check the result after DoWork method return result.
        /// If there is value, create report and save report settings
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A failed query already showed its message in bw_DoWork; this path only restores
                // the cursor and buttons.
                if (e.Cancelled)
                {
                    wait(false);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft right = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout layout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                // Right-to-left languages flip both the text direction and the layout of the
                // report.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    right = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    layout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                #region Do On Complete

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0); // hide progress indicator now

                DataTable dt = (DataTable)e.Result;
                // Report carries the header values for the report. The dates come from the
                // controls' display strings, not from the DateTime fields the query used.
                Report rpt = new Report()
                {
                    sStartDate = DateSel.datStart.DateTime_String,
                    sEndDate = DateSel.datEnd.DateTime_String,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = HasData                    
                };

                // load report
                rLog_Error report = new rLog_Error(rpt);

                report.DataSource = dt;
                // The data member name must match the table name the report layout binds to.
                report.DataMember = "ErrorLog";
                report.RightToLeft = right;
                report.RightToLeftLayout = layout;

                // Hands the report to the viewer first, then builds its pages; the true argument
                // asks DevExpress to build pages in the background.
                pnl.LoadUI(report, "");

                report.CreateDocument(true);

                // save report settings
                SaveSettings();

                #endregion

            }
            catch (Exception e1)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK,
                    MessageBoxImage.Error);

                clsFuncs.WriteErrorLog("Ingress.reports.pnlReport_Log_Error", "bw_RunWorkerCompleted", "", e1.ToString());
            }

            // Runs after both success and a caught exception, hiding the progress row and
            // re-enabling the buttons.
            fRowPrgBar.Height = new GridLength(0.0, GridUnitType.Pixel);

            // normal cursor
            wait(false);
        }
        #endregion
        

        #region Schedule Report event
        
        /// <summary>
        /// Even handler for schedule button
        /// </summary>
        void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            try
            {
                // Gets a scheduler row template; the existing comment covers what happens when it
                // has no rows.
                DataTable dt = Function.GetAddReportScheduler();

                // Only the first row is filled. If the table has no rows, indexing throws and the
                // catch ends the click.
                dt.Rows[0]["ReportOption"] = "pnlReport_Log_Error";
                dt.Rows[0]["cboOrderByIndex"] = this.SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0]["cboDirectionIndex"] = this.SortOrderSel.cboDirection.SelectedIndex.ToString();
                // As in generation, list indexes rather than values are stored. Date choices are
                // not filled here, so the dialog supplies its own.
                dt.Rows[0]["cboModuleIndex"] = this.cboModule.SelectedIndex.ToString();

                wReportOptions window = new wReportOptions();

                window.LoadAddFromReport(dt);
                window.LoadUI("");

                // Restored before the modal dialog opens, because ShowDialog blocks until it
                // closes.
                this.Cursor = Cursors.Arrow;

                // show dialog
                bool? dialogResult = window.ShowDialog();
                // A confirmation appears only when the dialog returns true and reports that data
                // changed.
                if (dialogResult == true)
                {
                    if (window.ReloadData == true)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.Msg_ReportScheduler_UpdateSuccessful),
                            MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                // Failures are only logged, with no message to the user; the cursor is restored
                // first.
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }
        #endregion
        
        #region Misc
        /// <summary>
        /// This include methods like wait etc
        /// </summary>
        void wait(bool wait)
        {
            // The cursor is set on the whole host window, so the wait cursor shows anywhere over
            // the application.
            Window win = Window.GetWindow(this);

            if (wait == true)
            {
                // Raises the shared flag for the duration of a run and disables both buttons so a
                // second run or scheduling can't start meanwhile. The false branch undoes every
                // change made here.
                SystemSettings.IsGenerateReport = true;
                win.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                win.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
        #endregion
       
    }
}
