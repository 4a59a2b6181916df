/*
 * Runs a dialog that registers one network device from a DeviceInfo passed to LoadUI. It validates
 * the form, pings the address and reads the device's own details before adding it through the
 * client layer. It then activates the device either online or with a three-part key typed into the
 * form. If the device cannot be reached or read, the user can still store it as a disabled record.
 * The OK and Continue buttons share one StoreDevice path, and the Closing handler hides rather
 * than closes the window unless CloseWindow is set, so the same instance can be loaded again with
 * LoadUI.
 */
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Device
{
    public partial class wAddStand : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Set only by LoadUI. LoadDefault and StoreDevice both dereference it, so LoadUI must run
        /// before the window is shown or a button is pressed.
        /// </summary>
        private DeviceInfo _DeviceInfo = null;

        /// <summary>
        /// Localized message texts filled once by PopulateMultilangual. They are joined together to
        /// build validation errors and passed to ShowCurrentStatus as progress text while
        /// StoreDevice runs.
        /// </summary>
        private string mess1 = string.Empty;
        private string mess2 = string.Empty;
        private string mess3 = string.Empty;
        private string mess4 = string.Empty;
        private string mess5 = string.Empty;
        private string mess6 = string.Empty;
        private string mess7 = string.Empty;
        private string mess8 = string.Empty;
        private string mess9 = string.Empty;
        private string mess10 = string.Empty;
        private string mess11 = string.Empty;
        private string mess12 = string.Empty;
        private string mess13 = string.Empty;
        private string mess14 = string.Empty;
        private string mess15 = string.Empty;
        private string mess16 = string.Empty;
        private string mess17 = string.Empty;
        private string mess18 = string.Empty;
        private string mess19 = string.Empty;
        private string mess20 = string.Empty;
        private string mess21 = string.Empty;
        /// <summary>
        /// True while StoreDevice runs for either button. The Closing handler then cancels every
        /// close, so the window cannot go away mid-registration.
        /// </summary>
        private bool showLoading = false;
        /// <summary>
        /// Backs CloseWindow. While false, a close request only hides the window.
        /// </summary>
        private bool closewindow = false;
        /// <summary>
        /// Backs CancelAddDevice. The Cancel button sets it before closing, so the owner can tell a
        /// cancel from a completed add.
        /// </summary>
        private bool cancelAdd = false;
        /// <summary>
        /// Read once in the constructor and passed on to the terminal query in
        /// CheckDeviceAbleToConnect.
        /// </summary>
        private bool IsClearOfflineEvent = false;
        /// <summary>
        /// Backs ContinueAdd. It is set only after the Continue button stores a device
        /// successfully.
        /// </summary>
        private bool IsContinue = false;

        public wAddStand()
        {
            // Any exception during setup is swallowed, so a failed lookup leaves the window open
            // with default texts rather than failing its creation.
            try
            {
                InitializeComponent();
                PopulateMultilangual();
                this.AllowDrop = true;
                IsClearOfflineEvent = clsFuncs.IsClearTerminalOffline();
                // The paste handler is attached to the first key box only. Pasting a whole key
                // there fills all three boxes (see OnPaste).
                DataObject.AddPastingHandler(txtKey1, OnPaste);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the window title, the message fields and the control captions from clsFuncs by
        /// numeric text code. Errors are logged and not rethrown, so any text assigned before the
        /// failure stays set.
        /// </summary>
        protected void PopulateMultilangual()
        {
            try
            {
                this.Title = clsFuncs.PopulateMultilangual("010060");
                mess1 = clsFuncs.PopulateMultilangual("010070");
                mess2 = clsFuncs.PopulateMultilangual("010080");
                mess3 = clsFuncs.PopulateMultilangual("090120");
                mess4 = clsFuncs.PopulateMultilangual("090130");
                mess5 = clsFuncs.PopulateMultilangual("080090");
                mess6 = clsFuncs.PopulateMultilangual("010085");
                mess7 = clsFuncs.PopulateMultilangual("010140");
                mess8 = clsFuncs.PopulateMultilangual("010150");
                mess9 = clsFuncs.PopulateMultilangual("010160");
                mess10 = clsFuncs.PopulateMultilangual("010180");
                mess11 = clsFuncs.PopulateMultilangual("010190");
                mess12 = clsFuncs.PopulateMultilangual("010200");
                mess13 = clsFuncs.PopulateMultilangual("010210");
                mess14 = clsFuncs.PopulateMultilangual("010220");
                mess15 = clsFuncs.PopulateMultilangual("010230");
                mess16 = clsFuncs.PopulateMultilangual("010240");
                mess17 = clsFuncs.PopulateMultilangual("090550");
                mess18 = clsFuncs.PopulateMultilangual("010250");
                mess19 = clsFuncs.PopulateMultilangual("090580");
                mess20 = clsFuncs.PopulateMultilangual("010340");
                mess21 = clsFuncs.PopulateMultilangual("010350");

                btnContinue.Content = clsFuncs.PopulateMultilangual("010360");
                btnCancel.Content = clsLanguage.Label_Cancel;
                btnOK.Content = clsFuncs.PopulateMultilangual("010370");
                lblSerialNo.Text = clsFuncs.PopulateMultilangual("010380");
                lblDeviceName.Text = clsFuncs.PopulateMultilangual("010400");
                lblAutoSynTime.Text = clsFuncs.PopulateMultilangual("010420");
                chkAutoSynTime.Content = "";
                lblNewIP.Text = clsFuncs.PopulateMultilangual("010450");
                lblPort.Text = clsFuncs.PopulateMultilangual("010460");
                lblGateway.Text = clsFuncs.PopulateMultilangual("010470");
                lblSubnet.Text = clsFuncs.PopulateMultilangual("010480");
                lblOnlineActivate.Text = clsFuncs.PopulateMultilangual("010490");
                lblProductKey.Text = clsFuncs.PopulateMultilangual("010520");
                rbOffline.Content = clsFuncs.PopulateMultilangual("010530");
                rbOnline.Content = clsFuncs.PopulateMultilangual("010510");
            }
            catch (Exception exc)
            {
                clsFuncs.WriteErrorLog("Caught In Device.wAddStand.PopulateMultilangual()", "", "", exc.Message);
            }
        }

        /// <summary>
        /// Entry point used by the owner for each device. Because the window is hidden rather than
        /// closed, this also resets a reused instance.
        /// </summary>
        public void LoadUI(DeviceInfo obj)
        {
            _DeviceInfo = obj;
            LoadDefault();
        }

        /// <summary>
        /// Copies the device values into the editable fields and clears the key boxes and the
        /// status text left from an earlier run. It then shows the key inputs only when the offline
        /// radio button is checked.
        /// </summary>
        protected void LoadDefault()
        {
            txtSerialNo.Text = _DeviceInfo.SerialNo;
            txtDeviceName.Text = _DeviceInfo.DeviceName;
            txtIP.Text = _DeviceInfo.IPAddress;
            txtPort.Text = _DeviceInfo.Port.ToString();
            txtSubnet.Text = _DeviceInfo.Subnet;
            txtGateway.Text = _DeviceInfo.Gateway;
            txtKey1.Text = "";
            txtKey2.Text = "";
            txtKey3.Text = "";
            txtStatus.Text = "";

            ShowConrolEnabledState(rbOffline.IsChecked.Value);
        }

        /// <summary>
        /// Stores the device. On success it shows the confirmation and closes, which only hides the
        /// window unless CloseWindow was set. On failure StoreDevice has already shown its own
        /// message, and the window stays open for correction.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            showLoading = true;
            if (StoreDevice())
            {
                // Cleared before Close so the Closing handler does not cancel this close.
                showLoading = false;
                MainWindow.ShowMessageBox(Window.GetWindow(this), mess3, SystemSettings.SoftwareName,
                       MessageBoxButton.OK, MessageBoxImage.Information);
                this.Close();
            }
            showLoading = false;
        }

        /// <summary>
        /// Sets the cancel flag before closing so the owner can read it through CancelAddDevice
        /// afterwards.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            cancelAdd = true;
            this.Close();
        }

        /// <summary>
        /// Same flow as btnOk_Click, but it also sets IsContinue so the owner can open the dialog
        /// again for another device.
        /// </summary>
        private void BtnContinue_Click(object sender, RoutedEventArgs e)
        {
            showLoading = true;
            if (StoreDevice())
            {
                showLoading = false;
                IsContinue = true;
                MainWindow.ShowMessageBox(Window.GetWindow(this), mess3, SystemSettings.SoftwareName,
                       MessageBoxButton.OK, MessageBoxImage.Information);
                this.Close();
            }
            showLoading = false;
        }

        /// <summary>
        /// Returns an empty string when the form is valid; otherwise it returns every failed check
        /// joined into one message. Any exception returns mess2, which StoreDevice treats as a
        /// failure because it is not compared against a set of known errors, only against "".
        /// </summary>
        protected string ErrorFreeAddDevice()
        {
            try
            {
                string _functionReturnValue = "";

                // A blank name skips the duplicate check. The error text is built from the label
                // caption followed by message fields.
                if (txtDeviceName.Text.Trim() == "")
                    _functionReturnValue = _functionReturnValue + lblDeviceName.Text.ToString() + mess3 + mess5 + mess4;
                else
                {
                    // The first column of each row is taken as an existing device name. The match
                    // is an exact, case-sensitive Equals on the trimmed input, so "Gate1" and
                    // "gate1" do not clash here.
                    using (DataTable dt = clsFuncs.GetAllDeviceName())
                    {
                        List<string> allDevice = new List<string>();

                        for (int i = 0; i <= dt.Rows.Count - 1; i++)
                            allDevice.Add(dt.Rows[i][0].ToString());

                        foreach (string devicename in allDevice)
                        {
                            if (devicename.Equals(txtDeviceName.Text.Trim()))
                            {
                                _functionReturnValue = _functionReturnValue + lblDeviceName.Text.ToString() + mess3 + mess1 + mess4;
                                break;
                            }
                        }
                    }
                }

                // A positive ID means a device with this IP address is already stored, so mess9 is
                // appended. This check runs even when the name check has already failed.
                if (clsFuncs.GetDeviceIDByIpAddress_ByTCPCommunicationMode(txtIP.Text.Trim()) > 0)
                {
                    _functionReturnValue += mess9;
                }

                // Only offline activation needs the key. All three parts must be non-blank after
                // trimming.
                if (rbOffline.IsChecked.Value == true)
                {
                    if (txtKey1.Text.Trim() == string.Empty || txtKey2.Text.Trim() == string.Empty || txtKey3.Text.Trim() == string.Empty)
                    {
                        _functionReturnValue += mess10;
                    }
                }

                return _functionReturnValue;
            }
            catch
            {
                return mess2;
            }
        }

        /// <summary>
        /// Runs the whole add sequence on the UI thread and returns true only when a device record
        /// was created. Every path restores the cursor and re-enables the controls before
        /// returning. If the server configuration has changed, it returns false right away without
        /// touching the form.
        /// </summary>
        protected bool StoreDevice()
        {
            if (MainWindow.IsServerConfigurationChange())
                return false;

            try
            {
                //validation
                string errorFree = ErrorFreeAddDevice();

                if (errorFree == "")
                {
                    // Disables input while work runs. Progress is shown through ShowCurrentStatus,
                    // which pumps the dispatcher so the text repaints during these blocking calls.
                    this.Cursor = Cursors.Wait;
                    txtStatus.Visibility = Visibility.Visible;
                    EnableControl(false);

                    ShowCurrentStatus(mess21, false);

                    string ipaddress = txtIP.Text.Trim();
                    // This dialog always adds a TCP-style device with no URL, serial port, baud
                    // rate or comm key, mode 0 and machine number 1. These fixed values are passed
                    // unchanged to every later call.
                    string url = "";
                    int port = 0;
                    string serialport = "";
                    int Baudrate = 0;
                    string devicename = txtDeviceName.Text.Trim();
                    bool Reachable;
                    Reachable = true;

                    int communicationMode = 0;
                    int machineno = 1;

                    ushort IDCategory = 0;
                    string commkey = "";

                    port = clsCommon.ToInt(txtPort.Text.Trim());

                    ShowCurrentStatus(mess14, false);

                    // An unanswered ping skips the terminal query and goes straight to the offer
                    // to store the device unconnected.
                    if (!clsFuncs.IsDeviceConnected_ping(ipaddress))
                    {
                        Reachable = false;
                        ShowCurrentStatus(mess13, false);
                    }

                    if (Reachable)
                    {
                        ShowCurrentStatus(mess12, false);
                        // A null or empty table means the device could not be read, and that is
                        // handled the same way as a failed ping.
                        using (DataTable dt = CheckDeviceAbleToConnect(ipaddress, port, serialport, Baudrate.ToString(), commkey, communicationMode, machineno, false, IsClearOfflineEvent))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                ShowCurrentStatus(mess15, false);

                                // The serial number reported by the device itself is checked
                                // against stored devices, which catches a duplicate that
                                // ErrorFreeAddDevice cannot see.
                                if (clsFuncs.GetIDDeviceBySerialNo(dt.Rows[0]["A_SN"].ToString()) != string.Empty)
                                {
                                    EnableControl(true);
                                    this.Cursor = Cursors.Arrow;
                                    MainWindow.ShowMessageBox(Window.GetWindow(this), mess4, SystemSettings.SoftwareName,
                                                                MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return false;
                                }

                                // The device type read from the terminal must pass
                                // IsManufacturerDevice; otherwise nothing is added.
                                if (!clsFuncs.IsManufacturerDevice(dt.Rows[0]["DeviceType"].ToString()))
                                {
                                    EnableControl(true);
                                    this.Cursor = Cursors.Arrow;
                                    MainWindow.ShowMessageBox(Window.GetWindow(this), mess8, SystemSettings.SoftwareName,
                                                                MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return false;
                                }

                                ShowCurrentStatus(mess17, false);
                                int _idDevice = 0;
                                // The name is escaped with AddSlashToSpecialChar before being
                                // sent. _idDevice receives the new device ID by reference, and the
                                // returned handle is later forwarded to the server.
                                string CommHandle = AppLib.core.Client.Client_AddDevice(ipaddress, url, port, serialport, Baudrate.ToString(), clsCommon.AddSlashToSpecialChar(devicename), communicationMode, commkey, (int)IDCategory, ref _idDevice);

                                // Any handle other than clsConst.NoCommError continues the
                                // registration. That constant leads to the generic message and
                                // false.
                                if (CommHandle != clsConst.NoCommError)
                                {
                                    ShowCurrentStatus(mess20, false);
                                    // Saves the details read from the terminal against the new ID.
                                    // A failure here only shows a message, so the steps below
                                    // still run.
                                    ClientUpdateDevice(_idDevice, communicationMode, dt);

                                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE.ToString(), clsConst.ClientLog_Event_Add, _idDevice.ToString(), devicename, "", _DeviceInfo.SerialNo, "", mess20);

                                    clsFuncs.UpdateDeviceSyncTimeAndPortForwarding(_idDevice, chkAutoSynTime.IsChecked.Value, false);

                                    // Activation failure does not undo the add. The device is
                                    // disabled, the error is shown in a message box, and the
                                    // method still returns true.
                                    if (rbOnline.IsChecked.Value == true)
                                    {
                                        ShowCurrentStatus(mess18, false);
                                        int activationErrorCode = 0;
                                        if (clsFuncs.OnlineActivateDevice(_idDevice, ref activationErrorCode))
                                        {
                                            ShowCurrentStatus(mess19, false);
                                        }
                                        else
                                        {
                                            clsFuncs.EnableDevice(_idDevice, false);
                                            ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(activationErrorCode), true);
                                        }
                                    }
                                    else
                                    {
                                        // The key is rebuilt in dashed form, for example "ABCD",
                                        // "EFGH", "IJKL" become "ABCD-EFGH-IJKL".
                                        string activationkey = txtKey1.Text.Trim() + "-" + txtKey2.Text.Trim() + "-" + txtKey3.Text.Trim();
                                        string deviceinfo = clsFuncs.GetDeviceActivationInfo_Decrypt(_idDevice.ToString(), false);

                                        bool isTrial = false;

                                        // Validation uses the serial number from the DeviceInfo
                                        // given to LoadUI, not the one just read from the
                                        // terminal. Only error code 0 counts as valid; any other
                                        // code is turned into a message by
                                        // GetActivationErrorCodeMsg.
                                        int errorCode = clsFuncs.IsDeviceActivationValid_TrailCheck(_DeviceInfo.SerialNo, activationkey, deviceinfo, true, ref isTrial);

                                        if (errorCode == 0)
                                        {
                                            if (clsFuncs.UpdateDeviceActivationInfo(_idDevice, activationkey, _DeviceInfo.SerialNo))
                                            {
                                                ShowCurrentStatus(mess19, false);
                                            }
                                            else
                                            {
                                                ShowCurrentStatus(mess11, true);
                                                clsFuncs.EnableDevice(_idDevice, false);
                                            }
                                        }
                                        else
                                        {
                                            ShowCurrentStatus(clsFuncs.GetActivationErrorCodeMsg(errorCode), true);
                                            clsFuncs.EnableDevice(_idDevice, false);
                                        }
                                    }

                                    // Runs after activation on both the online and offline paths,
                                    // so the server is notified whatever the activation outcome.
                                    MainWindow.SendCommandToServer(CommHandle);

                                    EnableControl(true);
                                    this.Cursor = Cursors.Arrow;

                                    return true;
                                }
                                else
                                {
                                    EnableControl(true);
                                    this.Cursor = Cursors.Arrow;
                                    MainWindow.ShowMessageBox(Window.GetWindow(this), mess2, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                    return false;
                                }
                            }
                            else
                            {
                                ShowCurrentStatus(mess7, false);
                                Reachable = false;
                                return InsertDevice_ConnectFailed(ipaddress, url, port, serialport, Baudrate.ToString(), devicename, communicationMode, commkey, machineno);
                            }
                        }
                    }
                    else
                    {
                        return InsertDevice_ConnectFailed(ipaddress, url, port, serialport, Baudrate.ToString(), devicename, communicationMode, commkey, machineno);
                    }
                }
                else
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), errorFree, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);

                    return false;
                }
            }
            catch (Exception ex)
            {
                EnableControl(true);
                clsFuncs.WriteErrorLog("Caught In Device.wAddStand.StoreDevice()", "", "2129", ex.Message);
                this.Cursor = Cursors.Arrow;
                return false;
            }
        }

        /// <summary>
        /// Stores the data table read from the terminal for the given device. On failure it shows
        /// the message under an arrow cursor and then switches back to the wait cursor, because the
        /// caller is still working. Exceptions are logged and swallowed.
        /// </summary>
        protected void ClientUpdateDevice(int idDevice, int communicationmode, DataTable dtDevice)
        {
            try
            {
                if (!clsFuncs.StoreDeviceInfoToDB(idDevice, communicationmode, dtDevice))
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), mess2, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    this.Cursor = Cursors.Wait;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Caught In Device.wAddStand.ClientUpdateDevice()", "clsFuncs.UpdateDevice()", "2203", ex.Message);
            }
        }

        /// <summary>
        /// Used when the device cannot be pinged or read. It asks a yes/no question; on Yes it
        /// inserts the device with the form values, adds a status row, disables the device and
        /// records the sync setting and an audit entry. It returns true only when the insert yields
        /// a non-zero ID.
        /// </summary>
        protected bool InsertDevice_ConnectFailed(string ipaddress, string url, int port, string serialport, string Baudrate, string devicename, int communicationMode, string commkey, int machineno)
        {
            this.Cursor = Cursors.Arrow;
            // This overload is called without an owner window, unlike the other message boxes
            // here.
            if (MainWindow.ShowMessageBox(clsCommon.ReplaceStringMessageSlash(mess6), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.Cursor = Cursors.Wait;
                ShowCurrentStatus(mess20, false);

                // The name is passed without the escaping used for Client_AddDevice. The three
                // trailing arguments are left blank or zero.
                long _idDevice = clsFuncs.InsertDevice(ipaddress, url, port, serialport, Baudrate, devicename, communicationMode, commkey, "", 0, "");

                if (_idDevice != 0)
                {
                    clsFuncs.InsertDeviceStatus(_idDevice);
                    // The long ID is converted through clsCommon.ToInt because EnableDevice takes
                    // an int.
                    clsFuncs.EnableDevice((int)clsCommon.ToInt(_idDevice.ToString()), false);
                    clsFuncs.UpdateDeviceSyncTimeAndPortForwarding(_idDevice, chkAutoSynTime.IsChecked.Value, false);

                    // The audit serial number is read back from the stored record, whereas the
                    // connected path uses the DeviceInfo serial.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.DEVICE.ToString(), clsConst.ClientLog_Event_Add, _idDevice.ToString(), devicename, "", clsFuncs.GetSerialNoByIdDevice(_idDevice.ToString()), "", mess20);

                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;

                    return true;
                }
                else
                {
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), mess2, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }
            else
            {
                EnableControl(true);
                this.Cursor = Cursors.Arrow;
                return false;
            }
        }

        /// <summary>
        /// Thin wrapper over the terminal query. It returns the device's details as a table, with
        /// columns such as A_SN and DeviceType that StoreDevice reads, and passes a fixed false
        /// between the port-forwarding and offline-event flags.
        /// </summary>
        protected DataTable CheckDeviceAbleToConnect(string ipaddress, int port, string serialport, string baudrate, string commkey, int communicationmode, int machineNo, bool isPortForwarding, bool isClearOfflineEvent)
        {
            return clsFuncs.GetDeviceInfoFromTerminal(ipaddress, port, serialport, baudrate, communicationmode, commkey, machineNo, isPortForwarding, false, isClearOfflineEvent);
        }

        /// <summary>
        /// Routes a message either to a modal warning when showMessageBox is true, or to the status
        /// text. The status text is forced to paint right away through DoEvents. Errors are
        /// swallowed so that a status update never breaks the add sequence.
        /// </summary>
        protected void ShowCurrentStatus(string txt, bool showMessageBox)
        {
            try
            {
                if (showMessageBox)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), txt, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    txtStatus.Text = txt;
                    DoEvents();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Invoking an empty action at Background priority blocks until the dispatcher has worked
        /// through higher-priority queued work such as rendering. This lets the status text appear
        /// while the UI thread is busy.
        /// </summary>
        private void DoEvents()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { }));
        }

        /// <summary>
        /// Read by the owner after the window hides to decide whether to offer another add.
        /// </summary>
        public bool ContinueAdd
        {
            get { return IsContinue; }
        }

        /// <summary>
        /// Toggles every editable field and all three buttons. The serial number box is not
        /// included. Disabling Cancel together with the showLoading close guard keeps the user from
        /// leaving mid-operation.
        /// </summary>
        protected void EnableControl(bool state)
        {
            txtDeviceName.IsEnabled = state;
            txtGateway.IsEnabled = state;
            txtIP.IsEnabled = state;
            txtPort.IsEnabled = state;
            txtSubnet.IsEnabled = state;
            chkAutoSynTime.IsEnabled = state;
            rbOffline.IsEnabled = state;
            rbOnline.IsEnabled = state;

            txtKey1.IsEnabled = state;
            txtKey2.IsEnabled = state;
            txtKey3.IsEnabled = state;

            btnCancel.IsEnabled = state;
            btnContinue.IsEnabled = state;
            btnOK.IsEnabled = state;
        }

        /// <summary>
        /// Hides the product key inputs. Which radio button raises this and RB_Checked_1 is set in
        /// the markup.
        /// </summary>
        private void RB_Checked(object sender, RoutedEventArgs e)
        {
            ShowConrolEnabledState(false);
        }

        /// <summary>
        /// Shows the key inputs and moves focus to the first box, ready for typing or pasting a
        /// key.
        /// </summary>
        private void RB_Checked_1(object sender, RoutedEventArgs e)
        {
            ShowConrolEnabledState(true);
            txtKey1.Focus();
        }

        /// <summary>
        /// Shows or collapses the three key boxes, their label and lblD1 and lblD2 as one group.
        /// Collapsed frees their layout space.
        /// </summary>
        protected void ShowConrolEnabledState(bool show)
        {
            try
            {
                if (show)
                {
                    txtKey1.Visibility = Visibility.Visible;
                    txtKey2.Visibility = Visibility.Visible;
                    txtKey3.Visibility = Visibility.Visible;
                    lblProductKey.Visibility = Visibility.Visible;
                    lblD1.Visibility = Visibility.Visible;
                    lblD2.Visibility = Visibility.Visible;
                }
                else
                {
                    lblD2.Visibility = Visibility.Collapsed;
                    lblD1.Visibility = Visibility.Collapsed;
                    lblProductKey.Visibility = Visibility.Collapsed;
                    txtKey1.Visibility = Visibility.Collapsed;
                    txtKey2.Visibility = Visibility.Collapsed;
                    txtKey3.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// While StoreDevice runs, every close is cancelled. Otherwise, unless CloseWindow is true,
        /// the close is turned into hiding, so the instance and its fields stay alive for the next
        /// LoadUI call.
        /// </summary>
        private void DirectoryFunctions_Closing(object sender, CancelEventArgs e)
        {
            if (showLoading == true)
            {
                e.Cancel = true;
            }
            else
            {
                if (closewindow)
                {

                }
                else
                {
                    e.Cancel = true;
                    this.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Moves focus on to the next box once the first reaches its MaxLength. The third box has
        /// no such handler.
        /// </summary>
        private void txtKey1_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtKey1.Text.Length == txtKey1.MaxLength)
            {
                txtKey2.Focus();
            }
        }

        private void txtKey2_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtKey2.Text.Length == txtKey2.MaxLength)
            {
                txtKey3.Focus();
            }
        }

        /// <summary>
        /// When the pasted text splits on '-' into exactly three parts, for example
        /// "ABCD-EFGH-IJKL", each part goes to its own box. The default paste is then cancelled so
        /// txtKey1 does not also receive the whole string. Any other text pastes normally into
        /// txtKey1. The parts are not trimmed, and since they are set in code, WPF's MaxLength does
        /// not shorten them.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                if (e.DataObject.GetDataPresent(typeof(String)))
                {
                    string text = (String)e.DataObject.GetData(typeof(String));

                    string[] activationkey = text.Split('-');

                    if (activationkey.Length == 3)
                    {
                        txtKey1.Text = activationkey[0];
                        txtKey2.Text = activationkey[1];
                        txtKey3.Text = activationkey[2];

                        e.CancelCommand();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The owner sets this to true to allow a real close instead of a hide in the Closing
        /// handler.
        /// </summary>
        public bool CloseWindow
        {
            get { return closewindow; }
            set { closewindow = value; }
        }

        /// <summary>
        /// Set by the Cancel button. The owner can also reset it before reusing the window.
        /// </summary>
        public bool CancelAddDevice
        {
            get { return cancelAdd; }
            set { cancelAdd = value; }
        }
    }
}
