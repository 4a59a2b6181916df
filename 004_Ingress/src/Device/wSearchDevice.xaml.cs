/*
 * Finds devices on the network in one of three ways and lets the user add them. The ways are an
 * IP-range probe with Zkemkeeper_GetDeviceInfo, a PullSDK broadcast search, or two ADMSapi
 * queries. The chosen scan builds a List<SearchDeviceInfo>, rebinds it to grdDevice after each
 * found device, and records the mode in iDeviceType. AddSelectedDevice later reads that mode to
 * pick the matching add dialog. After an add, ReloadScanDeviceGridResult swaps the grid source for
 * a DataTable with different field names, so row-reading code must handle both shapes.
 * IsScanningDevice blocks closing while a scan runs, and RefreshUI keeps the window painting
 * during the scans that run on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using Newtonsoft.Json.Linq;
using System.Threading;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.Data.api;
using AppLib.model;
using AppLib.lib;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wSearchDevice.xaml
    /// </summary>
    public partial class wSearchDevice : DXWindow
    {
        /// <summary>
        /// Scan mode of the last search: 0 IP range, 1 PullSDK search, 2 ADMS query.
        /// btnSearch_Click sets it and AddSelectedDevice reads it to choose wAddStand,
        /// wAddIngressus or wAddAWDMS.
        /// </summary>
        int iDeviceType = 0;
        /// <summary>
        /// Checked by dxwndwSearchDevice_Closing to refuse closing; each scan path clears it when
        /// it ends or fails.
        /// </summary>
        bool IsScanningDevice = false;
        /// <summary>
        /// Translated "Not Added" and "Already Added" texts, filled by PopulatedMultilangual. The
        /// grid's "Is Added" cell is compared against SearchDeviceDStatus to decide whether a row
        /// may be ticked, so these texts act as row-state markers, not just labels.
        /// </summary>
        string SearchDeviceStatus = string.Empty;
        string SearchDeviceDStatus = string.Empty;

        /// <summary>
        /// Starts in mode 0. The ADMS radio button is kept only when all three ADMS settings on
        /// MainWindow are non-empty.
        /// </summary>
        public wSearchDevice()
        {
            InitializeComponent();
            MainWindow.SetWindowStartupLocationToCenter(this);
            PopulatedMultilangual();
            iDeviceType = 0;

            // Hidden rather than Collapsed, so the button keeps its layout space when ADMS
            // credentials are missing.
            rbAWDMS.Visibility = (MainWindow.gAdmsUsername == string.Empty) || 
                (MainWindow.gAdmsPassword == string.Empty) || 
                (MainWindow.gAdmsDomainUrl == string.Empty) ? Visibility.Hidden : Visibility.Visible
                ;
        }

        /// <summary>
        /// Sets translated captions. The grid columns are addressed by index, so the order here
        /// must match the column order declared in the XAML.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("Search Device");

            lblDeviceType.Content = clsFuncs.PopulateMultilangual("Select Device Type");
            lblIPAddress.Content = clsFuncs.PopulateMultilangual("IP Address Range");
            rbIHub.Content = clsFuncs.PopulateMultilangual("Ingress iHUB Series");
            rbStandAlone.Content = clsFuncs.PopulateMultilangual("Ingress ZK Series");
            rbSelectAll.Content = clsFuncs.PopulateMultilangual("Select All");
            rbNone.Content = clsFuncs.PopulateMultilangual("None");
            btnAdd.Content = clsFuncs.PopulateMultilangual("Add");
            btnSearch.Content = clsFuncs.PopulateMultilangual("Search");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");

            grdDevice.Columns[0].Header = "Select";
            grdDevice.Columns[1].Header = clsFuncs.PopulateMultilangual("Device Name");
            grdDevice.Columns[2].Header = clsFuncs.PopulateMultilangual("IP Address");
            grdDevice.Columns[3].Header = clsFuncs.PopulateMultilangual("Port");
            grdDevice.Columns[4].Header = clsFuncs.PopulateMultilangual("Subnet");
            grdDevice.Columns[5].Header = clsFuncs.PopulateMultilangual("Gateway");
            grdDevice.Columns[6].Header = clsFuncs.PopulateMultilangual("SN");
            grdDevice.Columns[7].Header = clsFuncs.PopulateMultilangual("Type");
            grdDevice.Columns[8].Header = clsFuncs.PopulateMultilangual("Is Added");

            // Computed once here; every later comparison against the "Is Added" cell uses these
            // exact strings.
            SearchDeviceStatus = clsFuncs.PopulateMultilangual("Not Added");
            SearchDeviceDStatus = clsFuncs.PopulateMultilangual("Already Added");
        }

        /// <summary>
        /// Only the standalone (ZK) mode shows the IP range inputs, because only
        /// ScanWholeNetworkDevice reads them; the other modes hide them.
        /// </summary>
        private void rbStandAlone_Checked(object sender, RoutedEventArgs e)
        {
            ShowStandAloneSearchIPRange(true);
        }

        private void rbIHub_Checked(object sender, RoutedEventArgs e)
        {
            ShowStandAloneSearchIPRange(false);
        }

        private void rbAWDMS_Checked(object sender, RoutedEventArgs e)
        {
            ShowStandAloneSearchIPRange(false);
        }

        private void rbLAN_Checked(object sender, RoutedEventArgs e)
        { 
            ShowStandAloneSearchIPRange(false);
        }

        protected void ShowStandAloneSearchIPRange(bool status)
        {
            // A Checked handler can fire while InitializeComponent is still building the window,
            // before these named elements are assigned, so the method returns quietly in that
            // case.
            if (lblIPAddress == null)
            {
                return;
            }

            if (status == true)
            {
                lblIPAddress.Visibility = System.Windows.Visibility.Visible;
                txtIPFrom.Visibility = System.Windows.Visibility.Visible;
                txtIPTo.Visibility = System.Windows.Visibility.Visible;
                lblTo.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                lblIPAddress.Visibility = System.Windows.Visibility.Hidden;
                txtIPFrom.Visibility = System.Windows.Visibility.Hidden;
                txtIPTo.Visibility = System.Windows.Visibility.Hidden;
                lblTo.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Clicking a row flips its chkSelect tick and then resyncs the Select All / None radio
        /// buttons. A row whose "Is Added" text equals SearchDeviceDStatus is never toggled, and
        /// neither is one whose cell does not read as a string.
        /// </summary>
        protected void grdDevice_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (grdDevice.View.FocusedRowHandle >= 0)
                {
                    grdDevice.BeginDataUpdate();
                    // Some cells report no value for the checkbox field, so the displayed text is
                    // used as a fallback before converting to bool.
                    object o = grdDevice.GetFocusedRowCellValue("chkSelect");
                    if (o == null) o = grdDevice.GetFocusedRowCellDisplayText("chkSelect");
                    bool isSelect = clsCommon.ToBoolean(o);
                    string val = grdDevice.GetFocusedRowCellValue("Is Added") as string;
                    if (val != null && val != SearchDeviceDStatus)
                    {
                        grdDevice.SetFocusedRowCellValue("chkSelect", !isSelect);
                        CheckCountGridRowSelection();
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(GetType().FullName, "grdDevice_MouseDown(object sender, MouseButtonEventArgs e)", "Search Device > grdDevice_MouseDown", ex.Message);
            }
            // Closes the data update even if toggling failed and was logged, so the grid does not
            // stay frozen.
            grdDevice.EndDataUpdate();
        }

        /// <summary>
        /// Derives the radio state from the ticks. rowcount counts only visible data rows that are
        /// not already added. Example: 5 rows, 2 already added, 3 ticked gives selectcount 3 and
        /// rowcount 3, so Select All is checked. With 1 ticked both radios clear.
        /// </summary>
        protected void CheckCountGridRowSelection()
        {
            try
            {
                int selectcount = 0;
                int rowcount = 0;
                for (int row = 0; row < grdDevice.VisibleRowCount; row++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(row);//update rowhande
                    if (!grdDevice.IsGroupRowHandle(rowHandle))
                    {
                        if (Convert.ToBoolean(grdDevice.GetCellValue(rowHandle, "chkSelect"))) selectcount++;
                        // The decrement cancels the increment on the next line, so already-added
                        // rows do not count toward "all".
                        if ((grdDevice.GetCellValue(rowHandle, "Is Added")).ToString() == SearchDeviceDStatus) rowcount--;
                        rowcount++;
                    }
                }
                // Setting IsChecked here raises the Checked handlers, which rerun
                // SelectDeselectAllGridDevice. They only reapply the ticks that already match.
                if (selectcount == 0)
                {
                    rbNone.IsChecked = true;
                    rbSelectAll.IsChecked = false;
                }
                else if (selectcount == rowcount)
                {
                    rbSelectAll.IsChecked = true;
                    rbNone.IsChecked = false;
                }
                else
                {
                    rbNone.IsChecked = false;
                    rbSelectAll.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(GetType().FullName, "CheckCountGridRowSelection()", "Search Device > CheckCountGridRowSelection", ex.Message);
            }
        }

        /// <summary>
        /// Ticks every selectable row, then also selects all grid rows. Row selection is separate
        /// from the chkSelect tick that AddSelectedDevice reads.
        /// </summary>
        protected void rbSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectDeselectAllGridDevice(true);
                grdDevice.SelectAll();
                grdDevice.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(GetType().FullName, "rbSelectAll_Checked(object sender, RoutedEventArgs e)", "Search Device > SelectDeselectAllGridDevice", ex.Message);
            }
        }

        /// <summary>
        /// Mirror of rbSelectAll_Checked: clears the ticks and the grid's row selection.
        /// </summary>
        protected void rbNone_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectDeselectAllGridDevice(false);
                grdDevice.UnselectAll();
                grdDevice.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(GetType().FullName, "rbNone_Checked(object sender, RoutedEventArgs e)", "Search Device > rbNone_Checked", ex.Message);
            }
        }

        /// <summary>
        /// Sets chkSelect on every visible data row except already-added ones, inside one data
        /// update so the grid redraws once. A null "Is Added" cell throws on ToString; that is
        /// caught and logged, and the finally still ends the update.
        /// </summary>
        protected void SelectDeselectAllGridDevice(bool status)
        {
            try
            {
                grdDevice.BeginDataUpdate();
                for (int i = 0; i <= grdDevice.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(i);
                    if (!grdDevice.IsGroupRowHandle(rowHandle))
                    {
                        if ((grdDevice.GetCellValue(rowHandle, "Is Added")).ToString() != SearchDeviceDStatus) grdDevice.SetCellValue(rowHandle, "chkSelect", status);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(GetType().FullName, "SelectDeselectAllGridDevice(bool status)", "Search Device > SelectDeselectAllGridDevice", ex.Message);
            }
            finally
            {
                grdDevice.EndDataUpdate();
            }
        }

        /// <summary>
        /// async void handler. Only the ADMS path is awaited; the IP-range and PullSDK scans run
        /// synchronously on the UI thread and keep it responsive through RefreshUI. Any exception
        /// is swallowed by the empty catch, and the controls are re-enabled in every case.
        /// </summary>
        private async void btnSearch_Click(object sender, RoutedEventArgs e)
        {
          
            // If the server configuration has changed, nothing is disabled or cleared.
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {                
                // Locks the mode buttons, grid clicks, Search and OK for the whole scan and any
                // add that follows.
                EnabledDevice_AddDevice(false);
                prgScanDevice.Minimum = 0;
                prgScanDevice.Maximum = 100;
                prgScanDevice.DisplayFormatString = "{1:n0}%";
                prgScanDevice.Value = 0;
                IsScanningDevice = true; // To disable closing the form
                // Unbinding clears the previous results, so a new scan starts from an empty grid
                // whether the old source was a list or a DataTable.
                grdDevice.ItemsSource = null; // remove clear before rebind
                grdDevice.RefreshData();
                RefreshUI();

                // Neither iHUB nor ADMS checked means the standalone IP-range scan, including when
                // only the LAN option is chosen.
                if (rbIHub.IsChecked == true)
                {
                    iDeviceType = 1;
                    ScanWholeNetworkDevice_Controller();
                }
                else if (rbAWDMS.IsChecked == true)
                {
                    iDeviceType = 2;
                    await ScanWholeNetworkDevice_AWDMS();
                }
                else
                {
                    iDeviceType = 0;
                    ScanWholeNetworkDevice();
                }

                // Scans tick only devices that are not yet stored, so any ticked row means at
                // least one new device was found. The user is then offered to add them at once.
                if (IsNewDeviceSearched())
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Add the selected device?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        AddSelectedDevice();
                    }
                }
                else
                {
                    // Reached also when the IP range boxes were empty, since
                    // ScanWholeNetworkDevice then returns without adding rows.
                    if(grdDevice.VisibleRowCount == 0)
                    { 
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("No device connected."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch { }
            // Runs after the empty catch too, so a failed scan never leaves the window locked.
            EnabledDevice_AddDevice(true);
        }

        /// <summary>
        /// Probes a range of IPv4 addresses on port 4370 with one task per address. txtIPFrom holds
        /// a full address and txtIPTo only the last octet. Results are collected on the UI thread
        /// by polling the tasks. Empty inputs skip the scan and leave Add disabled.
        /// </summary>
        protected void ScanWholeNetworkDevice()
        {
            if (txtIPFrom.Text.Trim() == string.Empty || txtIPTo.Text.Trim() == string.Empty)
            {
                btnAdd.IsEnabled = false;
                IsScanningDevice = false;
            }
            else
            {
                try
                {
                    // Caps how many Connect calls run at once at
                    // SystemSettings.ConcurrentConnectSDK; the other tasks block in Wait on pool
                    // threads until a slot frees.
                    var concurrencySemaphore = new SemaphoreSlim(SystemSettings.ConcurrentConnectSDK);
                    Cursor = Cursors.Wait;
                    IsScanningDevice = true;
                    btnAdd.IsEnabled = false;
                    RefreshUI();
                    List<TaskInfo> ListTask = new List<TaskInfo>();
                    List<SearchDeviceInfo> DeviceList = new System.Collections.Generic.List<SearchDeviceInfo>();

                    string ipfrom = txtIPFrom.Text.Trim();
                    // Only the fourth part of the start address is used as the loop start. An
                    // address with fewer than four parts makes ipaddfrom[3] throw; that is logged
                    // by the catch below.
                    string[] ipaddfrom = ipfrom.Split('.');
                    int ipfromrange = clsCommon.ToInt(ipaddfrom[3]);
                    int ipend = clsCommon.ToInt(txtIPTo.Text.Trim());
                    int port = 4370;

                    prgScanDevice.Minimum = (ipfromrange - 1);
                    prgScanDevice.Maximum = ipend;
                    prgScanDevice.Value = (ipfromrange - 1);

                    for (int i = ipfromrange; i <= ipend; i++)
                    {
                        string ip = ipaddfrom[0] + "." + ipaddfrom[1] + "." + ipaddfrom[2] + "." + i.ToString();

                        // The SDK object is created per address and kept alongside its task, so
                        // the polling loop can read connected, Manufacturer and the other fields
                        // after Connect returns.
                        var sdk = new Zkemkeeper_GetDeviceInfo(ip, port);
                        var task = Task.Factory.StartNew(() =>
                        {
                            concurrencySemaphore.Wait();
                            try
                            {
                                sdk.Connect();
                            }
                            finally
                            {
                                concurrencySemaphore.Release();
                            }
                        });

                        ListTask.Add(new TaskInfo() { TSK = task, SDK = sdk, Count = 0 });                        
                    }

                    // Polling loop: each pass handles at most one finished task, then restarts the
                    // foreach. Removing from ListTask inside a running foreach would throw, so the
                    // break after Remove is required.
                    bool IsCompleted = false;
                    while (true)
                    {
                        RefreshUI();
                        IsCompleted = false;
                        // Tasks passed over while still running get their Count bumped once per
                        // pass.
                        foreach (var itm in ListTask)
                        {
                            if (itm.TSK.IsCompleted == true)
                            {
                                // Unreachable addresses and devices whose manufacturer is not
                                // accepted only advance the progress bar; they add no row.
                                if (itm.SDK.connected == true)
                                {
                                    if (clsFuncs.IsManufacturerDevice(itm.SDK.Manufacturer) == true)
                                    {
                                        string status = GetAddDeviceStatus(itm.SDK.SerialNo);
                                        string dstatus = string.Empty;
                                        bool chk = false;
                                        // Already-stored devices are listed but unticked and
                                        // marked "Already Added", so click and select-all logic
                                        // will not tick them.
                                        if (status == "ADDED")
                                        {
                                            dstatus = SearchDeviceDStatus;
                                            chk = false;
                                        }
                                        else
                                        {
                                            dstatus = SearchDeviceStatus;
                                            chk = true;
                                        }

                                        DeviceList.Add(new SearchDeviceInfo
                                        {
                                            chkSelect = chk,
                                            DeviceName = itm.SDK.IPAddress,
                                            IpAddress = itm.SDK.IPAddress,
                                            Port = itm.SDK.Port,
                                            Subnet = itm.SDK.Subnet,
                                            Gateway = itm.SDK.Gateway,
                                            SN = itm.SDK.SerialNo,
                                            Type = itm.SDK.Model,
                                            status = status,
                                            MAC = "",
                                            Dstatus = dstatus
                                        });


                                        grdDevice.BeginDataUpdate(); // prevent object reference error
                                        grdDevice.ItemsSource = null; // Fix issue from DevExpress Forum
                                        grdDevice.ItemsSource = DeviceList; // Fix issue from DevExpress Forum
                                        grdDevice.EndDataUpdate();
                                    }
                                }

                                RefreshUI();
                                // Advances once per finished address, whether or not it produced a
                                // row.
                                prgScanDevice.Value += 1;
                                IsCompleted = true;
                                ListTask.Remove(itm);
                                break;
                            }
                            else
                            {
                                itm.Count += 1;
                            }
                        }

                        if (ListTask.Count == 0) break;
                        // Sleeps only when a whole pass found nothing finished, so finished tasks
                        // are drained back to back without delay.
                        if (IsCompleted == false) Thread.Sleep(500);
                    }                   
                    ListTask.Clear();

                    IsScanningDevice = false;
                    // Add is enabled only if at least one row was listed.
                    btnAdd.IsEnabled = grdDevice.VisibleRowCount > 0 ? true : false;
                    Cursor = Cursors.Arrow;

                    // This completion message comes before btnSearch_Click asks whether to add the
                    // ticked devices.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Scanning devices has been completed."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                   
                    grdDevice.Focus();
                }
                catch (Exception ex)
                {
                    // On failure Add stays disabled, and the flag is cleared just below.
                    this.Cursor = Cursors.Arrow;
                    clsFuncs.WriteErrorLog(GetType().FullName, "ScanWholeNetworkDevice()", "Search Device > ScanWholeNetworkDevice", ex.Message);
                }

                // Cleared on both the success and failure paths so the window can close again.
                IsScanningDevice = false;
            }
        }

        /// <summary>
        /// Runs the PullSDK broadcast search, which returns a DataTable with "SerialNumber", "IP
        /// Address", "DeviceName", "Subnet", "Gateway", "Model" and "MAC" columns. The results are
        /// filtered, turned into grid rows, and the grid is rebound after each accepted row.
        /// </summary>
        protected void ScanWholeNetworkDevice_Controller()
        {
            try
            {
                Cursor = Cursors.Wait;
                btnAdd.IsEnabled = false;
                RefreshUI();

                prgScanDevice.Minimum = 0;
                prgScanDevice.Maximum = 100;
                prgScanDevice.Value = 0;

                PullSDK sdk = new PullSDK();
                DataTable dt = sdk.SearchDevice();
                List<SearchDeviceInfo> DeviceList = new System.Collections.Generic.List<SearchDeviceInfo>();
                // The search itself counts as half the bar; each result row then adds 1, and the
                // bar is set to 100 at the end.
                prgScanDevice.Value = 50;
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    RefreshUI();
                    prgScanDevice.Value += 1;
                    string dstatus = string.Empty;
                    // Already-added rows skip the vendor check below and are listed unticked. Only
                    // new devices are connected to.
                    string status = GetAddDeviceStatus(dt.Rows[i]["SerialNumber"].ToString());                    
                    bool chk = true;

                    if (status == "ADDED")
                    {
                        chk = false;
                        dstatus = SearchDeviceDStatus;
                    }
                    else
                    {
                        dstatus = SearchDeviceStatus;

                        // New devices are listed only if a connection on port 4370 succeeds within
                        // the configured timeout and the "~Vendor" parameter passes
                        // IsManufacturerDevice; otherwise continue drops the row.
                        PullSDK sdk2 = new PullSDK();
                        if (sdk2.Connect_Net(dt.Rows[i]["IP Address"].ToString(), 4370, SystemSettings.DeviceConnectionTimeout) == true)
                        {
                            string manufacturer = sdk2.GetDeviceParam("~Vendor");
                            if (clsFuncs.IsManufacturerDevice(manufacturer) == false) continue;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Port is always listed as 4370 regardless of what the search returned.
                    DeviceList.Add(new SearchDeviceInfo
                    {
                        chkSelect = chk,
                        DeviceName = dt.Rows[i]["DeviceName"].ToString(),
                        IpAddress = dt.Rows[i]["IP Address"].ToString(),
                        Port = "4370",
                        Subnet = dt.Rows[i]["Subnet"].ToString(),
                        Gateway = dt.Rows[i]["Gateway"].ToString(),
                        SN = dt.Rows[i]["SerialNumber"].ToString(),
                        Type = dt.Rows[i]["Model"].ToString(),
                        status = status,
                        MAC = dt.Rows[i]["MAC"].ToString(),
                        Dstatus = dstatus
                    });

                    grdDevice.BeginDataUpdate(); // prevent object reference error
                    grdDevice.ItemsSource = null; // Fix issue from DevExpress Forum
                    grdDevice.ItemsSource = DeviceList; // Fix issue from DevExpress Forum
                    grdDevice.EndDataUpdate();
                }
                prgScanDevice.Value = 100;
                DeviceList = null;

                // Clears the flag on success; the catch clears it on failure.
                IsScanningDevice = false;
                btnAdd.IsEnabled = grdDevice.VisibleRowCount > 0 ? true : false;
                Cursor = Cursors.Arrow;
                RefreshUI();

                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Scanning devices has been completed."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
               
                grdDevice.Focus();
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(GetType().FullName, "ScanWholeNetworkDevice_Controller()", "Search Device > ScanWholeNetworkDevice_Controller", ex.Message);
                IsScanningDevice = false;
            }
        }

        /// <summary>
        /// Lists devices from two ADMSapi queries, handled in turn: an access-device scan, then all
        /// connected attendance devices. Each yields rows with CommMode "ADMS", and the grid is
        /// rebound after every row. A marquee bar replaces the percentage bar because the number of
        /// results is not known in advance.
        /// </summary>
        protected async Task ScanWholeNetworkDevice_AWDMS()
        {
            try
            {
                Cursor = Cursors.Wait;
                marqueeProgressBarEdit1.Visibility = Visibility.Visible;
                btnAdd.IsEnabled = false;
                RefreshUI();

                List<SearchDeviceInfo> DeviceList = new System.Collections.Generic.List<SearchDeviceInfo>();
                // The awaits release the UI thread, which is why RefreshUI is not needed inside
                // these loops.
                var admsDevices = await ADMSapi.GetAccDeviceScan();
                dynamic dAcc = admsDevices;
                foreach (var o1 in dAcc)
                {
                    // Results are read as dynamic; only entries for which this dynamic comparison
                    // with true holds become rows.
                    if (o1 == true)
                    {
                        string dstatus = string.Empty;
                        string status = GetAddDeviceStatus(clsCommon.ToString(o1.attendanceService.deviceSn));
                        bool ErrorFreeToAdd = true;

                        // Only stored devices get a status text ("Already Added") and an unticked
                        // box; new ones keep an empty Dstatus here, unlike the other scans.
                        if (status == "ADDED") 
                        { 
                            ErrorFreeToAdd = false;
                            dstatus = SearchDeviceDStatus;
                        }

                        DeviceList.Add(new SearchDeviceInfo
                        {
                            chkSelect = ErrorFreeToAdd,
                            DeviceName = clsCommon.ToString(o1.attendanceService.ipAddress),
                            IpAddress = clsCommon.ToString(o1.attendanceService.ipAddress),
                            Port = "4370",
                            Subnet = clsCommon.ToString(o1.attendanceService.gateway),
                            Gateway = clsCommon.ToString(o1.attendanceService.gateway),
                            SN = clsCommon.ToString(o1.attendanceService.deviceSn),
                            Type = clsCommon.ToString(o1.attendanceService.deviceType),
                            status = status,
                            MAC = "",
                            Dstatus = dstatus,
                            CommMode = "ADMS"
                        });
                        grdDevice.BeginDataUpdate(); // prevent object reference error
                        grdDevice.ItemsSource = null; // Fix issue from DevExpress Forum
                        grdDevice.ItemsSource = DeviceList; // Fix issue from DevExpress Forum
                        grdDevice.EndDataUpdate();
                    }
                }
                // The second query shapes each field as value.<name>.value, and it has no device
                // type, so Type is left empty.
                var data = await ADMSapi.GetAttDeviceAllConnected();
                dynamic d1 = data;
                foreach (var o2 in d1)
                {
                    if (o2 == true)
                    {
                        string dstatus = string.Empty;
                        string ustatus = GetAddDeviceStatus(clsCommon.ToString(o2.value.deviceSn.value));
                        bool ErrorFreeToAdd = true;

                        if (ustatus == "ADDED")
                        {
                            ErrorFreeToAdd = false;
                            dstatus = SearchDeviceDStatus;
                        }

                        DeviceList.Add(new SearchDeviceInfo
                        {
                            chkSelect = ErrorFreeToAdd,
                            DeviceName = clsCommon.ToString(o2.value.address.value),
                            IpAddress = clsCommon.ToString(o2.value.address.value),
                            Port = "4370",
                            Subnet = clsCommon.ToString(o2.value.gateway.value),
                            Gateway = clsCommon.ToString(o2.value.gateway.value),
                            SN = clsCommon.ToString(o2.value.deviceSn.value),
                            Type = "",
                            status = ustatus,
                            MAC = clsCommon.ToString(o2.value.macAddress.value),
                            Dstatus = dstatus,
                            CommMode = "ADMS"
                        }); 
                        grdDevice.BeginDataUpdate(); // prevent object reference error
                        grdDevice.ItemsSource = null; // Fix issue from DevExpress Forum
                        grdDevice.ItemsSource = DeviceList; // Fix issue from DevExpress Forum
                        grdDevice.EndDataUpdate();
                    }
                }

                // Unlike the other scans, no completion message is shown; btnSearch_Click goes
                // straight on to the add prompt.
                IsScanningDevice = false;
                btnAdd.IsEnabled = grdDevice.VisibleRowCount > 0 ? true : false;
                Cursor = Cursors.Arrow;
                marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
                RefreshUI();
                DeviceList = null;
                admsDevices = null;
                data = null;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(GetType().FullName, "ScanWholeNetworkDevice_Controller()", "Search Device > ScanWholeNetworkDevice_AWDMS", ex.Message);
                IsScanningDevice = false;
                marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Enables or disables the inputs during scans and adds. Turning off hit testing on the
        /// grid also blocks grdDevice_MouseDown from toggling ticks.
        /// </summary>
        protected void EnabledDevice_AddDevice(bool enabled)
        {
            rbIHub.IsEnabled = enabled;
            rbStandAlone.IsEnabled = enabled;
            rbSelectAll.IsEnabled = enabled;
            rbNone.IsEnabled = enabled;
            btnSearch.IsEnabled = enabled;
            btnOK.IsEnabled = enabled;
            grdDevice.IsHitTestVisible = enabled;
        }

        /// <summary>
        /// Collects ticked rows into DeviceInfo objects and opens one reused modal add dialog per
        /// device, chosen by iDeviceType. It stops at the first device where the dialog reports
        /// cancel or no continue. Afterwards the grid is rebuilt so just-added devices show as
        /// "Already Added". Called from the post-scan prompt and from btnAdd_Click.
        /// </summary>
        protected void AddSelectedDevice()
        {
            try
            {
                Cursor = Cursors.Wait;
                EnabledDevice_AddDevice(false);
                RefreshUI();

                // Only ticked, non-group rows are taken. Already-added rows are never ticked by
                // the scans or the toggles, so they are normally excluded.
                List<DeviceInfo> DeviceList = new System.Collections.Generic.List<DeviceInfo>();
                for (int i = 0; i <= grdDevice.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(i);
                    if (!grdDevice.IsGroupRowHandle(rowHandle))
                    {
                        if (clsCommon.ToBoolean(grdDevice.GetCellValue(rowHandle, "chkSelect")) == true)
                        {
                            DeviceInfo device = new DeviceInfo();

                            // Field names such as "IP Address" and "Device Name" are the column
                            // names of the DataTable built in ReloadScanDeviceGridResult, which is
                            // the grid source after the first add. Before that, the scan list
                            // names are used.
                            device.SerialNo = grdDevice.GetCellValue(rowHandle, "SN") as string;
                            device.Gateway = grdDevice.GetCellValue(rowHandle, "Gateway") as string;
                            device.Subnet = grdDevice.GetCellValue(rowHandle, "Subnet") as string;
                            device.IPAddress = grdDevice.GetCellValue(rowHandle, grdDevice.ItemsSource is DataTable ? "IP Address" : "IpAddress") as string;
                            device.Port = clsCommon.ToInt(grdDevice.GetCellValue(rowHandle, "Port") as string);
                            device.DeviceName = grdDevice.GetCellValue(rowHandle, grdDevice.ItemsSource is DataTable ? "Device Name" : "DeviceName") as string;
                            device.MacAddress = grdDevice.GetCellValue(rowHandle, "MAC") as string;
                            device.Model = grdDevice.GetCellValue(rowHandle, "Type") as string;
                            // The scan lists store CommMode as text, "ADMS" or unset; it is passed
                            // through clsCommon.ToInt into the numeric CommunicationMode.
                            device.CommunicationMode = clsCommon.ToInt(grdDevice.GetCellValue(rowHandle, "CommMode"));
                            DeviceList.Add(device);
                        }
                    }
                }

                // Progress counts accepted dialogs. Example: 2 ticked devices give a maximum of 2;
                // cancelling on the first dialog leaves the value at 0 and never shows the second
                // device.
                prgScanDevice.Minimum = 0;
                prgScanDevice.Maximum = DeviceList.Count;
                prgScanDevice.Value = 0;
                
                Cursor = Cursors.Arrow;
                RefreshUI();

                if (iDeviceType == 0)
                {
                    // One dialog instance is reused: LoadUI refills it before each ShowDialog.
                    wAddStand wAddStand1 = new wAddStand();
                    foreach (DeviceInfo info in DeviceList)
                    {
                        wAddStand1.LoadUI(info);
                        wAddStand1.ShowDialog();
                        // Both flags are read after the dialog closes; any other combination ends
                        // the loop for the remaining devices.
                        if (wAddStand1.CancelAddDevice == false && wAddStand1.ContinueAdd == true)
                        {
                            prgScanDevice.Value += 1;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // CloseWindow is set before Close so the dialog is actually shut once the loop
                    // ends.
                    wAddStand1.CloseWindow = true;
                    wAddStand1.Close();
                }
                else if (iDeviceType == 1)
                {
                    wAddIngressus wAddIngressus1 = new wAddIngressus();
                    foreach (DeviceInfo info in DeviceList)
                    {
                        wAddIngressus1.LoadUI(info);
                        wAddIngressus1.ShowDialog();

                        if (wAddIngressus1.CancelAddDevice == false && wAddIngressus1.ContinueAdd == true)
                        {
                            prgScanDevice.Value += 1;
                        }
                        else
                        {
                            break;
                        }
                    }
                    wAddIngressus1.CloseWindow = true;
                    wAddIngressus1.Close();
                }
                else if (iDeviceType == 2)
                {
                    // The ADMS dialog follows the same per-device loop.
                    wAddAWDMS wAddAWDMS1 = new wAddAWDMS();
                    foreach (DeviceInfo info in DeviceList)
                    {
                        wAddAWDMS1.LoadUI(info);
                        wAddAWDMS1.ShowDialog();

                        if (wAddAWDMS1.CancelAddDevice == false && wAddAWDMS1.ContinueAdd == true)
                        {
                            prgScanDevice.Value += 1;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // Must run after the dialogs, so the new stored state is read back per serial
                // number.
                ReloadScanDeviceGridResult();
                // Refreshes the main device tree when running in the ACCESS module.
                RefreshParentPanelTree();
                grdDevice.Focus();
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                RefreshUI();
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Adding device(s) has been completed."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                clsFuncs.WriteErrorLog(GetType().FullName, "AddSelectedDevice()", "Search Device > AddSelectedDevice", ex.Message);
            }
            EnabledDevice_AddDevice(true);
        }

        /// <summary>
        /// Returns the codes "ADDED" or "NOT_ADDED", not display text. The scans map these to the
        /// translated strings.
        /// </summary>
        protected string GetAddDeviceStatus(string serialno)
        {
            // A row with no serial number cannot be matched, so it is treated as new and can be
            // ticked.
            if (string.IsNullOrEmpty(serialno) == true) return "NOT_ADDED";
            // A non-empty device ID for the serial number means the device is already stored.
            if (clsFuncs.GetIDDeviceBySerialNo(serialno) != "") return "ADDED";
            return "NOT_ADDED";
        }

        /// <summary>
        /// Returns an empty string when at least one visible row is ticked, otherwise the
        /// translated "select at least 1 row" message. An exception also returns the message, so a
        /// failure counts as nothing selected.
        /// </summary>
        protected string ErrorFree()
        {
            try
            {
                int Count = 0;
                string msg = "";

                for (int i = 0; i <= grdDevice.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(i);
                    if (!grdDevice.IsGroupRowHandle(rowHandle))
                    {
                        bool data = Convert.ToBoolean(grdDevice.GetCellValue(rowHandle, "chkSelect"));
                        // One ticked row is enough, so the scan stops at the first.
                        if (data == true) { Count++; break; }
                    }
                }

                if (Count <= 0) msg = msg + clsFuncs.PopulateMultilangual("Please select atleast 1 row.");

                return msg;
            }
            catch
            {
                return clsFuncs.PopulateMultilangual("Please select atleast 1 row.");
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing still goes through dxwndwSearchDevice_Closing, which cancels it while a scan
            // runs.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Adds the ticked rows of the current grid, whether it holds fresh scan results or the
        /// rebuilt DataTable.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {

            if (MainWindow.IsServerConfigurationChange()) return;

            string msg = ErrorFree();
            if (!String.IsNullOrEmpty(msg))
            {
                // With nothing ticked the click does nothing; the message from ErrorFree is not
                // displayed.
                return;
            }
            else
            {
                AddSelectedDevice();
            }
        }

        /// <summary>
        /// Blocks every close path, including the cancel button, while IsScanningDevice is set, and
        /// tells the user to wait.
        /// </summary>
        private void dxwndwSearchDevice_Closing(object sender, CancelEventArgs e)
        {
            if (IsScanningDevice == true)
            {
                e.Cancel = true;
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Wait while scanning devices has been completed."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Rebuilds the grid as a DataTable from the current source, either the scan list or a
        /// previous DataTable. It looks up each serial number again so devices stored by the add
        /// dialogs turn into "Already Added" rows and lose their tick. The column names differ from
        /// the list's property names; AddSelectedDevice picks field names by the source type for
        /// this reason.
        /// </summary>
        protected void ReloadScanDeviceGridResult()
        {
            DataTable dt = new DataTable();
            try
            {
                dt.Columns.Clear();
                dt.Columns.Add("chkSelect", typeof(Boolean));
                dt.Columns.Add("Device Name", typeof(string));
                dt.Columns.Add("IP Address", typeof(string));
                dt.Columns.Add("Port", typeof(string));
                dt.Columns.Add("Subnet", typeof(string));
                dt.Columns.Add("Gateway", typeof(string));
                dt.Columns.Add("SN", typeof(string));
                dt.Columns.Add("Type", typeof(string));
                dt.Columns.Add("Is Added", typeof(string));
                dt.Columns.Add("MAC", typeof(string));
                dt.Columns.Add("Is Error Free", typeof(string));

                // The first call after a scan sees the list; later calls see the DataTable built
                // by an earlier call. If the source is neither, the else branch dereferences null,
                // and the error is logged with the grid left unchanged.
                List<SearchDeviceInfo> refreshList = grdDevice.ItemsSource as List<SearchDeviceInfo>;

                if (refreshList != null)
                {
                    foreach (SearchDeviceInfo scandeviceinfo in refreshList)
                    {
                        bool chk = clsCommon.ToBoolean(scandeviceinfo.chkSelect);
                        string status = GetAddDeviceStatus(scandeviceinfo.SN);
                        // Status text is recomputed rather than copied, so an untouched row keeps
                        // its tick and a newly stored one is unticked.
                        string dstatus = SearchDeviceStatus;

                        if (status == "ADDED")
                        {
                            dstatus = SearchDeviceDStatus;
                            chk = false;
                        }

                        // The values follow the column order above. The translated text goes under
                        // "Is Added" and the status code goes under "Is Error Free".
                        object[] o = { chk, scandeviceinfo.DeviceName, scandeviceinfo.IpAddress, "4370", scandeviceinfo.Subnet, scandeviceinfo.Gateway, scandeviceinfo.SN, scandeviceinfo.Type, dstatus, scandeviceinfo.MAC, status };
                        dt.Rows.Add(o);
                    }
                }
                else
                {
                    foreach (DataRow row in (grdDevice.ItemsSource as DataTable).Rows)
                    {
                        bool chk = clsCommon.ToBoolean(row["chkSelect"]);
                        string status = GetAddDeviceStatus(row["SN"].ToString());
                        string dstatus = SearchDeviceStatus;

                        if (status == "ADDED")
                        {
                            dstatus = SearchDeviceDStatus;
                            chk = false;
                        }

                        object[] o = { chk, row["Device Name"].ToString(), row["IP Address"].ToString(), "4370", row["Subnet"].ToString(), row["Gateway"].ToString(), row["SN"].ToString(), row["Type"].ToString(), dstatus, row["MAC"].ToString(), status };
                        dt.Rows.Add(o);
                    }
                }

                // Unbinding before binding the new table makes the grid drop the old source and
                // read the table.
                grdDevice.ItemsSource = null;
                grdDevice.ItemsSource = dt;

                // The old list is emptied only after the grid has been switched to the new table.
                if (refreshList != null)
                {
                    refreshList.Clear();
                    refreshList = null;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(GetType().FullName, "ReloadScanDeviceGridResult()", "Search Device > ReloadScanDeviceGridResult", ex.Message);
            }
        }

        /// <summary>
        /// Only in the ACCESS module does the device management panel get its tree reloaded. If the
        /// docked content is not a DeviceManagement, cnt is null and the call throws; in
        /// AddSelectedDevice that is caught.
        /// </summary>
        protected void RefreshParentPanelTree()
        {
            if (SystemSettings.ModuleName != "ACCESS") return;
            DeviceManagement cnt = ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dknMngmt).Content as DeviceManagement;
            cnt.ReloadTreeView_AfterStoreDetails(false);
        }

        private delegate void UpdateProcessbarDelegate(string msg);

        /// <summary>
        /// Called on the UI thread during long synchronous loops.
        /// </summary>
        private void RefreshUI() // << laggy app, update ui
        {
            // Invoke at Background priority from the UI thread waits until higher-priority queued
            // work such as input and rendering has run, so the window repaints before the loop
            // continues.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }

        /// <summary>
        /// True when any visible data row is ticked. Scans tick only new devices, so this signals
        /// that a new device was found. Any exception counts as false, so no add prompt is shown.
        /// </summary>
        protected bool IsNewDeviceSearched()
        {
            try
            {
                for (int i = 0; i <= grdDevice.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdDevice.GetRowHandleByVisibleIndex(i);
                    if (!grdDevice.IsGroupRowHandle(rowHandle))
                    {
                        if (clsCommon.ToBoolean(grdDevice.GetCellValue(rowHandle, "chkSelect")) == true)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
