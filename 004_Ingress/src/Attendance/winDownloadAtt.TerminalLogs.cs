/*
 * Pulls attendance punches from a terminal through the zkemkeeper SDK object and stores them as
 * two parallel sets of insert statements, one for audit data and one for device transaction logs.
 * TFT machines are read with SSR_GetGeneralLogData, which gives string user IDs; other machines
 * are read with GetGeneralExtLogData, which gives a numeric ID. Each record is filtered and
 * checksummed. It may be queued for deletion, and its user may be registered in the shared
 * dtDownload table. It is then buffered, and the buffers are flushed every 2000 records and once
 * at the end. A final database count, measured from a sequence number taken at the start, feeds
 * the summary in dictDevice and the status text in sbUI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Media;
using AppLib;
using AppLib.core;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using BackgroundWorker = System.ComponentModel.BackgroundWorker;
using DoWorkEventArgs = System.ComponentModel.DoWorkEventArgs;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using RunWorkerCompletedEventArgs = System.ComponentModel.RunWorkerCompletedEventArgs;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows;
using Brushes = System.Windows.Media.Brushes;
using Thread = System.Threading.Thread;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winDownloadAtt.xaml
    /// </summary>
    public partial class winDownloadAtt : DXWindow
    {
        /// <summary>
        /// dtUser is only read, to look up known users. dtDownload gets new user IDs under a lock
        /// on its Rows.SyncRoot, so any other writer must take the same lock. sbUI and sbDeleteLogs
        /// receive text lines. Any exception is logged and not rethrown, so the caller sees only
        /// the status text.
        /// </summary>
        private void DownloadAttendanceLogs(TransferDeviceInfo transferDev, zkemkeeper.CZKEMClass objZKeeper, DataTable dtUser, DataTable dtDownload, StringBuilder sbUI, StringBuilder sbDeleteLogs, DownloadOptions downloadOptions)
        {
            string strCHKSUM = string.Empty, strUserName = string.Empty, strQuery1 = string.Empty, strQuery2 = string.Empty;
            string strUserID = string.Empty, strDateTime = string.Empty, strLatestDLDate = string.Empty, strLatestDLTime = string.Empty;
            var nVerifyMode = 0;
            var nInOutMode = 0;
            var nWorkCode = 0;
            // Counts records buffered since the last flush and is reset after each flush;
            // nTotalCountDL counts every record the device returned, including skipped ones.
            var nTotalCount = 0;
            var nYear = 0;
            var nMonth = 0;
            var nDay = 0;
            var nHour = 0;
            var nMinute = 0;
            var nSecond = 0;
            var nTotalCountDL = 0;
            DataRow dr;
            // One entry per record that has a non-zero user, handed to Convert_ETCOM at the end
            // only when the delete option is on.
            List<ObjETCOM> delComm = new List<ObjETCOM>();

            // Acts as the incremental cutoff only when both strLatestDLDate and strLatestDLTime
            // end up non-empty, which happens only when a stored audit row was found below.
            DateTime latestDLDate = DateTime.Now;

            // sbAD holds audit-data statements and sbATD holds transaction-log statements; they
            // are appended and flushed together, so both hold the same records.
            StringBuilder sbAD = new StringBuilder();
            StringBuilder sbATD = new StringBuilder();

            try
            {
                int nSDKID = clsCommon.ToInt(transferDev.drDevice["SDKID"]);
                string strElement = transferDev.objTag[1].ToString();
                string strSerialNo = transferDev.drDevice["SerialNo"].ToString();
                string strDeviceType = transferDev.drDevice["DeviceType"].ToString();
                string strTerminalID = transferDev.drDevice["TerminalID"].ToString();
                // Taken before any insert, so the count query after the download counts only rows
                // added after this point for this serial number.
                long nSeqNo = clsCommon.ToLong(clsSQL.AuditData_GetLatestID());

                #region latest date
                // In download-all mode both strings stay empty, and no record is skipped by date.
                if (!downloadOptions.isDownloadAll)
                {
                    using (DataTable dt = clsSQL.AuditData_GetByID(transferDev.drDevice["ID"].ToString()))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // The cutoff compared against each log is the DownloadTime value;
                            // LatestLogTime is only checked for being non-empty before the cutoff
                            // applies.
                            latestDLDate = clsCommon.ToDateTime(dt.Rows[0]["DownloadTime"].ToString());
                            strLatestDLTime = dt.Rows[0]["LatestLogTime"].ToString();
                            strLatestDLDate = latestDLDate.ToString("yyyy-MM-dd");

                            sbUI.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + " " + clsFuncs.PopulateMultilangual("Latest download at") + " " + clsFuncs.PopulateMultilangual("Download from") + " " + strLatestDLDate + " up to now.");
                        }
                    }
                }
                #endregion

                if (objZKeeper.IsTFTMachine(nSDKID))
                {
                    sbUI.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + " " + clsFuncs.PopulateMultilangual("Attempting to download") + " " + clsFuncs.PopulateMultilangual("attendance data."));
                    // ReadGeneralLogData loads the device logs into the SDK buffer, and
                    // SSR_GetGeneralLogData then returns one record per call until it returns
                    // false.
                    if (objZKeeper.ReadGeneralLogData(nSDKID))
                    {
                        if (downloadOptions.isDeleteLogs)
                            sbDeleteLogs.AppendLine("Read general logs at " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss "));

                        while (objZKeeper.SSR_GetGeneralLogData(nSDKID, out strUserID, out nVerifyMode, out nInOutMode, out nYear, out nMonth, out nDay, out nHour, out nMinute, out nSecond, ref nWorkCode))
                        {
                            nTotalCountDL++;
                            // A zero year, month or day would make the DateTime constructor throw;
                            // the outer catch would then end the whole download, so such records
                            // are skipped but still counted in nTotalCountDL.
                            if (nYear == 0 || nMonth == 0 || nDay == 0)
                                continue;

                            // Accepts up to the next calendar year: with the current year Y, a log
                            // in Y+1 is kept and a log in Y+2 is skipped.
                            if (nYear > DateTime.Now.AddYears(1).Year)
                                continue;

                            // An out-of-range hour, minute or second still throws here and ends
                            // the download through the catch.
                            var dtLogTime = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
                            strCHKSUM = AttendanceAlgorithm.AuditData_GetCheckSum(dtLogTime, strUserID, strSerialNo, "T");

                            // The delete list is built before the cutoff test, so records skipped
                            // as already downloaded are still queued for deletion.
                            if (downloadOptions.isDeleteLogs)
                            {
                                if (strUserID != "" && strUserID != "0")
                                {
                                    delComm.Add(new ObjETCOM
                                    {
                                        TerminalID = strTerminalID,
                                        SerialNo = strSerialNo,
                                        CtrlSum = strCHKSUM,
                                        UserID = strUserID,
                                        Date = dtLogTime.ToString("yyyy-MM-dd"),
                                        Time = dtLogTime.ToString("HH:mm:ss"),
                                        IO = nInOutMode.ToString(),
                                        WorkCode = nWorkCode.ToString(),
                                        VerifyType = nVerifyMode.ToString()
                                    });
                                }
                            }

                            // Uses >= here, so a log stamped exactly at the cutoff (e.g. both
                            // 08:00:00) is skipped; the non-TFT path uses > and keeps it.
                            if (strLatestDLDate != string.Empty && strLatestDLTime != string.Empty)
                            {
                                if (latestDLDate >= dtLogTime)
                                    continue;
                            }

                            // A "0"/"1" flag passed to both query builders: "1" when the record
                            // carries a non-empty, non-zero user ID.
                            strUserName = "0";

                            if (strUserID != "0" && strUserID != "")
                            {
                                strUserName = "1";

                                if (downloadOptions.isCreateNewUser)
                                {
                                    // Doubles single quotes so that the ID forms a valid string
                                    // literal inside the DataTable.Select filter expression.
                                    string strUserIDFilter = strUserID.Replace("'", "''");
                                    var dr1 = dtUser.Select("PlatformPersonID = '" + strUserIDFilter + "'");
                                    if (dr1.Length == 0)
                                    {
                                        // The dtUser lookup runs outside the lock. The check and
                                        // the add on dtDownload run inside one lock, so two
                                        // concurrent callers cannot both add the same ID.
                                        lock (dtDownload.Rows.SyncRoot)
                                        {
                                            var dr2 = dtDownload.Select("PlatformPersonID = '" + strUserIDFilter + "'");
                                            if (dr2.Length == 0)
                                            {
                                                dr = dtDownload.NewRow();
                                                dr["PlatformPersonID"] = strUserID;
                                                dr["drDevice"] = transferDev;
                                                dr["SerialNo"] = strDeviceType;
                                                dtDownload.Rows.Add(dr);
                                            }
                                        }
                                    }
                                }
                            }

                            strDateTime = dtLogTime.ToString("yyyy-MM-dd HH:mm:ss");
                            // Each record adds one statement to each builder, so sbAD and sbATD
                            // stay the same length in records.
                            sbAD.Append(clsSQL.AuditData_CreateQuery(strSerialNo, strUserID, nVerifyMode.ToString(), strDateTime, nInOutMode.ToString(), nWorkCode.ToString(), strUserName, strCHKSUM, "T"));
                            sbATD.Append(clsSQL.TransactionLog_Device(strSerialNo, strUserID, nVerifyMode, strDateTime, nInOutMode, nWorkCode, strUserName, 0));
                            nTotalCount++;

                            // Flushes in batches to limit how much query text is held in memory.
                            // With 4500 kept records, flushes happen at 2000 and 4000, and the
                            // final block writes the remaining 500.
                            if (nTotalCount == 2000)
                            {
                                // SQL Server sends the raw text through DAOBatchUpdate_Split.
                                // Other databases first pass it through ProcessQuery (the
                                // transaction-log text with false) and then run it with
                                // SQLUpdateCommand.
                                if (IngressLib.SystemSettings.Database == DatabaseType.MSSQLServer)
                                {
                                    DatabaseManagement.DAOBatchUpdate_Split(sbAD.ToString());
                                    DatabaseManagement.DAOBatchUpdate_Split(sbATD.ToString());

                                    sbAD.Clear();
                                    sbATD.Clear();
                                    nTotalCount = 0;
                                }
                                else
                                {
                                    strQuery1 = Function.ProcessQuery(sbAD.ToString());
                                    strQuery2 = Function.ProcessQuery(sbATD.ToString(), false);
                                    clsCommon.SQLUpdateCommand(strQuery1);
                                    clsCommon.SQLUpdateCommand(strQuery2);
                                    sbAD.Clear();
                                    sbATD.Clear();
                                    nTotalCount = 0;
                                }
                            }
                        }
                    }
                }
                else
                {
                    sbUI.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + " " + clsFuncs.PopulateMultilangual("Attempting to download") + " " + clsFuncs.PopulateMultilangual("attendance data."));

                    // On this path the user ID comes back as the integer leMachineNumber, and it
                    // is converted to a string wherever a string ID is needed.
                    if (objZKeeper.ReadAllGLogData(nSDKID))
                    {
                        int leMachineNumber = 0;
                        int nYear1 = 0;
                        int nMonth1 = 0;
                        int nDay1 = 0;
                        int nHour1 = 0;
                        int nMinute1 = 0;
                        int nSecond1 = 0;
                        int nReserved = 0;

                        if (downloadOptions.isDeleteLogs)
                            sbDeleteLogs.AppendLine("Read general ext. logs at " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss "));

                        // GetGeneralExtLogData returns one record per call after ReadAllGLogData
                        // and returns false when the buffer is exhausted.
                        while (objZKeeper.GetGeneralExtLogData(nSDKID, ref leMachineNumber, ref nVerifyMode, ref nInOutMode, ref nYear1, ref nMonth1, ref nDay1, ref nHour1, ref nMinute1, ref nSecond1, ref nWorkCode, ref nReserved))
                        {
                            nTotalCountDL++;
                            if (nYear1 == 0 || nMonth1 == 0 || nDay1 == 0)
                                continue;

                            if (nYear1 > DateTime.Now.AddYears(1).Year)
                                continue;

                            var dtLogTime = new DateTime(nYear1, nMonth1, nDay1, nHour1, nMinute1, nSecond1);
                            // The numeric ID is turned into text for the checksum, so it is built
                            // from the same kinds of inputs as on the TFT path.
                            strCHKSUM = AttendanceAlgorithm.AuditData_GetCheckSum(dtLogTime, leMachineNumber.ToString(), strSerialNo, "T");

                            if (downloadOptions.isDeleteLogs)
                            {
                                // The ToString of an int is never empty, so in practice only ID 0
                                // is excluded from the delete list.
                                if (leMachineNumber.ToString() != "" && leMachineNumber.ToString() != "0")
                                {
                                    delComm.Add(new ObjETCOM
                                    {
                                        TerminalID = strTerminalID,
                                        SerialNo = strSerialNo,
                                        CtrlSum = strCHKSUM,
                                        UserID = leMachineNumber.ToString(),
                                        Date = dtLogTime.ToString("yyyy-MM-dd"),
                                        Time = dtLogTime.ToString("HH:mm:ss"),
                                        IO = nInOutMode.ToString(),
                                        WorkCode = nWorkCode.ToString(),
                                        VerifyType = nVerifyMode.ToString()
                                    });
                                }
                            }

                            if (strLatestDLDate != string.Empty && strLatestDLTime != string.Empty)
                            {
                                // Strict comparison: a log stamped exactly at the cutoff is kept
                                // on this path.
                                if (latestDLDate > dtLogTime)
                                    continue;
                            }

                            strUserName = "0";
                            if (leMachineNumber != 0)
                            {
                                strUserName = "1";
                                if (downloadOptions.isCreateNewUser)
                                {
                                    // No quote escaping is needed here because the filter value is
                                    // integer text.
                                    var dr1 = dtUser.Select("PlatformPersonID = '" + leMachineNumber + "'");
                                    if (dr1.Length == 0)
                                    {
                                        lock (dtDownload.Rows.SyncRoot)
                                        {
                                            var dr2 = dtDownload.Select("PlatformPersonID = '" + leMachineNumber + "'");
                                            if (dr2.Length == 0)
                                            {
                                                dr = dtDownload.NewRow();
                                                dr["PlatformPersonID"] = leMachineNumber.ToString();
                                                dr["drDevice"] = transferDev;
                                                dr["SerialNo"] = strDeviceType;
                                                dtDownload.Rows.Add(dr);
                                            }
                                        }
                                    }
                                }
                            }

                            strDateTime = dtLogTime.ToString("yyyy-MM-dd HH:mm:ss");
                            sbAD.Append(clsSQL.AuditData_CreateQuery(strSerialNo, leMachineNumber.ToString(), nVerifyMode.ToString(), strDateTime, nInOutMode.ToString(), nWorkCode.ToString(), strUserName, strCHKSUM, "T"));
                            sbATD.Append(clsSQL.TransactionLog_Device(strSerialNo, leMachineNumber.ToString(), nVerifyMode, strDateTime, nInOutMode, nWorkCode, strUserName, 0));

                            nTotalCount++;

                            if (nTotalCount == 2000)
                            {
                                if (IngressLib.SystemSettings.Database == DatabaseType.MSSQLServer)
                                {
                                    DatabaseManagement.DAOBatchUpdate_Split(sbAD.ToString());
                                    DatabaseManagement.DAOBatchUpdate_Split(sbATD.ToString());

                                    sbAD.Clear();
                                    sbATD.Clear();
                                    nTotalCount = 0;
                                }
                                else
                                {
                                    strQuery1 = Function.ProcessQuery(sbAD.ToString());
                                    strQuery2 = Function.ProcessQuery(sbATD.ToString(), false);
                                    clsCommon.SQLUpdateCommand(strQuery1);
                                    clsCommon.SQLUpdateCommand(strQuery2);
                                    sbAD.Clear();
                                    sbATD.Clear();
                                    nTotalCount = 0;
                                }
                            }
                        }
                    }
                }

                // Writes the records left after the last 2000-record flush. Only sbAD is checked
                // because sbATD always holds the same number of records.
                if (sbAD.Length > 0)
                {
                    if (IngressLib.SystemSettings.Database == DatabaseType.MSSQLServer)
                    {
                        DatabaseManagement.DAOBatchUpdate_Split(sbAD.ToString());
                        DatabaseManagement.DAOBatchUpdate_Split(sbATD.ToString());
                    }
                    else
                    {
                        strQuery1 = Function.ProcessQuery(sbAD.ToString());
                        strQuery2 = Function.ProcessQuery(sbATD.ToString(), false);
                        clsCommon.SQLUpdateCommand(strQuery1);
                        clsCommon.SQLUpdateCommand(strQuery2);
                    }
                }
                // Counts rows stored for this serial since nSeqNo. This can be lower than
                // nTotalCountDL, which also includes zero-date, far-future and before-cutoff
                // records.
                int nAttendanceLogCount = clsCommon.ToInt(clsSQL.AuditData_GetCountLatestDownload(nSeqNo.ToString(), strSerialNo));
                // The translated message carries {1} and {2} placeholders, filled with the stored
                // count and the number of records read from the device.
                dictDevice.Add(strElement + " - " +
                                 clsFuncs.PopulateMultilangual("Download complete.")
                                     .Replace("{1}", nAttendanceLogCount.ToString())
                                     .Replace("{2}", nTotalCountDL.ToString()));

                sbUI.AppendLine(clsCommon.GetCurrentTime_StatusFormat() + " " + nAttendanceLogCount + " " + clsFuncs.PopulateMultilangual("records were successfully downloaded from"));

                // The delete list and log lines go to Convert_ETCOM only after all inserts have
                // been flushed.
                if (downloadOptions.isDeleteLogs)
                    clsFuncs.Convert_ETCOM(sbDeleteLogs, delComm);
            }
            catch (Exception ex)
            {
                // Batches already flushed stay in the database, but statements still buffered in
                // sbAD and sbATD are dropped, and dictDevice gets no entry for this device.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "DownloadData", clsCommon.GetCurrentTime(), ex.ToString());
            }
        }
    }
}
