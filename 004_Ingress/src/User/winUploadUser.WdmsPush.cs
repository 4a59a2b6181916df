/*
 * Pushes staff members' biometric templates and photos from the upload window to a WDMS server,
 * and holds the helpers that log in to that server and test the connection. Each push method first
 * turns a staff member's user id into a server id with WDMSapi.GetUserInfoAsync. It then posts
 * face or fingerprint templates, or replaces the photo, and counts successes and failures. Whether
 * face or fingerprint data is sent depends on the device firmware text. The login helper reads the
 * MainWindow connection settings and writes the token it gets back into MainWindow.gWdmsToken, so
 * later calls can see it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.Data.api;
using System.Threading.Tasks;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using System.Linq;

namespace Ingress.User
{
    #region [Xpf Window Class]

    public partial class winUploadUser : DXWindow
    {
        /// <summary>
        /// Returns a tuple of completion flag, success count and failed count. Any exception, even
        /// on the last staff member, writes an error log entry, drops the counts gathered so far
        /// and returns (false, 0, 0).
        /// </summary>
        private async Task<Tuple<bool, int, int>> PushUserDataToWDMS(List<ObjUserInfo> _user, DeviceInfo objDevice)
        {
            try
            {
                // Set from the server lookup for each staff member; a staff member the lookup does
                // not find is counted as failed and skipped.
                var _memberId = @"BV≤O„ˬ‰Öÿ‘";
                var bRet = false;
                var iSuccess = 0;
                var iFailed = 0;

                foreach (var user in _user)
                {
                    // (1) Resolve user id
                    var _userId = user.sUserID;
                    var _bFound = false;
                    // Only the first returned row is used: its "id" column becomes the server id
                    // that the template posts below are linked to.
                    using (var _tmpUserInfo = await WDMSapi.GetUserInfoAsync(_userId, 100))
                    {
                        if (_tmpUserInfo != null && _tmpUserInfo.Rows.Count > 0)
                        {
                            _memberId = _tmpUserInfo.Rows[0]["id"].ToString();
                            _bFound = true;
                        }
                    }
                    if (_bFound == false)
                    {
                        iFailed++;
                        continue;
                    }
                    
                    // (2) Add user template
                    if (objDevice.Firmware.ToLower().Contains("ta500") == true)
                    {
                        // The face path first asks whether the server already has a face template
                        // for this server id. If any row comes back, the staff member counts as a
                        // success and nothing is uploaded.
                        var _bTaFaceTemp = false;
                        
                        using (var _objFaceTemp = await WDMSapi.GetFaceTemplateAsync(_memberId, 100))
                        {
                            if (_objFaceTemp != null && _objFaceTemp.Rows.Count > 0)
                            {
                                _bTaFaceTemp = true;
                            }
                        }

                        if (_bTaFaceTemp == false)
                        {
                            // Only the first face record is sent; a staff member with no face
                            // record is counted as failed and skipped.
                            if (!user.objFace.Any())
                            {
                                iFailed++;
                                continue;
                            }
                            var _objFace = user.objFace[0];
                            // WDMSFaceList splits the one stored face record into a list of
                            // template entries. Each entry is posted as its own face record, with
                            // its id parsed to an int and valid set to 1.
                            var list = AppLib.Data.Function.WDMSFaceList(_objFace.sTmpData);
                            var ctrlV = 0;
                            for (var pp = 0; pp < list.Count; pp++)
                            {
                                WDMS_User_Face_Create_Model temp = new WDMS_User_Face_Create_Model();
                                temp.template = list[pp].sTemplateData;
                                temp.template_id = clsCommon.ToInt(list[pp].sTemplateId);
                                temp.size = list[pp].iTmpLength;
                                temp.employee = _memberId;
                                temp.valid = 1;

                                var iResF = await WDMSapi.AddUserFace(temp);
                                bRet = iResF;
                                if (bRet)
                                {
                                    ctrlV++;
                                }
                            }

                            // The staff member counts as a success only when at least 12 posts
                            // were accepted. For example, 14 entries with 2 rejected gives 12 and
                            // a success, while 11 accepted gives a failure. Either way this path
                            // adds exactly one to a count per staff member.
                            if (ctrlV > 11)
                            {
                                iSuccess++;
                            }
                            else
                            {
                                iFailed++;
                            }
                            _objFace = null;
                            list = null;
                        }
                        else
                        {
                            iSuccess++;
                        }
                    }
                    else
                    {
                        // Every device whose firmware does not contain "ta500" takes this path.
                        // Here the existing templates are looked up by the user id, not by the
                        // resolved server id.
                        bool _bFindFinger = false;
                        using (var _objUserBiotemp = await WDMSapi.GetBioTemplateAsync(_userId, 100))
                        {
                            for (var bio = 0; bio < user.objBio.Count; bio++)
                            {
                                // Only entries with bio_type 9 are handled. Other entries are
                                // neither uploaded nor counted.
                                if (user.objBio[bio].bio_type == 9)
                                {
                                    _bFindFinger = false;
                                    // Each server row whose template text matches adds one to the
                                    // success count. A template held in two server rows therefore
                                    // adds two.
                                    for (var uB = 0; uB < _objUserBiotemp.Rows.Count; uB++)
                                    {
                                        if (_objUserBiotemp.Rows[uB]["template"].ToString() == user.objBio[bio].template)
                                        {
                                            _bFindFinger = true;
                                            iSuccess++;
                                        }
                                    }

                                    if (_bFindFinger == false)
                                    {
                                        // A template that is not on the server yet is copied field
                                        // by field from the local entry and linked to the resolved
                                        // server id.
                                        WDMS_User_BioTemplate_Create_Model temp = new WDMS_User_BioTemplate_Create_Model()
                                        {
                                            template = user.objBio[bio].template,
                                            bio_index = user.objBio[bio].bio_index,
                                            bio_type = user.objBio[bio].bio_type,
                                            majorver = user.objBio[bio].majorver,
                                            minorver = user.objBio[bio].minorver,
                                            bio_format = user.objBio[bio].bio_format,
                                            bio_no = user.objBio[bio].bio_no,
                                            valid = user.objBio[bio].valid,
                                            duress = user.objBio[bio].duress,
                                            del_tag = user.objBio[bio].del_tag,
                                            employee = _memberId
                                        };

                                        var tempF = await WDMSapi.AddUserBiotemplate(temp);
                                        bRet = tempF;
                                        if (tempF)
                                        {
                                            // In this path the counts are kept per template, not
                                            // per staff member. One staff member with three new
                                            // fingerprints can add three.
                                            iSuccess++;
                                        }
                                        else
                                        {
                                            iFailed++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The first item is true whenever the loop finishes, even if every staff member
                // failed. Callers must read the two counts to learn the outcome.
                return new Tuple<bool, int, int>(true, iSuccess, iFailed);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, @"PushUserDataToWDMS", @"Alex.Tran", ex.ToString());
                return new Tuple<bool, int, int>(false, 0, 0);
            }
        }

        /// <summary>
        /// Replaces each staff member's photo on the server and returns the same tuple shape as
        /// PushUserDataToWDMS. For a TA500 device it returns (false, 0, 0) at once. That check uses
        /// clsFuncs.IsTA500Device on the model, not the firmware text.
        /// </summary>
        private async Task<Tuple<bool, int, int>> PushUserPhotoToWDMS(List<ObjUserInfo> _user, DeviceInfo objDevice)
        {
            try
            {
                // The id carries over from the previous staff member when the lookup finds
                // nothing; it is resolved here but not placed in the photo models below.
                var _memberId = @"5-"; var iSuccess = 0; var iFailed = 0;

                if (clsFuncs.IsTA500Device(objDevice.Model))
                {
                    return new Tuple<bool, int, int>(false, 0, 0);
                }

                foreach(var user in _user) 
                {
                    // A staff member with a blank photo is skipped and counted neither as success
                    // nor as failure.
                    if (user.sPhoto.Trim() == string.Empty) continue;

                    using (var _tmpUserInfo = await WDMSapi.GetUserInfoAsync(user.sUserID, 100))
                    {
                        if (_tmpUserInfo != null && _tmpUserInfo.Rows.Count > 0)
                        {
                            _memberId = _tmpUserInfo.Rows[0]["id"].ToString();
                        }
                    }

                    WDMS_User_Photo_Delete_Model _wdms_delete_model = new WDMS_User_Photo_Delete_Model();
                    _wdms_delete_model.company = "demo";
                    _wdms_delete_model.pin = user.sUserID;

                    // The existing photo is deleted by pin before the new one is added. The delete
                    // result is not checked, so the add is tried either way.
                    var qqV = await WDMSapi.DeleteUserPhoto(_wdms_delete_model);

                    WDMS_User_Photo_Model _wdms_photo_model = new WDMS_User_Photo_Model();
                    _wdms_photo_model.company = "Demo";
                    _wdms_photo_model.filename = user.sUserID + ".jpg";
                    _wdms_photo_model.pic_body = user.sPhoto.ToString();
                    _wdms_photo_model.pin = user.sUserID;

                    // The add result alone decides the count for this staff member. It also picks
                    // the status line shown through exportToDevice, where the translated text has
                    // {0} replaced by the user id and the last flag marks an error.
                    var _photoRetV = await WDMSapi.AddUserPhoto(_wdms_photo_model);
                    if (_photoRetV)
                    {
                        iSuccess++;
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("The User({0}) image is Updated!").Replace("{0}", user.sUserID), false, sbText);
                    }
                    else
                    {
                        iFailed++;
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName,clsFuncs.PopulateMultilangual("The User({0}) image is Failed to Update!").Replace("{0}", user.sUserID),true,sbText);
                    }

                    _wdms_delete_model = null;
                    _wdms_photo_model = null;
                }
                return new Tuple<bool, int, int>(true, iSuccess, iFailed);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, @"PushUserPhotoToWDMS", @"Alex.Tran", ex.ToString());
                return new Tuple<bool, int, int>(false, 0, 0);
            }
        }

        /// <summary>
        /// WDMS Auto Login
        /// </summary>
        /// <returns></returns>
        private async Task WDMSAutoLoginAsync()
        {
            // Logs in only when no token is held yet. The login is tried unless all three settings
            // are empty, so one non-empty setting is enough to try.
            var _memberId = string.Empty;

            try
            {
                if (MainWindow.gWdmsToken.Equals(string.Empty))
                {
                    if (!(MainWindow.gWdmsDomainUrl.Equals(string.Empty) && MainWindow.gWdmsUsername.Equals(string.Empty) && MainWindow.gWdmsPassword.Equals(string.Empty)))
                    {
                        var bWdmsLogin = false;
                        // The login runs as a separate task. Its result reaches bWdmsLogin only
                        // through the lambda, so it is read after the polling loop ends.
                        var task = Task.Factory.StartNew(async () => bWdmsLogin = await WDMSapi.LoginAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl)).Unwrap();

                        // Polls every 5 seconds and calls DoEvents between checks, so a finished
                        // login can go unnoticed for up to 5 seconds.
                        while (!task.IsCompleted)
                        {
                            await Task.Delay(5000);
                            DoEvents();
                        }

                        if (bWdmsLogin)
                        {
                            // On success the token is stored globally and saved together with the
                            // URL and credentials. On failure the token stays empty, so the next
                            // call tries again. Exceptions are swallowed, leaving the token
                            // unchanged.
                            MainWindow.gWdmsToken = WDMSapi.Token;
                            AppLib.Data.Function.WDMSUpdateToken(MainWindow.gWdmsDomainUrl, MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsToken);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns true only when WDMSapi.TestingConnectionAsync succeeds. It returns false when
        /// all three settings are empty, when the test fails, or when anything throws.
        /// </summary>
        private async Task<bool> ReConfirmConnectionAsync()
        {
            try
            {
                if (!(MainWindow.gWdmsDomainUrl.Equals(string.Empty) && MainWindow.gWdmsUsername.Equals(string.Empty) && MainWindow.gWdmsPassword.Equals(string.Empty)))
                {
                    if (await WDMSapi.TestingConnectionAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl))
                    {
                        return true;
                    }
                }
            }
            catch
            {

            }

            return false;
        }
    }
    #endregion

}
