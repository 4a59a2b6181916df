/*
 * A WPF user control that builds a timeset listing report. LoadUI fills the sort and group-by
 * choices, restores the user's saved selections and places a report panel in the main window.
 * Generate copies the selections into fields, disables the buttons and starts a BackgroundWorker.
 * Its DoWork fetches a DataTable, and its completion handler builds a DevExpress report from that
 * table on the UI thread. The fields iOrderBy, iDirection, iGroupType and HasData carry state
 * between the click handler, the worker and the completion handler, so they are set before the
 * worker starts. After a report is built, the selections are saved per user; the scheduler button
 * passes the same choices to an options dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using AppLib.IngressLib;
using System.Data;
using System.Windows.Media.Animation;
using AppLib.lib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.model;
using System.Collections.Generic;
using System.Data.Common;

namespace Ingress.reports
{
    public partial class pnlReport_Timeset : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Language code the labels were last translated into. LoadUI compares it with the current
        /// language and refills labels and combo boxes only when they differ.
        /// </summary>
        private string cCulture;
        private int iUserID;
        private int iOrderBy;
        private int iDirection;
        private int iGroupType;
        /// <summary>
        /// Set false by the worker when the query returns no rows, and passed into the report model
        /// so the report can tell an empty listing apart.
        /// </summary>
        private bool HasData;
        /// <summary>
        /// One viewer panel reused for every generation: LoadUI places it in the main window, and
        /// the completion handler loads each new report into it.
        /// </summary>
        private pnlReport pnl;
        /// <summary>
        /// One worker reused across clicks; its handlers are reattached on every Generate click.
        /// </summary>
        BackgroundWorker bw;

        public pnlReport_Timeset()
        {
            InitializeComponent();

            cCulture = ""; // So will populate the labels the first time LoadUI is called
            iUserID = 0;
            iOrderBy = 0;
            iDirection = 0;
            iGroupType = 0;
            HasData = true;
            pnl = new pnlReport();
            bw = new BackgroundWorker();
        }

        public void LoadUI()
        {
            try
            {
                // SortOrderSel is initialized on every call, before the culture check decides
                // whether to refill its combo box.
                SortOrderSel.init();
                // Height zero hides the progress row until a generation starts.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                iUserID = SystemSettings.SystemUserID;
                if (cCulture != SystemSettings.LanguageCode)
                {
                    PopulateTranslationOrder();
                    LoadDropdownlistGroupBy();
                    PopulateMultilangual();
                    cCulture = SystemSettings.LanguageCode;
                }
                // Runs after the combo boxes are filled, because it sets SelectedIndex values that
                // must point at existing items.
                LoadPreviouslyEntered();
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("รายงานตารางกะงาน");
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch { }
        }

        protected void LoadDropdownlistGroupBy()
        {
            try
            {
                cboGroupBy.Items.Clear();
                // The empty first item is index 0, meaning no grouping; the translated item is
                // index 1, and this index later becomes iGroupType.
                cboGroupBy.Items.Add("");
                cboGroupBy.Items.Add(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "รายวัน"));

                cboGroupBy.SelectedItem = "";
                cboGroupBy.Text = "";
            }
            catch { }
        }


        private void PopulateTranslationOrder()
        {
            try
            {
                // Keys are the field names; values are the texts shown in the sort combo box.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("Name", clsFuncs.PopulateMultilangual("ชื่อ"));
                dict.Add("LastName", "นามสกุล");
                dict.Add("isLeave", clsFuncs.PopulateMultilangual("ลาออก"));
                dict.Add("UserCode", clsFuncs.PopulateMultilangual("รหัสพนักงาน"));
                dict.Add("DepartmentName", "แผนก");
                dict.Add("SectionName", "ฝ่าย");

                SortOrderSel.PopulateComboBox(dict);
                
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReport_Timeset", "PopulateTranslationOrder", "", ex.ToString());
            }
        }
        protected void PopulateMultilangual()
        {
            gbGroupBy.Header = clsFuncs.PopulateMultilangual("Group By");
            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add to Scheduler");
        }


        // Start : Personalize Methods

        protected void LoadPreviouslyEntered()
        {
            // The saved settings object for this user supplies the three stored combo indexes.
            TimesetListingReport objReport = new TimesetListingReport(iUserID);

            SortOrderSel.cboOrderBy.SelectedIndex = objReport.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = objReport.CboDirection;
            cboGroupBy.SelectedIndex = objReport.CboGroupBy;
        }
        /// <summary>
        /// Stores the three indexes as one comma-separated string, e.g. order 2, direction 1, group
        /// 0 gives "2,1,0". The row under the "TimeSetList" key is updated if it exists, otherwise
        /// inserted.
        /// </summary>
        protected void SaveSettings()
        {
            string CboOrderBy_SelectedIndex = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string CboDirection_SelectedIndex = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string CboGroupBy_SelectedIndex = cboGroupBy.SelectedIndex.ToString();

            string vSelectedField =
                CboOrderBy_SelectedIndex + "," +
                CboDirection_SelectedIndex + "," +
                CboGroupBy_SelectedIndex;

            if (Function.CheckReportExisted(iUserID, "TimeSetList"))
            {
                Function.SaveReportSettingsSelectedField(iUserID, vSelectedField, "TimeSetList");
            }
            else
            {
                Function.InsertReportSettingSelectedField(iUserID, vSelectedField, "TimeSetList");
            }
        }

        // End : Personalize Methods


        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing null removes any running animation on Value, so the reset to 0 takes
                // effect.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                // Selections are copied into fields here on the UI thread because the worker reads
                // these fields and never touches the combo boxes.
                iOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                iDirection = SortOrderSel.cboDirection.SelectedIndex;
                iGroupType = cboGroupBy.SelectedIndex;
                HasData = true;

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                // Passing true disables both buttons and shows the wait cursor until the
                // completion handler or the catch below passes false.
                EnableGenerateButton(true);

                // Removing before adding keeps exactly one subscription of each handler even
                // though this runs on every click; otherwise the handlers would stack and the
                // report would be built several times per run.
                bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);

                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // If a run is still in progress, nothing new starts; that run's completion handler
                // re-enables the buttons.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_TimetAttendanceUsers", "btnGenerate_Click", "", ex.ToString());
                EnableGenerateButton(false);
            }
        }
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread formats and parses with en-US culture while it runs the query.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The progress bar belongs to the UI thread, so every update from the worker goes
                // through the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                }));

                // Only the direction index is sent to the query, as a string; grouping reaches the
                // report later through iGroupType.
                DataTable dtbl = Function.Report_GetTimesetListing(iDirection.ToString());
                // With no rows, the progress row is finished and hidden, a message is shown and
                // HasData becomes false. The empty table still becomes the result, so completion
                // builds an empty report.
                if (dtbl.Rows.Count < 1)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));

                    this.Dispatcher.Invoke(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    });
                    HasData = false;
                }

                if (dtbl != null)
                {
                    e.Result = dtbl;
                }
                
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        clsFuncs.WriteErrorLog("pnlReport_SignAttendanceUsers", "bw_DoWork", "", ex.ToString());
                    }
                });
                // Setting Cancel makes e.Cancelled true in the completion handler, which then only
                // restores the buttons.
                e.Cancel = true;
            }
            // Runs after both the normal path and the caught failure.
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            }));
        }
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Cancelled means DoWork already caught and reported an exception, so no report is
                // built.
                if (e.Cancelled)
                {
                    EnableGenerateButton(false);
                    return;
                }
                DevExpress.XtraReports.UI.RightToLeft cRtl = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout cRTLLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                // For right-to-left languages, both the text direction and the layout of the
                // report are mirrored.
                if(clsFuncs.IsRightToLeftLanguage())
                {
                    cRtl = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    cRTLLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataTable dtbl = (DataTable)e.Result;

                AppLib.Data.reports.rTimeSet rpt = new AppLib.Data.reports.rTimeSet(new AppLib.model.Report
                {
                    iGroupType = iGroupType,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = HasData
                });
                rpt.DataSource = dtbl;
                // The report binds to the table named "TBL" within its data source.
                rpt.DataMember = "TBL";
                rpt.RightToLeft = cRtl;
                rpt.RightToLeftLayout = cRTLLayout;

                // The report is handed to the panel before CreateDocument; the true argument
                // builds the pages in the background.
                pnl.LoadUI(rpt, "");
                rpt.CreateDocument(true);
                
                // Settings are saved only after a report was built, so a failed generation keeps
                // the previously saved choices.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_TimetAttendanceUsers", "bw_RunWorkerCompleted", "", ex.ToString());
            }
            // Runs whether or not the report was built: the progress row is hidden and the buttons
            // are enabled again.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            EnableGenerateButton(false);
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // Row 0 of the template table gets the form type and the current order and
                // direction; the group-by choice is not included.
                DataTable dtblSchedule = Function.GetAddReportScheduler();
                dtblSchedule.Rows[0]["FormType"] = "TimesetListingReport";
                dtblSchedule.Rows[0]["OrderBy"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dtblSchedule.Rows[0]["Direction"] = SortOrderSel.cboDirection.SelectedIndex.ToString();

                wReportOptions wReportOptions = new wReportOptions();
                wReportOptions.LoadAddFromReport(dtblSchedule);
                wReportOptions.LoadUI("");
                // The arrow cursor is restored before the modal dialog opens, so the wait cursor
                // does not stay while the user works in it.
                Cursor = System.Windows.Input.Cursors.Arrow;
                if (wReportOptions.ShowDialog()==true)
                {
                    // The confirmation appears only when the dialog returns true and reports
                    // ReloadData.
                    if (wReportOptions.ReloadData == true)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("บันทึกการสร้างรายงานอัตโนมัติเรียบร้อยแล้ว"), System.Windows.MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor = System.Windows.Input.Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }


        /// <summary>
        /// True disables both buttons, sets the wait cursor on the host window and sets the global
        /// IsGenerateReport flag; false reverses all three.
        /// </summary>
        private void EnableGenerateButton(bool bolCheck)
        {
            Window pWin = Window.GetWindow(this);
            if (bolCheck)
            {
                SystemSettings.IsGenerateReport = true;
                pWin.Cursor = System.Windows.Input.Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                pWin.Cursor = System.Windows.Input.Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
