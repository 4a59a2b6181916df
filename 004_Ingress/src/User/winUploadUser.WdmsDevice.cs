/*
 * Uploads a list of users to one device managed through WDMS and reports each step as a status
 * line. The device is looked up by serial number to get its IP and is checked against the
 * activation table. It then collects each user's existing WDMS record and hands everything to
 * ExportUserToDevice, which covers user info, card and fingerprint. Face and photo data follow
 * through PushUserDataToWDMS and PushUserPhotoToWDMS. Every message goes through
 * exportToDevice.ShowCurrentUpdateStatus with the shared sbText. The card, fingerprint and face
 * outcomes are read from the class fields bCardResult, bFpResult and bFaceResult.
 */
using AppLib.lib;
using AppLib.Data.api;
using AppLib.model;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;

namespace Ingress.User
{
    public partial class winUploadUser : DXWindow
    {
        /// <summary>
        /// Returns no result; every outcome is reported only as status text. Any exception in the
        /// body is caught and shown as an error status, so awaiting this method does not pass it on
        /// to the caller.
        /// </summary>
        public async Task UploadUsersToDevice(DeviceInfo objDevice, System.Collections.Generic.List<ObjUserInfo> _user, DataTable dTableDevAct, DataTable dTableAccess, bool is_UserInfo, bool is_FP, bool is_Card, bool is_Face, bool is_Photo, bool is_Access, bool isKeep)
        {
            string deviceIP = string.Empty;
            bool flagFinalResult = false;
            bool retVal = false;
            bool isPhotoUploaded = false;
            // Every counter starts at zero and keeps that value for a category that is not
            // selected. This lets the final all-zero check ignore categories that did not run.
            int fpSuccess = 0, userSuccess = 0, faceSuccess = 0, cardSuccess = 0, photoSuccess = 0, fpErr = 0, userErr = 0, faceErr = 0, cardErr = 0, photoErr = 0, deviceErr = 0;
            List<WDMS_User_Info_Model> listUserInWDMSTerminal = new List<WDMS_User_Info_Model>();
            try
            {
                string serialNo = objDevice.SerialNo;
                // The using block disposes the device table once the IP has been read from its
                // first row.
                using (DataTable devInfoIP = await AppLib.Data.api.WDMSapi.GetDevice(serialNo))
                {
                    if (devInfoIP != null && devInfoIP.Rows.Count > 0)
                    {
                        deviceIP = devInfoIP.Rows[0][ConstVar.HardCodedColumnNames.IP_Address].ToString();

                        // If activation fails, the method returns here, before any user data is
                        // sent.
                        if (AppLib.lib.clsFuncs.IsDeviceActivationValid(dTableDevAct, objDevice.DeviceID, serialNo) == false)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1000252), true, sbText);
                            deviceErr++;
                            return;
                        }
                    }
                    else
                    {
                        // No device row for this serial number means there is no IP to use, so the
                        // error is reported and the method returns without uploading.
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName
                           , AppLib.lib.clsFuncs.PopulateMultilangual(1000340)
                           , true, sbText);
                        deviceErr++;
                        return;
                    }
                }

                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName
                    , AppLib.lib.clsFuncs.PopulateMultilangual(1000550)
                    , false, sbText);
                // Runs one awaited WDMS query per user, in sequence, and keeps only the first
                // record returned. Users with no record are left out, so the list can be shorter
                // than _user and its positions need not match _user.
                for (int i = 0; i < _user.Count; i++)
                {
                    var x = (await AppLib.Data.api.WDMSapi.GetUserInfoAsync_list(_user[i].sUserID, 100));
                    if (x.Count > 0)
                    {
                        listUserInWDMSTerminal.Add(x[0]);
                    }
                }

                // Builds the list of selected categories in a fixed order: fingerprint, user info,
                // card. For example, with is_FP and is_Card true this gives "<fp label>, <card
                // label>, " before trimming.
                string dataTrail = string.Empty;
                dataTrail += is_FP ? (AppLib.lib.clsFuncs.PopulateMultilangual(1000020) + ", ") : "";
                dataTrail += is_UserInfo ? (AppLib.lib.clsFuncs.PopulateMultilangual(1000058) + ", ") : "";
                dataTrail += is_Card ? (AppLib.lib.clsFuncs.PopulateMultilangual(1000902) + ", ") : "";
                if (dataTrail != String.Empty)
                {
                    // A non-empty trail always ends with the ", " added after its last label, so
                    // removing two characters leaves the clean list.
                    dataTrail = dataTrail.Remove(dataTrail.Length - 2, 2);
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1001070) + " " + dataTrail, false, sbText);
                }

                // One call handles user info, card and fingerprint together. Item1 is the
                // user-info success flag and Items 2 to 7 are the success and error counts for
                // users, fingerprints and cards.
                var uploadResult = await ExportUserToDevice(_user, objDevice, isKeep, is_UserInfo, is_Card, is_FP, listUserInWDMSTerminal, deviceIP);
                retVal = uploadResult.Item1; userSuccess = uploadResult.Item2; userErr = uploadResult.Item3; fpSuccess = uploadResult.Item4; fpErr = uploadResult.Item5; cardSuccess = uploadResult.Item6; cardErr = uploadResult.Item7;

                if (dataTrail != string.Empty)
                {
                    // The category list is put into the localized text in place of its "0:"
                    // marker.
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1001030).Replace("0:", dataTrail), false, sbText);
                }

                // dataTrail is cleared so each result message below starts empty.
                dataTrail = "";
                if (is_UserInfo)
                {
                    // Only the user-info outcome comes from retVal; the card and fingerprint
                    // outcomes below read the class fields bCardResult and bFpResult.
                    if (retVal)
                    {
                        // With no errors, only the success count replaces "X". Otherwise the
                        // success text with "XXX" replaced and the error text are joined with ",
                        // ". For example, userSuccess 8 and userErr 2 give the 8-success text, a
                        // comma, then the 2-error text.
                        dataTrail = userErr == 0 ? AppLib.lib.clsFuncs.PopulateMultilangual(1012110).Replace("X", userSuccess.ToString()) : $"{AppLib.lib.clsFuncs.PopulateMultilangual(1012100).Replace("XXX", userSuccess.ToString())}" + ", " + $"{AppLib.lib.clsFuncs.PopulateMultilangual(1012080).Replace("X", userErr.ToString())}";
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, dataTrail, false, sbText);
                    }
                    else
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(2002550), true, sbText);
                    }
                }

                if (is_Card)
                {
                    if (bCardResult)
                    {
                        // The card success messages use an "X/Y" marker, and the whole marker is
                        // replaced by the success count alone.
                        dataTrail = cardErr == 0 ? AppLib.lib.clsFuncs.PopulateMultilangual(1012680).Replace("X/Y", cardSuccess.ToString()) : AppLib.lib.clsFuncs.PopulateMultilangual(1012600).Replace("X/Y", cardSuccess.ToString()) + ", " + AppLib.lib.clsFuncs.PopulateMultilangual(1012620).Replace("X", cardErr.ToString());
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, dataTrail, false, sbText);
                    }
                    else
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1004734), true, sbText);
                    }
                }

                if (is_FP)
                {
                    if (bFpResult)
                    {
                        // Same pattern as the user-info message: one text when fpErr is 0,
                        // otherwise the success and error texts joined.
                        dataTrail = fpErr == 0 ? AppLib.lib.clsFuncs.PopulateMultilangual(1011170).Replace("X", fpSuccess.ToString()) : AppLib.lib.clsFuncs.PopulateMultilangual(1011110).Replace("X", fpSuccess.ToString()) + ", " + AppLib.lib.clsFuncs.PopulateMultilangual(1011130).Replace("X", fpErr.ToString());
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, dataTrail, false, sbText);
                    }
                    else
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1004776), true, sbText);
                    }
                }

                //Face Part +++
                if (is_Face)
                {
                    // Faces are pushed in a separate call after ExportUserToDevice has finished,
                    // so a face push always follows the card and fingerprint step.
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1001090), false, sbText);

                    // The face result is stored in the field bFaceResult rather than a local, so it
                    // remains set after this method returns.
                    var face_temp = await PushUserDataToWDMS(_user, objDevice); bFaceResult = face_temp.Item1; faceSuccess = face_temp.Item2; faceErr = face_temp.Item3;

                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1001150), false, sbText);
                    if (bFaceResult)
                    {
                        dataTrail = faceErr == 0 ? AppLib.lib.clsFuncs.PopulateMultilangual(2002600).Replace("X", faceSuccess.ToString()) : string.Concat(AppLib.lib.clsFuncs.PopulateMultilangual(2002482).Replace("X", faceSuccess.ToString()), ", ", AppLib.lib.clsFuncs.PopulateMultilangual(2002490).Replace("X", faceErr.ToString()));
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, dataTrail, false, sbText);
                    }
                    else
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(2002582), true, sbText);
                    }
                }
                //Face Part ---

                //Photo Part +++
                if (is_Photo)
                {
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1001190), false, sbText);

                    // Unlike the face result, the photo outcome is kept in a local variable, so
                    // nothing about it outlives this call.
                    var photo_temp = await PushUserPhotoToWDMS(_user, objDevice); isPhotoUploaded = photo_temp.Item1; photoSuccess = photo_temp.Item2; photoErr = photo_temp.Item3;

                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1001250), false, sbText);
                    if (isPhotoUploaded)
                    {
                        dataTrail = photoErr == 0 ? AppLib.lib.clsFuncs.PopulateMultilangual(2002600).Replace("X", photoSuccess.ToString()) : string.Concat(AppLib.lib.clsFuncs.PopulateMultilangual(2002482).Replace("X", photoSuccess.ToString()), ", ", AppLib.lib.clsFuncs.PopulateMultilangual(2002490).Replace("X", photoErr.ToString()));
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, dataTrail, false, sbText);
                    }
                    else
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(2002582), true, sbText);
                    }
                }
                //Photo Part ---

                if (userErr == 0 && cardErr == 0 && fpErr == 0 && faceErr == 0 && photoErr == 0)
                    flagFinalResult = true;
                // flagFinalResult is true only when all five error counts are zero. Any single
                // failed item in any category marks the device as failed.
                if (!flagFinalResult)
                    deviceErr++;

                // This closing status is shown whenever the steps end without an exception, even
                // when some of them reported errors.
                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(1012220), false, sbText);
            }
            catch (Exception ex)
            {
                // An exception skips every step that had not yet run. Its message is shown with
                // the error flag set.
                deviceErr++;
                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, ex.Message, true, sbText);
            }
        }
    }
}
