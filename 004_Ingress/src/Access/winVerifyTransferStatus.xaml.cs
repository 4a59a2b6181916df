/*
 * Shows the doors tied to one verification type as a tree of door nodes with their reader devices,
 * lets the user tick doors, and then writes that verification type's weekly time-zone schedule to
 * every matching device through the zkemkeeper SDK. The constructor stores the caller's name, id
 * and door table, translates the captions and builds the tree, with GetVerifyCheckingMethodID
 * supplying the door IDs to load. The Start button calls TransferToDevice(int), which reads the
 * ticked doors through GetRecordTimeDoor and runs a BackgroundWorker. The worker calls the
 * per-device TransferToDevice overload either one device at a time or as Tasks gated by a
 * SemaphoreSlim. Every step is reported through ShowCurrentUpdateStatus, which moves the call onto
 * the UI thread and adds a line to rtbStatus, while UpdatePBarDelegateMethod moves the progress
 * bar. The failure counter is shared by reference across all device transfers and is read once the
 * worker completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winVerifyTransferStatus.xaml
    /// </summary>
    public partial class winVerifyTransferStatus : DXWindow
    {
        /// <summary>
        /// Has the same signature as ShowCurrentUpdateStatus, so that method can queue itself on
        /// the window's Dispatcher when it is called from a worker thread.
        /// </summary>
        delegate void UpdateStatusHandler(string sTarget, string sMessage, bool isError);

        /// <summary>
        /// Verification-type id from the caller. It loads the doors when the caller's door table is
        /// empty, and the Start button transfers it.
        /// </summary>
        int giVerify = 0;
        /// <summary>
        /// Stays 0 until the first status paragraph is appended. After that, each new paragraph is
        /// inserted at the top of the log, so the newest entry is shown first.
        /// </summary>
        int iDStart = 0;

        /// <summary>
        /// Set by Translanguage and used as the root node caption in LoadTreeView, so Translanguage
        /// must run first, as the constructor does.
        /// </summary>
        string gsDeviceCaption = string.Empty;
        string gsVerify = string.Empty;

        /// <summary>
        /// Door rows passed in by the caller. An empty table makes GetVerifyCheckingMethodID load
        /// every door linked to giVerify instead.
        /// </summary>
        DataTable dTableDoor = new DataTable();

        /// <summary>
        /// Becomes rtbStatus's document at the end of the constructor. ShowCurrentUpdateStatus then
        /// adds its paragraphs to it through rtbStatus.Document.
        /// </summary>
        FlowDocument FlowDoc = new FlowDocument();
        Paragraph paragraph = new Paragraph();

        public winVerifyTransferStatus(string sVerify, int iVerify, DataTable dTableDoor)
        {
            InitializeComponent();
            FormAppearance.SetCaptionAppearance(this);

            gsVerify = sVerify;
            giVerify = iVerify;
            this.dTableDoor = dTableDoor;

            // Translanguage runs before LoadTreeView because the root node header reads
            // gsDeviceCaption.
            Translanguage();
            LoadTreeView();

            rtbStatus.Document = FlowDoc;
            rtbStatus.Document.Blocks.Clear();
        }

        void Translanguage()
        {
            // The title is the caller's verification name, a space, and the translated "Transfer
            // Status".
            this.Title = gsVerify + " " + clsFuncs.PopulateMultilangual("Transfer Status");

            tblReplace.Text =                   clsFuncs.PopulateMultilangual("Replace transferred verification type in device");
            btnClose.Content =                  clsFuncs.PopulateMultilangual("Close");

            gsDeviceCaption = clsFuncs.PopulateMultilangual("All Devices");
        }

        /// <summary>
        /// Builds one root node, one child node per door returned by Door_GetList, and the door's
        /// devices beneath each door. Element 0 of each door node's Tag is the door ID, which
        /// GetRecordTimeDoor later reads back.
        /// </summary>
        void LoadTreeView()
        {
            try
            {
                Style treeStyle = this.FindResource(FormObject.TreeViewTypeHighLight) as Style;

                TreeViewItem nodeRoot = new TreeViewItem();
                nodeRoot.Header = FormProperty.AssignTreeElementInfo((int)TreeElementInfo.DeviceType, gsDeviceCaption, true, true);
                nodeRoot.Tag = new object[] { TreeElementInfo.DeviceType, gsDeviceCaption, null, FormObject.RootElement };
                nodeRoot.ItemContainerStyle = treeStyle;

                // Comma-separated door IDs, for example "2,5,9", or an empty string when no doors
                // are found.
                string sDoorList = GetVerifyCheckingMethodID(dTableDoor);
                // This local dTableDoor hides the field of the same name. Inside the using block
                // it means the queried door list, not the caller's table.
                using (DataTable dTableDoor = clsSQL.Door_GetList(sDoorList))
                using (DataTable dTableAllDevice = clsFuncs.GetAllDoorDevice())
                using (DataTable dTableDevice = clsSQL.Device_GetTransferList())
                {

                    foreach (DataRow rDoor in dTableDoor.Rows)
                    {
                        TreeViewItem node = new TreeViewItem();
                        node.ItemContainerStyle = treeStyle;

                        node.Tag = new object[] { rDoor[FormObject.TableDoorID], rDoor[FormObject.TableDoorName], "", FormObject.NodeElements.ParentConsole.ToString(), FormObject.NodeElements.ParentConsole };

                        // The door's access mode picks the DoorIN or the DoorOUT element type for
                        // its header.
                        if (rDoor[FormObject.TableDoorAccessMode].ToString() == AppLib.IngressLib.SystemObject.Access_IN)
                            node.Header = FormProperty.AssignTreeElementInfo((int)TreeElementInfo.DoorIN, rDoor[FormObject.TableDoorName].ToString(), true, true);
                        else
                            node.Header = FormProperty.AssignTreeElementInfo((int)TreeElementInfo.DoorOUT, rDoor[FormObject.TableDoorName].ToString(), true, true);

                        // The filter is built as text, for example DoorID = '5', to pick this
                        // door's devices out of all door devices.
                        DataRow[] dRead = dTableAllDevice.Select(FormObject.TableDeviceDoorID + " = '" + rDoor[FormObject.TableDoorID].ToString() + "'");
                        foreach (DataRow r in dRead)
                        {
                            // Under a controller-type door, each device is added offline (grey)
                            // without a transfer-status lookup. Under other doors, the device's
                            // row in Device_GetTransferList decides.
                            if (rDoor[FormObject.TableDoorDeviceType].ToString() == FormObject.OPTypeController)
                            {
                                LoadDeviceNode(node, treeStyle, r[FormObject.TableDeviceID].ToString(),
                                               FormObject.TreeDeviceTypeReader,
                                               r[FormObject.TableDeviceName].ToString(), false, r[FormObject.TableDeviceIPAddr].ToString(), 
                                               r[FormObject.TableDeviceModel].ToString(), r[FormObject.TableDeviceSerialNo].ToString());
                            }
                            else
                            {
                                DataRow[] dRead2 = dTableDevice.Select(FormObject.TableVerDeviceDevice_ID + " = '" + r[FormObject.TableDeviceID] + "'");
                                // A device with no row in the transfer list gets no node at all.
                                if (dRead2.Length > 0)
                                {
                                    // The device is shown online only when its transfer code is
                                    // neither the error status nor the unknown status.
                                    if (dRead2[0][FormObject.TableVerDeviceCode].ToString() != FormObject.StatusError &&
                                        dRead2[0][FormObject.TableVerDeviceCode].ToString() != FormObject.StatusUnknown)
                                        LoadDeviceNode(node, treeStyle, r[FormObject.TableDeviceID].ToString(),
                                                       FormObject.TreeDeviceTypeReader,
                                                       r[FormObject.TableDeviceName].ToString(), true, r[FormObject.TableDeviceIPAddr].ToString(),
                                                       r[FormObject.TableDeviceModel].ToString(), r[FormObject.TableDeviceSerialNo].ToString());
                                    else
                                        LoadDeviceNode(node, treeStyle, r[FormObject.TableDeviceID].ToString(),
                                                       FormObject.TreeDeviceTypeReader,
                                                       r[FormObject.TableDeviceName].ToString(), false, r[FormObject.TableDeviceIPAddr].ToString(),
                                                       r[FormObject.TableDeviceModel].ToString(), r[FormObject.TableDeviceSerialNo].ToString());
                                }
                            }
                        }

                        nodeRoot.Items.Add(node);
                    }
                }

                // The root is attached only after all door nodes are built. An exception earlier
                // in the method leaves the tree empty, and GetRecordTimeDoor then returns an empty
                // list.
                DoorTreeView.Items.Add(nodeRoot);
                DoorTreeView.ItemContainerStyle = treeStyle;

                nodeRoot.IsExpanded = true;
                // Expands everything and ticks every checkbox, so all doors are selected until the
                // user unticks some.
                TreeViewHighLight.RecursiveExpandSelect(nodeRoot);
                TreeViewHighLight.SetAllCheckBoxSelection(nodeRoot, true);

                rtbStatus.Document.Blocks.Clear();
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winDevice.LoadTreeView", "LoadTreeView : ", ex.ToString());
            }
        }

        /// <summary>
        /// Adds one device node under parentnode. Its Tag order is id, name, NodeElements.Node, an
        /// empty string, and the device type. Callers in this window all pass
        /// FormObject.TreeDeviceTypeReader.
        /// </summary>
        protected void LoadDeviceNode(TreeViewItem parentnode, Style treeStyle, string iddevice, string deviceType, string deviceName, bool isOnline,
                                      string sIPAddr, string sModel, string sSerial)
        {
            TreeViewItem node = new TreeViewItem();
            node.Tag = new object[] { iddevice, deviceName, FormObject.NodeElements.Node, "", deviceType };
            node.ItemContainerStyle = treeStyle;
            // The tooltip shows IP, model and serial, plus the IniStates text only when the device
            // is online.
            node.ToolTip = FormProperty.GenerateControllerToolTip(sIPAddr, sModel, sSerial, isOnline == true ? AppLib.IngressLib.SystemObject.IniStates : "");

            // iComm headers ignore isOnline and Palm headers are always grey. Other device types
            // are grey only when offline.
            if (deviceType == FormObject.TreeDeviceTypeIComm)
            {
                node.Header = FormProperty.AssignTreeElementInfo((int)TreeElementInfo.iComm, deviceName, false, false);
            }
            else if (deviceType == FormObject.TreeDeviceTypePalm)
            {
                node.Header = FormProperty.AssignTreeElementInfo((int)TreeElementInfo.Palm, deviceName, false, false, Brushes.Gray);
            }
            else
            {
                if (isOnline)
                    node.Header = FormProperty.AssignTreeElementInfo((int)TreeElementInfo.Device, deviceName, false, false);
                else
                    node.Header = FormProperty.AssignTreeElementInfo((int)TreeElementInfo.Device, deviceName, false, false, Brushes.Gray);
            }

            // node.Items.Count is 0 for the new node, so the image index property is set to 0.
            DISetPropertyValue.ForDependencyProperty(node, node.Items.Count, FormObject.TreeNodeIndex4Image);
            parentnode.Items.Add(node);
            parentnode.IsExpanded = true;
        }

        /// <summary>
        /// Joins the DoorID column into a comma list. If the given table has no rows, it queries
        /// the doors for giVerify instead. For example, rows 2 and 5 build "2,5," and the trim
        /// gives "2,5". No rows at all gives "". On an exception, the text built so far is returned
        /// as it stands.
        /// </summary>
        string GetVerifyCheckingMethodID(DataTable dTable)
        {
            string s = string.Empty;

            try
            {
                if (dTable.Rows.Count == 0)
                {
                    dTable = clsSQL.Access_GetVerifyType_Door(giVerify.ToString());
                    foreach (DataRow r in dTable.Rows)
                        s = s + r[FormObject.TableDoorID].ToString() + ",";
                }
                else
                {
                    foreach (DataRow r in dTable.Rows)
                        s = s + r[FormObject.TableDoorID].ToString() + ",";
                }

                // Removes the trailing comma, but only when something was appended.
                s = s != string.Empty ? s.Remove(s.Length - 1, 1) : s;
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winVerifyTransferStatus GetVerifyCheckingMethod",
                    "GetVerifyCheckingMethodID : ", ex.ToString());
            }

            return s;
        }

        /// <summary>
        /// Disables the inputs while a transfer runs. RunWorkerCompleted turns them back on.
        /// </summary>
        void SetControlEnabled(bool enable)
        {
            chkReplace.IsEnabled = enable;
            btnClose.IsEnabled = enable;
            btnStart.IsEnabled = enable;
            DoorTreeView.IsEnabled = enable;
        }

        /// <summary>
        /// Starts a transfer of verification type iVerify to the devices under the ticked doors. It
        /// returns as soon as the worker starts. The results arrive in the status log and, at the
        /// end, in a message box.
        /// </summary>
        public void TransferToDevice(int iVerify)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            bool bReplace = false;
            string sDoorList = string.Empty;
            string sDeviceList = string.Empty;

            // iFailed is passed by ref into every per-device call and read in RunWorkerCompleted.
            // iPercentCount drives the progress bar value.
            int iFailed = 0, iPercentCount = 0;

            try
            {
                // An empty result means no door is ticked, or the tree could not be read. Either
                // way the user is told to select a door.
                sDoorList = GetRecordTimeDoor();

                if (sDoorList == string.Empty)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Transfer failed : Please select door for transferring"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The null delegate only fills the parameter, because UpdatePBarDelegateMethod
                // builds its own. This call resets the bar to 0.
                UpdatePBarDelegate updatePbDelegate = null;
                UpdatePBarDelegateMethod(updatePbDelegate, 0);

                barProgressDevice.Visibility = Visibility.Visible;
                List<Task> _task = new List<Task>();

                // The checkbox is read on the UI thread before the worker starts, and the worker
                // lambda captures the value.
                bReplace = chkReplace.IsChecked == true ? true : false;
                SetControlEnabled(false);
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (s, args) =>
                    {

                        FormNavigation.DetailBoxHide();

                        // The single verification row is converted once, and the same
                        // PerDayVerType is sent to every device.
                        var perDayVerType = clsFuncs.ConvertVerType(clsSQL.Access_GetVerify_Single(iVerify.ToString()).Rows[0]);

                        // Access_GetVerify_DeviceList fills sDeviceList through ref, and
                        // Device_Get then loads those devices. Swapping these two calls would pass
                        // an empty list.
                        using (var dTableVer_Device = clsSQL.Access_GetVerify_DeviceList(iVerify.ToString(), sDoorList, ref sDeviceList))
                        using (DataTable dTable = clsSQL.Device_Get(sDeviceList))
                        {
                            // The maximum is the number of verification-device rows. The bar is
                            // set synchronously on the UI thread.
                            Dispatcher.Invoke(() => { barProgressDevice.Maximum = dTableVer_Device.Rows.Count; });

                            // A ConcurrentConnectSDK of 1 or less runs the devices one after
                            // another on the worker thread. A larger value, for example 4, lets at
                            // most 4 per-device transfers run at once, and the other tasks wait on
                            // the semaphore.
                            if (AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK <= 1)
                            {
                                foreach (DataRow r in dTableVer_Device.Rows)
                                {
                                    DataRow[] dR = dTable.Select(FormObject.TableDeviceID + " = '" + r[FormObject.TableValidDeviceDeviceColumn].ToString() + "'");

                                    if (dR.Length > 0)
                                    {
                                        DeviceInfo objDevice = clsFuncs.GetDeviceInfo(dR[0]);
                                        TransferToDevice(objDevice, perDayVerType, bReplace, ref iFailed);
                                    }

                                    // The count also advances for rows whose device was not found,
                                    // so in this path the bar reaches its maximum.
                                    iPercentCount++;
                                    UpdatePBarDelegateMethod(updatePbDelegate, iPercentCount);
                                }
                            }

                            else //If the device's SDK is not synchronous, Using Task Parallel Library (Multithreaded Connection)
                            {
                                using (var concurrencySemaphore = new SemaphoreSlim(AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK))
                                {
                                    foreach (DataRow r in dTableVer_Device.Rows)
                                    {
                                        DataRow[] dR = dTable.Select(FormObject.TableDeviceID + " = '" + r[FormObject.TableValidDeviceDeviceColumn].ToString() + "'");
                                        if (dR.Length > 0)
                                        {
                                            // objDevice is declared inside the loop, so each
                                            // task's closure gets its own device.
                                            DeviceInfo objDevice = clsFuncs.GetDeviceInfo(dR[0]);

                                            Task task = Task.Factory.StartNew(() =>
                                            {
                                                concurrencySemaphore.Wait();
                                                try
                                                {
                                                    TransferToDevice(objDevice, perDayVerType, bReplace, ref iFailed);
                                                }
                                                finally
                                                {
                                                    concurrencySemaphore.Release();
                                                }
                                            }
                                            );

                                            _task.Add(task);
                                        }
                                    }

                                    // Polls until every task has finished. Each pass counts and
                                    // removes the first completed task it finds. The break after
                                    // Remove leaves the foreach before the modified list is
                                    // enumerated again. In this path, only rows with a matching
                                    // device create a task and advance the bar.
                                    while (true)
                                    {
                                        foreach (Task t in _task)
                                        {
                                            DoEvents();
                                            if (t.IsCompleted)
                                            {
                                                iPercentCount++;
                                                UpdatePBarDelegateMethod(updatePbDelegate, iPercentCount);
                                                _task.Remove(t);
                                                break;
                                            }
                                        }

                                        if (_task.Count == 0)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    };

                    //Work completed
                    worker.RunWorkerCompleted += (s, args) =>
                    {
                        // Adds the finished marker line to the log before the bar is hidden and
                        // the controls are enabled again.
                        ShowCurrentUpdateStatus(TreeViewHighLight.FinishedBackup, "", false);
                        barProgressDevice.Visibility = Visibility.Hidden;
                        SetControlEnabled(true);

                        string sMsg = string.Empty;
                        // For example, iFailed = 2 gives "Transfer completed", a blank line, and
                        // "Failed to transfer verification type to 2 device(s).".
                        if (iFailed > 0)
                            sMsg = clsFuncs.PopulateMultilangual("Transfer completed") + Environment.NewLine + Environment.NewLine +
                                   clsFuncs.PopulateMultilangual("Failed to transfer verification type to {0} device(s).").Replace("{0}", iFailed.ToString());
                        else
                            sMsg = clsFuncs.PopulateMultilangual("Transfer completed - Successfully");

                        MainWindow.ShowMessageBox(sMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    };

                    worker.RunWorkerAsync();
                }
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winVerifyTransferStatus.TransferToDevice", "TransferToDevice : ", ex.ToString());
            }
        }

        /// <summary>
        /// Writes the seven-day time-zone schedule to one device. It checks in this order: the
        /// device is valid, it is not a controller, it connects, and its serial passes the
        /// activation check. Then it reads the device's time-zone version and writes the seven
        /// days. Every path that returns early or fails reports a red line and increments iFailed.
        /// </summary>
        void TransferToDevice(DeviceInfo deviceInfo, PerDayVerType perDayVerType, bool bReplaced, ref int iFailed)
        {
            bool bActivate = false;
            bool bSucess = true;
            // One entry per day index 0 to 6. Access_GetAllTZVerType fills both arrays, and each
            // pair is passed to SetEveryWeekTimeZone.
            string[] mwDay = new string[7];
            string[] mwHour = new string[7];

            try
            {
                if (!clsFuncs.IsValidDevice(deviceInfo.DeviceID))
                {
                    ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Transfer failed : Invalid device"), true);
                    iFailed++;
                    return;
                }

                // A ControllerFlag of "1" marks a device that gets no transfer. It is reported as
                // an iComm device with no checking method.
                if (deviceInfo.ControllerFlag == "1")
                {
                    ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Transfer failed : iComm Device has no checking method"), true);
                    iFailed++;
                    return;
                }

                // Each call creates its own SDK object, so concurrent tasks each use a separate
                // connection.
                zkemkeeper.CZKEMClass axCZKEM = new zkemkeeper.CZKEMClass();
                ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Connecting"), false);

                bActivate = clsFuncs.ConnectDevice(axCZKEM, deviceInfo);

                if (bActivate)
                {
                    string sdwSerialNumber = "";
                    // The serial number read from the device is checked against the stored
                    // activation for this DeviceID.
                    axCZKEM.GetSerialNumber(deviceInfo.MachineNo, out sdwSerialNumber);

                    if (!clsFuncs.IsDeviceActivationValid(deviceInfo.DeviceID, sdwSerialNumber))
                    {
                        ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Transfer failed : Device not activated"), true);
                        axCZKEM.Disconnect();
                        iFailed++;
                        return;
                    }

                    ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Loading time zone to device"), false);

                    // The device is disabled during the write only when this setting is on. It is
                    // re-enabled on both version paths below either way.
                    if (AppLib.IngressLib.SystemSettings.IsEnableDeviceWorkingStatus == true)
                    {
                        axCZKEM.EnableDevice(deviceInfo.MachineNo, false);
                    }

                    String sVersion = string.Empty;
                    // Reads the device's time-zone version option. Only SDK_VERSION_6 goes on to
                    // the write.
                    axCZKEM.GetSysOption(deviceInfo.MachineNo, FormObject.SDK_Device_TimezoneVersion, out sVersion);

                    clsFuncs.Access_GetAllTZVerType(perDayVerType, ref mwDay, ref mwHour);

                    if (sVersion == AppLib.IngressLib.SystemObject.SDK_VERSION_6)
                    {
                        // When replace is off, all seven days are first written with "0000-2359"
                        // in both arguments, and then the computed values for the same day indices
                        // are written.
                        if (bReplaced == false)
                        {
                            for (int i = 0; i < 7; i++)
                            {
                                axCZKEM.SetEveryWeekTimeZone(deviceInfo.MachineNo, i, "0000-2359", "0000-2359");
                            }
                        }

                        for (int i = 0; i < 7; i++)
                        {
                            // A failure on any day marks the whole device as failed, but the
                            // remaining days are still written.
                            if (!axCZKEM.SetEveryWeekTimeZone(deviceInfo.MachineNo, i, mwDay[i], mwHour[i]))
                                bSucess = false;
                        }

                        if (bSucess)
                            ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Transferred verification type to device"), false);
                        else
                        {
                            ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Transfer failed : Device not support timezone"), true);
                            iFailed++;
                        }

                        axCZKEM.EnableDevice(deviceInfo.MachineNo, true);
                        axCZKEM.Disconnect();
                        ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Disconnected"), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Transfer failed : Device not support timezone"), true);
                        iFailed++;
                        axCZKEM.EnableDevice(deviceInfo.MachineNo, true);
                        axCZKEM.Disconnect();
                    }
                }
                else
                {
                    ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Transfer failed : Connection fail"), true);
                    iFailed++;
                }
            }

            catch
            {
                ShowCurrentUpdateStatus(deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Transfer failed : Please check setting"), true);
                iFailed++;
            }
        }

        /// <summary>
        /// Returns the IDs of the door nodes directly under the root whose checkbox is fully
        /// checked, joined with commas, for example "2,5". Partly checked (null) doors are left
        /// out. An empty tree causes an exception that is logged, and an empty string is returned.
        /// </summary>
        string GetRecordTimeDoor()
        {
            string sDoorList = string.Empty;
            try
            {
                TreeViewItem rootNode = DoorTreeView.Items[0] as TreeViewItem;

                foreach (TreeViewItem node in rootNode.Items)
                {
                    // Uses the CheckBox that DepObjRecursiveSearch finds beneath the door node to
                    // decide whether the door is selected.
                    CheckBox cb = DepObjRecursiveSearch.FindChildDepObj<CheckBox>(node);

                    if (cb.IsChecked == true)
                    {
                        // Tag element 0 is the door ID stored by LoadTreeView.
                        sDoorList = sDoorList + ((object[])node.Tag)[0].ToString() + ",";
                    }
                }

                sDoorList = sDoorList != string.Empty ? sDoorList.Remove(sDoorList.Length - 1, 1) : sDoorList;
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winVerifyTransferStatus GetVerifyCheckingMethod",
                    "GetVerifyCheckingMethodID : ", ex.ToString());
            }

            return sDoorList;
        }

        /// <summary>
        /// Pushes a nested dispatcher frame on the calling thread and queues a Background-priority
        /// callback that ends it. Queued work of higher priority, such as rendering and input, runs
        /// before this method returns.
        /// </summary>
        void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                                                    new SendOrPostCallback(arg =>
                                                    {
                                                        (arg as DispatcherFrame).Continue = false;
                                                    }), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Has the same shape as DependencyObject.SetValue, so the progress bar's SetValue can be
        /// invoked through it.
        /// </summary>
        delegate void UpdatePBarDelegate(DependencyProperty dp, object value);
        private void UpdatePBarDelegateMethod(UpdatePBarDelegate updatePbDelegate, int iValue)
        {
            try
            {
                // The parameter passed in is replaced here, so the caller's delegate value is
                // never used.
                updatePbDelegate = new UpdatePBarDelegate(barProgressDevice.SetValue);
                // Runs synchronously on the UI thread at Background priority. The value is boxed
                // as a double because RangeBaseEdit.ValueProperty is a double property, and WPF
                // rejects a boxed int for it.
                this.Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)iValue });

                DoEvents();
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winVerifyTransferStatus.LabelProgressStatus", "LabelProgressStatus : ", ex.ToString());
            }
        }

        /// <summary>
        /// Adds one timestamped line to the status log. A call with both target and message empty
        /// does nothing. A call from another thread queues itself on the window's Dispatcher and
        /// returns without waiting.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError)
        {
            if (sTarget == string.Empty && sMessage == string.Empty)
                return;

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new UpdateStatusHandler(ShowCurrentUpdateStatus), sTarget ,new object[] { sMessage, isError });
            }
            else
            {
                try
                {
                    FlowDocument mcFlowDoc = this.rtbStatus.Document;
                    Paragraph p = new Paragraph();
                    p.LineHeight = 0.5;

                    // A line whose target is TreeStatusIniState is shown alone, in black, with no
                    // time or message.
                    if (sTarget == FormObject.TreeStatusIniState)
                    {
                        p.Foreground = Brushes.Black;
                        p.Inlines.Add(sTarget);
                    }

                    else
                    {
                        p.Foreground = isError == true ? Brushes.Red : Brushes.Black;
                        // Other lines read as time, five spaces, target, " : ", message, in red
                        // when isError is true.
                        p.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + "     " + sTarget + " : " + sMessage);
                    }

                    // The first paragraph is appended. Each later one goes before FirstBlock, so
                    // the log reads newest first.
                    if (iDStart == 0)
                    {
                        mcFlowDoc.Blocks.Add(p);
                        iDStart = iDStart + 1;
                    }
                    else
                    {
                        mcFlowDoc.Blocks.InsertBefore(mcFlowDoc.Blocks.FirstBlock, p);
                    }

                    DoEvents();
                }

                catch
                {

                }
            }
        }

        /// <summary>
        /// Transfers the verification type given to the constructor. The server-configuration check
        /// is repeated inside TransferToDevice.
        /// </summary>
        private void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                TransferToDevice(giVerify);
            }

            catch
            {

            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Preview fires before the CheckBox toggles, so IsChecked still holds the old state. The
        /// subtree is set to the state the click is about to produce, and then the parent's
        /// tristate is recomputed. This assumes the CheckBox's parent is a StackPanel whose parent
        /// is the TreeViewItem. Any other layout throws, and the exception is logged.
        /// </summary>
        private void DoorTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox cb = e.Source as CheckBox;
                    StackPanel sp = cb.Parent as StackPanel;
                    TreeViewItem newNode = sp.Parent as TreeViewItem;
                    newNode.IsSelected = true;

                    if (cb.IsChecked == true)
                    {
                        TreeViewHighLight.SetAllCheckBoxSelection(newNode, false);
                        TreeViewHighLight.SetTristateParentNode(newNode);
                    }
                    else
                    {
                        TreeViewHighLight.SetAllCheckBoxSelection(newNode, true);
                        TreeViewHighLight.SetTristateParentNode(newNode);
                    }
                }
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winVerifyTransferStatus.TreeView_PreviewMouseLeftButtonDown",
                                       "TreeView_PreviewMouseLeftButtonDown : ", ex.ToString());
            }
        }

        /// <summary>
        /// Selects the tree item under the pointer whether the right-click lands on its checkbox,
        /// its image or the item itself.
        /// </summary>
        private void DoorTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox cb = e.Source as CheckBox;
                    StackPanel sp = cb.Parent as StackPanel;
                    TreeViewItem newNode = sp.Parent as TreeViewItem;
                    newNode.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem newNode = e.Source as TreeViewItem;
                    newNode.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.Image)
                {
                    System.Windows.Controls.Image img = e.Source as System.Windows.Controls.Image;
                    StackPanel sp = img.Parent as StackPanel;
                    TreeViewItem newNode = sp.Parent as TreeViewItem;
                    newNode.IsSelected = true;
                }
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winVerifyTransferStatus.TreeView_PreviewMouseRightButtonDown",
                                       "TreeView_PreviewMouseRightButtonDown : ", ex.ToString());
            }
        }
    }
}
