/*
 * Drives one wizard page that finds devices on the local network and passes the ticked ones to
 * add-device dialogs. A search starts up to two BackgroundWorkers. One probes each host number in
 * a typed address range, one at a time. The other asks a pull SDK to list devices. Each worker
 * reports one ScanDeviceInfo per accepted device, and the UI thread appends it to lstScanResult
 * and rebinds the grid. While the workers run, the UI thread polls them and pumps the dispatcher.
 * Afterwards the grid checkboxes feed ErrorFreeMultipleResult for validation and then
 * AddSelectedDevice, which opens one dialog per ticked row. Several cached localized strings are
 * compared as status and source markers throughout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.Wizard
{
    /// <summary>
    /// Interaction logic for wpnlDevice.xaml
    /// </summary>
    public partial class pnlWDevice : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Scan results from both workers; the grid is bound to this same list object, so clearing
        /// it in ReloadScanDeviceGridResult also empties the grid's earlier source.
        /// </summary>
        private List<ScanDeviceInfo> lstScanResult = new List<ScanDeviceInfo>();
        /// <summary>
        /// Set only through SetControlEditable: true while a search is running.
        /// </summary>
        public bool bIsScanning;
        
        /// <summary>
        /// Becomes true once a search actually starts at least one worker and is never set back to
        /// false, so ScanOnce reports whether any scan has run.
        /// </summary>
        private bool bOnce = false;
        /// <summary>
        /// Set by AddSelectedDevice after a ticked row has gone through the dialog loop; AddDevice
        /// checks it to avoid adding twice.
        /// </summary>
        private bool bHasAddDevice = false;
        /// <summary>
        /// Holds the grid's visible row count at the end of the last search, not the number of
        /// ticked rows.
        /// </summary>
        private int iTotalDeviceSelected = 0;
        private string sErrorText = "";
        private string sManual;
        private string sOther;
        /// <summary>
        /// Status text that GetAddDeviceStatus returns for a serial number that has no registered
        /// device ID.
        /// </summary>
        private string sIngressStatus;
        /// <summary>
        /// Status text that marks an already registered device; rows with this status cannot be
        /// ticked and are counted as settled in the selection checks.
        /// </summary>
        private string sStdntd;
        private string sIStatus = string.Empty;
        private string sStatus = string.Empty;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public pnlWDevice()
        {
            // Any failure during setup is swallowed, so the page may show up partly initialized
            // without any error.
            try
            {
                // Must run first, because every later step reads or writes the named controls
                // created here.
                InitializeComponent();

                // populate multilangual
                PopulatedMultilangual();

                // load global theme
                Helpers.AppHelper.ApplyTheme(this);

                // show default for IP range
                LoadDefault();

                // show IP address
                ShowIPRange(true);
            }
            catch { }
        }
        
        /// <summary>
        /// Populated multilangual
        /// </summary>
        public void PopulatedMultilangual()
        {
            // These cached strings are not only labels; later code compares cell values against
            // them, so a row's Type or status must hold exactly these texts for the branches to
            // match.
            sManual = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.Stand");
            sOther = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.Pull");
            sIngressStatus = AppLib.lib.clsFuncs.PopulateMultilangual("Device.Status");
            sErrorText = AppLib.lib.clsFuncs.PopulateMultilangual("szDeviceStatus");
            sStdntd = AppLib.lib.clsFuncs.PopulateMultilangual("DynamicIP");
            sIStatus = AppLib.lib.clsFuncs.PopulateMultilangual("szIngressStatus");
            sStatus = AppLib.lib.clsFuncs.PopulateMultilangual("szStatus");
            lblDevice.Content = AppLib.lib.clsFuncs.PopulateMultilangual("GenerateByScanningTheLAN");
            lblIPAddress.Content = AppLib.lib.clsFuncs.PopulateMultilangual("IPAddress");
            chkIngress.Content = AppLib.lib.clsFuncs.PopulateMultilangual("szIngress");            
            chkStand.Content = AppLib.lib.clsFuncs.PopulateMultilangual("wrnStand");
            rbSelectAll.Content = AppLib.lib.clsFuncs.PopulateMultilangual("wrnSelectAll");
            rbNone.Content = AppLib.lib.clsFuncs.PopulateMultilangual("None");
            btnSearch.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Search");
            // Column 0 holds the selection checkbox and gets no header; the index-based
            // assignments assume the grid defines at least ten columns in this order.
            grdDevice.Columns[0].Header = "";
            grdDevice.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("DeviceName");
            grdDevice.Columns[2].Header = AppLib.lib.clsFuncs.PopulateMultilangual("IPAddress");
            grdDevice.Columns[3].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Port");
            grdDevice.Columns[4].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Subnet");
            grdDevice.Columns[5].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Gateway");
            // The status column header reuses sErrorText, which GetAddDeviceStatus and
            // ErrorFreeMultipleResult also use as an error prefix.
            grdDevice.Columns[6].Header = sErrorText;
            grdDevice.Columns[7].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Model");
            grdDevice.Columns[8].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Source");
            grdDevice.Columns[9].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Status");
        }

        /// <summary>
        /// LoadDefault
        /// </summary>
        protected void LoadDefault()
        {
            // Fills the range boxes with default start and end addresses; only the first three
            // dot-separated parts of the start box and the last part of the end box are used when
            // scanning.
            this.txtIPFrom.Text = "192.168.0.1";
            this.txtIPTo.Text = "192.168.0.254";
        }

        /// <summary>
        /// grdDevice_MouseDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grdDevice_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // what cell the end-user click on at 
            try
            {
                // A negative handle means no data row has focus, such as a click on a header or on
                // empty space, so nothing is toggled.
                if (grdDevice.View.FocusedRowHandle >= 0)
                {
                    this.grdDevice.BeginDataUpdate();
                    object objValue = grdDevice.GetFocusedRowCellValue("chkSelect");
                    // Falls back to the displayed text when the bound value is null; ToBoolean
                    // then turns either one into the current tick state.
                    if (objValue == null) objValue = grdDevice.GetFocusedRowCellDisplayText("chkSelect");
                    bool flag = AppLib.lib.clsCommon.ToBoolean(objValue);
                    // Only rows with a string status other than sStdntd may be toggled, which
                    // keeps registered devices unticked.
                    if (grdDevice.GetFocusedRowCellValue("status") as string != null && (grdDevice.GetFocusedRowCellValue("status") as string) != sStdntd)
                    {
                        grdDevice.SetFocusedRowCellValue("chkSelect", !flag);
                        // Updates the Select All and None radio buttons to match the new tick
                        // count.
                        CheckCountGridRowSelection();
                    }
                }
            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
            // Runs whether or not the body threw, because the catch above swallows the exception.
            this.grdDevice.EndDataUpdate();
        }

        /// <summary>
        /// CheckCountGridRowSelection
        /// </summary>
        protected void CheckCountGridRowSelection()
        {
            try
            {
                int iSelected = 0;
                int iTotal = 0;
                // Walks visible rows by index and maps each one to a row handle, so rows hidden by
                // filtering are ignored.
                for (var iGrd = 0; iGrd <= grdDevice.VisibleRowCount - 1; iGrd++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(iGrd);
                    if (grdDevice.IsGroupRowHandle(rowHandle) == false)
                    {
                        // A row counts as settled when it is ticked or when it is registered
                        // (status sStdntd). Example: three rows, one registered and two ticked,
                        // gives iSelected 3 and iTotal 3, so Select All is shown as checked.
                        if (Convert.ToBoolean(grdDevice.GetCellValue(rowHandle, "chkSelect")))
                            iSelected++;

                        if (grdDevice.GetCellValue(rowHandle, "status").ToString() == sStdntd)
                            iSelected++;

                        iTotal++;
                    }
                }

                // Both radio buttons are set every time, so a partial selection clears both of
                // them.
                if (iSelected == 0)
                {
                    this.rbNone.IsChecked = true;
                    this.rbSelectAll.IsChecked = false;
                }
                else if (iSelected == iTotal)
                {
                    this.rbSelectAll.IsChecked = true;
                    this.rbNone.IsChecked = false;
                }
                else
                {
                    this.rbNone.IsChecked = false;
                    this.rbSelectAll.IsChecked = false;
                }
            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
        }

        /// <summary>
        /// rbSelectAll_Checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rbSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            // Ticks every row that can be ticked, then also selects all grid rows and moves focus
            // to the grid.
            try
            {
                SelectDeselectAllGridDevice(true);

                grdDevice.SelectAll();
                grdDevice.Focus();
            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
        }

        /// <summary>
        /// rbNone_Checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rbNone_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors rbSelectAll_Checked: unticks every row that can be ticked and clears the
                // grid's row selection.
                SelectDeselectAllGridDevice(false);

                grdDevice.UnselectAll();
                grdDevice.Focus();
            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
        }

        /// <summary>
        /// SelectAllGridDevice
        /// </summary>
        /// <param name="status"></param>
        protected void SelectDeselectAllGridDevice(bool status)
        {
            try
            {
                // The batch update is closed in finally, so the grid is released even when a cell
                // read throws.
                this.grdDevice.BeginDataUpdate();
                for (int i = 0; i <= grdDevice.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(i);
                    if (grdDevice.IsGroupRowHandle(rowHandle) == false)
                    {
                        // Registered rows are skipped, so Select All never ticks a device that
                        // already exists.
                        if (grdDevice.GetCellValue(rowHandle, "status").ToString() != sStdntd)
                            grdDevice.SetCellValue(rowHandle, "chkSelect", status);
                    }
                }

            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
            finally
            {
                this.grdDevice.EndDataUpdate();
            }
        }

        /// <summary>
        /// chkStand_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkStand_Click(object sender, RoutedEventArgs e)
        {
            // The range boxes matter only for the address-range scan, so they are hidden when that
            // option is cleared.
            ShowIPRange((bool)chkStand.IsChecked);
        }

        /// <summary>
        /// ShowIPRange
        /// </summary>
        /// <param name="show"></param>
        protected void ShowIPRange(bool show)
        {
            // The labels and both text boxes always change visibility together; Collapsed also
            // gives up their layout space.
            if (show == true)
            {
                lblIPAddress.Visibility = Visibility.Visible; lblTo.Visibility = Visibility.Visible;
                txtIPFrom.Visibility = Visibility.Visible; txtIPTo.Visibility = Visibility.Visible;
            }
            else
            {
                lblIPAddress.Visibility = Visibility.Collapsed; lblTo.Visibility = Visibility.Collapsed;
                txtIPFrom.Visibility = Visibility.Collapsed; txtIPTo.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// btnSearch_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The search is refused when MainWindow reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // At least one scan source must be chosen; otherwise a warning is shown and no
                // state is touched.
                if (chkIngress.IsChecked == false && chkStand.IsChecked == false)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Search.Search.Option"),
                        AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                this.Cursor = System.Windows.Input.Cursors.Wait;
                // Marks the page as scanning and locks the inputs and grid until the search
                // finishes below.
                SetControlEditable(true);

                // BackgroundWorker
                int iProgressBar = 0;
                // Old results are dropped and the grid is unbound before the new workers start
                // adding to the list.
                this.lstScanResult.Clear();
                this.prgScanDevice.Visibility = Visibility.Visible;
                this.prgScanDevice.Minimum = 0;
                this.prgScanDevice.Maximum = 100;
                this.prgScanDevice.DisplayFormatString = " ";
                this.prgScanDevice.Value = 0;
                this.grdDevice.ItemsSource = null;
                // The 0 to 100 range set just above is replaced further down by the number of
                // workers started.
                this.grdDevice.RefreshData();

                // let progress bar show by forcing a refresh
                waitForRendered();

                // Workers still running; the polling loop below removes each one once it stops
                // being busy.
                List<BackgroundWorker> bgWork = new List<BackgroundWorker>();

                #region Standard Device Scan

                if (chkStand.IsChecked == true)
                {
                    iProgressBar++;

                    // Example: a start box ending in .5 and an end box ending in .9 give host
                    // numbers 5 to 9 with the start box's first three parts, so five addresses are
                    // probed.
                    string fromIPAdd = this.txtIPFrom.Text.Trim();
                    string[] splitFromIPAdd = fromIPAdd.Split('.');

                    int iFromIPAdd = AppLib.lib.clsCommon.ToInt(splitFromIPAdd[3]);
                    int iToIPAdd = AppLib.lib.clsCommon.ToInt(this.txtIPTo.Text.Trim());

                    //start a BackgroundWorker to do the job, so user can view the progress
                    BackgroundWorker bgwok1 = new BackgroundWorker();
                    bgwok1.WorkerReportsProgress = true;
                    bgwok1.DoWork += new DoWorkEventHandler(bgwok1_DoWork);
                    bgwok1.ProgressChanged += new ProgressChangedEventHandler(bgwok1_ProgressChanged);

                    // Passes the three prefix parts, the start host number and only the last part
                    // of the end box; the end box's first three parts are ignored.
                    string[] objParam = new string[5] 
                    {
                        splitFromIPAdd[0], splitFromIPAdd[1], splitFromIPAdd[2], splitFromIPAdd[3],
                        this.txtIPTo.Text.Trim().Split('.').Last()
                    };
                    // RunWorkerAsync is called on the UI thread, so the worker's ProgressChanged
                    // handler also runs there when the dispatcher is pumped.
                    bgwok1.RunWorkerAsync(objParam);
                    bgWork.Add(bgwok1);
                }

                #endregion

                #region Ingress Device Scan

                // The pull SDK search takes no argument; it finds devices by itself.
                if (chkIngress.IsChecked == true)
                {
                    iProgressBar++;
                    BackgroundWorker bgwok2 = new BackgroundWorker();
                    bgwok2.WorkerReportsProgress = true;
                    bgwok2.DoWork += new DoWorkEventHandler(bgwok2_DoWork);
                    bgwok2.ProgressChanged += new ProgressChangedEventHandler(bgwok2_ProgressChanged);
                    bgwok2.RunWorkerAsync();

                    bgWork.Add(bgwok2);
                }

                #endregion

                // set progress bar maximum value & start progress bar
                this.prgScanDevice.Minimum = 0;
                // The bar now counts finished workers: with both options ticked, Maximum is 2 and
                // each finished worker adds 1.
                this.prgScanDevice.Maximum = iProgressBar;
                this.prgScanDevice.Value = 0;

                // waiting for completed
                if (bgWork.Count > 0)
                {
                    // Records that a scan ran.
                    this.bOnce = true;
                    // Runs on the UI thread. Each pass removes at most one finished worker and
                    // then breaks out of the foreach, because removing from a list while
                    // enumerating it would throw.
                    while (true)
                    {
                        foreach (BackgroundWorker bgw in bgWork)
                        {
                            // This poll checks only whether the worker is busy; any result rows
                            // reach the grid separately, through ProgressChanged.
                            if (bgw.IsBusy == false)
                            {
                                bgWork.Remove(bgw);
                                this.prgScanDevice.Value++;

                                break;
                            }
                            else
                            {
                                // A busy worker makes the UI thread sleep for half a second and
                                // then pump the dispatcher, which delivers queued ProgressChanged
                                // rows to the grid.
                                System.Threading.Thread.Sleep(500);
                            }
                            this.Cursor = System.Windows.Input.Cursors.Wait;

                            // let progress bar show by forcing a refresh
                            waitForRendered();
                        }

                        // Once every worker has been removed, the bar is filled and polling stops.
                        if (bgWork.Count == 0)
                        {
                            this.prgScanDevice.Value = this.prgScanDevice.Maximum;
                            break;
                        }
                    }

                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    // let progress bar show by forcing a refresh
                    waitForRendered();

                    // The completion message is shown even when no devices were found; the
                    // follow-up message depends on the grid contents.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Scan.Complete"),
                        AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                    // 1 means at least one row is ticked, which happens only for unregistered
                    // devices, so the user is offered to add them right away.
                    if (IsNewDeviceSearched() == 1)
                    {
                        // MsgBox question for add new controller
                        if (MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("AddDevice.Search"),
                            AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                        {
                            // Passes true so the grid is rebuilt afterwards with fresh
                            // registration statuses.
                            AddSelectedDevice(true);
                        }
                    }
                    else
                    {
                        // Shows the empty-result message only when nothing was found at all; a
                        // grid in which every device is already registered shows no further
                        // message.
                        if (grdDevice.VisibleRowCount == 0)
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("DeviceSrc.Empty"),
                                AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
            }
            catch {}
            // Always reached because the catch above swallows everything, so the controls are
            // unlocked after a failed search too.
            SetControlEditable(false);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// waitForRendered
        /// </summary>
        private void waitForRendered()
        {
            // Pushes a nested dispatcher frame and queues, at Background priority, a callback that
            // ends it. Background is below render and input priority, so pending layout, rendering
            // and queued worker reports run before PushFrame returns.
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new SendOrPostCallback(delegate (object arg)
                {
                    DispatcherFrame f = arg as DispatcherFrame;
                    f.Continue = false;
                }), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// SetControlEditable
        /// </summary>
        /// <param name="search"></param>
        protected void SetControlEditable(bool search)
        {
            // Passing true means a search is in progress: the flag is set and the inputs are
            // disabled.
            this.bIsScanning = search;
            EnabledDevice_AddDevice(!search);
            if (!search)
            {
                // On leaving scan mode, stores the number of rows found for TotalDeviceSelected.
                this.iTotalDeviceSelected = grdDevice.VisibleRowCount;
            }
        }

        /// <summary>
        /// bgwok1_DoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgwok1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread. It must not touch controls, so each result is handed over
            // through ReportProgress.
            BackgroundWorker bgw = sender as BackgroundWorker;
            if (bgw == null) return;

            try
            {
                // Indexes 0 to 2 hold the address prefix, 3 the first host number and 4 the last
                // host number, as built in btnSearch_Click.
                string[] param = e.Argument as string[];

                List<Ingress.Device.TaskInfo> taskList = new List<Ingress.Device.TaskInfo>();

                int iFromIPAdd = AppLib.lib.clsCommon.ToInt(param[3]);
                int iToIPAdd = AppLib.lib.clsCommon.ToInt(param[4]);

                // A start number above the end number produces no tasks, and the loop below exits
                // at once.
                for (int i = iFromIPAdd; i <= iToIPAdd; i++)
                {
                    string zIPAdd = param[0] + "." + param[1] + "." + param[2] + "." + i.ToString();
                    // One device object per address, all on port 4370; every connect attempt is
                    // started as its own task without waiting for earlier ones.
                    Zkemkeeper_GetDeviceInfo sdk = new Zkemkeeper_GetDeviceInfo(zIPAdd, 4370);

                    Task taskInfo = Task.Factory.StartNew(() => sdk.Connect());
                    taskList.Add(new Ingress.Device.TaskInfo() { TSK = taskInfo, SDK = sdk });
                }

                // Spins without sleeping until every task is handled. Each pass handles the first
                // completed task it finds and then breaks out, because the list is changed.
                while (true)
                {
                    if (taskList.Count > 0)
                    {
                        foreach (var task in taskList)
                        {
                            if (task.TSK.IsCompleted == true)
                            {
                                Zkemkeeper_GetDeviceInfo sdk = task.SDK;
                                // Unreachable addresses and devices whose manufacturer fails
                                // IsManufacturerDevice are dropped without a report.
                                if (sdk.connected)
                                {
                                    if (AppLib.lib.clsFuncs.IsManufacturerDevice(sdk.Manufacturer))
                                    {
                                        // Looks up the serial number in the stored device list.
                                        // This runs on the worker thread and only reads cached
                                        // strings.
                                        string sDeviceType = GetAddDeviceStatus(sdk.SerialNo);
                                        bool bCheckStatus = false;
                                        string sDeviceStatsuMessage = string.Empty;

                                        // Registered devices are listed unticked with the sStatus
                                        // message; all others are ticked and get the sIStatus
                                        // message.
                                        if (sDeviceType == sStdntd)
                                        {
                                            bCheckStatus = false;
                                            sDeviceStatsuMessage = sStatus;
                                        }
                                        else
                                        {
                                            bCheckStatus = true;
                                            sDeviceStatsuMessage = sIStatus;
                                        }

                                        ScanDeviceInfo deviceInfo = new ScanDeviceInfo();
                                        deviceInfo.chkSelect = bCheckStatus;
                                        // The address also serves as the display name, because the
                                        // probe gives no separate name.
                                        deviceInfo.DeviceName = sdk.IPAddress;
                                        deviceInfo.IpAddress = sdk.IPAddress;
                                        deviceInfo.Port = sdk.Port;
                                        deviceInfo.Subnet = sdk.Subnet;
                                        deviceInfo.Gateway = sdk.Gateway;
                                        deviceInfo.SN = sdk.SerialNo;
                                        deviceInfo.Model = sdk.Model;
                                        deviceInfo.Type = sManual;
                                        deviceInfo.status = sDeviceType;
                                        deviceInfo.MAC = "";
                                        deviceInfo.Dstatus = sDeviceStatsuMessage;

                                        // The percentage argument of 1 is not read by the handler;
                                        // only the UserState row matters.
                                        bgw.ReportProgress(1, deviceInfo);
                                    }
                                }
                                // Removed whether or not the device was accepted, so every
                                // finished task is handled exactly once.
                                taskList.Remove(task);
                                break;
                            }
                        }

                        // Exits after the last task is handled.
                        if (taskList.Count == 0)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                taskList.Clear();
            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
        }

        /// <summary>
        /// bgwok1_ProgressChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgwok1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // this result display directly from UI thread, order is not accurate
            try
            {
                // Runs on the UI thread. Rows arrive in the order the connections finish, not in
                // address order.
                if (e.UserState != null)
                {
                    if (e.UserState is ScanDeviceInfo)
                    {
                        ScanDeviceInfo deviceInfo = e.UserState as ScanDeviceInfo;
                        if (deviceInfo != null)
                        {
                            // Appends to the shared result list and rebinds the grid. Setting
                            // ItemsSource to null first makes the grid pick up the new item,
                            // because the list does not raise change notifications.
                            lock (this.lstScanResult)
                            {
                                this.lstScanResult.Add(deviceInfo);
                                grdDevice.BeginDataUpdate();
                                grdDevice.ItemsSource = null;
                                grdDevice.ItemsSource = this.lstScanResult;
                                grdDevice.RefreshData();
                                grdDevice.EndDataUpdate();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// bgwok2_DoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgwok2_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread and, like bgwok1_DoWork, hands each accepted device to the UI
            // thread through ReportProgress.
            BackgroundWorker bgw = sender as BackgroundWorker;
            if (bgw == null) return;
            
            try
            {
                AppLib.core.PullSDK pull = new AppLib.core.PullSDK();
                // The returned table must contain the SerialNO, IPAddress, DeviceName, Subnet,
                // Gateway, Model and MACAddress columns read below.
                System.Data.DataTable dtIngress = pull.SearchDevice();

                for (int i = 0; i <= dtIngress.Rows.Count - 1; i++)
                {
                    // Found devices that are already registered skip the connection check and are
                    // listed unticked.
                    string sDeviceType = GetAddDeviceStatus(dtIngress.Rows[i]["SerialNO"].ToString());
                    string sDeviceStatsuMessage = string.Empty;
                    bool bCheckStatus = true;

                    if (sDeviceType == sStdntd)
                    {
                        bCheckStatus = false;
                        sDeviceStatsuMessage = sStatus;
                    }
                    else
                    {
                        sDeviceStatsuMessage = sIStatus;

                        // skip devices that cannot be reached or are of another manufacturer
                        AppLib.core.PullSDK prog = new AppLib.core.PullSDK();
                        // Each unregistered device is connected once, on port 4370 with the
                        // configured timeout; a failed connection drops the row.
                        if (prog.Connect_Net(dtIngress.Rows[i]["IPAddress"].ToString(), 4370, AppLib.IngressLib.SystemSettings.DeviceConnectionTimeout) == true)
                        {
                            // The manufacturer value read from the device decides whether it is
                            // kept, just as the address-range scan checks sdk.Manufacturer.
                            string sManufacturer = prog.GetDeviceParam("~Oem");
                            if (AppLib.lib.clsFuncs.IsManufacturerDevice(sManufacturer) == false)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                    ScanDeviceInfo deviceInfo = new ScanDeviceInfo();
                    deviceInfo.chkSelect = bCheckStatus;
                    deviceInfo.DeviceName = dtIngress.Rows[i]["DeviceName"].ToString();
                    deviceInfo.IpAddress = dtIngress.Rows[i]["IPAddress"].ToString();
                    // The port is always shown as 4370, whatever the search table holds.
                    deviceInfo.Port = "4370";
                    deviceInfo.Subnet = dtIngress.Rows[i]["Subnet"].ToString();
                    deviceInfo.Gateway = dtIngress.Rows[i]["Gateway"].ToString();
                    deviceInfo.SN = dtIngress.Rows[i]["SerialNO"].ToString();
                    deviceInfo.Model = dtIngress.Rows[i]["Model"].ToString();
                    // sOther marks the row's source, and AddSelectedDevice uses it to choose the
                    // dialog for this kind of device.
                    deviceInfo.Type = sOther;
                    deviceInfo.status = sDeviceType;
                    deviceInfo.MAC = dtIngress.Rows[i]["MACAddress"].ToString();
                    deviceInfo.Dstatus = sDeviceStatsuMessage;

                    // Handed over to bgwok2_ProgressChanged on the UI thread.
                    bgw.ReportProgress(1, deviceInfo);
                }
            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
        }

        /// <summary>
        /// bgwok2_ProgressChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgwok2_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // this result display directly from UI thread, order is not accurate
            try
            {
                // Same UI-thread append and rebind as bgwok1_ProgressChanged; both workers write
                // to the one shared list.
                if (e.UserState != null)
                {
                    if (e.UserState is ScanDeviceInfo)
                    {
                        ScanDeviceInfo deviceInfo = e.UserState as ScanDeviceInfo;
                        if (deviceInfo != null)
                        {
                            // Both handlers run on the UI thread, so the lock serializes them only
                            // with each other.
                            lock (this.lstScanResult)
                            {
                                this.lstScanResult.Add(deviceInfo);
                                grdDevice.BeginDataUpdate();
                                grdDevice.ItemsSource = null;
                                grdDevice.ItemsSource = this.lstScanResult;
                                grdDevice.RefreshData();
                                grdDevice.EndDataUpdate();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// AddSelectedDevice
        /// </summary>
        protected void AddSelectedDevice(bool bReload)
        {
            // Refused when MainWindow reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // An empty string means every ticked row passed validation; any other text lists
                // the problems and stops the whole add.
                string sError = ErrorFreeMultipleResult();
                if (sError == "")
                {
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    // Locks the page while the dialogs are open; it is unlocked at the end of this
                    // method.
                    EnabledDevice_AddDevice(false);

                    // Each dialog window is created only once, at first need, and reused for every
                    // following row of the same source.
                    Ingress.Device.wAddStand addStand = null;
                    Ingress.Device.wAddIngressus addIngress = null;
                    // One DeviceInfo object is overwritten for each row and handed to LoadUI, so a
                    // dialog sees only the row it is showing.
                    AppLib.model.DeviceInfo deviceInfo = new AppLib.model.DeviceInfo();

                    for (var iCtn = 0; iCtn <= grdDevice.VisibleRowCount - 1; iCtn++)
                    {
                        // Pumps the dispatcher before each row so the page repaints between modal
                        // dialogs.
                        waitForRendered();
                        int rowHandle = grdDevice.GetRowHandleByVisibleIndex(iCtn);
                        if (grdDevice.IsGroupRowHandle(rowHandle) == false)
                        {
                            // check is this record is ticked
                            bool bSelected = Convert.ToBoolean(grdDevice.GetCellValue(rowHandle, "chkSelect"));
                            if (bSelected == true)
                            {
                                string sIPAdd = grdDevice.GetCellValue(rowHandle, "IpAddress") as string;
                                int iPort = AppLib.lib.clsCommon.ToInt(grdDevice.GetCellValue(rowHandle, "Port") as string);
                                string sDeviceName = grdDevice.GetCellValue(rowHandle, "DeviceName") as string;
                                string sVendor = grdDevice.GetCellValue(rowHandle, "Type") as string;
                                string zSN = grdDevice.GetCellValue(rowHandle, "SN") as string;
                                string sGateway = grdDevice.GetCellValue(rowHandle, "Gateway") as string;
                                string sSubnet = grdDevice.GetCellValue(rowHandle, "Subnet") as string;
                                string sMAC = grdDevice.GetCellValue(rowHandle, "MAC") as string;
                                
                                // Source sManual (address-range scan) opens the stand dialog;
                                // sOther (pull SDK search) opens the other dialog; any other value
                                // opens no dialog.
                                if (sVendor == sManual)
                                {
                                    // Reusing the same window means ShowDialog is called on it
                                    // again for each row.
                                    if (addStand == null)
                                    {
                                        addStand = new Ingress.Device.wAddStand();
                                    }
                                    deviceInfo.SerialNo = zSN;
                                    deviceInfo.MacAddress = sMAC;
                                    deviceInfo.Gateway = sGateway;
                                    deviceInfo.Subnet = sSubnet;
                                    deviceInfo.IPAddress = sIPAdd;
                                    deviceInfo.Port = iPort;
                                    deviceInfo.DeviceName = sDeviceName;
                                    deviceInfo.uPath = string.Empty;
                                    addStand.LoadUI(deviceInfo);
                                    addStand.Topmost = true;
                                    addStand.Activate();
                                    // The dialog is modal and blocks until the user closes or
                                    // hides it.
                                    addStand.ShowDialog();

                                    // A cancel, or a choice not to go on, stops the whole loop;
                                    // the rows after it are not offered.
                                    if (addStand.CancelAddDevice == true || addStand.ContinueAdd == false) break;
                                }
                                else if (sVendor == sOther)
                                {
                                    if (addIngress == null)
                                    {
                                        addIngress = new Ingress.Device.wAddIngressus();
                                    }
                                    deviceInfo.SerialNo = zSN;
                                    deviceInfo.MacAddress = sMAC;
                                    deviceInfo.Gateway = sGateway;
                                    deviceInfo.Subnet = sSubnet;
                                    deviceInfo.IPAddress = sIPAdd;
                                    deviceInfo.Port = iPort;
                                    deviceInfo.DeviceName = sDeviceName;
                                    deviceInfo.uPath = string.Empty;
                                    addIngress.LoadUI(deviceInfo);
                                    addIngress.ShowDialog();

                                    if (addIngress.CancelAddDevice == true || addIngress.ContinueAdd == false) break;
                                }
                                // Skipped when the loop is broken off just above, so a cancelled
                                // dialog does not set the flag by itself.
                                this.bHasAddDevice = true; // at least 1 added
                            }
                        }
                    }

                    // close window upon completion
                    if (addStand != null) { addStand.CloseWindow = true; addStand.Close(); }
                    // Each created window gets CloseWindow set before Close is called, once all
                    // rows are done.
                    if (addIngress != null) { addIngress.CloseWindow = true; addIngress.Close(); }
                }
                else
                {
                    // The cursor goes back to the arrow before the error list is shown.
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), sError, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                }

                // True only when called from the search, which rebuilds the grid so newly added
                // devices show as registered.
                if (bReload == true)
                {
                    ReloadScanDeviceGridResult();
                }
                grdDevice.Focus();
            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
            // Always reached because the catch above swallows everything, so the page is unlocked
            // again after a failure.
            EnabledDevice_AddDevice(true);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// AddDevice
        /// </summary>
        public void AddDevice()
        {
            // A public entry point, likely called by the wizard host, that adds only when nothing
            // has been added yet and does not reload the grid.
            if (this.bHasAddDevice == true) return;

            AddSelectedDevice(false);
        }

        /// <summary>
        /// EnabledDevice_AddDevice
        /// </summary>
        /// <param name="enabled"></param>
        protected void EnabledDevice_AddDevice(bool enabled)
        {
            // Disables the inputs; the grid stays enabled but IsHitTestVisible false stops it from
            // getting mouse clicks.
            chkIngress.IsEnabled = enabled;
            chkStand.IsEnabled = enabled;
            rbSelectAll.IsEnabled = enabled;
            rbNone.IsEnabled = enabled;
            btnSearch.IsEnabled = enabled;
            txtIPTo.IsEnabled = enabled;
            txtIPFrom.IsEnabled = enabled;
            grdDevice.IsHitTestVisible = enabled;
        }

        #region Status

        /// <summary>
        /// Returns sStdntd when a device ID exists for the serial number, sIngressStatus when none
        /// does, and sErrorText when the lookup throws. It is called from both the worker threads
        /// and the UI thread.
        /// </summary>
        protected string GetAddDeviceStatus(string serialno)
        {
             try
             {
                 if (AppLib.lib.clsFuncs.GetIDDeviceBySerialNo(serialno) != "") return sStdntd;

                return sIngressStatus;
            }
             catch { return sErrorText; }
        }
        
        /// <summary>
        /// Builds one message line per problem among the ticked rows and returns an empty string
        /// when there are none. Each line is sErrorText, the serial number in brackets, then the
        /// localized reason.
        /// </summary>
        protected string ErrorFreeMultipleResult()
        {
            try
            {
                int iSelected = 0;
                List<string> lstDeviceName = new List<string>();

                // Collects the names of existing devices from the first column of the table.
                using (DataTable dt = AppLib.lib.clsFuncs.GetAllDeviceName())
                {
                    for (int j = 0; j <= dt.Rows.Count - 1; j++)
                        lstDeviceName.Add(dt.Rows[j][0].ToString());
                }

                string valueRes = "";
                    
                // Only visible, non-group rows are checked, the same rows AddSelectedDevice walks.
                for (var iCtn = 0; iCtn <= grdDevice.VisibleRowCount - 1; iCtn++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(iCtn);
                    if (grdDevice.IsGroupRowHandle(rowHandle) == false)
                    {
                        bool bSelected = Convert.ToBoolean(grdDevice.GetCellValue(rowHandle, "chkSelect"));
                        if (bSelected == true)
                        {
                            iSelected++;

                            string zSN = grdDevice.GetCellValue(rowHandle, "SN") as string;
                            string zDeviceName = grdDevice.GetCellValue(rowHandle, "DeviceName") as string;
                            string zIPAdd = grdDevice.GetCellValue(rowHandle, "IpAddress") as string;
                            string sErrorCheck = grdDevice.GetCellValue(rowHandle, "Type") as string;

                            // Registration is queried again here instead of trusting the grid's
                            // status cell.
                            string addResult = GetAddDeviceStatus(zSN);
                            // error check1: for same status

                            if (addResult.Equals(sStdntd) == true)
                            {
                                // Check 1: the serial number already belongs to a device, so the
                                // name and address checks are skipped for this row.
                                valueRes += sErrorText + " (" + zSN + ") " + AppLib.lib.clsFuncs.PopulateMultilangual("Message.Add.ConnectionOther") + '\n';
                            }
                            else
                            {
                                // error check2: same device name
                                foreach (string item in lstDeviceName)
                                {
                                    // Check 2: the name matches an existing device or an earlier
                                    // ticked row. Example: two ticked rows both named "Door", with
                                    // no such device stored, give one line for the second row.
                                    if (item.Equals(zDeviceName))
                                    {
                                        valueRes += sErrorText + " (" + zSN + ") " + AppLib.lib.clsFuncs.PopulateMultilangual("Controller.SameDeviceName") + '\n';
                                        break;
                                    }
                                }
                                                          
                                // error check3: IP address already registered
                                if (sErrorCheck != sIngressStatus)
                                {
                                    // Check 3 applies when the row's Type differs from
                                    // sIngressStatus. A positive ID means the address is taken;
                                    // its break leaves the row loop, so later rows are not
                                    // checked.
                                    if (AppLib.lib.clsFuncs.GetDeviceIDByIpAddress(zIPAdd) > 0)
                                    {
                                        valueRes += sErrorText + " (" + zSN + ") " + AppLib.lib.clsFuncs.PopulateMultilangual("Message.Add.ConnectionOther") + '\n';
                                        break;
                                    }
                                }
                            }

                            // Adds this row's name after its checks, so later ticked rows are
                            // tested against it too.
                            lstDeviceName.Add(zDeviceName);
                        }
                    }
                }

                // No ticked rows adds a message, so the add cannot go ahead with an empty
                // selection.
                if (iSelected <= 0)
                    valueRes += AppLib.lib.clsFuncs.PopulateMultilangual("blank.oResult") + '\n';

                return valueRes;
            }
            catch { return AppLib.lib.clsFuncs.PopulateMultilangual("blank.DeviceFound"); }
        }

        protected void ReloadScanDeviceGridResult()
        {
            try
            {
                // The column names match the ScanDeviceInfo field names, so cell reads by field
                // name keep working once the grid is bound to this table.
                using (System.Data.DataTable dt = new System.Data.DataTable())
                {
                    dt.Columns.Clear();
                    dt.Columns.Add("chkSelect", typeof(bool));
                    dt.Columns.Add("DeviceName");
                    dt.Columns.Add("IpAddress");
                    dt.Columns.Add("Port");
                    dt.Columns.Add("Subnet");
                    dt.Columns.Add("Gateway");
                    dt.Columns.Add("SN");
                    dt.Columns.Add("Model");
                    dt.Columns.Add("Type");
                    dt.Columns.Add("status");
                    dt.Columns.Add("MAC");
                    dt.Columns.Add("Dstatus");
                    
                    // Works only while the grid is bound to the scan list; after a reload the
                    // source is a DataTable and no rows are copied.
                    List<ScanDeviceInfo> grdScanDevice = grdDevice.ItemsSource as List<ScanDeviceInfo>;
                    if (grdScanDevice != null)
                    {
                        foreach (ScanDeviceInfo device in grdScanDevice)
                        {
                            // Keeps the user's tick unless the device is now registered;
                            // registered rows are forced unticked and get the sStatus message.
                            bool isSelected = AppLib.lib.clsCommon.ToBoolean(device.chkSelect);
                            string status = GetAddDeviceStatus(device.SN);
                            string deviceStatusMessage = sIStatus;
                            // Example: a row added in the dialogs a moment ago now has a device ID
                            // for its serial, so it comes back with status sStdntd and unticked.
                            if (status == sStdntd)
                            {
                                deviceStatusMessage = sStatus;
                                isSelected = false;
                            }

                            // The values must follow the column order added above; the port is
                            // always written as 4370.
                            object[] objetArr = new object[12] 
                            {
                                isSelected, device.DeviceName, device.IpAddress, "4370", device.Subnet, 
                                device.Gateway, device.SN, device.Model, device.Type, status, 
                                device.MAC, deviceStatusMessage
                            };
                            dt.Rows.Add(objetArr);
                        }
                    }

                    // Setting null first forces the grid to rebind to the new table.
                    this.grdDevice.ItemsSource = null;
                    this.grdDevice.ItemsSource = dt;
                    this.grdDevice.RefreshData();
                    // This is the same object as lstScanResult, so the stored scan results are
                    // emptied too.
                    grdScanDevice.Clear();
                    grdScanDevice = null;
                }
            }
            catch (Exception ex) { AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.HResult.ToString(), ex.Message); }
        }

        #endregion

        /// <summary>
        /// iTotalDeviceSelected
        /// </summary>
        /// <returns></returns>
        public int TotalDeviceSelected
        {
            // Holds the number of grid rows counted when the last search ended.
            get { return iTotalDeviceSelected; }
        }

        /// <summary>
        /// bHasAddDevice
        /// </summary>
        /// <returns></returns>
        public bool HasAddDevice
        {
            // True after AddSelectedDevice has taken at least one ticked row through its dialogs
            // without cancelling.
            get { return bHasAddDevice; }
        }

        /// <summary>
        /// bOnce
        /// </summary>
        public bool ScanOnce { get { return this.bOnce; } }

        /// <summary>
        /// ResetGridContent
        /// </summary>
        public void ResetGridContent() {
            // Unbinds the grid and pumps the dispatcher so it is redrawn empty right away;
            // lstScanResult itself is kept.
            this.grdDevice.ItemsSource = null;
            this.grdDevice.RefreshData();
            waitForRendered();
        }

        /// <summary>
        /// IsNewDeviceSearched
        /// </summary>
        public int IsNewDeviceSearched()
        {
            try
            {
                // Returns 0 for an empty grid or any exception, 1 as soon as a ticked row is
                // found, 3 when every row is registered, and 2 otherwise.
                if (grdDevice.VisibleRowCount <= 0) return 0;

                int iSelected = 0;
                int iTotal = 0;
                for (var iCtn = 0; iCtn <= grdDevice.VisibleRowCount - 1; iCtn++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(iCtn);
                    if (grdDevice.IsGroupRowHandle(rowHandle) == false)
                    {
                        iTotal++;
                        string sStatus = grdDevice.GetCellValue(rowHandle, "status").ToString();
                        if (sStatus == sStdntd)
                        {
                            iSelected++;
                        }

                        // A ticked row ends the scan at once, so the totals below are reached only
                        // when no row is ticked.
                        bool bCheck = Convert.ToBoolean(grdDevice.GetCellValue(rowHandle, "chkSelect"));
                        if (bCheck == true)
                            return 1; // see at least 1 device
                    }
                }

                // Example: three rows, all registered and therefore unticked, gives 3; two rows
                // where the user unticked the only unregistered one gives 2.
                if (iTotal == iSelected) return 3;
                return 2; // see device but exist
            }
            catch { return 0; }
        }
    }
}
