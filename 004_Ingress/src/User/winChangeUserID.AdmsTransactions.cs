/*
 * Two async steps of the user-ID change window that talk to the ADMS and WDMS device services.
 * CleanupADMSTransaction asks Task_GetTransaction for pending transactions. If it returns any
 * text, it clears transaction logs on every ADMS access and attendance device, deletes all
 * UserTemplate rows and flags all UserInfo rows, auditing each success, then pushes the changed
 * IDs through UpdateAdmsUserIdAsync. DeviceSendRTDeviceLogWithUserAsync makes sure a WDMS token
 * exists, then pulls new transactions for one device and maps them to users. It writes them in
 * batches as audit and transaction-log rows, collects ETCOM audit records and adds a summary line.
 * Both methods report to the operator through the shared message list.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.DirectoryServices;
using System.Collections.Generic;

using AppLib;
using AppLib.lib;
using AppLib.core;
using AppLib.model;
using static AppLib.lib.clsConst;
using AppLib.Data.api;

using Microsoft.CSharp;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winChangeUserID.xaml
    /// </summary>
    public partial class winChangeUserID
    {
        /// <summary>
        /// dtUserTemplateFP10 is only passed on to UpdateAdmsUserIdAsync. The caller gets back the
        /// text from Task_GetTransaction, not a report of the wipe.
        /// </summary>
        private async Task<StringBuilder> CleanupADMSTransaction(DataTable dtUserTemplateFP10)
        {
            StringBuilder msg = new StringBuilder();
            AppLib.lib.clsCommon.SetLocale();
            try
            {
                // The returned text serves both as the trigger for the wipe and as the method's
                // result. If Task_GetTransaction throws, msg stays the empty builder created
                // above, and the catch block handles the error.
                msg = await Task_GetTransaction();

                // Empty text skips every device and table wipe and goes straight to
                // UpdateAdmsUserIdAsync.
                if (msg.Length > 0)
                {
                    // Each access device is cleared by its serial number. A false result only
                    // skips that device's audit line and the loop carries on with the next device.
                    List<AdmsAccDevice> mylistOfAccDevice = await AppLib.Data.api.ADMSapi.GetAccDevice();
                    for (int i = 0; i < mylistOfAccDevice.Count; i++)
                    {
                        // The audit entry uses the device name as the record and the serial number
                        // as the detail, so each cleared device appears separately in the trail.
                        bool value = await AppLib.Data.api.ADMSapi.AccDeviceDeleteTransactionLog(mylistOfAccDevice[i].sn, true);
                        if (value)
                        {
                            //write audit
                            AppLib.lib.clsFuncs.WriteAuditTrail(
                                clsConst.ClientLog_TableName.Db_ADMS_IClock.ToString(),
                                "Changing User ID / Template for ADMS / Users",
                                mylistOfAccDevice[i].name,
                                "",
                                "",
                                "",
                                mylistOfAccDevice[i].sn,
                                "Wipe Single Device");
                        }
                    }

                    // clear attendance data in attDeviceInfo
                    List<AdmsAttDeviceInfo> mylistOfAttDeviceInfo = await AppLib.Data.api.ADMSapi.GetAttDeviceInfo();
                    // Attendance devices come from a separate list and are keyed by devSn rather
                    // than sn. A device in both lists is cleared twice, once through each API.
                    for (int i = 0; i < mylistOfAttDeviceInfo.Count; i++)
                    {
                        // As in the access-device loop, a failed delete is silent apart from the
                        // missing audit entry.
                        bool value = await AppLib.Data.api.ADMSapi.AttDeviceDeleteTransactionLog(mylistOfAttDeviceInfo[i].devSn);
                        if (value)
                        {
                            //write audit
                            AppLib.lib.clsFuncs.WriteAuditTrail(
                                clsConst.ClientLog_TableName.Db_ADMS_IClock.ToString(),
                                "Delete Attendance (ADMS)",
                                mylistOfAttDeviceInfo[i].devName,
                                "",
                                "",
                                "",
                                mylistOfAttDeviceInfo[i].devSn,
                                "Delete Attendance (ADMS)");
                        }
                    }

                    //DatabaseTable.Db_ADMS_UserTemplate 
                    if (clsCommon.SQLUpdateCommand_Awdms("DELETE FROM UserTemplate"))
                    {
                        //write audit
                        AppLib.lib.clsFuncs.WriteAuditTrail(
                            clsConst.ClientLog_TableName.Db_ADMS_IClock.ToString(),
                            "Changing User ID / Template for ADMS / Users",
                            "UserTemplate",
                            "",
                            "",
                            "",
                            "",
                            "Wipe Data All Devices");
                    }

                    //DatabaseTable.Db_ADMS_UserInfo
                    if (clsCommon.SQLUpdateCommand_Awdms("UPDATE UserInfo SET transactionflag=1"))
                    {
                        //write audit
                        AppLib.lib.clsFuncs.WriteAuditTrail(
                            clsConst.ClientLog_TableName.Db_ADMS_IClock.ToString(),
                            "Changing User ID / Template for ADMS / Users",
                            "UserInfo",
                            "",
                            "",
                            "",
                            "",
                            "Wipe Data All Devices");
                    }
                }
                // This runs whether or not the wipe block ran. If any earlier step throws, this is
                // skipped and the exception is logged and reported to the operator.
                await UpdateAdmsUserIdAsync(UserInfo_Existing, dtUserTemplateFP10);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown. An error line joins the per-device
                // summaries that ShowResult shows, so the operator does not take the change as
                // completed.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name + " | " + "CleanupADMSTransaction()", "ADMS_2", ex.ToString());
                // The lock guards the list that DeviceSendRTDeviceLogWithUserAsync also appends
                // its per-device summary to.
                lock (message) message.Add(AppLib.lib.clsFuncs.PopulateMultilangual("Error: sending user info / templates to ADMS devices did not complete. Please check the error log."));
            }
            // The result is returned on both the success path and the error path.
            return msg;
        }

        /// <summary>
        /// Handles one device per call. sBuilderAudit is owned by the caller and receives a header
        /// line plus the ETCOM records. The device's result goes into the shared message list, or
        /// to the error log if anything throws.
        /// </summary>
        private async Task DeviceSendRTDeviceLogWithUserAsync(DeviceInfo objDevice, StringBuilder sBuilderAudit)
        {
            string _CheckSum = String.Empty;
            string _PassWord = String.Empty;
            string strSQl = String.Empty;
            string strTLSQL = String.Empty;
            string _UserCode = String.Empty;
            string _auditsql = String.Empty;
            string _TerminalChecksum = String.Empty;
            string _TerminalVerificationCode = String.Empty;
            // _numofrec counts every row queued for writing and is reported at the end. _numofsend
            // counts rows in the current batch and goes back to 0 after each 2000-row flush.
            int _numofrec = 0;
            int _numofsend = 0;
            int _verifyMode = 0;
            // _InOutMode is never assigned after this, so every record and query carries IO "0".
            int _InOutMode = 0;
            int _WorkCode = 0;
            int _lastRecID = 0;
            List<ObjETCOM> LogETCOM = new List<ObjETCOM>();
            ObjETCOM CaptureTrans;
            StringBuilder strQuery = new StringBuilder();
            StringBuilder strTrnsQuery = new StringBuilder();
            DataTable dtUsersInDB_latest = new DataTable();
            DateTime _attDate = DateTime.Now;
            // This default only matters when an audit row exists, because the skip test below
            // needs both checksum values to be non-empty, and they are only set from that row.
            DateTime dtImportLogDateTime = DateTime.Now;
            
            try
            {
                //Get WDMS token
                if (MainWindow.gWdmsToken.Equals(string.Empty))
                {
                    // A login is tried unless all three settings are empty. For example, a URL set
                    // with an empty username still attempts LoginAsync.
                    if (!(MainWindow.gWdmsDomainUrl.Equals(string.Empty) && MainWindow.gWdmsUsername.Equals(string.Empty)
                        && MainWindow.gWdmsPassword.Equals(string.Empty)))
                    {
                        // On success the token is cached in MainWindow and stored via
                        // WDMSUpdateToken. On failure the token stays empty, so the next call
                        // tries again. The sync continues either way.
                        bool _result = await AppLib.Data.api.WDMSapi.LoginAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl);
                        if (_result)
                        {
                            MainWindow.gWdmsToken = AppLib.Data.api.WDMSapi.Token;
                            AppLib.Data.Function.WDMSUpdateToken(MainWindow.gWdmsDomainUrl, MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsToken);
                        }
                    }
                }

                // Every call waits a fixed 3 seconds before querying WDMS.
                await Task.Delay(3000);

                //Get Last Transaction (API)
                using (DataTable dtTransInDb_lastrec = await AppLib.Data.api.WDMSapi.GetDevice(objDevice.SerialNo))
                {
                    if (dtTransInDb_lastrec != null && dtTransInDb_lastrec.Rows.Count > 0)
                    {
                        // With no device row, _lastRecID stays 0, so the fetch below starts from
                        // "0".
                        _lastRecID = clsCommon.ToInt(dtTransInDb_lastrec.Rows[0]["LogLastID"].ToString());
                    }
                }

                using (DataTable dtAuditData_bySerial = clsSQL.AuditData_GetBySerialNo(objDevice.SerialNo))
                {
                    if (dtAuditData_bySerial != null && dtAuditData_bySerial.Rows.Count > 0)
                    {
                        dtImportLogDateTime = clsCommon.ToDateTime(dtAuditData_bySerial.Rows[0]["ImportLogDateTime"].ToString());
                        _TerminalChecksum = dtAuditData_bySerial.Rows[0]["TerminalChecksum"].ToString();
                        // The verification code is only checked for being non-empty. Any audit row
                        // found for the serial therefore turns on the import-time skip below.
                        _TerminalVerificationCode = dtImportLogDateTime.ToString("MMddyyyyHHmm");
                    }
                }

                //fill top audit
                sBuilderAudit.AppendLine("Synchronize realtime.   " + System.DateTime.Now.ToString("MMM dd, yyyy hh:mm:ss tt"));

                //fetch next 200 transactions
                using (DataTable dtTransInDb_latest = await AppLib.Data.api.WDMSapi.GetTransaction(_lastRecID.ToString(), 200))
                {
                    // With no new transactions, nothing is written and the summary reports 0.
                    if (dtTransInDb_latest != null && dtTransInDb_latest.Rows.Count > 0)
                    {
                        // The full user list is fetched once per call and only when there are
                        // transactions to map.
                        dtUsersInDB_latest = await AppLib.Data.api.WDMSapi.GetAllUserAsync();
                        if (dtUsersInDB_latest != null && dtUsersInDB_latest.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtTransInDb_latest.Rows)
                            {
                                // The transaction's UserCode column is matched against the user
                                // table's UserID column, with single quotes doubled for the
                                // DataTable filter syntax. The matched user's UserCode becomes the
                                // stored ID. Rows with no match are dropped without being counted.
                                DataRow[] foundRows = dtUsersInDB_latest.Select("UserID='" + dr["UserCode"].ToString().Replace("'", "''") + "'");
                                if (foundRows.Length > 0)
                                {
                                    _UserCode = foundRows[0]["UserCode"].ToString();
                                    _PassWord = "";
                                    _attDate = clsCommon.ToDateTime(dr["AttDate"].ToString());
                                    _verifyMode = clsCommon.ToInt(dr["VerifyCode"].ToString());
                                    _WorkCode = clsCommon.ToInt(dr["WorkCode"].ToString());

                                    // The checksum depends on attendance time, user code, device
                                    // serial and the fixed tag "RTLog". It is shared by the ETCOM
                                    // record and the audit query.
                                    _CheckSum = AppLib.core.AttendanceAlgorithm.AuditData_GetCheckSum(_attDate, _UserCode, objDevice.SerialNo, "RTLog");
                                    // Empty and "65535" user codes are left out of the ETCOM audit
                                    // records only. They still reach the database queries below.
                                    if (_UserCode != "" && _UserCode != "65535")
                                    {
                                        CaptureTrans = new ObjETCOM();
                                        CaptureTrans.TerminalID = objDevice.MachineNo.ToString();
                                        CaptureTrans.SerialNo = objDevice.SerialNo;
                                        CaptureTrans.CtrlSum = _CheckSum;
                                        CaptureTrans.UserID = _UserCode;
                                        CaptureTrans.Date = _attDate.ToString("yyyy-MM-dd");
                                        CaptureTrans.Time = _attDate.ToString("HH:mm:ss");
                                        CaptureTrans.IO = _InOutMode.ToString();
                                        CaptureTrans.WorkCode = _WorkCode.ToString();
                                        CaptureTrans.VerifyType = _verifyMode.ToString();
                                        LogETCOM.Add(CaptureTrans);
                                        CaptureTrans = null;
                                    }

                                    // Example: if the stored import time is 10:00, a 09:59 or
                                    // 10:00 transaction is skipped and a 10:01 one is written.
                                    // Skipped rows already have an ETCOM record but are neither
                                    // written nor counted.
                                    if (_TerminalChecksum != string.Empty && _TerminalVerificationCode != string.Empty)
                                    {
                                        if (dtImportLogDateTime >= _attDate)
                                        {
                                            continue;
                                        }
                                    }

                                    // Time is formatted as yyyy-MM-dd HH:mm:ss, and the same
                                    // string feeds both the audit query and the transaction-log
                                    // query.
                                    _auditsql = _attDate.ToString("yyyy-MM-dd HH:mm:ss");
                                    strQuery.Append(clsSQL.AuditData_CreateQuery(objDevice.SerialNo, _UserCode, _verifyMode.ToString(), _auditsql, _InOutMode.ToString(), _WorkCode.ToString(), _PassWord, _CheckSum, ""));
                                    strTrnsQuery.Append(clsSQL.TransactionLog_Device(objDevice.SerialNo, _UserCode, _verifyMode, _auditsql, _InOutMode, _WorkCode, _PassWord, 0));

                                    _numofsend++;
                                    _numofrec++;

                                    // Both builders grow in step, one statement each per row, so a
                                    // flush at 2000 keeps each batch bounded.
                                    if (_numofsend == 2000)
                                    {
                                        //cater for multidb
                                        if (AppLib.IngressLib.SystemSettings.Database == DatabaseType.MDB)
                                        {
                                            // MDB databases get the raw statement text split by
                                            // DAOBatchUpdate_Split. Other databases get it
                                            // rewritten by ProcessQuery, with true for audit data
                                            // and false for the transaction log, then executed.
                                            AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(strQuery.ToString());
                                            AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(strTrnsQuery.ToString());
                                            strQuery.Clear();
                                            strTrnsQuery.Clear();
                                            _numofsend = 0;
                                        }
                                        else
                                        {
                                            strSQl = AppLib.Data.Function.ProcessQuery(strQuery.ToString(), true);
                                            strTLSQL = AppLib.Data.Function.ProcessQuery(strTrnsQuery.ToString(), false);
                                            clsCommon.SQLUpdateCommand(strSQl);
                                            clsCommon.SQLUpdateCommand(strTLSQL);
                                            strQuery.Clear();
                                            strTrnsQuery.Clear();
                                            _numofsend = 0;
                                        }
                                    }

                                    // Progress advances once per written row. Unmatched and
                                    // skipped rows do not move it.
                                    UpdateProgress();
                                }
                            }
                        }
                        // This flushes whatever is left under 2000 rows. Checking strQuery alone
                        // is enough because strTrnsQuery is appended in the same step.
                        if (strQuery.Length > 0)
                        {
                            //cater for multidb
                            if (AppLib.IngressLib.SystemSettings.Database == DatabaseType.MDB)
                            {
                                AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(strQuery.ToString());
                                AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(strTrnsQuery.ToString());
                            }
                            else
                            {
                                strSQl = AppLib.Data.Function.ProcessQuery(strQuery.ToString(), true);
                                strTLSQL = AppLib.Data.Function.ProcessQuery(strTrnsQuery.ToString(), false);
                                clsCommon.SQLUpdateCommand(strSQl);
                                clsCommon.SQLUpdateCommand(strTLSQL);
                            }
                        }
                    }
                }

                // The count covers rows written in this call, across every flushed batch.
                message.Add(objDevice.DeviceName + " - New transaction : " + _numofrec + ". " + AppLib.lib.clsFuncs.PopulateMultilangual("Done."));

                // Write AuditTrail list
                AppLib.lib.clsFuncs.Convert_ETCOM(sBuilderAudit, LogETCOM);
            }
            catch (Exception ex)
            {
                // Batches flushed before the failure stay written. No summary line is added for
                // this device, so the error log is the only record of the failure.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name + " | " + "DeviceSendRTDeviceLogWithUserAsync()", "ZKR_2", ex.ToString());
            }
        }
    }
}
