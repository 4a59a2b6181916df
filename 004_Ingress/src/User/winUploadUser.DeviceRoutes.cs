/*
 * Uploads a list of users to one device, taking one of three routes depending on the device.
 * Controller devices get per-category uploads through helper methods keyed by device ID. Devices
 * in communication mode 10 are handed to UploadUsersToDevice, but only when the WDMS connection
 * flag is set. All other devices are driven directly over a zkemkeeper connection, in this order:
 * check the device's activation, read its capabilities into a DeviceSysInfo, optionally delete old
 * data, record the users it already holds, then upload users, cards, fingerprints, faces, photos
 * and access rights. Every step reports progress through exportToDevice.ShowCurrentUpdateStatus
 * into the shared sbText buffer. Exceptions are logged, not rethrown.
 */
namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DevExpress.Xpf.Core.DXWindow, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// The is_* flags choose which data categories are handled. When isKeep is false, the
        /// direct route first deletes the selected categories on the device. dTableDevAct is used
        /// only for the serial-number activation check, and dTableAccess is passed on to the
        /// access-upload helpers. The method returns no result: outcomes reach the user only as
        /// status lines in sbText, and a thrown exception ends the method after being logged.
        /// </summary>
        private async System.Threading.Tasks.Task uploadUserInfoToDevices(AppLib.model.DeviceInfo objDevice, System.Collections.Generic.List<AppLib.model.ObjUserInfo> _user, System.Data.DataTable dTableDevAct, System.Data.DataTable dTableAccess, bool is_UserInfo, bool is_FP, bool is_Card, bool is_Face, bool is_Photo, bool is_Access, bool isKeep, bool isWDMSConnected)
        {
            // Set true only in the direct route, and only when all five failure counters (user,
            // card, fingerprint, face, photo) are still zero after the uploads.
            bool uploadSuccess = false;
            bool userInfoResult = false;
            bool fpResult = false;
            bool cardResult = false;
            bool faceResult = false;
            bool photoResult = false;
            bool accessResult = false;
            // Used only in the controller route. It starts true there and is cleared by a failed
            // user-info, card or fingerprint step. A failed access step does not clear it.
            bool controllerSuccess = false;
            // These counters are passed by ref into the upload helpers, which fill them in. The
            // helpers' results are then turned into "uploaded N" or "uploaded N, failed M" status
            // messages.
            int fpUploadedCount = 0;
            int userUploadedCount = 0;
            int faceUploadedCount = 0;
            int cardUploadedCount = 0;
            int photoUploadedCount = 0;
            int userAccessInUploadCount = 0;
            int userAccessSuccessUploadCount = 0;
            int fpFailedCount = 0;
            int userFailedCount = 0;
            int faceFailedCount = 0;
            int cardFailedCount = 0;
            int photoFailedCount = 0;
            int objectAccessAlreadyHaveCount = 0;
            int objectAccessDoNotUpload = 0;
            // privilege, userName, password, strCardNumber and enabled are shared out/ref buffers
            // for the SDK user-info calls. The same variables are reused for every user in both
            // the deletion loop and the snapshot loop.
            int privilege = 0;
            int deviceProcessErrorCount = 0;
            // Holds a snapshot of the records the device already has for the selected users. It is
            // filled before the upload and then passed into UploadAllUsers.
            System.Data.DataTable userTable = new System.Data.DataTable();
            userTable.Columns.Add("StaffNo");
            userTable.Columns.Add("CardNumber");
            userTable.Columns.Add("Name");
            userTable.Columns.Add("Privilege");
            userTable.Columns.Add("Password");
            userTable.Columns.Add("Enabled");
            userTable.Columns.Add("County");
            string userName = string.Empty;
            string password = string.Empty;
            string strCardNumber = string.Empty;
            bool enabled = true;
            try
            {
                // Controller devices use only the ID-based helper uploads and return early, so no
                // zkemkeeper connection is ever opened for them.
                if (objDevice.ControllerFlag == "Y")
                {
                    controllerSuccess = true;
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE570"), false, sbText);
                    // User info is uploaded on its own here only when cards are not also selected.
                    // If is_Card is true, this step is skipped and the card step below runs
                    // instead.
                    if (!is_Card && is_UserInfo)
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2310"), false, sbText);
                        userInfoResult = UploadUserInfo(_user, objDevice.DeviceID);
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2223"), false, sbText);
                        if (userInfoResult)
                        {
                            // The controller helpers return only a bool and no count, so the %%N%%
                            // placeholder is filled with an empty string.
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2686").Replace("%%N%%", ""), false, sbText);
                        }
                        else
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005").Replace("%%N%%", ""), true, sbText);
                            controllerSuccess = false;
                        }
                    }
                    if (is_Card)
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2257"), false, sbText);
                        cardResult = UploadUserCard(_user, objDevice.DeviceID);
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2674"), false, sbText);
                        if (cardResult)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2686").Replace("%%N%%", ""), false, sbText);
                        }
                        else
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005").Replace("%%N%%", ""), true, sbText);
                            controllerSuccess = false;
                        }
                    }
                    if (is_FP)
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1185"), false, sbText);
                        fpResult = UploadUserFP(_user, objDevice.DeviceID, objDevice.DeviceName);
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1015"), false, sbText);
                        if (fpResult)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2686").Replace("%%N%%", ""), false, sbText);
                        }
                        else
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005").Replace("%%N%%", ""), true, sbText);
                            controllerSuccess = false;
                        }
                    }
                    // The access result is reported, but a failure here does not clear
                    // controllerSuccess.
                    if (is_Access)
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2694"), false, sbText);
                        accessResult = UploadAccess(_user, objDevice.DeviceID, dTableAccess);
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("KO08"), false, sbText);
                        if (accessResult)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2686").Replace("%%N%%", ""), false, sbText);
                        }
                        else
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                        }
                    }
                    // Counts one device-level error when any user-info, card or fingerprint step
                    // failed.
                    if (!controllerSuccess)
                    {
                        deviceProcessErrorCount++;
                    }
                    // Time access is uploaded only when Device_CheckExistedAccessGroup reports no
                    // access group for this device ID. This check runs whether or not is_Access
                    // was selected.
                    if (!AppLib.lib.clsSQL.Device_CheckExistedAccessGroup(objDevice.DeviceID.ToString()))
                    {
                        UploadTimeAccess(_user, objDevice.DeviceID);
                    }
                    return;
                }
                bool isConnected = false;
                // Mode 10 devices are not contacted through the SDK here. The work is delegated
                // only when isWDMSConnected is true; otherwise an error status is shown and the
                // error count is raised.
                if (objDevice.CommunicationMode == 10)
                {
                    if (isWDMSConnected)
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2783"), false, sbText);
                        // The call is awaited, and all per-category reporting happens inside that
                        // method; none of the local counters change on this path.
                        await UploadUsersToDevice(objDevice, _user, dTableDevAct, dTableAccess, is_UserInfo, is_FP, is_Card, is_Face, is_Photo, is_Access, isKeep);
                    }
                    else
                    {
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1185"), true, sbText);
                        deviceProcessErrorCount++;
                    }
                }
                else
                {
                    // A new SDK object is created for each call of this method, and it is released
                    // at the end of the direct branch.
                    zkemkeeper.CZKEMClass zkDevice = new zkemkeeper.CZKEMClass();
                    DeviceSysInfo deviceSysInfo = new DeviceSysInfo();
                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("MT011"), false, sbText);
                    isConnected = AppLib.lib.clsFuncs.ConnectDevice(zkDevice, objDevice);
                    if (isConnected)
                    {
                        string sSerialNumber = "";
                        // The serial number is read by machine number and then checked against the
                        // activation table for this device ID.
                        zkDevice.GetSerialNumber(objDevice.MachineNo, out sSerialNumber);
                        // If activation fails, the method disconnects before returning, so nothing
                        // is deleted or uploaded on an unactivated device.
                        if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(dTableDevAct, objDevice.DeviceID, sSerialNumber))
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("MT005"), true, sbText);
                            zkDevice.Disconnect();
                            deviceProcessErrorCount++;
                            return;
                        }
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE192"), false, sbText);
                        // When the setting is on, the device is disabled while it is being
                        // written. It is re-enabled just before disconnecting, after RefreshData.
                        if (AppLib.IngressLib.SystemSettings.IsEnableDeviceWorkingStatus)
                        {
                            zkDevice.EnableDevice(objDevice.MachineNo, false);
                        }
                        string firmVer = string.Empty;
                        string faceFunOn = string.Empty;
                        string supportSC = string.Empty;
                        string cardFun = string.Empty;
                        string funOn = string.Empty;
                        string zkfpVersion = string.Empty;
                        // Each option is read as a string and compared to exact literals below. An
                        // option the device does not report leaves the empty string in place, so
                        // the related flag stays false.
                        zkDevice.GetSysOption(objDevice.MachineNo, "FirmVer", out firmVer);
                        zkDevice.GetSysOption(objDevice.MachineNo, "FaceFunOn", out faceFunOn);
                        zkDevice.GetSysOption(objDevice.MachineNo, "IsSupportSC", out supportSC);
                        zkDevice.GetSysOption(objDevice.MachineNo, "CardFun", out cardFun);
                        zkDevice.GetSysOption(objDevice.MachineNo, "FunOn", out funOn);
                        zkDevice.GetSysOption(objDevice.MachineNo, "ZKFPVersion", out zkfpVersion);
                        // The chained assignment stores the TFT result both on objDevice and in
                        // deviceSysInfo.isColorScreen. That flag then picks between the SSR
                        // string-ID calls and the older integer-ID calls.
                        objDevice.TFTMachine = deviceSysInfo.isColorScreen = zkDevice.IsTFTMachine(objDevice.MachineNo);
                        // This is an exact string comparison, spacing included. Any other firmware
                        // string leaves isFMMDevice false, which selects SSR_DeleteEnrollDataExt
                        // in the fingerprint deletion below.
                        deviceSysInfo.isFMMDevice = firmVer == "Ver 6.2.0  Apr  9 2018";
                        deviceSysInfo.isSupportFace = faceFunOn == "1";
                        // A device counts as card-capable if either IsSupportSC or CardFun reads
                        // "1".
                        deviceSysInfo.isSupportCard = (supportSC == "1" || cardFun == "1") ? true : false;
                        deviceSysInfo.isCardOnly = funOn == "1";
                        deviceSysInfo.isFPVer10 = zkfpVersion == "10.0";
                        // When existing data is not kept, each selected category is cleared for
                        // each user before the upload. Categories the device does not support
                        // (faces without FaceFunOn, cards without card support, photos on
                        // non-colour devices) are skipped.
                        if (!isKeep)
                        {
                            foreach (AppLib.model.ObjUserInfo userInfo in _user)
                            {
                                if (is_UserInfo)
                                {
                                    // Colour-screen devices take the user ID as a string.
                                    // Monochrome devices take the numeric value produced by
                                    // clsCommon.ToInt.
                                    if (deviceSysInfo.isColorScreen)
                                    {
                                        zkDevice.SSR_DeleteEnrollData(objDevice.MachineNo, userInfo.sUserID, 12);
                                    }
                                    else
                                    {
                                        zkDevice.DeleteEnrollData(objDevice.MachineNo, AppLib.lib.clsCommon.ToInt(userInfo.sUserID), 1, 12);
                                    }
                                }
                                if (is_FP)
                                {
                                    // Fingerprints are deleted only when FunOn reads "1"
                                    // (isCardOnly). For example, with is_FP true and isCardOnly
                                    // false, no fingerprint data is deleted before the upload.
                                    if (deviceSysInfo.isCardOnly)
                                    {
                                        if (deviceSysInfo.isColorScreen)
                                        {
                                            // On colour devices, the exact firmware match above
                                            // chooses SSR_DeleteEnrollData over
                                            // SSR_DeleteEnrollDataExt. Both are called with the
                                            // same fixed code 13.
                                            if (deviceSysInfo.isFMMDevice)
                                            {
                                                zkDevice.SSR_DeleteEnrollData(objDevice.MachineNo, userInfo.sUserID, 13);
                                            }
                                            else
                                            {
                                                zkDevice.SSR_DeleteEnrollDataExt(objDevice.MachineNo, userInfo.sUserID, 13);
                                            }
                                        }
                                        else
                                        {
                                            zkDevice.DeleteEnrollData(objDevice.MachineNo, AppLib.lib.clsCommon.ToInt(userInfo.sUserID), 1, 11);
                                        }
                                    }
                                }
                                if (is_Face && deviceSysInfo.isSupportFace)
                                {
                                    zkDevice.DelUserFace(objDevice.MachineNo, userInfo.sUserID, 50);
                                }
                                // A card is removed by reading the user's current record, clearing
                                // the SDK card buffer, and writing the same name, password,
                                // privilege and enabled flag back. The user stays on the device
                                // without a card. If the user is not found on the device, nothing
                                // is written.
                                if (is_Card && deviceSysInfo.isSupportCard)
                                {
                                    if (deviceSysInfo.isColorScreen)
                                    {
                                        if (zkDevice.SSR_GetUserInfo(objDevice.MachineNo, userInfo.sUserID, out userName, out password, out privilege, out enabled))
                                        {
                                            zkDevice.SetStrCardNumber("");
                                            zkDevice.SSR_SetUserInfo(objDevice.MachineNo, userInfo.sUserID, userName, password, privilege, enabled);
                                        }
                                    }
                                    else if (zkDevice.GetUserInfo(objDevice.MachineNo, AppLib.lib.clsCommon.ToInt(userInfo.sUserID), ref userName, ref password, ref privilege, ref enabled))
                                    {
                                        zkDevice.SetStrCardNumber("");
                                        zkDevice.SetUserInfo(objDevice.MachineNo, AppLib.lib.clsCommon.ToInt(userInfo.sUserID), userName, password, privilege, enabled);
                                    }
                                }
                                // Photos are removed by file name, built as the user ID followed
                                // by ".jpg", and only on colour-screen devices.
                                if (is_Photo && deviceSysInfo.isColorScreen)
                                {
                                    zkDevice.DeleteUserPhoto(objDevice.MachineNo, userInfo.sUserID + ".jpg");
                                }
                            }
                        }
                        // The snapshot is taken unless both user info and cards are selected. For
                        // example, is_UserInfo true with is_Card false fills userTable; both true
                        // leaves it empty when it reaches UploadAllUsers.
                        if (!is_UserInfo || !is_Card)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2724"), false, sbText);
                            if (deviceSysInfo.isColorScreen)
                            {
                                for (int j = 0; j < _user.Count; j++)
                                {
                                    AppLib.model.ObjUserInfo colorUser = _user[j];
                                    // Users the device does not hold produce no row, so userTable
                                    // can have fewer rows than _user.
                                    if (zkDevice.SSR_GetUserInfo(objDevice.MachineNo, colorUser.sUserID, out userName, out password, out privilege, out enabled))
                                    {
                                        if (deviceSysInfo.isSupportCard)
                                        {
                                            // GetStrCardNumber reads the card number of the user
                                            // just fetched by SSR_GetUserInfo, so the two calls
                                            // must stay in this order.
                                            zkDevice.GetStrCardNumber(out strCardNumber);
                                        }
                                        System.Data.DataRow colorRow = userTable.NewRow();
                                        colorRow["StaffNo"] = colorUser.sUserID;
                                        colorRow["CardNumber"] = strCardNumber;
                                        colorRow["Name"] = userName;
                                        colorRow["Privilege"] = password;
                                        colorRow["Password"] = privilege;
                                        colorRow["Enabled"] = enabled;
                                        userTable.Rows.Add(colorRow);
                                    }
                                }
                            }
                            else
                            {
                                for (int k = 0; k < _user.Count; k++)
                                {
                                    AppLib.model.ObjUserInfo monoUser = _user[k];
                                    if (zkDevice.GetUserInfo(objDevice.MachineNo, AppLib.lib.clsCommon.ToInt(monoUser.sUserID), ref userName, ref password, ref privilege, ref enabled))
                                    {
                                        if (deviceSysInfo.isSupportCard)
                                        {
                                            // The monochrome loop mirrors the colour loop, but
                                            // looks users up by integer ID through GetUserInfo.
                                            zkDevice.GetStrCardNumber(out strCardNumber);
                                        }
                                        System.Data.DataRow monoRow = userTable.NewRow();
                                        monoRow["StaffNo"] = monoUser.sUserID;
                                        monoRow["CardNumber"] = strCardNumber;
                                        monoRow["Name"] = userName;
                                        monoRow["Privilege"] = password;
                                        monoRow["Password"] = privilege;
                                        monoRow["Enabled"] = enabled;
                                        userTable.Rows.Add(monoRow);
                                    }
                                }
                            }
                        }
                        // Builds a label such as "A / C / " from the selected categories.
                        // Remove(Length - 2, 2) then strips the final "/ ", leaving "A / C " for
                        // the status line.
                        string statusText = string.Empty;
                        statusText += (is_FP ? (AppLib.lib.clsFuncs.PopulateMultilangual("DE470") + " / ") : "");
                        statusText += (is_UserInfo ? (AppLib.lib.clsFuncs.PopulateMultilangual("KO02") + " / ") : "");
                        statusText += (is_Card ? (AppLib.lib.clsFuncs.PopulateMultilangual("DE2258") + " / ") : "");
                        if (statusText != string.Empty)
                        {
                            statusText = statusText.Remove(statusText.Length - 2, 2);
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2225") + " " + statusText, false, sbText);
                        }
                        // UploadAllUsers handles user info, cards and fingerprints in one pass
                        // over the open connection. Its return value is the user-info result.
                        // cardResult, fpResult and all six counters are written back through ref
                        // parameters.
                        userInfoResult = UploadAllUsers(_user, objDevice, deviceSysInfo, zkDevice, is_UserInfo, is_Card, is_FP, ref cardResult, ref fpResult, userTable, ref userUploadedCount, ref userFailedCount, ref cardUploadedCount, ref cardFailedCount, ref fpUploadedCount, ref fpFailedCount);
                        if (statusText != string.Empty)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2445").Replace("%%N%%", statusText), false, sbText);
                        }
                        statusText = "";
                        if (is_UserInfo)
                        {
                            if (userInfoResult)
                            {
                                // With no failures, a single "uploaded N" message is shown;
                                // otherwise the uploaded count and the failed count are joined.
                                // For example, 8 uploaded and 2 failed shows both numbers.
                                statusText = ((userFailedCount == 0) ? AppLib.lib.clsFuncs.PopulateMultilangual("DE2684").Replace("%%N%%", userUploadedCount.ToString()) : (AppLib.lib.clsFuncs.PopulateMultilangual("DE2224").Replace("%%N%%", userUploadedCount.ToString()) + " " + AppLib.lib.clsFuncs.PopulateMultilangual("DE2221").Replace("%%N%%", userFailedCount.ToString())));
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, statusText, false, sbText);
                            }
                            else
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                            }
                        }
                        // Any card actually uploaded makes the card step count as a success, even
                        // if the helper reported false.
                        if (cardUploadedCount > 0)
                        {
                            cardResult = true;
                        }
                        // The card and fingerprint reports follow the same pattern as user info: a
                        // count message on success, an error-flagged DE1005 line otherwise.
                        if (is_Card)
                        {
                            if (cardResult)
                            {
                                statusText = ((cardFailedCount == 0) ? AppLib.lib.clsFuncs.PopulateMultilangual("DE2686").Replace("%%N%%", cardUploadedCount.ToString()) : (AppLib.lib.clsFuncs.PopulateMultilangual("DE2223").Replace("%%N%%", cardUploadedCount.ToString()) + " " + AppLib.lib.clsFuncs.PopulateMultilangual("DE2221").Replace("%%N%%", cardFailedCount.ToString())));
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, statusText, false, sbText);
                            }
                            else
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                            }
                        }
                        if (is_FP)
                        {
                            if (fpResult)
                            {
                                statusText = ((fpFailedCount == 0) ? AppLib.lib.clsFuncs.PopulateMultilangual("DE2687").Replace("%%N%%", fpUploadedCount.ToString()) : (AppLib.lib.clsFuncs.PopulateMultilangual("DE2222").Replace("%%N%%", fpUploadedCount.ToString()) + " " + AppLib.lib.clsFuncs.PopulateMultilangual("DE2221").Replace("%%N%%", fpFailedCount.ToString())));
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, statusText, false, sbText);
                            }
                            else
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                            }
                        }
                        // Face templates are uploaded after the user records, over the same
                        // connection and with the capability flags read earlier.
                        if (is_Face)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2252"), false, sbText);
                            faceResult = UploadFaceTemplate(_user, objDevice, deviceSysInfo, zkDevice, ref faceUploadedCount, ref faceFailedCount);
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE690"), false, sbText);
                            if (faceResult)
                            {
                                statusText = ((faceFailedCount == 0) ? AppLib.lib.clsFuncs.PopulateMultilangual("DE2746").Replace("%%N%%", faceUploadedCount.ToString()) : (AppLib.lib.clsFuncs.PopulateMultilangual("DE2220").Replace("%%N%%", faceUploadedCount.ToString()) + " " + AppLib.lib.clsFuncs.PopulateMultilangual("DE2221").Replace("%%N%%", faceFailedCount.ToString())));
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, statusText, false, sbText);
                            }
                            else
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                            }
                        }
                        // Photos follow faces. The helper reports its own uploaded and failed
                        // counts by ref.
                        if (is_Photo)
                        {
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2248"), false, sbText);
                            photoResult = UploadUserPhoto(_user, objDevice, deviceSysInfo, zkDevice, ref photoUploadedCount, ref photoFailedCount);
                            exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1178"), false, sbText);
                            if (photoResult)
                            {
                                statusText = ((photoFailedCount == 0) ? AppLib.lib.clsFuncs.PopulateMultilangual("DE2745").Replace("%%N%%", photoUploadedCount.ToString()) : (AppLib.lib.clsFuncs.PopulateMultilangual("DE2225").Replace("%%N%%", photoUploadedCount.ToString()) + " " + AppLib.lib.clsFuncs.PopulateMultilangual("DE2221").Replace("%%N%%", photoFailedCount.ToString())));
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, statusText, false, sbText);
                            }
                            else
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                            }
                        }
                        // The wording of the start and end messages depends on whether
                        // SoftwareType is ACCESS. The upload call itself is the same for both.
                        if (is_Access)
                        {
                            if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.ACCESS)
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1174"), false, sbText);
                            }
                            else
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("MT033"), false, sbText);
                            }
                            // Fills four counters: users in the upload, access already present,
                            // access uploaded successfully, and access not uploaded.
                            accessResult = ExportUserToDeviceTimeZone(_user, objDevice, deviceSysInfo, dTableAccess, zkDevice, ref userAccessInUploadCount, ref objectAccessAlreadyHaveCount, ref userAccessSuccessUploadCount, ref objectAccessDoNotUpload);
                            if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.ACCESS)
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2746"), false, sbText);
                            }
                            else
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("MT008"), false, sbText);
                            }
                            if (accessResult)
                            {
                                // Only non-ACCESS software shows the extra line comparing users in
                                // the upload with those that already had access. Both software
                                // types then get the uploaded / not-uploaded summary.
                                if (AppLib.IngressLib.SystemSettings.SoftwareType != AppLib.TypeOfSoftware.ACCESS)
                                {
                                    statusText = ((objectAccessAlreadyHaveCount == 0) ? AppLib.lib.clsFuncs.PopulateMultilangual("DE2690").Replace("%%N%%", userAccessInUploadCount.ToString()) : (AppLib.lib.clsFuncs.PopulateMultilangual("DE1020").Replace("%%N%%", userAccessInUploadCount.ToString()) + " " + AppLib.lib.clsFuncs.PopulateMultilangual("DE2221").Replace("%%N%%", objectAccessAlreadyHaveCount.ToString())));
                                    exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, statusText, false, sbText);
                                }
                                statusText = ((objectAccessDoNotUpload != 0) ? (AppLib.lib.clsFuncs.PopulateMultilangual("MT009").Replace("%%N%%", userAccessSuccessUploadCount.ToString()) + " " + AppLib.lib.clsFuncs.PopulateMultilangual("DE2221").Replace("%%N%%", objectAccessDoNotUpload.ToString())) : AppLib.lib.clsFuncs.PopulateMultilangual("MT028").Replace("%%N%%", userAccessSuccessUploadCount.ToString()));
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, statusText, false, sbText);
                            }
                            else if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.ACCESS)
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                            }
                            else
                            {
                                exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                            }
                        }
                        // Changes are refreshed before the device is re-enabled and disconnected.
                        // This runs whatever the outcome of the individual steps, as long as no
                        // exception was thrown.
                        zkDevice.RefreshData(objDevice.MachineNo);
                        zkDevice.EnableDevice(objDevice.MachineNo, true);
                        zkDevice.Disconnect();
                        // Success depends only on the failure counters; the boolean step results
                        // and the access counts are not checked. For example, a single face
                        // failure (faceFailedCount = 1) makes the device count as failed even if
                        // every other step succeeded.
                        if (userFailedCount == 0 && cardFailedCount == 0 && fpFailedCount == 0 && faceFailedCount == 0 && photoFailedCount == 0)
                        {
                            uploadSuccess = true;
                        }
                        if (!uploadSuccess)
                        {
                            deviceProcessErrorCount++;
                        }
                        // The final per-device completion message is written after the device has
                        // been disconnected.
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE2251"), false, sbText);
                        sSerialNumber = null;
                        firmVer = null;
                        faceFunOn = null;
                        supportSC = null;
                        cardFun = null;
                        funOn = null;
                        zkfpVersion = null;
                        statusText = null;
                    }
                    else
                    {
                        // Connection failure: nothing is deleted or uploaded, and one error is
                        // counted.
                        exportToDevice.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("DE1005"), true, sbText);
                        deviceProcessErrorCount++;
                    }
                    // The SDK and capability references are dropped, and the method returns on
                    // every non-exception path through the direct branch.
                    zkDevice = null;
                    deviceSysInfo = null;
                    return;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is logged with the module name, this class name and the label
                // Thread_UploadUserInfo, and is then swallowed. Steps after the failing one do not
                // run, and the caller sees a normal completion.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winUploadUser", "Thread_UploadUserInfo", ex.ToString());
            }
        }
    }
}
