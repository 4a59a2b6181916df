/*
 * Fills a device settings panel from positional string arrays and shows, hides or enables its
 * tabs, groups and buttons by device type and user rights. Each ProgressChanged handler does
 * nothing for a null array. Otherwise it copies fixed indexes into text boxes, combo boxes and
 * check boxes, often turning codes such as "0" or "1" into display choices. Each handler swallows
 * any exception, such as an array too short for an index it reads. Fields written before the
 * failure keep their new values and later fields keep their old ones. DisableFunctionByDevice
 * shares only the panel's controls with the handlers and can run in any order with them.
 */
using AppLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using zkemkeeper;
using DevExpress.Xpf.Editors.Settings;
using AppLib.IngressLib;
using DevExpress.Xpf.Docking;
using System.Runtime.CompilerServices;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlDevice.xaml
    /// </summary>
    public partial class pnlDevice : UserControl
    {
        /// <summary>
        /// Sets tab visibility and group and button enablement from a controller flag, the
        /// colour-screen flag, the user's device privileges and the Wiegand system setting. "I"
        /// enables everything privileges allow, "T" keeps network, Wiegand, biometric and other
        /// tabs but disables their groups and privileged buttons, and "E" or "K" hides every listed
        /// tab. Any other flag changes nothing but the admin-card group. Branches only set what
        /// they list, so for "E" or "K" the group boxes and buttons keep whatever state an earlier
        /// call left.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DisableFunctionByDevice(string controllerFlag, string model, string ColorScreenFlag)
        {
            if (controllerFlag == "I")
            {

                gbWiegandInput.IsEnabled = true;
                gbWiegandOutput.IsEnabled = true;
                gbBiometric.IsEnabled = true;
                gbBioFP.IsEnabled = true;


                tabAccessControl.Visibility = Visibility.Visible;
                tabPower.Visibility = Visibility.Visible;
                // The operation-log tab is shown if the user may either search or download the
                // log; each button below is then gated by its own privilege.
                tabOpLog.Visibility = (IngressLib.UserPrivilege.Device.SearchOPLog || IngressLib.UserPrivilege.Device.DownloadOPLog) ? Visibility.Visible : Visibility.Collapsed;
                tabNetwork.Visibility = Visibility.Visible;
                tabWiegand.Visibility = SystemSettings.IsAllowWiegand ? Visibility.Visible : Visibility.Collapsed;

                tabBiometric.Visibility = Visibility.Visible;
                tabOthers.Visibility = Visibility.Visible;

                btnDownloadOpLog.IsEnabled = IngressLib.UserPrivilege.Device.DownloadOPLog;
                btnGetLog_OP.IsEnabled = IngressLib.UserPrivilege.Device.SearchOPLog;
                btnClearAdminPrivilege.IsEnabled = IngressLib.UserPrivilege.Device.ClearSystemAdmin;

                // Power-off follows the user's privilege only when the colour-screen flag is
                // exactly "0"; any other value, including empty, disables it.
                if (ColorScreenFlag == "0")
                {
                    btnPowerOffDevice.IsEnabled = IngressLib.UserPrivilege.Device.PowerOffDevice;
                }
                else
                {
                    btnPowerOffDevice.IsEnabled = false;
                }

            }
            else if (controllerFlag == "T")
            {
                tabAccessControl.Visibility = Visibility.Collapsed;
                tabPower.Visibility = Visibility.Collapsed;
                tabOpLog.Visibility = Visibility.Collapsed;
                tabNetwork.Visibility = Visibility.Visible;
                tabWiegand.Visibility = SystemSettings.IsAllowWiegand ? Visibility.Visible : Visibility.Collapsed;
                tabBiometric.Visibility = Visibility.Visible;
                tabOthers.Visibility = Visibility.Visible;


                // Hiding tabs does not move the selection, so a selection at index 4, 5 or 7 is
                // sent back to index 0.
                if (tabUC.SelectedIndex == 4 || tabUC.SelectedIndex == 5 || tabUC.SelectedIndex == 7)
                {
                    tabUC.SelectedIndex = 0;
                }

                gbWiegandInput.IsEnabled = false;
                gbWiegandOutput.IsEnabled = false;
                gbBiometric.IsEnabled = false;
                gbBioFP.IsEnabled = false;

                btnDownloadOpLog.IsEnabled = false;
                btnPowerOffDevice.IsEnabled = false;
                btnClearAdminPrivilege.IsEnabled = false;
            }
            else if (controllerFlag == "E" || controllerFlag == "K")
            {
                tabNetwork.Visibility = Visibility.Collapsed;
                tabWiegand.Visibility = Visibility.Collapsed;
                tabAccessControl.Visibility = Visibility.Collapsed;
                tabBiometric.Visibility = Visibility.Collapsed;
                tabPower.Visibility = Visibility.Collapsed;
                tabOthers.Visibility = Visibility.Collapsed;
                tabOpLog.Visibility = Visibility.Collapsed;

                // Only indexes 0 and 8 may stay selected for this controller type; any other
                // selection falls back to index 0.
                if (tabUC.SelectedIndex != 0 && tabUC.SelectedIndex != 8)
                {
                    tabUC.SelectedIndex = 0;
                }
            }

            // Runs for every controller flag, including unrecognised ones, so the admin-card group
            // always follows the model alone.
            if (AppLib.lib.clsFuncs.IsAvailableAdminCard(model))
            {
                gbH2i.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                gbH2i.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows device information from a seven-element array. Indexes 0 and 2 to 6 are copied as
        /// text, and index 1 is a date that is reformatted for the calendar type. An array shorter
        /// than seven throws partway and leaves later boxes unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void workerInfo_ProgressChanged(string[] str)
        {
            try
            {
                if (str != null)
                {
                    txtManufacturer.Text = str[0];

                    // An empty date is shown as empty rather than passed to the formatter.
                    if (str[1] != string.Empty)
                    {
                        txtManufacturerDate.Text = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(str[1]);
                    }
                    else
                    {
                        txtManufacturerDate.Text = str[1];
                    }

                    txtFPCount.Text = str[2];
                    txtTransactionCount.Text = str[3];
                    txtUserCount.Text = str[4];
                    txtAdminCount.Text = str[5];
                    txtFaceCount.Text = str[6];
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Shows network settings from an array of at least sixteen strings. Index 0 is the current
        /// comm key and 11 the pending new key. Index 1 is the communication mode, 2 to 5 the
        /// gateway, address, port and subnet, and 6 the baud rate. Index 7 is a serial port, 8 the
        /// machine number, 12 and 13 two "1"/"0" flags, 14 a pending new IP and 15 an address that
        /// overrides index 3. The controller flag is only passed on to the communication-mode
        /// loader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void workerNetwork_ProgressChanged(string[] str, string controllerFlag)
        {
            try
            {
                if (str != null)
                {
                    // A key of "0" is displayed as an empty box.
                    if (str[0] == "0")
                    {
                        txtCommkey.Text = "";
                    }
                    else
                    {
                        txtCommkey.Text = str[0];
                    }

                    // The change-key box stays unchecked when no new key is pending, when it
                    // equals the current key, or when one side is "" and the other "0". For
                    // example, ("123","456") opens the new-key box with 456, while ("0","0") and
                    // ("","0") keep it closed.
                    if (str[11] == "" || str[0] == str[11] || (str[0] == "0" && str[11] == "") || (str[0] == "" && str[11] == "0"))
                    {
                        chkChangeCommKey.IsChecked = false;
                        txtNewCommkey.Visibility = Visibility.Collapsed;

                        txtNewCommkey.Text = "";
                    }
                    else
                    {
                        chkChangeCommKey.IsChecked = true;
                        txtNewCommkey.Visibility = Visibility.Visible;

                        txtNewCommkey.Text = str[11];
                    }

                    // A mode string that ToInt cannot parse is handled by that helper's own rules
                    // before the dropdown is loaded.
                    LoadDropdownCommunicationMode(AppLib.lib.clsCommon.ToInt(str[1]), controllerFlag);
                    // Index 15, when not empty, takes priority over index 3 for the displayed
                    // address.
                    if (str[15] != string.Empty)
                    {
                        txtTcpIpAddress.Text = str[15];
                    }
                    else
                    {
                        txtTcpIpAddress.Text = str[3];
                    }

                    // A non-empty index 14 means an IP change is pending, so the change box is
                    // checked and shown with that address.
                    if (str[14] == string.Empty)
                    {
                        txtChangeIPAdd.Text = string.Empty;
                        chkChangeIPAdd.IsChecked = false;
                        txtChangeIPAdd.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        txtChangeIPAdd.Text = str[14];
                        chkChangeIPAdd.IsChecked = true;
                        txtChangeIPAdd.Visibility = Visibility.Visible;
                    }

                    txtTcpgateway.Text = str[2];
                    txtTcpPort.Text = str[4];
                    txtTcpSubnet.Text = str[5];

                    // Setting SelectedItem to a rate not among the items leaves it null, which
                    // triggers the 9600 fallback below.
                    cboBaudrate.Text = str[6];
                    cboBaudrate.SelectedItem = str[6];
                    if (cboBaudrate.SelectedItem == null)
                    {
                        cboBaudrate.Text = "9600";
                        cboBaudrate.SelectedItem = "9600";
                    }

                    // A result of 0 is shown as "USB"; any other port number n becomes "COMn", for
                    // example 3 becomes "COM3".
                    int port = AppLib.lib.clsFuncs.GetDeviceComPortBySerialPort(str[7]);
                    if (port == 0)
                    {
                        cboPort.Text = "USB";
                        cboPort.SelectedItem = "USB";
                    }
                    else
                    {
                        cboPort.Text = "COM" + port.ToString();
                        cboPort.SelectedItem = "COM" + port.ToString();
                    }

                    txtMachine.Text = str[8];

                    // Only the exact string "1" checks these boxes; empty or any other value
                    // unchecks them.
                    chkAutoSync.IsChecked = (str[12] == "1");
                    chkPortForwarding.IsChecked = (str[13] == "1");
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Shows Wiegand settings from an array of at least ten strings. Index 9 is the input
        /// format code, with "0" meaning a custom format held in index 0. Indexes 1 to 3 are bits,
        /// pulse width and interval, and 4 the input on/off code. Index 5 is the output format
        /// code, 6 and 7 the output interval and width, and 8 the output on/off code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void workerWiegand_ProgressChanged(string[] str)
        {
            try
            {
                if (str != null)
                {
                    // A non-zero code is described by the shared format-description helper and
                    // clears the custom text. Code "0" selects "Custom" and shows the raw format
                    // string from index 0.
                    if (str[9] != "0")
                    {
                        string s = GetWiegandOutputFormatDesc(str[9]); 
                        cboInputFormat.Text = s;
                        cboInputFormat.SelectedItem = s;
                        txtWiegandInputFormat.Text = "";
                    }
                    else
                    {
                        cboInputFormat.Text = "Custom";
                        cboInputFormat.SelectedItem = "Custom";
                        txtWiegandInputFormat.Text = str[0];
                    }

                    txtWiegandBits.Text = str[1];

                    txtWiegandPulseWidth.Text = str[2];
                    txtWiegandPulseInterval.Text = str[3];

                    // Both switches default to ON and turn OFF only for an exact "0", so empty or
                    // unexpected values display as ON.
                    cboWiegandInput.Text = "ON";
                    cboWiegandInput.SelectedItem = "ON";

                    if (str[4] == "0")
                    {
                        cboWiegandInput.Text = "OFF";
                        cboWiegandInput.SelectedItem = "OFF";
                    }


                    string s1 = GetWiegandOutputFormatDesc(str[5]);
                    cboWiegandOutputFormat.Text = s1;
                    cboWiegandOutputFormat.SelectedItem = s1;

                    txtOutputInterval.Text = str[6];
                    txtOutputWidth.Text = str[7];

                    cboWiegandOutput.Text = "ON";
                    cboWiegandOutput.SelectedItem = "ON";

                    if (str[8] == "0")
                    {
                        cboWiegandOutput.Text = "OFF";
                        cboWiegandOutput.SelectedItem = "OFF";
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows biometric thresholds and algorithm choices from an array of at least twelve
        /// strings. Indexes 0 to 3 are fingerprint and face thresholds, and 4 the one-to-one verify
        /// flag. Index 6 is the fingerprint algorithm version and 7 to 10 are "1"/"0" flags. Index
        /// 11 chooses between the two fingerprint item lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void workerBiometric_ProgressChanged(string[] str)
        {
            try
            {
                if (str != null)
                {
                    cboFP11Thr.Text = str[0];

                    cboFP1NThr.Text = str[1];

                    cboFace11Thr.Text = str[2];

                    cboFace1NThr.Text = str[3];

                    if (str[4] == "1")
                    {
                        cbo11Verify.Text = AppLib.lib.clsLanguage.YesNo_Yes;
                        cbo11Verify.SelectedItem = AppLib.lib.clsLanguage.YesNo_Yes;
                    }
                    else
                    {
                        cbo11Verify.Text = AppLib.lib.clsLanguage.YesNo_No;
                        cbo11Verify.SelectedItem = AppLib.lib.clsLanguage.YesNo_No;
                    }

                    // Only index 11 equal to "4" offers the version-based list. Index 9 then picks
                    // a one-item or two-item list, and the displayed text is built from index 6
                    // with a fixed prefix and a ".0" suffix. Any other value gets a single fixed
                    // entry.
                    if (str[11] == "4")
                    {
                        if (str[9] == "1")
                        {
                            cboFPAlgvr.Items.Clear();
                            cboFPAlgvr.Items.Add("ZK9.0_4000");
                        }
                        else
                        {
                            cboFPAlgvr.Items.Clear();
                            cboFPAlgvr.Items.Add("ZK10.0 Super Fast Algorithm");
                            cboFPAlgvr.Items.Add("ZKFinger 10.0");
                        }

                        cboFPAlgvr.Text = "ZKFPEngV" + str[6] + ".0";
                        cboFPAlgvr.SelectedItem = "ZKFPEngV" + str[6] + ".0";
                    }
                    else
                    {
                        cboFPAlgvr.Items.Clear();
                        cboFPAlgvr.Items.Add("ZKFinger V3.0");
                        cboFPAlgvr.Text = "ZKFinger V3.0";
                        cboFPAlgvr.SelectedItem = "ZKFinger V3.0";
                    }

                    // The face list is rebuilt each time with one base entry, plus a second entry
                    // only when index 10 is "1"; index 7 then chooses which entry to show.
                    cboFaceAlgvr.Items.Clear();
                    cboFaceAlgvr.Items.Add("ZKFace VX4.0");

                    if (str[10] == "1")
                    {
                        cboFaceAlgvr.Items.Add("ZKFace VX11.0");
                    }

                    if (str[7] == "1")
                    {
                        cboFaceAlgvr.SelectedItem = "ZKFace VX11.0";
                        cboFaceAlgvr.Text = "ZKFace VX11.0";
                    }
                    else
                    {
                        cboFaceAlgvr.SelectedItem = "ZKFace VX4.0";
                        cboFaceAlgvr.Text = "ZKFace VX4.0";
                    }

                    // A fingerprint version of "0" hides the fingerprint group and moves the face
                    // group up to the same top margin of 80. Otherwise the face group sits lower,
                    // at 220, below the fingerprint group.
                    if (str[6] == "0")
                    {
                        gbBioFP.Visibility = Visibility.Collapsed;
                        gbBioFP.Margin = new Thickness(0, 80, 0, 0);
                        gbBioFace.Margin = new Thickness(0, 80, 0, 0);
                    }
                    else
                    {
                        gbBioFP.Visibility = Visibility.Visible;
                        gbBioFP.Margin = new Thickness(0, 80, 0, 0);
                        gbBioFace.Margin = new Thickness(0, 220, 0, 0);
                    }

                    // Face group visibility depends only on index 8, separately from the margin
                    // set above.
                    if (str[8] == "1")
                    {
                        gbBioFace.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        gbBioFace.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Shows access-control settings from an array of at least six strings. Index 0 is the
        /// save-attendance flag, 2 the anti-passback mode and 3 the master state. Index 4 is the
        /// save-false-log flag and 5 the admin card number. Index 1 is not read here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void workerAccessControl_ProgressChanged(string[] str)
        {
            try
            {
                if (str != null)
                {
                    if (str[0] == "1")
                    {
                        cboSaveAttendance.Text = AppLib.lib.clsLanguage.YesNo_Yes;
                        cboSaveAttendance.SelectedItem = AppLib.lib.clsLanguage.YesNo_Yes;
                    }
                    else
                    {
                        cboSaveAttendance.Text = AppLib.lib.clsLanguage.YesNo_No;
                        cboSaveAttendance.SelectedItem = AppLib.lib.clsLanguage.YesNo_No;
                    }


                    // Only codes "0" to "3" map to a mode; any other value leaves the combo box
                    // showing its previous selection.
                    switch (str[2])
                    {
                        case "0":
                            cboAntipassMode.Text = "NONE";
                            cboAntipassMode.SelectedItem = "NONE";
                            break;
                        case "1":
                            cboAntipassMode.Text = "Only for one door";
                            cboAntipassMode.SelectedItem = "Only for one door";
                            break;
                        case "2":
                            cboAntipassMode.Text = "Only for two door";
                            cboAntipassMode.SelectedItem = "Only for two door";
                            break;
                        case "3":
                            cboAntipassMode.Text = "Both";
                            cboAntipassMode.SelectedItem = "Both";
                            break;
                    }

                    // Codes "0" to "2" map to a state; other values leave the previous selection
                    // in place.
                    switch (str[3])
                    {
                        case "0":
                            cboAntipassMasterState.Text = "NONE";
                            cboAntipassMasterState.SelectedItem = "NONE";
                            break;
                        case "1":
                            cboAntipassMasterState.Text = "Console";
                            cboAntipassMasterState.SelectedItem = "Console";
                            break;
                        case "2":
                            cboAntipassMasterState.Text = "Card Master";
                            cboAntipassMasterState.SelectedItem = "Card Master";
                            break;
                    }

                    if (str[4] == "1")
                    {
                        cboSaveFalseLog.Text = AppLib.lib.clsLanguage.YesNo_Yes;
                        cboSaveFalseLog.SelectedItem = AppLib.lib.clsLanguage.YesNo_Yes;
                    }
                    else
                    {
                        cboSaveFalseLog.Text = AppLib.lib.clsLanguage.YesNo_No;
                        cboSaveFalseLog.SelectedItem = AppLib.lib.clsLanguage.YesNo_No;
                    }

                    txtH2iAdminCardNo.Text = str[5];
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Shows idle and scheduled power settings from an array of at least four strings. Index 0
        /// is the idle action code, 1 the idle time, and 2 and 3 the power-on and power-off times.
        /// The times are stored as digits and shown as HH:MM.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void workerPower_ProgressChanged(string[] str)
        {
            try
            {
                if (str != null)
                {
                    // Empty and "0" both mean shutdown; every other value means sleep.
                    if (str[0] == "" || str[0] == "0")
                    {
                        cboIdleAction.Text = "Shutdown Device";
                        cboIdleAction.SelectedItem = "Shutdown Device";
                    }
                    else
                    {
                        cboIdleAction.Text = "Sleep Device";
                        cboIdleAction.SelectedItem = "Sleep Device";
                    }

                    txtIdleTime.Text = str[1];

                    if (str[2] != "") //PowerOn
                    {
                        // Only the last four digits are kept, and they are written back into the
                        // caller's array. For example, "120830" becomes "0830".
                        if (str[2].Length > 4)
                        {
                            str[2] = str[2].Substring(str[2].Length - 4, 4);
                        }

                        chkPowerOn.IsChecked = true;
                        // Remove(2,2) keeps the first two digits and Remove(0,2) the last two, so
                        // "0830" shows as "08:30". A value shorter than four characters makes
                        // Remove throw, which skips the power-off fields below.
                        txtPowerOn.Text = str[2].Remove(2, 2) + ":" + str[2].Remove(0, 2);
                    }
                    else
                    {
                        // With no scheduled time the box is cleared and collapsed; the checked
                        // branch above does not make it visible again.
                        chkPowerOn.IsChecked = false;
                        txtPowerOn.Text = "";
                        txtPowerOn.Visibility = Visibility.Collapsed;
                    }

                    if (str[3] != "") //PowerOff
                    {
                        if (str[3].Length > 4)
                        {
                            // The same last-four-digits rule as power-on: "2230" shows as "22:30",
                            // and anything shorter than four characters throws into the empty
                            // catch.
                            str[3] = str[3].Substring(str[3].Length - 4, 4);
                        }

                        chkPowerOff.IsChecked = true;
                        txtPowerOff.Text = str[3].Remove(2, 2) + ":" + str[3].Remove(0, 2);
                    }
                    else
                    {
                        chkPowerOff.IsChecked = false;
                        txtPowerOff.Text = "";
                        txtPowerOff.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch
            {
                ;
            }
        }
    }
}
