/*
 * Pulls transactions through ADMSapi for every device listed by GetDevice_Awdms and stores them
 * locally. After logging in, it walks each device, finds where the last download ended and fetches
 * newer records. For each valid record it builds a checksum, an ObjETCOM entry and two insert
 * statements, which are batched and written every 2000 records. For records with no stored photo
 * it fetches one, shrinks large images and writes photo inserts in batches of 25. Any remaining
 * batches are flushed per device, each device's ObjETCOM list goes to Convert_ETCOM, and the log
 * builder is returned even after an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.ServiceModel;
using System.Data.SqlClient;

using DevExpress.Xpf.Core;




using Image = System.Drawing.Image;

using AppLib;
using AppLib.lib;
using AppLib.core;
using AppLib.model;
using AppLib.IngressLib;
using AppLib.Data;
using Binding = System.Windows.Data.Binding;
using AppLib.Data.api;
using AppLib.Data.model;
using Microsoft.Win32;
using Button = System.Windows.Controls.Button;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using VideoOS.Platform.SDK.Platform;
using System.DirectoryServices;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winChangeUserID.xaml
    /// </summary>
    public partial class winChangeUserID
    {

        /// <summary>
        /// Returns the log builder on every path, so a caller gets a partial or empty log rather
        /// than an exception.
        /// </summary>
        private async Task<StringBuilder> Task_GetTransaction()
        {
            var sbTransLog = new StringBuilder();
            var sbPhotoLog = new StringBuilder();

            var sQuery = string.Empty;
            var sQuery2 = string.Empty;
            var sLog = string.Empty;
            var sLog2 = string.Empty;

            string str_checksum = string.Empty;
            string str_endtime = string.Empty;
            string str_local_endtime = string.Empty;
            string str_local_lastdownload = string.Empty;
            string str_pingtimeout = string.Empty;
            string str_photo = string.Empty;

            int iVerifyType = 0;
            int iInOutMode = 0;
            int iWorkCode = 0;
            int i_query_record = 0;
            int i_photo_record = 0;

            List<ObjETCOM> lstTransaction = new List<ObjETCOM>();
            ObjETCOM objTransaction = null;

            DateTime dtDateTime = DateTime.Now;
            DateTime dtTrasDate = DateTime.Now;

            int iLastRecordNo = 0;
            string sObjectCategory = string.Empty;

            bool bSucceeded = false;
            long iRecord = 0;

            try
            {
                // Nothing is fetched unless the domain URL, username and password are all
                // non-empty and LoginAsync succeeds; otherwise the empty log is returned.
                if (MainWindow.gAdmsDomainUrl != string.Empty && MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty)
                {
                    bSucceeded = await AppLib.Data.api.ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);
                    if (bSucceeded == true)
                    {
                        using (DataTable dt = AppLib.Data.Function.GetDevice_Awdms())
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                var sTerminalID = dt.Rows[i]["Fld_TerminalID"].ToString();
                                var sSerialno = dt.Rows[i]["Fld_SerialNumber"].ToString();
                                sObjectCategory = dt.Rows[i]["Fld_ObjectCategory"].ToString();
                                // Per-device state is reset on each pass so the previous device's
                                // resume point and transaction list do not carry over. sQuery,
                                // sQuery2 and the counters are not reset here, but they are
                                // flushed at the end of each device.
                                str_local_endtime = string.Empty;
                                str_local_lastdownload = string.Empty;
                                dtTrasDate = DateTime.Now;
                                lstTransaction = new List<ObjETCOM>();

                                // When the device row stores a last record number, the resume
                                // point comes from that audit row's DateTime and Date. Otherwise
                                // AuditData_GetLastDownload supplies it by serial number and
                                // str_local_endtime stays empty, which turns off the skip test
                                // further down.
                                if (!string.IsNullOrEmpty(dt.Rows[i]["Fld_LastRecordNo"].ToString()))
                                {
                                    using (DataTable dt_report = clsSQL.AuditData_GetByID(dt.Rows[i]["Fld_LastRecordNo"].ToString()))
                                    {
                                        if (dt_report != null && dt_report.Rows.Count > 0)
                                        {
                                            dtTrasDate = clsCommon.ToDateTime(dt_report.Rows[0]["DateTime"].ToString());
                                            str_local_endtime = dt_report.Rows[0]["Date"].ToString();
                                            str_local_lastdownload = dtTrasDate.ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                    }

                                }
                                else
                                {
                                    str_local_lastdownload = clsSQL.AuditData_GetLastDownload(sSerialno);
                                }

                                // ETCOM devices use GetAllAccTransaction and every other category
                                // uses GetAllAttTransaction; both take the resume time and update
                                // iLastRecordNo by reference.
                                using (DataTable dt3 = sObjectCategory == "ETCOM" ? AppLib.Data.Function.GetAllAccTransaction(sSerialno, str_local_lastdownload, ref iLastRecordNo) : AppLib.Data.Function.GetAllAttTransaction(sSerialno, str_local_lastdownload, ref iLastRecordNo))
                                {
                                    // This timestamp line is added for each device before its
                                    // rows, even when none are returned.
                                    sbTransLog.AppendLine("Transaction Log Running at " + DateTime.Now.ToString("hh:mm:ss tt"));

                                    for (int j = 0; j < dt3.Rows.Count; j++)
                                    {
                                        var sUserID = dt3.Rows[j]["UserID"].ToString();

                                        // Rows whose UserID is "0" or blank are skipped.
                                        if (sUserID != "0" && sUserID != "")
                                        {
                                            // iWorkCode and iInOutMode are reset to 0 for every
                                            // record, so both are always written as 0.
                                            dtDateTime = clsCommon.ToDateTime(dt3.Rows[j]["DateTime"].ToString());
                                            iVerifyType = clsCommon.ToInt(dt3.Rows[j]["VerifyType"].ToString());
                                            iWorkCode = 0;
                                            iInOutMode = 0;

                                            // Records whose timestamp formats to the fixed value
                                            // tested here are skipped before anything is built
                                            // from them.
                                            if (dtDateTime.ToString("dd/MM/yyyy HH:mm:ss") == "01/01/2000 00:00:00")
                                            {
                                                continue;
                                            }

                                            // The checksum is computed from time, user and serial,
                                            // and it is used both in the ObjETCOM entry and as a
                                            // value in the audit insert.
                                            sLog = AppLib.core.AttendanceAlgorithm.AuditData_GetCheckSum(dtDateTime, sUserID, sSerialno, "");

                                            objTransaction = new ObjETCOM
                                            {
                                                TerminalID = sTerminalID,
                                                SerialNo = sSerialno,
                                                CtrlSum = sLog,
                                                UserID = sUserID,
                                                Date = dtDateTime.ToString("yyyy-MM-dd"),
                                                Time = dtDateTime.ToString("HH:mm:ss"),
                                                IO = iInOutMode.ToString(),
                                                WorkCode = iWorkCode.ToString(),
                                                VerifyType = iVerifyType.ToString()
                                            };

                                            // Every valid record joins lstTransaction, including
                                            // ones the next test treats as already stored, so
                                            // Convert_ETCOM receives the full fetched set.
                                            lstTransaction.Add(objTransaction);

                                            // Records at or before the resume time are not written
                                            // again, but only when both the end date and the
                                            // last-download text came from the audit row. For
                                            // example, with a resume time of 08:00:00, records at
                                            // 07:59:59 and 08:00:00 are skipped and one at
                                            // 08:00:01 is written.
                                            if (str_local_endtime != string.Empty && str_local_lastdownload != string.Empty && dtTrasDate >= dtDateTime)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                str_checksum = "AWS API";
                                                str_endtime = dtDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                                                // Each new record adds one audit-data insert and one
                                                // device transaction-log insert, and both carry the
                                                // fixed checksum label set just above.
                                                sQuery += AppLib.lib.clsSQL.AuditData_CreateQuery(sSerialno, sUserID, iVerifyType.ToString(), str_endtime, iInOutMode.ToString(), iWorkCode.ToString(), str_checksum, sLog, "1, 0, '', 0, 0");

                                                sQuery2 += AppLib.lib.clsSQL.TransactionLog_Device(sSerialno, sUserID, iVerifyType, str_endtime, iInOutMode, iWorkCode, str_checksum, 0);

                                                i_query_record++;

                                                // Every 2000 records both strings are flushed. SQL
                                                // Server runs them through DAOBatchUpdate_Split
                                                // directly, while other databases first pass them
                                                // through ProcessQuery (true for audit data, false
                                                // for the transaction log) and execute the result.
                                                // The counter and both strings are then reset so the
                                                // next batch starts empty.
                                                if (i_query_record == 2000)
                                                {
                                                    if (SystemSettings.Database == DatabaseType.MSSQLServer)
                                                    {
                                                        DatabaseManagement.DAOBatchUpdate_Split(sQuery);
                                                        DatabaseManagement.DAOBatchUpdate_Split(sQuery2);
                                                        sQuery = "";
                                                        sQuery2 = "";
                                                        i_query_record = 0;
                                                    }
                                                    else
                                                    {
                                                        sLog = AppLib.Data.Function.ProcessQuery(sQuery, true);
                                                        sLog2 = AppLib.Data.Function.ProcessQuery(sQuery2, false);
                                                        clsCommon.SQLUpdateCommand(sLog);
                                                        clsCommon.SQLUpdateCommand(sLog2);
                                                        sQuery = "";
                                                        sQuery2 = "";
                                                        i_query_record = 0;
                                                    }
                                                }
                                                // check photo
                                                iRecord = clsSQL.Hep_CheckPhoto(sUserID, dt3.Rows[j]["LogId"].ToString(), sSerialno);

                                                if (iRecord == 0)
                                                {
                                                    str_photo = string.Empty;
                                                    // A photo URL in the row is used first. Without one,
                                                    // only ATT devices build a request from the serial
                                                    // and dates, and other categories get no photo.
                                                    if (!string.IsNullOrEmpty(dt3.Rows[j]["photo_url"].ToString()))
                                                    {
                                                        str_photo = AppLib.Data.api.ADMSapi.GetPhoto(dt3.Rows[j]["photo_url"].ToString());
                                                    }
                                                    else
                                                    {
                                                        if (sObjectCategory == "ATT")
                                                        {
                                                            str_pingtimeout = string.Format("{0}?SN={1}&StartDate={2}&EndDate={3}&CheckTime={4}", sSerialno, dtDateTime.ToString("yyyy-MM-dd"), dtDateTime.ToString("yyyy-MM-dd"), str_endtime);
                                                            str_photo = AppLib.Data.api.ADMSapi.GetPhoto(str_pingtimeout);
                                                        }
                                                    }

                                                    if (!string.IsNullOrEmpty(str_photo))
                                                    {
                                                        // Strings longer than 30000 characters are
                                                        // base64-decoded and passed to ResizeImage, and its
                                                        // returned string replaces the photo; shorter
                                                        // strings are stored as fetched.
                                                        if (str_photo.Length > 30000)
                                                        {
                                                            var imageBytes = Convert.FromBase64String(str_photo);
                                                            str_photo = AppLib.Data.Function.ResizeImage(SystemSettings.StartupPath + "\\Uploads", imageBytes, ".jpg");
                                                            imageBytes = null;
                                                        }

                                                        sbPhotoLog.Append(AppLib.lib.clsSQL.AuditDataPhoto_CreateQuery(sSerialno, sUserID, dtDateTime.ToString("yyyy-MM-dd HH:mm:ss"), "photo", str_photo));
                                                        i_photo_record++;

                                                        // Photo inserts are flushed every 25 photos, using
                                                        // the same database split as the record batches but
                                                        // through ProcessQuery_Photo.
                                                        if (i_photo_record == 25)
                                                        {
                                                            if (SystemSettings.Database == DatabaseType.MSSQLServer)
                                                            {
                                                                DatabaseManagement.DAOBatchUpdate_Split(sbPhotoLog.ToString());
                                                                sbPhotoLog.Clear();
                                                                i_photo_record = 0;
                                                            }
                                                            else
                                                            {
                                                                sLog = AppLib.Data.Function.ProcessQuery_Photo(sbPhotoLog.ToString());
                                                                clsCommon.SQLUpdateCommand(sLog);
                                                                sbPhotoLog.Clear();
                                                                i_photo_record = 0;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // if Skiped
                                    if (sQuery != string.Empty)
                                    {
                                        // Any partial batch of fewer than 2000 left after a
                                        // device's rows is flushed the same way, so nothing
                                        // carries into the next device. sQuery2 is flushed with it
                                        // because the two strings always grow together.
                                        if (SystemSettings.Database == DatabaseType.MSSQLServer)
                                        {
                                            DatabaseManagement.DAOBatchUpdate_Split(sQuery);
                                            DatabaseManagement.DAOBatchUpdate_Split(sQuery2);
                                            sQuery = "";
                                            sQuery2 = "";
                                            i_query_record = 0;
                                        }
                                        else
                                        {
                                            sLog = AppLib.Data.Function.ProcessQuery(sQuery, true);
                                            sLog2 = AppLib.Data.Function.ProcessQuery(sQuery2, false);
                                            clsCommon.SQLUpdateCommand(sLog);
                                            clsCommon.SQLUpdateCommand(sLog2);
                                            sQuery = "";
                                            sQuery2 = "";
                                            i_query_record = 0;
                                        }
                                    }

                                    // if skip, then update
                                    if (sbPhotoLog.Length > 0)
                                    {
                                        // Leftover photo inserts, fewer than 25, are also flushed
                                        // per device, and the counter is reset for the next
                                        // device.
                                        if (SystemSettings.Database == DatabaseType.MSSQLServer)
                                        {
                                            DatabaseManagement.DAOBatchUpdate_Split(sbPhotoLog.ToString());
                                        }
                                        else
                                        {
                                            sLog = AppLib.Data.Function.ProcessQuery_Photo(sbPhotoLog.ToString());
                                            clsCommon.SQLUpdateCommand(sLog);
                                        }
                                        sbPhotoLog.Clear();
                                        i_photo_record = 0;
                                    }

                                    // Convert_ETCOM gets the shared log builder and this device's
                                    // full transaction list once per device, after that device's
                                    // writes.
                                    clsFuncs.Convert_ETCOM(sbTransLog, lstTransaction);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops processing of all remaining devices. Batches not yet flushed
                // are lost with the local strings, and the log built so far is still returned.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Task_GetTransaction", "Task_GetTransaction", ex.ToString());
            }

            return sbTransLog;

        }
    }
}
