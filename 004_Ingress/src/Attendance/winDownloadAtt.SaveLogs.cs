/*
 * Writes log rows into the database and supports the surrounding window with device, server and
 * dispatcher helpers. The three Save methods share one path: unless every log is wanted, they read
 * the device's last saved audit record as a cutoff, walk the rows in dtLogs, skip rows at or
 * before that cutoff, and append one AuditData statement and one transaction-log statement per
 * kept row. Both strings are flushed every 2000 rows and once more after the loop. The access and
 * attendance variants also collect export records and queue unknown user IDs into the shared
 * dtyourt table under a lock. ClearDeviceLogs and SendDeleteTransaction act on the device and the
 * server, and DoEvents lets the dispatcher run pending work during long loops.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using zkemkeeper;
using AppLib.model;
using AppLib.lib;
using AppLib.core;
using AppLib;
using AppLib.Data.model;
using AppLib.Data;
using AppLib.IngressLib;
using System.Linq;
using DevExpress.Xpf.Core;
using System.Text;

namespace Ingress.Attendance
{
    public partial class winDownloadAtt : DXWindow
    {
        /// <summary>
        /// Calls ClearGLog on the device object with the given loc and adds a status line only when
        /// that call returns true, so a false result leaves tmpStatus unchanged. Exceptions are
        /// logged and swallowed rather than rethrown, so the caller carries on either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearDeviceLogs(CZKEMClass axCZKEM1, int loc, StringBuilder tmpStatus)
        {
            try
            {
                if (axCZKEM1.ClearGLog(loc) == true)
                {
                    tmpStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + "" + clsFuncs.PopulateMultilangual("S08-0003"));
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winDownloadAtt.btnDelLogs_Click.loc[", "", ex.ToString());
            }
        }

        /// <summary>
        /// Builds a delete-transaction message for the given Id, tagged with the client name
        /// "device_delattlog". The message goes to the server only when the builder returns a
        /// non-empty string, so an empty result sends nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendDeleteTransaction(int Id)
        {
            var tmpClient = "device_delattlog";
            var msg = AppLib.core.Client.Client_DelTransaction(Id, tmpClient);
            if (msg != "")
            {
                MainWindow.SendCommandToServer(msg);
            }
        }

        /// <summary>
        /// Saves rows whose user, verify type, work code and in/out values are all fixed at "0" or
        /// 0; only the row timestamp and the device serial vary. The rows go through the same
        /// cutoff filtering and 2000-row batching as the other Save methods. On any failure the
        /// exception is logged and rethrown to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveDeviceLogs(TransferDeviceInfo objTD, DataTable dtLogs, StringBuilder tmpStatus, StringBuilder tmpLogs, DownloadOptions DownloadOption, long LoopCnt)
        {
            // Query accumulates AuditData statements and tmpQuery accumulates transaction-log
            // statements. Both grow by one entry per kept row and are emptied together at each
            // flush.
            string CheckSum = string.Empty;
            string types = string.Empty;
            string Query = string.Empty;
            string tmpQuery = string.Empty;
            string tmpQuery2 = string.Empty;
            string tmpDateTimeQuery = string.Empty;
            string tmpDate = string.Empty;
            string AuditDate = string.Empty;
            string tmpTime = string.Empty;
            // Counts rows in the current batch, not rows in total, because it is reset to 0 after
            // each flush.
            int iCount = 0;
            List<ObjETCOM> Datas = new List<ObjETCOM>();

            // These start at the current time, but the cutoff test also requires AuditDate and
            // tmpTime to be non-empty, so this default never filters anything by itself.
            DateTime GetEpochTimeFmt = DateTime.Now;
            DateTime AuditTime = DateTime.Now;

            try
            {
                var CurrDevice = objTD.objTag[1].ToString();
                var Serial = objTD.drDevice["SerialNo"].ToString();
                var DeviceID = objTD.drDevice["DeviceID"].ToString();
                string[] AuditID;
                string strAuditID;
                // A cutoff is only looked up for incremental downloads. With isDownloadAll set,
                // AuditDate stays empty and every row is saved.
                if (!DownloadOption.isDownloadAll)
                {
                    // IndexNo is split on '|'. This method uses the second part when there is one,
                    // so "12|34" looks up "34" and a plain "56" looks up "56". The other two Save
                    // methods always use the first part.
                    AuditID = objTD.drDevice["IndexNo"].ToString().Split('|');
                    strAuditID = (AuditID.Length > 1) ? AuditID[1] : AuditID[0];

                    using (var dtaudit = clsSQL.AuditData_GetByID(strAuditID))
                    {
                        // The three cutoff values are set only when the audit record exists. A
                        // missing ID or an empty result leaves AuditDate and tmpTime empty, so no
                        // row is skipped.
                        if (dtaudit != null && dtaudit.Rows.Count > 0)
                        {
                            GetEpochTimeFmt = clsCommon.ToDateTime(dtaudit.Rows[0]["TransDateTime"].ToString());
                            AuditDate = dtaudit.Rows[0]["ID"].ToString();
                            tmpTime = GetEpochTimeFmt.ToString("yyyy-MM-dd HH:mm:ss");
                            // Reports the cutoff time in the status log so the operator can see
                            // where saving resumes.
                            tmpStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + "," + clsFuncs.PopulateMultilangual("S05-0008") + ": " + clsFuncs.PopulateMultilangual("S05-0012") + " " + tmpTime);
                        }
                    }
                }

                for (int iLogCount = 0; iLogCount < dtLogs.Rows.Count; iLogCount++)
                {
                    AuditTime = clsCommon.ToDateTime(dtLogs.Rows[iLogCount]["TransDateTime"].ToString());
                    tmpDate = AuditTime.ToString("yyyy-MM-dd");
                    // Skips rows at or before the saved cutoff. With a cutoff of 08:30 on the same
                    // day, a row at 08:15 is skipped, a row at 08:30 is also skipped because the
                    // test is >=, and a row at 08:31 is saved.
                    if (AuditDate != string.Empty && tmpTime != string.Empty && GetEpochTimeFmt >= AuditTime)
                    {
                        continue;
                    }

                    // The literal "0" is what both statement builders receive as their
                    // TransDateTime argument for every row in this method.
                    types = "0";
                    // The checksum depends on the row timestamp, the device serial and the user
                    // ID, which is fixed at "0" here, with an empty key.
                    CheckSum = AttendanceAlgorithm.AuditData_GetCheckSum(
                               dateTime: AuditTime,
                               userID: "0",
                               serialNo: Serial,
                               key: string.Empty);

                    // Statements are concatenated into one string rather than executed per row.
                    // They are sent to the database only at a flush.
                    Query = Query + clsSQL.AuditData_CreateQuery(
                                    strDeviceSNo: Serial,
                                    UserID: "0",
                                    VerifyType: "0",
                                    TransDate: tmpDate,
                                    TransTime: "0",
                                    WorkCode: "0",
                                    TransDateTime: types,
                                    CheckSum: CheckSum,
                                    DeviceID: "0");

                    tmpQuery = tmpQuery + clsSQL.TransactionLog_Device(
                                    strDeviceSNo: Serial,
                                    UserID: "0",
                                    VerifyType: 0,
                                    TransDate: tmpDate,
                                    TransIO: 0,
                                    WorkCode: 0,
                                    TransDateTime: types,
                                    Updated: 0);
                    
                    iCount++;

                    // Flushes once the batch reaches 2000 rows. With 4500 kept rows, flushes
                    // happen after rows 2000 and 4000, and the remaining 500 go out in the flush
                    // after the loop.
                    if (iCount == 2000)
                    {
                        // For MySQL the raw concatenated strings go to DAOBatchUpdate_Split.
                        // Otherwise each string first passes through ProcessQuery, with true for
                        // the AuditData batch and false for the transaction-log batch, and is then
                        // executed.
                        if (SystemSettings.Database == DatabaseType.MySQL)
                        {
                            DatabaseManagement.DAOBatchUpdate_Split(Query);
                            DatabaseManagement.DAOBatchUpdate_Split(tmpQuery);
                            Query = string.Empty;
                            tmpQuery = string.Empty;
                            // Resetting the counter lets the == 2000 test fire again for the next
                            // batch.
                            iCount = 0;
                        }
                        else
                        {
                            tmpQuery2 = Function.ProcessQuery(Query, true);
                            tmpDateTimeQuery = Function.ProcessQuery(tmpQuery, false);

                            clsCommon.SQLUpdateCommand(tmpQuery2);
                            clsCommon.SQLUpdateCommand(tmpDateTimeQuery);

                            Query = string.Empty;
                            tmpQuery = string.Empty;
                            iCount = 0;
                        }
                    }
                }

                // Only Query is tested because both strings gain an entry for every kept row, so
                // tmpQuery is non-empty exactly when Query is. Nothing is sent when no row
                // survived or when the count was an exact multiple of 2000.
                if (Query != string.Empty)
                {
                    if (SystemSettings.Database == DatabaseType.MySQL)
                    {
                        DatabaseManagement.DAOBatchUpdate_Split(Query);
                        DatabaseManagement.DAOBatchUpdate_Split(tmpQuery);
                    }
                    else
                    {
                        tmpQuery2 = Function.ProcessQuery(Query, true);
                        tmpDateTimeQuery = Function.ProcessQuery(tmpQuery, false);
                        clsCommon.SQLUpdateCommand(tmpQuery2);
                        clsCommon.SQLUpdateCommand(tmpDateTimeQuery);
                    }
                }

                // The export header and the Convert_ETCOM call come after all database writes, so
                // an exception in any flush skips them.
                if (DownloadOption.isDeleteLogs)
                {
                    tmpLogs.AppendLine(clsFuncs.PopulateMultilangual("S08-0004") + ": " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    clsFuncs.Convert_ETCOM(tmpLogs, Datas);
                }
            }
            catch (Exception ex)
            {
                // Batches that were flushed before the failure are not undone here. The rethrow
                // lets the caller see that the save did not finish.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winDownloadAtt.SaveDeviceLogs", "", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Saves rows that carry a user but no work code or in/out status. Rows with user "0" or an
        /// empty user, and rows whose SerialNo has no match in Results, are dropped. When
        /// isDeleteLogs is set, an export record is collected before the cutoff test, so the export
        /// also covers rows older than the cutoff that are not written to the database. With
        /// isCreateNewUser set, user IDs not present in dtUserID are queued in dtyourt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveAccessLogs(TransferDeviceInfo objTD, DataTable dtLogs, DataTable dtUserID, DataTable Results, DataTable dtyourt, StringBuilder tmpStatus, 
            StringBuilder tmpLogs, DownloadOptions DownloadOption)
        {
            string tmpQuery = string.Empty;
            string tmpQry = string.Empty;
            string tmpQry2 = string.Empty;
            string tmpDateTimeQry = string.Empty;
            string tmpUserID = string.Empty;
            string CheckSum = string.Empty;
            string Query = string.Empty;
            string tmpDate = string.Empty;
            string AuditDate = string.Empty;
            string tmpTime = string.Empty;
            int iVerifyType = 0;
            int iClocking_Type = 0;
            int iWorkCode = 0;
            int iCount = 0;
            // Holds the new dtyourt row while it is filled in, before it is added to the table.
            DataRow drwUID;
            List<ObjETCOM> Datas = new List<ObjETCOM>();
            DateTime GetEpochTimeFmt = DateTime.Now;
            DateTime AuditTime = DateTime.Now;

            try
            {
                var Serial = objTD.drDevice["SerialNo"].ToString();
                var DeviceID = objTD.drDevice["DeviceID"].ToString();
                
                string[] AuditID;
                if (!DownloadOption.isDownloadAll)
                {
                    AuditID = objTD.drDevice["IndexNo"].ToString().Split('|');

                    // Unlike SaveDeviceLogs, the lookup always uses the first '|' part of IndexNo.
                    using (var dtaudit = clsSQL.AuditData_GetByID(AuditID[0]))
                    {
                        if (dtaudit != null && dtaudit.Rows.Count > 0)
                        {
                            GetEpochTimeFmt = clsCommon.ToDateTime(dtaudit.Rows[0]["TransDateTime"].ToString());
                            AuditDate = dtaudit.Rows[0]["ID"].ToString();
                            tmpTime = GetEpochTimeFmt.ToString("yyyy-MM-dd HH:mm:ss");
                            tmpStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + "," + clsFuncs.PopulateMultilangual("S05-0008") + ": " + clsFuncs.PopulateMultilangual("S05-0012") + " " + tmpTime);
                        }
                    }
                }

                // The export header is written before the loop here, whereas SaveDeviceLogs writes
                // it after the database writes.
                if (DownloadOption.isDeleteLogs)
                {
                    tmpLogs.AppendLine(clsFuncs.PopulateMultilangual("S08-0004") + ": " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }

                for (int iLogCount = 0; iLogCount < dtLogs.Rows.Count; iLogCount++)
                {
                    tmpUserID = dtLogs.Rows[iLogCount]["UserID"].ToString();

                    // Rows without a real user ID are neither exported nor saved.
                    if (tmpUserID == "0" || tmpUserID == "")
                    {
                        continue;
                    }

                    AuditTime = clsCommon.ToDateTime(dtLogs.Rows[iLogCount]["TransDateTime"].ToString());
                    iVerifyType = clsCommon.ToInt(dtLogs.Rows[iLogCount]["VerifyType"].ToString());
                    // Access rows carry no work code or in/out value, so both are forced to 0 for
                    // every row and stored that way in both the statements and the export.
                    iWorkCode = 0;
                    iClocking_Type = 0;
                    // The match uses the row's own SerialNo column, not the Serial read from the
                    // device row. A row is dropped when Results has no entry for its serial.
                    System.Data.DataRow[] UIDs = Results.Select("SerialNo='" + dtLogs.Rows[iLogCount]["SerialNo"].ToString() + "'");
                    if (UIDs.Length == 0)
                    {
                        continue;
                    }
                    
                    CheckSum = AttendanceAlgorithm.AuditData_GetCheckSum(
                               dateTime: AuditTime,
                               userID: tmpUserID,
                               serialNo: Serial,
                               key: string.Empty);

                    // Collected before the cutoff test below, so every row with a user and a
                    // matched serial goes into the export, even when it is too old to be saved
                    // again.
                    if (DownloadOption.isDeleteLogs)
                    {
                        if (tmpUserID != "" && tmpUserID != "0")
                        {
                            Datas.Add(new ObjETCOM()
                            {
                                TerminalID = DeviceID,
                                SerialNo = Serial,
                                CtrlSum = CheckSum,
                                UserID = tmpUserID,
                                Date = AuditTime.ToString("yyyy-MM-dd"),
                                Time = AuditTime.ToString("HH:mm:ss"),
                                IO = iClocking_Type.ToString(),
                                WorkCode = iWorkCode.ToString(),
                                VerifyType = iVerifyType.ToString()
                            });
                        }
                    }

                    // Same cutoff rule as in SaveDeviceLogs: rows stamped at or before the saved
                    // audit time are not written again.
                    if (AuditDate != string.Empty && tmpTime != string.Empty && GetEpochTimeFmt >= AuditTime)
                    {
                        continue;
                    }

                    // The empty string in tmpQry is what both builders receive as TransDateTime
                    // for each row.
                    tmpQry = "";
                    if (DownloadOption.isCreateNewUser)
                    {
                        // A user counts as known only when dtUserID has a row with this UserID and
                        // an empty FP_ID. Otherwise the user is a candidate for dtyourt.
                        DataRow[] dr = dtUserID.Select("FP_ID = '' AND UserID = '" + tmpUserID + "'");


                        if (dr.Length == 0)
                        {
                            // dtyourt is passed in and can be shared by several callers. Locking
                            // its Rows.SyncRoot makes the lookup and the add one step for everyone
                            // who locks the same object, so a UserID is queued at most once. If
                            // user "105" appears on two devices at once, only the first caller
                            // adds a row.
                            lock (dtyourt.Rows.SyncRoot)
                            {
                                DataRow[] drarr2 = dtyourt.Select("UserID='" + tmpUserID + "'");

                                if (drarr2.Length == 0)
                                {
                                    drwUID = dtyourt.NewRow();
                                    drwUID["UserID"] = tmpUserID;
                                    // Stores the whole TransferDeviceInfo in the Devices column,
                                    // so that column must accept this object type or the add
                                    // throws.
                                    drwUID["Devices"] = objTD;
                                    drwUID["UserType_Old"] = "";
                                    dtyourt.Rows.Add(drwUID);
                                }
                            }
                        }
                    }

                    tmpDate = AuditTime.ToString("yyyy-MM-dd");
                    Query = Query + clsSQL.AuditData_CreateQuery(strDeviceSNo: Serial,
                                                                    UserID: tmpUserID,
                                                                    VerifyType: iVerifyType.ToString(),
                                                                    TransDate: tmpDate,
                                                                    TransTime: iClocking_Type.ToString(),
                                                                    WorkCode: iWorkCode.ToString(),
                                                                    TransDateTime: tmpQry,
                                                                    CheckSum: CheckSum, 
                                                                    DeviceID: "0");

                    tmpQuery = tmpQuery + clsSQL.TransactionLog_Device(strDeviceSNo: Serial,
                                                                        UserID: tmpUserID,
                                                                        VerifyType: iVerifyType,
                                                                        TransDate: tmpDate,
                                                                        TransIO: iClocking_Type,
                                                                        WorkCode: iWorkCode,
                                                                        TransDateTime: tmpQry,
                                                                        Updated: 0);

                    iCount++;

                    // Same 2000-row flush as in SaveDeviceLogs, using the MySQL or ProcessQuery
                    // path depending on the configured database.
                    if (iCount == 2000)
                    {
                        if(SystemSettings.Database == DatabaseType.MySQL)
                        {
                            DatabaseManagement.DAOBatchUpdate_Split(Query);
                            DatabaseManagement.DAOBatchUpdate_Split(tmpQuery);
                            Query = string.Empty;
                            tmpQuery = "";
                            iCount = 0;
                        }
                        else
                        {
                            tmpQry2 = Function.ProcessQuery(Query, true);
                            tmpDateTimeQry = Function.ProcessQuery(tmpQuery, false);
                            
                            clsCommon.SQLUpdateCommand(tmpQry2);
                            clsCommon.SQLUpdateCommand(tmpDateTimeQry);

                            Query = "";
                            tmpQuery = "";
                            iCount = 0;
                        }
                    }
                }

                // Sends the final partial batch. Resetting the locals afterwards has no further
                // effect because the loop has ended.
                if (Query != string.Empty)
                {
                    if (SystemSettings.Database == DatabaseType.MySQL)
                    {
                        DatabaseManagement.DAOBatchUpdate_Split(Query);
                        DatabaseManagement.DAOBatchUpdate_Split(tmpQuery);
                        Query = string.Empty;
                        tmpQuery = "";
                        iCount = 0;
                    }
                    else
                    {
                        tmpQry2 = Function.ProcessQuery(Query, true);
                        tmpDateTimeQry = Function.ProcessQuery(tmpQuery, false);

                        clsCommon.SQLUpdateCommand(tmpQry2);
                        clsCommon.SQLUpdateCommand(tmpDateTimeQry);

                        Query = "";
                        tmpQuery = "";
                        iCount = 0;
                    }
                }

                // The export is written only after all database writes. Any exception earlier in
                // the try skips it, and the catch logs the exception and passes it to the caller.
                if (DownloadOption.isDeleteLogs)
                {
                    clsFuncs.Convert_ETCOM(tmpLogs, Datas);
                }
            }
            catch (Exception ex)
            {
                // Logs the failure under this method's name and rethrows it, so the caller decides
                // whether the download continues.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winDownloadAtt.SaveAccessLogs", "", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Follows the same path as SaveAccessLogs, but takes the work code and the
        /// AttendanceStatus in/out value from each row instead of forcing them to 0. It also drops
        /// rows whose timestamp falls on the Unix epoch day.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveAttendanceLogs(TransferDeviceInfo objTD, DataTable dtLogs, DataTable dtUserID, DataTable Results, DataTable dtyourt,
                                  StringBuilder tmpStatus, StringBuilder tmpLogs, DownloadOptions DownloadOption)
        {
            string tmpQuery = string.Empty;
            string tmpQry = string.Empty;
            string tmpQry2 = string.Empty;
            string tmpDateTimeQry = string.Empty;
            string tmpUserID = string.Empty;
            string CheckSum = string.Empty;
            string Query = string.Empty;
            string tmpDate = string.Empty;
            string AuditDate = string.Empty;
            string tmpTime = string.Empty;
            int iVerifyType = 0;
            int iClocking_Type = 0;
            int iWorkCode = 0;
            int iCount = 0;
            DataRow drwUID;
            List<ObjETCOM> Datas = new List<ObjETCOM>();
            DateTime GetEpochTimeFmt = DateTime.Now;
            DateTime AuditTime = DateTime.Now;
            
            try
            {

                // Serial and DeviceID come from the device row and go into every checksum,
                // statement and export record for this device, whatever the SerialNo of each log
                // row.
                var Serial = objTD.drDevice["SerialNo"].ToString();
                var DeviceID = objTD.drDevice["DeviceID"].ToString();

                string[] AuditID;
                if (!DownloadOption.isDownloadAll)
                {
                    AuditID = objTD.drDevice["IndexNo"].ToString().Split('|');

                    // Looks up the cutoff by the first '|' part of IndexNo, as SaveAccessLogs
                    // does.
                    using (var dtaudit = clsSQL.AuditData_GetByID(AuditID[0]))
                    {
                        if (dtaudit != null && dtaudit.Rows.Count > 0)
                        {
                            GetEpochTimeFmt = clsCommon.ToDateTime(dtaudit.Rows[0]["TransDateTime"].ToString());
                            AuditDate = dtaudit.Rows[0]["ID"].ToString();
                            tmpTime = GetEpochTimeFmt.ToString("yyyy-MM-dd HH:mm:ss");
                            tmpStatus.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + "," + clsFuncs.PopulateMultilangual("S05-0008") + ": " + clsFuncs.PopulateMultilangual("S05-0012") + " " + tmpTime);
                        }
                    }
                }

                // Written before the loop, so the header line is added even when no row is
                // collected for export.
                if (DownloadOption.isDeleteLogs)
                {
                    tmpLogs.AppendLine(clsFuncs.PopulateMultilangual("S08-0004") + ": " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }

                for (int iLogCount = 0; iLogCount < dtLogs.Rows.Count; iLogCount++)
                {
                    tmpUserID = dtLogs.Rows[iLogCount]["UserID"].ToString();

                    // Rows without a real user ID are dropped before any parsing or export.
                    if (tmpUserID == "0" || tmpUserID == "")
                    {
                        continue;
                    }

                    AuditTime = clsCommon.ToDateTime(dtLogs.Rows[iLogCount]["TransDateTime"].ToString());
                    iVerifyType = clsCommon.ToInt(dtLogs.Rows[iLogCount]["VerifyType"].ToString());
                    // ToInt turns the row's WorkCode and AttendanceStatus values into integers,
                    // and these are passed on as WorkCode and TransIO/TransTime.
                    iWorkCode = clsCommon.ToInt(dtLogs.Rows[iLogCount]["WorkCode"].ToString());
                    iClocking_Type = clsCommon.ToInt(dtLogs.Rows[iLogCount]["AttendanceStatus"].ToString());

                    System.Data.DataRow[] UIDs = Results.Select("SerialNo='" + dtLogs.Rows[iLogCount]["SerialNo"].ToString() + "'");
                    // The epoch-day test runs before the checksum and the export, so such rows are
                    // neither exported nor saved. A row whose serial is missing from Results is
                    // dropped the same way.
                    if (UIDs.Length == 0 || AuditTime.ToString("yyyy-MM-dd") == "1970-01-01")
                    {
                        continue;
                    }

                    CheckSum = AttendanceAlgorithm.AuditData_GetCheckSum(
                              dateTime: AuditTime,
                              userID: tmpUserID,
                              serialNo: Serial,
                              key: string.Empty);

                    // The export list gets every row that passed the filters above, including rows
                    // older than the cutoff, before the cutoff test skips them from the database.
                    if (DownloadOption.isDeleteLogs)
                    {
                        if (tmpUserID != "" && tmpUserID != "0")
                        {
                            Datas.Add(new ObjETCOM()
                            {
                                TerminalID = DeviceID,
                                SerialNo = Serial,
                                CtrlSum = CheckSum,
                                UserID = tmpUserID,
                                Date = AuditTime.ToString("yyyy-MM-dd"),
                                Time = AuditTime.ToString("HH:mm:ss"),
                                IO = iClocking_Type.ToString(),
                                WorkCode = iWorkCode.ToString(),
                                VerifyType = iVerifyType.ToString()
                            });
                        }
                    }

                    // Rows at or before the saved audit time are skipped here, after they have
                    // been added to the export.
                    if (AuditDate != string.Empty && tmpTime != string.Empty && GetEpochTimeFmt >= AuditTime)
                    {
                        continue;
                    }

                    tmpQry = "";
                    if (DownloadOption.isCreateNewUser)
                    {
                        // A user is treated as unknown unless dtUserID holds a row with this
                        // UserID and an empty FP_ID.
                        DataRow[] dr = dtUserID.Select("FP_ID = '' AND UserID = '" + tmpUserID + "'");
                        if (dr.Length == 0)
                        {
                            // Locks dtyourt's Rows.SyncRoot so a concurrent caller cannot add the
                            // same UserID between this lookup and the add below.
                            lock (dtyourt.Rows.SyncRoot)
                            {
                                DataRow[] drarr2 = dtyourt.Select("UserID='" + tmpUserID + "'");

                                if (drarr2.Length == 0)
                                {
                                    drwUID = dtyourt.NewRow();
                                    drwUID["UserID"] = tmpUserID;
                                    drwUID["Devices"] = objTD;
                                    drwUID["UserType_Old"] = "";
                                    dtyourt.Rows.Add(drwUID);
                                }
                            }
                        }
                    }

                    tmpDate = AuditTime.ToString("yyyy-MM-dd");
                    // Both statement strings grow together, one entry per row that passed every
                    // filter, and are sent as a pair at each flush.
                    Query = Query + clsSQL.AuditData_CreateQuery(strDeviceSNo: Serial,
                                                                    UserID: tmpUserID,
                                                                    VerifyType: iVerifyType.ToString(),
                                                                    TransDate: tmpDate,
                                                                    TransTime: iClocking_Type.ToString(),
                                                                    WorkCode: iWorkCode.ToString(),
                                                                    TransDateTime: tmpQry,
                                                                    CheckSum: CheckSum,
                                                                    DeviceID: "0");

                    tmpQuery = tmpQuery + clsSQL.TransactionLog_Device(strDeviceSNo: Serial,
                                                                        UserID: tmpUserID,
                                                                        VerifyType: iVerifyType,
                                                                        TransDate: tmpDate,
                                                                        TransIO: iClocking_Type,
                                                                        WorkCode: iWorkCode,
                                                                        TransDateTime: tmpQry,
                                                                        Updated: 0);

                    iCount++;

                    // Flushes after every 2000 kept rows so the concatenated strings do not grow
                    // without bound.
                    if (iCount == 2000)
                    {
                        if (SystemSettings.Database == DatabaseType.MySQL)
                        {
                            DatabaseManagement.DAOBatchUpdate_Split(Query);
                            DatabaseManagement.DAOBatchUpdate_Split(tmpQuery);
                            Query = string.Empty;
                            tmpQuery = "";
                            iCount = 0;
                        }
                        else
                        {
                            tmpQry2 = Function.ProcessQuery(Query, true);
                            tmpDateTimeQry = Function.ProcessQuery(tmpQuery, false);

                            clsCommon.SQLUpdateCommand(tmpQry2);
                            clsCommon.SQLUpdateCommand(tmpDateTimeQry);

                            Query = "";
                            tmpQuery = "";
                            iCount = 0;
                        }
                    }

                }

                // Sends whatever remains after the last full batch of 2000.
                if (Query != string.Empty)
                {
                    if (SystemSettings.Database == DatabaseType.MySQL)
                    {
                        DatabaseManagement.DAOBatchUpdate_Split(Query);
                        DatabaseManagement.DAOBatchUpdate_Split(tmpQuery);
                        Query = string.Empty;
                        tmpQuery = "";
                        iCount = 0;
                    }
                    else
                    {


                        tmpQry2 = Function.ProcessQuery(Query, true);
                        tmpDateTimeQry = Function.ProcessQuery(tmpQuery, false);


                        clsCommon.SQLUpdateCommand(tmpQry2);
                        clsCommon.SQLUpdateCommand(tmpDateTimeQry);

                        Query = "";
                        tmpQuery = "";
                        iCount = 0;
                    }
                }

                // Runs only after all database writes have succeeded, because any exception in the
                // try jumps straight to the catch.
                if (DownloadOption.isDeleteLogs)
                {
                    clsFuncs.Convert_ETCOM(tmpLogs, Datas);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winDownloadAtt.SaveAttendanceLogs", "", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
        /// Work queued at higher priorities, such as input and rendering, runs before that
        /// callback, so the window can update during a long loop. Event handlers may run inside
        /// this call, so the caller's state must tolerate re-entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new System.Threading.SendOrPostCallback(delegate { frame.Continue = false; }), frame);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }
    }
}
