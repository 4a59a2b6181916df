/*
 * Imports data for the selected users from one attendance device into the application, then asks
 * whether to go on. UploadFromDevice reads the selected users and the device chosen in
 * listBoxEdit1 and checks both. It then picks one import route from the device's ControllerFlag
 * and CommunicationMode: client-side helpers, a WDMS server connection, ADMS import, or a direct
 * zkemkeeper SDK connection. Each import helper reports through success and error counter fields
 * on the class, and five pairs of these are zeroed here first. The method reads those counters to
 * build the summary that decides its result. Afterwards, users listed in ZKEMsignattureColorCodes
 * can be purged from the database through a second dialog.
 */
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Ingress.User
{
    public partial class ImportFromDevice
    {
        /// <summary>
        /// The five flags choose which kinds of data to import. The method returns true only when
        /// the summary is shown and the user answers Yes. It returns false on the early validation
        /// exits, on No, or when no success counter is above zero. An exception anywhere inside the
        /// try is logged, and control then falls through to the summary. That summary is built from
        /// whatever the counters had reached before the failure.
        /// </summary>
        async Task<bool> UploadFromDevice(bool isUserInfo, bool isCard, bool isFace, bool isFinger, bool isPhoto)
        {
            // msg1 to msg5 hold the user, fingerprint, card, face and photo sections. At the end
            // they are joined in the order user, fingerprint, face, card, photo, whatever order
            // the route processed them in.
            string msg1 = string.Empty, msg2 = string.Empty, msg3 = string.Empty, msg4 = string.Empty, msg5 = string.Empty;
            // li counts the sections built so far. A section built while li is 0 gets no ". "
            // prefix, and later ones get one. Example: with user and fingerprint selected, msg1
            // has no prefix, li becomes 1, and msg2 starts with ". ".
            int li = 0, deviceid = 0;
            bool blnContinue = true, connected = false;
            // These counters are class fields that the import helpers add to. They are zeroed here
            // so totals from an earlier call do not leak into this summary or into the check after
            // the try block.
            intUserTotalS = intUserTotalE = 0;
            intFPTotalS = intFPTotalE = 0;
            intCardTotalS = intCardTotalE = 0;
            intFaceTotalS = intFaceTotalE = 0;
            intPhotoTotalS = intPhotoTotalE = 0;
            // device starts as an empty DeviceInfo, so the catch block can still read MachineNo if
            // the failure happens before GetDeviceInfo assigns it.
            var device = new AppLib.model.DeviceInfo();
            // The COM object is created on every call, including routes that never use it. This
            // lets the catch block call EnableDevice and Disconnect on it unconditionally.
            zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();
            DataTable t1 = new DataTable();
            try
            {
                // t1 is the table of selected users that every import helper receives. The
                // colour-code table is derived from it before any validation and is read again
                // after the try/catch for the purge prompt.
                t1 = GetSelectedUsers();
                ZKEMsignattureColorCodes = GetColorCode(t1);
                // Convert.ToInt32 turns a null EditValue into 0. Non-numeric text throws, and that
                // exception lands in the catch block.
                deviceid = Convert.ToInt32(listBoxEdit1.EditValue);
                device = clsFuncs.GetDeviceInfo(deviceid);
                // The empty-selection check runs only after the device lookup. A failing lookup
                // therefore goes to the catch before this message can be shown.
                if (t1.Rows.Count == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("လိုအပ်သော ယူဆာဒေတာလိပ်စာ ကို ရွေးပေးပါရန်။"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                // An unrecognised device is reported through the status line in error mode, and
                // the method returns before the wait cursor is set.
                if (!clsFuncs.IsValidDevice(device.DeviceID))
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("စက်ပစ္စည်းကို ဝယ်ယူရန် လိုအပ်ပါသည်။"), true);
                    return false;
                }

                // The cursor is set back to Arrow only at the end of the method.
                Cursor = Cursors.Wait;
                // The selected tree node's Tag is used as an object array, with index 1 holding
                // department text and index 0 holding iCounter. Both are rewritten only when the
                // department text box differs. If Tag is not an object array, the cast throws into
                // the catch block.
                if (((object[])MainWindow.selectedNode.Tag)[1].ToString() != txtDepartment.Text.Trim())
                {
                    ((object[])MainWindow.selectedNode.Tag)[0] = iCounter;
                    ((object[])MainWindow.selectedNode.Tag)[1] = txtDepartment.Text.Trim();
                }

                // ControllerFlag "0" uses helper methods that take no SDK object. This route makes
                // no connection and runs no activation check.
                if (device.ControllerFlag == "0")
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                    // When user info is not requested, UpdateIssueDateAndGroup(t1) runs in its
                    // place. The WDMS and SDK routes follow the same pattern.
                    if (isUserInfo)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                        ImportUserByClient();
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                        // The count replaces the "##########" token after PopulateMultilangual
                        // returns, so a translated text must keep that token for the number to
                        // appear. The error suffix is added only when the error counter is above
                        // zero.
                        if (intUserTotalS > 0)
                        {
                            if (li == 0) msg1 = clsFuncs.PopulateMultilangual("User - ########## ### ###").Replace("##########", intUserTotalS.ToString());
                            else msg1 = ". " + clsFuncs.PopulateMultilangual("User - ########## ### ###").Replace("##########", intUserTotalS.ToString());
                            if (intUserTotalE > 0) msg1 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###) ###").Replace("##########", intUserTotalE.ToString());
                        }
                        else
                        {
                            // With no successes, the section text is used as is, with the
                            // placeholder token left in place.
                            if (li == 0) msg1 = clsFuncs.PopulateMultilangual("User - ########## ### ###");
                            else msg1 = ". " + clsFuncs.PopulateMultilangual("User - ########## ### ###");
                        }
                        // li advances after every section that was built, whether or not anything
                        // succeeded, so the next section gets the ". " prefix.
                        li++;
                    }
                    else
                    {
                        UpdateIssueDateAndGroup(t1);
                    }
                    // In this route the fingerprint helper receives the selected users and the
                    // device ID. The user helper took no arguments.
                    if (isFinger)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                        ImportUserTempByClient(t1, device.DeviceID);
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                        if (intFPTotalS > 0)
                        {
                            if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###").Replace("##########", intFPTotalS.ToString());
                            else msg2 = ". " + clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###").Replace("##########", intFPTotalS.ToString());
                            if (intFPTotalE > 0) msg2 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###) ###").Replace("##########", intFPTotalE.ToString());
                        }
                        else
                        {
                            if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###");
                            else msg2 = ". " + clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###");
                        }
                        li++;
                    }
                    if (isCard)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                        // The card helper takes no arguments here. Card sections never get an
                        // error suffix, in any route.
                        GetTemplateFromCard();
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                        if (intCardTotalS > 0)
                        {
                            if (li == 0) msg3 = clsFuncs.PopulateMultilangual("Card - ########## ### ###").Replace("##########", intCardTotalS.ToString());
                            else msg3 = ". " + clsFuncs.PopulateMultilangual("Card - ########## ### ###").Replace("##########", intCardTotalS.ToString());
                        }
                        else
                        {
                            if (li == 0) msg3 = clsFuncs.PopulateMultilangual("Card - ########## ### ###");
                            else msg3 = ". " + clsFuncs.PopulateMultilangual("Card - ########## ### ###");
                        }
                        li++;
                    }
                    // In this route, face only builds msg4 from two translated pieces. No import
                    // helper runs, li is not advanced, and intFaceTotalS stays at the zero set
                    // above. Face alone therefore cannot get past the "nothing imported" check
                    // after the try block.
                    if (isFace)
                    {
                        if (li == 0) msg4 = clsFuncs.PopulateMultilangual("Face" + " ###") + clsFuncs.PopulateMultilangual(" /ဒေတာစုစုပေါင်းအရေအတွက်" + " ###");
                        else msg4 = ". " + clsFuncs.PopulateMultilangual("Face" + " ###") + clsFuncs.PopulateMultilangual(" /ဒေတာစုစုပေါင်းအရေအတွက်" + " ###");
                    }
                }
                else if (device.ControllerFlag == "1")
                {
                    // CommunicationMode 10 goes through the WDMS server rather than talking to the
                    // terminal directly.
                    if (device.CommunicationMode == 10)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                        // If ConnectWDMS returns false, nothing is imported and no status is
                        // shown. The method falls through with zero counts to the "nothing
                        // uploaded" message.
                        connected = await ConnectWDMS();
                        if (connected)
                        {
                            string serialNo = device.SerialNo;
                            // Activation is checked against the serial number stored with the
                            // device record. The SDK route instead reads the serial number from
                            // the terminal itself.
                            if (!clsFuncs.IsDeviceActivationValid(device.DeviceID, serialNo))
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဒေတာလွှဲပြောင်းရန် အတွက် စက်ပစ္စည်း license ကို သက်တမ်းတိုးရန် လိုအပ်နေပါသည်."), true);
                                return false;
                            }
                            // An empty server token stops the route before any import, after
                            // activation has already passed.
                            if (WDMSapi.Token.Equals(string.Empty))
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Server connection token is not available."), true);
                                return false;
                            }
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                            // The WDMS order is user, card, fingerprint, face, photo, and the ". "
                            // prefixes follow this order.
                            if (isUserInfo)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                InsertUserInfoIDAsync(t1);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intUserTotalS > 0)
                                {
                                    if (li == 0) msg1 = clsFuncs.PopulateMultilangual("User - ########## ### ###").Replace("##########", intUserTotalS.ToString());
                                    else msg1 = ". " + clsFuncs.PopulateMultilangual("User - ########## ### ###").Replace("##########", intUserTotalS.ToString());
                                    if (intUserTotalE > 0) msg1 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###) ###").Replace("##########", intUserTotalE.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg1 = clsFuncs.PopulateMultilangual("User - ########## ### ###");
                                    else msg1 = ". " + clsFuncs.PopulateMultilangual("User - ########## ### ###");
                                }
                                li++;
                            }
                            else
                            {
                                UpdateIssueDateAndGroup(t1);
                            }
                            if (isCard)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                // The card, fingerprint, face and photo helpers are awaited one
                                // after another, so each finishes updating its counters before its
                                // section is built.
                                await GetCardFromWDMS(t1);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intCardTotalS > 0)
                                {
                                    if (li == 0) msg3 = clsFuncs.PopulateMultilangual("Card - ########## ### ###").Replace("##########", intCardTotalS.ToString());
                                    else msg3 = ". " + clsFuncs.PopulateMultilangual("Card - ########## ### ###").Replace("##########", intCardTotalS.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg3 = clsFuncs.PopulateMultilangual("Card - ########## ### ###");
                                    else msg3 = ". " + clsFuncs.PopulateMultilangual("Card - ########## ### ###");
                                }
                                li++;
                            }
                            if (isFinger)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                // Fingerprint import here receives the whole DeviceInfo, not only
                                // its ID.
                                await InsertFingerprintAsync(device, t1);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intFPTotalS > 0)
                                {
                                    if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###").Replace("##########", intFPTotalS.ToString());
                                    else msg2 = ". " + clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###").Replace("##########", intFPTotalS.ToString());
                                    if (intFPTotalE > 0) msg2 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###) ###").Replace("##########", intFPTotalE.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###");
                                    else msg2 = ". " + clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###");
                                }
                                li++;
                            }
                            if (isFace)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                // Face import in the WDMS route fills intFaceTotalS, which the
                                // message below reads.
                                await ImportFaceFromDevice(device, t1);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intFaceTotalS > 0)
                                {
                                    if (li == 0) msg4 = clsFuncs.PopulateMultilangual("Face - ########## ### ###").Replace("##########", intFaceTotalS.ToString());
                                    else msg4 = ". " + clsFuncs.PopulateMultilangual("Face - ########## ### ###").Replace("##########", intFaceTotalS.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg4 = clsFuncs.PopulateMultilangual("Face - ########## ### ###");
                                    else msg4 = ". " + clsFuncs.PopulateMultilangual("Face - ########## ### ###");
                                }
                                li++;
                            }
                            if (isPhoto)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                // Photo import in the WDMS route fills intPhotoTotalS, which the
                                // message below reads.
                                await this.GetPhotoFromMachine(t1);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intPhotoTotalS > 0)
                                {
                                    if (li == 0) msg5 = clsFuncs.PopulateMultilangual("Photo - ########## ### ###").Replace("##########", intPhotoTotalS.ToString());
                                    else msg5 = ". " + clsFuncs.PopulateMultilangual("Photo - ########## ### ###").Replace("##########", intPhotoTotalS.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg5 = clsFuncs.PopulateMultilangual("Photo - ########## ### ###");
                                    else msg5 = ". " + clsFuncs.PopulateMultilangual("Photo - ########## ### ###");
                                }
                                li++;
                            }
                        }
                    }
                    else if (device.CommunicationMode == 12)
                    {
                        // Both imports run whatever flags are set. The person import receives
                        // every flag except isFinger, plus the mode. The template import receives
                        // only isFinger.
                        await ImportPersonsFromAdms(t1, isUserInfo, isCard, isFace, isPhoto, device.CommunicationMode);
                        await ImportBioTemplatesFromAdms(t1, isFinger);
                        // The sections follow the order user, card, fingerprint, face, and the ".
                        // " prefixes follow that order.
                        if (isUserInfo)
                        {
                            if (intUserTotalS > 0)
                            {
                                if (li == 0) msg1 = clsFuncs.PopulateMultilangual("User - ########## ### ###").Replace("##########", intUserTotalS.ToString());
                                else msg1 = ". " + clsFuncs.PopulateMultilangual("User - ########## ### ###").Replace("##########", intUserTotalS.ToString());
                                if (intUserTotalE > 0) msg1 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###) ###").Replace("##########", intUserTotalE.ToString());
                            }
                            else
                            {
                                if (li == 0) msg1 = clsFuncs.PopulateMultilangual("User - ########## ### ###");
                                else msg1 = ". " + clsFuncs.PopulateMultilangual("User - ########## ### ###");
                            }
                            li++;
                        }
                        if (isCard)
                        {
                            if (intCardTotalS > 0)
                            {
                                if (li == 0) msg3 = clsFuncs.PopulateMultilangual("Card - ########## ### ###").Replace("##########", intCardTotalS.ToString());
                                else msg3 = ". " + clsFuncs.PopulateMultilangual("Card - ########## ### ###").Replace("##########", intCardTotalS.ToString());
                            }
                            else
                            {
                                if (li == 0) msg3 = clsFuncs.PopulateMultilangual("Card - ########## ### ###");
                                else msg3 = ". " + clsFuncs.PopulateMultilangual("Card - ########## ### ###");
                            }
                            li++;
                        }
                        if (isFinger)
                        {
                            // The fingerprint text is built first and may then be replaced or
                            // extended by the template results below.
                            if (intFPTotalS > 0)
                            {
                                if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###").Replace("##########", intFPTotalS.ToString());
                                else msg2 = ". " + clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###").Replace("##########", intFPTotalS.ToString());
                                if (intFPTotalE > 0) msg2 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###) ###").Replace("##########", intFPTotalE.ToString());
                            }
                            else
                            {
                                if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###");
                                else msg2 = ". " + clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###");
                            }
                            // A positive template count replaces msg2 entirely and discards the
                            // fingerprint text. Otherwise only the template error count is
                            // appended to it. Example: with fingerprint 0, template 4 successes
                            // and 1 error, and li 0, msg2 becomes the Template text with 4,
                            // followed by the error suffix with 1.
                            if (intTemplateTotalS > 0)
                            {
                                if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Template - ########## ### ###").Replace("##########", intTemplateTotalS.ToString());
                                else msg2 = ". " + clsFuncs.PopulateMultilangual("Template - ########## ### ###").Replace("##########", intTemplateTotalS.ToString());
                                if (intTemplateTotalE > 0) msg2 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###)").Replace("##########", intTemplateTotalE.ToString());
                            }
                            else
                            {
                                if (intTemplateTotalE > 0) msg2 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###)").Replace("##########", intTemplateTotalE.ToString());
                            }
                            li++;
                        }
                        // The face section here only reports the counter set by the person import.
                        // No separate face import runs in this route.
                        if (isFace)
                        {
                            if (intFaceTotalS > 0)
                            {
                                if (li == 0) msg4 = clsFuncs.PopulateMultilangual("Face - ########## ### ###").Replace("##########", intFaceTotalS.ToString());
                                else msg4 = ". " + clsFuncs.PopulateMultilangual("Face - ########## ### ###").Replace("##########", intFaceTotalS.ToString());
                            }
                            else
                            {
                                if (li == 0) msg4 = clsFuncs.PopulateMultilangual("Face - ########## ### ###");
                                else msg4 = ". " + clsFuncs.PopulateMultilangual("Face - ########## ### ###");
                            }
                            li++;
                        }
                    }
                    else
                    {
                        //Connect Controller
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                        // This branch covers ControllerFlag "1" with any mode other than 10 or 12,
                        // and connects to the terminal through the SDK object. If ConnectDevice
                        // returns false, everything is skipped and the method reaches the summary
                        // with zero counts.
                        connected = clsFuncs.ConnectDevice(axCZKEM1, device);
                        string sn = "";
                        if (connected)
                        {
                            // The serial number is read from the connected terminal and used for
                            // the activation check. On failure the session is disconnected before
                            // returning. The device has not been disabled at this point.
                            axCZKEM1.GetSerialNumber(device.MachineNo, out sn);
                            if (!clsFuncs.IsDeviceActivationValid(device.DeviceID, sn))
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဒေတာလွှဲပြောင်းရန် အတွက် စက်ပစ္စည်း license ကို သက်တမ်းတိုးရန် လိုအပ်နေပါသည်."), true);
                                axCZKEM1.Disconnect();
                                return false;
                            }
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                            // The terminal is disabled during the transfer only when the setting
                            // is on. The EnableDevice(true) at the end runs either way.
                            if (SystemSettings.IsEnableDeviceWorkingStatus)
                                axCZKEM1.EnableDevice(device.MachineNo, false);
                            // ReadAllUserID loads the terminal's user list into the SDK's buffer
                            // before the per-user helpers read from it.
                            axCZKEM1.ReadAllUserID(device.MachineNo);

                            // The SDK order is user, fingerprint, face, card, photo, and each
                            // helper is given the same connected object and machine number.
                            if (isUserInfo)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                ImportUserInfor(axCZKEM1, t1, device.MachineNo);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intUserTotalS > 0)
                                {
                                    if (li == 0) msg1 = clsFuncs.PopulateMultilangual("User - ########## ### ###").Replace("##########", intUserTotalS.ToString());
                                    else msg1 = ". " + clsFuncs.PopulateMultilangual("User - ########## ### ###").Replace("##########", intUserTotalS.ToString());
                                    if (intUserTotalE > 0) msg1 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###) ###").Replace("##########", intUserTotalE.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg1 = clsFuncs.PopulateMultilangual("User - ########## ### ###");
                                    else msg1 = ". " + clsFuncs.PopulateMultilangual("User - ########## ### ###");
                                }
                                li++;
                            }
                            else
                            {
                                UpdateIssueDateAndGroup(t1);
                            }
                            if (isFinger)
                            {
                                string productCode = string.Empty;
                                // The bulk ReadAllTemplate is skipped when the product code is
                                // "MA50". ImportUserTempBySDK then runs without that preload.
                                axCZKEM1.GetProductCode(device.MachineNo, out productCode);
                                if (productCode != "MA50")
                                    axCZKEM1.ReadAllTemplate(device.MachineNo);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                ImportUserTempBySDK(axCZKEM1, t1, device.MachineNo);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intFPTotalS > 0)
                                {
                                    if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###").Replace("##########", intFPTotalS.ToString());
                                    else msg2 = ". " + clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###").Replace("##########", intFPTotalS.ToString());
                                    if (intFPTotalE > 0) msg2 += clsFuncs.PopulateMultilangual(" , (Error - ########## ###) ###").Replace("##########", intFPTotalE.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg2 = clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###");
                                    else msg2 = ". " + clsFuncs.PopulateMultilangual("Fingerprint - ########## ### ###");
                                }
                                li++;
                            }

                            if (isFace)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                // Face import receives the DeviceInfo as well as the connected
                                // object.
                                ImportUserTempFaceBySDK(device, axCZKEM1, t1);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intFaceTotalS > 0)
                                {
                                    if (li == 0) msg4 = clsFuncs.PopulateMultilangual("Face - ########## ### ###").Replace("##########", intFaceTotalS.ToString());
                                    else msg4 = ". " + clsFuncs.PopulateMultilangual("Face - ########## ### ###").Replace("##########", intFaceTotalS.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg4 = clsFuncs.PopulateMultilangual("Face - ########## ### ###");
                                    else msg4 = ". " + clsFuncs.PopulateMultilangual("Face - ########## ### ###");
                                }
                                li++;
                            }

                            if (isCard)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                // Card data is read through the connected object, and the section
                                // reports only the success count.
                                GetTemplateCardFromDevice(axCZKEM1, t1, device.MachineNo);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intCardTotalS > 0)
                                {
                                    if (li == 0) msg3 = clsFuncs.PopulateMultilangual("Card - ########## ### ###").Replace("##########", intCardTotalS.ToString());
                                    else msg3 = ". " + clsFuncs.PopulateMultilangual("Card - ########## ### ###").Replace("##########", intCardTotalS.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg3 = clsFuncs.PopulateMultilangual("Card - ########## ### ###");
                                    else msg3 = ". " + clsFuncs.PopulateMultilangual("Card - ########## ### ###");
                                }
                                li++;
                            }

                            if (isPhoto)
                            {
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ဆက်သွား နေပါသည်"), false);
                                // Photo import also receives the device model along with the
                                // machine number.
                                ImportDeviceFaceImage(axCZKEM1, t1, device.MachineNo, device.Model);
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("ပြီးပါပြီ"), false);
                                if (intPhotoTotalS > 0)
                                {
                                    if (li == 0) msg5 = clsFuncs.PopulateMultilangual("Photo - ########## ### ###").Replace("##########", intPhotoTotalS.ToString());
                                    else msg5 = ". " + clsFuncs.PopulateMultilangual("Photo - ########## ### ###").Replace("##########", intPhotoTotalS.ToString());
                                }
                                else
                                {
                                    if (li == 0) msg5 = clsFuncs.PopulateMultilangual("Photo - ########## ### ###");
                                    else msg5 = ". " + clsFuncs.PopulateMultilangual("Photo - ########## ### ###");
                                }
                                li++;
                            }
                            // The terminal is re-enabled and disconnected here on the success
                            // path. If an exception is thrown, the catch does both.
                            axCZKEM1.EnableDevice(device.MachineNo, true);
                            axCZKEM1.Disconnect();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // device.MachineNo may still hold its default value here if the error came before
                // GetDeviceInfo. EnableDevice and Disconnect are also called even when no
                // connection was made.
                axCZKEM1.EnableDevice(device.MachineNo, true);
                axCZKEM1.Disconnect();
                // After logging, execution continues to the summary rather than returning, so
                // partial counts from before the exception are still reported.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UploadFromDevice", "Error on UploadOrgFromDevice.", ex.ToString());
            }

            // Only the five success counters are tested here, and the template counters are not.
            // Example: importing face alone on the ControllerFlag "0" route leaves all five at
            // zero, so the method returns false.
            if (intCardTotalS <= 0 && intUserTotalS <= 0 && intFPTotalS <= 0 && intFaceTotalS <= 0 && intPhotoTotalS <= 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("ဒေတာအချက်အလက်များ မတင်ရသေးပါ။"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                blnContinue = false;
            }
            else
            {
                // The sections are joined with the face section before the card section, then ","
                // and the translated question. The user's answer becomes the return value.
                msg1 += msg2 + msg4 + msg3 + msg5 + "," + clsFuncs.PopulateMultilangual("ဒေတာအချက်အလက်များ ဆက်လက်တင်လိုပါသလား?");
                if (MainWindow.ShowMessageBox(msg1, SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No)
                    blnContinue = false;
                else
                    blnContinue = true;
            }

            // The colour-code table from the start of the method is checked on every path that
            // reaches this point, including after an exception and whatever the answer above was.
            if (ZKEMsignattureColorCodes.Rows.Count > 0)
            {
                wMessageBox w = new wMessageBox(clsFuncs.PopulateMultilangual("Device (signature) Color not validate!\nTo want delete this user from database?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.None);
                w.ShowDialog();
                if (w.Result == MessageBoxResult.Yes)
                {
                    // The purge window receives the flagged users. Its selection is kept in the
                    // lSelectedUserTreeView field only when the window returns true.
                    WinMultiplePurge lwin = new WinMultiplePurge(ZKEMsignattureColorCodes);
                    if (lwin.ShowDialog() == true)
                    {
                        string L_str_UserIDNo = string.Empty;
                        this.lSelectedUserTreeView = lwin.lSelectedTreeView;
                        // The selected IDs are joined into a comma list. Example: "12" and "15"
                        // give "12,15,", and the trailing comma is removed below to give "12,15".
                        foreach (string lBCodeNo in this.lSelectedUserTreeView)
                            L_str_UserIDNo += lBCodeNo + ",";

                        // An empty selection leaves the string empty, so nothing is counted or
                        // deleted.
                        if (L_str_UserIDNo.Length > 0)
                        {
                            L_str_UserIDNo = L_str_UserIDNo.Remove(L_str_UserIDNo.Length - 1, 1);
                            // The count is taken before the delete so the success message can
                            // report how many were removed. It replaces the "###" token in that
                            // message.
                            string userCount = AppLib.Data.cls_dbms.AuditData_Count(L_str_UserIDNo);

                            if (AppLib.Data.cls_dbms.AuditData_Delete(L_str_UserIDNo))
                            {
                                // The log entry is written only after AuditData_Delete reports
                                // success.
                                clsFuncs.WriteClientAttendanceLog(this.Name + ".cs", L_str_UserIDNo, "ZK", "Console", "", "");
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("You have successfully deleted ### user(s) from database.").Replace("###", userCount), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Not yet delete this user from database.\n Try again!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
            }
            // The cursor is reset only on paths that reach this line.
            Cursor = Cursors.Arrow;
            // blnContinue ends up true only when the summary was shown and answered Yes. The purge
            // prompt never changes it.
            return blnContinue;
        }
    }
}
