/*
 * Pushes access data from the database tables to one device through the zkemkeeper SDK, or hands
 * controller-type devices to ProcessControllerSync. For an SDK device it checks that the device is
 * valid and activated, connects, and reads several system options that choose between TFT and
 * legacy calls and between template tables. It then writes users and fingerprint templates in
 * batches of ten, then face templates, then per-user group and time-zone settings, and finally
 * per-group time zones and unlock settings. The caller's failedCount goes up once for each
 * disabled, unactivated or unreachable device, and once for each device whose run ends in an
 * exception. The device is re-enabled and disconnected at the end of the normal path, and again in
 * the catch block if a connection had been opened.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Ingress.Access
{
    public partial class winTransferAccess
    {
        /// <summary>
        /// Expects _options to hold at least two flags. Index 0 makes the three user loops skip
        /// anyone found by GetAllBiometric, and index 1, when false, runs the general and staff
        /// fingerprint passes first. objAccess lists the access levels in scope, and tbUser rows
        /// whose AccessID is not among them are left out of the user and group writes. failedCount
        /// is a running total shared with the caller, so this method only adds to it.
        /// </summary>
        private void ProcessSyncDevice(AppLib.model.DeviceInfo _device, List<AppLib.model.AccessDetails> objAccess, DataTable tbUser, DataTable tbUserTemplate, DataTable tbUserTemplateEx, DataTable tbUserFace, DataTable tbStaff, DataTable tbStaffTemplate, DataTable tbStaffFace, List<bool> _options, ref int failedCount)
        {
            bool CheckConnection = false;
            bool CheckResult = false;
            bool CheckValidUser = false;
            // Reused as a per-row match flag by all three user loops.
            bool b = false;
            // accessPeriod counts users whose group or time-zone write succeeded, and verifyType
            // counts those where it failed; both feed the summary status after the access loop.
            int accessPeriod = 0;
            int verifyType = 0;
            int iEnrollNo = 0;
            // Overwritten from each row's CardHasPin before any use, so the starting value of 1 is
            // never sent.
            int iCounter = 1;


            string sEnrollNo = string.Empty;
            string sName = string.Empty;
            string sPassword = string.Empty;
            string sCardNumber = string.Empty;

            // Stays empty unless _options[0] is set, in which case it holds what GetAllBiometric
            // returns and drives the skip checks in each user loop.
            DataTable tbAllFingerprint = new DataTable();
            zkemkeeper.CZKEMClass axCZKEM1 = null;
            

            try
            {
                // The validity check comes before any connection, so a disabled device costs no
                // SDK work and counts as one failure.
                if (AppLib.lib.clsFuncs.IsValidDevice(_device.DeviceID) == false)
                {
                    ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Err_Access_DeviceDisabled"), true);
                    failedCount = failedCount + 1;
                    return;
                }

                // Controller devices skip every SDK step below. objAccess[0] is passed separately,
                // so an empty objAccess throws here and ends in the catch. failedCount is not
                // passed on, so only an exception from that call raises the count.
                if (_device.ControllerFlag == "1")
                {
                    ProcessControllerSync(_device, objAccess, objAccess[0], tbUser, tbStaff, tbStaffFace, _options);
                }
                else
                {
                    bool IsBackDoorDevice = false;

                    // A back-door device later gets ReApply_* calls instead of the fingerprint
                    // passes, the back-door time-zone constant for users and groups, and fixed
                    // zone numbers 1, 2, 3 on TFT groups.
                    if (AppLib.lib.clsSQL.Access_CheckDevice_BackDoorAlwaysOpen(_device.DeviceID.ToString()) == true)
                        IsBackDoorDevice = true;

                    axCZKEM1 = new zkemkeeper.CZKEMClass();

                    ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Msg_ConnectingDevice"), false);

                    // Everything that talks to the device sits in this branch. CheckConnection
                    // also tells the catch block whether there is a session to close.
                    CheckConnection = AppLib.lib.clsFuncs.ConnectDevice(axCZKEM1, _device);

                    if (CheckConnection == true)
                    {
                        string nSerialNumber = string.Empty;
                        // The serial number read here is what the activation check compares
                        // against the device record.
                        CheckResult = axCZKEM1.GetSerialNumber(_device.MachineNo, out nSerialNumber);

                        // The device is rejected before the EnableDevice(false) step, so
                        // disconnecting is all the cleanup needed before it is counted as failed.
                        if (AppLib.lib.clsFuncs.IsDeviceActivationValid(_device.DeviceID, nSerialNumber) == false)
                        {
                            ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Err_DeviceNotActivated"), true);
                            axCZKEM1.Disconnect();
                            failedCount = failedCount + 1;
                            return;
                        }

                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.devices.ToString(), "", _device.DeviceID.ToString(), _device.DeviceName, "", "", "", "ClientLog_Device_Connected");

                        
                        ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Msg_DeviceConnected"), false);

                        // When the setting is on, the device stays disabled for the duration of
                        // the writes; it is re-enabled near the end and again in the catch.
                        if (AppLib.IngressLib.SystemSettings.IsEnableDeviceWorkingStatus == true)
                            CheckResult = axCZKEM1.EnableDevice(_device.MachineNo, false);

                        var isTftModel = axCZKEM1.IsTFTMachine(_device.MachineNo); 
                        string sVal1 = string.Empty;
                        string sVal2 = string.Empty;

                        bool blnSynchTemplates = false;
                        bool blnSynchTemplatesEx = false;
                        bool blnSyncFace = false;
                        string ppiFormat = string.Empty;
                        string strSSRFP = string.Empty;
                        string strStaffFace = string.Empty;
                        string strAlgVer = string.Empty;

                        // Six options are read up front, and their string values decide which SDK
                        // calls and template tables the loops use. CheckResult from these reads is
                        // overwritten before it is ever inspected.
                        CheckResult = axCZKEM1.GetSysOption(_device.MachineNo, "~ZKFPVersion", out sVal1);

                        CheckResult = axCZKEM1.GetSysOption(_device.MachineNo, "~ZKFaceVersion", out sVal2);

                        CheckResult = axCZKEM1.GetSysOption(_device.MachineNo, "~PPFunOn", out strStaffFace);

                        CheckResult = axCZKEM1.GetSysOption(_device.MachineNo, "~SSR", out strSSRFP);

                        CheckResult = axCZKEM1.GetSysOption(_device.MachineNo, "~ExtendFmt", out ppiFormat);

                        CheckResult = axCZKEM1.GetSysOption(_device.MachineNo, "~BIOSVersion", out strAlgVer);

                        // ~SSR equal to "0" or empty selects tbUserTemplate with the plain
                        // template calls; any other value selects tbUserTemplateEx with
                        // SetUserTmpExStr.
                        blnSynchTemplates = (strSSRFP == "0" || strSSRFP == "");

                        // Faces are written only when ~PPFunOn reads exactly "1".
                        blnSyncFace = (strStaffFace == "1");

                        // Card numbers are pushed only when one of the two version strings matches
                        // exactly; any other value means no SetStrCardNumber calls.
                        blnSynchTemplatesEx = (sVal1 == "ZAM150_TFT_V3.1.1" || sVal2 == "ZAM180_TFT_V4.1.1");

                        if (_options[0] == true)
                        {
                            // Filled before any user write in this method, so the skip checks
                            // below compare against what was read at that point.
                            tbAllFingerprint = GetAllBiometric(axCZKEM1, _device.MachineNo, ref CheckResult);
                        }

                        // When _options[1] is false, the fingerprint passes for tbStaffTemplate
                        // and tbStaffFace run before the user batch; a back-door device gets the
                        // ReApply_* calls instead.
                        if (_options[1] == false)
                        {
                            ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Msg_SyncGenAccessFP") + "..." + AppLib.lib.clsFuncs.PopulateMultilangual("Msg_ThisProcessMayTakeWhile"), false);

                            if (IsBackDoorDevice == false)
                                UpdateAccess_Fingerprint(tbStaffTemplate, axCZKEM1, _device.MachineNo, ref CheckResult);
                            else
                                ReApply_BackDoor(axCZKEM1, _device.MachineNo, ref CheckResult);

                            ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Msg_ProcessCompleted").Replace("{0}", AppLib.lib.clsFuncs.PopulateMultilangual("Msg_SyncGenAccessFP")), false);

                            ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Msg_SyncStaffAccessLevelFP") + "..." + AppLib.lib.clsFuncs.PopulateMultilangual("Msg_ThisProcessMayTakeWhile"), false);

                            if (IsBackDoorDevice == false)
                                UpdateStaff_Fingerprint(tbStaffFace, axCZKEM1, _device.MachineNo, ref CheckResult);
                            else
                                ReApply_StaffBackDoor(axCZKEM1, _device.MachineNo, ref CheckResult);

                            ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Msg_ProcessCompleted").Replace("{0}", AppLib.lib.clsFuncs.PopulateMultilangual("Msg_SyncStaffAccessLevelFP")), false);
                        }

                        int cntValidRecord = 0;
                        // Users are written inside batch sessions of ten. Every tenth accepted row
                        // commits with BatchUpdate and opens a new session, and the remainder is
                        // committed after the loop. With 23 accepted users, the commits happen
                        // after users 10, 20 and 23.
                        CheckResult = axCZKEM1.BeginBatchUpdate(_device.MachineNo, 1);

                        foreach (DataRow dr in tbUser.Rows)
                        {
                            b = false;
                            // The search has no break, so it checks every access item; here it
                            // only matters whether any AccessID matches.
                            for (int i = 0; i <= (objAccess.Count - 1); i++)
                            {
                                if (objAccess[i].AccessID == AppLib.lib.clsCommon.ToInt(dr["AccessID"]))
                                {
                                    b = true;
                                }
                            }
                            if (b == false)
                                continue;

                            // Users whose EmployeeCode appears as a Badgenumber in
                            // tbAllFingerprint are skipped entirely, so this loop sends nothing
                            // for them.
                            if (_options[0] == true)
                            {
                                DataRow[] _tmpItem = tbAllFingerprint.Select("Badgenumber = '" + dr["EmployeeCode"].ToString() + "'");
                                if (_tmpItem.Length > 0)
                                {
                                    b = false;
                                    continue;
                                }
                            }

                            sEnrollNo = dr["UserCode"].ToString();
                            iEnrollNo = AppLib.lib.clsCommon.ToInt(sEnrollNo);

                            sName = AppLib.Data.Function.ToDeviceUsername(dr["Title"].ToString());
                            sPassword = dr["StaffPassword"].ToString();
                            // Convert.ToInt32 and Convert.ToBoolean throw on DBNull, so a row with
                            // a null CardHasPin or CardIsActive ends the whole device in the
                            // catch.
                            iCounter = System.Convert.ToInt32(dr["CardHasPin"]);
                            CheckValidUser = System.Convert.ToBoolean(dr["CardIsActive"]);
                            sCardNumber = dr["FormattedCardID"].ToString();

                            // TFT devices take the string-based SSR calls; others take the
                            // integer-based SetUserInfo and SetUserTmpStr.
                            if (isTftModel == true)
                            {

                                if (blnSynchTemplatesEx == true)
                                {
                                    // SetStrCardNumber is issued right before the user-info write
                                    // for the same row; an empty FormattedCardID skips it.
                                    if (sCardNumber != "")
                                        CheckResult = axCZKEM1.SetStrCardNumber(sCardNumber);

                                }

                                // Under that exact ~ExtendFmt value every user is written.
                                // Otherwise, a UserCode whose ToInt result is 0 gets no user-info
                                // write, though its templates are still sent.
                                if (ppiFormat == "ZAM170_TFT_V3.3.3")
                                    CheckResult = axCZKEM1.SSR_SetUserInfo(_device.MachineNo, sEnrollNo, sName, sPassword, iCounter, CheckValidUser);
                                else
                                {
                                    if (AppLib.lib.clsCommon.ToInt(sEnrollNo) != 0)
                                        CheckResult = axCZKEM1.SSR_SetUserInfo(_device.MachineNo, sEnrollNo, sName, sPassword, iCounter, CheckValidUser);
                                }

                                if (blnSynchTemplates == true)
                                {
                                    // Only template numbers 0 and 1 are sent, and rows are matched
                                    // by comparing UserCode with the AccessID column of the
                                    // template table.
                                    DataRow[] _item = tbUserTemplate.Select("AccessID = " + sEnrollNo + " AND TemplateNo IN (0, 1)");
                                    foreach (DataRow dr1 in _item)
                                    {
                                        CheckResult = axCZKEM1.SSR_SetUserTmpStr(_device.MachineNo, sEnrollNo, System.Convert.ToInt32(dr1["TemplateNo"]), dr1["FingerData"].ToString());
                                    }
                                }
                                else
                                {
                                    DataRow[] _item = tbUserTemplateEx.Select("AccessID = " + sEnrollNo + " AND TemplateNo IN (0,1)");
                                    foreach (DataRow dr1 in _item)
                                    {
                                        CheckResult = axCZKEM1.SetUserTmpExStr(_device.MachineNo, sEnrollNo, System.Convert.ToInt32(dr1["TemplateNo"]), 1, dr1["FingerData"].ToString());
                                    }
                                }
                            }
                            else
                            {
                                if (blnSynchTemplatesEx == true)
                                {
                                    if (sCardNumber != "")
                                        CheckResult = axCZKEM1.SetStrCardNumber(sCardNumber);
                                }

                                // Legacy SetUserInfo gets at most 19 characters: a 25-character
                                // name keeps its first 19, and shorter names pass unchanged. The
                                // TFT branch does no such cut.
                                sName = (sName.Length > 19 ? sName.Substring(0, 19) : sName);
                                CheckResult = axCZKEM1.SetUserInfo(_device.MachineNo, iEnrollNo, sName, sPassword, iCounter, CheckValidUser);

                                if (blnSynchTemplates == true)
                                {
                                    DataRow[] _item = tbUserTemplate.Select("AccessID = " + sEnrollNo + " AND TemplateNo IN (0, 1)");
                                    foreach (DataRow dr1 in _item)
                                    {
                                        CheckResult = axCZKEM1.SetUserTmpStr(_device.MachineNo, iEnrollNo, System.Convert.ToInt32(dr1["TemplateNo"]), dr1["FingerData"].ToString());
                                    }
                                }
                                else
                                {
                                    DataRow[] _item = tbUserTemplateEx.Select("AccessID = " + sEnrollNo + " AND TemplateNo IN (0, 1)");
                                    foreach (DataRow dr1 in _item)
                                    {
                                        // Sends the ToInt form of UserCode as a string, rather
                                        // than the raw UserCode string used in the TFT branch.
                                        CheckResult = axCZKEM1.SetUserTmpExStr(_device.MachineNo, iEnrollNo.ToString(), System.Convert.ToInt32(dr1["TemplateNo"]), 1, dr1["FingerData"].ToString());
                                    }
                                }
                            }

                            // Counted only for rows that got past the objAccess and _options[0]
                            // filters.
                            cntValidRecord++;
                            if (cntValidRecord == 10)
                            {
                                CheckResult = axCZKEM1.BatchUpdate(_device.MachineNo);
                                cntValidRecord = 0;
                                CheckResult = axCZKEM1.BeginBatchUpdate(_device.MachineNo, 1);
                            }
                        }

                        // Commits the last partial batch. cntValidRecord is 0 afterwards whether
                        // or not this block runs, so the face loop starts its own count from zero.
                        if (cntValidRecord > 0)
                        {
                            CheckResult = axCZKEM1.BatchUpdate(_device.MachineNo);
                            cntValidRecord = 0;
                        } 

                        CheckResult = axCZKEM1.RefreshData(_device.MachineNo);

                        if (blnSyncFace == true)
                        {
                            // Batch sessions are opened only for models starting with ZAM180 or
                            // ZAM170. Other models get their face writes directly, and the batch
                            // commits below are skipped for them too.
                            if (_device.Model.StartsWith("ZAM180") || _device.Model.StartsWith("ZAM170"))
                                CheckResult = axCZKEM1.BeginBatchUpdateFace(_device.MachineNo, 1);

                            foreach (DataRow dr in tbUser.Rows)
                            {
                                // Unlike the user loop, this one does not check objAccess. Every
                                // tbUser row not excluded by _options[0] is considered, and it
                                // counts toward the batch of ten even when it has no face row.
                                b = true;

                                if (_options[0] == true)
                                {
                                    DataRow[] _tmpItem = tbAllFingerprint.Select("Badgenumber = '" + dr["EmployeeCode"].ToString() + "'");
                                    if (_tmpItem.Length > 0)
                                    {
                                        b = false;
                                        continue;
                                    }
                                }

                                if (b == false)
                                    continue;

                                // Only rows with template number 50 are read from tbUserFace,
                                // matched by comparing UserCode with AccessID.
                                DataRow[] _item = tbUserFace.Select("AccessID = " + dr["UserCode"].ToString() + " AND TemplateNo = 50");
                                foreach (DataRow dr1 in _item)
                                {
                                    if (ppiFormat == "ZAM170_TFT_V3.3.3")
                                    {
                                        // FaceData is decoded from base64 and passed by reference
                                        // to its first byte, together with the Length column. An
                                        // empty FaceData decodes to an empty array, so indexing
                                        // [0] throws and the device lands in the catch. Other
                                        // formats get the base64 string itself.
                                        CheckResult = axCZKEM1.SetUserFace(_device.MachineNo, dr["UserCode"].ToString(), System.Convert.ToInt32(dr1["TemplateNo"]), ref Convert.FromBase64String(dr1["FaceData"].ToString())[0], System.Convert.ToInt32(dr1["Length"]));
                                    }
                                    else
                                    {
                                        CheckResult = axCZKEM1.SetUserFaceStr(_device.MachineNo, dr["UserCode"].ToString(), System.Convert.ToInt32(dr1["TemplateNo"]), dr1["FaceData"].ToString(), System.Convert.ToInt32(dr1["Length"]));
                                    }
                                }

                                cntValidRecord++;
                                if (cntValidRecord == 10)
                                {
                                    if (_device.Model.StartsWith("ZAM180") || _device.Model.StartsWith("ZAM170"))
                                        CheckResult = axCZKEM1.BatchUpdateFace(_device.MachineNo);

                                    cntValidRecord = 0;

                                    if (_device.Model.StartsWith("ZAM180") || _device.Model.StartsWith("ZAM170"))
                                        CheckResult = axCZKEM1.BeginBatchUpdateFace(_device.MachineNo, 1);
                                }
                            }

                            if (cntValidRecord > 0)
                            {
                                if (_device.Model.StartsWith("ZAM180") || _device.Model.StartsWith("ZAM170"))
                                    CheckResult = axCZKEM1.BatchUpdateFace(_device.MachineNo);
                            }
                        }

                        ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Msg_ProcessCompleted").Replace("{0}", AppLib.lib.clsFuncs.PopulateMultilangual("Msg_SyncAccessUsers")), false);

                        // objAT carries the last matching access item from the search below into
                        // the writes for the same row; two entries with equal AccessID resolve to
                        // the later one.
                        AppLib.model.AccessDetails objAT = new AppLib.model.AccessDetails();
                        int _verifyType = 0;

                        foreach (DataRow dr in tbUser.Rows)
                        {
                            b = false;
                            for (int i = 0; i <= (objAccess.Count - 1); i++)
                            {
                                if (objAccess[i].AccessID == AppLib.lib.clsCommon.ToInt(dr["AccessID"]))
                                {
                                    objAT = objAccess[i];
                                    b = true;
                                }
                            }
                            if (b == false)
                                continue;

                            if (_options[0] == true)
                            {
                                DataRow[] _tmpItem = tbAllFingerprint.Select("Badgenumber = '" + dr["EmployeeCode"].ToString() + "'");
                                if (_tmpItem.Length > 0)
                                {
                                    b = false;
                                    continue;
                                }
                            }


                            iEnrollNo = AppLib.lib.clsCommon.ToInt(dr["UserCode"].ToString());
                            // The row's CardVerifyType is converted here and applied after the
                            // group writes for the same user.
                            _verifyType = AppLib.lib.clsCommon.ToInt(AppLib.Data.Function.Convert_DBToUserVerifyType(dr["CardVerifyType"].ToString()));

                            // TFT devices, and iFace/F11/F18 models whose ~BIOSVersion reads
                            // ICLOCK400RU, only get the user's group. Each success bumps
                            // accessPeriod and each failure bumps verifyType.
                            if (isTftModel == true)
                            {
                                if (axCZKEM1.SetUserGroup(_device.MachineNo, dr["UserCode"].ToString(), objAT.UserGroup) == true)
                                    accessPeriod++;
                                else
                                    verifyType++;
                            }
                            else
                            {
                                if ((_device.Model.Contains("iFace") || _device.Model.Contains("F11") || _device.Model.Contains("F18")) && strAlgVer == "ICLOCK400RU")
                                {
                                    if (axCZKEM1.SetUserGroup(_device.MachineNo, dr["UserCode"].ToString(), objAT.UserGroup) == true)
                                        accessPeriod++;
                                    else
                                        verifyType++;
                                }
                                else
                                {
                                    // Other models put the user in group HolidayFlag + 1, so
                                    // HolidayFlag 0 gives group 1, and then set a per-user
                                    // time-zone string.
                                    int _lTZ = objAT.HolidayFlag + 1;
                                    CheckResult = axCZKEM1.SetUserGroup(_device.MachineNo, dr["UserCode"].ToString(), _lTZ);

                                    // The stored TimeZone loses its last two characters before
                                    // being sent, so a 6-character value keeps its first 4. A
                                    // value shorter than two characters makes Remove throw and
                                    // ends the device in the catch. Back-door devices use the
                                    // back-door constant instead.
                                    string _lTimeZone = objAT.TimeZone.Remove((objAT.TimeZone.Length) - 2);
                                    _lTimeZone = (IsBackDoorDevice == false ? _lTimeZone : AppLib.lib.clsConst.Access_TimeZone_BackDoor);

                                    if (axCZKEM1.SetUserTZStr(_device.MachineNo, dr["UserCode"].ToString(), _lTimeZone) == true)
                                    {
                                        byte bytCheckExist = 0;
                                        // The user gets the access item's VerifyType and counts as
                                        // a success only after the time-zone string is accepted.
                                        CheckResult = axCZKEM1.SetUserInfoEx(_device.MachineNo, dr["UserCode"].ToString(), objAT.VerifyType, ref bytCheckExist);
                                        accessPeriod++;
                                    }
                                    else
                                        verifyType++;
                                }
                            }


                            // This write runs for every accepted user on every model and comes
                            // after the group step. The row's own CardVerifyType, or 0 when it
                            // converts to 0 or less, is therefore the last verify type sent for
                            // that user.
                            byte bytExist = 0;
                            if (_verifyType > 0)
                                axCZKEM1.SetUserInfoEx(_device.MachineNo, dr["UserCode"].ToString(), _verifyType, ref bytExist);
                            else
                                axCZKEM1.SetUserInfoEx(_device.MachineNo, dr["UserCode"].ToString(), 0, ref bytExist);
                        }

                        // The summary puts accessPeriod and verifyType into the status line; when
                        // every group write succeeded, verifyType is 0.
                        ShowCurrentUpdateStatus("", _device.DeviceName, accessPeriod.ToString() + " " + AppLib.lib.clsFuncs.PopulateMultilangual("Lab_accessFailed") + " " + AppLib.lib.clsFuncs.PopulateMultilangual("Lab_VerifyTypeFailed") + " " + AppLib.lib.clsFuncs.PopulateMultilangual("Msg_SyncAccessTimezone") + ", " + verifyType.ToString() + " " + AppLib.lib.clsFuncs.PopulateMultilangual("Lab_accessFailed") + " " + AppLib.lib.clsFuncs.PopulateMultilangual("Lab_VerifyTypeFailed") + ". " + AppLib.lib.clsFuncs.PopulateMultilangual("Msg_ProcessCompleted"), false);

                        // Group settings are written once per item in objAccess, however many
                        // users matched it.
                        foreach (AppLib.model.AccessDetails _item in objAccess)
                        {
                            if (isTftModel == true)
                            {
                                int hour1 = 0;
                                int hour2 = 0;
                                int hour3 = 0;
                                int tmpCount = 1;

                                string[] tmpData;

                                // TimeZone is split on ':' and its first three parts are parsed
                                // into hour1 to hour3. Missing parts stay 0 and extra parts are
                                // ignored, so "1:2:3:4" yields 1, 2, 3. A non-numeric part throws
                                // FormatException and ends in the catch.
                                tmpData = _item.TimeZone.Split(':');
                                foreach (string word in tmpData)
                                {
                                    if (tmpCount == 1)
                                        hour1 = System.Convert.ToInt32(word);
                                    else if (tmpCount == 2)
                                        hour2 = System.Convert.ToInt32(word);
                                    else if (tmpCount == 3)
                                        hour3 = System.Convert.ToInt32(word);

                                    tmpCount++;
                                }

                                if (IsBackDoorDevice == false)
                                    CheckResult = axCZKEM1.SSR_SetGroupTZ(_device.MachineNo, _item.UserGroup, hour1, hour2, hour3, _item.HolidayFlag, _item.VerifyType);
                                else
                                    CheckResult = axCZKEM1.SSR_SetGroupTZ(_device.MachineNo, _item.UserGroup, 1, 2, 3, _item.HolidayFlag, _item.VerifyType);

                                // Each group is given an unlock combination made of itself alone.
                                CheckResult = axCZKEM1.SSR_SetUnLockGroup(_device.MachineNo, _item.UserGroup, _item.UserGroup, 0, 0, 0, 0);

                            }
                            else
                            {
                                if ((_device.Model.Contains("iFace") || _device.Model.Contains("F11") || _device.Model.Contains("F18")) && strAlgVer == "ICLOCK400RU")
                                {
                                    if (IsBackDoorDevice == false)
                                        CheckResult = axCZKEM1.SetGroupTZStr(_device.MachineNo, _item.UserGroup, _item.TimeZone);
                                    else
                                        CheckResult = axCZKEM1.SetGroupTZStr(_device.MachineNo, _item.UserGroup, AppLib.lib.clsConst.Access_TimeZone_BackDoor);

                                    CheckResult = axCZKEM1.SetGroupHolidayValid(_device.MachineNo, _item.UserGroup, _item.HolidayFlag);
                                    CheckResult = axCZKEM1.SetUnlockCombo(_device.MachineNo, _item.UserGroup, _item.UserGroup.ToString());

                                    string szStrVal = string.Empty;
                                    // CommBoardKey is read again for each access item and picks
                                    // extra per-group settings. A value matching no case, or the
                                    // "codingmachines" case, adds nothing.
                                    CheckResult = axCZKEM1.GetSysOption(_device.MachineNo, "CommBoardKey", out szStrVal);

                                    switch (szStrVal)
                                    {
                                        case "VISCON-12500":
                                            CheckResult = axCZKEM1.SetSysOption(_device.MachineNo, "SpecialJudgeGroup" + _item.UserGroup.ToString(), _item.VerifyType.ToString());
                                            break;
                                        case "iFace302-XN":
                                            string vrfType = _item.VerifyType.ToString();
                                            // The verify type is padded to two digits and repeated
                                            // ten times, so VerifyType 3 becomes "03" and the
                                            // argument is "03030303030303030303".
                                            vrfType = vrfType.Length == 1 ? "0" + vrfType : vrfType;
                                            CheckResult = axCZKEM1.SetGroupTimeZone(_device.MachineNo, _item.UserGroup, "TV", (vrfType + vrfType + vrfType + vrfType + vrfType + vrfType + vrfType + vrfType + vrfType + vrfType));
                                            break;
                                        case "codingmachines":
                                            break;
                                    }
                                }
                                else
                                {
                                    // Remaining models only get the holiday flag and the fixed
                                    // unlock-groups string, with no group time zone written.
                                    CheckResult = axCZKEM1.SetGroupHolidayValid(_device.MachineNo, _item.UserGroup, _item.HolidayFlag);
                                    CheckResult = axCZKEM1.SetUnlockGroups(_device.MachineNo, "0000000000000000000000000000");
                                }
                            }
                        }

                        // Refresh and re-enable both use the open connection, so they come before
                        // Disconnect.
                        CheckResult = axCZKEM1.RefreshData(_device.MachineNo);

                        CheckResult = axCZKEM1.EnableDevice(_device.MachineNo, true);

                        axCZKEM1.Disconnect();

                        ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Msg_AccessSyncing"), false);

                        // By now CheckResult holds only the EnableDevice result, since each
                        // earlier call overwrote it. This message does not change failedCount.
                        if (CheckResult == false)
                        {
                            ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Err_AssignaccessParamNotCompleted"), true);
                        }
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Err_ConnectionFailed"), true);
                        failedCount = failedCount + 1;
                    }
                }
            }
            catch
            {
                // Only a session that was actually opened is re-enabled and closed. Errors there
                // are swallowed so that the failure status and count still happen.
                if (CheckConnection == true && axCZKEM1 != null)
                {
                    try
                    {
                        axCZKEM1.EnableDevice(_device.MachineNo, true);
                        axCZKEM1.Disconnect();
                    }
                    catch
                    {
                    }
                }
                ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Err_ProcessFailed"), true);
                failedCount = failedCount + 1;
            }
        }
    }
}
