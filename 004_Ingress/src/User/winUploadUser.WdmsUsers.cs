/*
 * Pushes a batch of local users, and optionally their cards, fingerprints or face templates, to a
 * WDMS server for one device, and tallies the results. UploadUserInfo either updates the server
 * record whose pin matches the user ID or creates a new one. After a successful user step it calls
 * UploadUserFingerprint, which appends "Fp" lines to the shared sSuccessSummary and sFailedSummary
 * fields. Those fields are read back into each user's status message. The populateCard and
 * populateFp fields are set to true whenever a card or a template upload succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using AppLib.lib;
using AppLib.Data;
using AppLib.model;
using System.Windows.Threading;
using System.Data;
using AppLib.Data.api;
using AppLib.Data.model;
using System.Threading.Tasks;
using AppLib.IngressLib;
#pragma warning disable SCS0003 // Specify BaseUrl for ViewPath.

namespace Ingress.User
{
    /// <summary>
    /// winUploadUser.xaml 的交互逻辑
    /// </summary>
    public partial class winUploadUser : DXWindow
    {
        #region Upload User Information to Terminal
        /// <summary>
        /// Returns (ran without exception, users succeeded, users failed, templates succeeded,
        /// templates failed, cards counted as uploaded, cards failed). The card counts move only
        /// when is_Card is set. Any exception discards the counts gathered so far and returns false
        /// with all zeros.
        /// </summary>
        private async Task<Tuple<bool, int, int, int, int, int, int>> UploadUserInfo(List<ObjUserInfo> _user, AppLib.model.DeviceInfo objDevice, bool is_Card, bool is_FP, List<WDMS_User_Info_Model> listUserInWDMSTerminal ,string sWdmsAreaid)
        {
            bool bAddUser = false;
            bool bUploadFP = false;
            bool bUploadCard = false;
            string uploadCardSuccessList = string.Empty;
            string uploadCardFailedList = string.Empty;
            string uploadFpSuccessList = string.Empty;
            string uploadFpFailedList = string.Empty;
            int countProcessedUser = 0;
            int countSuccessUser = 0;
            int countFailedUser = 0;
            int countFpFailed = 0;
            int countFpSuccess = 0;
            int cardUploaded = 0;
            int cardFailed = 0;

            try
            {
                // Each user is handled independently: the per-user flags and message lists are
                // reset at the top of every pass, while the counters carry over.
                foreach (ObjUserInfo _objUser in _user)
                {
                    bAddUser = false;
                    bUploadCard = false;
                    // This rewrites the username on the caller's own object, so the converted name
                    // is also what a new server record receives as emp_name.
                    _objUser.sUsername = AppLib.Data.Function.ToDeviceUsername(_objUser.sUsername);
                    uploadCardSuccessList = "";
                    uploadCardFailedList = "";
                    ObjUserInfo objUser = _objUser;
                    // Server records are matched on pin against the local user ID; only the first
                    // match is used below.
                    List<WDMS_User_Info_Model> existingUser = listUserInWDMSTerminal.Where(u => u.pin == _objUser.sUserID).ToList();

                    if (existingUser.Count > 0)
                    {
                        WDMS_User_Update_Model _user_WDMS_update = new WDMS_User_Update_Model();
                        // Without is_Card the server's existing card number is kept, so the update
                        // never clears it.
                        _user_WDMS_update.card = is_Card ? _objUser.sCardNo : existingUser[0].card;
                        // An empty name on the server is replaced by the user ID; otherwise the
                        // server's name wins over the local one.
                        _user_WDMS_update.emp_name = existingUser[0].emp_name == string.Empty ? _objUser.sUserID : existingUser[0].emp_name;
                        _user_WDMS_update.password = existingUser[0].password;
                        _user_WDMS_update.verify = existingUser[0].verify;
                        _user_WDMS_update.privilege = existingUser[0].privilege;
                        // The update request is sent only when an area ID is supplied; with an
                        // empty area ID the user is left untouched and is counted as failed.
                        if (!string.IsNullOrEmpty(sWdmsAreaid))
                        {
                            if (existingUser[0].area.Contains(sWdmsAreaid.ToInt()))
                            {
                                _user_WDMS_update.area = existingUser[0].area;
                            }
                            else
                            {
                                // x refers to the existing record's own area list, so the new area
                                // is also added to the entry held in listUserInWDMSTerminal.
                                List<int> x = existingUser[0].area;
                                x.Add(sWdmsAreaid.ToInt());
                                _user_WDMS_update.area = x;
                            }
                            bool upload_userResult = await WDMSapi.SetUserInfo(existingUser[0].id.ToString(), _user_WDMS_update);
                            if (upload_userResult)
                            {
                                bAddUser = true;
                                // Card success is tied to the user write because the card number
                                // travels inside the same request.
                                bUploadCard = true;
                            }
                        }
                        _user_WDMS_update = null;
                    }
                    else
                    {
                        WDMS_User_Create_Model _user_WDMS = new WDMS_User_Create_Model();
                        _user_WDMS.pin = _objUser.sUserID;
                        _user_WDMS.card = is_Card ? _objUser.sCardNo : "";
                        _user_WDMS.password = _objUser.sPassword;
                        _user_WDMS.emp_name = _objUser.sUsername == string.Empty ? _objUser.sUserID : _objUser.sUsername;
                        // The department is sent as a fixed value for every newly created user.
                        _user_WDMS.department = "2002182";
                        _user_WDMS.privilege = _objUser.iPrivilege.ToString();
                        _user_WDMS.verify = _objUser.UserVerifyType.ToString();

                        // The new user's area list starts with the requested area and then copies
                        // the areas of whichever record is first in the terminal list. For
                        // example, area "5" plus a first record with areas [1, 2] gives [5, 1, 2].
                        List<int> iTempAreaList = new List<int>();
                        iTempAreaList.Add(sWdmsAreaid.ToInt());
                        if (listUserInWDMSTerminal.Count > 0)
                        {
                            iTempAreaList.AddRange(listUserInWDMSTerminal[0].area);
                        }
                        _user_WDMS.area = iTempAreaList;
                        bool add_userResult = await WDMSapi.AddUser(_user_WDMS);

                        if (add_userResult)
                        {
                            bAddUser = true;
                            bUploadCard = true;
                        }
                        _user_WDMS = null;
                        iTempAreaList = null;
                    }

                    if (bAddUser)
                    {
                        countSuccessUser++;
                        #region Upload FP to WDMS
                        // The template upload runs before the summary is appended below, so the
                        // "Fp" line it adds to sSuccessSummary or sFailedSummary appears in this
                        // user's message.
                        if (is_FP)
                        {
                            Tuple<bool, int, int> tResult = await UploadUserFingerprint(objUser, objDevice);
                            bUploadFP = tResult.Item1;
                            countFpSuccess = countFpSuccess + tResult.Item2;
                            countFpFailed = countFpFailed + tResult.Item3;
                        }                        
                        #endregion Upload FP to WDMS

                        // Note that sSuccessSummary and sFailedSummary are fields, and this method
                        // never resets them.
                        uploadCardSuccessList += sSuccessSummary + clsFuncs.PopulateMultilangual("Success") + ", ";
                    }
                    else
                    {
                        countFailedUser++;

                        uploadCardFailedList += sFailedSummary + clsFuncs.PopulateMultilangual("Failed") + ", ";
                    }

                    if (is_Card)
                    {
                        // bUploadCard is always set together with bAddUser, so card success and
                        // failure mirror the user result.
                        if (bUploadCard)
                        {
                            cardUploaded++;
                            populateCard = true;
                            uploadCardSuccessList += clsFuncs.PopulateMultilangual("Card") + " - ";
                        }
                        else
                        {
                            cardFailed++;
                            uploadCardFailedList += clsFuncs.PopulateMultilangual("Card") + " - ";
                        }
                    }

                    countProcessedUser++;

                    if (uploadCardSuccessList != string.Empty)
                    {
                        // This drops the last two characters of the trailing separator. For
                        // example, "Success, " becomes "Success".
                        uploadCardSuccessList = uploadCardSuccessList.Remove(uploadCardSuccessList.Length - 2, 2);
                        // The localized text has its placeholder token replaced by the user ID and
                        // {1} replaced by the item list. The false argument marks this as the
                        // success line.
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName,
                            clsFuncs.PopulateMultilangual("欢迎 | {0} | 成功上传了以下：{1}。")
                                .Replace("欢迎", objUser.sUserID)
                                .Replace("{1}", uploadCardSuccessList), false, sbText);
                    }

                    if (uploadCardFailedList != string.Empty)
                    {
                        uploadCardFailedList = uploadCardFailedList.Remove(uploadCardFailedList.Length - 2, 2);
                        // The same pattern is used for failures, but true is passed so the line is
                        // shown as a failure.
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName,
                            clsFuncs.PopulateMultilangual("欢迎 | {0} - 上传 {1} 失败。")
                                .Replace("欢迎", objUser.sUserID)
                                .Replace("{1}", uploadCardFailedList), true, sbText);
                    }
                    
                    objUser = null;
                    existingUser = null;
                }

                return new Tuple<bool, int, int, int, int, int, int>(true, countSuccessUser, countFailedUser, countFpSuccess, countFpFailed, cardUploaded, cardFailed);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "UploadEmployeeInfo", "Error: {0}", ex.ToString());
                return new Tuple<bool, int, int, int, int, int, int>(false, 0, 0, 0, 0, 0, 0);
            }            
        }

        /// <summary>
        /// Returns (completed, templates succeeded, templates failed). When the server has no user
        /// ID for this person, or an exception occurs, it returns false with zero counts, so the
        /// caller's totals are unchanged.
        /// </summary>
        private async Task<Tuple<bool, int, int>> UploadUserFingerprint(ObjUserInfo objUserInfo, AppLib.model.DeviceInfo objDevice)
        {
            try
            {
                bool isFpAlreadyInWDMSTerminal = true;
                bool bResult = false;
                bool bFpUploaded = true;
                string uploadFpSuccessList = string.Empty;
                string uploadFpFailedList = string.Empty;
                string sTemplateEmpId = objUserInfo.sUserID;
                // Server user id for the person; stays empty when the server lookup returns no rows.
                string sEmployeeId = string.Empty;

                int countFpSuccess = 0;
                int countFpFailed = 0;

                // The server's own user ID is needed as the employee reference on every template
                // record, so it is looked up first and only the first row is read.
                DataTable dtYDDataFp = await AppLib.Data.api.WDMSapi.GetUserInfoAsync(sTemplateEmpId, 100);
                try
                {
                    if (dtYDDataFp != null && dtYDDataFp.Rows.Count > 0)
                    {
                        sEmployeeId = dtYDDataFp.Rows[0][WDMS_Function.ColumnName.userId].ToString();
                    }
                }
                finally
                {
                    dtYDDataFp?.Dispose();
                }

                if (string.IsNullOrEmpty(sEmployeeId))
                {
                    // Without a server ID nothing can be attached, so the whole template step is
                    // reported as failed for this user.
                    sFailedSummary += clsFuncs.PopulateMultilangual("Fp") + "\n";
                    return new Tuple<bool, int, int>(false, 0, 0);
                }

                // The firmware string decides the path: if it contains "fp" (in any case), the
                // fingerprint templates in objFP10 are sent. Otherwise the face entries in objBio
                // go through the bio-template API.
                if (objDevice.Firmware.ToLower().Contains("fp"))
                {
                    for (int i = 0; i < objUserInfo.objFP10.Count; i++)
                    {
                        isFpAlreadyInWDMSTerminal = false;
                        // This query is by user rather than by finger. If the server returns any
                        // rows, every finger in the loop is counted as a success without being
                        // uploaded.
                        DataTable dtFpData = await AppLib.Data.api.WDMSapi.GetFpTemplateAsync(sTemplateEmpId, 100);
                        try
                        {
                            if (dtFpData != null && dtFpData.Rows.Count > 0)
                            {
                                isFpAlreadyInWDMSTerminal = true;
                            }
                        }
                        finally
                        {
                            dtFpData?.Dispose();
                        }

                        if (!isFpAlreadyInWDMSTerminal)
                        {
                            WDMS_User_FP_Create_Model _user_wdms_fp = new WDMS_User_FP_Create_Model();
                            _user_wdms_fp.template = objUserInfo.objFP10[i].sTmpData;
                            _user_wdms_fp.template_id = objUserInfo.objFP10[i].idwFingerIndex.ToString();
                            // The size is computed from the template string by
                            // GetOriginalLengthInBytes, and the finger index becomes template_id.
                            _user_wdms_fp.size = GetOriginalLengthInBytes(objUserInfo.objFP10[i].sTmpData).ToString();
                            _user_wdms_fp.employee = sEmployeeId;
                            _user_wdms_fp.valid = "1";
                            bResult = await AppLib.Data.api.WDMSapi.AddUserFp(_user_wdms_fp);
                        }
                        else
                            bResult = true;

                        // bFpUploaded is overwritten on each finger, so the summary line below
                        // reflects only the last finger's result. With no fingers at all it stays
                        // true and reports success.
                        if (bResult)
                        {
                            countFpSuccess++;
                            populateFp = true;
                            bFpUploaded = true;
                        }
                        else
                        {
                            countFpFailed++;
                            bFpUploaded = false;
                        }
                    }
                    if (bFpUploaded)
                        sSuccessSummary += clsFuncs.PopulateMultilangual("Fp") + "\n";
                    else
                        sFailedSummary += clsFuncs.PopulateMultilangual("Fp") + "\n";
                }
                else
                {
                    bool isExist = false;
                    // All of this user's bio templates are fetched once and compared in memory
                    // against every local entry.
                    DataTable dtBioTemplate = await AppLib.Data.api.WDMSapi.GetBioTemplateAsync(sTemplateEmpId, 100);
                    try
                    {
                        for (int i = 0; i < objUserInfo.objBio.Count; i++)
                        {
                            // Only face entries are considered; other bio types are skipped and
                            // are counted neither as success nor as failure.
                            if (objUserInfo.objBio[i].bio_type == AppLib.lib.clsEnum.bioType.Face.ToInt())
                            {
                                isExist = false;
                                for (int j = 0; j < dtBioTemplate.Rows.Count; j++)
                                {
                                    // Matching is by exact template string. Each matching row adds
                                    // one success, so two identical rows on the server count twice
                                    // for one local face.
                                    if (dtBioTemplate.Rows[j][WDMS_Function.ColumnName.template].ToString() == objUserInfo.objBio[i].template)
                                    {
                                        isExist = true;
                                        countFpSuccess++;
                                    }
                                }

                                if (!isExist)
                                {
                                    // Every bio field is copied unchanged from the local entry;
                                    // only employee is replaced, with the server user ID found
                                    // above.
                                    WDMS_User_BioTemplate_Create_Model _WDMSbio = new WDMS_User_BioTemplate_Create_Model
                                    {
                                        template = objUserInfo.objBio[i].template,
                                        bio_index = objUserInfo.objBio[i].bio_index,
                                        bio_type = objUserInfo.objBio[i].bio_type,
                                        majorver = objUserInfo.objBio[i].majorver,
                                        minorver = objUserInfo.objBio[i].minorver,
                                        bio_format = objUserInfo.objBio[i].bio_format,
                                        bio_no = objUserInfo.objBio[i].bio_no,
                                        valid = objUserInfo.objBio[i].valid,
                                        duress = objUserInfo.objBio[i].duress,
                                        del_tag = objUserInfo.objBio[i].del_tag,
                                        employee = sEmployeeId
                                    };
                                    bool result = await AppLib.Data.api.WDMSapi.AddUserBiotemplate(_WDMSbio);
                                    if (result)
                                    {
                                        countFpSuccess++;
                                        populateFp = true;
                                        bFpUploaded = true;
                                    }
                                    else
                                    {
                                        // A failed face upload is counted but leaves bFpUploaded
                                        // unchanged.
                                        countFpFailed++;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        dtBioTemplate?.Dispose();
                    }
                    
                    // bFpUploaded starts true and is never set to false on this path, so the face
                    // branch always writes "Fp" to the success summary.
                    if (bFpUploaded)
                        sSuccessSummary += clsFuncs.PopulateMultilangual("Fp") + "\n";
                    else
                        sFailedSummary += clsFuncs.PopulateMultilangual("Fp") + "\n";
                }
                return new Tuple<bool, int, int>(true, countFpSuccess, countFpFailed);
            }
            catch (Exception ex)
            {
                // The log entry is labelled "UploadUserFingerprintTemplates", so search the error
                // log for that name rather than for this method's name.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "UploadUserFingerprintTemplates", "Error: {0}", ex.ToString());
                return new Tuple<bool, int, int>(false, 0, 0);
            }
        }
        #endregion
    }
}
