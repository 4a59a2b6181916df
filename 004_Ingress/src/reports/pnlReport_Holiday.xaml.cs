/*
 * A WPF panel that produces the holiday listing report. LoadUI fills the sort and group-by lists,
 * restores the user's last choices and shows the shared viewer panel in the main window. Generate
 * snapshots the selections into fields, fetches a DataTable on a BackgroundWorker and marshals
 * progress-bar updates to the UI thread. The completion handler binds the table to an rHoliday
 * report in that viewer and then saves the selections. SetBtnGenerateEnabled locks and unlocks the
 * buttons, the cursor and a global flag around each run.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Ingress.reports
{
    public partial class pnlReport_Holiday : UserControl
    {
        /// <summary>
        /// Language code the dropdown texts were last built for; LoadUI compares against it to
        /// rebuild them only after a language change.
        /// </summary>
        private string PrevLangCode = "";
        /// <summary>
        /// Current system user ID, copied in LoadUI; it keys the saved settings that are loaded and
        /// stored.
        /// </summary>
        private int OpCode = 0;

        /// <summary>
        /// Snapshot of the sort, direction and group-by indexes taken on the UI thread at Generate
        /// time, so the worker thread reads plain ints instead of touching controls.
        /// </summary>
        private int CurOrderBy;
        private int CurDirection;
        private int CurGroupType;
        /// <summary>
        /// Viewer panel placed in the main window's inner layout panel; each generated report is
        /// loaded into this same instance.
        /// </summary>
        private pnlReport pnl;
        /// <summary>
        /// Report parameters built per run; the worker may clear HasData before the completion
        /// handler passes it to the report.
        /// </summary>
        private AppLib.model.Report sParm;
        /// <summary>
        /// One worker reused for every run; handlers are re-attached per click.
        /// </summary>
        private BackgroundWorker bw;

        public pnlReport_Holiday()
        {
            // Any exception from InitializeComponent is swallowed, so a failed load leaves the
            // control with missing named elements.
            CurOrderBy = 0;
            CurDirection = 0;
            CurGroupType = 0;
            pnl = new pnlReport();
            sParm = new AppLib.model.Report();
            bw = new BackgroundWorker();

            try
            {
                InitializeComponent();
            }
            catch
            {
            }
        }

        public void LoadUI()
        {
            try
            {
                SortOrderSel.init();
                // Zero height collapses the progress-bar row until a run starts.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                OpCode = AppLib.IngressLib.SystemSettings.SystemUserID;
                // Lists are rebuilt and relabelled only when the language changed since the last
                // rebuild; otherwise existing items and selections stay.
                if (PrevLangCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateDropdownlist();
                    LoadDropdownlistGroupBy();
                    PopulateMultilangual();
                    PrevLangCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }
                // Runs after the lists are populated so the restored indexes point at real items.
                LoadPreviouslyEntered();
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("EN:Filter            |AR:الفلتر            |TR:Filtrele ");
                MainWindow.layoutPanel_Inner.Content = pnl;
                // In the security-guard software type the group-by row is collapsed to zero
                // height.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.SecurityGuard)
                {
                    grdGroupBy.Height = new GridLength(0, GridUnitType.Pixel);
                }
            }
            catch
            {
            }
        }

        protected void LoadDropdownlistGroupBy()
        {
            try
            {
                string strPresent = AppLib.lib.clsFuncs.PopulateMultilangual("EN:Holiday|AR:الموظفين|TR:Personel");

                // Exactly two entries: an empty one at index 0 meaning no grouping and one
                // grouping option at index 1; the chosen index is what travels as iGroupType.
                cboGroupBy.Items.Clear();
                cboGroupBy.Items.Add("");
                cboGroupBy.Items.Add(strPresent);

                cboGroupBy.SelectedItem = "";
                cboGroupBy.Text = "";
            }
            catch
            {
            }
        }

        private void PopulateDropdownlist()
        {
            try
            {
                // Keys are the field names and values the labels shown for sorting; insertion
                // order gives the combo order, so saved OrderBy indexes depend on it.
                System.Collections.Generic.Dictionary<string, string> items = new System.Collections.Generic.Dictionary<string, string>();
                items.Add("DepartmentName", AppLib.lib.clsFuncs.PopulateMultilangual("EN:Department Name|AR:قسم الاسم|TR:Departman Adı"));
                items.Add("CardID", AppLib.lib.clsFuncs.PopulateMultilangual("EN:Staff ID|AR:رقم الموظف|TR:Kimlik"));
                items.Add("HolidayDesc", "EN:Staff Name|AR:اسم الموظف|TR:Personel Adı");
                items.Add("AccessGrpDesc", "EN:Staff Group|AR:مجموعة الموظفين|TR:Şirket Grubu");
                items.Add("TotalDays", AppLib.lib.clsFuncs.PopulateMultilangual("EN:Annual Amount|AR:كمية|TR:Miktar"));
                items.Add("UsedDays", AppLib.lib.clsFuncs.PopulateMultilangual("EN:Days Taken|AR:أيام المأخوذ|TR:Gerçekleşen Gün"));
                items.Add("IsActive", "EN:Status|AR:حالة|TR:Durumu");
                items.Add("Remark", "EN:Reason|AR:السبب|TR:Neden");
                SortOrderSel.PopulateComboBox(items);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("WORD>pnlReport_Holiday.xaml.cs", "PopulateDropdownlist()", "", ex.ToString());
            }
        }

        protected void PopulateMultilangual()
        {
            gbGroupBy.Header = AppLib.lib.clsFuncs.PopulateMultilangual("EN:Group By|AR:قم بتجميع حسب|TR:Gruplandırmak");
            btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual("EN:Generate|AR:إنشاء|TR:Rapor Oluştur");
            btnAddToScheduler.Content = AppLib.lib.clsFuncs.PopulateMultilangual("EN:Add To Scheduler|AR:أضف للجدولة|TR:Plana Ekle");
        }

        protected void LoadPreviouslyEntered()
        {
            // The user's stored selections are read as combo indexes and applied directly.
            AppLib.Data.model.HolidayListingReport clsParam = new AppLib.Data.model.HolidayListingReport(OpCode);
            SortOrderSel.cboOrderBy.SelectedIndex = clsParam.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = clsParam.CboDirection;
            cboGroupBy.SelectedIndex = clsParam.CboGroupBy;
        }

        protected void SaveSettings()
        {
            string CboOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string CboDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string CboGroupBy = cboGroupBy.SelectedIndex.ToString();

            // Indexes joined with '#', e.g. order 2, direction 1, group 0 become "2#1#0".
            string strSetting = CboOrderBy + "#" + CboDirection + "#" + CboGroupBy;

            // Updates the existing settings row for this user and key, or inserts one the first
            // time.
            if (AppLib.Data.Function.CheckReportExisted(OpCode, "VehicleInOutTrip"))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(OpCode, strSetting, "VehicleInOutTrip");
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(OpCode, strSetting, "VehicleInOutTrip");
            }
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the animation is needed because a running WPF animation overrides local
                // values; without it the reset to 0 would not show.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;
                // Expands the collapsed progress row to 40 pixels for the run.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 10, 1);
                CurOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                CurDirection = SortOrderSel.cboDirection.SelectedIndex;
                CurGroupType = cboGroupBy.SelectedIndex;

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                sParm = new AppLib.model.Report
                {
                    sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode,
                    sUserName = AppLib.IngressLib.SystemSettings.SystemUserName,
                    iGroupType = CurGroupType,
                    iOrderBy = CurOrderBy,
                    iDirection = CurDirection,
                    HasData = true
                };
                // Passing true marks generation as in progress: wait cursor and both buttons
                // disabled until completion re-enables them.
                SetBtnGenerateEnabled(true);
                // Removing before adding keeps exactly one subscription per handler, so repeated
                // clicks never run the handlers twice.
                bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                // If a run is still busy no new one starts; the snapshot fields and sParm have
                // already been overwritten though.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog("WORD>pnlReport_Holiday.xaml.cs", "btnGenerate_Click()", "", ex.ToString());
                SetBtnGenerateEnabled(false);
            }
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Fixes the worker thread's culture to en-US so any formatting done here does not
            // follow the user's language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            try
            {
                bool blnFlag = false;
                DateTime dtStart = DateTime.MinValue;
                DateTime dtEnd = DateTime.MinValue;

                // Fills the start and end dates by reference; they bound the listing query.
                AppLib.lib.clsFuncs.Get_CurrentYearStartEnd(0, ref dtStart, ref dtEnd, ref blnFlag);

                // The progress bar is a UI element, so every update from the worker goes through
                // the dispatcher.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                    AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 80, 4)
                ));

                DataTable dt = AppLib.Data.Function.Report_GetHolidayListing(dtStart, dtEnd, CurDirection.ToString());
                // An empty result hides the progress row, shows the no-record message and clears
                // HasData, but the empty table is still returned and the report is still built.
                if (dt.Rows.Count <= 0)
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));
                    this.Dispatcher.Invoke(() =>
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    });
                    sParm.HasData = false;
                }
                if (dt != null)
                {
                    e.Result = dt;
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    AppLib.lib.clsFuncs.WriteErrorLog("WORD>pnlReport_Holiday.xaml.cs", "bw_DoWork()", "", ex.ToString());
                });
                // Setting Cancel makes the completion handler see Cancelled and skip building the
                // report.
                e.Cancel = true;
            }

            Application.Current.Dispatcher.Invoke((Action)(() =>
                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 90, 1)
            ));
        }

        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // This early return skips the row collapse at the end, so only the buttons are
                // re-enabled on a cancelled run.
                if (e.Cancelled)
                {
                    SetBtnGenerateEnabled(false);
                    return;
                }

                // Both report direction settings default to left-to-right and flip together for a
                // right-to-left language.
                DevExpress.XtraReports.UI.RightToLeft rl = DevExpress.XtraReports.UI.RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout rl1 = DevExpress.XtraReports.UI.RightToLeftLayout.No;
                if (AppLib.lib.clsFuncs.IsRightToLeftLanguage())
                {
                    rl = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rl1 = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataTable data = (DataTable)e.Result;
                AppLib.Data.reports.rHoliday report = new AppLib.Data.reports.rHoliday(sParm);
                report.DataSource = data;
                report.DataMember = "Table";
                report.RightToLeft = rl;
                report.RightToLeftLayout = rl1;
                // The report is handed to the viewer before the document is created, so the viewer
                // hosts it while pages are built.
                pnl.LoadUI(report, "");
                report.CreateDocument(true);
                // Selections are saved only after a report was created without an exception.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog("WORD>pnlReport_Holiday.xaml.cs", "bw_RunWorkerCompleted()", "", ex.ToString());
            }

            // Runs after success or a caught error: collapses the progress row and unlocks the
            // buttons.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetBtnGenerateEnabled(false);
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            try
            {
                // The first row of the returned template is filled with this report's name and the
                // sort and direction indexes as strings; the group-by choice is not passed.
                DataTable rptConfig = AppLib.Data.Function.GetAddReportScheduler();
                rptConfig.Rows[0]["ReportName"] = "HolidayListing";
                rptConfig.Rows[0]["Param1"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                rptConfig.Rows[0]["Param2"] = SortOrderSel.cboDirection.SelectedIndex.ToString();

                wReportOptions wro = new wReportOptions();
                wro.LoadAddFromReport(rptConfig);
                wro.LoadUI("");
                // Cursor is reset before the modal dialog opens so it does not stay a wait cursor
                // while the user edits options.
                Cursor = Cursors.Arrow;
                bool? dialogResult = wro.ShowDialog();
                // The confirmation appears only when the dialog returned true and reports that
                // data should reload.
                if (dialogResult == true)
                {
                    if (wro.ReloadData)
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("EN:Scheduler Created.|AR:تم إنشاء جدول خاص.|TR:Zamanlayıcı Oluşturuldu."), MessageBoxImage.Information);
                }
            }
            catch
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// True means a run is starting: the global generate flag is set, the window gets a wait
        /// cursor and both buttons are disabled; false reverses all three.
        /// </summary>
        private void SetBtnGenerateEnabled(bool name)
        {
            Window root = Window.GetWindow(this);
            if (name)
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = true;
                root.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = false;
                root.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
