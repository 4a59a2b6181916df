/*
 * Registers a device in the database from the settings entered in this window, then activates it
 * either online or with a typed key. AddDevice reads the connection settings for the chosen
 * communication mode and checks that the device can be reached. It then queries the device through
 * CheckDeviceAbleToConnect and checks the reported name and vendor against the selected device
 * type. After that it either changes the IP of an existing record with the same serial number, or
 * creates the device through the client call and stores its settings, audit entry and activation.
 * AddDevice_NoTerminalMethod inserts a record without connection details and activates it the same
 * way. Both methods read a device group ID from the first element of MainWindow.selectedNode.Tag.
 */
using AppLib.lib;
using AppLib.core;
using AppLib.IngressLib;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Printing;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wAddDevice.xaml
    /// </summary>
    public partial class wAddDevice : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Inserts a device with empty IP, URL, serial number and baudrate, port 4370 and mode 0,
        /// then runs activation. Returns true when the insert gives a nonzero ID. Otherwise it
        /// shows the LVl1ICbeCsX message and returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool AddDevice_NoTerminalMethod()
        {
            // Locks the form and shows the wait cursor while the database and activation calls
            // run. Both return paths below restore the controls and the arrow cursor.
            EnableControl(false);
            this.Cursor = Cursors.Wait;
            ShowCurrentStatus(wD51ITHjnVX, false);

            string ip = "";
            string url = "";
            string serialNo = "";
            string deviceName = this.txtDeviceName.Text.Trim();
            string baudrate = "";
            int port = 4370;
            int commMode = 0;
            long iIDDevice = 0;

            // Device type 1 is passed to the insert as flag value 1 and every other type as 0. The
            // two branches are otherwise identical.
            if (clsCommon.ToInt(this.cboDeviceType.EditValue) == 1)
            {
                // A group ID of 0 selects the plain insert. Any other value selects the
                // group-aware insert, which also records the ID, so a Tag of {5, …} files the
                // device under group 5.
                if (clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
                    iIDDevice = clsFuncs.InsertDevice(ip, url, port, serialNo, baudrate, deviceName, commMode, this.txtCommkey.Text.Trim(), "", 1, "");
                else
                    iIDDevice = AppLib.Data.Function.InsertDevice_WithDeviceGroup(ip, url, port, serialNo, baudrate, deviceName, commMode, this.txtCommkey.Text.Trim(), "", 1, "", clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[0].ToString()));
            }
            else
            {
                if (clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
                    iIDDevice = iIDDevice = clsFuncs.InsertDevice(ip, url, port, serialNo, baudrate, deviceName, commMode, this.txtCommkey.Text.Trim(), "", 0, "");
                else
                    iIDDevice = AppLib.Data.Function.InsertDevice_WithDeviceGroup(ip, url, port, serialNo, baudrate, deviceName, commMode, this.txtCommkey.Text.Trim(), "", 0, "", clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[0].ToString()));
            }

            // A returned ID of 0 means the insert failed, and the else branch reports it.
            if (iIDDevice != 0) //Insert to database successfully
            {
                // The long ID is narrowed with clsCommon.ToInt because the activation and enable
                // calls below take an int.
                int iIDDeviceConvert = clsCommon.ToInt(iIDDevice);
                // Writes the trimmed IP box text through the serial-number update for the new ID,
                // then creates a status row for that device.
                clsFuncs.UpdateDeviceSerialNoByIDDevice(this.txtIP.Text.Trim(), iIDDevice.ToString());
                clsFuncs.InsertDeviceStatus(iIDDevice);

                if (this.rbOnline.IsChecked == true)
                {
                    ShowCurrentStatus(Op01IeCfZg3, false);

                    int intFunctionResult = 0;

                    // ActivateDevice fills intFunctionResult with a code. On failure
                    // GetActivationErrorCodeMsg turns that code into the message, which is shown
                    // flagged as an error.
                    if (clsFuncs.ActivateDevice(iIDDeviceConvert, this.txtIP.Text.Trim(), clsConst.OriginIngressus, "", "", "", ref intFunctionResult) == true)
                        ShowCurrentStatus(GC71IW9v6eU, false);
                    else
                        ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(intFunctionResult), true);
                }
                else
                {
                    // The three key boxes are trimmed and joined with no separator, so "AB", "CD"
                    // and "EF" give "ABCDEF".
                    string activationKey = this.txtKey1.Text.Trim() + "" + this.txtKey2.Text.Trim() + "" + this.txtKey3.Text.Trim();

                    bool isFlagReturned = false;
                    // A result of 0 from the trial check means the key is accepted, and only then
                    // is the key saved against the new ID. Any other code is shown as an
                    // activation error.
                    int intfunResult = clsFuncs.IsDeviceActivationValid_TrailCheck(this.txtIP.Text.Trim(), activationKey, "", true, ref isFlagReturned);

                    if (intfunResult == 0)
                    {
                        if (clsFuncs.UpdateDeviceActivationInfo(iIDDeviceConvert, activationKey, this.txtIP.Text.Trim()) == true)
                            ShowCurrentStatus(GC71IW9v6eU, false);
                        else
                            ShowCurrentStatus(clsFuncs.PopulateMultilangual("Database error!"), true);
                    }
                    else
                        ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(intfunResult), true);


                }


                // Runs whatever the activation outcome: the device is disabled, the auto sync time
                // choice is stored with port forwarding off, the add is audited with the IP text,
                // and the tree is refreshed.
                clsFuncs.EnableDevice(iIDDeviceConvert, false);
                clsFuncs.UpdateDeviceSyncTimeAndPortForwarding(iIDDevice, this.chkAutoSynTime.IsChecked.Value, false);
                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Ingress_Devices.ToString(), "Add", iIDDevice.ToString(), deviceName, "", this.txtIP.Text.Trim(), "", "Device Management");


                RefreshParentPanelTree();


                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                return true;
            }
            else //Insertion to database failed
            {
                EnableControl(true);
                this.Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(Window.GetWindow(this), LVl1ICbeCsX, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);

                return false;
            }
        }

        /// <summary>
        /// Connects to the device described by the form, validates it and registers it. Returns
        /// true when a device is created or an existing record's IP is changed, and false when the
        /// device is rejected or creation fails. Devices that cannot be reached are handed to
        /// InsertDevice_ConnectFailed, and its result is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool AddDevice()
        {
            // Sets the defaults that the mode switch may override: serialNo starts as
            // clsConst.OriginIngressus, port 4370, deviceType 1 and baudrate 0.
            string ip = this.txtIP.Text.Trim();
            string url = "";
            string serialNo = clsConst.OriginIngressus;
            string commkey = this.txtCommkey.Text.Trim();
            string deviceName = this.txtDeviceName.Text.Trim();
            bool isConnected = true;
            bool isPortForwaring = false;
            int deviceType = 1;
            int baudrate = 0;
            int port = 4370;

            int intCommMode = clsCommon.ToInt(this.cboCommunicationMode.EditValue);
            this.Cursor = Cursors.Wait;

            EnableControl(false);

            this.txtStatus.Visibility = Visibility.Visible;

            ShowCurrentStatus(GG31Ihv9c1U, false);

            switch (intCommMode)
            {
                case 0: //LAN
                    // In LAN mode, text that is not an IP is kept as the URL and resolved to an
                    // IP. The port always comes from the port box.
                    isPortForwaring = this.chkPortForwarding.IsChecked == true;

                    if (clsCommon.IsIP(this.txtIP.Text.Trim()) == false)
                    {
                        url = this.txtIP.Text.Trim();
                        ip = clsCommon.GetIpAddressByURL(this.txtIP.Text.Trim());
                    }

                    port = clsCommon.ToInt(this.txtPort.Text.Trim());

                    // Port forwarding skips the ping, so isConnected stays true and the device
                    // query below still runs.
                    if (isPortForwaring == false)
                    {
                        ShowCurrentStatus(clsFuncs.PopulateMultilangual("Connecting LAN..."), false);

                        if (clsFuncs.IsDeviceConnected_ping(ip) == false)
                        {
                            isConnected = false;

                            ShowCurrentStatus(ys81Iw2v5RC, false);
                        }
                    }

                    break;
                case 1://Serial Comm
                    // Serial mode takes the baudrate from its combo and uses the selected port
                    // name, with whitespace removed, as serialNo.
                    baudrate = clsCommon.ToInt(this.cboBaudrate.SelectedItem.ToString());
                    serialNo = clsCommon.RemoveWhiteSpace(this.cboSerialPort.SelectedItem.ToString());
                    break;
                case 2: //Zk Usb Comm
                    // Modes 2 to 4 read the port box into deviceType rather than port. For modes 3
                    // and 4 that value is later saved as the SetConnTypeTimeOut setting.
                    deviceType = clsCommon.ToInt(this.txtPort.Text);
                    break;
                case 3: //Union Comm
                    deviceType = clsCommon.ToInt(this.txtPort.Text);
                    break;
                case 4: //Gtek Comm
                    deviceType = clsCommon.ToInt(this.txtPort.Text);
                    break;
                default:
                    // Any mode other than 0 to 4 counts as not connected and goes straight to the
                    // connect-failed insert.
                    isConnected = false;
                    break;
            }

            // Passes the values gathered so far, including any URL resolved above, and skips the
            // device query.
            if (!isConnected) //cannot connect
                return InsertDevice_ConnectFailed(ip, url, port, serialNo, baudrate.ToString(), deviceName, intCommMode, commkey, deviceType);

            ShowCurrentStatus(ToJ1IjKw1dk, false);

            // The first row of the returned table supplies strName, strVendor, strSerialNumber and
            // strIP for every check below. A null or empty table is treated as a failed
            // connection. The using block disposes the table on each return inside it.
            using (DataTable dtStatus = CheckDeviceAbleToConnect(ip, port, serialNo, baudrate.ToString(), commkey,
                                                         intCommMode, deviceType, isPortForwaring))
            {
                if (dtStatus == null || dtStatus.Rows.Count == 0)
                {
                    ShowCurrentStatus(clsFuncs.PopulateMultilangual("Connect failed or wrong communication setting!"), false);
                    isConnected = false;

                    return InsertDevice_ConnectFailed(ip, url, port, serialNo, baudrate.ToString(), deviceName, intCommMode, commkey, deviceType);
                }
                else//not error
                {
                    // For device types 0 and 4, a device whose name IsIngressusDevice accepts goes
                    // to the connect-failed insert. A vendor equal to any of the four clsConst DS
                    // values is refused with a status message and false.
                    if (clsCommon.ToInt(this.cboDeviceType.EditValue) == 0 || clsCommon.ToInt(this.cboDeviceType.EditValue) == 4) //is Ta device
                    {
                        if (clsFuncs.IsIngressusDevice(dtStatus.Rows[0]["strName"].ToString())) //is ingressus device
                        {
                            ShowCurrentStatus(clsFuncs.PopulateMultilangual("Cannot add Ingressus device!"), false);
                            isConnected = false;

                            return InsertDevice_ConnectFailed(ip, url, port, serialNo, baudrate.ToString(), deviceName, intCommMode, commkey, deviceType);
                        }

                        //DevSync 5.x to 3.X does not support ta device
                        if (dtStatus.Rows[0]["strVendor"].ToString() == clsConst.DS_5_X ||
                            dtStatus.Rows[0]["strVendor"].ToString() == clsConst.DS_4_X ||
                            dtStatus.Rows[0]["strVendor"].ToString() == clsConst.DS_3_X ||
                            dtStatus.Rows[0]["strVendor"].ToString() == clsConst.DS_2_3_X)
                        {
                            ShowCurrentStatus(clsFuncs.PopulateMultilangual("Selected device type does not match with the connected one! This is an attendance device, please select Attendance in the Device Type in the above."), false);
                            isConnected = false;

                            this.EnableControl(true);
                            this.Cursor = Cursors.Arrow;

                            return false;
                        }
                    }


                    ShowCurrentStatus(zET1IodTMhl, false);

                    // Only LAN mode with device type 0 or 1 gets this check: the lowercased vendor
                    // must contain "dxf". For example, a vendor of "X-DXF200" becomes "x-dxf200"
                    // and passes.
                    if (intCommMode == 0 && (clsCommon.ToInt(this.cboDeviceType.EditValue) == 0 || clsCommon.ToInt(this.cboDeviceType.EditValue) == 1))
                    {
                        string strFinType = dtStatus.Rows[0]["strVendor"].ToString().ToLower();

                        if (!strFinType.Contains("dxf"))
                        {

                            EnableControl(true);
                            this.Cursor = Cursors.Arrow;

                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Selected fingerprint model does not match with the connected one!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);

                            return false;
                        }
                    }


                    // Type 4 skips the manufacturer check. Every other type needs
                    // IsManufacturerDevice to accept the vendor string.
                    if (clsCommon.ToInt(this.cboDeviceType.EditValue) == 4) //no additional check is needed for this device type
                    {

                    }
                    else
                    {
                        if (clsFuncs.IsManufacturerDevice(dtStatus.Rows[0]["strVendor"].ToString()) == false) //is other device
                        {
                            EnableControl(true);
                            this.Cursor = Cursors.Arrow;

                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Cannot add non-Ingressus fingerprint device."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);

                            return false;
                        }
                    }

                    // The serial number reported by the device is looked up. A non-blank ID means
                    // the device is already registered, and no new record is created.
                    string strIIDDeviceExist = clsFuncs.GetIDDeviceBySerialNo(dtStatus.Rows[0]["strSerialNumber"].ToString());

                    if (!String.IsNullOrWhiteSpace(strIIDDeviceExist)) //Exist in database
                    {
                        // Turns the existing ID into its device name and that name into the stored
                        // IP, so the prompt can show "old IP -> new IP".
                        string strIIDDevice = clsFuncs.GetDeviceNameByIIDDevice(clsCommon.ToInt(strIIDDeviceExist));
                        string ipDatabase = clsFuncs.GetIpAddressByDeviceName(strIIDDevice);

                        string strMsg = clsFuncs.PopulateMultilangual("This selected device is matched with existing device in the system.") + System.Environment.NewLine
                                        + clsFuncs.PopulateMultilangual("Device name") + ": " + strIIDDevice + System.Environment.NewLine +
                                        clsFuncs.PopulateMultilangual("Do you wish to change existing device IP address in the database") + " " + ipDatabase + " -> " + ip;

                        // Answering No leaves the database unchanged. Yes rewrites the existing
                        // record's IP and URL and returns true after a confirmation.
                        if (MainWindow.ShowMessageBox(Window.GetWindow(this), strMsg, SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.No)
                        {
                            EnableControl(true);
                            this.Cursor = Cursors.Arrow;

                            return false;
                        }
                        else
                        {
                            if (!clsFuncs.UpdateDeviceIPURL(strIIDDeviceExist, ip, url))
                                return false;

                            RefreshParentPanelTree();

                            EnableControl(true);
                            this.Cursor = Cursors.Arrow;

                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("IP address is updated!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);

                            return true;
                        }

                    }
                    else
                    {
                        // strResource is replaced by the client call's result, and an empty string
                        // signals that creation failed. intLogin receives the new device ID, which
                        // every later call uses.
                        string strResource = clsConst.ResourceURL_AddDevice;

                        int intLogin = 0;
                        // Maps device type 1 to flag 1 and any other type to 0, the same rule as
                        // in AddDevice_NoTerminalMethod.
                        int intFunctionResult = (clsCommon.ToInt(this.cboDeviceType.EditValue) == 1) ? 1 : 0;

                        ShowCurrentStatus(JaP1IDgVoAw, false);

                        // Uses the same group ID rule as the database insert. The device name is
                        // passed through AddSlashToSpecialChar before it is sent.
                        if (clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[0].ToString()) == 0)
                            strResource = Client.Client_AddDevice(ip, url, port, serialNo, baudrate.ToString(), clsCommon.AddSlashToSpecialChar(deviceName), intCommMode, commkey, intFunctionResult, ref intLogin);
                        else
                            strResource = AppLib.Data.Function.Client_AddDevice_WithDeviceGroup(ip, url, port, serialNo, baudrate.ToString(), clsCommon.AddSlashToSpecialChar(deviceName), intCommMode, commkey,
                                                                                            intFunctionResult, clsCommon.ToInt(((Object[])MainWindow.selectedNode.Tag)[0].ToString()), ref intLogin);



                        if (strResource == "") //Create to server failed
                        {
                            EnableControl(true);
                            this.Cursor = Cursors.Arrow;
                            MainWindow.ShowMessageBox(Window.GetWindow(this), LVl1ICbeCsX, SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                     MessageBoxImage.Asterisk, MessageBoxResult.OK);

                            return false;
                        }

                        ShowCurrentStatus(wD51ITHjnVX, false);

                        ClientUpdateDevice(intLogin, deviceName, intCommMode, dtStatus);

                        // The audit entry records the name reported by the device, where the
                        // no-terminal path records the IP text.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Ingress_Devices.ToString(), "Add", intLogin.ToString(), deviceName, "", dtStatus.Rows[0]["strName"].ToString(), "", "Device Management");

                        clsFuncs.UpdateDeviceSyncTimeAndPortForwarding(intLogin, this.chkAutoSynTime.IsChecked.Value, isPortForwaring);

                        if (intCommMode == 3 || intCommMode == 4)
                            clsFuncs.UpdateDeviceSettingByIDDevice(intLogin.ToString(), "SetConnTypeTimeOut", deviceType.ToString());

                        // Here the device is disabled only when activation fails, unlike
                        // AddDevice_NoTerminalMethod, which disables it every time.
                        if (this.rbOnline.IsChecked == true)
                        {
                            int btnResult = 0;
                            ShowCurrentStatus(Op01IeCfZg3, false);

                            if (clsFuncs.OnlineActivateDevice(intLogin, ref btnResult) == true)
                                ShowCurrentStatus(GC71IW9v6eU, false);
                            else
                            {
                                clsFuncs.EnableDevice(intLogin, false);
                                ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(btnResult), true);
                            }
                        }
                        else
                        {
                            string activationkey = this.txtKey1.Text.Trim() + "" + this.txtKey2.Text.Trim() + "" + this.txtKey3.Text.Trim();

                            bool isFlagReturned = false;
                            // The key is checked against the IP reported by the device and saved
                            // with the serial number reported by the device, not with the form
                            // values.
                            int intfunResult = clsFuncs.IsDeviceActivationValid_TrailCheck(dtStatus.Rows[0]["strIP"].ToString(), activationkey, "", true, ref isFlagReturned);

                            if (intfunResult == 0)
                            {
                                if (clsFuncs.UpdateDeviceActivationInfo(intLogin, activationkey, dtStatus.Rows[0]["strSerialNumber"].ToString()) == true)
                                    ShowCurrentStatus(GC71IW9v6eU, false);
                                else
                                {
                                    ShowCurrentStatus(clsFuncs.PopulateMultilangual("Database error!"), true);
                                    clsFuncs.EnableDevice(intLogin, false);
                                }
                            }
                            else
                            {
                                ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(intfunResult), true);
                                clsFuncs.EnableDevice(intLogin, false);
                            }


                        }


                        // The returned resource is sent to the server after the activation step,
                        // whether activation succeeded or not. The tree refresh and the success
                        // message follow.
                        MainWindow.SendCommandToServer(strResource);
                        RefreshParentPanelTree();

                        EnableControl(true);
                        this.Cursor = Cursors.Arrow;

                        MainWindow.ShowMessageBox(Window.GetWindow(this), u0R1IxvNgD0, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);

                        return true;
                    }
                }
            }
        }
    }
}
