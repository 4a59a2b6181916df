/*
 * Removes the users of one access group from a single device, picking one of two paths by the
 * device's ControllerFlag. On the controller path it builds a chain of command IDs for timezone,
 * holiday, card, fingerprint and user-authorize commands, joins them with clsConst.StringSplit,
 * hands the chain to MainWindow.SendCommandToServer, and then polls each command's status from the
 * database. On the other path it connects directly through a zkemkeeper CZKEMClass and rewrites
 * cards, holidays, user records, fingerprints, faces, groups and timezones in batches before
 * re-enabling and disconnecting the device. On both paths, users found by getUser are skipped when
 * _options[0] is set, and aborting failures add one to the caller's FailedCount.
 */
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.model;
using AppLib.core;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using zkemkeeper;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winRemoveAccessUser.xaml
    /// </summary>
    public partial class winRemoveAccessUser : DevExpress.Xpf.Core.DXWindow
    {
        #region Methods

        /// <summary>
        /// NoInlining keeps this method as its own stack frame. _options must hold at least two
        /// flags: [0] turns on skipping users returned by getUser, and a false [1] turns on the
        /// timezone, holiday and card steps. Because indexing happens inside the try, a shorter
        /// list is caught and counted as a device failure. FailedCount is passed by ref and is only
        /// ever incremented here, so it can add to a running total across several calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAccessDeviceUser(DeviceInfo info, AccessDetails aInfo, DataTable dtUserInfo, DataTable dtUserFP, DataTable dtUserExtFP, DataTable dtUserFace, DataTable dtTimezone, DataTable dtUserCard, DataTable dtHoliday, List<bool> _options, ref int FailedCount)
        {
            // Read in the catch block so that only a device that actually connected gets
            // re-enabled and disconnected.
            bool IsConnected = false;
            bool IsEnabled = true;
            // Per-row "keep this user" flag, shared by every filtering loop below; each loop sets
            // it back to true at the start of a row.
            bool i = false;
            // Holds only the result of the most recent SDK call, so the UnknownError check at the
            // end sees only the last call made before it.
            bool CheckValue = false;
            // Counts the group and timezone assignments made in the third user pass. They appear
            // only in the summary status line and never reach FailedCount.
            int SuccessCount = 0;
            int FailCount = 0;
            int iUserID = 0;
            int iUserLevel = 1;
            string UserID = string.Empty;
            string UName = string.Empty;
            string Pwrd = string.Empty;
            string CardNo = string.Empty;
            string CName = string.Empty;
            // Stays an empty table unless _options[0] is set, and is queried only when that flag
            // is set.
            DataTable dtUserAuth = new DataTable();
            // Remains null on the controller path; the catch block checks for null before touching
            // it.
            CZKEMClass axCZKEM1 = null;

            try
            {
                // Rejects an invalid device before any work, reporting it as an error line and
                // counting it as one failure.
                if (!clsFuncs.IsValidDevice(info.DeviceID))
                {
                    ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("TriWar.Record.Invalid"), true);
                    FailedCount++;
                    return;
                }

                // A string comparison against a configured device-type value. A match sends all
                // work as queued server commands, and anything else is driven directly over an SDK
                // connection.
                if (info.ControllerFlag == clsFuncs.GetConfigValue("KPull.Ini.DeviceType.Controller"))
                {
                    // cmdID collects every command ID returned by the Client_* calls, each
                    // followed by clsConst.StringSplit, into one chain that is sent later.
                    string sCmd = "";
                    string cmdID = "";
                    // Starts at 1 so that the first status poll below runs.
                    int iStat = 1;
                    sCmd = "";
                    string cmdRemoveTimezoneID = string.Empty;

                    if (_options[0] == true)
                    {
                        // Users returned here are excluded from every removal command, so they
                        // keep their device entries.
                        dtUserAuth = getUser(info.DeviceID, ref CName);
                    }

                    //UPDATE REMAINING INFO
                    //REMOVE TIMEZONE SETTINGS
                    if (!_options[1])
                    {
                        // The timezone payload joins the dtTimezone rows with the door's
                        // active-timezone string. Client_SetTimezone returns a command ID, which
                        // is kept so its status can be polled after sending. When _options[1] is
                        // true, the ID stays empty.
                        sCmd = clsFuncs.Controller_GetTimeZoneFromDataTable(dtTimezone);
                        sCmd += clsConst.StringSplit + Client.Client_UpdateDoorDetails_SetDoorActiveTimezone(info.DeviceID);
                        cmdRemoveTimezoneID = Client.Client_SetTimezone(info.DeviceID, sCmd);
                        cmdID += cmdRemoveTimezoneID + clsConst.StringSplit;
                    }

                    //REMOVE HOLIDAY
                    sCmd = "";
                    string cmdRemoveHolidayID = "";
                    if (!_options[1])
                    {
                        // Same pattern as the timezone step: the payload is built from dtHoliday,
                        // and the returned ID is both appended to the chain and kept for polling.
                        sCmd = clsFuncs.Controller_GetHolidayFromDataTable(dtHoliday);
                        cmdRemoveHolidayID = Client.Client_SetHoliday(info.DeviceID, sCmd);
                        cmdID += cmdRemoveHolidayID + clsConst.StringSplit;
                    }

                    //REMOVE USER AND AUTHORIZE
                    sCmd = "";
                    string cmdRemoveCardID = "";

                    DataTable dtUserAuthTemp = new DataTable();
                    // Clone copies only the schema, so dtUserAuthTemp starts empty but with
                    // dtUserInfo's columns and will hold just the users to act on.
                    dtUserAuthTemp = dtUserInfo.Clone();

                    foreach (DataRow dataRow in dtUserInfo.Rows)
                    {
                        i = true;
                        if (i == false)
                            continue;
                        if (_options[0] == true)
                        {
                            // The filter quotes the ID as a string. For a UserID of 25 it becomes
                            // "UserID = '25'", and any match means the user is skipped.
                            DataRow[] cpRow = dtUserAuth.Select("UserID = '" + dataRow[clsConst.TableField.UserInfo.UserID].ToString() + "'");
                            if (cpRow.Length > 0)
                                i = false;
                        }

                        if (i == false)
                            continue;

                        // ImportRow is needed because a DataRow belongs to one table and cannot be
                        // added directly to another.
                        dtUserAuthTemp.ImportRow(dataRow);
                    }

                    //REMOVE CARD NUMBER
                    if (dtUserAuthTemp.Rows.Count > 0)
                    {
                        // Sends one card command per non-empty card number. cmdRemoveCardID ends
                        // up holding only the ID of the last such command, and that ID is the one
                        // polled later.
                        List<string> lstCardNumbers = clsFuncs.Controller_GetCardNumberFromDataTable(dtUserAuthTemp);
                        foreach (string s in lstCardNumbers)
                        {
                            if (s != string.Empty)
                            {
                                cmdRemoveCardID = Client.Client_SetUserInfo(info.DeviceID, s);
                                cmdID += cmdRemoveCardID + clsConst.StringSplit;
                            }
                        }
                    }

                    //REMOVE FINGERPRINT
                    sCmd = "";
                    string cmdRemoveUserFPID = "";

                    // Every fingerprint command ID is added to the chain, but only the last one is
                    // kept for polling. With three strings, iFPCount equals Count (3) on the third
                    // pass, so that third ID is stored.
                    var lstUserFingerprint = clsFuncs.Controller_GetUserFPFromDataTable(dtUserAuthTemp);
                    int iFPCount = 1;
                    if (lstUserFingerprint.Count > 0)
                    {
                        foreach (string s in lstUserFingerprint)
                        {
                            string stringToAdd = Client.Client_SetUserFP(info.DeviceID, s);
                            if (iFPCount == lstUserFingerprint.Count)
                                cmdRemoveUserFPID = stringToAdd;
                            cmdID += stringToAdd + clsConst.StringSplit;
                            iFPCount++;
                        }
                    }

                    //REMOVE USER AUTHORIZE
                    sCmd = "";
                    string cmdRemoveUserAuthID = "";
                    string cmdUserAuthID = "";
                    // Reads the access-group settings for this access ID and device. Each returned
                    // row produces its own set of authorize commands below, and the table is
                    // disposed in the finally block.
                    DataTable dtAccessDevice = clsSQL.Access_GetAccessGroup_Device(m_iAccessID.ToString(), info.DeviceID.ToString());

                    try
                    {
                        List<string> lstUserAuth;
                        // Delete-authorize commands are chained before the set-authorize commands,
                        // so on the server the deletes come first in the chain.
                        lstUserAuth = clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dtUserAuthTemp);
                        foreach(string sTempUserAuthString in lstUserAuth)
                        { 
                            cmdRemoveUserAuthID = Client.Client_DelUserAuthorize(info.DeviceID, sTempUserAuthString) + clsConst.StringSplit;
                            cmdID = cmdID + cmdRemoveUserAuthID;
                        }

                        foreach (DataRow row in dtAccessDevice.Rows)
                        {
                            // iZone picks the slot keyword: 1 to 4 map to FIRST through FOURTH,
                            // and any other value leaves "Group". For example, FLD_INT_ACCESS_TZ =
                            // 3 gives "THIRD".
                            int iZone = clsCommon.ToInt(row["FLD_INT_ACCESS_TZ"].ToString());
                            int iHoliday = clsCommon.ToInt(row["FLD_INT_ACCESS_ENABLE_HOL"].ToString());
                            string sParameter = "Group";
                            switch (iZone)
                            {
                                case 1:
                                    sParameter = "FIRST";
                                    break;
                                case 2:
                                    sParameter = "SECOND";
                                    break;
                                case 3:
                                    sParameter = "THIRD";
                                    break;
                                case 4:
                                    sParameter = "FOURTH";
                                    break;
                            }

                            // Set-authorize commands are built only when users remain after
                            // filtering. cmdUserAuthID keeps only the last ID, for polling.
                            if(dtUserAuthTemp.Rows.Count > 0)
                            { 
                                List<string> lstUserAuthFromDatatableBatch = clsFuncs.Controller_GetUserAuthorizeFromDataTable_Batch(dtUserAuthTemp, sParameter, iHoliday);
                                foreach(string sTempUserAuthFromDatatable in lstUserAuthFromDatatableBatch)
                                { 
                                    cmdUserAuthID = Client.Client_SetUserAuthorize(info.DeviceID, sTempUserAuthFromDatatable) + clsConst.StringSplit;
                                    cmdID = cmdID + cmdUserAuthID;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when a batch builder throws; the exception then continues to
                        // the outer catch and counts as a device failure.
                        if (dtAccessDevice != null)
                            dtAccessDevice.Dispose();
                    }

                    // Drops the final character, which is the separator appended after the last
                    // ID, provided clsConst.StringSplit is one character long.
                    if (cmdID.Length > 0)
                        cmdID = cmdID.Remove(cmdID.Length - 1);

                    // When no command was built, nothing is sent, no status is polled and no audit
                    // entry is written.
                    if (cmdID != "")
                    {
                        // The whole chain is sent in one call. The steps below then show a
                        // progress line for each command type and poll ClientCmd_GetStatus with
                        // the ID kept for that step. Whatever the poll returns goes into iStat
                        // only; the status line shown afterwards does not depend on it.
                        MainWindow.SendCommandToServer(cmdID);
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Remove") + clsConst.Space + clsFuncs.PopulateMultilangual("KSync.Update.Timezone"), false);
                        if (iStat > 0)
                        {
                            iStat = clsSQL.ClientCmd_GetStatus(cmdRemoveTimezoneID);
                        }
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Status").Replace(clsConst.TableField.All.Result, clsFuncs.PopulateMultilangual("KSync.Update.Completed")), false);

                        // iStat is reset to 1 before each step so that every poll runs.
                        iStat = 1;
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Remove") + clsConst.Space + clsFuncs.PopulateMultilangual("KSync.Update.Holiday"), false);
                        if (iStat > 0)
                        {
                            iStat = clsSQL.ClientCmd_GetStatus(cmdRemoveHolidayID);
                        }
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Status").Replace(clsConst.TableField.All.Result, clsFuncs.PopulateMultilangual("KSync.Update.Completed")), false);

                        iStat = 1;
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Remove") + clsConst.Space + clsFuncs.PopulateMultilangual("KSync.Update.UserInformation"), false);
                        if (iStat > 0)
                        {
                            iStat = clsSQL.ClientCmd_GetStatus(cmdRemoveCardID);
                        }
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Status").Replace(clsConst.TableField.All.Result, clsFuncs.PopulateMultilangual("KSync.Update.Completed")), false);

                        iStat = 1;
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Remove") + clsConst.Space + clsFuncs.PopulateMultilangual("KSync.Update.UserFingerprint"), false);
                        if (iStat > 0)
                        {
                            // Skipped when no fingerprint command was built, since
                            // cmdRemoveUserFPID is then empty.
                            if (cmdRemoveUserFPID != "")
                                iStat = clsSQL.ClientCmd_GetStatus(cmdRemoveUserFPID);
                        }
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Status").Replace(clsConst.TableField.All.Result, clsFuncs.PopulateMultilangual("KSync.Update.Completed")), false);

                        iStat = 1;
                        if (iStat > 0)
                        {
                            // Polls the last set-authorize command and then writes the audit entry
                            // for the removal.
                            iStat = clsSQL.ClientCmd_GetStatus(cmdUserAuthID);

                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Controller.ToString(), "Removed " + clsFuncs.PopulateMultilangual("TriWar.Popup.Users") + " " + m_iAccessID.ToString(), info.DeviceID.ToString(), info.DeviceName, "", "", "", clsFuncs.GetLogInfo());
                        }
                    }
                }
                else
                {
                    // A new SDK object is created for each call and is disconnected on every exit
                    // path after a successful connection.
                    axCZKEM1 = new CZKEMClass();
                    bool isBackDoorAlwaysOpen = false;

                    // When the device's back door is set to always open, cards and holidays are
                    // cleared instead of written, and the timezone values below come from
                    // constants.
                    if (clsSQL.Access_CheckDevice_BackDoorAlwaysOpen(info.DeviceID.ToString()))
                        isBackDoorAlwaysOpen = true;

                    ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Connecting"), false);
                    IsConnected = clsFuncs.ConnectDevice(axCZKEM1, info);
                    if (IsConnected == true)
                    {
                        string sn = string.Empty;
                        // The serial number read from the device feeds the activation check. An
                        // invalid activation disconnects before returning, so the connection is
                        // not left open.
                        axCZKEM1.GetSerialNumber(info.MachineNo, out sn);
                        if (!clsFuncs.IsDeviceActivationValid(info.DeviceID, sn))
                        {
                            ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("TriWar.Record.Invalid"), true);
                            axCZKEM1.Disconnect();
                            FailedCount++;
                            return;
                        }

                        // The audit entry is written as soon as the device passes its checks,
                        // before any data is changed.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Controller.ToString(), "Remove " + clsFuncs.PopulateMultilangual("TriWar.Popup.Users") + " " + m_iAccessID.ToString(), info.DeviceID.ToString(), info.DeviceName, "", "", "", clsFuncs.GetLogInfo());

                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.ClearRecentLogs"), false);
                        // Disabling the device is optional, but EnableDevice(true) runs near the
                        // end in every case.
                        if (SystemSettings.IsEnableDeviceWorkingStatus == true) CheckValue = axCZKEM1.EnableDevice(info.MachineNo, false);
                        // The TFT flag decides between the SSR_/string-ID SDK calls and the
                        // integer-ID calls for users and fingerprints, and between SetUserGroup
                        // with AccessTimeZone1 and the holiday-flag grouping.
                        bool IsTFT_Machine = axCZKEM1.IsTFTMachine(info.MachineNo);

                        //获取机器参数的值当使用了人脸机器类型为T9、TFace10、TFace202、iFace700、iFace800、F19、F21
                        bool i模块4101 = false;
                        bool iFace800 = false;
                        bool iFace700 = false;

                        string i9面板参数 = string.Empty;
                        string iFace700参数 = string.Empty;
                        string iFace800参数 = string.Empty;
                        string i模块4101参数 = string.Empty;
                        string iMultiCard参数 = string.Empty;
                        string iDeviceName参数 = string.Empty;

                        // Each read overwrites CheckValue. The strings read here pick the card,
                        // fingerprint, face and group code paths further down.
                        CheckValue = axCZKEM1.GetSysOption(info.MachineNo, "~ZKFPVersion", out i9面板参数);
                        CheckValue = axCZKEM1.GetSysOption(info.MachineNo, "FaceFunOn", out iFace700参数);
                        CheckValue = axCZKEM1.GetSysOption(info.MachineNo, "IsOnlyRFMachine", out iFace800参数);
                        CheckValue = axCZKEM1.GetSysOption(info.MachineNo, "ExtendFormat", out i模块4101参数);
                        CheckValue = axCZKEM1.GetSysOption(info.MachineNo, "SupportYXJRCardType", out iMultiCard参数);
                        CheckValue = axCZKEM1.GetSysOption(info.MachineNo, "DeviceName", out iDeviceName参数);

                        // An ExtendFormat of "9" or empty sets i模块4101. That flag takes fingers
                        // with FingerID <= 10 from dtUserFP; otherwise fingers with FingerID >= 10
                        // come from dtUserExtFP.
                        if ((i模块4101参数 == "9") || (i模块4101参数 == ""))
                            i模块4101 = true;

                        // Turns on the separate face-upload pass after the user records are
                        // written.
                        if (iFace800参数 == "1")
                            iFace800 = true;

                        // Turns on SetStrCardNumber before each user record is written, on both
                        // TFT and non-TFT devices.
                        if ((iFace700参数 == "1") || (i9面板参数 == "Black&WHITE ZKFinger VX10.0"))
                            iFace700 = true;

                        if (_options[0] == true)
                        {
                            // This overload reads the existing users from the connected device
                            // rather than from the database.
                            dtUserAuth = getUser(axCZKEM1, info.MachineNo, ref CheckValue);
                        }

                        if (!_options[1])
                        {
                            ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.UserUnRegisteredCards"), false);
                            // Each call runs either the register routine or the clearing routine,
                            // depending on the back-door setting. All of them report through
                            // CheckValue by ref.
                            if (isBackDoorAlwaysOpen == false) UpdateUserUnRegisteredCards(dtUserCard, axCZKEM1, info.MachineNo, ref CheckValue); else RemoveCards(axCZKEM1, info.MachineNo, ref CheckValue);
                            ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Status").Replace(clsConst.TableField.All.Result, clsFuncs.PopulateMultilangual("KSync.Update.Completed")), false);

                            ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Holiday"), false);
                            if (isBackDoorAlwaysOpen == false) InsertHolidayToDevice(dtHoliday, axCZKEM1, info.MachineNo, ref CheckValue); else ClearHolidayAndSet24HourTimeZone(axCZKEM1, info.MachineNo, ref CheckValue);
                            ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Status").Replace(clsConst.TableField.All.Result, clsFuncs.PopulateMultilangual("KSync.Update.Completed")), false);
                        }

                        // A batch is opened here and flushed every 10 users. The counter carries
                        // across the loop, and skipped users do not advance it.
                        int BatchUpdateCounter = 0;
                        CheckValue = axCZKEM1.BeginBatchUpdate(info.MachineNo, 1);
                        foreach (DataRow dataRow in dtUserInfo.Rows)
                        {
                            i = true;

                            if (_options[0] == true)
                            {
                                DataRow[] cpRow = dtUserAuth.Select("UserID = '" + dataRow[clsConst.TableField.UserInfo.UserID].ToString() + "'");
                                if (cpRow.Length > 0)
                                    i = false;
                            }

                            if (i == false)
                                continue;

                            UName = dataRow[clsConst.TableField.UserInfo.UserID].ToString();
                            // Convert.ToInt32 throws on a non-numeric UserID. The outer catch then
                            // ends the whole device run as one failure, leaving the remaining
                            // users unwritten.
                            iUserID = Convert.ToInt32(UName);
                            UserID = Function.ToDeviceUsername(dataRow[clsConst.TableField.UserInfo.UserName].ToString());
                            Pwrd = dataRow[clsConst.TableField.UserInfo.Password].ToString();
                            iUserLevel = clsCommon.ToInt(dataRow[clsConst.TableField.UserInfo.UserLevel]);
                            IsEnabled = Convert.ToBoolean(dataRow[clsConst.TableField.UserInfo.IsEnabled]);

                            CardNo = dataRow[clsConst.TableField.UserInfo.CardNo].ToString();

                            if (IsTFT_Machine == true) //TFT机器的处理
                            {
                                if (iFace700 == true)
                                {
                                    // The card number is set just before the user record is
                                    // written, and only when the row has one.
                                    if (CardNo != "") CheckValue = axCZKEM1.SetStrCardNumber(CardNo);
                                }
                                // With DeviceName "4501" every user record is written. Otherwise
                                // an ID that converts to 0 is skipped; for example, UName "0"
                                // writes no record.
                                if (iDeviceName参数 == "4501")
                                    CheckValue = axCZKEM1.SSR_SetUserInfo(info.MachineNo, UName, UserID, Pwrd, iUserLevel, IsEnabled);
                                else
                                {
                                    if (clsCommon.ToInt(UName) != 0)
                                        CheckValue = axCZKEM1.SSR_SetUserInfo(info.MachineNo, UName, UserID, Pwrd, iUserLevel, IsEnabled);
                                }
                                if (i模块4101 == true)
                                {
                                    // This filter does not quote the ID. For UName "25" it reads
                                    // "UserID = 25 And FingerID <= 10".
                                    DataRow[] currRow = dtUserFP.Select("UserID = " + UName + " And FingerID <= 10");
                                    foreach (DataRow v in currRow) CheckValue = axCZKEM1.SSR_SetUserTmpStr(info.MachineNo, UName, Convert.ToInt32(v["FingerID"]), v["FingerPrintData"].ToString());
                                }
                                else
                                {
                                    DataRow[] currRow = dtUserExtFP.Select("UserID = " + UName + " And FingerID >= 10");
                                    foreach (DataRow v in currRow) CheckValue = axCZKEM1.SetUserTmpExStr(info.MachineNo, UName, Convert.ToInt32(v["FingerID"]), 1, v["FingerPrintData"].ToString());
                                }
                            }
                            else // none TFT机器的处理命令
                            {
                                if (iFace700 == true)
                                {
                                    if (CardNo != "") CheckValue = axCZKEM1.SetStrCardNumber(CardNo);
                                }

                                // Non-TFT names are cut to 19 characters; a 25-character name
                                // keeps only its first 19.
                                UserID = UserID.Length > 19 ? UserID.Substring(0, 19) : UserID;
                                CheckValue = axCZKEM1.SetUserInfo(info.MachineNo, iUserID, UserID, Pwrd, iUserLevel, IsEnabled);

                                if (i模块4101 == true)
                                {
                                    DataRow[] currRow = dtUserFP.Select("UserID = " + UName + " And FingerID <= 10");
                                    foreach (DataRow v in currRow) CheckValue = axCZKEM1.SetUserTmpStr(info.MachineNo, iUserID, Convert.ToInt32(v["FingerID"]), v["FingerPrintData"].ToString());
                                }
                                else
                                {
                                    DataRow[] currRow = dtUserExtFP.Select("UserID = " + UName + " And FingerID >= 10");
                                    foreach (DataRow v in currRow) CheckValue = axCZKEM1.SetUserTmpExStr(info.MachineNo, iUserID.ToString(), Convert.ToInt32(v["FingerID"]), 1, v["FingerPrintData"].ToString());
                                }
                            }

                            BatchUpdateCounter++;
                            // For example, with 23 users a flush happens at 10 and at 20, a new
                            // batch is opened after each flush, and the last 3 are flushed after
                            // the loop.
                            if (BatchUpdateCounter == 10) // Update by batch size of 10
                            {
                                CheckValue = axCZKEM1.BatchUpdate(info.MachineNo);
                                BatchUpdateCounter = 0;
                                CheckValue = axCZKEM1.BeginBatchUpdate(info.MachineNo, 1);
                            }
                        }
                        if (BatchUpdateCounter > 0)
                        {
                            CheckValue = axCZKEM1.BatchUpdate(info.MachineNo);
                            BatchUpdateCounter = 0;
                        }
                        // Makes the device apply the user and fingerprint data written above.
                        CheckValue = axCZKEM1.RefreshData(info.MachineNo);


                        if (iFace800 == true)
                        {
                            // Face batching is used only for iFace7* and iFace8* models; other
                            // models get each SetUserFace call without a batch. BatchUpdateCounter
                            // is already 0 here, so the count of 10 starts fresh.
                            if (info.Model.StartsWith("iFace7") || (info.Model.StartsWith("iFace8")))
                            {
                                CheckValue = axCZKEM1.BeginBatchUpdateFace(info.MachineNo, 1); // To batch update Faces
                            }
                            foreach (DataRow dataRow in dtUserInfo.Rows)
                            {
                                i = true;

                                if (_options[0] == true)
                                {
                                    DataRow[] cpRow = dtUserAuth.Select("UserID = '" + dataRow[clsConst.TableField.UserInfo.UserID].ToString() + "'");
                                    if (cpRow.Length > 0)
                                        i = false;
                                }

                                if (i == false)
                                    continue;

                                // Fetches the face records for the current user, again with the ID
                                // unquoted.
                                DataRow[] dbRow = dtUserFace.Select("UserID = " + dataRow[clsConst.TableField.UserInfo.UserID].ToString()); //get Face records for a specific user
                                foreach (DataRow v in dbRow)
                                {
                                    // The binary call takes the Base64-decoded template by
                                    // reference to its first byte, and the decoded array's start
                                    // is passed as the buffer. The string variant passes
                                    // TemplateData as-is.
                                    if (iFace800参数 == "1") CheckValue = axCZKEM1.SetUserFace(info.MachineNo, dataRow["UserID"].ToString(), Convert.ToInt32(v["FaceID"]), ref Convert.FromBase64String(v["TemplateData"].ToString())[0], Convert.ToInt32(v["Size"])); else CheckValue = axCZKEM1.SetUserFaceStr(info.MachineNo, dataRow["UserID"].ToString(), Convert.ToInt32(v["FaceID"]), v["TemplateData"].ToString(), Convert.ToInt32(v["Size"]));
                                }

                                BatchUpdateCounter++;
                                if (BatchUpdateCounter == 10) // Update by batch size of 10
                                {
                                    if (info.Model.StartsWith("iFace7") || (info.Model.StartsWith("iFace8")))
                                    {
                                        CheckValue = axCZKEM1.BatchUpdateFace(info.MachineNo);
                                    }
                                    BatchUpdateCounter = 0;

                                    if (info.Model.StartsWith("iFace7") || (info.Model.StartsWith("iFace8")))
                                    {
                                        CheckValue = axCZKEM1.BeginBatchUpdateFace(info.MachineNo, 1);
                                    }
                                }
                            }
                            // Flushes the last partial face batch, only on the models that opened
                            // one.
                            if (BatchUpdateCounter > 0)
                            {
                                if (info.Model.StartsWith("iFace7") || (info.Model.StartsWith("iFace8")))
                                {
                                    CheckValue = axCZKEM1.BatchUpdateFace(info.MachineNo);
                                }
                            }
                        }

                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Status").Replace(clsConst.TableField.All.Result, clsFuncs.PopulateMultilangual("KSync.Update.Completed")), false);
                        // With the back door always open, both the timezone and the per-user span
                        // string come from constants. Otherwise tempTimezone is aInfo.TimeZone
                        // without its last two characters. A value shorter than two characters
                        // throws and is counted as a device failure.
                        aInfo.TimeZone = isBackDoorAlwaysOpen == false ? aInfo.TimeZone : AppLib.lib.clsConst.Controller_BackDoorAlwaysOpenTimeZone;
                        string tempTimezone = aInfo.TimeZone.Remove(aInfo.TimeZone.Length - 2);
                        tempTimezone = isBackDoorAlwaysOpen == false ? tempTimezone : AppLib.lib.clsConst.Device_BackDoorAlwaysOpenTimeZoneSpanTime;
                        int userVerifType = 0;

                        // Third pass over the same filtered users: assigns each one a group and
                        // timezone and tallies successes and failures.
                        foreach (DataRow dataRow in dtUserInfo.Rows)
                        {
                            i = true;
                            if (_options[0] == true)
                            {
                                DataRow[] cpRow = dtUserAuth.Select("UserID = '" + dataRow[clsConst.TableField.UserInfo.UserID].ToString() + "'");
                                if (cpRow.Length > 0)
                                    i = false;
                            }

                            if (i == false)
                                continue;

                            iUserID = clsCommon.ToInt(dataRow["UserID"].ToString());
                            // The database verification type is converted to the device's value. A
                            // result above 0 is applied to the user at the end of the row, and
                            // otherwise 0 is applied.
                            userVerifType = clsCommon.ToInt(Function.Convert_DBToUserVerifyType(dataRow["FLD_INT_VERIFICATION_TYPE"].ToString()));

                            if (IsTFT_Machine == true) //TFT机器的处理
                            {
                                // On TFT devices a user counts as a success when SetUserGroup with
                                // AccessTimeZone1 returns true.
                                if (axCZKEM1.SetUserGroup(info.MachineNo, dataRow[clsConst.TableField.UserInfo.UserID].ToString(), AccessTimeZone1))
                                {
                                    SuccessCount = SuccessCount + 1;
                                }
                                else
                                {
                                    FailCount = FailCount + 1;
                                }
                            }
                            else
                            {
                                // iFace, F22Pro and F21Pro models reporting DeviceName "4501" use
                                // the same AccessTimeZone1 grouping as TFT devices. The group
                                // setup after the loop applies the same test.
                                if ((info.Model.Contains("iFace") || info.Model.Contains("F22Pro") || info.Model.Contains("F21Pro")) && iDeviceName参数 == "4501")
                                {
                                    if (axCZKEM1.SetUserGroup(info.MachineNo, dataRow[clsConst.TableField.UserInfo.UserID].ToString(), AccessTimeZone1))
                                    {
                                        SuccessCount = SuccessCount + 1;
                                    }
                                    else
                                    {
                                        FailCount = FailCount + 1;
                                    }
                                }
                                else
                                {
                                    // The group number is HolidayFlag + 1, so HolidayFlag 0 gives
                                    // group 1. It matches the SetGroupHolidayValid call after the
                                    // loop. Success depends only on SetUserTZStr.
                                    int Holidayflg = aInfo.HolidayFlag + 1;
                                    CheckValue = axCZKEM1.SetUserGroup(info.MachineNo, dataRow[clsConst.TableField.UserInfo.UserID].ToString(), Holidayflg);
                                    if (axCZKEM1.SetUserTZStr(info.MachineNo, dataRow[clsConst.TableField.UserInfo.UserID].ToString(), tempTimezone))
                                    {
                                        byte IsOnlyRFMachine = 0;
                                        CheckValue = axCZKEM1.SetUserInfoEx(info.MachineNo, dataRow[clsConst.TableField.UserInfo.UserID].ToString(), aInfo.VerifyType, ref IsOnlyRFMachine);
                                        SuccessCount = SuccessCount + 1;
                                    }
                                    else
                                    {
                                        FailCount = FailCount + 1;
                                    }
                                }
                            }

                            // Runs for every included user on every model, after any
                            // aInfo.VerifyType set above. The verify type left on the device is
                            // therefore the per-user value, or 0.
                            byte IsOnlyRFMachine1 = 0;
                            if (userVerifType > 0)
                                axCZKEM1.SetUserInfoEx(info.MachineNo, dataRow[clsConst.TableField.UserInfo.UserID].ToString(), userVerifType, ref IsOnlyRFMachine1);
                            else
                                axCZKEM1.SetUserInfoEx(info.MachineNo, dataRow[clsConst.TableField.UserInfo.UserID].ToString(), 0, ref IsOnlyRFMachine1);
                        }

                        // Reports this device's success and failure tallies; these counts do not
                        // change FailedCount.
                        ShowCurrentUpdateStatus(info.DeviceName, SuccessCount + " " + clsFuncs.PopulateMultilangual("KSync.Update.Completed.UpdatedUsers") + ". " + clsFuncs.PopulateMultilangual("All.Word.Failed") + " " + FailCount, false);

                        if (IsTFT_Machine) // TFT机器的处理
                        {
                            int h = 0;
                            int m = 0;
                            int s = 0;
                            int iMax = 1;
                            // Only the first three colon-separated parts are used: "08:30" gives
                            // h=8, m=30, s=0, and extra parts are ignored. A non-numeric part
                            // throws into the outer catch.
                            string[] ymd = aInfo.TimeZone.Split(':'); //time format should be hh:mm:ss
                            foreach (string ymd_ in ymd)
                            {
                                if (iMax == 1) h = Convert.ToInt32(ymd_);
                                else if (iMax == 2) m = Convert.ToInt32(ymd_);
                                else if (iMax == 3) s = Convert.ToInt32(ymd_);

                                iMax = iMax + 1;
                            }

                            // Configures group AccessTimeZone1 with the parsed time, holiday flag
                            // and verify type, then sets it as its own unlock group.
                            CheckValue = axCZKEM1.SSR_SetGroupTZ(info.MachineNo, AccessTimeZone1, h, m, s, aInfo.HolidayFlag, aInfo.VerifyType);
                            CheckValue = axCZKEM1.SSR_SetUnLockGroup(info.MachineNo, AccessTimeZone1, AccessTimeZone1, 0, 0, 0, 0);
                        }
                        else // none TFT机器的处理命令
                        {
                            if ((info.Model.Contains("iFace") || info.Model.Contains("F22Pro") || info.Model.Contains("F21Pro")) && iDeviceName参数 == "4501")
                            {
                                CheckValue = axCZKEM1.SetGroupTZStr(info.MachineNo, AccessTimeZone1, aInfo.TimeZone);
                                CheckValue = axCZKEM1.SetGroupHolidayValid(info.MachineNo, AccessTimeZone1, aInfo.HolidayFlag);
                                CheckValue = axCZKEM1.SetUnlockCombo(info.MachineNo, AccessTimeZone1, AccessTimeZone1.ToString());

                                string SysOption = string.Empty;
                                CheckValue = axCZKEM1.GetSysOption(info.MachineNo, "SupportMultiFunMenu", out SysOption);
                                // SupportMultiFunMenu "0" stores the verify type as an
                                // InValidUserByTZ<group> option. "1" writes the two-digit verify
                                // type ten times; for example, VerifyType 3 becomes "03" repeated
                                // ten times. Any other value sets nothing.
                                switch (SysOption)
                                {
                                    case "0":
                                        CheckValue = axCZKEM1.SetSysOption(info.MachineNo, "InValidUserByTZ" + AccessTimeZone1.ToString(), aInfo.VerifyType.ToString());
                                        break;
                                    case "1":
                                        string vType1 = aInfo.VerifyType.ToString();
                                        vType1 = vType1.Length == 1 ? "0" + vType1 : vType1;
                                        CheckValue = axCZKEM1.SetGroupTimeZone(info.MachineNo, AccessTimeZone1, "0000", vType1 + vType1 + vType1 + vType1 + vType1 + vType1 + vType1 + vType1 + vType1 + vType1);//Updating timezone with 2 digits with 0 as prefix
                                        break;
                                }
                            }
                            else
                            {
                                // Uses the same HolidayFlag + 1 group number that SetUserGroup
                                // assigned to each user above.
                                CheckValue = axCZKEM1.SetGroupHolidayValid(info.MachineNo, aInfo.HolidayFlag + 1, aInfo.HolidayFlag);
                                CheckValue = axCZKEM1.SetUnlockGroups(info.MachineNo, "15");
                            }
                        }

                        // Refreshing and re-enabling always happen, whether or not the device was
                        // disabled earlier.
                        CheckValue = axCZKEM1.RefreshData(info.MachineNo);
                        CheckValue = axCZKEM1.EnableDevice(info.MachineNo, true);

                        axCZKEM1.Disconnect();
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Disconnect"), false);
                        // CheckValue here comes from EnableDevice, so this error line reflects
                        // only that call.
                        if (CheckValue == false)
                            ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("All.Result.UnknownError"), true);
                    }
                    else
                    {
                        // A failed connection counts as one failure and shows the disconnect
                        // message as an error.
                        FailedCount = FailedCount + 1;
                        ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Disconnect"), true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Re-enables the device only if it connected, so a run that fails partway does not
                // leave a connected device disabled. A failure before connecting skips this step.
                if (IsConnected && axCZKEM1 != null)
                {
                    axCZKEM1.EnableDevice(info.MachineNo, true);
                    axCZKEM1.Disconnect();
                }
                ShowCurrentUpdateStatus(info.DeviceName, clsFuncs.PopulateMultilangual("KSync.Update.Error"), true);
                FailedCount = FailedCount + 1;
                // The full exception text goes to the error log, while the screen shows only the
                // generic error message.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "KSync.UpdateDeviceUser", "", ex.ToString());
            }
        }

        #endregion
    }
}
