/*
 * Removes selected users, or parts of their data (user info, fingerprints, face, card number,
 * access rights), from each chosen terminal, and manages the check-box column of the grid the
 * users are picked from. Each DeleteOnDevice overload takes one of two routes. Controller records
 * (ControllerFlag "Y") get queued commands: it batches user IDs, asks Client to create the
 * commands, wakes the server with SendCommandToServer, and polls clsSQL for the command status.
 * Any other record is reached directly through the zkemkeeper SDK: it connects, checks activation,
 * reads system options, then deletes per user. Progress and errors for both routes go through
 * ShowCurrentUpdateStatus with the shared sb. CheckAll, SetViewFlag, SetViewHeaderChecked and
 * chkheader_Checked keep the per-row "col_sts" boxes and the header check box of the first column
 * in step.
 */
using AppLib;
using AppLib.core;
using AppLib.lib;
using AppLib.model;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Ingress.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZkemClass = zkemkeeper.CZKEMClass;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User {
    public partial class DeleteFromDevice2 {

        /// <summary>
        /// Works on one device record and adds one to the caller's intCounter on each failure it
        /// reports: invalid service, failed activation check, failed connection, or a final false
        /// result on the SDK route. A controller failure found by polling, or an exception caught
        /// at the end, only shows or logs a message and leaves the counter as it is. The five
        /// check-box flags choose which data is removed. The userinfo flag excludes all the other
        /// flags on both routes.
        /// </summary>
        private void DeleteOnDevice(DeviceInfo objDevice, DataTable dtUserRemove, Boolean IsChecked_userinfo, Boolean IsChecked_fingerprint, Boolean IsChecked_face, Boolean IsChecked_card, Boolean IsChecked_access, ref int intCounter) {
            try {
                // A device that fails this check is counted as failed and nothing is sent or
                // connected.
                if(!clsFuncs.IsValidDevice(objDevice.DeviceID)) {
                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(AppLib.core.DefaultError.Str_Service_not_valid), true, sb);
                    intCounter++;
                    return;
                }

                // Controller route. Nothing talks to the hardware here. Commands are created
                // through Client and run by the server, and this method only waits for their
                // status.
                if(objDevice.ControllerFlag == "Y") { //controller

                    // Builds comma-separated strings of user IDs, each holding at most 499 IDs, so
                    // one command carries a bounded list.
                    List<String> lst_user = new List<String>();
                    String userIDStr = "", cmdResult = "";
                    int counter = 1, outer_counter = 1;
                    foreach(DataRow row in dtUserRemove.Rows) {
                        if(counter != 1)
                            userIDStr += "," + row[AppLib.CommandCode.ColumnUserID].ToString();
                        else
                            userIDStr = row[AppLib.CommandCode.ColumnUserID].ToString();

                        counter++;
                        outer_counter++;

                        // outer_counter starts at 1 and goes up after each row. It reaches 500
                        // just after the 499th row, so that string is flushed and both counters
                        // return to 1. With 1000 rows this gives batches of 499, 499 and 2.
                        if(outer_counter == 500) {
                            lst_user.Add(userIDStr);
                            userIDStr = "";
                            counter = outer_counter = 1;
                        }
                    }
                    // Adds the final partial batch. If the row count is an exact multiple of 499,
                    // or the table is empty, nothing is left to add.
                    if(userIDStr != String.Empty) lst_user.Add(userIDStr);

                    // For each batch, three commands are created in this order: delete the user
                    // info, delete the fingerprints, delete the authorization. Each result is
                    // appended to cmdResult followed by a comma.
                    if(IsChecked_userinfo) {
                        foreach(String userInfo in lst_user) {
                            cmdResult += Client.Client_DelUserInfo(objDevice.DeviceID, userInfo) + ",";
                            cmdResult += Client.Client_DelUserFP(objDevice.DeviceID, userInfo) + ",";
                            cmdResult += Client.Client_DelUserAuthorize(objDevice.DeviceID, userInfo) + ",";
                        }
                        // Drops the trailing comma so the split below has no empty last entry.
                        // Only the final entry, from the last authorization command, is checked
                        // and polled after this.
                        cmdResult = cmdResult != String.Empty ? cmdResult.Remove(cmdResult.Length - 1, 1) : cmdResult;
                        String[] cmds = cmdResult.Split(',');

                        // If the last command result equals the error literal compared here, no
                        // command is sent and a failure is shown. Otherwise the server is woken
                        // and that command is polled.
                        if(cmds[cmds.Length - 1] != "-9") {
                            // Tells the server to process this device's queued commands. The
                            // status poll below depends on the server running them.
                            MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                            int result_done = 1;
                            // The status is read once a second for as long as it is positive. The
                            // loop ends at zero, which is reported as success, or at a negative
                            // value, which is reported as failure. The loop does not end while the
                            // status stays positive, and each wait blocks the calling thread.
                            while(result_done > 0) {
                                result_done = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmds[cmds.Length - 1]);
                                Thread.Sleep(1000);
                            }
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(result_done < 0 ? DefaultError.Str_delete_userinfo_failed : DefaultAction.Str_delete_userinfo), result_done < 0, sb);
                        } else {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_delete_userinfo_failed), true, sb);
                        }
                    } else {
                        // The fingerprint, card and access parts only run when the userinfo flag
                        // is off. Each part creates its own commands and polls on its own, so one
                        // part failing does not stop the next.
                        if(IsChecked_fingerprint) {
                            foreach(String userInfo in lst_user) {
                                // cmdResult is overwritten for each batch, so only the command for
                                // the last batch is checked and polled.
                                cmdResult = Client.Client_DelUserFP(objDevice.DeviceID, userInfo);
                            }
                            // An empty cmdResult, which also happens when there are no batches, is
                            // shown as a failure without waking the server.
                            if(cmdResult != String.Empty) {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int result_done = 1;
                                while(result_done > 0) {
                                    result_done = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmdResult);
                                    Thread.Sleep(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(result_done < 0 ? DefaultError.Str_delete_thumbprints_failed : DefaultAction.Str_delete_thumbprints) + " " + clsFuncs.PopulateMultilangual("(Controller)"), result_done < 0, sb);
                            } else {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_delete_thumbprints_failed) + " " + clsFuncs.PopulateMultilangual("(Controller)"), true, sb);
                            }
                        }
                        // Card removal sends user-info commands built from strings that clsFuncs
                        // derives from the whole table, not from the 499-ID batches made above.
                        if(IsChecked_card) {
                            // lst_user is replaced here, so the access part below gets its own
                            // list rather than the batches.
                            lst_user = clsFuncs.Controller_RemoveCardNumberFromDataTable(dtUserRemove);
                            foreach(String userInfo in lst_user) {
                                cmdResult = Client.Client_SetUserInfo(objDevice.DeviceID, userInfo);
                            }
                            if(cmdResult != String.Empty) {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int result_done = 1;
                                while(result_done > 0) {
                                    result_done = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmdResult);
                                    Thread.Sleep(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(result_done < 0 ? DefaultError.Str_delete_card_failed : DefaultAction.Str_delete_card) + " " + clsFuncs.PopulateMultilangual("(Controller)"), result_done < 0, sb);
                            } else {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_delete_card_failed) + " " + clsFuncs.PopulateMultilangual("(Controller)"), true, sb);
                            }
                        }
                        // Access removal works like card removal: strings from clsFuncs, one
                        // set-authorize command per string, and a poll on the last command only.
                        if(IsChecked_access) {
                            lst_user = clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dtUserRemove);
                            foreach(String userInfo in lst_user) {
                                cmdResult = Client.Client_SetUserAuthorize(objDevice.DeviceID, userInfo);
                            }
                            if(cmdResult != String.Empty) {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int result_done = 1;
                                while(result_done > 0) {
                                    result_done = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmdResult);
                                    Thread.Sleep(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(result_done < 0 ? DefaultError.Str_delete_access_failed : DefaultAction.Str_delete_access) + " " + clsFuncs.PopulateMultilangual("(Controller)"), result_done < 0, sb);
                            } else {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_delete_access_failed) + " " + clsFuncs.PopulateMultilangual("(Controller)"), true, sb);
                            }
                        }
                    }
                } else { //device
                    // SDK route: connect directly, then change users one table row at a time on
                    // the terminal.
                    ZkemClass objDeviceInterface = new ZkemClass();
                    Boolean result, isTFT = false, mAnsi = false, result2 = false;
                    string strUserID = string.Empty, strUserName = string.Empty, strPassword = string.Empty;
                    int intPrivilege = 0;
                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_connect_device), false, sb);

                    // ConnectDevice sets up objDeviceInterface for this device. When it fails, the
                    // device is counted as failed and no user is touched.
                    result = clsFuncs.ConnectDevice(objDeviceInterface, objDevice);
                    if(result) {
                        String _serialNum = "";
                        // Reads the terminal's serial number so the activation check can match it
                        // against this device ID. On a mismatch the connection is closed before
                        // returning.
                        objDeviceInterface.GetSerialNumber(objDevice.MachineNo, out _serialNum);
                        if(!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, _serialNum)) {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_Device_activation_not_valid), true, sb);
                            objDeviceInterface.Disconnect();
                            intCounter++;
                            return;
                        }
                        // Reads the device options named below into strings. Later steps are gated
                        // on their values: pwd decides which delete call is used, and dnum,
                        // mkey/snum, ip and dvid each decide whether one kind of data is removed.
                        string pwd = string.Empty, ip = string.Empty, mkey = string.Empty, snum = string.Empty, dnum = string.Empty, dvid = string.Empty;
                        int intUserID = 0;
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, "PIN2MIS", out pwd);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, "IP", out ip);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, "MAC", out mkey);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, "/iClock/Cloud/SN", out snum);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, "DoorInterval", out dnum);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, "EnableCardLength", out dvid);
                        // TFT terminals are addressed with string user IDs through the SSR_ calls.
                        // Other terminals use integer enroll numbers.
                        isTFT = objDeviceInterface.IsTFTMachine(objDevice.MachineNo) == true;
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_import_employee), false, sb);
                        // The terminal is disabled during the changes only when the system setting
                        // asks for it. It is enabled again after the loop either way.
                        if(IngressLib.SystemSettings.IsEnableDeviceWorkingStatus) objDeviceInterface.EnableDevice(objDevice.MachineNo, false); // disable device
                        // Each row's user ID column decides which user is affected. All selected
                        // actions are done for one user before moving on to the next row.
                        foreach(DataRow row in dtUserRemove.Rows) {
                            strUserID = row[AppLib.CommandCode.ColumnUserID].ToString();
                            if(isTFT) {

                                // When the PIN2MIS option read into pwd equals "IClock",
                                // SSR_DeleteEnrollData is used. Any other value uses
                                // SSR_DeleteEnrollDataExt. Both get the same action code.
                                if(IsChecked_userinfo) {
                                    if(pwd == "IClock") result2 = objDeviceInterface.SSR_DeleteEnrollData(objDevice.MachineNo, strUserID, 12);
                                    else result2 = objDeviceInterface.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strUserID, 12);
                                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_userinfo).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                } else {
                                    if(IsChecked_fingerprint) {
                                        // This deletion runs only when the DoorInterval option
                                        // read into dnum is anything other than "0".
                                        if(dnum != "0") {
                                            result2 = objDeviceInterface.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strUserID, 13);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_face).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                        }
                                    }
                                    if(IsChecked_card) {
                                        // The card number is cleared only when the option read
                                        // into mkey or the one read into snum equals "1".
                                        if(mkey == "1" || snum == "1") {
                                            // Clears the card by reading the user's record,
                                            // staging an empty card number with SetStrCardNumber,
                                            // and writing the same name, password and privilege
                                            // back with SSR_SetUserInfo. If the read fails,
                                            // nothing is written, but the status line below is
                                            // still shown.
                                            if(objDeviceInterface.SSR_GetUserInfo(objDevice.MachineNo, strUserID, out strUserName, out strPassword, out intPrivilege, out mAnsi)) {
                                                result2 = objDeviceInterface.SetStrCardNumber("");
                                                result2 = objDeviceInterface.SSR_SetUserInfo(objDevice.MachineNo, strUserID, strUserName, strPassword, intPrivilege, mAnsi);
                                            }

                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_card).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                        }
                                    }
                                    if(IsChecked_face) {
                                        // The face template is deleted only when the option read
                                        // into ip equals "1".
                                        if(ip == "1") {
                                            result2 = objDeviceInterface.DelUserFace(objDevice.MachineNo, strUserID, 50);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_face).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                        }
                                    }
                                    if(IsChecked_access) {
                                        // The access change is made only when the EnableCardLength
                                        // option read into dvid turns into a positive integer. It
                                        // puts the user into group 1 instead of deleting anything.
                                        if(clsCommon.ToInt(dvid) > 0) {
                                            result2 = objDeviceInterface.SetUserGroup(objDevice.MachineNo, strUserID, 1);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_access).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                        }
                                    }
                                }
                            } else {
                                // Non-TFT terminals need the ID as an integer, converted here with
                                // clsCommon.ToInt.
                                intUserID = clsCommon.ToInt(row[CommandCode.ColumnUserID]);
                                if(IsChecked_userinfo) {
                                    result2 = objDeviceInterface.DeleteEnrollData(objDevice.MachineNo, intUserID, 1, 12);
                                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_userinfo).Replace(DeviceInfo.AppendString_UserID, intUserID.ToString()), false, sb);
                                } else {
                                    if(IsChecked_fingerprint) {
                                        if(dnum != "0") {
                                            result2 = objDeviceInterface.DeleteEnrollData(objDevice.MachineNo, intUserID, 1, 11);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_face).Replace(DeviceInfo.AppendString_UserID, intUserID.ToString()), false, sb);
                                        }
                                    }
                                    if(IsChecked_card) {
                                        if(mkey == "1" || snum == "1") {
                                            // Same clear-card sequence as the TFT branch, using
                                            // the integer-ID GetUserInfo and SetUserInfo.
                                            if(objDeviceInterface.GetUserInfo(objDevice.MachineNo, intUserID, ref strUserName, ref strPassword, ref intPrivilege, ref mAnsi)) {
                                                result2 = objDeviceInterface.SetStrCardNumber("");
                                                result2 = objDeviceInterface.SetUserInfo(objDevice.MachineNo, intUserID, strUserName, strPassword, intPrivilege, mAnsi);
                                            }
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_card).Replace(DeviceInfo.AppendString_UserID, intUserID.ToString()), false, sb);
                                        }
                                    }
                                    if(IsChecked_access) {
                                        if(clsCommon.ToInt(dvid) > 0) {
                                            result2 = objDeviceInterface.SetUserGroup(objDevice.MachineNo, row[CommandCode.ColumnUserID].ToString(), 1);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_access).Replace(DeviceInfo.AppendString_UserID, intUserID.ToString()), false, sb);
                                        }
                                    }
                                }
                            }
                        }
                        // Always re-enables the terminal and closes the connection once every row
                        // has been processed, whether or not it was disabled above.
                        objDeviceInterface.EnableDevice(objDevice.MachineNo, true); //enable device again
                        objDeviceInterface.Disconnect();
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_task_completed), false, sb);
                        // result2 holds only the result of the last SDK call made. If no action
                        // ran for any row, it stays false, so the task is reported and counted as
                        // failed.
                        if(!result2) {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_task_failed), true, sb);
                            intCounter++;
                        }
                    } else {
                        // A failed connection is counted as a failure and shown as an error.
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_connect_device_failed), true, sb);
                        intCounter++;
                    }
                }
            } catch(Exception er) {
                // Exceptions are only logged. The caller's counter is not incremented, and an open
                // SDK connection is left as it is.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Name, "DeleteOnDevice", er.ToString());
            }
        }

        /// <summary>
        /// Same two routes as the ref-counter overload, but failures go to a local counter that
        /// callers can't see. The method contains no await, so it runs synchronously, including the
        /// one-second sleeps, before its Task completes. Device options are read through
        /// CommandCode constants, and the TFT and non-TFT rules for face, card and access differ
        /// from the other overload as written below.
        /// </summary>
        private async Task DeleteOnDevice(DeviceInfo objDevice, DataTable dtUserRemove, Boolean IsChecked_userinfo, Boolean IsChecked_fingerprint, Boolean IsChecked_face, Boolean IsChecked_card, Boolean IsChecked_access) {
            // Starts at -1 and is changed only inside this method. In the non-TFT branch it also
            // holds each row's numeric user ID.
            int intCounter = -1;
            try {
                if(!clsFuncs.IsValidDevice(objDevice.DeviceID)) {
                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_Service_not_valid), true, sb);
                    intCounter++;
                    return;
                }

                if(objDevice.ControllerFlag == "Y") { //controller

                    // Same batching into strings of at most 499 comma-separated IDs as the other
                    // overload.
                    List<String> lst_user = new List<String>();
                    String userIDStr = "", cmdResult = "";
                    int counter = 1, outer_counter = 1;
                    foreach(DataRow row in dtUserRemove.Rows) {
                        if(counter != 1)
                            userIDStr += "," + row[AppLib.CommandCode.ColumnUserID].ToString();
                        else
                            userIDStr = row[AppLib.CommandCode.ColumnUserID].ToString();

                        counter++;
                        outer_counter++;

                        if(outer_counter == 500) {
                            lst_user.Add(userIDStr);
                            userIDStr = "";
                            counter = outer_counter = 1;
                        }
                    }
                    if(userIDStr != String.Empty) lst_user.Add(userIDStr);

                    if(IsChecked_userinfo) {
                        foreach(String userInfo in lst_user) {
                            cmdResult += Client.Client_DelUserInfo(objDevice.DeviceID, userInfo) + ",";
                            cmdResult += Client.Client_DelUserFP(objDevice.DeviceID, userInfo) + ",";
                            cmdResult += Client.Client_DelUserAuthorize(objDevice.DeviceID, userInfo) + ",";
                        }
                        cmdResult = cmdResult != String.Empty ? cmdResult.Remove(cmdResult.Length - 1, 1) : cmdResult;
                        String[] cmds = cmdResult.Split(',');

                        // The last command result is compared with ClientErrorCode.DatabaseError
                        // turned into a string. Any other value leads to sending and polling.
                        if(cmds[cmds.Length - 1] != Convert.ToString(ClientErrorCode.DatabaseError)) {
                            MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                            int result_done = 1;
                            while(result_done > 0) {
                                result_done = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmds[cmds.Length - 1]);
                                Thread.Sleep(1000);
                            }
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(result_done < 0 ? DefaultError.Str_delete_userinfo_failed : DefaultAction.Str_delete_userinfo), result_done < 0, sb);
                        } else {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_delete_userinfo_failed), true, sb);
                        }
                    } else {
                        if(IsChecked_fingerprint) {
                            foreach(String userInfo in lst_user) {
                                cmdResult = Client.Client_DelUserFP(objDevice.DeviceID, userInfo);
                            }
                            // Unlike the other overload, an empty cmdResult is not matched by this
                            // check, so sending and polling still go ahead.
                            if(cmdResult != Convert.ToString(ClientErrorCode.DatabaseError)) {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int result_done = 1;
                                while(result_done > 0) {
                                    result_done = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmdResult);
                                    Thread.Sleep(1000);
                                }
                                // "(Controller)" is appended as it stands, with no space and no
                                // PopulateMultilangual call.
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(result_done < 0 ? DefaultError.Str_delete_thumbprints_failed : DefaultAction.Str_delete_thumbprints) + "(Controller)", result_done < 0, sb);
                            } else {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_delete_thumbprints_failed) + "(Controller)", true, sb);
                            }
                        }
                        if(IsChecked_card) {
                            lst_user = clsFuncs.Controller_RemoveCardNumberFromDataTable(dtUserRemove);
                            foreach(String userInfo in lst_user) {
                                cmdResult = Client.Client_SetUserInfo(objDevice.DeviceID, userInfo);
                            }
                            // Card and access parts use the same DatabaseError check on the last
                            // command created.
                            if(cmdResult != Convert.ToString(ClientErrorCode.DatabaseError)) {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int result_done = 1;
                                while(result_done > 0) {
                                    result_done = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmdResult);
                                    Thread.Sleep(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(result_done < 0 ? DefaultError.Str_delete_card_failed : DefaultAction.Str_delete_card) + "(Controller)", result_done < 0, sb);
                            } else {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_delete_card_failed) + "(Controller)", true, sb);
                            }
                        }
                        if(IsChecked_access) {
                            lst_user = clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dtUserRemove);
                            foreach(String userInfo in lst_user) {
                                cmdResult = Client.Client_SetUserAuthorize(objDevice.DeviceID, userInfo);
                            }
                            if(cmdResult != Convert.ToString(ClientErrorCode.DatabaseError)) {
                                MainWindow.SendCommandToServer(Client.Client_ProcessIngressusCommand(objDevice.DeviceID.ToString()));
                                int result_done = 1;
                                while(result_done > 0) {
                                    result_done = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmdResult);
                                    Thread.Sleep(1000);
                                }
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(result_done < 0 ? DefaultError.Str_delete_access_failed : DefaultAction.Str_delete_access) + "(Controller)", result_done < 0, sb);
                            } else {
                                ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_delete_access_failed) + "(Controller)", true, sb);
                            }
                        }
                    }
                } else { //device
                    // SDK route: the same connect, activation and option steps as the other
                    // overload, with CommandCode action constants instead of literal codes.
                    ZkemClass objDeviceInterface = new ZkemClass();
                    Boolean result, isTFT = false, mAnsi = false, result2 = false;
                    string strCardNumber = string.Empty;
                    string strUserID = string.Empty, strUserName = string.Empty, strPassword = string.Empty;
                    int intPrivilege = 0;
                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_connect_device), false, sb);

                    result = clsFuncs.ConnectDevice(objDeviceInterface, objDevice);
                    if(result) {
                        String _serialNum = "";
                        objDeviceInterface.GetSerialNumber(objDevice.MachineNo, out _serialNum);
                        if(!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, _serialNum)) {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_Device_activation_not_valid), true, sb);
                            objDeviceInterface.Disconnect();
                            intCounter++;
                            return;
                        }
                        // dvid gets the PostPone option here, and dcardLength gets
                        // EnableCardLength. The face and access rules below depend on dvid and
                        // mkey.
                        string pwd = string.Empty, ip = string.Empty, mkey = string.Empty, snum = string.Empty, door_interval = string.Empty, dcardLength = string.Empty, dvid = string.Empty, oem = string.Empty;
                        uint port = 0;
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, CommandCode.PIN2MIS, out pwd);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, CommandCode.IP, out ip);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, CommandCode.MAC, out mkey);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, CommandCode.SN, out snum);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, CommandCode.DoorInterval, out door_interval);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, CommandCode.EnableCardLength, out dcardLength);
                        objDeviceInterface.GetSysOption(objDevice.MachineNo, CommandCode.PostPone, out dvid);
                        isTFT = objDeviceInterface.IsTFTMachine(objDevice.MachineNo) == true;
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_import_employee), false, sb);
                        // The terminal is disabled only when the system setting asks for it, and
                        // is always re-enabled after the loop.
                        if(IngressLib.SystemSettings.IsEnableDeviceWorkingStatus) objDeviceInterface.EnableDevice(objDevice.MachineNo, false); // disable device
                        foreach(DataRow row in dtUserRemove.Rows) {
                            strUserID = row[AppLib.CommandCode.ColumnUserID].ToString();
                            if(isTFT) {

                                if(IsChecked_userinfo) {
                                    // pwd compared with CommandCode.ValueIClock chooses between
                                    // SSR_DeleteEnrollData and SSR_DeleteEnrollDataExt for the
                                    // user-info delete.
                                    if(pwd == AppLib.CommandCode.ValueIClock) result2 = objDeviceInterface.SSR_DeleteEnrollData(objDevice.MachineNo, strUserID, CommandCode.ActionType.DelUserInfo);
                                    else result2 = objDeviceInterface.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strUserID, CommandCode.ActionType.DelUserInfo);
                                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_userinfo).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                } else {
                                    // Face data is deleted when the face checkbox is set and the
                                    // PostPone option is not ValueZero.
                                    if(IsChecked_face && dvid != CommandCode.ValueZero) {
                                        result2 = objDeviceInterface.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strUserID, CommandCode.ActionType.DelUserFace);
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_face).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                    }
                                    // Card clearing is not gated on any option in this overload.
                                    // The status line is shown even when the user record can't be
                                    // read.
                                    if(IsChecked_card) {
                                        if(objDeviceInterface.SSR_GetUserInfo(objDevice.MachineNo, strUserID, out strUserName, out strPassword, out intPrivilege, out mAnsi)) {
                                            result2 = objDeviceInterface.SetStrCardNumber("");
                                            result2 = objDeviceInterface.SSR_SetUserInfo(objDevice.MachineNo, strUserID, strUserName, strPassword, intPrivilege, mAnsi);
                                        }

                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_card).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                    }
                                    // Access data is deleted with the same IClock rule as user
                                    // info. Putting the user into group 1 and showing the status
                                    // line happen only when mkey turns into a positive integer.
                                    if(IsChecked_access) {
                                        if(pwd == AppLib.CommandCode.ValueIClock) result2 = objDeviceInterface.SSR_DeleteEnrollData(objDevice.MachineNo, strUserID, CommandCode.ActionType.DelUserAccess);
                                        else result2 = objDeviceInterface.SSR_DeleteEnrollDataExt(objDevice.MachineNo, strUserID, CommandCode.ActionType.DelUserAccess);
                                        if(clsCommon.ToInt(mkey) > 0) {
                                            result2 = objDeviceInterface.SetUserGroup(objDevice.MachineNo, strUserID, 1);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_TFT_access).Replace(DeviceInfo.AppendString_UserID, strUserID), false, sb);
                                        }
                                    }
                                }
                            } else {
                                // The row's integer user ID is stored in intCounter, which the
                                // calls below use as the enroll number.
                                intCounter = clsCommon.ToInt(row[CommandCode.ColumnUserID]);
                                if(IsChecked_userinfo) {
                                    result2 = objDeviceInterface.DeleteEnrollData(objDevice.MachineNo, intCounter, 1, CommandCode.ActionType.DelUserInfo);
                                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_userinfo).Replace(DeviceInfo.AppendString_UserID, intCounter.ToString()), false, sb);
                                } else {
                                    // Face data for non-TFT terminals follows the same PostPone
                                    // rule as the TFT branch above.
                                    if(IsChecked_face && dvid != CommandCode.ValueZero) {
                                        result2 = objDeviceInterface.DeleteEnrollData(objDevice.MachineNo, intCounter, 1, CommandCode.ActionType.DelUserFace);
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_face).Replace(DeviceInfo.AppendString_UserID, intCounter.ToString()), false, sb);
                                    }
                                    if(IsChecked_card) {
                                        // The name read from the terminal lands in strUserID and
                                        // is written back as the name by SetUserInfo, together
                                        // with the staged empty card number.
                                        if(objDeviceInterface.GetUserInfo(objDevice.MachineNo, intCounter, ref strUserID, ref strPassword, ref intPrivilege, ref mAnsi)) {
                                            result2 = objDeviceInterface.SetStrCardNumber("");
                                            result2 = objDeviceInterface.SetUserInfo(objDevice.MachineNo, intCounter, strUserID, strPassword, intPrivilege, mAnsi);
                                        }
                                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_card).Replace(DeviceInfo.AppendString_UserID, intCounter.ToString()), false, sb);
                                    }
                                    if(IsChecked_access) {
                                        // Only group membership is changed here, gated on mkey
                                        // being a positive integer.
                                        if(clsCommon.ToInt(mkey) > 0) {
                                            result2 = objDeviceInterface.SetUserGroup(objDevice.MachineNo, row[CommandCode.ColumnUserID].ToString(), 1);
                                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_delete_access).Replace(DeviceInfo.AppendString_UserID, intCounter.ToString()), false, sb);
                                        }
                                    }
                                }
                            }
                        }
                        objDeviceInterface.EnableDevice(objDevice.MachineNo, true); //enable device again
                        objDeviceInterface.Disconnect();
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultAction.Str_task_completed), false, sb);
                        // As in the other overload, only the last SDK call's result decides
                        // whether the task is reported as failed.
                        if(!result2) {
                            ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_task_failed), true, sb);
                            intCounter++;
                        }
                    } else {
                        ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual(DefaultError.Str_connect_device_failed), true, sb);
                        intCounter++;
                    }
                }
            } catch(Exception er) {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Name, "DeleteOnDevice", er.ToString());
            }
        }

        /// <summary>
        /// Returns a one-column table of every user ID stored on an already connected terminal, in
        /// the same column the delete methods read. On an exception, whatever rows were collected
        /// so far are returned.
        /// </summary>
        private DataTable GetAllUserID(ZkemClass objCZKEM, int machineNumber) {
            DataTable lst = new DataTable();
            lst.Columns.Add(AppLib.CommandCode.ColumnUserID, typeof(string));
            DataRow rows;
            string strUserID = string.Empty, strUserName = string.Empty, strPassword = string.Empty;
            int intPrivilege = 0;
            int intIDx = 0;
            bool mAnsi = false;
            try {
                // Loads all user records into the SDK's read buffer. The GetAllUserInfo calls
                // below then step through that buffer until one returns false.
                objCZKEM.ReadAllUserID(machineNumber);
                // TFT terminals return string IDs. Others return integer enroll numbers, which are
                // turned into strings so both kinds share the column type.
                if(objCZKEM.IsTFTMachine(machineNumber)) {
                    while(objCZKEM.SSR_GetAllUserInfo(machineNumber, out strUserID, out strUserName, out strPassword, out intPrivilege, out mAnsi)) {
                        rows = lst.NewRow();
                        rows[AppLib.CommandCode.ColumnUserID] = strUserID;
                        lst.Rows.Add(rows);
                    }
                } else {
                    while(objCZKEM.GetAllUserInfo(machineNumber, ref intIDx, ref strUserName, ref strPassword, ref intPrivilege, ref mAnsi)) {
                        rows = lst.NewRow();
                        rows[AppLib.CommandCode.ColumnUserID] = intIDx.ToString(); ;
                        lst.Rows.Add(rows);
                    }
                }
            } catch(Exception er) {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Name, "GetAllUserID", er.ToString());
            }
            return lst;
        }

        /// <summary>
        /// Sets every visible data row's "col_sts" cell to the given value. Group rows are skipped
        /// because they have no cell to set.
        /// </summary>
        private void CheckAll(Boolean value) {
            // Wrapping the edits in BeginDataUpdate and EndDataUpdate lets the grid refresh once
            // instead of once per row. The finally block makes sure EndDataUpdate runs even after
            // an error.
            this.gridControl1.BeginDataUpdate();
            try {
                // Rows are visited by visible index and turned into row handles, so rows hidden by
                // filtering or collapsed groups are not changed.
                for(int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++) {
                    int rowHandle = this.gridControl1.GetRowHandleByVisibleIndex(i);
                    if(!gridControl1.IsGroupRowHandle(rowHandle)) {
                        this.gridControl1.SetCellValue(rowHandle, "col_sts", value);
                    }
                }
            } catch(Exception er) {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Name, "CheckAll", er.ToString());
            } finally {
                this.gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Counts visible data rows whose "col_sts" is true, marks each of them in "col_chkheader",
        /// and then sets the header box. The header is checked only when the count equals
        /// VisibleRowCount and is not zero, so an empty grid leaves it unchecked.
        /// </summary>
        protected void SetViewFlag() {
            int intNoOfChk = 0;
            try {
                for(int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++) {
                    int rowHandle = this.gridControl1.GetRowHandleByVisibleIndex(i);
                    if(!gridControl1.IsGroupRowHandle(rowHandle)) {
                        // clsCommon.ToBoolean converts the raw cell value, which may be boxed or
                        // empty, into a plain bool.
                        bool Val = clsCommon.ToBoolean(this.gridControl1.GetCellValue(rowHandle, "col_sts"));
                        if(Val) {
                            intNoOfChk += 1;
                            this.gridControl1.SetCellValue(rowHandle, "col_chkheader", true);
                            // Commits the edit of each marked row right away so the grid keeps the
                            // value.
                            this.gridControl1.View.CommitEditing();
                        }
                    }
                }
                if(intNoOfChk == this.gridControl1.VisibleRowCount && intNoOfChk != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);

            } catch(Exception er) {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Name, "SetViewFlag", er.ToString());
            }
        }

        /// <summary>
        /// The first column's header template is replaced with a new check-box template in the
        /// given state, wired to chkheader_Checked. The header's state is set by rebuilding this
        /// template.
        /// </summary>
        protected void SetViewHeaderChecked(Boolean status) {
            try {
                this.gridControl1.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, chkheader_Checked);
            } catch(Exception er) {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Name, "SetViewHeaderChecked", er.ToString());
            }
        }

        /// <summary>
        /// Treats the header box's current IsChecked as the state being left: checked clears every
        /// row and unselects all, anything else checks every row and selects all. If the sender
        /// isn't a CheckEdit, ct is null and the resulting exception is logged.
        /// </summary>
        private void chkheader_Checked(object sender, MouseButtonEventArgs e) {
            try {
                CheckEdit ct = sender as CheckEdit;
                if(ct.IsChecked == true) {
                    CheckAll(false);
                    gridControl1.UnselectAll();
                } else {
                    CheckAll(true);
                    gridControl1.SelectAll();
                }
                // Commits the pending cell edits and moves focus back to the grid after the bulk
                // change.
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            } catch(Exception er) {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, GetType().Name, "chkheader_Checked", er.ToString());
            }
        }
    }
}
