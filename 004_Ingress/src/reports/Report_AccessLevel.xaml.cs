/*
 * WPF control that collects the access-level report criteria, loads the data on a BackgroundWorker
 * and shows the finished DevExpress report in a shared pnlReport panel. Call LoadUI before use: it
 * fills the combo boxes, restores the saved selections and places the preview panel in the main
 * window. btnGenerate_Click copies the selections into fields and starts the worker. GenReport
 * runs the query off the UI thread, and bw_RunWorkerCompleted builds a door or user report from
 * the returned table, then saves the selections. btnGenerate_Enable locks the buttons and cursor
 * for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using AppLib.Data.model;
using AppLib.IngressLib;
using System.Data;
using AppLib.lib;
using Ingress;
using System.ComponentModel;
using AppLib.lib;
using System.Threading;
using System.Globalization;
using System.Windows.Threading;

namespace Ingress.reports
{
    public partial class pnlReport_AccessLevel : UserControl
    {
        /// <summary>
        /// Language the combo boxes and captions were last built for; starting empty makes the
        /// first LoadUI build them.
        /// </summary>
        private string LanguageCode = "";
        private int UserID = 0;
        /// <summary>
        /// Snapshots of the combo indexes taken in btnGenerate_Click, so the worker reads these
        /// fields instead of the controls.
        /// </summary>
        private int selectedOrderBy = 0, selectedDirection = 0, selectedType = 0;
        /// <summary>
        /// Cleared by GenReport when the query returns no rows and passed to the door report as
        /// HasData.
        /// </summary>
        private bool hasData = true;
        /// <summary>
        /// One preview panel is reused for every run; each completed run hands it a new report.
        /// </summary>
        private pnlReport pnl = null;

        /// <summary>
        /// A single worker serves the control's whole lifetime, and its handlers are re-attached on
        /// each click.
        /// </summary>
        private BackgroundWorker bw;

        public pnlReport_AccessLevel()
        {
            pnl = new pnlReport();
            bw = new BackgroundWorker();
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
                // Prepares the shared order-by and direction selector before its combo boxes are
                // filled and given indexes below.
                SortOrderSel.init();
                // Hides the progress-bar row until a generation starts.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                UserID = SystemSettings.SystemUserID;
                // Combo contents and captions depend on the language, so they are rebuilt only
                // when it has changed since the last call; a repeat call in the same language
                // keeps the existing items.
                if (LanguageCode != SystemSettings.LanguageCode)
                {
                    CreateOrderByItemSource();
                    LoadDropdownlistType();
                    
                    PopulateMultilangual();
                    LanguageCode = SystemSettings.LanguageCode;
                }
                // Runs after the combo boxes are filled, so the restored indexes point at items
                // that exist.
                LoadPreviouslyEntered();
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Access Level Listing");
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch { }
        }

        protected void LoadDropdownlistType()
        {
            try
            {
                // The insertion order fixes the indexes: 0 is Door and 1 is User. The index is
                // what is sent to the query, saved, and used to choose between the door and user
                // report.
                string sTypeDoor = clsFuncs.PopulateMultilangual("FrmReport_cboKey_Door");
                string sTypeUser = clsFuncs.PopulateMultilangual("FrmReport_cboKey_User");
                (cboType.Items).Clear();
                cboType.Items.Add(sTypeDoor);
                cboType.Items.Add(sTypeUser);
                cboType.SelectedItem = sTypeDoor;
                cboType.Text = sTypeDoor;
            }
            catch { }
        }

        private void CreateOrderByItemSource()
        {
            try
            {
                // The later code uses only the selector's SelectedIndex, not these keys.
                Dictionary<string, string> myOrderBy = new Dictionary<string, string>();
                myOrderBy.Add("1", clsFuncs.PopulateMultilangual("FrmReportHeader_ReportName"));
                myOrderBy.Add("2", "E2");
                myOrderBy.Add("3", clsFuncs.PopulateMultilangual("FrmUser_Field_FullName"));
                myOrderBy.Add("4", clsFuncs.PopulateMultilangual("Department"));

                myOrderBy.Add("5", "Report__AccessLevel");
                myOrderBy.Add("6", "E2");


                SortOrderSel.PopulateComboBox(myOrderBy);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.GetType().ToString(), clsFuncs.GetCurrentMethod(), ex.StackTrace.ToString(), ex.ToString());
            }
        }

        protected void PopulateMultilangual()
        {
            gbAccessLevel.Header = clsFuncs.PopulateMultilangual("lblAccessLevel_Criteria");
            btnGenerate.Content = clsFuncs.PopulateMultilangual("btnGenerate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("btnAddToScheduler");
        }

        protected void LoadPreviouslyEntered()
        {
            // Restores the indexes that SaveSettings last wrote for this user.
            AccessLevelListtingReport SavedBatchReport = new AccessLevelListtingReport(UserID);
           
            SortOrderSel.cboOrderBy.SelectedIndex = SavedBatchReport.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = SavedBatchReport.CboDirection;
            cboType.SelectedIndex = SavedBatchReport.CboAccessLevel;
        }

        protected void SaveSettings()
        {
            string OrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string OrderDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string SelectedAccessLevel = cboType.SelectedIndex.ToString();

            // Stored as "type;orderBy;direction". For example, User type with order-by index 2 and
            // direction index 1 gives "1;2;1".
            string SelectedValues = SelectedAccessLevel + ";" + OrderBy + ";" + OrderDirection;

            // Updates the settings stored under report key "302" when CheckReportExisted finds
            // them, otherwise inserts them.
            if (AppLib.Data.Function.CheckReportExisted(UserID, "302"))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(UserID, SelectedValues, "302");
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(UserID, SelectedValues, "302");
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Clearing any running animation on Value first lets the assignment of 0 take
                // effect, because an active animation would keep overriding the local value.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                // Shows the progress row that LoadUI hides.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                selectedOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                selectedDirection = SortOrderSel.cboDirection.SelectedIndex;
                selectedType = cboType.SelectedIndex;
                // Reset here because an earlier run with no rows left it false.
                hasData = true;

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                // Passing true disables both buttons and shows the wait cursor; each completion
                // path later calls it with false.
                btnGenerate_Enable(true);
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Removing each handler before adding it keeps exactly one subscription, so
                // repeated clicks do not run GenReport or the completion handler more than once
                // per run.
                bw.DoWork -= new System.ComponentModel.DoWorkEventHandler(GenReport);
                bw.DoWork += new System.ComponentModel.DoWorkEventHandler(GenReport);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                // A click while a run is still in progress starts nothing new, and the running
                // worker's completion unlocks the buttons.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                // A failure before the worker starts is reported with the no-record message,
                // logged, and the buttons are unlocked.
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(this.GetType().ToString(), clsFuncs.GetCurrentMethod(), ex.StackTrace.ToString(), ex.ToString());
                btnGenerate_Enable(false);
            }
        }

        private void GenReport(object sender, DoWorkEventArgs e)
        {
            // Sets this worker thread's cultures explicitly: en-GB for formatting and en-US for UI
            // resources.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            try
            {
                // Controls belong to the UI thread, so each progress and message update here goes
                // through Dispatcher.Invoke, which waits until the UI thread has run it.
                Dispatcher.Invoke(new Action(() => AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 80, 4)));

                // The type is passed as its index string, "0" for Door or "1" for User, together
                // with the role department and the language code.
                System.Data.DataTable rpt = AppLib.Data.Function.Report_GetAccessLevelListing(selectedType.ToString(),SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode);

                // With no rows, the bar is finished and hidden, the user is told, and hasData is
                // cleared. The empty table is still returned, so the completion handler still
                // builds a report.
                if (!(rpt.Rows.Count > 0))
                {
                    Dispatcher.Invoke(new Action(() => AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0)));
                    Dispatcher.Invoke(new Action(() => fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel)));
                    this.Dispatcher.Invoke((Action)(() => MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk)));
                    this.hasData = false;
                }

                if (rpt != null)
                {
                    e.Result = rpt;
                }

            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog(this.GetType().ToString(), clsFuncs.GetCurrentMethod(), ex.StackTrace.ToString(), ex.ToString());
                }));
                // Setting Cancel makes e.Cancelled true in bw_RunWorkerCompleted, which then only
                // unlocks the buttons and builds no report.
                e.Cancel = true;
            }

            // Runs after both the success path and the failure path.
            Dispatcher.Invoke(new Action(() => AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 90, 1)));
        }

        #region BackgroundWorker
        /// <summary>
        /// BackgroundWorker raises this on the UI thread, so controls are used directly here
        /// without Dispatcher.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                #region rpt0
                if (e.Cancelled) //if got error
                {
                    btnGenerate_Enable(false);
                    return;
                }
                DevExpress.XtraReports.UI.RightToLeft IsRTL = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout IsRTLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                // Both right-to-left settings are switched on together for a right-to-left
                // language.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    IsRTL = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    IsRTLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                System.Data.DataTable rpt = (System.Data.DataTable)e.Result;
                // Type index 0 (Door) builds the door listing; any other index builds the user
                // listing, which receives no HasData.
                if (selectedType == 0)
                {
                    AppLib.Data.reports.rAccessLevelListing_Door rpts0 = new AppLib.Data.reports.rAccessLevelListing_Door(new AppLib.model.Report
                    {
                        iOrderBy = selectedOrderBy,
                        iDirection = selectedDirection,
                        iGroupType = selectedType,
                        sLanguageCode = SystemSettings.LanguageCode,
                        sUserName = SystemSettings.SystemUserName,
                        HasData = this.hasData
                    });
                    rpts0.DataSource = rpt;
                    // Each report reads its own DataMember, "Door" here and "UDT" for the user
                    // listing.
                    rpts0.DataMember = "Door";
                    rpts0.RightToLeft = IsRTL;
                    rpts0.RightToLeftLayout = IsRTLayout;

                    pnl.LoadUI(rpts0);
                    rpts0.CreateDocument(true);

                }
                else
                {
                    AppLib.Data.reports.rAccessLevelListing_User rpts0 = new AppLib.Data.reports.rAccessLevelListing_User(new AppLib.model.Report
                    {
                        iOrderBy = selectedOrderBy,
                        iDirection = selectedDirection,
                        iGroupType = selectedType,
                        sLanguageCode = SystemSettings.LanguageCode,
                        sUserName = SystemSettings.SystemUserName
                    });
                    rpts0.DataSource = rpt;
                    rpts0.DataMember = "UDT";
                    rpts0.RightToLeft = IsRTL;
                    rpts0.RightToLeftLayout = IsRTLayout;

                    pnl.LoadUI(rpts0);
                    rpts0.CreateDocument(true);
                }
                // Selections are saved only after a report was built without error; cancelled runs
                // and failed runs leave the stored settings unchanged.
                SaveSettings();
                #endregion
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(this.GetType().ToString(), clsFuncs.GetCurrentMethod(), ex.StackTrace.ToString(), ex.ToString());
            }
            // Reached after success or a caught exception, hiding the bar and unlocking; the
            // cancelled path returns earlier and only unlocks.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            btnGenerate_Enable(false);
        }
        #endregion
       

        /// <summary>
        /// Fills row 0 of the table from GetAddReportScheduler with report key "302" and the
        /// current indexes, then opens wReportOptions as a modal dialog. The confirmation appears
        /// only when the dialog returns true and ReloadData is set.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            try
            {
                DataTable theData = AppLib.Data.Function.GetAddReportScheduler();
                // Needs the returned table to hold at least one row; otherwise the exception is
                // only logged and the cursor is restored.
                theData.Rows[0]["ReportType"] = "302";
                theData.Rows[0]["OrderBy"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                theData.Rows[0]["Direction"] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                theData.Rows[0]["AccessLevel"] = cboType.SelectedIndex.ToString();

                wReportOptions AddFromReport = new wReportOptions();
                AddFromReport.LoadAddFromReport(theData);
                AddFromReport.LoadUI();
                // Restores the cursor before ShowDialog, which blocks until the dialog closes.
                this.Cursor = Cursors.Arrow;
                if (AddFromReport.ShowDialog() == true)
                {
                    if (AddFromReport.ReloadData == true)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("msgInfoAddedToScheduler"), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// true locks the control for a run and false unlocks it. Both also set the global
        /// IsGenerateReport flag and the hosting window's cursor.
        /// </summary>
        private void btnGenerate_Enable(bool bValue)
        {
            Window win = Window.GetWindow(this);

            if (bValue == true)
            {
                SystemSettings.IsGenerateReport = true;
                win.Cursor = System.Windows.Input.Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                win.Cursor = System.Windows.Input.Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
