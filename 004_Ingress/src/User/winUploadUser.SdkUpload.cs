/*
 * Pushes user records, card numbers, fingerprint templates, face templates and photos from the
 * local list to a device through the zkemkeeper SDK object passed in by the caller. UploadAllUsers
 * walks the user list, writes each user's info, stages card numbers and calls UploadFPTemplate for
 * fingerprints. It updates success and failure counters passed by ref and sends one status line
 * per outcome to exportToDevice.ShowCurrentUpdateStatus. User writes are grouped into device
 * batches of 50 unless the device talks through the multicast server mode. UploadFaceTemplate and
 * UploadUserPhoto are separate passes over the same list and keep their own counters.
 */
using AppLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using zkemkeeper;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.model;
using DevExpress.Xpf.Core;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DXWindow
    {
        #region User
        /// <summary>
        /// Returns true when the whole loop finishes, even if some users failed; per-user outcomes
        /// live only in the ref counters and the status lines. ret and retFP are also ref, so after
        /// the call they hold the card and fingerprint results of the last user that set them. A
        /// row in dtDevice matching the user ID picks a different path from a user with no row.
        /// </summary>
        private bool UploadAllUsers(List<ObjUserInfo> _user, DeviceInfo Device, DeviceSysInfo DeviceSys, zkemkeeper.CZKEMClass axCZKEM1, bool AllPassword, bool AllUserCard, bool isFingerprintOnly, ref bool ret, ref bool retFP, DataTable dtDevice, ref int iSuccessUser, ref int iFailUser, ref int iSuccessCard, ref int iFailCard, ref int iSuccessFP, ref int iFailFP)
        {
            #region Initialize
            bool Success = false;
            bool SetCardTrue = false;
            // Declared outside the loop, so on the non-colour no-row path without card upload
            // CardNum keeps whatever value an earlier user left in it.
            string CardNum = string.Empty;
            string username = string.Empty;
            string strPwd = string.Empty;
            bool isEnabled = false;

            string strSuccess = string.Empty;
            string strFailed = string.Empty;

            int iPrivilege = 0;
            // Counts users written since the last batch flush; it is reset only when a flush
            // happens.
            int count = 0;
            #endregion

            try
            {
                // A batch is opened only outside multicast-server mode; the flushes at 314 and 334
                // use the same condition, so begin and flush stay paired.
                if (Device.CommunicationMode != (int)clsConstantValue.CommMode.TCPIP_THROUGH_M_CAST_SERVER) axCZKEM1.BeginBatchUpdate(Device.MachineNo, 1);

                foreach (ObjUserInfo objUser in _user)
                {
                    // The normalised name is written back onto the list item before any branch
                    // reads sUsername.
                    objUser.sUsername = AppLib.Data.Function.ToDeviceUsername(objUser.sUsername);
                    strSuccess = "";
                    strFailed = "";

                    ObjUserInfo objUserZK = objUser;
                    // Single quotes are doubled so the DataTable filter stays valid, e.g. ID
                    // O'Neil becomes UserId='O''Neil'; a null ID is looked up as an empty string.
                    DataRow[] row = dtDevice.Select("UserId='" + (objUserZK.sUserID ?? "").Replace("'", "''") + "'");

                    // Colour-screen devices take the string user ID through the SSR_ calls; the
                    // other branch converts the ID to an int and uses SetUserInfo.
                    if (DeviceSys.isColorScreen)
                    {
                        if (row.Length > 0)
                        {
                            if (AllPassword)
                            {
                                // With card upload on, the list's card number is used; otherwise
                                // the card from the dtDevice row is staged again so the user keeps
                                // it.
                                CardNum = AllUserCard ? objUserZK.sCardNo : row[0][Constant.COL_CARDNO].ToString();
                                // The card is staged before the user-info call that follows, so
                                // this order must not be swapped.
                                ret = SetCardTrue = axCZKEM1.SetStrCardNumber(CardNum); //Use SetStrCardNumber instead of SetCardNumber in Firmware Ver 6.60 ; in v7.4 this line is compulsory
                                // FMM devices accept any ID string; other colour devices need an
                                // ID that clsCommon.ToInt turns into a non-zero number.
                                if (DeviceSys.isFMMDevice)
                                {
                                    Success = axCZKEM1.SSR_SetUserInfo(Device.MachineNo, objUserZK.sUserID, objUserZK.sUsername, objUserZK.sPassword, objUserZK.iPrivilege, objUserZK.isEnabled);
                                }
                                else
                                {
                                    // When the ID converts to 0, ret is also forced false, so with
                                    // card upload on the card is counted as failed as well as the
                                    // user.
                                    if (clsCommon.ToInt(objUserZK.sUserID) == 0) { ret = SetCardTrue = false; Success = false; }
                                    else Success = axCZKEM1.SSR_SetUserInfo(Device.MachineNo, objUserZK.sUserID, objUserZK.sUsername, objUserZK.sPassword, objUserZK.iPrivilege, objUserZK.isEnabled);
                                }

                                // Fingerprints are sent only after the user record was written, so
                                // templates always belong to a user the device accepted.
                                if (Success)
                                {
                                    iSuccessUser += 1;
                                    if (isFingerprintOnly)
                                    {
                                        retFP = UploadFPTemplate(objUserZK, Device, DeviceSys, axCZKEM1, ref iSuccessFP, ref iFailFP, ref strSuccess, ref strFailed);
                                    }
                                    strSuccess += clsFuncs.PopulateMultilangual("Upload Password Successful") + "\r\n";
                                }
                                else
                                {
                                    iFailUser += 1;
                                    strFailed += clsFuncs.PopulateMultilangual("Upload Password to Device Failed") + "\r\n";
                                }

                                // ret here is either the SetStrCardNumber result or the false
                                // forced at 68.
                                if (AllUserCard)
                                {
                                    if (ret)
                                    {
                                        iSuccessCard += 1;
                                        strSuccess += clsFuncs.PopulateMultilangual("Upload Card Number Successful") + "\r\n";
                                    }
                                    else
                                    {
                                        iFailCard += 1;
                                        strFailed += clsFuncs.PopulateMultilangual("Upload Card Number to Device Failed") + "\r\n";
                                    }
                                }
                            }
                            else
                            {
                                // Without password upload but with card upload, the name,
                                // password, privilege and enabled flag come from the dtDevice row
                                // and only the card number comes from the list.
                                if (AllUserCard)
                                {
                                    username = row[0][Constant.COL_USERNAME].ToString();
                                    strPwd = row[0][Constant.COL_PASSWORD].ToString();
                                    iPrivilege = clsCommon.ToInt(row[0][Constant.COL_PRIVILEGE].ToString());
                                    isEnabled = clsCommon.ToBoolean(row[0][Constant.COL_ENABLE].ToString());
                                    CardNum = objUserZK.sCardNo;
                                    ret = SetCardTrue = axCZKEM1.SetStrCardNumber(CardNum);
                                    // The result of this call is not checked; the card counters
                                    // depend only on the SetStrCardNumber result.
                                    axCZKEM1.SSR_SetUserInfo(Device.MachineNo, objUserZK.sUserID, username, strPwd, iPrivilege, isEnabled);
                                    if (ret)
                                    {
                                        iSuccessCard += 1;
                                        strSuccess += clsFuncs.PopulateMultilangual("Upload Card Number Successful") + "\r\n";
                                    }
                                    else
                                    {
                                        iFailCard += 1;
                                        strFailed += clsFuncs.PopulateMultilangual("Upload Card Number to Device Failed") + "\r\n";
                                    }
                                }
                                // Here fingerprints are sent whether or not a card was written,
                                // and even when card upload is off.
                                if (isFingerprintOnly)
                                {
                                    retFP = UploadFPTemplate(objUserZK, Device, DeviceSys, axCZKEM1, ref iSuccessFP, ref iFailFP, ref strSuccess, ref strFailed);
                                }
                            }
                        }
                        else
                        {
                            // For a new user without card upload, CardNum is blanked and the blank
                            // number is staged, so no earlier card carries over; only the card
                            // upload result is counted.
                            CardNum = AllUserCard ? objUserZK.sCardNo : "";
                            // Without card upload the blank staging result is discarded; ret is
                            // not read for this user because the card counters below need
                            // AllUserCard.
                            if (AllUserCard)
                                ret = SetCardTrue = axCZKEM1.SetStrCardNumber(CardNum);
                            else
                                axCZKEM1.SetStrCardNumber(CardNum);

                            // Same ID rule as at 62: FMM devices skip the numeric check.
                            if (DeviceSys.isFMMDevice)
                            {
                                Success = axCZKEM1.SSR_SetUserInfo(Device.MachineNo, objUserZK.sUserID, objUserZK.sUsername, objUserZK.sPassword, objUserZK.iPrivilege, objUserZK.isEnabled);
                            }
                            else
                            {
                                if (clsCommon.ToInt(objUserZK.sUserID) == 0) { ret = SetCardTrue = false; Success = false; }
                                else Success = axCZKEM1.SSR_SetUserInfo(Device.MachineNo, objUserZK.sUserID, objUserZK.sUsername, objUserZK.sPassword, objUserZK.iPrivilege, objUserZK.isEnabled);
                            }
                            // The user counter and fingerprint upload follow Success only; the
                            // card outcome is counted separately below.
                            if (Success)
                            {
                                if (isFingerprintOnly)
                                {
                                    retFP = UploadFPTemplate(objUserZK, Device, DeviceSys, axCZKEM1, ref iSuccessFP, ref iFailFP, ref strSuccess, ref strFailed);
                                }
                                iSuccessUser += 1;
                                strSuccess += clsFuncs.PopulateMultilangual("Upload Password Successful") + "\r\n";
                            }
                            else
                            {
                                iFailUser += 1;
                                strFailed += clsFuncs.PopulateMultilangual("Upload Password to Device Failed") + "\r\n";
                            }

                            if (AllUserCard)
                            {
                                if (ret)
                                {
                                    iSuccessCard += 1;
                                    strSuccess += clsFuncs.PopulateMultilangual("Upload Card Number Successful") + "\r\n";
                                }
                                else
                                {
                                    iFailCard += 1;
                                    strFailed += clsFuncs.PopulateMultilangual("Upload Card Number to Device Failed") + "\r\n";
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-colour devices use integer IDs, so an ID that converts to 0 skips
                        // every upload and goes to the failure branch at 295.
                        if (AppLib.lib.clsCommon.ToInt(objUser.sUserID) != 0)
                        {
                            if (row.Length > 0)
                            {
                                if (AllPassword)
                                {
                                    // Same card choice as on colour screens: the list's card with
                                    // card upload on, else the card already in the dtDevice row.
                                    CardNum = AllUserCard ? objUserZK.sCardNo : row[0][Constant.COL_CARDNO].ToString();
                                    ret = SetCardTrue = axCZKEM1.SetStrCardNumber(CardNum);

                                    // The name is cut to its first 19 characters, e.g. a
                                    // 25-character name keeps characters 1 to 19; the cut is
                                    // stored back on the list item.
                                    objUserZK.sUsername = objUserZK.sUsername.Length > 19 ? objUserZK.sUsername.Substring(0, 19) : objUserZK.sUsername;
                                    Success = axCZKEM1.SetUserInfo(Device.MachineNo, clsCommon.ToInt(objUserZK.sUserID), objUserZK.sUsername, objUserZK.sPassword, objUserZK.iPrivilege, objUserZK.isEnabled);
                                    if (Success)
                                    {
                                        iSuccessUser += 1;
                                        if (isFingerprintOnly)
                                        {
                                            retFP = UploadFPTemplate(objUserZK, Device, DeviceSys, axCZKEM1, ref iSuccessFP, ref iFailFP, ref strSuccess, ref strFailed);
                                        }
                                        strSuccess += clsFuncs.PopulateMultilangual("Upload Password Successful") + "\r\n";
                                    }
                                    else
                                    {
                                        iFailUser += 1;
                                        strFailed += clsFuncs.PopulateMultilangual("Upload Password to Device Failed") + "\r\n";
                                    }

                                    if (AllUserCard)
                                    {
                                        if (ret)
                                        {
                                            iSuccessCard += 1;
                                            strSuccess += clsFuncs.PopulateMultilangual("Upload Card Number Successful") + "\r\n";
                                        }
                                        else
                                        {
                                            iFailCard += 1;
                                            strFailed += clsFuncs.PopulateMultilangual("Upload Card Number to Device Failed") + "\r\n";
                                        }
                                    }
                                }
                                else
                                {
                                    // As on colour screens, only the card changes here; the other
                                    // fields are taken from the dtDevice row.
                                    if (AllUserCard)
                                    {
                                        // Inside this branch AllUserCard is true, so CardNum
                                        // always becomes the list's card number.
                                        CardNum = AllUserCard ? objUserZK.sCardNo : CardNum;
                                        username = row[0][Constant.COL_USERNAME].ToString();
                                        strPwd = row[0][Constant.COL_PASSWORD].ToString();
                                        iPrivilege = clsCommon.ToInt(row[0][Constant.COL_PRIVILEGE].ToString());
                                        isEnabled = clsCommon.ToBoolean(row[0][Constant.COL_ENABLE].ToString());
                                        ret = SetCardTrue = axCZKEM1.SetStrCardNumber(CardNum);
                                        // The result is not checked; the card counters follow ret
                                        // from 230.
                                        axCZKEM1.SetUserInfo(Device.MachineNo, clsCommon.ToInt(objUserZK.sUserID), username, strPwd, iPrivilege, isEnabled);
                                        if (ret)
                                        {
                                            iSuccessCard += 1;
                                            strSuccess += clsFuncs.PopulateMultilangual("Upload Card Number Successful") + "\r\n";
                                        }
                                        else
                                        {
                                            iFailCard += 1;
                                            strFailed += clsFuncs.PopulateMultilangual("Upload Card Number to Device Failed") + "\r\n";
                                        }
                                    }

                                    // Fingerprints go up regardless of the card outcome, as at
                                    // 123.
                                    if (isFingerprintOnly)
                                    {
                                        retFP = UploadFPTemplate(objUserZK, Device, DeviceSys, axCZKEM1, ref iSuccessFP, ref iFailFP, ref strSuccess, ref strFailed);
                                    }
                                }
                            }
                            else
                            {
                                // When cards are not uploaded, CardNum keeps its value from the
                                // previous user, but a blank number is staged on the device.
                                CardNum = AllUserCard ? objUserZK.sCardNo : CardNum;
                                // Only with card upload is the staging result kept in ret;
                                // otherwise an empty card number is staged.
                                if (AllUserCard)
                                    ret = SetCardTrue = axCZKEM1.SetStrCardNumber(CardNum);
                                else
                                    axCZKEM1.SetStrCardNumber("");

                                // Same 19-character cut as at 190.
                                objUserZK.sUsername = objUserZK.sUsername.Length > 19 ? objUserZK.sUsername.Substring(0, 19) : objUserZK.sUsername;
                                Success = axCZKEM1.SetUserInfo(Device.MachineNo, clsCommon.ToInt(objUserZK.sUserID), objUserZK.sUsername, objUserZK.sPassword, objUserZK.iPrivilege, objUserZK.isEnabled);

                                // Fingerprints are uploaded only after the user record was
                                // accepted.
                                if (Success)
                                {
                                    if (isFingerprintOnly)
                                    {
                                        retFP = UploadFPTemplate(objUserZK, Device, DeviceSys, axCZKEM1, ref iSuccessFP, ref iFailFP, ref strSuccess, ref strFailed);
                                    }
                                    iSuccessUser += 1;
                                    strSuccess += clsFuncs.PopulateMultilangual("Upload Password Successful") + "\r\n";
                                }
                                else
                                {
                                    iFailUser += 1;
                                    strFailed += clsFuncs.PopulateMultilangual("Upload Password to Device Failed") + "\r\n";
                                }

                                if (AllUserCard)
                                {
                                    if (ret)
                                    {
                                        iSuccessCard += 1;
                                        strSuccess += clsFuncs.PopulateMultilangual("Upload Card Number Successful") + "\r\n";
                                    }
                                    else
                                    {
                                        iFailCard += 1;
                                        strFailed += clsFuncs.PopulateMultilangual("Upload Card Number to Device Failed") + "\r\n";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A zero ID counts one failure for each upload type that was
                            // requested; the user counter moves only when password upload was
                            // requested.
                            if (AllPassword)
                            {
                                iFailUser += 1;
                                strFailed += clsFuncs.PopulateMultilangual("Invalid User ID") + "\r\n";
                            }
                            if (isFingerprintOnly)
                            {
                                iFailFP += 1;
                                strFailed += clsFuncs.PopulateMultilangual("Upload Fingerprint Template to Device Failed") + "\r\n";
                            }
                            if (AllUserCard)
                            {
                                iFailCard += 1;
                                strFailed += clsFuncs.PopulateMultilangual("Upload Card Number to Device Failed") + "\r\n";
                            }
                        }
                    }

                    // With 120 users and batching on, flushes happen after users 50 and 100, and
                    // the last 20 are flushed after the loop at 334.
                    count++;
                    if (count == 50 && Device.CommunicationMode != (int)clsConstantValue.CommMode.TCPIP_THROUGH_M_CAST_SERVER)
                    {
                        count = 0;
                        axCZKEM1.BatchUpdate(Device.MachineNo); // upload ALL at one time
                        axCZKEM1.BeginBatchUpdate(Device.MachineNo, 1); // create memory space for batch data
                    }

                    // Each message was added with a trailing "\r\n"; removing the last two
                    // characters drops only the final line break before display.
                    if (strSuccess != string.Empty)
                    {
                        strSuccess = strSuccess.Remove(strSuccess.Length - 2, 2);
                        // Only {userid} and {status} are substituted in the template; the false
                        // argument marks this as the success line, the failed line below passes
                        // true.
                        exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("{action}: {userid} - {status}").Replace("{userid}", objUser.sUserID).Replace("{status}", strSuccess), false, sbText);
                    }

                    if (strFailed != string.Empty)
                    {
                        strFailed = strFailed.Remove(strFailed.Length - 2, 2);
                        exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("{action}: {userid} - {status}").Replace("{userid}", objUser.sUserID).Replace("{status}", strFailed), true, sbText);
                    }

                }
                // Flushes the partial last batch; count is 0 here only when the list size is an
                // exact multiple of 50 or the list was empty.
                if (count > 0 && Device.CommunicationMode != (int)clsConstantValue.CommMode.TCPIP_THROUGH_M_CAST_SERVER)
                    axCZKEM1.BatchUpdate(Device.MachineNo); // Upload batch user data

                // Reached even when every user failed; only an exception gives false.
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged and false returned; counters already updated through ref
                // keep their values.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Name, "Error Upload User", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends one user's templates and adds one summary line to the caller's message strings.
        /// The per-finger counters are updated through ref, and the method returns true whenever no
        /// exception occurs, even when some templates failed. It returns false for card-only
        /// devices and on exceptions.
        /// </summary>
        private bool UploadFPTemplate(ObjUserInfo _user, DeviceInfo Device, DeviceSysInfo DeviceSys, zkemkeeper.CZKEMClass axCZKEM1, ref int iSuccessFP, ref int iFailFP, ref string strSuccess, ref string strFailed)
        {
            try
            {
                bool Success = false;
                bool retFP = true;
                string _userid = string.Empty;

                _userid = _user.sUserID;

                // Card-only devices stop here with a failure status line, and no fingerprint
                // counter changes.
                if (DeviceSys.isCardOnly)
                {
                    exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("Device {device} does Not support FP function"), true, sbText);
                    return false;
                }
                // Version 10 templates are read from objFP10 and sent with SetUserTmpExStr; both
                // arms of the conditional make the same call.
                if (DeviceSys.isFPVer10)
                {
                    for (int i = 0; i < _user.objFP10.Count; i++)
                    {
                        Success = DeviceSys.isColorScreen ?
                        axCZKEM1.SetUserTmpExStr(Device.MachineNo, _userid, _user.objFP10[i].idwFingerIndex, 1, _user.objFP10[i].sTmpData) :
                        axCZKEM1.SetUserTmpExStr(Device.MachineNo, _userid, _user.objFP10[i].idwFingerIndex, 1, _user.objFP10[i].sTmpData);

                        // One failed finger makes retFP false for the summary line, but the loop
                        // still tries the remaining fingers.
                        if (Success) { iSuccessFP += 1; } else { iFailFP += 1; retFP = false; }
                    }
                }
                else
                {
                    // Version 9 templates come from objFP9; colour screens take the string ID,
                    // others the ID converted with clsCommon.ToInt.
                    for (int i = 0; i < _user.objFP9.Count; i++)
                    {
                        Success = DeviceSys.isColorScreen ? 
                            axCZKEM1.SSR_SetUserTmpStr(Device.MachineNo, _userid, _user.objFP9[i].idwFingerIndex, _user.objFP9[i].sTmpData):                            
                            axCZKEM1.SetUserTmpStr(Device.MachineNo, clsCommon.ToInt(_userid), _user.objFP9[i].idwFingerIndex, _user.objFP9[i].sTmpData);
                            
                        if (Success) { iSuccessFP += 1; } else { iFailFP += 1; retFP = false; }
                    }
                }

                // A version 10 user with no templates adds no message; a version 9 user with none
                // still gets the success line, because retFP stays true.
                if (DeviceSys.isFPVer10 && _user.objFP10.Count == 0) return true;

                // One summary line per user, not per finger; the per-finger outcome is only in the
                // counters.
                if (retFP) strSuccess += clsFuncs.PopulateMultilangual("Upload Fingerprint Template to Device Successful") + "\r\n";
                else strFailed += clsFuncs.PopulateMultilangual("Upload Fingerprint Template to Device Failed") + "\r\n";

                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Name, "Error Upload Fingerprint", ex.ToString());
                return false;
            }
        }
        #endregion

        #region Face
        /// <summary>
        /// Uploads face templates for every user and reports each result straight to the status
        /// window, counting successes and failures through ref. Device options decide whether a
        /// second template per user is sent and whether the uploads are wrapped in face batches.
        /// Returns false when the device lacks face support or an exception is raised, otherwise
        /// true.
        /// </summary>
        private bool UploadFaceTemplate(List<ObjUserInfo> _user, DeviceInfo Device, DeviceSysInfo DeviceSys, zkemkeeper.CZKEMClass axCZKEM1, ref int iSuccessFace, ref int iFailFace)
        {
            // fhFACE is passed unchanged as the face index argument of every template upload.
            int fhFACE = 50;
            int count = 0;
            string result = "0";
            string isImei = "0";
            string isFaceFunOn = "0";
            string mfaceIsAlgo = "0";
            try
            {

                // ~IMEFunOn is read into both result and isImei; together with ~FaceFunOn they
                // gate the second template at 433.
                axCZKEM1.GetSysOption(Device.MachineNo, "~IMEFunOn", out result);
                axCZKEM1.GetSysOption(Device.MachineNo, "~IMEFunOn", out isImei);
                axCZKEM1.GetSysOption(Device.MachineNo, "~FaceFunOn", out isFaceFunOn);
                axCZKEM1.GetSysOption(Device.MachineNo, "MFaceIsAlg", out mfaceIsAlgo);

                // The options are read before this check, so an unsupported device still gets the
                // four GetSysOption calls.
                if (!DeviceSys.isSupportFace)
                {
                    exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("Face Not Supported"), true, sbText);
                    return false;
                }

                // Face batching is used only when MFaceIsAlg reads "1"; the flushes at 458 and 468
                // use the same test.
                if(mfaceIsAlgo == "1")
                {
                    axCZKEM1.BeginBatchUpdateFace(Device.MachineNo, 1);
                }

                foreach (ObjUserInfo objUserID in _user)
                {
                    string _userid = objUserID.sUserID;
                    for (int i = 0; i < objUserID.objFace.Count; i++)
                    {
                        ObjFace objFace = (ObjFace)objUserID.objFace[i];
                        // The first template is always sent, the second only when one of the three
                        // options is "1", and any later template is skipped.
                        if (i == 0 || (i == 1 && (result == "1" || isImei == "1" || isFaceFunOn == "1")))
                        {
                            if (DeviceSys.isFMMDevice)
                            {
                                // FMM devices take raw bytes, so the Base64 text is decoded and
                                // the array is passed by its first element and length; an empty
                                // array would throw at Template[0] and end the whole upload in the
                                // catch.
                                byte[] Template = Convert.FromBase64String(objFace.sTmpData);
                                if (axCZKEM1.SetUserFace(Device.MachineNo, _userid, fhFACE, ref Template[0], Template.Length))
                                {
                                    iSuccessFace += 1; exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("Upload Face Template for User {userid} Successful").Replace("{userid}", _userid), false, sbText);
                                }
                                else { iFailFace += 1; exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("Upload Face Template for User {userid} Failed").Replace("{userid}", _userid), true, sbText); }
                            }
                            else
                            {
                                // Non-FMM devices take the template text together with its stored
                                // length.
                                if (axCZKEM1.SetUserFaceStr(Device.MachineNo, _userid, fhFACE, objFace.sTmpData, objFace.iTmpLength))
                                {
                                    iSuccessFace += 1; exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("Upload Face Template for User {userid} Successful").Replace("{userid}", _userid), false, sbText);
                                }
                                else { iFailFace += 1; exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("Upload Face Template for User {userid} Failed").Replace("{userid}", _userid), true, sbText); }
                            }
                        }
                        // Counts every face entry, including the skipped ones, so a batch may hold
                        // fewer than 50 uploads when it is flushed.
                        count++;
                        if (count == 50)
                        {
                            count = 0;

                            if (mfaceIsAlgo == "1")
                            {
                                axCZKEM1.BatchUpdateFace(Device.MachineNo); // upload ALL at one time
                                axCZKEM1.BeginBatchUpdateFace(Device.MachineNo, 1);
                            }
                        }
                    }
                }
                // Flushes the last partial batch; when batching is off the counter is kept but
                // nothing is sent.
                if (count > 0)
                {
                    if (mfaceIsAlgo == "1")
                    {
                        axCZKEM1.BatchUpdateFace(Device.MachineNo); // Upload batch user data
                    }
                }
                // Failed templates show only in the counters and status lines; the method still
                // returns true.
                return true;
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Name, "Error Upload User Face", ex.ToString());
                return false;
            }
        }
        #endregion

        #region Photo
        /// <summary>
        /// Uploads stored photo files for users marked with a photo, on colour-screen devices only.
        /// Counters change only when an upload is tried; users without a file or on other screens
        /// leave no trace. Returns false right away for TA500 models and on exceptions.
        /// </summary>
        private bool UploadUserPhoto(List<ObjUserInfo> _user, DeviceInfo Device, DeviceSysInfo DeviceSys, zkemkeeper.CZKEMClass axCZKEM1, ref int iSuccessPhoto, ref int iFailPhoto)
        {
            try
            {
                // TA500 models return false before any user is looked at, so no counter moves.
                if (AppLib.lib.clsFuncs.IsTA500Device(Device.Model))
                    return false;

                foreach (ObjUserInfo objUserZK in _user)
                {
                    // Only users whose sPhoto is "1" are tried.
                    if (objUserZK.sPhoto == "1")
                    {
                        if (DeviceSys.isColorScreen)
                        {
                            string fileName = SystemSettings.StartupPath + "\\img\\user\\" + objUserZK.sUserID + ".jpg";
                            // A missing file is skipped silently, with no counter change and no
                            // status line.
                            if (File.Exists(fileName))
                            {
                                    if(axCZKEM1.UploadUserPhoto(Device.MachineNo, fileName))
                                    {
                                        iSuccessPhoto += 1; exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("Upload User Photo for User {userid} Successful").Replace("{userid}", objUserZK.sUserID), false, sbText);
                                    }
                                    else
                                        { iFailPhoto += 1; exportToDevice.ShowCurrentUpdateStatus(Device.DeviceName, clsFuncs.PopulateMultilangual("Upload User Photo for User {userid} Failed").Replace("{userid}", objUserZK.sUserID), true, sbText); }
                            }
                        }
                    }
                }
                // Returns true even when photos failed or were skipped; the outcome is only in the
                // counters and status lines.
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Name, "Error Upload User Photo", ex.ToString());
                return false;
            }
        }
        #endregion
    }
}
