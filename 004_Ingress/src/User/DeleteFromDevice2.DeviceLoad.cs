/*
 * Loads the users stored on one access-control device into a DataTable for this window, reporting
 * each stage through ShowCurrentUpdateStatus. LoadDevice looks up the device record and stops
 * early for a deactivated device. Otherwise it takes one of four paths. Controller devices
 * (ControllerFlag "1") are queried through a server command, and the command's text result is
 * parsed into dtControllerUser. Communication mode 10 is filled by LoadWDMSData, mode 12 is
 * answered by BioMiniData.GetUsersFromKiosks, and every other device is read directly over the
 * zkemkeeper SDK into dtDeviceUser. On the controller and SDK paths, rows can be filtered by role
 * and are matched against the database to fill full name and card number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Timers;
using Newtonsoft.Json;
using System.Threading;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Core;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice2.xaml
    /// </summary>
    public partial class DeleteFromDevice2 : DXWindow
    {
        /// <summary>
        /// The returned table depends on the path: dtControllerUser for controller devices, a new
        /// table for mode 12, and dtDeviceUser otherwise. After early failures or an exception it
        /// returns dtDeviceUser in whatever state ClearUserGrid and the earlier steps left it.
        /// </summary>
        private async Task<DataTable> LoadDevice(string sDevice)
        {
            // Created before the try block so the catch handler can still call EnableDevice on it.
            zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();
            AppLib.model.DeviceInfo objDevice = new AppLib.model.DeviceInfo();
            // Running row number for the SDK paths, stored in iUID and starting at 1. Users
            // skipped by the role filter do not advance it, but rejected non-numeric IDs do. If
            // the second user read has a non-numeric ID, the added rows are numbered 1, 3, and so
            // on.
            int iIndex = 1;
            // Starts at 1 so the polling loop runs at least once. After the loop, 0 is treated as
            // a finished download and any other value as a download error.
            int DownloadCmdID = 1;
            int iPrivillage = 0, iEnrollNumber = 0, iGroup = 0, iUserPrivillage = 0, iPassword = 0, iEnabled = 0;
            string sEnrollNumber = string.Empty, sName = string.Empty, sPassword = string.Empty, sSerialNo = string.Empty;
            bool bEnabled = false;
            bool bChecked = false;
            bool bConnection = false;
            DataRow dr, drNew;
            try
            {
                InitializeStatus();
                ClearUserGrid();
                // The device ID arrives as text and is converted with ToInt before the lookup.
                objDevice = AppLib.lib.clsFuncs.GetDeviceInfo(AppLib.lib.clsCommon.ToInt(sDevice));

                // A deactivated device is rejected before any server command or device connection
                // is attempted.
                if (!AppLib.lib.clsFuncs.IsValidDevice(objDevice.DeviceID))
                {
                    ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.DeviceDeactivated)), true, sb);

                    return dtDeviceUser;
                }

                DataTable dtRoleUserDevice = new DataTable();
                // The role table is loaded only when the department-role setting differs from
                // DEF_ROLE_DEPARTMENT and the door-group setting equals DEF_ROLE_DOORGROUP. Every
                // role filter below checks the same condition, so it only reads this table when it
                // has been filled.
                if (AppLib.IngressLib.SystemSettings.UserRoleDepartment != DEF_ROLE_DEPARTMENT && AppLib.IngressLib.SystemSettings.UserRoleDoorGroup == DEF_ROLE_DOORGROUP) dtRoleUserDevice = clsSQL.User_GetUser_TreeViewItem();

                if (objDevice.ControllerFlag == "1")
                {
                    ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.ConnectingTo)), false, sb);

                    // An empty command ID means no command was created. In that case the method
                    // skips to returning dtControllerUser without any further status message.
                    string sCmdID = Client.Client_GetUserInfo(objDevice.DeviceID, "");

                    if (sCmdID != "") 
                    {
                        // The command is sent to the server before polling begins, so the stored
                        // status of sCmdID can move away from pending.
                        MainWindow.SendCommandToServer(sCmdID);
                        System.Timers.Timer CommandTimer = new System.Timers.Timer();
                        CommandTimer.Interval = 10000;
                        CommandTimer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                        CommandTimer.Start();
                        timerElapsed = false;
                        // Status 1 means the server command is still pending. The loop keeps
                        // polling until the status changes or timerElapsed is set, and the
                        // timer raises its event every 10000 ms.
                        while (DownloadCmdID == 1)
                        {
                            DownloadCmdID = AppLib.lib.clsSQL.ClientCmd_GetStatus(sCmdID);

                            if (timerElapsed) break;
                        }
                        // The timer is stopped and disposed however the loop ended, whether by a
                        // status change or by timeout.
                        CommandTimer.Stop();
                        CommandTimer.Dispose();

                        if (DownloadCmdID == 0)
                        {
                            ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.DownloadingUserInfo)), false, sb);

                            int iCount = 0;
                            // The command's stored result text holds the user records. It is cut
                            // into records with the regex pattern held in split.
                            string sData = clsSQL.ClientCmd_GetCmdCommand(sCmdID);
                            string[] sUserData = System.Text.RegularExpressions.Regex.Split(sData, split);

                            ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.UpdatingDatabase)), false, sb);

                            using (DataTable dtFullname = clsSQL.User_GetFullName())
                            {
                                // iCount makes the loop always skip the first piece of the split
                                // result, and empty pieces are also ignored.
                                foreach (string sItem in sUserData)
                                {
                                    if (iCount != 0)
                                    {
                                        if (sItem != "")
                                        {
                                            // Each record is comma separated. Fields 0 to 6 map to
                                            // fixed columns, the last field is the face flag, and
                                            // everything between them forms the fingerprint value.
                                            string[] temp = sItem.Split(',');
                                            if (AppLib.IngressLib.SystemSettings.UserRoleDepartment != DEF_ROLE_DEPARTMENT && AppLib.IngressLib.SystemSettings.UserRoleDoorGroup == DEF_ROLE_DOORGROUP)
                                            {
                                                // filter department role
                                                DataRow[] foundrows = dtRoleUserDevice.Select("UserID='" + temp[2] + "'");
                                                if (foundrows.Length == 0) // not in the same role
                                                    continue;
                                                else foundrows = null;
                                            }

                                            drNew = dtControllerUser.NewRow();
                                            drNew[rTICK] = bChecked;
                                            drNew[iUID] = temp[0];
                                            drNew[eCODE] = temp[1];
                                            drNew[UID] = temp[2];
                                            // A name sent as the literal text "NULL" is stored as
                                            // an empty string.
                                            drNew[NAME] = temp[3] != "NULL" ? temp[3] : "";
                                            drNew[PRIVILEGE] = temp[4];
                                            drNew[CARDNOS] = temp[5];
                                            drNew[PASSWORD] = temp[6];

                                            // With exactly nine fields the fingerprint value is
                                            // the single field temp[7]. Longer records had commas
                                            // inside that value, so the middle fields are joined
                                            // back together.
                                            if(temp.Length == 9) drNew[FPCOUNT] = AppLib.lib.clsFuncs.Username_AutoCorrection(temp[7]);
                                            else
                                            {
                                                string sFPCount = string.Empty;
                                                // For an 11-field record, temp[7], temp[8] and
                                                // temp[9] are appended as "a,b,c,". The trailing
                                                // comma is then removed, and temp[10] remains the
                                                // face flag.
                                                for (int iCount2 = 7; iCount2 < temp.Length - 1; iCount2++) sFPCount += temp[iCount2] + ",";
                                                
                                                sFPCount = sFPCount.Remove(sFPCount.Length - 1, 1);

                                                drNew[FPCOUNT] = AppLib.lib.clsFuncs.Username_AutoCorrection(sFPCount);
                                            }

                                            drNew[FACEFLAG] = temp[temp.Length - 1];
                                            // UIDNO is always set to 0 for downloaded rows.
                                            drNew[UIDNO] = 0;
                                            //get user with same employee id in database
                                            DataRow[] foundrows1 = dtFullname.Select("ID='" + temp[2] + "'");

                                            if (foundrows1.Length != 0)
                                            {

                                                drNew[FULLNAME] = foundrows1[0]["FullName"].ToString();
                                                drNew[CARDNO] = foundrows1[0]["CardNumber"].ToString();
                                            }
                                            else
                                            {
                                                drNew[FULLNAME] = "";
                                                drNew[CARDNO] = "";
                                            }

                                            // When UserIDFormat is 1, any ID is accepted.
                                            // Otherwise only digit-only IDs are added, and any
                                            // other ID sets bIsAlphanumeric instead of adding a
                                            // row.
                                            if (AppLib.IngressLib.SystemSettings.UserIDFormat == 1)
                                                dtControllerUser.Rows.Add(drNew);
                                            else
                                            {
                                                if (AppLib.lib.clsCommon.String_IsDigitsOnly(temp[2]))
                                                    dtControllerUser.Rows.Add(drNew);
                                                else
                                                    bIsAlphanumeric = true;
                                            }
                                        }
                                    }
                                    iCount++;
                                }
                            }

                            ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.Complete)), false, sb);
                        }
                        else
                        {
                            // Reached when polling stopped with a status other than 0, including
                            // when the timer ended the wait.
                            ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.lib.clsFuncs.getErrMsg(AppLib.lib.clsFuncs.ErrFlag.DownloadUserInfoError)), true, sb);
                        }
                    }
                    // Controller devices always return here, so none of the communication-mode
                    // branches below run for them.
                    return dtControllerUser;
                }

                if (objDevice.CommunicationMode == 10)
                {
                    // Mode 10 first checks the WDMS connection, then validates activation against
                    // the serial number stored in the device record.
                    if (!await IsWdmsConnectedAsync())
                    {
                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.ConnectionFailed)), true, sb);
                        return dtDeviceUser;
                    }

                    if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, objDevice.SerialNo))
                    {
                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.DeviceActivationIsNotValid)), true, sb);
                        return dtDeviceUser;
                    }

                    ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.DownloadingUserInfo)), false, sb);
                    using (DataTable dtFullname = clsSQL.User_GetFullName())
                    {
                        // LoadWDMSData fills dtDeviceUser in place. The method then reports
                        // completion and falls through to the final return.
                        await LoadWDMSData(dtDeviceUser, objDevice);
                    }
                    ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.Complete)), false, sb);

                }
                else if (objDevice.CommunicationMode == 12)
                {
                    // Mode 12 runs the kiosk query on a thread pool task and returns its table
                    // directly. There is no role filter, name lookup or status message in this
                    // method for that path.
                    DataTable dtNew = new DataTable();
                    await Task.Run(async () =>
                    {
                        dtNew = await BioMiniData.GetUsersFromKiosks(objDevice);
                    });
                    return dtNew;
                }
                else
                {
                    // All remaining communication modes connect to the device directly through the
                    // SDK object.
                    bConnection = AppLib.lib.clsFuncs.ConnectDevice(axCZKEM1, objDevice);

                    if (bConnection)
                    {
                        // Activation here is checked against the serial number read from the
                        // device itself, not the one stored in the device record.
                        axCZKEM1.GetSerialNumber(objDevice.MachineNo, out sSerialNo);

                        if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, sSerialNo))
                        {
                            ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.DeviceActivationIsNotValid)), true, sb);

                            // A device that fails activation is refreshed and disconnected before
                            // returning dtDeviceUser.
                            axCZKEM1.RefreshData(objDevice.MachineNo); //the data in the device should be refreshed

                            axCZKEM1.Disconnect();

                            return dtDeviceUser;
                        }

                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.DownloadingUserInfo)), false, sb);

                        // The device is disabled during the read only when the working-status
                        // setting is on. It is re-enabled after reading whether or not that
                        // setting is on.
                        if(AppLib.IngressLib.SystemSettings.IsEnableDeviceWorkingStatus) axCZKEM1.EnableDevice(objDevice.MachineNo, false);

                        // Loads the device's user records into the SDK's buffer, which the
                        // GetAllUserInfo and GetAllUserID loops below then step through.
                        axCZKEM1.ReadAllUserID(objDevice.MachineNo);

                        using (DataTable dtFullname = clsSQL.User_GetFullName())
                        {
                            // TFT machines report enrollment numbers as strings through
                            // SSR_GetAllUserInfo, and other machines report them as integers
                            // through GetAllUserID. Each loop ends when its call returns false.
                            if (axCZKEM1.IsTFTMachine(objDevice.MachineNo))
                            {
                                while (axCZKEM1.SSR_GetAllUserInfo(objDevice.MachineNo, out sEnrollNumber, out sName, out sPassword, out iPrivillage, out bEnabled))
                                {
                                    if (AppLib.IngressLib.SystemSettings.UserRoleDepartment != DEF_ROLE_DEPARTMENT && AppLib.IngressLib.SystemSettings.UserRoleDoorGroup == DEF_ROLE_DOORGROUP)
                                    {
                                        // filter department role
                                        DataRow[] foundrows = dtRoleUserDevice.Select("UserID='" + sEnrollNumber + "'");
                                        if (foundrows.Length == 0) // not in the same role
                                            continue;
                                        else foundrows = null;
                                    }

                                    dr = dtDeviceUser.NewRow();
                                    dr[rTICK] = bChecked;
                                    dr[iUID] = iIndex;
                                    dr[UID] = sEnrollNumber;
                                    dr[UIDNO] = 0;

                                    //get user with same employee id in database
                                    DataRow[] foundrows1 = dtFullname.Select("ID='" + sEnrollNumber + "'");

                                    if (foundrows1.Length != 0)
                                    {

                                        dr[FULLNAME] = foundrows1[0]["FullName"].ToString();
                                        dr[CARDNO] = foundrows1[0]["CardNumber"].ToString();
                                    }
                                    else
                                    {
                                        dr[FULLNAME] = "";
                                        dr[CARDNO] = "";
                                    }

                                    if (AppLib.IngressLib.SystemSettings.UserIDFormat == 1)
                                        dtDeviceUser.Rows.Add(dr);
                                    else
                                    {
                                        // The same ID-format rule as on the controller path
                                        // applies. A non-numeric enrollment number sets
                                        // bIsAlphanumeric instead of adding a row.
                                        if (AppLib.lib.clsCommon.String_IsDigitsOnly(sEnrollNumber))
                                            dtDeviceUser.Rows.Add(dr);
                                        else
                                            bIsAlphanumeric = true;
                                    }

                                    iIndex++;

                                }

                                ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.Complete)), false, sb);
                            }
                            else
                            {
                                // This path receives integer enrollment numbers, so it has no
                                // digit check and adds every user that passes the role filter.
                                while (axCZKEM1.GetAllUserID(objDevice.MachineNo, ref iEnrollNumber, ref iGroup, ref iUserPrivillage, ref iPassword, ref iEnabled))
                                {
                                    if (AppLib.IngressLib.SystemSettings.UserRoleDepartment != DEF_ROLE_DEPARTMENT && AppLib.IngressLib.SystemSettings.UserRoleDoorGroup == DEF_ROLE_DOORGROUP)
                                    {
                                        // filter department role
                                        DataRow[] foundrows = dtRoleUserDevice.Select("UserID='" + iEnrollNumber.ToString() + "'");
                                        if (foundrows.Length == 0) // not in the same role
                                            continue;
                                        else foundrows = null;
                                    }

                                    dr = dtDeviceUser.NewRow();
                                    dr[rTICK] = bChecked;
                                    dr[iUID] = iIndex;
                                    dr[UID] = iEnrollNumber.ToString();
                                    dr[UIDNO] = 0;

                                    //get user with same employee id in database
                                    DataRow[] foundrows1 = dtFullname.Select("ID='" + iEnrollNumber.ToString() + "'");

                                    if (foundrows1.Length != 0)
                                    {

                                        dr[FULLNAME] = foundrows1[0]["FullName"].ToString();
                                        dr[CARDNO] = foundrows1[0]["CardNumber"].ToString();
                                    }
                                    else
                                    {
                                        dr[FULLNAME] = "";
                                        dr[CARDNO] = "";
                                    }

                                    dtDeviceUser.Rows.Add(dr);

                                    iIndex++;

                                }

                                ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.Complete)), false, sb);
                            }
                        }
                        // After reading, the device is re-enabled before disconnecting so it goes
                        // back into normal use.
                        axCZKEM1.EnableDevice(objDevice.MachineNo, true);
                        axCZKEM1.Disconnect();

                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.Complete)), false, sb);
                    }
                    else
                    {
                        // A failed connection reports an error, and the method then returns
                        // dtDeviceUser with no rows added by this call.
                        ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(clsFuncs.getErrMsg(clsFuncs.ErrFlag.ConnectionFailed)), true, sb);
                    }
                    return dtDeviceUser;
                }

            }
            catch (Exception err)
            {
                // Errors from every path are logged with the module name and this screen's
                // context.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "IngressMS", "DeleteFromDevice", err.ToString());
                // Re-enables the device through the same SDK object, so a device disabled before
                // the failure comes back into use.
                axCZKEM1.EnableDevice(objDevice.MachineNo, true);
            }
            // Reached after a caught exception and after the mode 10 path completes normally.
            return dtDeviceUser;
        }
    }
    
}
