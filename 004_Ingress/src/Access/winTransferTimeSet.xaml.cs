/*
 * Lets the user tick devices and time-zone or holiday entries in two checkbox trees, then pushes
 * the ticked time zones to each device. The constructor builds both trees and binds the status
 * document. On Transfer, TransferAction turns the ticked entries into tables through TimeSetList
 * and TZList. It then runs Machine_Action for each device on a BackgroundWorker, either one at a
 * time or throttled by a semaphore, and moves the progress bar through the dispatcher. When the
 * worker completes, the ADMS part runs through Machine_ADMS_Action if it was selected, the form is
 * re-enabled and a summary with the failure count is shown; status lines from every stage go
 * through ShowCurrentUpdateStatus.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

using AppLib;
using AppLib.lib;
using AppLib.core;
using AppLib.model;
using zkemkeeper;
using AppLib.Data;
using AppLib.Data.api;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winTransferTimeSet.xaml
    /// </summary>
    public partial class winTransferTimeSet : DXWindow
    {
        /// <summary>
        /// Document shown in rtbStatus; ShowCurrentUpdateStatus adds one paragraph per status line
        /// to it, with the newest at the top.
        /// </summary>
        FlowDocument gdoc = new FlowDocument();
        /// <summary>
        /// Holds the paragraph most recently built by ShowCurrentUpdateStatus; a new one replaces
        /// it on every call.
        /// </summary>
        Paragraph bullet = new Paragraph();
        /// <summary>
        /// Stays zero until the first status paragraph is added. After that, paragraphs are
        /// inserted before FirstBlock, which needs at least one block to exist.
        /// </summary>
        int _first = 0;

        /// <summary>
        /// The order matters: controls exist only after InitializeComponent, and both trees are
        /// filled before the status document is attached.
        /// </summary>
        public winTransferTimeSet()
        {
            InitializeComponent();
            clsFuncs.InitWindow(this);
            translate();
            InitDeviceTree();
            InitTask();
            // Until this assignment rtbStatus shows its own default document, so the Blocks.Clear
            // inside InitTask acts on that document and not on gdoc.
            rtbStatus.Document = gdoc;
            rtbStatus.Document.Blocks.Clear();
        }

        /// <summary>
        /// Each caption is the English text passed as a key to PopulateMultilangual.
        /// </summary>
        private void translate()
        {
            this.Title = clsFuncs.PopulateMultilangual("Transfer Time Zone");
            tblReplace.Text = clsFuncs.PopulateMultilangual("Replace All Time Zone");
            grpLog.Header = clsFuncs.PopulateMultilangual("Status");
            tblSearch.Text = clsFuncs.PopulateMultilangual("Search");
            btnOK.Content = clsFuncs.PopulateMultilangual("Transfer");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Close");
        }

        /// <summary>
        /// Expects DeviceTreeView to already hold at least one item; the cast of Items[0] gives
        /// null otherwise and the next style assignment throws.
        /// </summary>
        private void InitDeviceTree()
        {
            clsFuncs.ImportCheckboxTreeStyle(DeviceTreeView);
            DeviceTreeView.ItemContainerStyle = this.FindResource("CheckboxTreeViewItemStyle" + AppLib.IngressLib.SystemSettings.ThemeName) as Style;
            //populate device
            TreeViewItem item = DeviceTreeView.Items[0] as TreeViewItem;
            // The style name is built from the theme name, so each theme must define a matching
            // resource.
            item.ItemContainerStyle = this.FindResource("CheckboxTreeViewItemHeaderStyle" + AppLib.IngressLib.SystemSettings.ThemeName) as Style;
            clsFuncs.Tree_Collapse(item);
            // Every device under the first top-level node starts ticked; the checkbox handler
            // below passes true when a box is about to become ticked.
            clsFuncs.Tree_SelectItems(item, true);

            // A second top-level node, marked as ADMS, is collapsed but left with its default tick
            // state.
            if (DeviceTreeView.Items.Count > 1)
            {
                //adms
                TreeViewItem item1 = DeviceTreeView.Items[1] as TreeViewItem;
                clsFuncs.Tree_Collapse(item1);
            }
        }

        /// <summary>
        /// Builds the time-set tree: one root, then a child for each time set and each holiday time
        /// zone. Each item's Tag is an object array laid out as {id, group, value, type}. Type is
        /// "TimeZone" or "Holiday", which TZList uses to pick the query, and the id is what gets
        /// transferred.
        /// </summary>
        private void InitTask()
        {
            try
            {
                TreeViewItem itemTimeSetRoot = clsFuncs.Controller_CreateTreeViewItem(clsFuncs.PopulateMultilangual("Time Zone"), AppLib.IngressLib.SystemSettings.ThemeName, true, false);
                // Id 0 marks the root; LoopingTimeSetTreeview skips any item whose first Tag
                // element is "0".
                itemTimeSetRoot.Tag = new object[] { 0, clsFuncs.PopulateMultilangual("Root"), "Disable", "" };

                TimeSetTreeView.ItemContainerStyle = this.FindResource("CheckboxTreeViewItemStyle" + AppLib.IngressLib.SystemSettings.ThemeName) as Style;
                TimeSetTreeView.Items.Add(itemTimeSetRoot);
                using (DataTable dtTimeSet = clsSQL.Access_GetTimeSet())
                {
                    if (dtTimeSet != null && dtTimeSet.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtTimeSet.Rows)
                        {
                            // Convert.ToInt32 throws on a DBNull id. The catch below then logs it
                            // and the tree keeps only the items added so far.
                            int TimeSetID = Convert.ToInt32(dr["TimeSetID"]);
                            TreeViewItem itemTimeSet = clsFuncs.Controller_CreateTreeViewItem(dr["TimeSetName"].ToString(), AppLib.IngressLib.SystemSettings.ThemeName, true, false);
                            itemTimeSet.Tag = new object[] { TimeSetID, dr["Group"].ToString(), dr["StandardTimeZone"].ToString(), "TimeZone" };
                            itemTimeSetRoot.Items.Add(itemTimeSet);
                        }
                    }
                }

                using (DataTable dtHolidayTimeZone = clsSQL.Access_GetHolidayTimeZone())
                {
                    if (dtHolidayTimeZone != null && dtHolidayTimeZone.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtHolidayTimeZone.Rows)
                        {
                            int HolidayTZID = Convert.ToInt32(dr["HolidayTZID"]);
                            TreeViewItem itemHoliday = clsFuncs.Controller_CreateTreeViewItem(dr["HolidayTZName"].ToString(), AppLib.IngressLib.SystemSettings.ThemeName, true, false);
                            // Element 2 holds the holiday segment id here, while time sets hold
                            // StandardTimeZone; only elements 0 and 3 are read back by
                            // LoopingTimeSetTreeview.
                            itemHoliday.Tag = new object[] { HolidayTZID, dr["Group"].ToString(), dr["HolidayTZSegID"].ToString(), "Holiday" };
                            itemTimeSetRoot.Items.Add(itemHoliday);
                        }
                    }
                }

                //count children
                clsFuncs.Tree_CountChildren(itemTimeSetRoot, itemTimeSetRoot.Items.Count, " TimeSet exist");
                //insert style
                itemTimeSetRoot.ItemContainerStyle = this.FindResource("CheckboxTreeViewItemHeaderStyle" + AppLib.IngressLib.SystemSettings.ThemeName) as Style;
                itemTimeSetRoot.IsExpanded = true;

                clsFuncs.Tree_Collapse(itemTimeSetRoot);
                // All time-zone entries start ticked.
                clsFuncs.Tree_SelectItems(itemTimeSetRoot, true);

                rtbStatus.Document.Blocks.Clear();
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so the window still opens, possibly with an
                // incomplete time-set tree.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winAccessEvents>InitTask", "1065", ex.Message);
            }
        }

        /// <summary>
        /// False shows the wait cursor and locks the trees, the replace box and both buttons while
        /// a transfer runs; true undoes this. The search box is not touched.
        /// </summary>
        private void EnableForm(bool bFlag)
        {
            this.Cursor = bFlag == true ? Cursors.Arrow : Cursors.Wait;
            DeviceTreeView.IsEnabled = bFlag;
            TimeSetTreeView.IsEnabled = bFlag;
            chkReplace.IsEnabled = bFlag;
            btnOK.IsEnabled = bFlag;
            btnCancel.IsEnabled = bFlag;
        }

        /// <summary>
        /// Validates the selection, then starts the background transfer and returns at once;
        /// completion is handled in RunWorkerCompleted.
        /// </summary>
        private void TransferAction()
        {
            bool isADMS = false;
            List<DeviceInfo> _device = new List<DeviceInfo>();
            // Returns the ticked devices and sets isADMS through the ref argument when the ADMS
            // node is selected.
            _device = clsFuncs.Tree_GetDevices(DeviceTreeView, ref isADMS);

            // dt has one row per ticked entry, holding its type and its id in StandardTZ.
            DataTable dt = TimeSetList();
            // dtTimeZone holds the time-zone rows from the database for those ids, and it is what
            // the SDK path writes to devices.
            var dtTimeZone = TZList(dt);

            // Only holiday selections are copied here, with StandardTZ first holding the holiday
            // id. The ADMS step later rewrites each row with the matching segment values, and the
            // other two columns stay empty until then.
            DataTable dtNewTimeSet = new DataTable();
            dtNewTimeSet.Columns.Add("StandardTZ", typeof(string));
            dtNewTimeSet.Columns.Add("StandardTZSegID", typeof(string));
            dtNewTimeSet.Columns.Add("TimeSetID", typeof(string));

            DataRow drDT;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["TimeSetType"].ToString() == "Holiday")
                {
                    drDT = dtNewTimeSet.NewRow();
                    drDT["StandardTZ"] = dr["StandardTZ"];
                    dtNewTimeSet.Rows.Add(drDT);
                }
            }

            // A run needs at least one device or the ADMS node, and at least one ticked time-zone
            // entry.
            if (_device.Count == 0 && !isADMS)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No Employee have been selected"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else if (dt.Rows.Count == 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("No TimeZone have been selected"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                //-------------- START ---------------
                UpdateDelegate updatePbDelegate = null;

                // One step per device plus one for ADMS; for example, 3 devices and ADMS give a
                // maximum of 4.
                barProgressDevice.Maximum = _device.Count + (isADMS == true ? 1 : 0);
                this.UpdatePbDevice(updatePbDelegate, 0);

                barProgressDevice.Visibility = Visibility.Visible;
                EnableForm(false);

                var _task = new List<Task>();
                // Starts at 1 so the first finished device moves the bar to 1.
                int iPercentCount = 1;
                int iFailed = 0;
                bool isReplace = false;
                // Read here on the UI thread because the worker thread may not touch WPF controls.
                isReplace = this.chkReplace.IsChecked == true;
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += delegate
                    {
                        // Called at the start of DoWork so it runs on the worker thread before any
                        // device work.
                        clsFuncs.InitThread();

                        // A setting of 0 or 1 processes devices one after another. A setting of,
                        // for example, 4 lets up to four devices be worked on at once.
                        if (AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK <= 1)
                        {
                            foreach (DeviceInfo device in _device)
                            {
                                // Copies the loop variable into a local before it is passed on.
                                var newDevice = device;
                                Machine_Action(newDevice, dtNewTimeSet, dtTimeZone, isReplace, ref iFailed);
                                this.UpdatePbDevice(updatePbDelegate, iPercentCount);
                                iPercentCount += 1;
                            }
                        }
                        else
                        {
                            // The semaphore stays alive only inside this using block, which is why
                            // the polling loop below waits for every task before leaving it.
                            using (var concurrencySemaphore = new SemaphoreSlim(AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK))
                            {
                                foreach (DeviceInfo device in _device)
                                {
                                    var newDevice = device;
                                    // A task is queued for each device at once, and each one
                                    // blocks on Wait until one of the ConcurrentConnectSDK slots
                                    // is free.
                                    var task = Task.Factory.StartNew(() =>
                                    {
                                        //Concurrency control
                                        concurrencySemaphore.Wait();
                                        try
                                        {
                                            Machine_Action(newDevice, dtNewTimeSet, dtTimeZone, isReplace, ref iFailed);
                                        }
                                        finally
                                        {
                                            // Released in finally so a slot is always handed back
                                            // even if Machine_Action throws.
                                            concurrencySemaphore.Release();
                                        }
                                    });
                                    _task.Add(task);
                                }

                                // Polls without sleeping: each pass finds one completed task,
                                // advances the bar and removes it, and the loop ends when the list
                                // is empty.
                                while (true)
                                {
                                    foreach (var task in _task)
                                    {
                                        if (task.IsCompleted)
                                        {
                                            this.UpdatePbDevice(updatePbDelegate, iPercentCount);
                                            // The break right after Remove leaves the foreach
                                            // before the changed list is enumerated again.
                                            _task.Remove(task);
                                            iPercentCount += 1;
                                            break;
                                        }
                                    }
                                    if (_task.Count == 0) { break; }
                                }
                            }
                        }
                    };

                    // Runs on the UI thread, because the worker was started from it, so controls
                    // can be updated directly here. ADMS work happens only after all SDK devices
                    // have finished.
                    bw.RunWorkerCompleted += async delegate
                    {
                        if (isADMS)
                        {
                            // Uses the ADMS credentials and domain held by MainWindow.
                            bool isLoggedIn = await ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);
                            if (isLoggedIn)
                            {
                                // Re-reads the time-set table to map each selected holiday id onto
                                // its time segment.
                                using (var db = clsSQL.Access_GetTimeSet())
                                {
                                    for (int row = 0; row < dtNewTimeSet.Rows.Count; row++)
                                    {
                                        // The filter compares the timeSetSeg column with the
                                        // holiday id; each id must match at least one row, and
                                        // only the first match g[0] is used.
                                        var g = db.Select("timeSetSeg = " + dtNewTimeSet.Rows[row]["StandardTZ"]?.ToString() + "");
                                        dtNewTimeSet.Rows[row]["StandardTZ"] = g[0]["timeSetSeg"].ToString();
                                        dtNewTimeSet.Rows[row]["StandardTZSegID"] = g[0]["timeSetSegID"].ToString();
                                        dtNewTimeSet.Rows[row]["TimeSetID"] = g[0]["TimeSetID"].ToString();
                                    }
                                    // The SDK failure count is kept and the ADMS result, 0 or 1,
                                    // is added to it.
                                    var failedAction = iFailed;
                                    var res = await Machine_ADMS_Action(dtNewTimeSet, dtTimeZone, isReplace);
                                    iFailed = failedAction + res;
                                }
                            }
                            else
                            {
                                ShowCurrentUpdateStatus("System", clsFuncs.PopulateMultilangual("Login ADMS Failed"), true);
                            }
                        }
                        //-------------- END ---------------

                        //Restore back 
                        ShowCurrentUpdateStatus("", "", false);
                        // Reached whether or not ADMS ran, so the form is always unlocked at the
                        // end.
                        barProgressDevice.Visibility = Visibility.Hidden;
                        EnableForm(true);
                        string strFailMsg = string.Empty;
                        // For example, with iFailed = 2 the message adds a second paragraph with
                        // {0} replaced by 2.
                        if (iFailed > 0) strFailMsg = clsFuncs.PopulateMultilangual("Selected Devices transferred, Done.") + "\r\n\r\n" + clsFuncs.PopulateMultilangual("There have been {0} transfer failed ").Replace("{0}", iFailed.ToString());
                        else strFailMsg = clsFuncs.PopulateMultilangual("Selected Devices transferred, Done.");

                        MainWindow.ShowMessageBox(strFailMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    };
                    bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Transfers to one device, either as a server command for controllers or through a direct
        /// SDK connection. Each failure path adds exactly one to iFailed.
        /// </summary>
        private void Machine_Action(DeviceInfo device, DataTable dtNewTimeSet, DataTable dtTimeZone, bool isReplace, ref int iFailed)
        {
            bool bSuccess = false;
            bool isAllSD = true;
            string Sdk_Device_TimeZone = string.Empty;
            string Client_Device_TimeZone = string.Empty;

            try
            {
                if (!clsFuncs.IsValidDevice(device.DeviceID))
                {
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Invalid Device"), true);
                    iFailed += 1;
                    return;
                }
                // Controllers (flagged "1") are not reached through the SDK. A command string is
                // built and sent through the server, and the method returns before any direct
                // connection is made.
                if(device.ControllerFlag == "1")
                {
                    // Without replace, a delete command for the device's time zones comes first,
                    // followed by the "#" separator.
                    if (!isReplace)
                        Client_Device_TimeZone = Client.Client_DelTimezone(device.DeviceID, "") + "#";

                    // Built from the holiday rows in dtNewTimeSet, then joined by "#" with the
                    // door active time-zone command.
                    Sdk_Device_TimeZone = clsFuncs.Controller_GetTimeZoneFromDataTable(dtNewTimeSet);
                    Sdk_Device_TimeZone = Sdk_Device_TimeZone + "#" + Client.Client_UpdateDoorDetails_SetDoorActiveTimezone(device.DeviceID);

                    Client_Device_TimeZone += Client.Client_SetTimezone(device.DeviceID, Sdk_Device_TimeZone);
                    // An empty composed string means nothing could be built,
                    // so nothing is sent and the device counts as failed.
                    if (Client_Device_TimeZone != string.Empty)
                    {
                        MainWindow.SendCommandToServer(Client_Device_TimeZone);
                        ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Set Devices TimeZone to SDK") + " " + clsFuncs.PopulateMultilangual("Done."), false);
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblControllerAction.ToString(), "Transfer Device Time Zone", device.DeviceID.ToString(), device.DeviceName, "", "", "", "");
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Set Devices TimeZone to SDK") + " " + clsFuncs.PopulateMultilangual("Compose data transfer failed."), true);
                        iFailed += 1;
                    }

                    return;
                }
                // A new SDK object is made for each call, so concurrent tasks never share a
                // connection.
                zkemkeeper.CZKEMClass s_Device = new zkemkeeper.CZKEMClass();

                ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Set Devices TimeZone from SDK"), false);
                bSuccess = clsFuncs.ConnectDevice(s_Device, device);
                if (bSuccess)
                {
                    string serialNumber = string.Empty;
                    // The serial number read from the device is needed for the activation check.
                    s_Device.GetSerialNumber(device.MachineNo, out serialNumber);
                    if (!clsFuncs.IsDeviceActivationValid(device.DeviceID, serialNumber))
                    {
                        ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("SDK Not Activated"), true);
                        // Disconnects before leaving so the device is not left connected.
                        s_Device.Disconnect();
                        iFailed += 1;
                        return;
                    }
                    else
                    {
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblControllerAction.ToString(), "Transfer Device Time Zone", device.DeviceID.ToString(), device.DeviceName, "", "", "", "");
                    }

                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Disabling device..."), false);
                    // Disabling depends on the IsEnableDeviceWorkingStatus setting, but the device
                    // is re-enabled below either way.
                    if (AppLib.IngressLib.SystemSettings.IsEnableDeviceWorkingStatus) s_Device.EnableDevice(device.MachineNo, false);

                    // Without replace, "0" is written to time-zone indexes 1 through 48 before the
                    // selected zones are written.
                    if (!isReplace)
                    {
                        for (int i = 1; i < 49; i++)
                        {
                            s_Device.SetTZInfo(device.MachineNo, i, "0");
                        }
                    }

                    // Each row's TimeSetID is the slot index on the device and StandardTZ is the
                    // value written there. A failed write marks the device as failed, but the
                    // remaining rows are still written.
                    foreach (DataRow dr in dtTimeZone.Rows)
                    {
                        string strVal = dr["StandardTZ"].ToString();
                        int SD_timesetID = Convert.ToInt32(dr["TimeSetID"]);
                        if (!s_Device.SetTZInfo(device.MachineNo, SD_timesetID, strVal)) isAllSD = false;
                    }

                    if (isAllSD) ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Time Zone {0}").Replace("{0}", clsFuncs.PopulateMultilangual("Done.")), false);
                    else
                    {
                        // Counts one failure per device however many rows failed.
                        iFailed += 1;
                        ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Time Zone Failed."), true);
                    }

                    // Re-enabled and disconnected on partial failure too.
                    s_Device.EnableDevice(device.MachineNo, true);
                    s_Device.Disconnect();
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Enabling device... Done."), false);
                }
                else
                {
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Unable to connect this device"), true);
                    iFailed += 1;
                }
            }
            catch (Exception ex)
            {
                // Any exception counts the device as failed once and is logged with the full
                // exception text.
                ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Failed."), true);
                iFailed += 1;
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferDevice>Machine_Action", "1066", ex.ToString());
            }
        }

        /// <summary>
        /// Pushes the selected time segments to ADMS and returns the number of failures, 0 or 1.
        /// </summary>
        private async Task<int> Machine_ADMS_Action(DataTable dtTimeSet, DataTable dtTimeZone, bool isReplace)
        {
            int iFailed = 0;
            bool isAllSD = true;
            try
            {
                List<AdmsAccTimeSeg> lstTimeSeg;
                // Without replace, the existing segments are fetched and deleted before the new
                // ones are added.
                if(!isReplace)
                {
                    var tsListing = await ADMSapi.GetAllAccTimeSeg();
                    var remIds = tsListing;
                    tsListing = null;
                    var ids = "";
                    // Indexing starts at 1, and ids is a comma-joined list with a trailing comma;
                    // for segments a, b, c the list is "b,c,".
                    for (int i = 1; i < remIds.Count; i++)
                    {
                        ids = ids + remIds[i].id + ",";
                    }

                    var isDeleted = await ADMSapi.DeleteAccTimeSeg(ids);
                    remIds = null;
                    ids = null;
                }
                
                // Built from both tables, and paired below with dtTimeSet rows by index.
                lstTimeSeg = Function.ADMS_GetTimeZoneFromDataTable(dtTimeSet, dtTimeZone);
                for (int i = 0; i < lstTimeSeg.Count; i++)
                {
                    // Without replace, the id is cleared so each segment is added as new; with
                    // replace, the existing id is sent.
                    if (!isReplace) lstTimeSeg[i].id = "";
                    lstTimeSeg[i].companyId = ADMSapi.CompanyId;
                    string newID = await ADMSapi.AddAccTimeSeg(lstTimeSeg[i]);
                    if (!string.IsNullOrEmpty(newID)) {
                        // When the service returns an id that differs from the local TimeSetID,
                        // the local record keeps it to keep both sides matched. Rows are
                        // paired by index, so lstTimeSeg and dtTimeSet must stay in the same
                        // order.
                        if (newID != dtTimeSet.Rows[i]["TimeSetID"].ToString())
                        {
                            Function.Access_UpdateTimeSet(dtTimeSet.Rows[i]["TimeSetID"].ToString(), newID);
                        }
                    }
                    // An empty id from AddAccTimeSeg marks the whole pass as failed, but the
                    // remaining segments are still sent.
                    if (newID == "") isAllSD = false;
                    newID = null;
                }

                if (isAllSD) ShowCurrentUpdateStatus("System", clsFuncs.PopulateMultilangual("Time Zone {0} (ADMS)").Replace("{0}", clsFuncs.PopulateMultilangual("Done.")), false);
                else
                {
                    // The whole ADMS pass counts as a single failure.
                    iFailed += 1;
                    ShowCurrentUpdateStatus("System", clsFuncs.PopulateMultilangual("Time Zone Failed. (ADMS)"), true);
                }
                lstTimeSeg = null;

            }
            catch (Exception ex)
            {
                ShowCurrentUpdateStatus("System", clsFuncs.PopulateMultilangual("Failed. (ADMS)"), true);
                iFailed += 1;
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferDevice>Machine_ADMS_Action", "1066", ex.ToString());
            }

            return iFailed;
        }

        /// <summary>
        /// Returns a table with one row per ticked entry under the time-set root, holding its type
        /// and its id in StandardTZ. On an exception it logs and returns the rows gathered so far.
        /// </summary>
        DataTable TimeSetList()
        {
            DataTable dtTimeSetList = new DataTable();
            dtTimeSetList.Columns.Add("TimeSetType", typeof(string));
            dtTimeSetList.Columns.Add("StandardTZ", typeof(string));

            try
            {
                // Expects the root built by InitTask at index 0.
                TreeViewItem root = (TreeViewItem)TimeSetTreeView.Items[0];
                foreach (TreeViewItem tv in root.Items)
                {
                    LoopingTimeSetTreeview(tv, dtTimeSetList);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferTimeSet>TimeSetList", "1059", ex.ToString());
            }
            return dtTimeSetList;
        }

        /// <summary>
        /// Walks the tree depth first and adds a row for each ticked item whose id is not "0",
        /// using Tag elements 3 and 0.
        /// </summary>
        void LoopingTimeSetTreeview(TreeViewItem tvi, DataTable dt)
        {
            if(((object[])tvi.Tag)[0].ToString() != "0")
            {
                // Tree_GetCheckbox must find a checkbox in the item, because the result is used
                // without a null check.
                CheckBox chk = clsFuncs.Tree_GetCheckbox(tvi);
                if (chk.IsChecked == true)
                {
                    DataRow dr = dt.NewRow();
                    dr["TimeSetType"] = ((object[])tvi.Tag)[3].ToString();
                    dr["StandardTZ"] = ((object[])tvi.Tag)[0].ToString();
                    dt.Rows.Add(dr);
                }
            }


            foreach (TreeViewItem tv in tvi.Items)
            {
                LoopingTimeSetTreeview(tv, dt);
            }
        }

        /// <summary>
        /// Merges the database rows for each ticked entry into one table, using the time-zone query
        /// or the holiday query depending on the type. Merge also adds columns that are missing, so
        /// with no ticked entries the result has neither rows nor columns.
        /// </summary>
        DataTable TZList(DataTable dtTimeSetList)
        {
            using (DataTable retTable = new DataTable())
            {
                foreach (DataRow dr in dtTimeSetList.Rows)
                {
                    if (dr["TimeSetType"].ToString() == "TimeZone")
                    {
                        retTable.Merge(clsSQL.Access_GetTimeZone_ByTimeSetID(dr["StandardTZ"].ToString()));
                    }
                    else if (dr["TimeSetType"].ToString() == "Holiday")
                    {
                        retTable.Merge(clsSQL.Access_GetHolidayTimeZone_TZ(dr["StandardTZ"].ToString()));
                    }
                }
                return retTable;
            }
        }

        /// <summary>
        /// Can be called from either thread. Dispatcher.Invoke sets the bar's Value on the UI
        /// thread synchronously at Background priority, and the del argument is replaced here, so
        /// callers may pass null.
        /// </summary>
        private void UpdatePbDevice(UpdateDelegate del, int value)
        {
            try
            {
                del = delegate (DependencyProperty dp, Object _value)
                {
                    barProgressDevice.SetValue(dp, _value);
                };
                Dispatcher.Invoke(del, DispatcherPriority.Background, ProgressBarEdit.ValueProperty, (Double)value);
                WaitForRendering();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferDevice>UpdatePbDevice", "1000", ex.ToString());
            }
        }

        /// <summary>
        /// Queues a Background-priority callback that ends a nested frame, then pushes that frame.
        /// The current thread's dispatcher therefore runs all pending work of higher priority,
        /// rendering included, before this returns.
        /// </summary>
        private void WaitForRendering()
        {
            DispatcherFrame f = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object arg) { var frame = arg as DispatcherFrame; frame.Continue = false; }), f);
            Dispatcher.PushFrame(f);
        }
        /// <summary>
        /// Signature matches the arguments passed to Dispatcher.Invoke in UpdatePbDevice.
        /// </summary>
        private delegate void UpdateDelegate(DependencyProperty dp, Object value);


        #region UpdateStatus
        /// <summary>
        /// Lets ShowCurrentUpdateStatus requeue itself on the UI thread with the same arguments.
        /// </summary>
        private delegate void UpdateUIDelegate(string sTarget, string sMessage, bool isError);

        /// <summary>
        /// Empty target and message together do nothing; the end of a transfer uses this. Calls
        /// from other threads are requeued with BeginInvoke, so workers never wait for the UI.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError)
        {
            if (sTarget == "" && sMessage == "") return;

            if (!base.Dispatcher.CheckAccess())
            {
                base.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(ShowCurrentUpdateStatus), sTarget, sMessage, isError);
            }
            else
            {
                try
                {
                    bullet = new Paragraph();
                    bullet.LineHeight = 0.5;

                    // A "System" target shows only that word, in black, whatever sMessage and
                    // isError hold.
                    if (sTarget == "System")
                    {
                        bullet.Foreground = Brushes.Black;
                        bullet.Inlines.Add(sTarget);
                    }
                    else
                    {
                        bullet.Foreground = (isError == true ? Brushes.Red : Brushes.Black);
                        // Other lines read as time, target, then message, for example "time -
                        // Door1: Done.", in red when isError is true.
                        bullet.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " - " + sTarget + ": " + sMessage);
                    }
                    // The first paragraph is appended; later ones go before FirstBlock so the
                    // newest line stays on top.
                    if (_first == 0)
                    {
                        gdoc.Blocks.Add(bullet);
                        _first++;
                    }
                    else
                        gdoc.Blocks.InsertBefore(gdoc.Blocks.FirstBlock, bullet);

                    WaitForRendering();

                }
                catch { }
            }
        }
        #endregion

        private void btnTransfer_Click(object sender, RoutedEventArgs e)
        {
            // Returns without transferring when MainWindow reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                // Only exceptions raised before the worker starts reach this catch; work on the
                // worker is handled inside Machine_Action.
                TransferAction();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferDevice>btnTransfer_Click", "1061", ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region TreeViewCheckbox
        /// <summary>
        /// A preview event fires before the checkbox toggles, so IsChecked still holds the old
        /// state: a ticked box unticks its children and an unticked one ticks them. Expects the
        /// layout CheckBox, then StackPanel, then TreeViewItem.
        /// </summary>
        private void CheckboxTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    CheckBox chk = e.Source as CheckBox;
                    StackPanel sp = chk.Parent as StackPanel;
                    TreeViewItem item = sp.Parent as TreeViewItem;
                    item.IsSelected = true;
                    if (chk.IsChecked == true)
                    {
                        clsFuncs.Tree_SelectItems(item, false);
                        clsFuncs.Tree_CountCheckedChild_InsertToHeader(item);
                    }
                    else
                    {
                        clsFuncs.Tree_SelectItems(item, true);
                        clsFuncs.Tree_CountCheckedChild_InsertToHeader(item);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPerson>CheckboxTreeView_PreviewMouseLeftButtonDown", "1005", ex.ToString());
            }
        }

        /// <summary>
        /// Selects the item under a right click, whether the click hit its checkbox, the item
        /// itself or its image.
        /// </summary>
        private void CheckboxTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    CheckBox chk = e.Source as CheckBox;
                    StackPanel sp = chk.Parent as StackPanel;
                    TreeViewItem item = sp.Parent as TreeViewItem;
                    item.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.TreeViewItem)
                {
                    TreeViewItem item = e.Source as TreeViewItem;
                    item.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.Image)
                {
                    Image img = e.Source as Image;
                    StackPanel sp = img.Parent as StackPanel;
                    TreeViewItem item = sp.Parent as TreeViewItem;
                    item.IsSelected = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Filters only the device tree, and any error is ignored.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                clsFuncs.Tree_Search(DeviceTreeView, txtSearch.Text);
            }
            catch { }
        }
        #endregion

    }
}
