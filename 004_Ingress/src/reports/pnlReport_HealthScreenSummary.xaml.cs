/*
 * Shows and generates a health screen summary report inside the main window's inner panel. LoadUI
 * sets up the date, user and sort selectors, localises the labels, restores the user's saved
 * choices and places the shared viewer panel pnl in the window. Generate checks the date range,
 * fills the Report settings object and the capture fields on the UI thread, then starts a
 * BackgroundWorker that fetches rows. The completion handler binds those rows to an
 * rHealthScreenSummary, renders it into pnl and saves the current choices. SetControlsEnabled
 * brackets the run by toggling the buttons, the cursor and the global IsGenerateReport flag.
 */
using AppLib.lib;
using DevExpress.Xpf.Docking;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.XtraReports.UI;
using AppLib.Data.reports;
using AppLib.model;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using System.ComponentModel;
using MessageBox = System.Windows.MessageBox;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_HealthScreenSummary.xaml
    /// </summary>
    public partial class pnlReport_HealthScreenSummary : UserControl
    {
        /// <summary>
        /// Language code last applied to the labels. It starts empty, so the first LoadUI always
        /// localises them.
        /// </summary>
        string sCurLang;
        string sOrderBy;
        string sDirection;
        int iUser;
        /// <summary>
        /// Selected indices and the 0/1 flags captured at generate time. They are copied into rpt
        /// and read by the worker.
        /// </summary>
        int iOrderBy;
        int iDirection;
        int iGroupBy;
        int iHasOther;
        bool bOnOff;
        DateTime dtDateFrom_DateTime;
        DateTime dtDateTo_DateTime;
        /// <summary>
        /// One viewer panel, reused by every generation. LoadUI places it in the main window and
        /// each completed run loads a new report into it.
        /// </summary>
        pnlReport pnl;
        /// <summary>
        /// Report settings for the current run. It is replaced on each click, and the worker sets
        /// HasData to false when no rows come back.
        /// </summary>
        Report rpt;
        /// <summary>
        /// One worker reused for every generation. Its handlers are detached and reattached on each
        /// click.
        /// </summary>
        BackgroundWorker bw;

        /// <summary>
        /// Sets every field to a default before the XAML is loaded. Any exception from
        /// InitializeComponent is caught and dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public pnlReport_HealthScreenSummary()
        {
            sCurLang = "";
            sOrderBy = string.Empty;
            sDirection = string.Empty;
            iUser = 0;
            iOrderBy = 0;
            iDirection = 0;
            iGroupBy = 0;
            iHasOther = 0;
            bOnOff = false;
            dtDateFrom_DateTime = new DateTime();
            dtDateTo_DateTime = new DateTime();
            pnl = new pnlReport();
            rpt = new Report();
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
        /// Call order matters: the selectors are initialised before their combos are set, and the
        /// sort combo is populated before LoadPreviouslyEntered restores the sort indices.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadUI()
        {
            try
            {

                DateSel.init();
                UserSel.init(false);
                SortOrderSel.init();

                // Hides the progress row until a generation starts.
                fRowPrgBar.Height = new GridLength(0d, GridUnitType.Pixel);


                // LoadPreviouslyEntered assigns cboDate in both of its branches, so index 5 stays
                // only if that restore throws before reaching it.
                DateSel.cboDate.SelectedIndex = 5;                
                chkGroupByDepartment.IsChecked = false;

                iUser = SystemSettings.SystemUserID;

                // Labels are only re-translated when the language has changed since the last
                // LoadUI.
                if (sCurLang != SystemSettings.LanguageCode)
                {
                    PopulateMultilangual();
                    sCurLang = SystemSettings.LanguageCode;
                }

                loadAddReportOptions();
                LoadPreviouslyEntered();

                // The inner panel shows pnl, the same instance that bw_RunWorkerCompleted later
                // fills with the report.
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("healthscreensummaryreport");
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("reports.pnlReport_HealthScreenSummary", "LoadUI", "", ex.Message);
            }
        }

        /// <summary>
        /// Re-applies the localised text to the option labels and buttons. The user selector gets
        /// the "all users" text only while it is in all-user mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual()
        {
            string sAllUser = clsFuncs.PopulateMultilangual("AllUser");
            if (UserSel.bAllUser)
            {
                UserSel.DisplayText(sAllUser);
            }

            gbOptions.Header = clsFuncs.PopulateMultilangual("Options");
            chkGroupByDepartment.Content = clsFuncs.PopulateMultilangual("GroupByDepartment");
            chkShowAllUser.Content = clsFuncs.PopulateMultilangual("ShowAllUsers");
            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("AddToScheduler");
        }

        /// <summary>
        /// Builds the key/value map handed to SortOrderSel.PopulateComboBox. Language and
        /// employee-ID modes come from Function, several entries are localised, and FIRSTORLAST and
        /// LOCATION pass literal keys. Dictionary.Add would throw on a repeated key, so each key
        /// must stay unique. Failures are logged only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void loadAddReportOptions()
        {
            try
            {
                string DefaultLanguageMode = Function.GetSystemUserIDModeLanguage();
                string DefaultEmployeeIDMode = Function.GetSystemUserIDModeValue_employeeidversion();

                Dictionary<string, string> dKeyValue = new Dictionary<string, string>();
                dKeyValue.Add("LANGUAGE", DefaultLanguageMode);
                dKeyValue.Add("DEPARTMENT", clsFuncs.PopulateMultilangual("DepartmentC"));
                dKeyValue.Add("EMPLOYEEIDVERSION", DefaultEmployeeIDMode);
                dKeyValue.Add("RPTSTATUS", "online");
                dKeyValue.Add("EMPLOYEENAME", clsFuncs.PopulateMultilangual("EmployeeName"));
                dKeyValue.Add("EMPLOYEENUMBER", clsFuncs.PopulateMultilangual("EmployeeNumber"));
                dKeyValue.Add("FIRSTORLAST", "First/LastC");
                dKeyValue.Add("LOCATION", "LocationC");
                SortOrderSel.PopulateComboBox(dKeyValue);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("reports.pnlReport_HealthScreenSummary", "loadAddReportOptions", "", ex.Message);
            }
        }

        /// <summary>
        /// Restores the choices stored for iUser. This method has no try block, so a failure here
        /// (for example DateTime.Parse on a bad stored date) skips the remaining steps and is
        /// logged by LoadUI's catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadPreviouslyEntered()
        {
            AppLib.Data.model.HealthScreenSummary healthscreensummaryset = new AppLib.Data.model.HealthScreenSummary(iUser);

            // Index 0 restores an explicit start and end date from the saved strings; any other
            // index just reselects that preset.
            if (healthscreensummaryset.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(healthscreensummaryset.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(healthscreensummaryset.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = healthscreensummaryset.CboDateSelectedIndex;
            }

            // The user table and the all-user flag are set before DisplayUser so the selector
            // shows the restored selection.
            UserSel.dtUser = healthscreensummaryset.dtUser;
            UserSel.bAllUser = healthscreensummaryset.bAllUser;
            UserSel.DisplayUser();

            SortOrderSel.cboOrderBy.SelectedIndex = healthscreensummaryset.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = healthscreensummaryset.CboDirection;

            chkGroupByDepartment.IsChecked = healthscreensummaryset.ChkGroupByDept;
            chkShowAllUser.IsChecked = healthscreensummaryset.ChkShowAllUsers;
        }

        /// <summary>
        /// Saves the current choices as one string of eight parts joined by "(Split)": date index,
        /// start date, end date, users, order index, direction index, group flag, show-all flag.
        /// Dates use the yyyy/MM/dd pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SaveSettings()
        {
            string sCboDate = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dtDateFrom = DateSel.datStart.DateTime;
            DateTime dtDateTo = DateSel.datEnd.DateTime;
            string sOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();

            string sUser = string.Empty;
            // "All" stands for all users. Otherwise each row adds "EmployeeID:<id>(Mode)," and the
            // trailing comma is removed, so IDs 7 and 9 give
            // "EmployeeID:7(Mode),EmployeeID:9(Mode)".
            if (UserSel.bAllUser)
            {
                sUser = "All";
            }
            else
            {
                foreach (DataRow dr in UserSel.dtUser.Rows)
                {
                    string sEmployeeID = dr["EmployeeID"].ToString();
                    string sEmployeeName = dr["EmployeeName"].ToString();
                    string sMode = dr["Mode"].ToString();
                    string sValue = "EmployeeID:"+ sEmployeeID+ "(Mode)";
                    sUser = sUser + sValue + ",";
                }
                sUser = clsCommon.RemoveLastChar(sUser, 1);
            }

            // Convert.ToInt32 on the boxed bool? gives 1 for checked and 0 for unchecked; a null
            // IsChecked becomes 0.
            string sValueToSave = sCboDate + "(Split)" + dtDateFrom.ToString("yyyy/MM/dd") + "(Split)" + dtDateTo.ToString("yyyy/MM/dd") + "(Split)" + sUser + "(Split)" + sOrderBy + "(Split)" + sDirection + "(Split)" + Convert.ToInt32(chkGroupByDepartment.IsChecked).ToString() + "(Split)" + Convert.ToInt32(chkShowAllUser.IsChecked).ToString();


            // Updates the row stored for this user and report name, or inserts it when none exists
            // yet.
            bool bExisted = Function.CheckReportExisted(iUser, "HealthScreenSummaryReport");
            if (bExisted)
            {
                Function.SaveReportSettingsSelectedField(iUser, sValueToSave, "HealthScreenSummaryReport");
            }
            else
            {
                Function.InsertReportSettingSelectedField(iUser, sValueToSave, "HealthScreenSummaryReport");
            }
        }

        /// <summary>
        /// Validates the range, builds rpt, locks the controls and starts the worker. The fields
        /// set here are what bw_DoWork reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing any running animation on Value lets the reset to 0 show, because an
                // active animation overrides a locally set value.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                rpt = new Report();
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                // Values are copied into fields on the UI thread so the worker reads plain fields
                // rather than the selector controls.
                dtDateFrom_DateTime = DateSel.DateFrom_DateTime;
                dtDateTo_DateTime = DateSel.DateTo_DateTime;
                sOrderBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                sDirection = SortOrderSel.cboDirection.EditValue.ToString();
                iOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                iDirection = SortOrderSel.cboDirection.SelectedIndex;

                // Comparing with true makes an indeterminate (null) checkbox count as unchecked.
                iGroupBy = (chkGroupByDepartment.IsChecked == true) ? 1 : 0;
                iHasOther = (chkShowAllUser.IsChecked == true) ? 1 : 0;
                bOnOff = iGroupBy == 1 ? true : false;

                // Both rejections happen before SetControlsEnabled(true), so only the progress row
                // needs hiding here.
                if (dtDateFrom_DateTime > dtDateTo_DateTime)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }

                // TimeSpan.Days counts whole days only: day 1 to day 31 gives 30 and is allowed,
                // day 1 to day 32 gives 31 and is rejected.
                var rDiff = dtDateTo_DateTime - dtDateFrom_DateTime;
                if (rDiff.Days > 30)
                {
                    // The localised message carries a <VAR> placeholder that is filled with the
                    // limit.
                    string sMsg = clsFuncs.PopulateMultilangual("MaxDate").Replace("<VAR>", "30");
                    MainWindow.ShowMessageBox(sMsg, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }

                // A fresh Report receives this run's dates, grouping and sort settings, plus
                // language and user name.
                rpt = new Report();
                clsFuncs.SetObjectReport(rpt, dtDateFrom_DateTime, dtDateTo_DateTime, bOnOff, sOrderBy, sDirection);
                rpt.sLanguageCode = SystemSettings.LanguageCode;
                rpt.sUserName = SystemSettings.SystemUserName;
                rpt.iGroupType = iGroupBy;
                rpt.iOrderBy = iOrderBy;
                rpt.iDirection = iDirection;
                rpt.HasData = true;
                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                // Locks the buttons and sets the busy state before the worker starts; the
                // completion handler or the catch below unlocks them.
                SetControlsEnabled(true); 

                // Removing each handler before adding it keeps exactly one subscription, however
                // many times Generate is clicked.
                bw.DoWork -= bw_DoWork;
                bw.DoWork += bw_DoWork;

                bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
                bw.RunWorkerCompleted += bw_RunWorkerCompleted;

                // While a run is in progress no second run starts; the running run's completion
                // still restores the controls.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Any failure while preparing shows the no-record message, logs the error and
                // unlocks the controls.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("reports.pnlReport_HealthScreenSummary", "btnGenerate_Click", DateTime.Now.ToString("yyyy-MM-dd hh:mm tt"), ex.Message);
                SetControlsEnabled(false);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It fetches the rows and passes them to the completion handler
        /// through e.Result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Forces the en-US culture on this thread, so any culture-dependent formatting or
            // parsing during the fetch behaves the same whatever the user's culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // Controls belong to the UI thread, so the progress update is marshalled through
                // the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                }));

                List<RptHealthScreenSummary_obj> lstRpt = Function.Report_GetHealthScreenSummary(dtDateFrom_DateTime, dtDateTo_DateTime, UserSel.GetUser(), SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode, iHasOther, true);
                // With no rows it hides the bar, tells the user and clears HasData. The null or
                // empty list is still returned, and the completion handler still builds and
                // renders the report and saves the settings.
                if (lstRpt == null || lstRpt.Count == 0)
                {
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }));

                    rpt.HasData = false;
                }
                e.Result = lstRpt;
            }
            catch (Exception ex)
            {
                // The exception is logged on the UI thread, and e.Cancel makes e.Cancelled true in
                // the completion handler, which then skips rendering and saving.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog("reports.pnlReport_HealthScreenSummary", "bw_DoWork", DateTime.Now.ToString("yyyy-MM-dd hh:mm tt"), ex.Message);
                }));
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs back on the thread that started the worker, so controls can be used directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A cancelled run (a fetch that threw) only unlocks the controls and hides the
                // bar.
                if (e.Cancelled)
                {
                    SetControlsEnabled(false);
                    fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }
                RightToLeft rtl = RightToLeft.No;
                RightToLeftLayout rtl_layout = RightToLeftLayout.No;

                // Right-to-left languages flip both the text direction and the layout of the
                // generated report.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rtl = RightToLeft.Yes;
                    rtl_layout = RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                List<RptHealthScreenSummary_obj> lstRpt = (List<RptHealthScreenSummary_obj>)e.Result;

                // The report receives rpt's settings, and the fetched list becomes its data
                // source.
                rHealthScreenSummary myReport = new rHealthScreenSummary(rpt) { DataSource = lstRpt, RightToLeft = rtl, RightToLeftLayout = rtl_layout };

                // The report is handed to the viewer panel before its document is created;
                // CreateDocument(true) builds the pages in the background.
                pnl.LoadUI(myReport, "");
                myReport.CreateDocument(true);

                // Settings are saved only after a successful render, not after a cancelled run or
                // an exception.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("reports.pnlReport_HealthScreenSummary", "bw_RunWorkerCompleted", DateTime.Now.ToString("yyyy-MM-dd hh:mm tt"), ex.Message);
            }
            // Reached after both success and exception: the bar is hidden and the controls are
            // unlocked.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetControlsEnabled(false);
        }

        /// <summary>
        /// Pre-fills the first row of the scheduler template with this report's type, users, sort
        /// indices and flags, then opens wReportOptions as a modal dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            string m_Users = string.Empty;
            // The wait cursor covers the preparation and is reset before the dialog opens, and
            // again in the catch.
            this.Cursor = System.Windows.Input.Cursors.Wait;

            try
            {
                DataTable m_dt = Function.GetAddReportScheduler();
                m_dt.Rows[0]["TYPE"] = "HealthScreenSummary";

                // An empty string stands for all users. Selected users use the same
                // "EmployeeID:<id>(Mode)" list format as SaveSettings.
                if (UserSel.bAllUser)
                {
                    m_dt.Rows[0]["EMPLOYEE"] = "";
                }
                else
                {
                    foreach (DataRow dr in UserSel.dtUser.Rows)
                    {
                        string m_EmployeeID = dr["EmployeeID"].ToString();
                        string m_EmployeeName = dr["EmployeeName"].ToString();
                        string m_Mode = dr["Mode"].ToString();
                        string m_Value = "EmployeeID:" + m_EmployeeID + "(Mode)";
                        m_Users = m_Users + m_Value + ",";
                    }
                    m_Users = clsCommon.RemoveLastChar(m_Users, 1);

                    m_dt.Rows[0]["EMPLOYEE"] = m_Users;
                }

                m_dt.Rows[0]["OrderBy"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                m_dt.Rows[0]["Direction"] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                m_dt.Rows[0]["bOnOff"] = (chkGroupByDepartment.IsChecked == true) ? 1 : 0;
                m_dt.Rows[0]["bHasOther"] = (chkShowAllUser.IsChecked == true) ? 1 : 0;

                wReportOptions wnd = new wReportOptions();
                wnd.LoadAddFromReport(m_dt);
                wnd.LoadUI("");
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                bool? bRes = wnd.ShowDialog();

                // The success message appears only when the dialog returns true and also reports
                // ReloadData.
                if (bRes == true)
                {
                    if (wnd.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("AddReportSchedulerSavedSuccessfully"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);                                                
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("AddReportSchedulerSavedUnsuccessfully"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("reports.pnlReport_HealthScreenSummary", "btnAddToScheduler_Click", DateTime.Now.ToString("yyyy-MM-dd hh:mm tt"), ex.Message);
            }                 
        }

        /// <summary>
        /// True means busy: it sets the global IsGenerateReport flag, shows the wait cursor on the
        /// containing window and disables both buttons. False reverses all three.
        /// </summary>
        private void SetControlsEnabled(bool bTrue)
        {
            System.Windows.Window window = System.Windows.Window.GetWindow(this);
            if (bTrue == true)
            {
                SystemSettings.IsGenerateReport = true;
                window.Cursor = System.Windows.Input.Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                window.Cursor = System.Windows.Input.Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
