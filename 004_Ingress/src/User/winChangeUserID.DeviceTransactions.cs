/*
 * Changes a user's ID on attendance devices and pulls device transactions into the database.
 * DownloadTransactions queues a server command, then polls its status until it leaves 1 or a
 * 10-second timer sets the shared isTimeout field. It then turns the returned rows into audit and
 * log inserts, flushed in batches of 2000, and into ETCOM records appended to the caller's
 * builder. UploadUser deletes the old enrollment on a TFT or ZK device and writes the user under
 * the UserID_New field. The other helpers clear the device log, queue a delete-transaction command
 * for every user's BackNumber, and measure decoded base64 length.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using AppLib;
using AppLib.core;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using zkemkeeper;

namespace Ingress.User
{
    //T00144: Create function for change ID in device.
    /// <summary>
    /// Interaction logic for winChangeUserID.xaml
    /// </summary>
    public partial class winChangeUserID : DXWindow
    {
        #region Check Audit

        /// <summary>
        /// Runs one device's download from end to end: reads the last stored audit cutoff, sends
        /// the transaction command, waits for it, then parses, filters and stores the returned
        /// rows. Output goes to the database, the shared message list and the sbETCOM builder owned
        /// by the caller. If the command is empty or never reaches status 0, nothing is written and
        /// no message is added.
        /// </summary>
        private void DownloadTransactions(DeviceInfo device, StringBuilder sbETCOM)
        {
            int status = 1;
            int totalCount = 0;
            int batchCount = 0;
            int timeSecond = 0;
            string userID = string.Empty;
            string checkTime = string.Empty;
            string transaction = string.Empty;
            string checkSum = string.Empty;
            string auditQuery = string.Empty;
            string logQuery = string.Empty;
            string lastAuditTime = string.Empty;
            string lastUploadUserID = string.Empty;
            List<ObjETCOM> etcomList = new List<ObjETCOM>();
            StringBuilder sbAudit = new StringBuilder();
            StringBuilder sbLog = new StringBuilder();
            // The DateTime.Now default is only a placeholder: the cutoff comparison further down
            // needs both lastUploadUserID and lastAuditTime to be non-empty, and those are only
            // filled from a stored audit row.
            DateTime lastAuditDate = DateTime.Now;
            try
            {
                #region Check last audit data

                // Only the first returned row is used as the previous audit point for this serial
                // number.
                using (DataTable dt = clsSQL.AuditData_GetBySerialNo(device.SerialNo))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        lastAuditDate = clsCommon.ToDateTime(dt.Rows[0]["auditdatetime"].ToString());
                        lastUploadUserID = dt.Rows[0]["UploadUserID"].ToString();
                        lastAuditTime = lastAuditDate.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }
                #endregion

                // An empty string means no command was built for this device, so the whole
                // download is skipped.
                transaction = Client.Client_GetTransaction(device.DeviceID, "");
                if (transaction != string.Empty)
                {
                    MainWindow.SendCommandToServer(transaction);

                    #region timer


                    // The timer fires once after 10000 ms on a timer thread and sets isTimeout
                    // through Timer_Elapsed, which ends the polling loop below.
                    System.Timers.Timer timer = new System.Timers.Timer();
                    timer.Interval = 10000;
                    timer.Elapsed -= Timer_Elapsed;
                    timer.Elapsed += Timer_Elapsed;
                    timer.Start();


                    // Cleared after the timer starts so that a flag left over from an earlier
                    // download cannot end this wait at once.
                    isTimeout = false;

                    status = 1;
                    // Polls the command status in a tight loop while it stays 1. On timeout the
                    // loop ends with status still 1, so the processing block below is skipped.
                    while (status == 1)
                    {
                        status = clsSQL.ClientCmd_GetStatus(transaction);
                        if (isTimeout)
                        {
                            break;
                        }
                    }
                    timer.Stop();
                    timer.Dispose();

                    #endregion
                    #region process

                    // Only status 0 leads to parsing. Any other final status, or a timeout, leaves
                    // the database untouched.
                    if (status == 0)
                    {
                        sbETCOM.AppendLine("Time: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                        // The command header and its detail rows are each parsed into a DataTable,
                        // and then merged so one loop handles both.
                        string dt = clsSQL.ClientCmd_GetCmdCommand(transaction);
                        using (DataTable id = clsSQL.ClientCmd_GetCmdCommandDetails(transaction))
                        {
                            using (DataTable dtDetails = clsFuncs.Controller_SetTransactionToDataTable(id))
                            {
                                using (DataTable dtCommand = clsFuncs.Controller_SetTransactionToDataTable(dt))
                                {
                                    // These tables have no primary key, so Merge appends the
                                    // detail rows after the command rows instead of matching them.
                                    dtCommand.Merge(dtDetails);
                                    foreach (DataRow drc in dtCommand.Rows)
                                    {
                                        #region process

                                        // Rows whose EventCode fails the Ingressus audit check are
                                        // dropped before any other work.
                                        if (!clsFuncs.IsValidAuditData_Ingressus(drc["EventCode"].ToString()))
                                        {
                                            continue;
                                        }
                                        userID = drc["PIN"].ToString();
                                        // A zero time value cannot be converted to a check time,
                                        // so that row is skipped.
                                        timeSecond = clsCommon.ToInt(drc["DateTime"]);
                                        if (timeSecond == 0)
                                        {
                                            continue;
                                        }
                                        checkTime = clsFuncs.Controller_ConvertTimeSecondToCheckTime(timeSecond);
                                        DateTime dt1 = clsCommon.ToDateTime(checkTime);
                                        // The checksum is built from the check time, PIN and
                                        // device serial. The same value goes to both the ETCOM
                                        // record and the audit insert.
                                        checkSum = AppLib.core.AttendanceAlgorithm.AuditData_GetCheckSum(dt1, userID, device.SerialNo, "");


                                        #region ETCOM

                                        // The ETCOM record is built before the last-audit cutoff
                                        // is checked, so ETCOM output also carries rows already
                                        // stored earlier. An empty or "0" PIN is left out of ETCOM
                                        // but can still reach the audit insert.
                                        if (!(userID == "" || userID == "0"))
                                        {
                                            ObjETCOM etcom = new ObjETCOM();
                                            etcom.TerminalID = device.MachineNo.ToString();
                                            etcom.SerialNo = device.SerialNo;
                                            etcom.CtrlSum = checkSum;
                                            etcom.UserID = userID;
                                            etcom.Date = dt1.ToString("yyyyMMdd");
                                            etcom.Time = dt1.ToString("HHmmss");
                                            etcom.IO = drc["IO"].ToString();
                                            etcom.WorkCode = "0";
                                            etcom.VerifyType = drc["VeryMode"].ToString();
                                            etcomList.Add(etcom);
                                        }
                                        #endregion

                                        // When a previous audit row exists, any record at or
                                        // before its time is skipped. A record stamped exactly at
                                        // the stored audit time is therefore not inserted again.
                                        if (lastUploadUserID != string.Empty && lastAuditTime != string.Empty)
                                        {
                                            if (lastAuditDate >= dt1)
                                            {
                                                continue;
                                            }
                                        }

                                        #region Query

                                        // The PIN is passed both as the user ID and as the PIN
                                        // argument. Audit and log text grow together, one entry
                                        // per accepted row.
                                        sbAudit.Append(clsSQL.AuditData_CreateQuery(device.SerialNo, userID, drc["PIN"].ToString(), checkTime, drc["EventCode"].ToString(), "0", drc["VeryMode"].ToString(), checkSum, drc["IO"].ToString()));
                                        sbLog.Append(clsSQL.TransactionLog_Controller(checkTime, userID, drc["PIN"].ToString(), drc["IO"].ToString(), drc["EventCode"].ToString(), drc["VeryMode"].ToString(), drc["PassType"].ToString(), device.SerialNo, 1));

                                        #endregion

                                        // batchCount resets at each flush, while totalCount is the
                                        // figure reported at the end. Rows skipped by any continue
                                        // above count in neither.
                                        batchCount++;
                                        totalCount++;
                                        #endregion

                                        // Flushes every 2000 accepted rows. For example, 4500
                                        // accepted rows flush 2000 and 2000 inside the loop, and
                                        // the last 500 are handled after it.
                                        if (batchCount == 2000)
                                        {
                                            #region Query Execution

                                            // MySQL runs the raw text through
                                            // DAOBatchUpdate_Split. Other databases first pass it
                                            // through ProcessQuery_Controller (the log text with
                                            // false) and run each result as one update command.
                                            if (SystemSettings.Database == DatabaseType.MySQL)
                                            {
                                                DatabaseManagement.DAOBatchUpdate_Split(sbAudit.ToString());
                                                DatabaseManagement.DAOBatchUpdate_Split(sbLog.ToString());
                                                sbAudit.Clear();
                                                sbLog.Clear();
                                                batchCount = 0;
                                            }
                                            else
                                            {
                                                auditQuery = AppLib.Data.Function.ProcessQuery_Controller(sbAudit.ToString());
                                                logQuery = AppLib.Data.Function.ProcessQuery_Controller(sbLog.ToString(), false);

                                                clsCommon.SQLUpdateCommand(auditQuery);
                                                clsCommon.SQLUpdateCommand(logQuery);
                                                sbAudit.Clear();
                                                sbLog.Clear();
                                                batchCount = 0;
                                            }
                                            #endregion
                                        }
                                        // Progress advances only for rows that get this far. Rows
                                        // ended by continue above do not move it.
                                        this.UpdateProgress();
                                    }
                                    // Writes the last partial batch. Checking sbAudit is enough,
                                    // because sbLog gains an entry whenever sbAudit does.
                                    if (sbAudit.Length != 0)
                                    {
                                        #region Query Execution
                                        if (SystemSettings.Database == DatabaseType.MySQL)
                                        {
                                            DatabaseManagement.DAOBatchUpdate_Split(sbAudit.ToString());
                                            DatabaseManagement.DAOBatchUpdate_Split(sbLog.ToString());
                                        }
                                        else
                                        {
                                            auditQuery = AppLib.Data.Function.ProcessQuery_Controller(sbAudit.ToString());
                                            logQuery = AppLib.Data.Function.ProcessQuery_Controller(sbLog.ToString(), false);

                                            clsCommon.SQLUpdateCommand(auditQuery);
                                            clsCommon.SQLUpdateCommand(logQuery);
                                        }
                                        #endregion
                                    }
                                    // The message list is locked before the add because it is a
                                    // shared field.
                                    lock (message) message.Add(device.DeviceName + " -> " + totalCount.ToString() + " " + clsFuncs.PopulateMultilangual("new log(s)."));

                                    #region ETCOM
                                    // ETCOM records gathered in this run are written into the
                                    // caller's sbETCOM builder.
                                    clsFuncs.Convert_ETCOM(sbETCOM, etcomList);
                                    #endregion
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch
            {
                // Rethrows with the original stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Timeout
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on the timer thread. The polling loop in DownloadTransactions reads this flag
            // to stop waiting.
            isTimeout = true;
        }

        #endregion
        #region SDK clear log

        /// <summary>
        /// Disables the device while its general log is cleared, then enables it again. An
        /// exception from ClearGLog is logged and re-enabling still happens; exceptions from
        /// EnableDevice are not caught here.
        /// </summary>
        private void ClearDeviceLog(CZKEMClass zkem, int machineNumber)
        {
            zkem.EnableDevice(machineNumber, false);
            try
            {
                if (zkem.ClearGLog(machineNumber))
                {

                }
            }
            catch (Exception ee)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Project.ClearTransaction", "Device: ", ee.ToString());
            }

            zkem.EnableDevice(machineNumber, true);
        }
        #endregion
        #region popup2

        /// <summary>
        /// Builds a "pack=" list from the BackNumber of every user row and sends it as a
        /// delete-transaction command. Rows 5, 7 and 9 give "pack=5,7,9". An empty table leaves txn
        /// empty.
        /// </summary>
        private void DeleteTransaction(int deviceID)
        {
            #region Add to Transaction

            string s = string.Empty;
            string txn = string.Empty;
            int c = 0;
            using (DataTable dt = clsSQL.User_GetUserInfo())
            {
                foreach (DataRow dr in dt.Rows)
                {
                    s = dr["BackNumber"].ToString();
                    if (c != 0)
                    {
                        txn = txn + "," + s;
                    }
                    else
                    {
                        txn = "pack=" + s;
                    }
                    c++;
                }
            }
            // The command is only sent to the server when Client_DelTransaction returns a
            // non-empty string.
            string command = Client.Client_DelTransaction(deviceID, txn);
            if (command != string.Empty)
            {
                MainWindow.SendCommandToServer(command);
            }
            #endregion
        }

        #endregion
        #region Upload User

        /// <summary>
        /// Rewrites one user on the device through the zkemkeeper SDK. The old enrollment is
        /// deleted under obj.sUserID, then user info and any templates are written under the
        /// UserID_New field. TFT devices use string IDs and the SSR calls; other devices use
        /// numeric IDs.
        /// </summary>
        private void UploadUser(ObjUserInfo obj, DataTable dt9, DataTable dt10, DataTable dtFace, int sFlag, CZKEMClass ee, int vnMachineNumber)
        {
            bool XVerifyAdd = false;
            bool tempDel = false;
            bool simDel = false;
            int fp8 = 0;
            int userIDint = 0;
            int vHoliday = 0;
            // A zero here, for example when no record is found, skips the user group step at the
            // end of both branches.
            userIDint = clsCommon.ToInt(clsSQL.UserInfo_GetSingleRecord(obj.sUserID, "UserID"));

            // The username is converted to device form before either branch uses it.
            obj.sUsername = AppLib.Data.Function.ToDeviceUsername(obj.sUsername); // remove unknown character
            #region TFT
            if (ee.IsTFTMachine(vnMachineNumber))
            {
                string dwEnrollNumber = obj.sUserID;
                string SDKType = "";
                string param = string.Empty;
                // ~PIN2 decides two things: whether the SDKVER "1" path deletes with the Ext call,
                // and whether face templates are sent as bytes or as strings.
                ee.GetSysOption(vnMachineNumber, "~PIN2", out param);
                ee.GetSysOption(vnMachineNumber, "~SDKVER", out SDKType);

                if (SDKType == "1")
                {
                    if (param == "0")
                        ee.SSR_DeleteEnrollData(vnMachineNumber, dwEnrollNumber, 12);
                    else
                        ee.SSR_DeleteEnrollDataExt(vnMachineNumber, dwEnrollNumber, 12);
                }
                else
                {
                    ee.SSR_DeleteEnrollData(vnMachineNumber, dwEnrollNumber, 12);
                }
                // The value read for status code 22 decides whether face templates are uploaded:
                // anything below 10000 enables them.
                ee.GetDeviceStatus(vnMachineNumber, 22, ref fp8);

                ee.GetSysOption(vnMachineNumber, "~PalmFunOn", out string IsPalmOn);
                ee.GetSysOption(vnMachineNumber, "~FaceFunOn", out string IsFaceOn);
                ee.GetSysOption(vnMachineNumber, "~SSR", out string SSROn);

                if (fp8 < 10000)
                {
                    XVerifyAdd = true;
                }
                // Any ~PalmFunOn value other than "0" enables fingerprint template upload.
                if (IsPalmOn != "0")
                {
                    tempDel = true;
                }
                if ((IsFaceOn == "1" || SSROn == "1") || IsPalmOn == "1")
                {
                    simDel = true;
                }
                //#F17165
                dwEnrollNumber = UserID_New; //if changed
                if (simDel)
                    ee.SetStrCardNumber(UserInfo_Existing.sCardNo);
                ee.SSR_SetUserInfo(vnMachineNumber, dwEnrollNumber, obj.sUsername, obj.sPassword, obj.iPrivilege, obj.isEnabled);
                if (XVerifyAdd)
                {
                    #region Face
                    foreach (DataRow drrd in dtFace.Rows)
                    {
                        // When ~PIN2 is "1", the template is decoded from base64 and passed to the
                        // SDK by reference to its first byte. Otherwise the base64 string is sent
                        // as it stands.
                        if (param == "1")
                            ee.SetUserFace(vnMachineNumber, dwEnrollNumber, Convert.ToInt32(drrd["FaceID"]), ref Convert.FromBase64String(drrd["Template"].ToString())[0], Convert.ToInt32(drrd["Length"]));
                        else
                            ee.SetUserFaceStr(vnMachineNumber, dwEnrollNumber, Convert.ToInt32(drrd["FaceID"]), drrd["Template"].ToString(), Convert.ToInt32(drrd["Length"]));

                    }
                    #endregion
                }
                if (tempDel)
                {
                    string FPType = "";
                    // ~ZKFPVersion "10" selects the dt10 templates. Any other value, including
                    // empty, selects dt9.
                    ee.GetSysOption(1, "~ZKFPVersion", out FPType);
                    if (FPType == "10")
                    {
                        #region Fingerprint 10
                        foreach (DataRow drrd in dt10.Rows)
                        {
                            ee.SetUserTmpExStr(vnMachineNumber, dwEnrollNumber, Convert.ToInt32(drrd["FingerID"]), 1, drrd["Template"].ToString());
                        }
                        #endregion
                    }
                    else
                    {
                        #region Fingerprint 9
                        foreach (DataRow drrd in dt9.Rows)
                        {
                            ee.SetUserTmpExStr(vnMachineNumber, dwEnrollNumber, Convert.ToInt32(drrd["FingerID"]), 1, drrd["Template"].ToString());
                        }
                        #endregion
                    }
                }
                if (userIDint != 0)
                {
                    // On TFT devices the user's HolidayFlag is used directly as the group. The ZK
                    // branch instead adds one to an access holiday flag.
                    vHoliday = clsCommon.ToInt(clsSQL.UserInfo_GetSingleRecord(obj.sUserID, "HolidayFlag"));
                    ee.SetUserGroup(vnMachineNumber, dwEnrollNumber, vHoliday);
                }
            }
            #endregion
            #region ZK
            else
            {
                // Non-TFT devices take numeric IDs, so a non-numeric obj.sUserID or UserID_New
                // throws FormatException here.
                int userIDintZK = Convert.ToInt32(obj.sUserID);
                // Removes the old numeric enrollment before it is recreated under the new ID.
                ee.DeleteEnrollData(vnMachineNumber, userIDintZK, 1, 12);

                ee.GetSysOption(vnMachineNumber, "~PalmFunOn", out string IsPalmOn);
                ee.GetSysOption(vnMachineNumber, "~FaceFunOn", out string IsFaceOn);
                ee.GetSysOption(vnMachineNumber, "~SSR", out string SSROn);
                if (IsPalmOn != "0")
                {
                    tempDel = true;
                }
                if ((IsFaceOn == "1" || SSROn == "1") || IsPalmOn == "1")
                {
                    simDel = true;
                }
                //#F17165
                userIDintZK = Convert.ToInt32(UserID_New); //if changed
                if (simDel)
                    ee.SetStrCardNumber(obj.sCardNo);

                #region name

                // Names longer than 19 characters are cut to their first 19. A 25-character name
                // keeps only characters 0 to 18.
                obj.sUsername = obj.sUsername.Length > 19 ? obj.sUsername.Substring(0, 19) : obj.sUsername; //name length exceed from 5.6 upwards

                #endregion

                ee.SetUserInfo(vnMachineNumber, userIDintZK, obj.sUsername, obj.sPassword, obj.iPrivilege, obj.isEnabled);
                if (tempDel)
                {
                    #region Add Template

                    string FPType = "";
                    ee.GetSysOption(1, "~ZKFPVersion", out FPType);
                    if (FPType == "10")
                    {
                        foreach (DataRow drrd in dt10.Rows)
                        {
                            // Templates and the group below use obj.sUserID, while SetUserInfo
                            // above used the ID from UserID_New.
                            ee.SetUserTmpExStr(vnMachineNumber, obj.sUserID, Convert.ToInt32(drrd["FingerID"]), 1, drrd["Template"].ToString());
                        }
                    }
                    else
                    {

                        foreach (DataRow drrd in dt9.Rows)
                        {
                            ee.SetUserTmpExStr(vnMachineNumber, obj.sUserID, Convert.ToInt32(drrd["FingerID"]), 1, drrd["Template"].ToString());
                        }
                    }
                    #endregion
                }
                if (userIDint != 0)
                {
                    // The group is one more than the access holiday flag for sFlag and the user,
                    // so a flag of 0 gives group 1.
                    int flagHoliday = clsSQL.Access_GetHolidayFlag(sFlag.ToString(), userIDint.ToString());
                    int flagGroup = flagHoliday + 1;
                    ee.SetUserGroup(vnMachineNumber, obj.sUserID, flagGroup);
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Returns the decoded byte count of a base64 string without decoding it. For "TWE=":
        /// length 4, one '=' among the last two characters, so 3 * (4 / 4) - 1 = 2. For "TQ==" the
        /// result is 1. Null or empty input returns 0.
        /// </summary>
        protected int GetOriginalLengthInBytes(string base64string)
        {
            if (string.IsNullOrEmpty(base64string))
            {
                return 0;
            }

            int encodedLength = base64string.Length;

            // Get trailing "=" padding length
            int paddingLength = base64string.Substring(encodedLength - 2, 2).Count(u => u == '=');

            // actual_length = (encoded_length / 3 * 4) - (number_of_padding_chars)
            return ((3 * (encodedLength / 4)) - paddingLength);
        }
    }
}
