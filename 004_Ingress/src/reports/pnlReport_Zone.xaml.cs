/*
 * Builds a zone listing report inside a WPF panel, persisting each user's filter and sort choices
 * between uses. LoadUI fills the language-dependent controls and restores saved settings. Generate
 * snapshots the choices into fields and runs the data query on a BackgroundWorker. The completion
 * handler then builds the DevExpress report, shows it in the shared report panel and saves the
 * settings. The zone selection lives in bAllZone and dictZone; the zone picker, the query, the
 * scheduler export and the saved settings all read these two fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using System.ComponentModel;

using DevExpress.XtraReports.UI;

using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for pnlReport_Zone.xaml
    /// </summary>
    public partial class pnlReport_Zone : UserControl
    {
        /// <summary>
        /// Last language the dropdowns and captions were built for; it starts empty, so the first
        /// LoadUI always builds them.
        /// </summary>
        private string sLanguageCode = string.Empty;

        /// <summary>
        /// Translated "All" text, cached so the zone picker can show it without translating again.
        /// </summary>
        private string sZoneType = string.Empty;
        private int iUserID = 0;

        /// <summary>
        /// Sort, direction and grouping indexes copied from the controls at Generate time, so the
        /// completion handler uses the choices made when the run started.
        /// </summary>
        private int iOrderBy = 0;
        private int iDirection = 0;
        private int iGroupType = 0;

        /// <summary>
        /// Cleared by the worker when the query returns no rows; it is passed into the report model
        /// so the report can tell an empty result from a filled one.
        /// </summary>
        private bool HasData = true;
        private bool bShowDevice = false;

        /// <summary>
        /// True means no zone filter; when false, dictZone holds the chosen zones, with keys used
        /// for the query and saved settings and values used for display.
        /// </summary>
        private bool bAllZone = true;
        private Dictionary<string, string> dictZone = new Dictionary<string, string>();
        /// <summary>
        /// Single viewer panel reused for every generated report; LoadUI puts it into the main
        /// window's inner layout panel.
        /// </summary>
        private pnlReport pnl = new pnlReport();
        private BackgroundWorker bw = new BackgroundWorker();


        /// <summary>
        /// Any exception from InitializeComponent is swallowed, so the control is still created
        /// even if its XAML fails to load.
        /// </summary>
        public pnlReport_Zone()
        {
            try
            {
                InitializeComponent();
            }
            catch { }
        }

        /// <summary>
        /// Call each time the panel is shown: the dropdowns must be filled before
        /// LoadPreviouslyEntered sets their SelectedIndex values, or the saved indexes would point
        /// at missing items.
        /// </summary>
        public void LoadUI()
        {
            SortOrderSel.init();

            // Hide Progress bar
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            iUserID = SystemSettings.SystemUserID;


            // Only rebuilds the dropdowns and captions when the language has changed since the
            // last build, which avoids refilling them on every visit.
            if (sLanguageCode != SystemSettings.LanguageCode)
            {
                PopulateDropdownlistInTab();
                LoadDropdownlistGroupBy();
                PopulateMultilangual();

                sLanguageCode = SystemSettings.LanguageCode;
            }


            LoadPreviouslyEntered();

            MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Zone Listing");
            MainWindow.layoutPanel_Inner.Content = pnl;
        }

        /// <summary>
        /// Index 0 is a blank entry meaning no grouping and index 1 groups by zone type; the saved
        /// CboGroupBy value and iGroupType refer to these positions.
        /// </summary>
        protected void LoadDropdownlistGroupBy()
        {
            try
            {
                cboGroupBy.Items.Clear();

                cboGroupBy.Items.Add("");
                cboGroupBy.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Zone Type"));

                cboGroupBy.SelectedItem = "";
                cboGroupBy.Text = "";
            }
            catch { }
        }

        /// <summary>
        /// Keys are language keys and values are display texts for the sort selector;
        /// Dictionary.Add throws on a duplicate key, and that case is logged rather than raised.
        /// </summary>
        private void PopulateDropdownlistInTab()
        {
            try
            {
                Dictionary<string, string> list = new Dictionary<string, string>();
                list.Add(AppLib.lib.clsLanguage.kZoneName, AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.str_tbDisplayFormat_Zone));
                list.Add(AppLib.lib.clsLanguage.kZoneType, AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.str_tbDisplayFormat_ZoneType));
                list.Add(AppLib.lib.clsLanguage.kDepartment, AppLib.lib.clsLanguage.str_tbDisplayFormat_Department);
                list.Add(AppLib.lib.clsLanguage.kBreakTimeType, AppLib.lib.clsLanguage.str_tbDisplayFormat_BreakType);
                list.Add(AppLib.lib.clsLanguage.kDescription, AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.str_tbDisplayFormat_Description));

                list.Add(AppLib.lib.clsLanguage.kDateCreated, AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.str_tbDisplayFormat_DateCreated));
                list.Add(AppLib.lib.clsLanguage.kCreatedBy, AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.str_tbDisplayFormat_CreatedBy));
                list.Add(AppLib.lib.clsLanguage.kDateUpdated, AppLib.lib.clsLanguage.str_tbDisplayFormat_DateUpdated);
                list.Add(AppLib.lib.clsLanguage.kUpdateBy, AppLib.lib.clsLanguage.str_tbDisplayFormat_UpdatedBy);

                SortOrderSel.PopulateComboBox(list);
            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog("pnlReport_Zone", "PopulateDropdownlist", ToString(), e.ToString());
            }
        }

        /// <summary>
        /// Refreshes captions in the current language; the zone text box is only overwritten when
        /// all zones are selected, so a specific selection stays visible.
        /// </summary>
        protected void PopulateMultilangual()
        {
            sZoneType = AppLib.lib.clsFuncs.PopulateMultilangual("All");

            if (bAllZone)
                txtZoneType.Text = sZoneType;

            gbZoneType.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Zone Type");
            gbGroupBy.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Group By");
            gbOption.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Options");
            
            chkShowDevice.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Show device in group");

            btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Generate");
            btnAddToScheduler.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Add To Scheduler");
        }

        /// <summary>
        /// Restores the user's last saved choices into the fields and controls; the zone box shows
        /// a short text, and when specific zones are chosen the full list goes into the tooltip.
        /// </summary>
        protected void LoadPreviouslyEntered()
        {
            AppLib.Data.model.ZoneListingReport ent = new AppLib.Data.model.ZoneListingReport(iUserID);

            bAllZone = ent.bAllZone;
            dictZone = ent.ZoneList;

            SortOrderSel.cboOrderBy.SelectedIndex = ent.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = ent.CboDirection;
            cboGroupBy.SelectedIndex = ent.CboGroupBy;
            chkShowDevice.IsChecked = ent.ChkShowDevice;


            if (bAllZone)
            {
                txtZoneType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("All");
                txtZoneType.ToolTip = null;
            }
            else
            {
                string strD = string.Empty;
                string strT = string.Empty;
                List<string> list = new List<string>();

                list = dictZone.Values.ToList();

                strD = AppLib.Data.Function.Report_tbDisplayFormat_Text(list);
                strT = AppLib.Data.Function.Report_tbDisplayFormat_List(list);

                txtZoneType.Text = strD;
                txtZoneType.ToolTip = strT;
            }
        }

        /// <summary>
        /// Saves the settings as one semicolon-separated string: all-zone flag, zone keys,
        /// order-by, direction, group-by, show-device.
        /// </summary>
        protected void SaveSettings()
        {
            string s1 = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string s2 = SortOrderSel.cboDirection.SelectedIndex.ToString();
            string s3 = cboGroupBy.SelectedIndex.ToString();

            string s4 = string.Empty;

            if (bAllZone)
            {
                s4 = "";
            }
            else
            {
                // Each key is followed by a comma, so keys "3" and "7" give "3,7," and the last
                // character is then removed.
                foreach (KeyValuePair<string, string> kvp in dictZone)
                {
                    string key = kvp.Key;
                    s4 = s4 + key + ",";
                }

                s4 = AppLib.lib.clsCommon.RemoveLastChar(s4, 1);
            }

            // Convert.ToInt32 on the nullable checkbox value gives 1 for checked and 0 for
            // unchecked or null; with all zones selected the zone segment is empty, which gives
            // two adjacent semicolons.
            string s = AppLib.lib.clsCommon.ConvertBoolToInt(bAllZone).ToString() + ";"
                           + s4 + ";"
                           + s1 + ";"
                           + s2 + ";"
                           + s3 + ";"
                           + Convert.ToInt32(chkShowDevice.IsChecked).ToString();

            // Updates the user's existing row for this report type, or inserts one if none exists
            // yet.
            if(AppLib.Data.Function.CheckReportExisted(iUserID, wZone_ReportType.Zone_Listing))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(iUserID, s, wZone_ReportType.Zone_Listing);
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(iUserID, s, wZone_ReportType.Zone_Listing);
            }
        }


        /// <summary>
        /// Opens the zone picker with the current selection; the fields and text box change only
        /// when the dialog returns true, so cancelling keeps the earlier choice.
        /// </summary>
        private void btnZoneType_Click(object sender, RoutedEventArgs e)
        {
            popup.wZoneZoneType dlg = new popup.wZoneZoneType(dictZone, bAllZone, true);

            Nullable<bool> dlgResult = dlg.ShowDialog();
            if (dlgResult == true)
            {
                bAllZone = dlg.AllSelected;
                dictZone = dlg.DictionaryZone;

                if (bAllZone)
                {
                    txtZoneType.Text = sZoneType;
                    txtZoneType.ToolTip = null;
                }
                else
                {
                    string strD = string.Empty;
                    string strT = string.Empty;
                    List<string> list = new List<string>();

                    list = dictZone.Values.ToList();

                    strD = AppLib.Data.Function.Report_tbDisplayFormat_Text(list);
                    strT = AppLib.Data.Function.Report_tbDisplayFormat_List(list);

                    txtZoneType.Text = strD;
                    txtZoneType.ToolTip = strT;
                }
            }
        }


        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing any running animation on Value first lets the reset to 0 take effect.
                prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;

                iOrderBy = SortOrderSel.cboOrderBy.SelectedIndex;
                iDirection = SortOrderSel.cboDirection.SelectedIndex;
                iGroupType = cboGroupBy.SelectedIndex;

                // The nullable IsChecked is compared to true, so an unset checkbox counts as not
                // showing devices.
                bShowDevice = (chkShowDevice.IsChecked == true);

                HasData = true;


                // A 40-pixel row shows the progress bar, which LoadUI and the completion handler
                // collapse back to zero height.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);
                Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                SetCursor(true);

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);


                // Removing each handler before adding it keeps exactly one subscription, even
                // though this runs on every click.
                bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);

                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);


                // A new run starts only when the worker is idle; a click during a run does not
                // queue a second query.
                if (!bw.IsBusy)
                    bw.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_Zone", "btnGenerate", "", ex.ToString());

                SetCursor(false);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so every progress-bar and message-box call is sent through the
        /// dispatcher to the UI thread that owns those controls.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Fixes the worker thread's culture to en-GB for the query and any formatting done on
            // this thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");

            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4.0);
                }));

                // GetZone reads only fields, not controls, so it can be called from the worker
                // thread.
                DataTable dt = Function.Report_GetZoneListing(GetZone(), SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode);

                // No rows: the progress row is hidden, the user is told, and HasData is cleared.
                // The table is still returned, so a report is built with HasData false.
                if (!(dt.Rows.Count > 0))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));

                    this.Dispatcher.Invoke(() => MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information));

                    HasData = false;
                }

                if (dt != null)
                {
                    e.Result = dt;
                }
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    AppLib.lib.clsFuncs.WriteErrorLog("pnlReport_Zone", "bw_DoWork", this.ToString(), ex.ToString());
                }));

                // Setting Cancel makes RunWorkerCompleted see Cancelled as true, so no report is
                // built after a failed query.
                e.Cancel = true;
            }


            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            }));
        }

        /// <summary>
        /// Raised on the UI thread after DoWork, so it can touch controls directly; it turns the
        /// returned table and the fields saved at Generate time into the report.
        /// </summary>
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled == false)
                {
                    DevExpress.XtraReports.UI.RightToLeft rtl = DevExpress.XtraReports.UI.RightToLeft.No;

                    DevExpress.XtraReports.UI.RightToLeftLayout rtlLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                    // Right-to-left languages flip both the text direction and the layout of the
                    // report.
                    if (AppLib.lib.clsFuncs.IsRightToLeftLanguage())
                    {
                        rtl = DevExpress.XtraReports.UI.RightToLeft.Yes;

                        rtlLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                    }

                    Function.SetPercentPrgBar(prgBarGenerate, 100, 0);


                    DataTable dt = (DataTable)e.Result;

                    AppLib.model.Report entReport = new AppLib.model.Report();
                    entReport.iOrderBy = iOrderBy;
                    entReport.iDirection = iDirection;
                    entReport.iGroupType = iGroupType;
                    entReport.ShowDevice = bShowDevice;
                    entReport.sLanguageCode = SystemSettings.LanguageCode;
                    entReport.sUserName = SystemSettings.SystemUserName;
                    entReport.HasData = HasData;

                    AppLib.Data.reports.rZoneListing rpt = new AppLib.Data.reports.rZoneListing(entReport);

                    rpt.DataSource = dt;
                    // The report binds to the table named "Table" in the data source.
                    rpt.DataMember = "Table";

                    rpt.RightToLeft = rtl;
                    rpt.RightToLeftLayout = rtlLayout;

                    pnl.LoadUI(rpt, "");
                    rpt.CreateDocument(true);

                    // Settings are saved only after a report was built successfully, not when the
                    // query failed.
                    SaveSettings();
                }
                else
                {
                    // The cancelled branch resets the cursor and buttons and returns before the
                    // progress row is collapsed below.
                    SetCursor(false);
                    return;
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("pnlReport_Zone", "bw_RunWorkerCompleted", this.ToString(), ex.ToString());
            }

            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

            SetCursor(false);
        }


        /// <summary>
        /// Pre-fills a new scheduler entry from the current control state, not the last generated
        /// snapshot, then opens the report options dialog for it.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            try
            {
                #region do add to report scheduler

                // Values are written into the first row, so the returned table must already
                // contain at least one row; otherwise the exception is logged.
                DataTable dt = Function.GetAddReportScheduler();
                dt.Rows[0][AppLib.lib.Script.Setup.tbReportScheduler.ReportName] = AppLib.lib.clsLanguage.str_tbDisplayFormat_ZoneListing;
                dt.Rows[0][AppLib.lib.Script.Setup.tbReportScheduler.ReportOrderBy] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dt.Rows[0][AppLib.lib.Script.Setup.tbReportScheduler.ReportDirection] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0][AppLib.lib.Script.Setup.tbReportScheduler.Zone] = GetZone();
                dt.Rows[0][AppLib.lib.Script.Setup.tbReportScheduler.ShowDevice] = Convert.ToInt32(chkShowDevice.IsChecked);

                wReportOptions dlg = new wReportOptions();
                dlg.LoadAddFromReport(dt);
                dlg.LoadUI("");

                // The wait cursor is cleared before the modal dialog opens, so it does not stay in
                // place while the user edits the entry.
                this.Cursor = Cursors.Arrow;

                Nullable<bool> dlgResult = dlg.ShowDialog();

                if (dlgResult == true)
                {
                    if (dlg.ReloadData)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Schedule is added. Reload Report Scheduler."), MessageBoxImage.Information);
                }

                #endregion
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }


        /// <summary>
        /// An empty string means no zone filter; otherwise the selected zones are turned into a
        /// query string by clsCommon.GetQueryString.
        /// </summary>
        protected string GetZone()
        {
            if (bAllZone)
                return "";
            else
                return AppLib.lib.clsCommon.GetQueryString(dictZone);
        }


        /// <summary>
        /// Passing true marks a report as generating in the shared SystemSettings flag, shows the
        /// wait cursor on the hosting window and disables both action buttons; passing false undoes
        /// all three.
        /// </summary>
        private void SetCursor(bool b)
        {
            Window w = Window.GetWindow(this);

            if (b == true)
            {
                SystemSettings.IsGenerateReport = true;
                w.Cursor = Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                w.Cursor = Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }

    }
}
