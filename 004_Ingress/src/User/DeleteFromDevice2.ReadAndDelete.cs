/*
 * Reads a device's user list into a grid table and then removes the chosen users from the device.
 * Both reading and removal go either through a server command queue or through a direct zkemkeeper
 * connection. GetUserInfoFromDevice rebuilds the shared dtBefore and dtAfter tables on each call.
 * It fills dtAfter when the device has ControllerFlag "1" and dtBefore when it connects directly.
 * GetUserRemoveFromDevice gathers the DeviceUserID of each checked visible grid row into a
 * one-column table. ADMS_DeleteUserProcess and DeleteUserProcess take that table and run one
 * delete step per chosen data kind. Each step advances the progress bar by 25, and the bar is set
 * to 100 at the end.
 */
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Windows.Media.Effects;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using DevExpress.Xpf.Editors;
using zkemkeeper;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice2.xaml
    /// </summary>
    public partial class DeleteFromDevice2 : DXWindow
    {
        #region Reference(s)

        /// <summary>
        /// Get the data to transfer from Controller/Terminal to Database
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetUserInfoFromDevice(string sNo, ref bool isError)
        {
            // Created before the try so the catch block can reach it; only the direct-connection
            // path below connects it to a device.
            CZKEMClass axCZKEM1 = new CZKEMClass();
            DeviceInfo deviceInfo = new DeviceInfo();
            int idwErrorCode = 1;

            //Variable declaration
            int flag = 1;
            // These are ref targets that GetAllUserID overwrites with the next user's values on
            // each pass of the non-TFT loop.
            int dwEnrollNumber = 0;
            int dwEnrollNumberNo = 0, dwBackupNo = 0, dwPrivilege = 0, dwEnabled = 0;
            // These are out targets for SSR_GetAllUserInfo; sCardnumber first receives the device
            // serial number.
            string sEnrollNumber, sName, sPassword, sCardnumber, sPrivilage, sGroup;
            bool bEnabled;
            // isChk is the Select value given to each directly read row, so every such row starts
            // unchecked in the grid.
            bool isChk = false, bConnect = false;

            try
            {
                //Table structure
                GetUserInfoBefore();
                // Both tables are rebuilt on every call, so rows from an earlier read never carry
                // over; each early return below hands back an empty dtBefore.
                GetUserInfoTable();

                // sNo is turned into a number with clsCommon.ToInt before the lookup, and the
                // DeviceID checked next comes from the returned DeviceInfo.
                deviceInfo = clsFuncs.GetDeviceInfo(clsCommon.ToInt(sNo));

                //Check if device ID is valid
                if (!clsFuncs.IsValidDevice(deviceInfo.DeviceID))
                {
                    // The boolean argument is true on failure messages and false on progress
                    // messages throughout this file.
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Invalid device ID."), true, sb);
                    return dtBefore;
                }

                //Check access control and online device
                if (deviceInfo.ControllerFlag == "1")
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Sending command to server service ..."), false, sb);

                    // An empty command ID means nothing was queued, so the status wait and parsing
                    // are skipped and the empty dtAfter is returned.
                    string commID = Client.Client_GetUserInfo(deviceInfo.DeviceID, "");

                    if (commID != "")
                    {
                        MainWindow.SendCommandToServer(commID);

                        // Interval is in milliseconds, so 10000 sets a ten second limit on the
                        // status wait below. Elapsed fires on a thread-pool thread while this
                        // method keeps polling.
                        System.Timers.Timer timeoutTimer = new System.Timers.Timer();
                        timeoutTimer.Interval = 10000; //10 seconds
                        timeoutTimer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
                        timeoutTimer.Start();

                        timerElapsed = false;
                        // The loop ends once the command status leaves 1, meaning 0 for done or 2
                        // for error, or once timerElapsed becomes true. It is reset just above so a
                        // value left over from an earlier read cannot end this wait at once.
                        while (flag == 1)
                        {
                            flag = clsSQL.ClientCmd_GetStatus(commID); //val=0 done, val=1 process, val=2 error
                            if (timerElapsed)
                            {
                                break;
                            }
                        }

                        // The timer is stopped and disposed however the loop ended, by status or
                        // by timeout, so its handler cannot fire again during a later read.
                        timeoutTimer.Stop();
                        timeoutTimer.Dispose();

                        // Only status 0 reads the result. Status 2, or a timeout while the status
                        // is still 1, goes to the failure message instead.
                        if (flag == 0)
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Reading data from device ..."), false, sb);

                            //Loop records & push into datatable
                            int i = 0;
                            // The result is a ';'-separated list. Its first element is the echoed
                            // command, which the i counter skips. Each later element is a
                            // comma-separated record: enroll number, machine number, user ID,
                            // name, password, finger count, face count, one or more card fields,
                            // and the privilege last.
                            string sData = clsSQL.ClientCmd_GetCmdCommand(commID);

                            // A trailing ';' yields an empty last element, which the d != "" check
                            // below skips.
                            string[] sRecordSet = Regex.Split(sData, ";");

                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Retrieving user information ..."), false, sb);

                            // Full names are loaded once per read and searched in memory for each
                            // record, so the database is not queried per row.
                            using (DataTable dtFullName = clsSQL.User_GetFullName())
                            {
                                foreach (string d in sRecordSet)
                                {
                                    if (i != 0) //Skip first command out from server
                                    {
                                        if (d != "")
                                        {
                                            // Fields 0 to 6 have fixed positions, and the card and
                                            // privilege need at least two more, so a record needs
                                            // at least nine fields. A shorter record throws, and
                                            // the outer catch then logs the error and returns
                                            // dtBefore.
                                            string[] sbNumber = d.Split(',');

                                            // Values are assigned as strings; the DataRow converts
                                            // them to the int columns, so FingerCount, FaceCount
                                            // and DevicePrivilege must hold numeric text.
                                            DataRow dr = dtAfter.NewRow();
                                            dr["Select"] = false;
                                            dr["EnrollNumber"] = sbNumber[0];
                                            dr["MachineNo"] = sbNumber[1];
                                            dr["DeviceUserID"] = sbNumber[2];
                                            dr["DeviceUserName"] = sbNumber[3] != "" ? sbNumber[3] : "";
                                            dr["DevicePassword"] = sbNumber[4];
                                            dr["FingerCount"] = sbNumber[5];
                                            dr["FaceCount"] = sbNumber[6];

                                            //Determine device card count (either 8-Byte or 16-Byte)
                                            if (sbNumber.Length == 9) dr["CardNumber"] = clsFuncs.Username_AutoCorrection(sbNumber[7]);
                                            else
                                            {
                                                // A card number that itself contains commas arrives
                                                // split over several fields, so fields 7 up to the
                                                // second-to-last are joined back together. Example:
                                                // "5,1,1001,Ann,,2,0,123,456,0" has 10 fields; k
                                                // runs over 7 and 8, giving "123,456," and then
                                                // "123,456" once the trailing comma is removed.
                                                string sCardnumber1 = string.Empty;
                                                for (int k = 7; k < sbNumber.Length - 1; k++) sCardnumber1 = sCardnumber1 + sbNumber[k] + ",";
                                                sCardnumber1 = sCardnumber1.Remove(sCardnumber1.Length - 1, 1);
                                                dr["CardNumber"] = clsFuncs.Username_AutoCorrection(sCardnumber1);
                                            }

                                            // The privilege is taken from the last field whatever
                                            // the card width; in the ten-field example above it is
                                            // field 9, "0".
                                            dr["DevicePrivilege"] = sbNumber[sbNumber.Length - 1];
                                            dr["IsUserInfo"] = 0; //Flag to check whether data had been transferred or not. 1=Inserted 2=Updated

                                            // Apostrophes are doubled so the ID forms a valid
                                            // DataTable filter literal, e.g. O'Neil becomes
                                            // 'O''Neil'.
                                            DataRow[] drName = dtFullName.Select("UserID = '" + sbNumber[2].Replace("'", "''") + "'");
                                            if (drName.Length != 0)
                                            {
                                                dr["FullName"] = drName[0]["FullName"].ToString();
                                                dr["Visible_FullName"] = drName[0]["Visible_FullName"].ToString();
                                            }
                                            else
                                            {
                                                dr["FullName"] = "";
                                                dr["Visible_FullName"] = "";
                                            }

                                            // With UserIDFormat 1 any ID is kept. Otherwise an ID
                                            // with a non-digit character is dropped, and the
                                            // caller's ref flag records that a row was left out.
                                            if (SystemSettings.UserIDFormat == 1) dtAfter.Rows.Add(dr);
                                            else
                                            {
                                                if (clsCommon.String_IsDigitsOnly(sbNumber[2])) dtAfter.Rows.Add(dr);
                                                else isError = true;

                                            }
                                        }
                                    }
                                    i++;
                                }
                            }

                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Read data from device successful"), false, sb);

                        }
                        else
                        {
                            // This message is shown both for error status 2 and for a timeout.
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Unable to retrieve user information from device."), true, sb);

                        }
                    }
                    // The server path always returns the dtAfter layout and never falls through
                    // to the direct connection below. If no command ID came back, the table is
                    // returned empty.
                    return dtAfter;
                }

                // This is the direct path, used when the device is not routed through the server
                // service.
                bConnect = clsFuncs.ConnectDevice(axCZKEM1, deviceInfo);

                if (bConnect)
                {
                    axCZKEM1.GetSerialNumber(deviceInfo.MachineNo, out sCardnumber); //It's not a cardnumber, just using existing string variable to store it first. After that sCardnumber will be used as local variable for hololding card number data

                    // The serial number read above is the value checked for activation. On failure
                    // the device is refreshed and disconnected before the empty dtBefore is
                    // returned.
                    if (!clsFuncs.IsDeviceActivationValid(deviceInfo.DeviceID, sCardnumber))
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Device activation is expired."), true, sb);
                        axCZKEM1.RefreshData(deviceInfo.MachineNo);
                        axCZKEM1.Disconnect();
                        return dtBefore;
                    }

                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Connection successful"), false, sb);

                    // The device is disabled during the read only when this setting is on; the
                    // call further down re-enables it either way.
                    if (SystemSettings.IsEnableDeviceWorkingStatus) axCZKEM1.EnableDevice(deviceInfo.MachineNo, false);

                    //Get the information
                    axCZKEM1.ReadAllUserID(deviceInfo.MachineNo);

                    using (DataTable dtFullName = clsSQL.User_GetFullName())
                    {
                        // TFT machines report string IDs through SSR_GetAllUserInfo, and other
                        // machines report integer IDs through GetAllUserID. Each call yields the
                        // next user and returns false when no users remain, which ends the loop.
                        if (axCZKEM1.IsTFTMachine(deviceInfo.MachineNo))
                        {
                            while (axCZKEM1.SSR_GetAllUserInfo(deviceInfo.MachineNo, out sEnrollNumber, out sName, out sPassword, out dwPrivilege, out bEnabled))
                            {
                                DataRow dr = dtBefore.NewRow();
                                dr["Select"] = isChk;
                                // EnrollNumber here is a running row counter taken from flag, not
                                // a device value. flag is still 1 on this path, so the first user
                                // gets 1 and the second gets 2.
                                dr["EnrollNumber"] = flag;
                                dr["DeviceUserID"] = sEnrollNumber;
                                dr["IsUserInfo"] = 0; //Flag to check whether data had been transferred or not. 1=Inserted 2=Updated

                                DataRow[] drName = dtFullName.Select("UserID = '" + sEnrollNumber.Replace("'", "''") + "'");
                                if (drName.Length != 0)
                                {
                                    dr["FullName"] = drName[0]["FullName"].ToString();
                                    dr["Visible_FullName"] = drName[0]["Visible_FullName"].ToString();
                                }
                                else
                                {
                                    dr["FullName"] = "";
                                    dr["Visible_FullName"] = "";
                                }

                                // This is the same ID-format filter as the server path: non-digit
                                // IDs are dropped unless UserIDFormat is 1.
                                if (SystemSettings.UserIDFormat == 1) dtBefore.Rows.Add(dr);
                                else
                                {
                                    if (clsCommon.String_IsDigitsOnly(sEnrollNumber)) dtBefore.Rows.Add(dr);
                                    else isError = true;

                                }

                                // flag grows even when a row is dropped, so kept rows can have
                                // gaps: if the second of three users is dropped, the rows hold 1
                                // and 3.
                                flag++;
                            }

                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Read data from device successful"), false, sb);
                        }
                        else
                        {
                            while (axCZKEM1.GetAllUserID(deviceInfo.MachineNo, ref dwEnrollNumber, ref dwEnrollNumberNo, ref dwBackupNo, ref dwPrivilege, ref dwEnabled))
                            {
                                DataRow dr = dtBefore.NewRow();
                                dr["Select"] = isChk;
                                dr["EnrollNumber"] = flag;
                                dr["DeviceUserID"] = dwEnrollNumber.ToString();
                                dr["IsUserInfo"] = 0; //Flag to check whether data had been transferred or not. 1=Inserted 2=Updated

                                // An integer ID needs no quote escaping. These rows skip the
                                // digits-only filter because an int's text is always digits, apart
                                // from a possible minus sign.
                                DataRow[] drName = dtFullName.Select("UserID = '" + dwEnrollNumber.ToString() + "'");
                                if (drName.Length != 0)
                                {
                                    dr["FullName"] = drName[0]["FullName"].ToString();
                                    dr["Visible_FullName"] = drName[0]["Visible_FullName"].ToString();
                                }
                                else
                                {
                                    dr["FullName"] = "";
                                    dr["Visible_FullName"] = "";
                                }

                                dtBefore.Rows.Add(dr);
                                flag++; //Flag as user continue                
                            }

                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Read data from device successful"), false, sb);
                        }
                    }

                    // Runs whether or not the setting above disabled the device, and always before
                    // Disconnect.
                    axCZKEM1.EnableDevice(deviceInfo.MachineNo, true);

                    axCZKEM1.Disconnect();

                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Disconnect device successful"), false, sb);
                }
                else
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Unable to make a successful connection with device."), true, sb);
                }

                // The direct path returns dtBefore, which has no MachineNo, count, card or
                // privilege columns.
                return dtBefore;

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());

                // If the exception came before the device lookup finished, deviceInfo is still the
                // freshly constructed instance used here.
                axCZKEM1.EnableDevice(deviceInfo.MachineNo, true);
                return dtBefore;
            }
        }

        /// <summary>
        /// [dtBefore] Table structure
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetUserInfoBefore()
        {
            // Column layout for directly read rows. It matches the user-related columns of
            // dtAfter, so the grid binds to the same names from either path.
            dtBefore = new DataTable();
            dtBefore.Columns.Add("Select", typeof(bool));
            dtBefore.Columns.Add("EnrollNumber", typeof(int));
            dtBefore.Columns.Add("DeviceUserID", typeof(string));
            dtBefore.Columns.Add("FullName", typeof(string));
            dtBefore.Columns.Add("Visible_FullName", typeof(string));
            dtBefore.Columns.Add("DeviceUserName", typeof(string));
            dtBefore.Columns.Add("DevicePassword", typeof(string));
            dtBefore.Columns.Add("Source", typeof(int), "select 0");
            dtBefore.Columns.Add("IsUserInfo", typeof(int)); 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OfflineMode(bool val)
        {
            // Passing false hides the error-log button and disables the grids and search box.
            // Passing true re-enables them but leaves the button hidden, and SelectAll runs in
            // both cases.
            if (!val) btnErrorLog.Visibility = Visibility.Hidden;

            GridRHS.IsEnabled = val;
            GridLHS.IsEnabled = val;
            GridUser.IsEnabled = val;
            GridBottom.IsEnabled = val;
            chkSearch.IsEnabled = val;
            SelectAll();
        }

        /// <summary>
        /// [dtAfter] Table structure
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetUserInfoTable()
        {
            // Layout for server-read rows. It adds the machine number, biometric counts, card
            // number and privilege that the server records carry.
            dtAfter = new DataTable();
            dtAfter.Columns.Add("Select", typeof(bool));
            dtAfter.Columns.Add("EnrollNumber", typeof(int));
            dtAfter.Columns.Add("MachineNo", typeof(string));
            dtAfter.Columns.Add("DeviceUserID", typeof(string));
            dtAfter.Columns.Add("DeviceUserName", typeof(string));
            dtAfter.Columns.Add("DevicePassword", typeof(string));
            dtAfter.Columns.Add("FingerCount", typeof(int));
            dtAfter.Columns.Add("FaceCount", typeof(int));
            dtAfter.Columns.Add("CardNumber", typeof(string));
            dtAfter.Columns.Add("DevicePrivilege", typeof(int));
            dtAfter.Columns.Add("FullName", typeof(string));
            dtAfter.Columns.Add("Visible_FullName", typeof(string));
            dtAfter.Columns.Add("Source", typeof(int), "select 0");
            dtAfter.Columns.Add("IsUserInfo", typeof(int)); 
        }

        #endregion

        #region Event(s)
        /// <summary>
        /// Get Userinfo from devices
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="objDevice"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected async Task LoadWDMSData(DataTable dt, DeviceInfo objDevice)
        {
            // BIO_ENTRY_PRO devices fetch figure data changed since the newest stored
            // LastUpdateTime. Other devices have their users loaded into dt through GetUser. Both
            // calls run on a background task so the UI thread stays free while waiting.
            clsWDMS webSVC = new clsWDMS();
            try
            {
                if (clsDevice.GetDeviceType(objDevice.DeviceName) == DeviceType.BIO_ENTRY_PRO)
                {
                    // If no figure rows exist, Max over strings returns null, and
                    // Convert.ToDateTime(null) gives DateTime.MinValue, so the request asks for
                    // data since "0001-01-01 00:00:00".
                    var getLastUpdtBioEntry = clsSQL.BioEntry_GetAllFigureData().AsEnumerable().Max(dw => dw.Field<string>("LastUpdateTime"));

                    string lastUpdateTime = Convert.ToDateTime(getLastUpdtBioEntry).ToString("yyyy-MM-dd HH:mm:ss");

                    await Task.Run(() => webSVC.BioEntry_GetFigure(objDevice.DeviceName, objDevice.MachineNo, objDevice.DeviceID, lastUpdateTime));
                }
                else
                {
                    // dt is a value parameter, so a new table GetUser might assign to it stays
                    // inside this method. Rows added to the passed table are seen by the caller.
                    await Task.Run(() => webSVC.GetUser(ref dt, objDevice.DeviceName, objDevice.MachineNo, objDevice.IPAddress, objDevice.DeviceID));
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller's await always completes
                // normally.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetUserRemoveFromDevice()
        {
            // EnrollNumber is a string column here because it holds DeviceUserID text, which may
            // contain letters when UserIDFormat is 1.
            DataTable dtUserRemove = new DataTable();
            dtUserRemove.Columns.Add("EnrollNumber", typeof(string));

            try
            {
                // Only visible rows are read, so checked rows hidden by a grid filter are not
                // collected. Group rows are skipped because they carry no cell values.
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rh = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rh))
                    {
                        bool chk = Convert.ToBoolean(gridControl1.GetCellValue(rh, "Select"));
                        if (chk)
                        {
                            DataRow dr = dtUserRemove.NewRow();
                            dr["EnrollNumber"] = gridControl1.GetCellValue(rh, "DeviceUserID").ToString();
                            dtUserRemove.Rows.Add(dr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
                // Returns null on any failure, unlike an empty table when nothing is checked;
                // callers must tell the two apart.
                return null;
            }

            return dtUserRemove;
        }

        #endregion

        #region "Asnychronous Operation(s)"

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<DataTable> GetUserInfoFromDeviceAsync(string sDevice)
        {
            // The isError field is passed by ref into the background call, so rows dropped by the
            // ID-format filter set the window's own flag.
            return await Task.Run(() => GetUserInfoFromDevice(sDevice, ref isError));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> DeleteUserAsync(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            // Runs the synchronous DeleteUser on a thread-pool thread and returns its bool result.
            return await Task.Run(() => DeleteUser(dtUserRemove, _device, isADMS));
        }

        /// <summary>
        /// Deletes through the server queue for the first device in _device only. Each checked step
        /// queues a command and then polls its status about every millisecond until it leaves 1,
        /// with no time limit. Example: starting at 25 with user info and card checked, progress
        /// reads 25, then 50, then 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ADMS_DeleteUserProcess(List<DeviceInfo> _device, DataTable dtUserRemove, bool isADMS, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool isChecked_access, int iPercentCount, SetValueDelegate updatePbDelegate)
        {
            try
            {
                string commID;
                if (IsChecked_userinfo) // delete userinfo and userpic
                {
                    commID = Client.Client_DeleteUserInfo(dtUserRemove, _device[0].DeviceID);

                    if (commID != "")
                    {
                        MainWindow.SendCommandToServer(commID);

                        int flag = 1;
                        while (flag == 1)
                        {
                            await Task.Delay(1);
                            flag = clsSQL.ClientCmd_GetStatus(commID); //val=0 done, val=1 process, val=2 error
                        }
                    }

                    // Progress advances even when no command ID came back and nothing was sent.
                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount = iPercentCount + 25;
                }

                if (IsChecked_fingerprint) // delete fp
                {
                    commID = Client.Client_DeleteFingerprint(dtUserRemove, _device[0].DeviceID);
                    if (commID != "")
                    {
                        MainWindow.SendCommandToServer(commID);

                        int flag = 1;
                        while (flag == 1)
                        {
                            await Task.Delay(1);
                            flag = clsSQL.ClientCmd_GetStatus(commID); //val=0 done, val=1 process, val=2 error
                        }
                    }

                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount = iPercentCount + 25;
                }

                if (IsChecked_face) // delete face
                {
                    commID = Client.Client_DeleteFace(dtUserRemove, _device[0].DeviceID);
                    if (commID != "")
                    {
                        MainWindow.SendCommandToServer(commID);

                        int flag = 1;
                        while (flag == 1)
                        {
                            await Task.Delay(1);
                            flag = clsSQL.ClientCmd_GetStatus(commID); //val=0 done, val=1 process, val=2 error
                        }
                    }
                    
                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount = iPercentCount + 25;
                }

                if (IsChecked_card) // delete card
                {
                    commID = Client.Client_DeleteCard(dtUserRemove, _device[0].DeviceID);
                    if (commID != "")
                    {
                        MainWindow.SendCommandToServer(commID);

                        int flag = 1;
                        while (flag == 1)
                        {
                            await Task.Delay(1);
                            flag = clsSQL.ClientCmd_GetStatus(commID); //val=0 done, val=1 process, val=2 error
                        }
                    }
                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount = iPercentCount + 25;
                }

                // Access data is saved and updated after the data-kind deletions; this path does
                // not check the device type.
                if (isChecked_access)
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Updating access control ..."), false, sb);

                    //Save last access control transaction before delete
                    clsSQL.Users_UpdateAccessData(dtUserRemove, false);

                    // The access information is updated on the device list through
                    // ADMS_UpdateAccessInfo, with the same removal table.
                    ADMS_UpdateAccessInfo(_device, dtUserRemove);
                }

                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Delete user information from device successful"), false, sb);

                // The bar is forced to 100 whatever percentage the steps reached, then hidden.
                UpdateProgressValue_DM(updatePbDelegate, 100);
                barProgressDevice.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Direct counterpart of ADMS_DeleteUserProcess: each checked kind calls a synchronous
        /// delete method in the fixed order user info, fingerprint, face, card, with the same
        /// 25-step progress.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task DeleteUserProcess(List<DeviceInfo> _device, DataTable dtUserRemove, bool isADMS, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool isChecked_access, int iPercentCount, SetValueDelegate updatePbDelegate)
        {
            try
            {
                //userinfo and userpic, fingerpic, backup fingerprint, face template and fingerprint template
                if (IsChecked_userinfo)
                {
                    // The bool result of DeleteUser is not checked, so progress advances whether
                    // or not the deletion succeeded.
                    DeleteUser(dtUserRemove, _device, isADMS);

                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount = iPercentCount + 25;
                }

                //fingerprint
                if (IsChecked_fingerprint)
                {
                    DeleteFingerprint(dtUserRemove, _device, isADMS);

                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount = iPercentCount + 25;
                }

                //face
                if (IsChecked_face)
                {
                    DeleteFace(dtUserRemove, _device, isADMS);

                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount = iPercentCount + 25;
                }

                //card
                if (IsChecked_card)
                {
                    DeleteCard(dtUserRemove, _device, isADMS);

                    UpdateProgressValue_DM(updatePbDelegate, iPercentCount);
                    iPercentCount = iPercentCount + 25;
                }

                // Unlike the server path, access data is updated only when the first device is of
                // type ACCESSCONTROL.
                if (isChecked_access && clsDevice.GetDeviceType(_device[0].DeviceName) == DeviceType.ACCESSCONTROL)
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Updating access control ..."), false, sb);

                    //Save last access control transaction before delete
                    clsSQL.Users_UpdateAccessData(dtUserRemove, false);

                    // The users are removed from the controller first; the awaited call after it
                    // then updates the stored controller data for the same removal table.
                    DeleteUserAccessControl(_device, dtUserRemove);

                    //Update Controller Data into System Administration
                    await DeleteAccessControlData(_device[0], dtUserRemove);
                }

                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Delete user information from device successful"), false, sb);

                UpdateProgressValue_DM(updatePbDelegate, 100);
                // UI elements are set at the end without a dispatcher call, so this method is
                // expected to resume on the UI thread.
                barProgressDevice.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so progress is left wherever the last
                // completed step set it.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        #endregion
    }
}
