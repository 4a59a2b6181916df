/*
 * Removes the users listed in dtUserRemove from the selected device, as the handler for the
 * window's OK button. The IsChecked_ flags choose which kinds of data go: user info, fingerprint,
 * card, face or access. The device's settings pick one of four paths. Controller devices
 * (ControllerFlag "1") queue commands through AppLib.core.Client and poll their status.
 * CommunicationMode 10 works user by user through WDMSapi, mode 12 sends one ADMSapi request, and
 * any other device is driven directly through a CZKEMClass connection. Every path reports progress
 * through ShowCurrentUpdateStatus into sb, and the WDMS and standalone paths also add to
 * total_errors.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using zkemkeeper;
using DevExpress.Xpf.Core;
using AppLib.Data.api;

namespace Ingress.User
{
    public partial class DeleteFromDevice2 : DXWindow
    {
        /// <summary>
        /// This is an async void event handler, so callers cannot await it. Only the WDMS and ADMS
        /// paths await anything. The controller and standalone paths run start to finish on the
        /// thread that raised the click, including their one-second sleeps and device SDK calls.
        /// </summary>
        private async void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from any path lands in the single catch at the end of the method. That
            // catch only writes the error log, so the window gets no status line and total_errors
            // is not changed.
            try
            {
                // The device-validity check comes first and ends the click on failure. This
                // failure is shown with the error flag but is not counted in total_errors.
                if (!AppLib.lib.clsFuncs.IsValidDevice(objDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Failed: Invalid Location Device."), true, sb);
                }
                else if (objDevice.ControllerFlag == "1")
                {
                    // In the controller path, listUserID holds comma-joined batches of user IDs.
                    // strCommand collects the command values returned by the Client helpers, and i
                    // and count_userID drive the batching.
                    var listUserID = new List<string>();
                    var userID = "";
                    var strCommand = "";
                    var i = 1;
                    var count_userID = 1;
                    // Worked trace of the batching: count_userID starts at 1 and goes up after
                    // every row, so a batch is closed when it reaches 500, which is after 499 IDs.
                    // Both counters are then reset to 1. With 1,000 rows the batches hold 499, 499
                    // and 2 IDs.
                    foreach (System.Data.DataRow row in dtUserRemove.Rows)
                    {
                        // i == 1 marks the first ID of a batch. That ID is prefixed with a single
                        // space, and each later one with a comma, so rows 7, 8 and 9 give "
                        // 7,8,9".
                        if (i != 1)
                            userID += "," + row[clsUSERINFO.Fields.USERID.ToString()].ToString();
                        else
                            userID = @" " + row[clsUSERINFO.Fields.USERID.ToString()].ToString();
                        i++;
                        count_userID++;

                        if (count_userID == 500)
                        {
                            listUserID.Add(userID);
                            userID = "";
                            // Resetting i to 1 here makes the next row start a fresh string, with
                            // a space prefix, instead of appending a comma to the batch just
                            // stored.
                            count_userID = i = 1;
                        }
                    }
                    // This stores the last, partly filled batch. With an empty dtUserRemove,
                    // listUserID stays empty and no commands are built below.
                    if (userID != string.Empty) listUserID.Add(userID);

                    // When the user-info option is checked, it replaces the fingerprint, card and
                    // access options in this path. Those three run only in the else branch.
                    if (IsChecked_userinfo)
                    {
                        foreach (var ID in listUserID)
                        {
                            // Each batch produces three command values, for user info, fingerprint
                            // and authorization. Each value is appended with a trailing comma,
                            // which becomes the split point below.
                            strCommand += AppLib.core.Client.Client_DelUserInfo(objDevice.DeviceID, ID) + ",";
                            strCommand += AppLib.core.Client.Client_DelUserFP(objDevice.DeviceID, ID) + ",";
                            strCommand += AppLib.core.Client.Client_DelUserAuthorize(objDevice.DeviceID, ID) + ",";
                        }
                        // This drops the final trailing comma so that Split gives no empty last
                        // element. If no batches exist, strCommand stays empty.
                        strCommand = strCommand != string.Empty ? strCommand.Remove(strCommand.Length - 1, 1) : strCommand;

                        // The last element after the split is the authorization command of the
                        // last batch. Only that value is checked for the no-communication marker
                        // and then polled. With an empty strCommand, the split gives a single
                        // empty string.
                        var strCommands = strCommand.Split(',');
                        // ErrorNoDeviceCommunication is the value a Client call returns in place
                        // of a command when it cannot reach the device. In that case nothing is
                        // sent to the server and the failure line at the else branch is shown.
                        if (strCommands[strCommands.Length - 1] != ErrorNoDeviceCommunication)
                        {

                            // This asks the server to process the commands queued for this device.
                            // It has to follow the Client_Del calls, since those create the
                            // commands it works through.
                            MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));

                            // status starts at 1 only so the loop is entered. ClientCmd_GetStatus
                            // then replaces it on every pass.
                            var status = 1;
                            // The loop keeps polling while the status is positive and ends at zero
                            // or below. A negative end value is treated as failure on the next
                            // status line, and zero as success. There is no time limit: the loop
                            // runs for as long as the status stays positive.
                            while (status > 0)
                            {
                                status = AppLib.lib.clsSQL.ClientCmd_GetStatus(strCommands[strCommands.Length - 1]);
                                // The one-second sleep paces the polling. It blocks the thread
                                // running this handler between reads.
                                System.Threading.Thread.Sleep(1000);
                            }

                            // The same status < 0 test picks both the message text and the error
                            // flag, so the two always agree.
                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(status < 0 ? "Failed: No Device Communication." : "Successfully Removed user(s)."), status < 0, sb);
                        }
                        else
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Failed: No Device Communication."), true, sb);
                        }
                    }
                    else
                    {
                        if (IsChecked_fingerprint)
                        {
                            // strCommand is overwritten on every pass, so after the loop it holds
                            // only the value returned for the last batch. That is the value
                            // compared and polled below. With no batches it is still the empty
                            // string it started with.
                            foreach (var ID in listUserID)
                            {
                                strCommand = AppLib.core.Client.Client_DelUserFP(objDevice.DeviceID, ID);
                            }

                            // This branch compares against CMD_NO_CONNECTION, while the user-info
                            // branch above compares against ErrorNoDeviceCommunication.
                            if (strCommand != CMD_NO_CONNECTION)
                            {

                                // The server is asked to process this device's commands again for
                                // this option. Each checked option gets its own send, poll and
                                // status line.
                                MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));

                                var status = 1;
                                while (status > 0)
                                {
                                    status = AppLib.lib.clsSQL.ClientCmd_GetStatus(strCommand);
                                    System.Threading.Thread.Sleep(1000);
                                }

                                // The status line is built from two translated pieces: the action
                                // label and a success or failure label chosen by status < 0.
                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(LANG_DELETE_VERIFICATION_DATA) + " " + AppLib.lib.clsFuncs.PopulateMultilangual(status < 0 ? LANG_FAILED_COMMAND : LANG_SUCCESSFULLY_COMMAND), status < 0, sb);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(LANG_DELETE_VERIFICATION_DATA) + " " + AppLib.lib.clsFuncs.PopulateMultilangual(LANG_FAILED_COMMAND), true, sb);
                            }


                        }
                        // The card and access blocks are independent ifs after the fingerprint
                        // block. One click can therefore run all three in turn, each with its own
                        // server send and poll.
                        if (IsChecked_card)
                        {
                            // listUserID is replaced here by the entries that
                            // Controller_RemoveCardNumberFromDataTable builds from dtUserRemove.
                            // Each entry is passed to Client_SetUserInfo instead of a delete call.
                            listUserID = AppLib.lib.clsFuncs.Controller_RemoveCardNumberFromDataTable(dtUserRemove);
                            foreach (var _userData in listUserID)
                            {
                                // As in the fingerprint block, only the value returned for the
                                // last entry stays in strCommand for the check and the poll.
                                strCommand = AppLib.core.Client.Client_SetUserInfo(objDevice.DeviceID, _userData);
                            }

                            if (strCommand != CMD_NO_CONNECTION)
                            {

                                MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));

                                var status = 1;
                                while (status > 0)
                                {
                                    status = AppLib.lib.clsSQL.ClientCmd_GetStatus(strCommand);
                                    System.Threading.Thread.Sleep(1000);
                                }

                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(LANG_REMOVE_CARD) + " " + AppLib.lib.clsFuncs.PopulateMultilangual(status < 0 ? LANG_FAILED_COMMAND : LANG_SUCCESSFULLY_COMMAND), status < 0, sb);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(LANG_REMOVE_CARD) + " " + AppLib.lib.clsFuncs.PopulateMultilangual(LANG_FAILED_COMMAND), true, sb);
                            }


                        }
                        if (IsChecked_access)
                        {
                            // listUserID is replaced again, this time by
                            // Controller_DelUserAuthorizeFromDataTable_Batch. Each of its entries
                            // goes to Client_SetUserAuthorize.
                            listUserID = AppLib.lib.clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dtUserRemove);
                            foreach (var _userData in listUserID)
                            {
                                strCommand = AppLib.core.Client.Client_SetUserAuthorize(objDevice.DeviceID, _userData);
                            }

                            if (strCommand != CMD_NO_CONNECTION)
                            {

                                MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));

                                var status = 1;
                                while (status > 0)
                                {
                                    status = AppLib.lib.clsSQL.ClientCmd_GetStatus(strCommand);
                                    System.Threading.Thread.Sleep(1000);
                                }

                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(LANG_RESET_USER_ACCESS) + " " + AppLib.lib.clsFuncs.PopulateMultilangual(status < 0 ? LANG_FAILED_COMMAND : LANG_SUCCESSFULLY_COMMAND), status < 0, sb);
                            }
                            else
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(LANG_RESET_USER_ACCESS) + " " + AppLib.lib.clsFuncs.PopulateMultilangual(LANG_FAILED_COMMAND), true, sb);
                            }
                        }
                    }

                }
                else if (objDevice.CommunicationMode == 10)   //** ZK_BIOBRIDGE/WDMS
                {
                    #region WDMS

                    var loggedIn = false;
                    // userRemoved is shared across all rows and all options in the WDMS path. It
                    // becomes true once any branch below sets it, and the check after the loop
                    // reads it.
                    var userRemoved = false;
                    // uid keeps the ID of the current row. The per-user status messages use it in
                    // place of the #UID token.
                    var uid = "";
                    ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(LANG_LOGIN_ONGOING), false, sb);
                    // The login status line is shown before ConnectWDMS is awaited, so the user
                    // sees it during the wait. A failed login goes to the else branch, which
                    // counts one error.
                    if (await ConnectWDMS())
                    {
                        loggedIn = true;
                        // In the WDMS path, activation is checked against the SerialNo stored on
                        // objDevice. The standalone path instead reads the serial from the
                        // hardware.
                        if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, objDevice.SerialNo))
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Failed: Invalid serial number."), true, sb); ;
                            total_errors += 1;
                        }
                        else
                        {
                            #region get area
                            // area stays empty when WDMSapi.GetDevice returns null or no rows. It
                            // is only used later, when a user belongs to several areas.
                            var area = String.Empty;
                            // The using block disposes the device table as soon as the area value
                            // has been copied out of its first row.
                            using (var dtDevice = await WDMSapi.GetDevice(objDevice.SerialNo))
                            {
                                if (dtDevice != null && dtDevice.Rows.Count > 0)
                                {
                                    area = dtDevice.Rows[0]["area"].ToString();
                                }
                            }
                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Removing user(s) ongoing. Please wait..."), false, sb);
                            #endregion

                            #region Removal of Users

                            foreach (System.Data.DataRow row in dtUserRemove.Rows)
                            {
                                uid = row[clsUSERINFO.Fields.USERID.ToString()].ToString();
                                // Each row triggers its own WDMS lookup, asking for up to 100
                                // matches. Only results[0] is used by every branch below.
                                var results = await WDMSapi.GetUserInfoAsync_list(uid, 100);

                                #region Remove user info
                                // User info excludes the other options here as well. If it is
                                // checked, the fingerprint, card and face branches are skipped for
                                // every row.
                                if (IsChecked_userinfo)
                                {
                                    // If no WDMS record matches the ID, nothing is changed for
                                    // that user. The success message below is still shown.
                                    if (results.Count > 0)
                                    {
                                        //if has more than 1 area, remove area & do not remove user info                        
                                        if (results[0].area.Count > 1)
                                        {
                                            results[0].area.Remove(AppLib.lib.clsCommon.ToInt(area));
                                            // The update model copies every other field from the
                                            // existing record, so the only change sent to WDMS is
                                            // the reduced area list.
                                            var post = new WDMS_User_Update_Model();
                                            post.area = results[0].area;
                                            post.card = results[0].card;
                                            post.emp_name = results[0].emp_name;
                                            post.password = results[0].password;
                                            post.privilege = results[0].privilege;
                                            post.verify = results[0].verify;
                                            // userRemoved is set only when SetUserInfo returns
                                            // true. The same rule holds for DeleteUser below.
                                            if (await WDMSapi.SetUserInfo(results[0].id.ToString(), post))
                                                userRemoved = true;
                                        }
                                        //has 1 area only, delete user in database
                                        else
                                        {
                                            if (await WDMSapi.DeleteUser(results[0].id.ToString()))
                                                userRemoved = true;
                                        }
                                    }
                                    // This message is shown whenever the user-info option is
                                    // checked. It does not depend on whether a record was found or
                                    // the API call returned true.
                                    ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Successfully removed UserInfo for User ID: #UID.").Replace("#UID", uid), false, sb);
                                }

                                #endregion Remove user info
                                else
                                {
                                    #region Remove user fingerprint
                                    // Fingerprint, card and face are separate ifs inside the else
                                    // branch, so any mix of them runs for each row.
                                    if (IsChecked_fingerprint)
                                    {
                                        if (results.Count > 0)
                                        {
                                            // Firmware is lowered and searched for "ultra". A
                                            // match uses the fingerprint-template endpoint.
                                            // Otherwise the bio-template endpoint is used and rows
                                            // are filtered by their Type column. A null Firmware
                                            // would throw here and end in the catch block.
                                            if (objDevice.Firmware.ToLower().Contains("ultra"))
                                            {
                                                using (var dtFpTemplate = await WDMSapi.GetFpTemplateAsync(results[0].id.ToString(), 100))
                                                {
                                                    if (dtFpTemplate != null && dtFpTemplate.Rows.Count > 0)
                                                    {
                                                        foreach (System.Data.DataRow row_fp in dtFpTemplate.Rows)
                                                        {
                                                            // The result of DeleteUserFp is not used, and the
                                                            // empty body leaves userRemoved untouched for
                                                            // individual template deletes.
                                                            if (await WDMSapi.DeleteUserFp(row_fp["id"].ToString()))
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The same bio-template lookup serves both
                                                // fingerprint and face removal on firmware without
                                                // "ultra". Only the Type value tested differs.
                                                using (var dtBioTemplate = await WDMSapi.GetBioTemplateAsync(results[0].id.ToString(), 100))
                                                {
                                                    if (dtBioTemplate != null && dtBioTemplate.Rows.Count > 0)
                                                    {
                                                        foreach (System.Data.DataRow row_bio in dtBioTemplate.Rows)
                                                        {
                                                            //if not bio1, do not remove
                                                            if (AppLib.lib.clsCommon.ToInt(row_bio["Type"]) == 1)
                                                                if (await WDMSapi.DeleteUserFp(row_bio["id"].ToString()))
                                                                {
                                                                }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // userRemoved is set whenever the fingerprint option runs
                                        // for a row, even if no record or template was found.
                                        userRemoved = true;
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Successfully removed Fingeprint for User ID: #UID").Replace("#UID", uid), false, sb);
                                    }
                                    #endregion Remove user fingerprint

                                    #region Remove user card
                                    // Card removal works through the same SetUserInfo update as
                                    // the area change above, but it replaces the card field
                                    // instead of the area.
                                    if (IsChecked_card)
                                    {
                                        if (results.Count > 0)
                                        {
                                            // Only the card differs from the existing record.
                                            // Area, name, password, privilege and verify are
                                            // copied unchanged.
                                            var post = new WDMS_User_Update_Model();
                                            post.area = results[0].area;
                                            post.card = uid + "1112222";   //** replace the actual card number with the user id plus special characters
                                            post.emp_name = results[0].emp_name;
                                            post.password = results[0].password;
                                            post.privilege = results[0].privilege;
                                            post.verify = results[0].verify;
                                            if (await WDMSapi.SetUserInfo(results[0].id.ToString(), post))
                                                userRemoved = true;
                                        }
                                        // As with user info, the card message is shown even when
                                        // no WDMS record matched.
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Successfully removed Card for User ID: #UID").Replace("#UID", uid), false, sb);
                                    }
                                    #endregion Remove user card

                                    #region Remove user face
                                    if (IsChecked_face)
                                    {
                                        if (results.Count > 0)
                                        {
                                            // Face removal picks its endpoint by the same firmware
                                            // test as fingerprint removal.
                                            if (objDevice.Firmware.ToLower().Contains("ultra"))
                                            {
                                                using (var dtFace = await WDMSapi.GetFaceTemplateAsync(results[0].id.ToString(), 100))
                                                {
                                                    if (dtFace != null && dtFace.Rows.Count > 0)
                                                    {
                                                        foreach (System.Data.DataRow row_face in dtFace.Rows)
                                                        {
                                                            // DeleteUserFace results are not checked, so the
                                                            // success message below does not depend on them.
                                                            if (await WDMSapi.DeleteUserFace(row_face["id"].ToString()))
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                using (var dtBioTemplate = await WDMSapi.GetBioTemplateAsync(results[0].id.ToString(), 100))
                                                {
                                                    if (dtBioTemplate != null && dtBioTemplate.Rows.Count > 0)
                                                    {
                                                        foreach (System.Data.DataRow row_bio in dtBioTemplate.Rows)
                                                        {
                                                            //if not a face template, do not remove
                                                            if (AppLib.lib.clsCommon.ToInt(row_bio["Type"]) == 9)
                                                                if (await WDMSapi.DeleteUserFp(row_bio["id"].ToString()))
                                                                {
                                                                }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Like the fingerprint branch, this sets userRemoved
                                        // unconditionally once the face option runs for a row.
                                        userRemoved = true;
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Successfully removed Face for User ID: #UID").Replace("#UID", uid), false, sb);
                                    }
                                    #endregion Remove user face
                                }
                            }
                            #endregion Removal of Users

                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Checking other devices for users being removed. Please wait..."), false, sb);
                            #region Checking other devices if users being removed are on other devices
                            // userRemoved stays false only when no WDMS update or delete succeeded
                            // and neither the fingerprint nor the face branch ran. For example,
                            // user info alone was checked and no row matched a WDMS record. That
                            // case is shown with the error flag and counted in total_errors.
                            if (!userRemoved)
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Successfully removed user, same user(s) already have been deleted from same device/other device."), true, sb);
                                total_errors += 1;
                            }
                            #endregion
                        }
                        uid = null;
                    }
                    else
                    {
                        ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Failed to login WDMS Server. Please contact your administrator."), true, sb);
                        total_errors += 1;
                    }

                    uid = null;
                    #endregion

                }
                else if (objDevice.CommunicationMode == 12)
                {
                    // The mode-12 path checks activation against the stored SerialNo. On failure
                    // it shows an error line but does not add to total_errors.
                    if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, objDevice.SerialNo))
                    {
                        ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Failed: Invalid serial number."), true, sb);
                    }
                    else
                    {

                        // listUser and listMsg are filled in step, one pin and one prepared
                        // success message per row. The messages are shown only if the single
                        // request below succeeds.
                        List<string> listUser = new List<string>();
                        List<string> listMsg = new List<string>();

                        var userid = string.Empty;
                        foreach (System.Data.DataRow row in dtUserRemove.Rows)
                        {
                            userid = row[clsUSERINFO.Fields.USERID.ToString()].ToString();
                            listUser.Add(userid);
                            listMsg.Add(AppLib.lib.clsFuncs.PopulateMultilangual("Successfully removed user #USERID.").Replace("#USERID", userid));
                        }

                        // One DeleteAreaPersonByPins request covers every row, with the device ID
                        // as its code. The IsChecked_ options are not consulted anywhere in this
                        // path.
                        AppLib.Data.api.AdmsAreaPersonSet admsDelParam = new AdmsAreaPersonSet();
                        admsDelParam.code = objDevice.DeviceID.ToString();
                        admsDelParam.pins = listUser;
                        var delsuccess = await ADMSapi.DeleteAreaPersonByPins(admsDelParam);

                        // The result is all or nothing: either every prepared message is shown, or
                        // a single failure line stands for the whole batch. Neither case changes
                        // total_errors.
                        if (delsuccess)
                        {
                            foreach (var msg in listMsg)
                            {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, msg, false, sb);
                            }
                        }
                        else
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Failed to remove User."), true, sb);
                        }

                        listUser = null;
                        listMsg = null;
                        userid = null;
                        admsDelParam = null;
                    }
                }
                else
                {
                    #region Standalone Devices

                    // A new SDK object is created for each click. bIsDelete holds only the result
                    // of the most recent SDK call that assigned it, and the check after the loop
                    // reads it.
                    var axCZKEM1 = new CZKEMClass();
                    var bIsConnected = false;
                    var bIsTFT = false;
                    var bIsDelete = false;

                    // sName, sPassword, iPrivilege and bEnabled receive a user's stored details
                    // during card removal. The same details are then written back to the device.
                    var sName = "";
                    var sPassword = "";
                    var iPrivilege = 0;
                    var bEnabled = false;

                    ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Connecting to device. Please wait..."), false, sb);
                    // ConnectDevice uses objDevice's connection settings. Every SDK call below
                    // depends on this connection.
                    bIsConnected = AppLib.lib.clsFuncs.ConnectDevice(axCZKEM1, objDevice);

                    if (bIsConnected)
                    {
                        // check if device is activated
                        #region DEVICE ACTIVATION
                        var _response = "";
                        // The serial number is read from the connected hardware and validated
                        // against DeviceID. On failure the device is disconnected before the
                        // method ends. The device has not been disabled at that point, so nothing
                        // needs re-enabling.
                        axCZKEM1.GetSerialNumber(objDevice.MachineNo, out _response);

                        if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, _response))
                        {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Unregistered Serial. Please contact your administrator."), true, sb);
                            axCZKEM1.Disconnect();
                            total_errors += 1;
                        }
                        else
                        {
                            #endregion

                            String sdwSerialNumber = string.Empty;
                            String sUserAccessControl = string.Empty;
                            String sFPVersion = string.Empty;
                            String sFaceVersion = string.Empty;
                            String sAccFun = string.Empty;
                            String sDmFunOn = string.Empty;

                            // These options are read once per connection and gate each kind of
                            // delete below. ~ZKFPVersion picks the user-info delete call on TFT
                            // devices. The "Face" value, stored in sAccFun, skips fingerprint
                            // deletion when it is "-1". ~ZKFaceVersion gates face deletion.
                            // ~DmFunOn gates access changes. Card removal runs only when ~SN or
                            // ~AccFun comes back empty.
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~ZKFPVersion", out sFPVersion);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~ZKFaceVersion", out sFaceVersion);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~SN", out sdwSerialNumber);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~AccFun", out sUserAccessControl);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "Face", out sAccFun);
                            axCZKEM1.GetSysOption(objDevice.MachineNo, "~DmFunOn", out sDmFunOn);

                            // The TFT test picks between the string-ID SSR_ calls and the
                            // integer-ID calls for every row.
                            bIsTFT = axCZKEM1.IsTFTMachine(objDevice.MachineNo);

                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Successfully disabled device. Please do not interrupt the process..."), false, sb);
                            // The device is disabled only when IsEnableDeviceWorkingStatus is set.
                            // The status line above is shown either way, and EnableDevice(true)
                            // after the loop runs either way.
                            if (AppLib.IngressLib.SystemSettings.IsEnableDeviceWorkingStatus) axCZKEM1.EnableDevice(objDevice.MachineNo, false);


                            #region Process batch delete of users
                            foreach (System.Data.DataRow row in dtUserRemove.Rows)
                            {
                                #region TFT MACHINES
                                if (bIsTFT)
                                {
                                    #region PULL SDK
                                    // TFT devices take the user ID exactly as stored in the row,
                                    // as a string.
                                    var vUserID2 = row[clsUSERINFO.Fields.USERID.ToString()].ToString();

                                    // User info again excludes the other options. Only one delete
                                    // call is made per row when it is checked.
                                    if (IsChecked_userinfo)
                                    {
                                        if (sFPVersion == "9.4") bIsDelete = axCZKEM1.SSR_DeleteEnrollData(objDevice.MachineNo, vUserID2, 12);   //** USER INFO **//
                                        else bIsDelete = axCZKEM1.SSR_DeleteEnrollDataExt(objDevice.MachineNo, vUserID2, 12);   //** USER INFO **//
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Removed user info #USERID").Replace("#USERID", vUserID2), false, sb);
                                    }
                                    else
                                    {
                                        if (IsChecked_fingerprint)
                                        {
                                            // Fingerprint deletion is skipped when the "Face"
                                            // option returned "-1". In that case neither bIsDelete
                                            // nor the status lines change for this option.
                                            if (sAccFun != "-1")
                                            {
                                                bIsDelete = axCZKEM1.SSR_DeleteEnrollDataExt(objDevice.MachineNo, vUserID2, 13);   //** FINGERPRINT **//
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Removed fingerprint template #USERID").Replace("#USERID", vUserID2), false, sb);
                                            }
                                        }

                                        if (IsChecked_card)
                                        {
                                            if (sdwSerialNumber == "" || sUserAccessControl == "")
                                            {
                                                // Card removal reads the user's current details,
                                                // sets the SDK's card string to empty, then writes
                                                // the same details back. SetStrCardNumber has to
                                                // come between the read and SSR_SetUserInfo for the
                                                // empty card to be applied. The message is shown
                                                // even when the read fails.
                                                if (axCZKEM1.SSR_GetUserInfo(objDevice.MachineNo, vUserID2, out sName, out sPassword, out iPrivilege, out bEnabled))
                                                {
                                                    bIsDelete = axCZKEM1.SetStrCardNumber("");

                                                    bIsDelete = axCZKEM1.SSR_SetUserInfo(objDevice.MachineNo, vUserID2, sName, sPassword, iPrivilege, bEnabled);   //** CARD **//
                                                }
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Removed card #USERID").Replace("#USERID", vUserID2), false, sb);
                                            }
                                        }

                                        if (IsChecked_face)
                                        {
                                            // Face deletion runs only when ~ZKFaceVersion returned
                                            // exactly "50".
                                            if (sFaceVersion == "50")
                                            {
                                                bIsDelete = axCZKEM1.DelUserFace(objDevice.MachineNo, vUserID2, 50);   //** FACE **//
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Removed face template #USERID").Replace("#USERID", vUserID2), false, sb);
                                            }

                                        }

                                        if (IsChecked_access)
                                        {
                                            // A non-numeric or empty ~DmFunOn converts to a value
                                            // that fails this test, so access changes are skipped.
                                            if (AppLib.lib.clsCommon.ToInt(sDmFunOn) > 0)
                                            {
                                                // Access is handled by setting the user's group
                                                // rather than deleting data.
                                                bIsDelete = axCZKEM1.SetUserGroup(objDevice.MachineNo, vUserID2, 1);
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Removed access of ID #USERID").Replace("#USERID", vUserID2), false, sb);
                                            }
                                        }
                                    }

                                    #endregion PULL SDK
                                }
                                #endregion TFT MACHINES

                                #region NON TFT MACHINES
                                else
                                {
                                    #region PULL SDK
                                    // Non-TFT devices need an integer ID, so the row value is
                                    // converted with ToInt before every call in this branch.
                                    var vUserID = AppLib.lib.clsCommon.ToInt(row[clsUSERINFO.Fields.USERID.ToString()]);

                                    // The non-TFT branch has no face option. A checked face box
                                    // has no effect on these devices.
                                    if (IsChecked_userinfo)
                                    {
                                        bIsDelete = axCZKEM1.DeleteEnrollData(objDevice.MachineNo, vUserID, 1, 12);   //** USER INFO **//
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Deleted data from user info").Replace("#USERID", vUserID.ToString()), false, sb);

                                    }
                                    else
                                    {
                                        if (IsChecked_fingerprint)
                                        {
                                            if (sAccFun != "-1")
                                            {
                                                bIsDelete = axCZKEM1.DeleteEnrollData(objDevice.MachineNo, vUserID, 1, 11);   //** FINGERPRINT **//
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Deleted enroll data from user fp").Replace("#USERID", vUserID.ToString()), false, sb);
                                            }
                                        }


                                        if (IsChecked_card)
                                        {
                                            if (sdwSerialNumber == "" || sUserAccessControl == "")
                                            {
                                                if (axCZKEM1.GetUserInfo(objDevice.MachineNo, vUserID, ref sName, ref sPassword, ref iPrivilege, ref bEnabled))
                                                {
                                                    bIsDelete = axCZKEM1.SetStrCardNumber("");

                                                    bIsDelete = axCZKEM1.SetUserInfo(objDevice.MachineNo, vUserID, sName, sPassword, iPrivilege, bEnabled);   //** CARD **//
                                                }
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Removed card #USERID").Replace("#USERID", vUserID.ToString()), false, sb);
                                            }
                                        }

                                        if (IsChecked_access)
                                        {
                                            if (AppLib.lib.clsCommon.ToInt(sDmFunOn) > 0)
                                            {
                                                // SetUserGroup gets the raw string ID from the row,
                                                // not the converted vUserID used by the other calls
                                                // in this branch.
                                                bIsDelete = axCZKEM1.SetUserGroup(objDevice.MachineNo, row[clsUSERINFO.Fields.USERID.ToString()].ToString(), 1);
                                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Removed access of ID #USERID").Replace("#USERID", vUserID.ToString()), false, sb);
                                            }
                                        }
                                    }

                                    #endregion PULL SDK
                                }
                                #endregion NON TFT MACHINES
                            }


                            // After the loop the device is re-enabled and disconnected, in that
                            // order, so it ends in the enabled state even when it was never
                            // disabled above.
                            axCZKEM1.EnableDevice(objDevice.MachineNo, true);
                            axCZKEM1.Disconnect();


                            ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Successfully enabled device."), false, sb);
                            // bIsDelete reflects only the last SDK call that set it. If no rows
                            // exist or every checked option was skipped by its capability test, it
                            // stays false and this failure is reported.
                            if (!bIsDelete)
                            {
                                // One error is added to total_errors for the whole batch, not one
                                // per user.
                                ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Failed to do action on #COUNT Users, Please contact your system administrator."), true, sb);
                                total_errors += 1;
                            }



                            #endregion
                        }
                    }
                    else
                    {
                        // A failed connection ends the standalone path after a single counted
                        // error. No SDK calls run.
                        ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Unable to connect to device. Please verify device  and connection settings."), true, sb);
                        total_errors += 1;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The log entry records the module name, the window and method names, and the full
                // exception text. The user sees no message for this failure.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DeleteFromDevice2", "btn_OK_Click", ex.ToString());
            }
        }
    }
}
