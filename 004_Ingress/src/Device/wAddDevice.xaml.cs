/*
 * The partial window class runs an add-device dialog: it shows, hides, relabels and enables form
 * controls for the chosen device type and communication mode, and collects validation messages
 * before a save. Changing the device type runs ApplySelectedDeviceType, which reloads the
 * communication-mode dropdown and sets the online/offline product-key state. Changing the mode
 * reloads that dropdown and runs ShowCommunicationMode to rebuild the address and port area.
 * EnableControl and EnableControl_Keylock toggle inputs and buttons around a busy period, and both
 * read the shared disableContinue flag. The Closing handler reads isSaving to block closing, and
 * ErrorFreeAddDevice returns joined error text, which is empty when every check passes.
 */
#region Using Directives

using AppLib.lib;
using DevExpress.Xpf.Editors;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wAddDevice.xaml
    /// </summary>
    public partial class wAddDevice
    {
        #region EnableControl / ENableControl_keylock
        /// <summary>
        /// Enables or disables the whole form as one unit. The online/offline radios are left alone
        /// for ZKKeyTime, because ApplySelectedDeviceType locks those devices in offline mode;
        /// passing true here would otherwise unlock them. The three product key boxes follow the
        /// offline radio, not state, so they stay editable during a disabled period whenever
        /// offline is checked.
        /// </summary>
        protected void EnableControl(bool state)
        {
            txtCommkey.IsEnabled = state;
            txtDeviceName.IsEnabled = state;
            txtIP.IsEnabled = state;
            txtPort.IsEnabled = state;
            cboDeviceType.IsEnabled = state;
            cboCommunicationMode.IsEnabled = state;
            chkAutoSynTime.IsEnabled = state;
            chkPortForwarding.IsEnabled = state;
            if (clsCommon.ToInt(cboDeviceType.EditValue) != (int)clsEnumDeviceType.ZKKeyTime)
            {
                rbOffline.IsEnabled = state;
                rbOnline.IsEnabled = state;
            }
            if (rbOffline.IsChecked == true)
            {
                txtKey1.IsEnabled = true;
                txtKey2.IsEnabled = true;
                txtKey3.IsEnabled = true;
            }
            else
            {
                txtKey1.IsEnabled = false;
                txtKey2.IsEnabled = false;
                txtKey3.IsEnabled = false;
            }

            btnCancel.IsEnabled = state;
            // disableContinue overrides state: while it is set, Continue stays disabled even when
            // everything else is re-enabled, and otherwise it follows state.
            btnContinue.IsEnabled = (disableContinue ? false : state);
            btnOK.IsEnabled = state;
        }

        /// <summary>
        /// A narrower toggle that touches only the name and IP inputs and the three buttons. Port,
        /// type, mode, comm key and the checkboxes keep their current enabled state, and the
        /// product key boxes follow the same offline-radio rule as in EnableControl.
        /// </summary>
        protected void EnableControl_Keylock(bool state)
        {
            txtDeviceName.IsEnabled = state;
            txtIP.IsEnabled = state;

            if (rbOffline.IsChecked == true)
            {
                txtKey1.IsEnabled = true;
                txtKey2.IsEnabled = true;
                txtKey3.IsEnabled = true;
            }
            else
            {
                txtKey1.IsEnabled = false;
                txtKey2.IsEnabled = false;
                txtKey3.IsEnabled = false;
            }

            btnCancel.IsEnabled = state;
            btnContinue.IsEnabled = (disableContinue ? false : state);
            btnOK.IsEnabled = state;
        }
        #endregion

        /// <summary>
        /// Rebuilds the connection area for the selected mode. Each case sets both label texts,
        /// usually writes a default port, sets which inputs are visible, and sets the rdfQC row
        /// height to 30 to show that row or 0 to collapse it. A mode value with no case keeps the
        /// earlier layout and only loses the IP text. Exceptions are swallowed, so a failure
        /// part-way leaves the form partly updated with no message.
        /// </summary>
        protected void ShowCommunicationMode()
        {
            try
            {
                // The IP box is cleared and re-enabled first because the USB and Printer cases
                // disable it. Without this step, switching away from those modes would leave the
                // box locked.
                txtIP.Text = string.Empty;
                txtIP.IsEnabled = true;

                switch (clsCommon.ToInt(cboCommunicationMode.EditValue))
                {
                    case (int)clsEnumCommunicationMode.TCPIP:
                        lblIPAddress.Text = y2t1I3y03vp;
                        lblPort.Text = MIT1ILkGhoG;
                        // 5500 survives because Txtport_OnEditValueChanged skips its 255 limit
                        // only for TCP/IP. Port forwarding and the lblHintQCon hint are shown only
                        // in this mode.
                        txtPort.Text = "5500";
                        txtIP.Visibility = Visibility.Visible;
                        txtPort.Visibility = Visibility.Visible;
                        label1.Visibility = Visibility.Visible;
                        label2.Visibility = Visibility.Visible;
                        cboBaudrate.Visibility = Visibility.Collapsed;
                        cboSerialPort.Visibility = Visibility.Collapsed;
                        txtSerial.Visibility = Visibility.Collapsed;
                        chkPortForwarding.Visibility = Visibility.Visible;
                        lblHintQCon.Visibility = Visibility.Visible;
                        rdfQC.Height = new GridLength(30);
                        break;
                    // Serial hides the IP and port boxes and shows the baud rate and serial port
                    // combos instead. No default port is written, so txtPort keeps its previous
                    // text while it is hidden.
                    case (int)clsEnumCommunicationMode.Serial:
                        lblIPAddress.Text = Oxs1IKfDm8a;
                        lblPort.Text = KxD1I99DWXN;
                        txtIP.Visibility = Visibility.Collapsed;
                        txtPort.Visibility = Visibility.Collapsed;
                        label1.Visibility = Visibility.Collapsed;
                        label2.Visibility = Visibility.Collapsed;
                        cboBaudrate.Visibility = Visibility.Visible;
                        cboSerialPort.Visibility = Visibility.Visible;
                        txtSerial.Visibility = Visibility.Collapsed;
                        chkPortForwarding.Visibility = Visibility.Collapsed;
                        lblHintQCon.Visibility = Visibility.Collapsed;
                        rdfQC.Height = new GridLength(0);
                        break;
                    case (int)clsEnumCommunicationMode.Internet:
                        // The address label depends on the device type: TA, ZKKeyTime and TAM get
                        // yJK1ItCGoFt and every other type gets SAQ1I8QECul. The same three types
                        // collapse the rdfQC row below.
                        lblIPAddress.Text = (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TA
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.ZKKeyTime
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TAM) ? yJK1ItCGoFt : SAQ1I8QECul;
                        lblPort.Text = Jd61IEXiy7i;
                        txtPort.Text = "80";
                        txtIP.Visibility = Visibility.Visible;
                        txtPort.Visibility = Visibility.Visible;
                        label1.Visibility = Visibility.Visible;
                        label2.Visibility = Visibility.Visible;
                        cboBaudrate.Visibility = Visibility.Collapsed;
                        cboSerialPort.Visibility = Visibility.Collapsed;
                        chkPortForwarding.Visibility = Visibility.Collapsed;
                        lblHintQCon.Visibility = Visibility.Collapsed;
                        txtSerial.Visibility = Visibility.Collapsed;
                        rdfQC.Height = (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TA
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.ZKKeyTime
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TAM) ? new GridLength(0) : new GridLength(30);
                        break;
                    case (int)clsEnumCommunicationMode.USB:
                        // Unlike Internet, ZKKeyTime is not in this list, so a ZKKeyTime device in
                        // USB mode gets the SAQ1I8QECul label. The address box stays visible but
                        // disabled.
                        lblIPAddress.Text = (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TA
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TAM) ? yJK1ItCGoFt : SAQ1I8QECul;
                        lblPort.Text = Jd61IEXiy7i;
                        txtPort.Text = "20012";
                        txtIP.IsEnabled = false;
                        txtIP.Visibility = Visibility.Visible;
                        txtPort.Visibility = Visibility.Visible;
                        label1.Visibility = Visibility.Collapsed;
                        label2.Visibility = Visibility.Visible;
                        cboBaudrate.Visibility = Visibility.Collapsed;
                        cboSerialPort.Visibility = Visibility.Collapsed;
                        chkPortForwarding.Visibility = Visibility.Collapsed;
                        lblHintQCon.Visibility = Visibility.Collapsed;
                        txtSerial.Visibility = Visibility.Collapsed;
                        rdfQC.Height = new GridLength(0);
                        break;
                    // Printer mirrors the USB case except for its default port, 20020.
                    case (int)clsEnumCommunicationMode.Printer:
                        lblIPAddress.Text = (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TA
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TAM) ? yJK1ItCGoFt : SAQ1I8QECul;
                        lblPort.Text = Jd61IEXiy7i;
                        txtPort.Text = "20020";
                        txtIP.IsEnabled = false;
                        txtIP.Visibility = Visibility.Visible;
                        txtPort.Visibility = Visibility.Visible;
                        label1.Visibility = Visibility.Collapsed;
                        label2.Visibility = Visibility.Visible;
                        cboBaudrate.Visibility = Visibility.Collapsed;
                        cboSerialPort.Visibility = Visibility.Collapsed;
                        chkPortForwarding.Visibility = Visibility.Collapsed;
                        lblHintQCon.Visibility = Visibility.Collapsed;
                        txtSerial.Visibility = Visibility.Collapsed;
                        rdfQC.Height = new GridLength(0);
                        break;
                    // Cloud uses the same address label for every device type and defaults to port
                    // 443. Only the rdfQC height depends on the type.
                    case (int)clsEnumCommunicationMode.Cloud:
                        lblIPAddress.Text = yJK1ItCGoFt;
                        lblPort.Text = Jd61IEXiy7i;
                        txtPort.Text = "443";
                        txtIP.Visibility = Visibility.Visible;
                        txtPort.Visibility = Visibility.Visible;
                        label1.Visibility = Visibility.Visible;
                        label2.Visibility = Visibility.Visible;
                        cboBaudrate.Visibility = Visibility.Collapsed;
                        cboSerialPort.Visibility = Visibility.Collapsed;
                        chkPortForwarding.Visibility = Visibility.Collapsed;
                        lblHintQCon.Visibility = Visibility.Collapsed;
                        txtSerial.Visibility = Visibility.Collapsed;
                        rdfQC.Height = (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TA
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.ZKKeyTime
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TAM) ? new GridLength(0) : new GridLength(30);
                        break;
                    // SpectraScan shows txtSerial in place of txtPort and puts yJK1ItCGoFt on the
                    // port label. No default port is written.
                    case (int)clsEnumCommunicationMode.SpectraScan:
                        lblIPAddress.Text = y2t1I3y03vp;
                        lblPort.Text = yJK1ItCGoFt;
                        txtIP.Visibility = Visibility.Visible;
                        txtSerial.Visibility = Visibility.Visible;
                        label1.Visibility = Visibility.Visible;
                        label2.Visibility = Visibility.Visible;
                        cboBaudrate.Visibility = Visibility.Collapsed;
                        cboSerialPort.Visibility = Visibility.Collapsed;
                        chkPortForwarding.Visibility = Visibility.Collapsed;
                        lblHintQCon.Visibility = Visibility.Collapsed;
                        txtPort.Visibility = Visibility.Collapsed;
                        rdfQC.Height = (clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TA
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.ZKKeyTime
                            || clsCommon.ToInt(cboDeviceType.EditValue) == (int)clsEnumDeviceType.TAM) ? new GridLength(0) : new GridLength(30);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The radios are reset to online and enabled, and the product key controls are turned off,
        /// before the switch runs. This way, moving away from ZKKeyTime or TAM releases their
        /// locked offline state. TA, G4G and TAM reload the mode dropdown while keeping its current
        /// value, whereas BS4 and ZKKeyTime pass 2 and force that value. A type with no case keeps
        /// only the reset. The connection layout is not rebuilt here.
        /// </summary>
        private void ApplySelectedDeviceType()
        {
            ShowProductKeyControlEnabledState(false);

            rbOnline.IsEnabled = true;
            rbOffline.IsEnabled = true;

            rbOnline.IsChecked = true;
            rbOffline.IsChecked = false;

            switch (clsCommon.ToInt(cboDeviceType.EditValue))
            {
                case (int)clsEnumDeviceType.TA:
                    LoadDropdownCommunicationMode(cboCommunicationMode.EditValue);
                    ShowKeylockControl(true);
                    break;
                case (int)clsEnumDeviceType.G4G:
                    LoadDropdownCommunicationMode(cboCommunicationMode.EditValue);
                    ShowKeylockControl(true);
                    break;
                case (int)clsEnumDeviceType.BS4:
                    LoadDropdownCommunicationMode(2);
                    ShowKeylockControl(false);
                    break;
                case (int)clsEnumDeviceType.ZKKeyTime:
                    LoadDropdownCommunicationMode(2);
                    ShowKeylockControl(false);
                    // ZKKeyTime and TAM are forced to offline with both radios disabled.
                    // ErrorFreeAddDevice therefore always requires all three product key boxes for
                    // these two types, and EnableControl keeps those boxes enabled.
                    ShowProductKeyControlEnabledState(true);

                    rbOnline.IsChecked = false;
                    rbOffline.IsChecked = true;
                    rbOnline.IsEnabled = false;
                    rbOffline.IsEnabled = false;
                    break;
                case (int)clsEnumDeviceType.TAM:
                    LoadDropdownCommunicationMode(cboCommunicationMode.EditValue);
                    ShowKeylockControl(true);

                    ShowProductKeyControlEnabledState(true);

                    rbOnline.IsChecked = false;
                    rbOffline.IsChecked = true;
                    rbOnline.IsEnabled = false;
                    rbOffline.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Sets DialogResult before closing. wAddDevice_Closing still cancels the close while
        /// isSaving is true.
        /// </summary>
        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// For every mode except TCP/IP, a port above 255 is written back as "255". For example,
        /// typing 300 under Internet becomes 255, while 5500 under TCP/IP is kept. Any exception
        /// during the check is ignored.
        /// </summary>
        private void Txtport_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                if (clsCommon.ToInt(cboCommunicationMode.EditValue) == (int)clsEnumCommunicationMode.TCPIP)
                    return;
                if (clsCommon.ToInt(txtPort.Text.Trim()) > 255)
                    txtPort.EditValue = "255";
            }
            catch
            {
            }
        }

        private void Cmb_DevType_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            ApplySelectedDeviceType();
        }

        /// <summary>
        /// Reloads the dropdown with its own current value and then redraws the layout, so labels,
        /// default port and visibility always match the new mode.
        /// </summary>
        private void Cboradtype_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            LoadDropdownCommunicationMode(cboCommunicationMode.EditValue);
            ShowCommunicationMode();
        }

        /// <summary>
        /// While isSaving is true, every close attempt is cancelled, whether it comes from the
        /// Cancel button or the window frame.
        /// </summary>
        private void wAddDevice_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (isSaving)
                e.Cancel = true;
        }

        /// <summary>
        /// Appends one localized message per failed check and returns the joined text. An empty
        /// string means every check passed. If anything throws, the method returns LVl1ICbeCsX
        /// instead of partial text.
        /// </summary>
        protected string ErrorFreeAddDevice()
        {
            try
            {
                string myMsg = string.Empty;

                string deviceName = txtDeviceName.Text.Trim();
                string IPAddress = txtIP.Text.Trim();
                string IPPort = txtPort.Text.Trim();
                // Looked up for every device, but only the TCP/IP branch uses it.
                int iDeviceIDByIPAddress = clsFuncs.GetDeviceIDByIpAddress_ByTCPCommunicationMode(IPAddress);

                if (deviceName == "")
                    myMsg = myMsg + lblDeviceName.Text.ToString() + " " + OVq1InwUG7t + Environment.NewLine;
                else
                {
                    // Only column 0 of each row is compared, with both sides upper-cased, so
                    // "Gate1" and "GATE1" collide. The loop does not stop at the first hit, so
                    // each matching row adds its own message line.
                    using (DataTable dtbl = clsFuncs.GetAllDeviceName())
                    {
                        var ToBeCompared = new System.Collections.Generic.List<string>();
                        for (int i = 0; i <= dtbl.Rows.Count - 1; i++)
                            ToBeCompared.Add(dtbl.Rows[i][0].ToString());
                        foreach (string IncomingName in ToBeCompared)
                        {
                            if (IncomingName.ToUpper().Equals(deviceName.ToUpper()))
                            {
                                myMsg = myMsg
                                    + lblDeviceName.Text.ToString()
                                    + " "
                                    + clsFuncs.PopulateMultilangual("The device name also exists.")
                                    + Environment.NewLine;
                            }
                        }
                    }
                }

                // BS4 returns right after the name and IP checks, so the mode, port and product
                // key checks never run for it.
                if (clsCommon.ToInt(cboDeviceType.EditValue)
                    == (int)clsEnumDeviceType.BS4)
                {
                    if (string.IsNullOrWhiteSpace(IPAddress))
                        myMsg = myMsg + clsFuncs.PopulateMultilangual("IP Address Required") + Environment.NewLine;

                    return myMsg;
                }

                // TCP/IP and USB are compared by enum value, Quick Connect by display text; a mode
                // that matches none of these branches gets no address or port check at all.
                if (clsCommon.ToInt(cboCommunicationMode.EditValue) == (int)clsEnumCommunicationMode.TCPIP)
                {
                    if (IPAddress == "")
                        myMsg = myMsg + lblIPAddress.Text.ToString() + " " + OVq1InwUG7t + Environment.NewLine;
                    if (IPPort == "")
                        myMsg = myMsg + lblPort.Text.ToString() + " " + OVq1InwUG7t + Environment.NewLine;
                    // An address already held by another device is an error only while port
                    // forwarding is unchecked; with it checked, several devices may share one
                    // address. This message ends with a period rather than a line break.
                    if ((chkPortForwarding.IsChecked == false && iDeviceIDByIPAddress > 0))
                    {
                        string dn_for_ip = clsFuncs.GetDeviceNameByIIDDevice(iDeviceIDByIPAddress);
                        myMsg = myMsg + clsFuncs.PopulateMultilangual("IP Address already used") + " " + clsFuncs.PopulateMultilangual("by device") + ": " + dn_for_ip + ".";
                    }
                }
                else if (clsCommon.ToInt(cboCommunicationMode.EditValue) == (int)clsEnumCommunicationMode.USB)
                {
                    if (clsCommon.ToInt(cboDeviceType.EditValue)
                        == (int)clsEnumDeviceType.TA
                        || clsCommon.ToInt(cboDeviceType.EditValue)
                        == (int)clsEnumDeviceType.TAM)
                    {
                        // For TA and TAM, a non-empty address shorter than 7 characters is
                        // reported as an invalid comm key. For example, "12345" fails and
                        // "1234567" passes.
                        if (IPAddress == "")
                            myMsg = myMsg + lblIPAddress.Text.ToString() + " " + OVq1InwUG7t + Environment.NewLine;
                        else if (IPAddress.Length < 7)
                            myMsg = myMsg + clsFuncs.PopulateMultilangual("Commkey is invalid") + " ";
                        // The duplicate check for USB looks up the port text as a machine number,
                        // not the address.
                        if (clsFuncs.GetDeviceIDByMachineNo_USBUsed(IPPort) > 0)
                            myMsg = myMsg + clsFuncs.PopulateMultilangual("IP Address already used") + " ";
                    }
                    else if (clsCommon.ToInt(cboDeviceType.EditValue)
                        == (int)clsEnumDeviceType.ZKKeyTime)
                    {
                        // ZKKeyTime also requires the address text to be numeric, so "12a4567"
                        // fails even though it has 7 characters.
                        if (IPAddress == "")
                            myMsg = myMsg + lblIPAddress.Text.ToString() + " " + OVq1InwUG7t + Environment.NewLine;
                        else if (!clsCommon.IsNumber(IPAddress) || IPAddress.Length < 7)
                            myMsg = myMsg + clsFuncs.PopulateMultilangual("Commkey is invalid") + " ";
                    }
                }
                else if (cboCommunicationMode.EditValue.ToString() == "Quick Connect")
                {
                    if (IPAddress == "")
                        myMsg = myMsg + lblIPAddress.Text.ToString() + " " + OVq1InwUG7t + Environment.NewLine;
                }
                // Offline mode needs all three key boxes non-blank after trimming. One message
                // covers any missing box.
                if (rbOffline.IsChecked == true)
                {
                    if (txtKey1.Text.Trim() == string.Empty || txtKey2.Text.Trim() == string.Empty || txtKey3.Text.Trim() == string.Empty)
                    {
                        myMsg += clsFuncs.PopulateMultilangual("Product Key Required");
                    }
                }
                return myMsg;
            }
            catch
            {
                return LVl1ICbeCsX;
            }
        }
    }
}
