/*
 * Collects options for a device listing report (device selection, sort field and direction,
 * grouping), runs the query on a BackgroundWorker and shows the result in a report panel hosted by
 * the main window. LoadUI must run before the panel is used: it initializes the selectors,
 * rebuilds the language-dependent lists when the language code has changed, restores the user's
 * saved choices and docks the report panel. A Generate click copies the current selections into
 * fields on the UI thread and locks the buttons. bw_DoWork then fetches a DataTable, and
 * bw_RunWorkerCompleted builds the rDeviceListing report, binds the data and saves the options
 * back for the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Editors;
using AppLib.lib;
using AppLib.Data.reports;
using AppLib.model;
using AppLib.Data.model;
using AppLib.Data;
using AppLib.IngressLib;



namespace Ingress.reports

{
    /// <summary>
    /// Interaction logic for pnlReport_Device.xaml
    /// </summary>
    public partial class pnlReport_Device : UserControl
    {
        /// <summary>
        /// Compared with SystemSettings.LanguageCode in LoadUI so the order-by list, group-by list
        /// and captions are rebuilt only when the language has changed since the last load.
        /// </summary>
        string PrevLanguage = "";

        /// <summary>
        /// String forms of the sort combo indexes, which bw_DoWork passes to
        /// Report_GetDeviceListing.
        /// </summary>
        string pSelectedOrderIndex = string.Empty;
        string pSelectedDirectionIndex = string.Empty;

        /// <summary>
        /// Set in LoadUI to SystemSettings.SystemUserID and used as the key under which this
        /// report's settings are loaded and saved.
        /// </summary>
        int pnl_StartRecIndex = 0;
        int pnl_SelectedOrderIndex = 0;
        int pnl_SelectedDirectionIndex = 0;
        /// <summary>
        /// Holds the code mapped by GetGroupByValue, not the raw cboGroupBy index.
        /// </summary>
        int pnl_SelectedGroupBy = 0;

        /// <summary>
        /// Reset to true on each Generate click; the worker sets it to false when the query returns
        /// no rows, and it reaches the report as HasData.
        /// </summary>
        bool pnl_ReportHasData = true;

        /// <summary>
        /// A single panel instance is docked into the main window by each LoadUI call, and each
        /// generated report is loaded into it.
        /// </summary>
        pnlReport pnl = new pnlReport();

        /// <summary>
        /// One worker serves the control's whole lifetime, so btnGenerate_Click detaches its
        /// handlers before attaching them again to keep them from stacking up.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();


        public pnlReport_Device()
        {
            // Any exception from InitializeComponent is swallowed, leaving the control without its
            // XAML content.
            try
            {
                InitializeComponent();
            }
            catch
            { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadUI()
        {
            try
            {
                DeviceSel.init();
                SortOrderSel.init();

                //set ProgressBar
                fRowPrgBar.Height = new GridLength(0

                    , GridUnitType.Pixel);

                // The report settings are read and written under this user ID.
                pnl_StartRecIndex = SystemSettings.SystemUserID;

                if (PrevLanguage != SystemSettings.LanguageCode)
                {
                    LoadDDLOrderBy();
                    LoadDropdownlistGroupBy();
                    PopulateMultilangual();
                    PrevLanguage = SystemSettings.LanguageCode;
                }

                // Runs after the lists are rebuilt so the restored SelectedIndex values point into
                // populated combo boxes.
                LoadPreviouslyEntered();
                MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Device Listing Report");
                ((DevExpress.Xpf.Docking.ContentItem)MainWindow.layoutPanel_Inner).Content = pnl;




            }
            catch
            { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadDropdownlistGroupBy()
        {
            try
            {
                // The position of each item matters: GetGroupByValue translates the index, and
                // SaveSetting stores the raw index.
                cboGroupBy.Items.Clear();

                cboGroupBy.Items.Add("");
                cboGroupBy.Items.Add(clsFuncs.PopulateMultilangual("Gate"));
                cboGroupBy.Items.Add(clsFuncs.PopulateMultilangual("Device State"));
                // Area and Safe are added only when the software type is not Recorder, so indexes
                // 3 and 4 exist only in that case.
                if (SystemSettings.SoftwareType != AppLib.TypeOfSoftware.Recorder)
                {
                    cboGroupBy.Items.Add(clsFuncs.PopulateMultilangual("Area"));
                    cboGroupBy.Items.Add(clsFuncs.PopulateMultilangual("Safe"));
                }

                cboGroupBy.SelectedItem = "";
                cboGroupBy.Text = "";
            }
            catch
            { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual()
        {
            string sAll = clsFuncs.PopulateMultilangual("All Devices");
            // The device selector's text is replaced with the translated "All Devices" only while
            // the all-devices flag is set; a specific selection keeps its own text.
            if (DeviceSel.bAllDevice)
            {
                DeviceSel.DisplayText(sAll);
            }

            gbGroupBy.Header = clsFuncs.PopulateMultilangual("Group By Devices");


            btnGenerate.Content = clsFuncs.PopulateMultilangual("Generate Report");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Add To Scheduler");

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadDDLOrderBy()
        {
            try
            {
                // Keys are field names and values are display text, and some of the display
                // strings are not translated. SortOrderSel receives the whole map, while the
                // report and the saved settings work with the selected position rather than the
                // key.
                Dictionary<string, string> options = new Dictionary<string, string>();
                options.Add("DeviceID", clsFuncs.PopulateMultilangual("Device Name"));
                options.Add("LocationName", clsFuncs.PopulateMultilangual("Gate Name"));
                options.Add("Area", "Area");
                options.Add("DeviceState", "Device State");
                options.Add("DeviceItemNo", clsFuncs.PopulateMultilangual("Device Master ID"));
                options.Add("SortField6", clsFuncs.PopulateMultilangual("Sort Field 6"));
                options.Add("SortField7", "Sort Field 7");
                options.Add("SortField8", "Sort Field 8");

                SortOrderSel.PopulateComboBox(options);

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Assembly.GetExecutingAssembly().GetName().Name.ToString(), MethodBase.GetCurrentMethod().ReflectedType.Name, MethodInfo.GetCurrentMethod().Name.ToString(), ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadPreviouslyEntered()
        {
            // A DeviceListingReport is built from the user key and its values are copied into the
            // selectors. DisplayDevice then refreshes the device selector's display from the flag
            // and serial list set just above.
            DeviceListingReport pReport = new DeviceListingReport(pnl_StartRecIndex);

            DeviceSel.bAllDevice = pReport.bAllDevice;
            DeviceSel.sDeviceSerialNo = pReport.DeviceSerialNo;
            SortOrderSel.cboOrderBy.SelectedIndex = pReport.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = pReport.CboDirection;
            cboGroupBy.SelectedIndex = pReport.CboGroupBy;

            DeviceSel.DisplayDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SaveSetting()
        {
            // Builds a pipe-delimited string of device part, order index, direction index and
            // group-by index. For example, devices "A,B" with order 1, direction 0 and group-by
            // index 2 give "A,B|1|0|2". When all devices are selected, the literal "empty" is
            // stored instead of a list.
            string sDevice = string.Empty;

            if (DeviceSel.bAllDevice)
            {
                sDevice = "empty";
            }
            else
            {
                // get the selected item(delemeted by ",")
                sDevice = Regex.Escape(DeviceSel.GetSelectedDevice());

                // to remove regex escape character (1)
                sDevice = sDevice.Replace("\\", "");
            }


            string SelectedIndex = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string SelectedDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();
            // This is the raw combo index, so a restored value maps back to the same list
            // position, not to the GetGroupByValue code.
            string SelectedGroupBy = cboGroupBy.SelectedIndex.ToString();

            string SelectedItem = sDevice + "|"
                                 + SelectedIndex + "|"
                                 + SelectedDirection + "|"
                                 + SelectedGroupBy;

            // Updates the existing "Report_Device" row for this user, or inserts one if none
            // exists yet.
            if (Function.CheckReportExisted(pnl_StartRecIndex, "Report_Device"))
            {
                Function.SaveReportSettingsSelectedField(pnl_StartRecIndex, SelectedItem, "Report_Device");
            }
            else
            {
                Function.InsertReportSettingSelectedField(pnl_StartRecIndex, SelectedItem, "Report_Device");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing null removes any running animation on Value; without this an active
                // animation would override the assignment of 0 on the next line.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                // set ProgressBar
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                // set the progressbar value
               Function. SetPercentPrgBar(prgBarGenerate, 10, 1);
                Function.SetPercentPrgBar(prgBarGenerate, 20, 1);

                // All selections are read here on the UI thread, because bw_DoWork and
                // bw_RunWorkerCompleted read these fields instead of the combo boxes.
                pSelectedOrderIndex = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                pSelectedDirectionIndex = SortOrderSel.cboDirection.SelectedIndex.ToString();

                pnl_SelectedGroupBy = GetGroupByValue();

                pnl_SelectedOrderIndex = SortOrderSel.cboOrderBy.SelectedIndex;
                pnl_SelectedDirectionIndex = SortOrderSel.cboDirection.SelectedIndex;

                // default value is there is data
                pnl_ReportHasData = true;

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);
                // The lock comes before the worker starts. If the worker is already busy, no new
                // run begins and the controls stay locked until the running job's completion
                // handler unlocks them.
                SetLockGenerateReport(true);

                bw.DoWork -= bw_DoWork;
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                if (!bw.IsBusy)
                    bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Any failure while preparing the run shows an error box, logs the exception and
                // unlocks the controls, because no worker run will unlock them.
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(Assembly.GetExecutingAssembly().GetName().Name.ToString(), MethodBase.GetCurrentMethod().ReflectedType.Name, MethodInfo.GetCurrentMethod().Name.ToString(), ex.ToString());
                SetLockGenerateReport(false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread is forced to en-US culture, so culture-dependent conversions
            // during the query follow en-US rules whatever the UI language is.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
           

            try
            {
                // Controls can be touched only on the UI thread, so each progress update is sent
                // through the dispatcher.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // set the progressbar value
                    Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                }));


                DataTable _dt = Function. Report_GetDeviceListing(pnl_SelectedGroupBy,
                                                              DeviceSel.GetSelectedDevice(),
                                                              pSelectedOrderIndex,
                                                              pSelectedDirectionIndex);

                // With no rows, the progress row is hidden and a message is shown, but the empty
                // table is still returned as the result. The completion handler therefore still
                // builds a report, with HasData set to false.
                if (!(_dt.Rows.Count > 0))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    }));

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }));

                    pnl_ReportHasData = false;
                }

                if (_dt != null)
                    e.Result = _dt;
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    clsFuncs.WriteErrorLog(Assembly.GetExecutingAssembly().GetName().Name.ToString(), MethodBase.GetCurrentMethod().ReflectedType.Name, MethodInfo.GetCurrentMethod().Name.ToString(), ex.ToString());
                }));

                // BackgroundWorker reports this flag as Cancelled in the completion handler, which
                // then only unlocks the controls and builds no report.
                e.Cancel = true;
            }

            // Runs after both the success path and the catch path.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                // set the progressbar value
                Function.SetPercentPrgBar(prgBarGenerate, 90, 1);
            }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // On a cancelled run, the handler unlocks the controls and returns before the
                // progress row is hidden at the end of the method.
                if (e.Cancelled)
                {
                    SetLockGenerateReport(false);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft _RightToLeft = RightToLeft.No;
                DevExpress.XtraReports.UI.RightToLeftLayout _RightToLeftLayout = RightToLeftLayout.No;
                // Both report direction settings switch to Yes together when the current language
                // is right-to-left.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    _RightToLeft = RightToLeft.Yes;
                    _RightToLeftLayout = RightToLeftLayout.Yes;
                }

                Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                DataTable dt = (DataTable)e.Result;

                // The report receives the group code, order and direction indexes, language, user
                // name and data flag captured at click time.
                rDeviceListing report = new rDeviceListing(new AppLib.model.Report()
                {
                    iGroupType = pnl_SelectedGroupBy,
                    iOrderBy = pnl_SelectedOrderIndex,
                    iDirection = pnl_SelectedDirectionIndex,
                    sLanguageCode = SystemSettings.LanguageCode,
                    sUserName = SystemSettings.SystemUserName,
                    HasData = pnl_ReportHasData
                });

                report.DataSource = dt;
                report.DataMember = "DeviceInformation";
                report.RightToLeft = _RightToLeft;
                report.RightToLeftLayout = _RightToLeftLayout;
                // The report is loaded into the docked panel before CreateDocument is called.
                // Passing true lets the pages be built in the background.
                pnl.LoadUI(report, "");

                report.CreateDocument(true);
                // Settings are saved only after the report has been created without an exception,
                // so a failed run leaves the previously saved choices in place.
                SaveSetting();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog(Assembly.GetExecutingAssembly().GetName().Name.ToString(), MethodBase.GetCurrentMethod().ReflectedType.Name, MethodInfo.GetCurrentMethod().Name.ToString(), ex.ToString());
            }

            // Reached after both success and a caught exception, so the progress row is hidden and
            // the controls are unlocked in both cases.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetLockGenerateReport(false);
        }

        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            // Unlike SaveSetting, this always sends the selector's device string (never "empty")
            // and passes no group-by value.
            string DeviceAll = string.Empty;

            this.Cursor = System.Windows.Input.Cursors.Wait;

            try
            {
                // get the selected item(delemeted by ",")
                DeviceAll = Regex.Escape(DeviceSel.GetSelectedDevice());

                // to remove regex escape character (1)
                DeviceAll = DeviceAll.Replace("\\", "");

                // The first row of the returned table is filled with this report's type and
                // options and then handed to the options dialog.
                DataTable dtT = Function.GetAddReportScheduler();
                dtT.Rows[0]["ReportType"] = "DeviceListing";
                dtT.Rows[0]["ReportGroup"] = DeviceAll;
                dtT.Rows[0]["OrderBy"] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                dtT.Rows[0]["Direction"] = SortOrderSel.cboDirection.SelectedIndex.ToString();

                wReportOptions wReportOptions = new wReportOptions();
                wReportOptions.LoadAddFromReport(dtT);
                wReportOptions.LoadUI("");
                // The wait cursor is restored before the modal dialog opens, so the cursor does
                // not stay busy while the user works in it.
                this.Cursor = System.Windows.Input.Cursors.Arrow;

                if (wReportOptions.ShowDialog() == true)
                {
                    // The confirmation appears only when the dialog returns true and reports that
                    // data should be reloaded.
                    if (wReportOptions.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Added To Scheduler."), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int GetGroupByValue()
        {
            // Converts a cboGroupBy position to a group code in reverse order. For example, index
            // 1 (Gate) returns 4 and index 4 (Safe) returns 1. Index 0, or any index outside 0–4
            // such as -1 when nothing is selected, returns 0.
            if (cboGroupBy.SelectedIndex == 0) //blank
            {
                return 0;
            }
            else if (cboGroupBy.SelectedIndex == 1) //gate
            {
                return 4;
            }
            else if (cboGroupBy.SelectedIndex == 2) //device
            {
                return 3;
            }
            else if (cboGroupBy.SelectedIndex == 3) //area
            {
                return 2;
            }
            else if (cboGroupBy.SelectedIndex == 4) //safe
            {
                return 1;
            }

            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetLockGenerateReport(bool bLock)
        {
            // Sets the global IsGenerateReport flag, the window cursor and both buttons' enabled
            // state together, so a locked control cannot start a second generation or open the
            // scheduler.
            Window pWindow = Window.GetWindow(this);
            if (bLock)
            {
                SystemSettings.IsGenerateReport = true;
                pWindow.Cursor = System.Windows.Input.Cursors.Wait;
                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                SystemSettings.IsGenerateReport = false;
                pWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
