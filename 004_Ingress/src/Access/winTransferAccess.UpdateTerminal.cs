/*
 * Pushes door-access settings to access-control terminals from a WPF window, either as a batch of
 * text commands sent to a server or through the zkemkeeper SDK object that talks to the device
 * directly. UpdateAccessToTerminal filters the users and joins timezone, holiday, card,
 * fingerprint and door-authorization commands into one string separated by single quotes. It sends
 * that string once, then checks each stage's status while updating the on-screen progress text.
 * UpdateAccessToTerminal_TransferfAccess instead hands the same kind of data to a stored procedure
 * as table parameters. The tree helpers turn checked group/door items into rows, and the SDK
 * helpers read a device's user list and reset or upload its timezone and holiday slots.
 */
using AppLib;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AppLib.model;
using System.Data;
using static AppLib.lib.clsConst;
using System.Windows.Documents;
using System.Linq;
using DevExpress.Xpf.Core.Native;
using System.Windows.Markup;
using Ingress.Modules;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winTransferAccess.xaml
    /// </summary>
    public partial class winTransferAccess : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Builds and sends the full update for one device. _options[0] makes it read the device's
        /// current users first and leave out cards already there; when _options[1] is false,
        /// timezone and holiday commands are included. Each command is appended to sPostCmd
        /// followed by a single quote. The last command of each stage is kept in its own variable
        /// so its status can be looked up after the send. Any exception is logged and swallowed, so
        /// the caller gets no signal that the update stopped.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateAccessToTerminal(DeviceInfo deviceInfo, DataRow[] drAccess, 
            List<AccessDetails> objAccess, DataTable dTableAccess_User, DataTable dTableDoor, 
            DataTable dTableUserType, DataTable dTableVelocity, DataTable dTableTZ, DataTable dTableTS,
            DataTable dTableHoliday, List<bool> _options, ref int iProgress)
        {
            // Stays an empty table with no columns when _options[0] is false; it is only queried
            // inside checks of that same option.
            DataTable assignedUsers = new DataTable();
            string sTimezoneName = string.Empty;
            bool bIsUserValid = false; 

            try
            {
                string sPreCmd = "";
                string sPostCmd = "";
                int ret = 1;

                sPreCmd = "";

                string cmd_CommonProcess = "";

                // Backup current device user access
                if(_options[0])
                    assignedUsers = GetUserAccessOfDevice(deviceInfo.DeviceID, ref sTimezoneName);
                
                /*
                 *  COMMMON PROCESS
                 */
                if (!_options[1])
                {
                    // The timezone table is first turned into one argument string, then wrapped
                    // into a set-timezone command for this device; cmd_CommonProcess keeps that
                    // command for the status check after sending.
                    sPreCmd = AppLib.lib.clsFuncs.Controller_GetTimeZoneFromDataTable(dTableTZ);
                    cmd_CommonProcess = AppLib.core.Client.Client_SetTimezone(deviceInfo.DeviceID, sPreCmd);

                    // This assignment starts sPostCmd; every later stage only appends to it, each
                    // command followed by a quote separator.
                    sPostCmd = cmd_CommonProcess + "\'" + AppLib.core.Client.Client_UpdateDoorDetails_SetDoorActiveTimezone(deviceInfo.DeviceID) + "\'";   //For Background updates.updatedoordetails should be followed by Door active timezone.                
                }

                sPreCmd = "";
                string cmd_Holidays = "";
                if (!_options[1])
                {
                    sPreCmd = AppLib.lib.clsFuncs.Controller_GetHolidayFromDataTable(dTableHoliday);
                    cmd_Holidays = AppLib.core.Client.Client_SetHoliday(deviceInfo.DeviceID, sPreCmd);
                    // The holiday command is also kept in cmd_Holidays so its status can be
                    // queried; when _options[1] is true it stays empty.
                    sPostCmd += cmd_Holidays + "\'";
                }

                sPreCmd = "";
                string cmd_UserInfo = "";
                DataTable dtNew = new DataTable();
                // Clone copies only the column layout, so dtNew starts empty and receives just the
                // users that pass the filter below. Every later stage (cards, fingerprints,
                // access) reads from dtNew, not from dTableAccess_User.
                dtNew = dTableAccess_User.Clone();

                foreach (DataRow drAccRow in dTableAccess_User.Rows)
                {
                    bIsUserValid = true;

                    //Skip cards already assigned to the device
                    if (_options[0])
                    {
                        // The card number is inserted without quotes into the Select filter, so
                        // for card 1234 the expression reads "<card column> = 1234". Any match
                        // means the device already has that card, and the row is skipped.
                        DataRow[] drExpire = assignedUsers.Select($"{Client_UserInfo_Column.CUI_CardNumber.ToString()} = " + drAccRow[cls_TransferAccess_AllowUser.Col_CardNumber].ToString() + "");

                        if (drExpire.Length != 0)
                            bIsUserValid = false;
                    }

                    if (!bIsUserValid)
                        continue;

                    dtNew.ImportRow(drAccRow);
                }

                if (dtNew.Rows.Count > 0)
                {
                    //Register each card
                    List<string> userInfoCmds = AppLib.lib.clsFuncs.Controller_GetCardNumberFromDataTable(dtNew);
                    // Empty strings from the helper are skipped. cmd_UserInfo is overwritten on
                    // each pass, so after the loop it holds the last card command, which is the
                    // one whose status is checked later.
                    foreach (string cmd in userInfoCmds)
                    {
                        if (cmd != string.Empty)
                        {
                            cmd_UserInfo = AppLib.core.Client.Client_SetUserInfo(deviceInfo.DeviceID, cmd);
                            sPostCmd += cmd_UserInfo + "\'";
                        }
                    }
                }

                //Device user fp
                sPreCmd = "";
                string cmd_UserFP = "";
                // Fingerprint commands come from the same filtered users; when none are produced,
                // cmd_UserFP stays empty and the fingerprint status check is skipped.
                List<string> userFPCmds = AppLib.lib.clsFuncs.Controller_GetUserFPFromDataTable(dtNew);
                ret = 1;
                if (userFPCmds.Count > 0)
                {
                    foreach (string cmd in userFPCmds)
                    {
                        string updateUserFPCmd = AppLib.core.Client.Client_SetUserFP(deviceInfo.DeviceID, cmd);
                        // ret is a 1-based counter over the commands: with 3 commands it takes 1,
                        // 2, 3, so only the third is stored in cmd_UserFP.
                        if (ret == userFPCmds.Count)
                        {
                            //Last command
                            cmd_UserFP = updateUserFPCmd;
                        }
                        sPostCmd += updateUserFPCmd + "\'";
                        ret = ret + 1;
                    }
                }


                /*
                 *  DEVICE PROCESS
                 */
                //Device user access
                sPreCmd = "";
                string cmd_Set_DeviceAccess = "";
                ret = 1;                

                // Each access row gives a door and group for one card. Door indexes 1 to 4 pick a
                // value from AppLib.core.Client; any other index leaves sVelocity as "0". That
                // value and the group index go to the batch builder together with the user's
                // matching rows from dtNew.
                foreach (DataRow dr in drAccess)
                {
                    int iDoor = AppLib.lib.clsCommon.ToInt(dr[clsConst.cls_TransferAccess_Door.Col_DOOR_DOORIDX].ToString());
                    int iGroup = AppLib.lib.clsCommon.ToInt(dr[cls_TransferAccess_AllowUser.Col_DOOR_GROUPIDX].ToString());
                    string sVelocity = "0";
                    switch (iDoor)
                    {
                        case 1:
                            sVelocity = AppLib.core.Client.SDK_Login1;
                            break;
                        case 2:
                            sVelocity = AppLib.core.Client.SDK_Login2;
                            break;
                        case 3:
                            sVelocity = AppLib.core.Client.SDK_Login3;
                            break;
                        case 4:
                            sVelocity = AppLib.core.Client.SDK_Login4;
                            break;
                    }
                    DataRow[] drFilter = null;
                    // Like the earlier filter, this puts the card number in unquoted. A card that
                    // was left out of dtNew finds no rows, so no authorization command is made for
                    // it.
                    drFilter = dtNew.Select(cls_TransferAccess_AllowUser.Col_CardNumber + " = " + dr[cls_TransferAccess_AllowUser.Col_CardNumber]?.ToString() + "");
                    if (drFilter.Length != 0)
                    {
                        // CopyToDataTable throws on an empty sequence; the Length check above
                        // means it is only reached with at least one row.
                        List<string> userAccessCmds = AppLib.lib.clsFuncs.Controller_GetUserAuthorizeFromDataTable_Batch(drFilter.CopyToDataTable(), sVelocity, iGroup);

                        foreach (string cmd in userAccessCmds)
                        {
                            string setUserAccessCmd = AppLib.core.Client.Client_SetUserAuthorize(deviceInfo.DeviceID, cmd);
                            // The counter runs across every command of every access row but is
                            // compared with the number of access rows. With two rows giving one
                            // command each, ret is 1 then 2, and the second command becomes
                            // cmd_Set_DeviceAccess. The variable keeps only the command whose
                            // running number equals drAccess.Length and stays empty when there is
                            // none.
                            if (ret == drAccess.Length)
                            {
                                //Last command
                                cmd_Set_DeviceAccess = setUserAccessCmd;
                            }
                            sPostCmd += setUserAccessCmd + "\'";
                            ret = ret + 1;
                        }
                    }
                }
                
                // Drops the trailing ' separator left by the last append. sPostCmd must hold at
                // least one command here. When it is empty, Remove(-1) throws and the catch at the
                // end logs the error and ends the method, so nothing is sent and no audit entry is written.
                sPostCmd = sPostCmd.Remove(sPostCmd.Length - 1);

                //execute script
                if (sPostCmd != "")
                {
                    // The whole batch is sent in a single call; everything after it only reports
                    // progress and polls status for the stored last command of each stage.
                    MainWindow.SendCommandToServer(sPostCmd);

                    ShowCurrentUpdateStatus("", deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Msg_Updating_Common_Process") + " - " + clsFuncs.PopulateMultilangual("Msg_Updating_Timezone"),false);

                    //Timezone
                    if (ret > 0)
                    {
                        // ClientCmd_GetStatus is asked about the timezone command text. Its result
                        // is not used in the message that follows, and ret is reset to 1
                        // afterwards so the next stage is queried regardless.
                        ret = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmd_CommonProcess);
                    }

                    ShowCurrentUpdateStatus("", deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Msg_Updating_Result").Replace("[USER]", clsFuncs.PopulateMultilangual("Title_Timezone")),false);
                    ret = 1;

                    //Holiday
                    ShowCurrentUpdateStatus("", deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Msg_Updating_Common_Process") + " - " + clsFuncs.PopulateMultilangual("Msg_Updating_Holiday"),false);

                    if (ret > 0)
                    {
                        // When _options[1] is true cmd_Holidays is empty, and the status lookup is
                        // still made with that empty text.
                        ret = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmd_Holidays);
                    }

                    ShowCurrentUpdateStatus("", deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Msg_Updating_Result").Replace("[USER]", clsFuncs.PopulateMultilangual("Holiday")),false);
                    ret = 1;

                    //CMD_SET_USERINFO
                    ShowCurrentUpdateStatus("", deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Msg_Updating_Common_Process") + " - " + clsFuncs.PopulateMultilangual("Msg_Updating_User_Info"),false);

                    if (ret > 0)
                    {
                        // Only the last card command's status is looked up, standing for the whole
                        // user-info stage.
                        ret = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmd_UserInfo);
                    }

                    ShowCurrentUpdateStatus("", deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Msg_Updating_Result").Replace("[USER]", clsFuncs.PopulateMultilangual("User_Info")),false);
                    ret = 1;

                    //CMD_EXTENDED_FP
                    ShowCurrentUpdateStatus("", deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Msg_Updating_Common_Process") + " - " + clsFuncs.PopulateMultilangual("Title_User_Finger"),false);

                    // The fingerprint status is looked up only when at least one fingerprint
                    // command was built.
                    if (ret > 0)
                        if (cmd_UserFP != "")
                        {
                            ret = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmd_UserFP);
                        }

                    ShowCurrentUpdateStatus("", deviceInfo.DeviceName, clsFuncs.PopulateMultilangual("Msg_Updating_Result").Replace("[USER]", clsFuncs.PopulateMultilangual("User_Finger")),false);
                    ret = 1;                    

                    // The door-access status is checked only when an access command was stored.
                    // The audit entry for this terminal is then written under the terminal log
                    // table name. Since ret was set to 1 just before, this block runs on every
                    // path that reaches it.
                    if (ret > 0)
                    {
                        //Device user access
                        if (cmd_Set_DeviceAccess != "")
                        {
                            ret = AppLib.lib.clsSQL.ClientCmd_GetStatus(cmd_Set_DeviceAccess);
                        }

                        //System log
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Terminal.ToString(), cls_TransferAccess_AllowUser.SystemLog_UpdateUserData, deviceInfo.DeviceID.ToString(), deviceInfo.DeviceName, "", "", "", "Msg_Log_Remote_User_Update");
                    }
                }
            }
            catch (Exception ex)
            {
                // This handler covers every step above, including the send and the status lookups;
                // the method returns normally afterwards.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, cls_TransferAccess_AllowUser.SystemLog_UpdateUserData, cls_TransferAccess_AllowUser.SystemLog_classmethod, ex.ToString());
            }
        }

        /// <summary>
        /// Sends the transfer in one stored-procedure call instead of text commands. The access
        /// list and user list go as strings, and the fingerprint and schedule data as tables.
        /// Returns the awaited ExecuteNonQueryAsync result, or -1 when any exception is thrown and
        /// logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async Task<int> UpdateAccessToTerminal_TransferfAccess(DataTable dTableAccess_User, DataTable dTableFP10, DataTable dTableTS, 
            DataTable dTableTZ, DataTable dTableHoliday, string sAccessList, string sUserList, List<bool> _options) {
            try {       
                using (clsSQL objClient = new clsSQL()) {
                    // The EXEC text passes its arguments by position, so the order here must match
                    // the procedure, and each name must match a parameter added below.
                    string rpcSQL = $"EXEC {cls_TransferAccess_AllowUser.proc_ClientCmd_TransferAccess} @strAccessList, @strUserCards, @optionFPTemplate10, @optionTimezoneSet, @optionHoliday, @SessionID";
                    objClient.ClearCommand();
                    objClient.AddParameter("@strAccessList", sAccessList);
                    objClient.AddParameter("@strUserCards", sUserList);                    
                    objClient.AddParameter("@optionFPTemplate10", dTableFP10);

                    // The enum member's GetHashCode serves as the index into _options. When the
                    // timezone option is set, dTableTS is sent; otherwise dTableTZ goes under the
                    // same parameter name.
                    if (_options[ModifyActivation.MA_CB_Timezone.GetHashCode()]) {
                        objClient.AddParameter("@optionTimezoneSet", dTableTS);
                    }
                    else {
                        objClient.AddParameter("@optionTimezoneSet", dTableTZ);
                    }

                    if (_options[ModifyActivation.MA_CB_Holiday.GetHashCode()]) {
                        objClient.AddParameter("@optionHoliday", dTableHoliday);
                    }
                    else { 
                        // Without the holiday option the parameter is still added, with a null
                        // value, so the EXEC text keeps all six arguments.
                        objClient.AddParameter("@optionHoliday", null);
                    }

                    objClient.AddParameter("@SessionID", MainWindow.SessionID);
                    // The await happens inside the using block, so objClient is disposed only
                    // after the command finishes.
                    return await objClient.ExecuteNonQueryAsync(rpcSQL);
                }
            }
            catch (Exception ex) {
                 clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, AppLib.lib.clsConst.SystemLog_UpdateUserData, AppLib.lib.clsConst.SystemLog_ClassAndMethod, ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Collects the checked door items of the access tree as rows of group index and door
        /// index, both stored as strings. Only the direct children of the first root item are
        /// examined; deeper levels are not visited. If the tree has no items, Items[0] throws, the
        /// error is logged and the empty two-column table is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DataTable SelectedAccessTreeList()
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(cls_TransferAccess_Group.Col_GROUPIDX, typeof(string));
            dataTable.Columns.Add(cls_TransferAccess_Door.Col_DOOR_DOORIDX, typeof(string));

            try
            {
                TreeViewItem returnItem = AccessTreeView.Items[0] as TreeViewItem;                

                foreach (TreeViewItem subItem in returnItem.Items)
                {
                    TreeViewItem_CheckIdentity_3(subItem, dataTable);
                }
            }
            catch (Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, cls_TransferAccess_AllowUser.SystemLog_UpdateUserData, cls_TransferAccess_AllowUser.SystemLog_classmethod, ex.ToString());
            }

            return dataTable;
        }
        /// <summary>
        /// Adds one row to dtDoor for a single tree item if its checkbox is ticked. The item's Tag
        /// must be an object array: element 0 is the group index and element 1 the door index, and
        /// an element 0 of "Sub" marks an item that is skipped. IsChecked is nullable, so an
        /// indeterminate checkbox reads as false and adds nothing.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TreeViewItem_CheckIdentity_3(
          TreeViewItem parent,
          DataTable dtDoor)
        {
            if (((object[])parent.Tag)[0].ToString() == "Sub")
                return;
            if (TreeViewHelper.GetCheckBox(parent).IsChecked.GetValueOrDefault() == true)
            {
                DataRow row = dtDoor.NewRow();
                row[cls_TransferAccess_Group.Col_GROUPIDX] = ((object[])parent.Tag)[0].ToString();
                row[cls_TransferAccess_Door.Col_DOOR_DOORIDX] = ((object[])parent.Tag)[1].ToString();
                dtDoor.Rows.Add(row);
            }
        }

        /// <summary>
        /// Reads every user id on a device into a one-column table named "U". The result of
        /// ReadAllUserID goes back through bIsReadAllUser_OK, but the enumeration below runs either
        /// way. On an exception the error is logged and the rows read so far are returned.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DataTable GetDeviceUserListToArray(
      zkemkeeper.CZKEMClass axCZKEM,
      int iMachineNumber,
      ref bool bIsReadAllUser_OK)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("U", typeof(string));
            DataRow row;
            string sUserName = string.Empty;
            string sPassword = string.Empty;
            string Password2 = string.Empty;
            int iEnrollNumber = 0;
            int pPrivilege = 0;
            bool pEnabled = false;
            try
            {
                bIsReadAllUser_OK = axCZKEM.ReadAllUserID(iMachineNumber);

                //TFT Machine Only Using SSR_GetAllUserInfo and IsTFTMachine=True Check
                if (axCZKEM.IsTFTMachine(iMachineNumber))
                {
                    // On TFT devices each call fills the first string out value, held in
                    // sUserName, which is what gets stored; the loop ends when the call returns
                    // false.
                    while (axCZKEM.SSR_GetAllUserInfo(iMachineNumber, out sUserName, out sPassword, out Password2, out pPrivilege, out pEnabled))
                    {
                        row = dataTable.NewRow();
                        row["U"] = (object)sUserName;
                        dataTable.Rows.Add(row);
                    }
                }
                else
                {
                    // Other devices report an integer enroll number instead, so it is turned into
                    // a string to fit the same column.
                    while (axCZKEM.GetAllUserInfo(iMachineNumber, ref iEnrollNumber, ref sPassword, ref Password2, ref pPrivilege, ref pEnabled))
                    {
                        row = dataTable.NewRow();
                        row["U"] = (object)iEnrollNumber.ToString();
                        dataTable.Rows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, AppLib.lib.clsConst.SystemLog_UpdateUserData, AppLib.lib.clsConst.SystemLog_classmethod, ex.ToString());
            }
            return dataTable;
        }
        /// <summary>
        /// Resets timezone slots 1 to 50 to clsConst.DefaultTimeZone, then writes each row of dtTZ
        /// into the slot given by its number column. Slots absent from the table therefore end at
        /// the default. bIsUpdated holds only the result of the last SetTZInfo call. There is no
        /// try block here, so a number that cannot be converted throws to the caller.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UploadTimezoneInfo(
      DataTable dtTZ,
      zkemkeeper.CZKEMClass axCZKEM,
      int iMachineNumber,
      ref bool bIsUpdated)
        {
            string sTZ = string.Empty;
            int TZIndex = 0;
            for (int TimezoneID = 1; TimezoneID <= 50; ++TimezoneID)
                bIsUpdated = axCZKEM.SetTZInfo(iMachineNumber, TimezoneID, clsConst.DefaultTimeZone);
            foreach (DataRow row in dtTZ.Rows)
            {
                sTZ = row[cls_Table_Timezone.Col_TimezoneDay]?.ToString();
                TZIndex = Convert.ToInt32(row[cls_Table_Timezone.Col_TimezoneNumber]);
                bIsUpdated = axCZKEM.SetTZInfo(iMachineNumber, TZIndex, sTZ);
            }
        }
        /// <summary>
        /// Writes the first three timezone slots, slot 1 with the default value and slots 2 and 3
        /// with the no-access value. Only the result of the last call is left in bIsSet.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetDefaultTimeSegment(
      zkemkeeper.CZKEMClass axCZKEM,
      int iMachineNumber,
      ref bool bIsSet)
        {
            bIsSet = axCZKEM.SetTZInfo(iMachineNumber, 1, clsConst.DefaultTimeZone);//Full access 00:00 - 23:59
            bIsSet = axCZKEM.SetTZInfo(iMachineNumber, 2, clsConst.DefaultTimeZoneNoAccess);//No access
            bIsSet = axCZKEM.SetTZInfo(iMachineNumber, 3, clsConst.DefaultTimeZoneNoAccess);//No access
        }

        /// <summary>
        /// Clears holiday slots 1 to 24, then uploads each row of dtHoliday whose loop value is
        /// non-zero; rows with 0 are skipped. TFT and other devices take the same values in
        /// different orders: SSR_SetHoliday gets id, day, month, year, timezone and the loop value
        /// last, while SetHolidayParam gets the loop value right after the id. bIsUpdated keeps
        /// only the last call's result, and conversion errors throw to the caller.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UploadHolidayInfo(
      DataTable dtHoliday,
      zkemkeeper.CZKEMClass axCZKEM,
      int iMachineNumber,
      ref bool bIsUpdated)
        {
            int num1 = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            int num5 = 0;
            int num6 = 0;

            //Clear Holiday list
            for (int iHolidayID = 1; iHolidayID <= 24; ++iHolidayID)
            {
                // In both argument orders, the clearing call passes 1 in the loop-value position
                // and zeros for the day, month, year and timezone.
                if (axCZKEM.IsTFTMachine(iMachineNumber))
                    bIsUpdated = axCZKEM.SSR_SetHoliday(iMachineNumber, iHolidayID, 0, 0, 0, 0, 1);
                else
                    bIsUpdated = axCZKEM.SetHolidayParam(iMachineNumber, iHolidayID, 1, 0, 0, 0, 0);
            }

            //Upload Holiday list
            foreach (DataRow row in dtHoliday.Rows)
            {
                // num6 is the loop value and decides whether the row is sent at all; the other
                // five columns are read only for rows that pass.
                num6 = Convert.ToInt32(row[clsConst.cls_Table_Holday.Col_Loop]);
                if (num6 != 0)
                {
                    num1 = Convert.ToInt32(row[clsConst.cls_Table_Holday.Col_HolidayID]);
                    num2 = Convert.ToInt32(row[clsConst.cls_Table_Holday.Col_HolidayDay]);
                    num3 = Convert.ToInt32(row[clsConst.cls_Table_Holday.Col_HolidayMonth]);
                    num4 = Convert.ToInt32(row[clsConst.cls_Table_Holday.Col_HolidayYear]);
                    num5 = Convert.ToInt32(row[clsConst.cls_Table_Holday.Col_TimezoneID]);
                    if (axCZKEM.IsTFTMachine(iMachineNumber))
                        bIsUpdated = axCZKEM.SSR_SetHoliday(iMachineNumber, num1, num2, num3, num4, num5, num6);
                    else
                        bIsUpdated = axCZKEM.SetHolidayParam(iMachineNumber, num1, num6, num2, num3, num4, num5);
                }
            }
        }
        /// <summary>
        /// Clears holiday slots 1 to 24 the same way as the start of UploadHolidayInfo, asking for
        /// the device type again on every slot. bIsCleared holds only the last call's result.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearHoliday(zkemkeeper.CZKEMClass axCZKEM, int iMachineNumber, ref bool bIsCleared)
        {
            for (int iHolidayID = 1; iHolidayID <= 24; ++iHolidayID)
            {
                if (axCZKEM.IsTFTMachine(iMachineNumber))
                    bIsCleared = axCZKEM.SSR_SetHoliday(iMachineNumber, iHolidayID, 0, 0, 0, 0, 1);
                else
                    bIsCleared = axCZKEM.SetHolidayParam(iMachineNumber, iHolidayID, 1, 0, 0, 0, 0);
            }
        }
    }
}
