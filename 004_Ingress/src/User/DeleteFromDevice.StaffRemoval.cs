/*
 * Removes the staff listed in a DataTable from one attendance or access device, using the delete
 * method that fits the device. Each row supplies a vri_recid user id. A controller device queues
 * batched delete commands through Client and polls their status. Communication mode 10 edits or
 * deletes users through WDMSapi, mode 12 sends a single ADMS delete by pins, and any other device
 * is reached directly through the zkemkeeper SDK. In every branch except mode 12, a checked
 * user-info option replaces the fingerprint, card, face and access options. Progress goes to
 * ShowCurrentUpdateStatus as localized text, and exceptions are only logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AppLib.lib;
using AppLib.Data.api;
using System.Reflection;
using System.Windows;
using AppLib.core;
using AppLib.IngressLib;
using System.Windows.Controls;
using zkemkeeper;
using System.Security.Permissions;

namespace Ingress.User
{
    public partial class DeleteFromDevice : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Deletes the rows of dtUserRemove, which must have a vri_recid column, from objDevice.
        /// strError is passed unchanged to every ShowCurrentUpdateStatus call. The method is async
        /// void, so callers cannot await it or see its exceptions. Outcome is reported only through
        /// status lines and, on two paths, the iCountError counter. The IsChecked_* fields are read
        /// at each step, so they should not change while a run is in progress.
        /// </summary>
        private async void DeleteStaffFromDevices(DataTable dtUserRemove, MainWindow fMainWindow, Data.Device objDevice, string strError)
        {
            // These flags and strings are shared by the SDK branch at the end. There, strName,
            // strPass, iPrivilege and IsUserEnabled receive a user's current record so it can be
            // written back with its card cleared.
            bool IsConnectionSuccessful = false;
            bool IsDeviceRemove = false;
            bool IsDevicePush = false;
            bool IsUserEnabled = false;
            string strName = "",
                    strPass = "",
                    strSysgPrvlg = "",
                    strSysPlatform = "",
                    strSysOpMask = "",
                    strSysOpt = "",
                    strSysCad = "",
                    strSysFace = "",
                    strUserID = "",
                    strUserID1 = "";
            int iPrivilege = 0,
                 idwTMachineNumber = 0;
            try
            {
                // An unknown device id stops the run before any branch. It is the only failure
                // here, besides the controller "nothing to update" case, that adds to iCountError.
                if (!clsFuncs.IsValidDevice(objDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Error.Invalid.DeviceCode")), true, strError);
                    ++this.iCountError;
                }
                else if (objDevice.ControllerFlag == "1")
                {
                    // Collects the user ids into comma-separated batches, so that each Client call
                    // carries one batch instead of one user.
                    List<string> inLines = new List<string>();
                    string strFpCmdIds = "";
                    int iCountRec = 1, iCountRecExtt = 1;
                    foreach (DataRow dr in dtUserRemove.Rows)
                    {
                        // iCountRec is 1 only at the start of a batch, so no comma is put before
                        // the first id of each batch.
                        if (iCountRec != 1)
                            strUserID += "," + dr["vri_recid"].ToString();
                        else
                            strUserID = "" + dr["vri_recid"].ToString();
                        iCountRec++;
                        iCountRecExtt++;
                        // iCountRecExtt starts at 1 and goes up once per row, so a batch is
                        // flushed after its 499th id. For example, 1000 rows give batches of 499,
                        // 499 and 2 ids.
                        if (iCountRecExtt == 500)
                        {
                            inLines.Add(strUserID);
                            strUserID = "";
                            iCountRecExtt = iCountRec = 1;
                        }
                    }
                    // Flushes the last, partial batch. With no rows, inLines stays empty and no
                    // delete command is queued.
                    if (!(strUserID == string.Empty))
                        inLines.Add(strUserID);
                    if (this.IsChecked_userinfo)
                    { //user info
                        // For each batch, user info, fingerprints and authorizations are queued in
                        // that order. Each returned command id is appended with a trailing comma.
                        foreach (string userids in inLines)
                        {
                            strFpCmdIds += Client.Client_DelUserInfo(objDevice.DeviceID, userids) + ",";
                            strFpCmdIds += Client.Client_DelUserFP(objDevice.DeviceID, userids) + ",";
                            strFpCmdIds += Client.Client_DelUserAuthorize(objDevice.DeviceID, userids) + ",";
                        }
                        // Drops the final trailing comma so that the last element of the split is
                        // a real command id rather than an empty string.
                        strFpCmdIds = strFpCmdIds != string.Empty ? strFpCmdIds.Remove(strFpCmdIds.Length - 1, 1) : strFpCmdIds;
                        string[] sIds = strFpCmdIds.Split(',');
                        // Only the last command id, the authorize delete of the last batch, is
                        // examined. A value of "0" is taken to mean no command was queued, and the
                        // run counts as an error.
                        if (sIds[sIds.Length - 1] != "0")
                        {
                            // Sends the device's process command to the server only after all
                            // batches are queued, so the server can pick them up in one pass.
                            MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                            int iCounter = 1;
                            // This polls the status of the last command once a second until it
                            // returns 0 or less. There is no timeout, and the pause between polls
                            // is awaited, so the calling thread is not held during the wait.
                            while (iCounter > 0)
                            {
                                iCounter = clsSQL.ClientCmd_GetStatus((sIds[sIds.Length - 1]));
                                await Task.Delay(1000);
                            }
                            // Success is reported once the polled status has dropped to 0 or
                            // below. No per-batch result is checked.
                            ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Success.Deteleted")), false, strError);
                        }
                        else
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Status.NothingUpdate")), true, strError);
                            ++this.iCountError;
                        }
                    }
                    else
                    {
                        // Without the user-info option, the fingerprint, card and access options
                        // run one after another in that order, each with its own send and poll.
                        // This branch has no face option.
                        if (this.IsChecked_fingerprint)
                        { //fingerprint
                            foreach (string s in inLines)
                            {
                                // Each batch overwrites strFpCmdIds, so after the loop it holds
                                // only the last batch's command id, and that id is the one polled.
                                strFpCmdIds = Client.Client_DelUserFP(objDevice.DeviceID, s);
                            }
                            // A "0" id leads to a failure message. Unlike the user-info branch, it
                            // does not add to iCountError.
                            if (strFpCmdIds != "0")
                            {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int iCounter = 1;
                                // Polls the single id in strFpCmdIds once a second with no
                                // timeout, like the user-info loop above.
                                while (iCounter > 0)
                                {
                                    iCounter = clsSQL.ClientCmd_GetStatus(strFpCmdIds);
                                    await Task.Delay(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Success.Deteleted") + " " + clsFuncs.PopulateMultilangual("Common.Staff") + " " + clsFuncs.PopulateMultilangual("Common.Fingerprint")), false, strError);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Error.Failed.Deteleted") + " " + clsFuncs.PopulateMultilangual("Common.Staff") + " " + clsFuncs.PopulateMultilangual("Common.Fingerprint")), true, strError);
                            }
                        }
                        if (this.IsChecked_card)
                        {  //card
                            // Card removal is done by re-sending user info built from the table by
                            // Controller_RemoveCardNumberFromDataTable, not by a delete command.
                            // Only the last returned id is kept for polling.
                            foreach (string cardData in clsFuncs.Controller_RemoveCardNumberFromDataTable(dtUserRemove))
                            {
                                strFpCmdIds = Client.Client_SetUserInfo(objDevice.DeviceID, cardData);
                            }
                            if (strFpCmdIds != "0")
                            {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int iCounter = 1;
                                // Same open-ended one-second poll on the last card command id.
                                while (iCounter > 0)
                                {
                                    iCounter = clsSQL.ClientCmd_GetStatus(strFpCmdIds);
                                    await Task.Delay(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Success.Deteleted") + " " + clsFuncs.PopulateMultilangual("Common.Staff") + " " + clsFuncs.PopulateMultilangual("Common.CardNumber")), false, strError);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Error.Failed.Deteleted") + " " + clsFuncs.PopulateMultilangual("Common.Staff") + " " + clsFuncs.PopulateMultilangual("Common.CardNumber")), true, strError);
                            }
                        }
                        if (this.IsChecked_access)
                        {// access
                            // Access removal re-sends authorization records built by
                            // Controller_DelUserAuthorizeFromDataTable_Batch. As with cards, only
                            // the final command id is polled.
                            foreach (string accesskeys in clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dtUserRemove))
                            {
                                strFpCmdIds = Client.Client_SetUserAuthorize(objDevice.DeviceID, accesskeys);
                            }
                            if (strFpCmdIds != "0")
                            {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int iCounter = 1;
                                // Same open-ended one-second poll on the last authorize command
                                // id.
                                while (iCounter > 0)
                                {
                                    iCounter = clsSQL.ClientCmd_GetStatus(strFpCmdIds);
                                    await Task.Delay(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Success.Deteleted") + " " + clsFuncs.PopulateMultilangual("Common.Staff") + " " + clsFuncs.PopulateMultilangual("Info.Authorize.TimeZone")), false, strError);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Error.Failed.Deteleted") + " " + clsFuncs.PopulateMultilangual("Common.Staff") + " " + clsFuncs.PopulateMultilangual("Info.Authorize.TimeZone")), true, strError);
                            }
                        }
                    }
                    strFpCmdIds = null;
                }
                else if (objDevice.CommunicationMode == 10)
                {
                    // The WDMS branch needs the web service to be reachable before it checks
                    // activation or touches any user.
                    bool IsWdmsConnected = false;
                    bool IsStaffDeleted = false;
                    bool result = false;
                    ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Progress.Checking")), false, strError);
                    // If ConnectWDMS returns false, the run goes straight to the
                    // API-not-accessible message and makes no user calls.
                    IsWdmsConnected = await ConnectWDMS();
                    if (IsWdmsConnected)
                    {
                        // Activation is checked against the SerialNo stored on objDevice, not a
                        // value read from the device.
                        if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, objDevice.SerialNo))
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Deactivated.Info.Notice"), true, strError);
                        }
                        else
                        {
                            strUserID = string.Empty;
                            string serialNumber = string.Empty;

                            // Looks up the device record and keeps its mach_sn. This value is
                            // later removed from a user's area list, and it stays empty if the
                            // lookup returns no rows.
                            using (DataTable dt = await WDMSapi.GetDevice(objDevice.SerialNo))
                            {
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    serialNumber = dt.Rows[0]["mach_sn"].ToString();
                                }
                            }


                            ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Progress.CheckDone")), false, strError);
                            // Each row makes its own WDMS lookup with a limit of 100 results. Only
                            // the first returned user is ever edited or deleted.
                            foreach (DataRow dr in dtUserRemove.Rows)
                            {
                                strUserID = dr["vri_recid"].ToString();
                                var userResult = await WDMSapi.GetUserInfoAsync_list(strUserID, 100);
                                if (this.IsChecked_userinfo)
                                {
                                    if (userResult.Count > 0)
                                    {
                                        // A user assigned to more than one area keeps the record
                                        // and just loses this device's area. A user with one area
                                        // or fewer is deleted outright.
                                        if (userResult[0].area.Count > 1)
                                        {
                                            // Removes the entry equal to clsCommon.ToInt of the
                                            // device's serial number from the user's area list.
                                            // The list is then sent back unchanged apart from that
                                            // removal.
                                            userResult[0].area.Remove(clsCommon.ToInt(serialNumber));
                                            // Copies every other field from the fetched user, so
                                            // the update changes only the area list.
                                            var obj1 = new WDMS_User_Update_Model();
                                            obj1.area = userResult[0].area;
                                            obj1.card = userResult[0].card;
                                            obj1.emp_name = userResult[0].emp_name;
                                            obj1.password = userResult[0].password;
                                            obj1.privilege = userResult[0].privilege;
                                            obj1.verify = userResult[0].verify;

                                            result = await WDMSapi.SetUserInfo(userResult[0].id.ToString(), obj1);
                                            if (result) IsStaffDeleted = true;
                                            IsStaffDeleted = true;
                                        }
                                        else
                                        {
                                            result = await WDMSapi.DeleteUser(userResult[0].id.ToString());
                                            if (result) IsStaffDeleted = true;
                                        }
                                    }
                                    // The per-user message is shown even when no user was found.
                                    // The "00" placeholder in the localized text is replaced by
                                    // the id, so with id 1234 the "00" becomes "1234".
                                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice").Replace("00", strUserID), false, strError);
                                }
                                else
                                {
                                    if (this.IsChecked_fingerprint)
                                    {
                                        if (userResult.Count > 0)
                                        {
                                            // A firmware string containing "face", in any letter
                                            // case, selects the fingerprint-template API keyed by
                                            // fp_id. Other firmware goes through the bio-template
                                            // API keyed by vptz_computed_id.
                                            if (objDevice.Firmware.ToLower().Contains("face"))
                                            {
                                                using (DataTable dtFP = await WDMSapi.GetFpTemplateAsync(userResult[0].id.ToString(), 100))
                                                {
                                                    if (dtFP != null && dtFP.Rows.Count > 0)
                                                    {
                                                        foreach (DataRow drFp in dtFP.Rows)
                                                        {
                                                            // Every fingerprint template row for the user is
                                                            // deleted. result holds only the last call's
                                                            // outcome.
                                                            result = await WDMSapi.DeleteUserFp(drFp["fp_id"].ToString());
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                using (DataTable dtFP = await WDMSapi.GetBioTemplateAsync(userResult[0].id.ToString(), 100))
                                                {
                                                    if (dtFP != null && dtFP.Rows.Count > 0)
                                                    {
                                                        foreach (DataRow drFp in dtFP.Rows)
                                                        {
                                                            // Only bio-template rows with type_number 1 are
                                                            // deleted in this fingerprint branch.
                                                            if (clsCommon.ToInt(drFp["type_number"]) == 1)
                                                            {
                                                                result = await WDMSapi.DeleteUserFp(drFp["vptz_computed_id"].ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // IsStaffDeleted is set as soon as this option runs,
                                        // whether or not a template was found or deleted. This
                                        // prevents the closing no-staff notice.
                                        IsStaffDeleted = true;
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.Fp").Replace("00", strUserID), false, strError);
                                    }
                                    if (this.IsChecked_card)
                                    {
                                        if (userResult.Count > 0)
                                        {
                                            // Clears the card by writing the user back with an
                                            // empty card and all other fields copied. This keeps
                                            // the area list, unlike the user-info branch.
                                            var obj1 = new WDMS_User_Update_Model();
                                            obj1.area = userResult[0].area;
                                            obj1.card = "";
                                            obj1.emp_name = userResult[0].emp_name;
                                            obj1.password = userResult[0].password;
                                            obj1.privilege = userResult[0].privilege;
                                            obj1.verify = userResult[0].verify;

                                            result = await WDMSapi.SetUserInfo(userResult[0].id.ToString(), obj1);
                                            // Unlike the fingerprint and face options, the card
                                            // option sets IsStaffDeleted only when SetUserInfo
                                            // reports success.
                                            if (result) IsStaffDeleted = true;
                                        }
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.Card").Replace("00", strUserID), false, strError);
                                    }
                                    if (this.IsChecked_face)
                                    {
                                        if (userResult.Count > 0)
                                        {
                                            // Uses the same firmware test as the fingerprint
                                            // branch. Face-capable firmware has its own
                                            // face-template API keyed by ufp_id.
                                            if (objDevice.Firmware.ToLower().Contains("face"))
                                            {
                                                using (DataTable dtFace = await WDMSapi.GetFaceTemplateAsync(userResult[0].id.ToString(), 100))
                                                {
                                                    if (dtFace != null && dtFace.Rows.Count > 0)
                                                    {
                                                        foreach (DataRow drFace in dtFace.Rows)
                                                        {
                                                            result = await WDMSapi.DeleteUserFace(drFace["ufp_id"].ToString());
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                using (DataTable dtFace = await WDMSapi.GetBioTemplateAsync(userResult[0].id.ToString(), 100))
                                                {
                                                    if (dtFace != null && dtFace.Rows.Count > 0)
                                                    {
                                                        foreach (DataRow drFp in dtFace.Rows)
                                                        {
                                                            // Only bio-template rows with type_number 9 are
                                                            // deleted here. Deletion still goes through
                                                            // DeleteUserFp.
                                                            if (clsCommon.ToInt(drFp["type_number"]) == 9)
                                                            {
                                                                result = await WDMSapi.DeleteUserFp(drFp["vptz_computed_id"].ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // As with fingerprints, reaching this option is enough to
                                        // suppress the no-staff notice.
                                        IsStaffDeleted = true;
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.Face").Replace("00", strUserID), false, strError);
                                    }
                                }
                            }

                            ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Progress.Completed")), false, strError);
                            // The notice appears only if no option set IsStaffDeleted. This can
                            // happen when user info or card was chosen and no row produced a found
                            // user with a successful call.
                            if (!IsStaffDeleted)
                                ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Info.NoStaffToDelete")), true, strError);

                            strUserID = null;
                            serialNumber = null;
                            result = false;
                        }
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Error.WebApi.api_not_accessible"), true, strError);
                    }
                }
                else if (objDevice.CommunicationMode == 12)
                {
                    // Mode 12 checks activation against the stored SerialNo and then ignores the
                    // IsChecked_* options. It always removes the whole person from the device.
                    if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, objDevice.SerialNo))
                    {
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Deactivated.Info.Notice"), true, strError);
                    }
                    else
                    {
                        var strUserIds = new List<string>();
                        var strUserRemark = new List<string>();
                        string serialNumber = string.Empty;

                        // Despite its name, serialNumber holds each row's vri_recid here. It
                        // serves both as the pin and as the "00" replacement in the per-user
                        // message.
                        foreach (DataRow dr in dtUserRemove.Rows)
                        {
                            serialNumber = dr["vri_recid"].ToString();
                            strUserIds.Add(serialNumber);
                            strUserRemark.Add(clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.ExtUser").Replace("00", serialNumber));
                        }

                        // All pins go in one request, with the device id as its code, so the
                        // request succeeds or fails as a whole.
                        AdmsAreaPersonSet _data = new AdmsAreaPersonSet
                        {
                            code = objDevice.DeviceID.ToString(),
                            pins = strUserIds
                        };

                        // Per-user messages are shown only after the single request succeeds. A
                        // failure gives one timeout warning for the whole set.
                        if (await ADMSapi.DeleteAreaPersonByPins(_data))
                        {
                            foreach (string str in strUserRemark)
                                ShowCurrentUpdateStatus(objDevice.DeviceName, str, false, strError);
                        }
                        else
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Warning.Warning.DeleteStaff.ProcessTimeout"), true, strError);

                        strUserIds = null;
                        strUserRemark = null;
                        serialNumber = null;
                    }
                }
                else
                {
                    // Any device that is not a controller and not mode 10 or 12 is driven directly
                    // through the zkemkeeper SDK object created here.
                    CZKEMClass axCZKEM1 = new CZKEMClass();
                    ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Progress.Checking")), false, strError);
                    // If the connection fails, the run skips everything below and reports a failed
                    // staff delete.
                    IsConnectionSuccessful = clsFuncs.ConnectDevice(axCZKEM1, objDevice);

                    if (IsConnectionSuccessful)
                    {
                        string serialNumber = "";
                        // Unlike the WDMS and ADMS branches, activation is checked against the
                        // serial number read from the device itself.
                        axCZKEM1.GetSerialNumber(objDevice.MachineNo, out serialNumber);
                       
                        if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, serialNumber))
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Deactivated.Info.Notice"), true, strError);
                            // The device is disconnected before leaving, because none of the
                            // cleanup further down runs on this path.
                            axCZKEM1.Disconnect();
                        }
                        else
                        {
                            // The options are reset before reading, so an option the device does
                            // not return stays an empty string and fails the equality gates below.
                            strSysgPrvlg = "";
                            strSysPlatform = "";
                            strSysCad = "";
                            strSysOpt = "";
                            strSysOpMask = "";
                            strSysFace = "";
                            // Reads device options that gate the per-type deletes below.
                            // ZKFPVersion picks the plain or Ext enroll delete. OptionDisableUSB
                            // gates fingerprints, DisableCard or DisableUDisk gates cards,
                            // Platform gates faces, and FaceFunOn gates access.
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~ZKFPVersion", out strSysgPrvlg);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~Platform", out strSysPlatform);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~DisableCard", out strSysCad);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "DisableUDisk", out strSysOpt);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "OptionDisableUSB", out strSysOpMask);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~FaceFunOn", out strSysFace);
                            // IsTFTMachine picks the SSR_ calls, which take the user id as a
                            // string, over the older calls, which take it as an integer.
                            IsDevicePush = axCZKEM1.IsTFTMachine(objDevice.MachineNo) ? true : false;
                            ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Progress.Deleting")), false, strError);
                            if (AppLib.IngressLib.SystemSettings.IsEnableDeviceWorkingStatus)
                            {
                                // The device is disabled only when the system setting asks for it,
                                // but it is always re-enabled after the loop.
                                axCZKEM1.EnableDevice(objDevice.MachineNo, false);
                            }
                            strUserID1 = "";
                            foreach (DataRow dr in dtUserRemove.Rows)
                            {
                                strUserID1 = dr["vri_recid"].ToString();
                                // Keeps an integer form of the same id for the non-TFT calls. A
                                // non-numeric vri_recid becomes whatever clsCommon.ToInt returns.
                                idwTMachineNumber = clsCommon.ToInt(dr["vri_recid"].ToString());
                              
                                if (IsDevicePush)
                                {
                                    if (IsChecked_userinfo)
                                    {
                                        // A ZKFPVersion of "0" uses SSR_DeleteEnrollData. Any
                                        // other value, including an empty one, uses
                                        // SSR_DeleteEnrollDataExt. Both are called with backup
                                        // number 12.
                                        if (strSysgPrvlg == "0")
                                        {
                                            IsDeviceRemove = axCZKEM1.SSR_DeleteEnrollData(objDevice.MachineNo, strUserID1, 12);
                                        }
                                        else
                                        {
                                            IsDeviceRemove = axCZKEM1.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strUserID1, 12);
                                        }
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice").Replace("00", strUserID1), false, strError);
                                    }
                                    else
                                    {
                                        if (this.IsChecked_fingerprint)
                                        {
                                            // Fingerprints are deleted unless OptionDisableUSB
                                            // reads exactly "false". When the gate fails, no
                                            // status line is shown for that user.
                                            if (strSysOpMask != "false")
                                            {
                                                IsDeviceRemove = axCZKEM1.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strUserID1, 13);
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.Fp").Replace("00", strUserID1), false, strError);
                                            }
                                        }
                                        if (this.IsChecked_card)
                                        {
                                            // A card is cleared only if DisableCard is "true" or
                                            // DisableUDisk is "0". Otherwise the card option does
                                            // nothing for this device.
                                            if (strSysCad == "true" || strSysOpt == "0")
                                            {
                                                // The user's current name, password, privilege and
                                                // enabled state are fetched first, so they can be
                                                // written back unchanged.
                                                if (axCZKEM1.SSR_GetUserInfo(objDevice.MachineNo, strUserID1, out strName, out strPass, out iPrivilege, out IsUserEnabled))
                                                {
                                                    // SetStrCardNumber stages the card value that the
                                                    // next SSR_SetUserInfo writes. These two calls must
                                                    // stay in this order for the empty card to be
                                                    // stored.
                                                    IsDeviceRemove = axCZKEM1.SetStrCardNumber("");
                                                    IsDeviceRemove = axCZKEM1.SSR_SetUserInfo(objDevice.MachineNo, strUserID1, strName, strPass, iPrivilege, IsUserEnabled);
                                                }
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.Card").Replace("00", strUserID1), false, strError);
                                            }
                                        }
                                        if (this.IsChecked_face)
                                        {
                                            // Faces are deleted only when the Platform option
                                            // reads "0". Index 50 is passed to DelUserFace as
                                            // given.
                                            if (strSysPlatform == "0")
                                            {
                                                IsDeviceRemove = axCZKEM1.DelUserFace(objDevice.MachineNo, strUserID1, 50);
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.Face").Replace("00", strUserID1), false, strError);
                                            }
                                        }
                                        if (this.IsChecked_access)
                                        {
                                            // Access is changed only when FaceFunOn converts to a
                                            // number above 0. The change sets the user's group to
                                            // 1 instead of deleting anything.
                                            if (clsCommon.ToInt(strSysFace) > 0)
                                            {
                                                IsDeviceRemove = axCZKEM1.SetUserGroup(objDevice.MachineNo, dr["vri_recid"].ToString(), 1);
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.TimeZone").Replace("00", strUserID1), false, strError);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Non-TFT devices take the integer id with machine number 1.
                                    // Backup 12 is used for user info and 11 for fingerprints, and
                                    // this branch has no face option.
                                    if (IsChecked_userinfo)
                                    {
                                        IsDeviceRemove = axCZKEM1.DeleteEnrollData(objDevice.MachineNo, idwTMachineNumber, 1, 12);
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice").Replace("00", idwTMachineNumber.ToString()), false, strError);
                                    }
                                    else
                                    {
                                        if (this.IsChecked_fingerprint)
                                        {
                                            if (strSysOpMask != "false")
                                            {
                                                IsDeviceRemove = axCZKEM1.DeleteEnrollData(objDevice.MachineNo, idwTMachineNumber, 1, 11);
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.Fp").Replace("00", idwTMachineNumber.ToString()), false, strError);
                                            }
                                        }
                                        if (this.IsChecked_card)
                                        {
                                            if (strSysCad == "true" || strSysOpt == "0")
                                            {
                                                // The same read-then-write sequence as the TFT
                                                // branch, using the ref-based GetUserInfo and
                                                // integer-id SetUserInfo.
                                                if (axCZKEM1.GetUserInfo(objDevice.MachineNo, idwTMachineNumber, ref strName, ref strPass, ref iPrivilege, ref IsUserEnabled))
                                                {
                                                    IsDeviceRemove = axCZKEM1.SetStrCardNumber("");
                                                    IsDeviceRemove = axCZKEM1.SetUserInfo(objDevice.MachineNo, idwTMachineNumber, strName, strPass, iPrivilege, IsUserEnabled);
                                                }
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.Card").Replace("00", idwTMachineNumber.ToString()), false, strError);
                                            }
                                        }
                                        if (this.IsChecked_access)
                                        {
                                            if (clsCommon.ToInt(strSysFace) > 0)
                                            {
                                                IsDeviceRemove = axCZKEM1.SetUserGroup(objDevice.MachineNo, dr["vri_recid"].ToString(), 1);
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.DeleteFromDevice.TimeZone").Replace("00", idwTMachineNumber.ToString()), false, strError);
                                            }
                                        }
                                    }
                                }
                            }

                            // Runs after every row, whether or not the device was disabled above,
                            // so the device is left enabled before disconnecting.
                            axCZKEM1.EnableDevice(objDevice.MachineNo, true);
                            axCZKEM1.Disconnect();
                            ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Progress.Completed")), false, strError);
                            // IsDeviceRemove holds only the most recent SDK call's result. The
                            // notice therefore reflects that last call, and it stays false when
                            // there were no rows or no gate passed.
                            if (!IsDeviceRemove)
                                ShowCurrentUpdateStatus(objDevice.DeviceName, (clsFuncs.PopulateMultilangual("Info.Info.NoStaffToDelete")), true, strError);

                            strSysPlatform = null;
                            strSysCad = null;
                            strUserID1 = null;
                            strSysgPrvlg = null;
                            strSysOpMask = null;
                            strSysOpt = null;
                            strSysFace = null;

                            serialNumber = null;
                        }
                    }
                    else
                    {
                        // Shown only when ConnectDevice fails. An activation failure has already
                        // reported its own notice.
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Info.Info.FailDeleteStaff"), true, strError);
                    }

                    axCZKEM1 = null;
                    strName = null;
                    strPass = null;
                    
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the log only, so no status line reports them and
                // iCountError does not change.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, MethodBase.GetCurrentMethod().Name, "Exception", ex.ToString());
            }
        }
    }
}
