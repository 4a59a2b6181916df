/*
 * Device-settings part of the device panel: it refreshes stored device information, uploads
 * settings, and sends control commands to the device selected in the main window's tree.
 * UpdateDeviceInfo reads the stored device row and branches on its communication mode. Standalone
 * devices are queried directly through GetDeviceInfo, which runs a background worker while keeping
 * the UI pumping, and the result is stored. Controller devices are updated by sending a command to
 * the server. Handlers identify the current device through GetParentItemID or
 * MainWindow.selectedNode.Tag. The five clear and power-off handlers share one sequence: gate,
 * validity check, confirmation, TerminalAction, then an audit-trail entry on success.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.ComponentModel;
using System.Windows.Input;
using System.Data;

using DevExpress.Xpf.Grid;

using AppLib;
using AppLib.lib;
using AppLib.core;
using AppLib.Data;
using AppLib.IngressLib;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlDevice.xaml
    /// </summary>
    public partial class pnlDevice : UserControl
    {
        #region Device Settings

        /// <summary>
        /// Refreshes the selected device's record. It loads the stored connection parameters,
        /// resolves the address, then hands off to the standalone or controller path. Both paths
        /// report their own outcome through message boxes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UpdateDeviceInfo()
        {
            try
            {
                // Only the first returned row is used. An empty table falls through to the "not
                // exists" message.
                using (DataTable dt = clsFuncs.GetConnectDeviceBasicInfo(GetParentItemID().ToString()))
                {
                    if (dt.Rows.Count > 0)
                    {
                        int idDevice = clsCommon.ToInt(dt.Rows[0]["DeviceId"].ToString());
                        string devicename = dt.Rows[0]["DeviceName"].ToString(); ;
                        string ipaddress = dt.Rows[0]["IpAddress"].ToString();
                        string url = dt.Rows[0]["URL"].ToString();
                        int port = clsCommon.ToInt(dt.Rows[0]["Port"].ToString());
                        string serialport = dt.Rows[0]["SerialPort"].ToString();
                        string Baudrate = dt.Rows[0]["Baudrate"].ToString();
                        int communicationmode = clsCommon.ToInt(dt.Rows[0]["CommunicationMode"].ToString());
                        string commkey = dt.Rows[0]["CommunicationKey"].ToString();
                        int machineno = clsCommon.ToInt(dt.Rows[0]["MachineNo"].ToString());
                        string portforwarding = dt.Rows[0]["PortForwarding"].ToString();

                        // The stored IP is replaced by the address resolved from the IP and URL
                        // columns before either path uses it.
                        ipaddress = clsFuncs.ResolveDeviceIPAddress(ipaddress, url);

                        // This tests the raw column text rather than the parsed communicationmode.
                        // Only the exact text "0" selects the standalone path; any other text,
                        // including an empty value, goes to the controller path.
                        if (dt.Rows[0]["CommunicationMode"].ToString() == "0")
                            UpdateStandAloneInfo(idDevice, ipaddress, url, port, serialport, Baudrate, communicationmode, commkey, machineno, portforwarding);
                        else
                            UpdateControllerInfo(idDevice, devicename, ipaddress, url, port, serialport, Baudrate, communicationmode, commkey, machineno);

                        // This audit entry is written once either path returns. The sub-methods
                        // return nothing, so it is recorded whether or not the update succeeded.
                        // Element 1 of the selected node's Tag is passed as an audit argument.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Update device info", GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Device Update");
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The device is not exists in database."), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are only logged. The user sees no message unless the sub-method
                // already showed one.
                clsFuncs.WriteErrorLog("Ingress.Device", "pnlDevice.UpdateDeviceInfo()", "Critical Error", ex.Message);
            }
        }

        /// <summary>
        /// Standalone update. It fetches live data from the device, checks activation against the
        /// device's UserAgent, and then writes the fetched table to the database.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UpdateStandAloneInfo(int idDevice, string ipaddress, string url, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno, string portforwarding)
        {
            try
            {
                using (DataTable dtData = GetDeviceInfo(ipaddress, port, serialport, Baudrate, communicationmode, commkey, machineno, portforwarding))
                {
                    // Proceeds only when the fetch returned at least one row and the product code
                    // is not classed as an Ingressus device. A null table, an empty table or an
                    // Ingressus product code all produce the network/login message.
                    if (dtData != null && dtData.Rows.Count > 0 && !clsFuncs.IsIngressusDevice(dtData.Rows[0]["ProductCode"].ToString()))
                    {
                        string useragent = dtData.Rows[0]["UserAgent"].ToString();
                        if(!clsFuncs.IsDeviceActivationValid(idDevice, useragent))
                        {
                            // When activation fails, the outcome depends on whether a key is
                            // stored. With no stored key (an empty string), execution falls
                            // through to storing the info. With a stored key, the mismatch is
                            // reported and nothing is stored.
                            if (clsFuncs.GetDeviceActivationKey(idDevice.ToString()) == "")
                            {

                            }
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The activation of this device is incorrect."), MessageBoxImage.Exclamation);
                                return;
                            }
                        }

                        // The whole fetched table and the communication mode are passed on. The
                        // boolean result only chooses which message to show.
                        if (clsFuncs.StoreDeviceInfoToDB(idDevice, communicationmode, dtData))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The device is updated successfully."), MessageBoxImage.Information);
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The device is fails to be updated."), MessageBoxImage.Information);
                        }
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please check the network environmet or login is required to get device info."), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Ingress.Device", "device_tw_Newdevice_editDevice_Callback()", "Critical Error", ex.Message);
                // Any exception in fetching or storing is both logged and shown to the user as a
                // generic failure.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Update device failed!"), MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fetches device info synchronously from the caller's point of view. The work runs on a
        /// BackgroundWorker, while this method polls until it finishes and returns the table the
        /// worker produced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected DataTable GetDeviceInfo(string ipaddress, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno, string portforwarding)
        {
            // This argument object carries the inputs to the worker and also receives the output
            // in dtData. Its starting values are dtData null, isConnected true and
            // bIsPortForwarding false.
            backgroundWorker_bw_Device_tw_Newdevice_Arg arg_backgroundWorker = new backgroundWorker_bw_Device_tw_Newdevice_Arg();
            arg_backgroundWorker.communicationmode = communicationmode;
            arg_backgroundWorker.portforwarding = portforwarding;
            arg_backgroundWorker.ipaddress = ipaddress;
            arg_backgroundWorker.port = port;
            arg_backgroundWorker.serialport = serialport;
            arg_backgroundWorker.Baudrate = Baudrate;
            arg_backgroundWorker.commkey = commkey;
            arg_backgroundWorker.machineno = machineno;
            arg_backgroundWorker.dtData = null;
            arg_backgroundWorker.isConnected = true;
            arg_backgroundWorker.bIsPortForwarding = false;

            BackgroundWorker backgroundWorker = new BackgroundWorker();
            // Both handlers are methods of the argument object itself, so they read the fields set
            // above and write their result back into the same instance.
            backgroundWorker.DoWork += new DoWorkEventHandler(arg_backgroundWorker.backgroundWorker_bw_Device_tw_Newdevice_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(arg_backgroundWorker.backgroundWorker_bw_Device_tw_Newdevice_RunWorkerCompleted);

            backgroundWorker.RunWorkerAsync();

            // The loop polls every 500 ms and calls DoEvents between sleeps. The calling thread
            // therefore waits for the worker instead of returning early, while queued UI work
            // keeps being processed.
            while (backgroundWorker.IsBusy)
            {
                Thread.Sleep(500);
                DoEvents();
            }

            // Returns whatever the worker stored. If the worker never assigns dtData, the initial
            // null comes back, and UpdateStandAloneInfo treats that as a failed fetch.
            return arg_backgroundWorker.dtData;
        }

        /// <summary>
        /// Controller update. It runs only for enabled, connected devices and delegates the work to
        /// the server through a command built for the parent item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UpdateControllerInfo(int idDevice, string devicename, string ipaddress, string url, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno)
        {
            try
            {
                if (clsFuncs.IsDeviceEnabledAndConnected(idDevice.ToString()))
                {
                    string strCmd = Client.Client_UpdateControllerInfo(GetParentItemID(), "Update device info");
                    // A server return value of 0 means success; any other value is reported as
                    // failure. The call blocks client UI interaction while the command runs.
                    if (MainWindow.SendCommandToServer_BlockClientUI(strCmd) == 0) MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The device is updated successfully."), MessageBoxImage.Information);
                    else MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The device is fails to be updated."), MessageBoxImage.Information);
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The device is not enabled. Can't update the device info."), MessageBoxImage.Information);
                }
            }
            catch
            {
                // Exceptions on this path are shown to the user but not written to the error log.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Update device failed!"), MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The click handler only delegates, so the upload logic can also be called through the
        /// public UploadDeviceInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnUploadDeviceInfo_Click(object Sender, RoutedEventArgs e)
        {
            UploadDeviceInfo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UploadDeviceInfo()
        {
            // Only a selected node whose Tag element 3 reads "Administrator" may upload. Every
            // other node returns silently without any message.
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != "Administrator") return;

            // Also returns silently while the server configuration is changing or an edit is in
            // progress.
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState()) return;

            try
            {
                if (!clsFuncs.IsValidDevice(GetParentItemID()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device is not existing or enabled."), MessageBoxImage.Warning);
                    return;
                }

                // Nothing is uploaded unless the user answers Yes. ConfirmMsgAddInfo extends the
                // confirmation text before it is shown.
                if (MessageBoxResult.Yes == MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are you sure to upload device settings?")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    ShowWaitCursor();

                    // The wait cursor covers only the construction of the sync dialog. The arrow
                    // cursor is restored before ShowDialog because the modal dialog takes over
                    // input until it closes.
                    wSyncDeviceSettings ws = new wSyncDeviceSettings(true);

                    ShowArrowCursor();
                    ws.ShowDialog();

                    // After the dialog closes, device details are reloaded only when tab 1 is
                    // current, so that tab reflects the uploaded settings.
                    if (CurrentTab == 1)
                    {
                        LoadDefaultDeviceDetails();
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Ingress.Device", "device_btn_uploaddevicesetting_Click()", "Critical Error", ex.Message);
            }

            // This reset sits outside the try block, so the arrow cursor is restored after a
            // normal return or a logged exception. The early returns above skip it.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Connects directly to the selected device through the zkemkeeper SDK and enables it. It
        /// reports success or failure only when a connection was made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnControlAutoConnect_Click(object Sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            ShowWaitCursor();

            // DoEvents right after the cursor change lets the wait cursor appear before the
            // blocking database and SDK calls start.
            DoEvents();

            // Get device info
            string device_id = string.Empty;
            string machine_no = string.Empty;

            // Tag element 0 is used as the device id here. Element 1 is read into machine_no.
            device_id = ((object[])MainWindow.selectedNode.Tag)[0].ToString();

            machine_no = ((object[])MainWindow.selectedNode.Tag)[1].ToString();

            string ip_address = string.Empty;

            ip_address = Function.GetDeviceIpByDeviceId(device_id);

            string communication_mode = Function.GetDeviceCommModeById(device_id);

            string communication_key = string.Empty;

            DataTable dt = Function.GetDeviceInfo(device_id);

            // Filters the device table by device_id, and only drs[0] is used afterwards. The id
            // text is concatenated directly into the filter expression, so it must be valid
            // numeric text.
            DataRow[] drs = dt.Select("[device_id] = " + device_id + "");

            // A new SDK object is created for each click.
            zkemkeeper.CZKEMClass cZKEMClass = new zkemkeeper.CZKEMClass();
            bool isConnected = false;

            int idDevice = 0;
            int port = 0;
            int machineno = 0;

            string ipaddress = clsFuncs.ResolveDeviceIPAddress(drs[0]["ipaddress"].ToString(), drs[0]["url"].ToString());
            communication_key = drs[0]["communication_key"].ToString();
            idDevice = clsCommon.ToInt(drs[0]["device_id"]);
            port = clsCommon.ToInt(drs[0]["device_port"]);
            // The COM port number is derived from the stored serial port name, not read as a
            // number.
            int comPort = clsFuncs.GetDeviceComPortBySerialPort(drs[0]["serialport"].ToString());
            int baudrate = clsCommon.ToInt(drs[0]["baudrate"]);
            machineno = clsCommon.ToInt(drs[0]["machine_no"]);
            int commPassword = clsCommon.ToInt(drs[0]["commpassword"]);
            int commMode = clsCommon.ToInt(drs[0]["communicationmode"]);

            // Unlike UpdateStandAloneInfo, this activation check is given the stored communication
            // key. A failure shows a warning and returns.
            if (!clsFuncs.IsDeviceActivationValid(idDevice, communication_key))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("The activation of this device is incorrect."), MessageBoxImage.Warning);
                return;
            }

            // A nonzero password is set before any Connect call so that the connection uses it.
            // Zero means no password is set.
            if (commPassword != 0) cZKEMClass.SetCommPassword(commPassword);

            // Modes 0, 1, 3 and 4 each use a different connect call. Any other mode leaves
            // isConnected false, so no message is shown.
            if (commMode == 0) // TCP/IP
                isConnected = cZKEMClass.Connect_Net(ipaddress, port);
            else if (commMode == 1) // Serial Port
                isConnected = cZKEMClass.Connect_Com(comPort, machineno, baudrate);
            else if (commMode == 4) // USB Port
                isConnected = cZKEMClass.Connect_USB(machineno);
            else if (commMode == 3) // Wifi
            {
                int comPortNumber = 0;
                int vComPortNumber = 0;
                // The Wifi case needs a port lookup. If GetZkem_USBCommPortInfo returns false, no
                // connect is attempted and isConnected stays false.
                if (clsCommon.GetZkem_USBCommPortInfo(ref comPortNumber, ref vComPortNumber))
                {
                    isConnected = cZKEMClass.Connect_Com(vComPortNumber, machineno, comPortNumber);
                }
            }

            if (isConnected)
            {
                // Being connected is not enough: the reported result depends on EnableDevice for
                // this machine number.
                if (cZKEMClass.EnableDevice(machineno, true))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("AutoConnect succeeded"), MessageBoxImage.Information);
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("AutoConnect failed"), MessageBoxImage.Information);
                }
            }

            // The cursor is restored whether or not a connection was made.
            ShowArrowCursor();
        }

        /// <summary>
        /// Clears the device's transaction log after validation and confirmation. The audit entry
        /// is written only when TerminalAction reports success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnControlClearTran_Click(object sender, RoutedEventArgs e)
        {
            // Returns silently while the server configuration is changing, before any validity
            // check or prompt.
            if (MainWindow.IsServerConfigurationChange()) return;

            if (!clsFuncs.IsValidDevice(GetParentItemID()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device is not existing or enabled."), MessageBoxImage.Warning);
                return;
            }

            if (MessageBoxResult.Yes == MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are you sure to clear transaction log?")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                // TerminalAction runs the requested management option against the current device.
                // Its boolean result picks the message and decides whether an audit entry is
                // written.
                if (TerminalAction(DeviceManageOptions.ClearTransactionLog))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Clear device transaction log", GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Device Control");
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Clear transaction log was executed successfully."), MessageBoxImage.Information);
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Clear transaction log was executed failed."), MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Clears attendance photos, following the same gate, validity, confirmation and audit
        /// sequence as the other control handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnControlClearPhoto_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (!clsFuncs.IsValidDevice(GetParentItemID()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device is not existing or enabled."), MessageBoxImage.Warning);
                return;
            }

            if (MessageBoxResult.Yes == MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are you sure to clear attendance photo?")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                // Only the DeviceManageOptions value and the audit and message texts differ from
                // the transaction-log handler.
                if (TerminalAction(DeviceManageOptions.ClearAttPhoto))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Clear attendance photo", GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Device Control");

                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Clear attendance photo was executed successfully."), MessageBoxImage.Information);
                }
                else
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Clear attendance photo was executed failed."), MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Clears all device data. According to the confirmation text, this covers both personnel
        /// and the transaction log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnControlClearAllData_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (!clsFuncs.IsValidDevice(GetParentItemID()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device is not existing or enabled."), MessageBoxImage.Warning);
                return;
            }

            if (MessageBoxResult.Yes == MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are you sure to clear all data? (Personnel, Transaction Log)")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                // The audit trail records "Clear device data" only after the device confirms
                // success. A failure leaves no audit entry.
                if (TerminalAction(DeviceManageOptions.ClearAllData))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Clear device data", GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Device Control");

                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Clear data was executed successfully."), MessageBoxImage.Information);
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Clear data was executed failed."), MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Clears the device administrator setting, using the same validation, confirmation and
        /// audit sequence.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnControlClearAdmin_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (!clsFuncs.IsValidDevice(GetParentItemID()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device is not existing or enabled."), MessageBoxImage.Warning);
                return;
            }

            if (MessageBoxResult.Yes == MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are you sure to clear device administrator?")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                if (TerminalAction(DeviceManageOptions.ClearAdministrator))
                {
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Clear device administrator", GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Device Control");

                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Clear device administrator was executed successfully."), MessageBoxImage.Information);
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Clear device administrator was executed failed."), MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Powers off the device after validation and confirmation. A failed TerminalAction is
        /// reported, and no audit entry is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnControlPowerOffDevie_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (!clsFuncs.IsValidDevice(GetParentItemID()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Device is not existing or enabled."), MessageBoxImage.Warning);
                return;
            }

            if (MessageBoxResult.Yes == MainWindow.ShowMessageBox(ConfirmMsgAddInfo(clsFuncs.PopulateMultilangual("Are you sure to power off device?")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                if (TerminalAction(DeviceManageOptions.PowerOff))
                {
                    // Element 1 of the selected node's Tag is passed to the audit trail, as in the
                    // other control handlers.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "Device power off", GetParentItemID().ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Device Control");

                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Power off device was executed successfully."), MessageBoxImage.Information);
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Power off device was executed failed."), MessageBoxImage.Information);
                }
            }
        }

        #endregion
    }
}
