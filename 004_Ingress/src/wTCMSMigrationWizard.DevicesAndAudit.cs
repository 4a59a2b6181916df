/*
 * Moves remarks with their rates, devices and raw clock-in audit records from a source database
 * into this application's tables, and drives the shared progress bar through a fixed band for each
 * step. ProcessRemark and ProcessDevice check each source row against the rows already stored.
 * They create what is missing and overwrite matches only when the matching Replace checkbox is
 * ticked. ProcessAuditData clears the stored audit records and reads the recent ones through
 * OleDb. It maps each record's device IP to a device ID using the devices table, then writes
 * batched statements with a checksum and a serialized copy of each record.
 * ProcessRawDataAttendance runs the audit processor and mirrors its progress until it finishes.
 * The starting values 875, 1000, 1110 and the final maximum of 1250 imply the order remarks,
 * devices, audit data, raw processing.
 */
using AppLib;
using AppLib.core;
using AppLib.lib;
using Ingress.core;
using Ingressus;
using System;
using System.Data;
using DevExpress.Xpf.Docking;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Principal;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Linq.Expressions;
using System.ServiceModel;
using VideoOS.Platform;
using AppLib.IngressLib;
using System.Windows.Markup;
using System.Security.Cryptography;
using System.Data.Common;
using DevExpress.Xpf.Grid;
using System.Net.NetworkInformation;
using DevExpress.XtraBars;
using System.Data.OleDb;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wTCMSMigrationWizard.xaml
    /// </summary>
    public partial class wTCMSMigrationWizard : DevExpress.Xpf.Core.DXWindow
    {
        #region Process Remark
        protected void ProcessRemark(DataTable dtRemark, DataTable dtRemark_Rate)
        {
            try
            {
                // Existing remarks and rates are each read once, before any create or update in
                // the loop below.
                using (DataTable dtRemarks = clsFuncs.GetAllRemark())
                {
                    using (DataTable dtRemark_Rates = clsFuncs.GetAllRemarkRate())
                    {
                        // Remarks fill the band from 875 to 950. Each of the N source rows adds
                        // 75/N, so 3 rows add 25 each. An empty table never enters the loop, so
                        // the bar stays at 875.
                        prgMigrate.Value = 875;
                        DoEvents();

                        double dCounter = 75d / dtRemark.Rows.Count;
                        bool bFound = false;

                        foreach (DataRow dtr in dtRemark.Rows)
                        {
                            string sRemark = dtr[cls_Remark.RemarkDesc].ToString().Trim();
                            int iRemarkID = clsCommon.ToInt(dtr[cls_Remark.RemarkID].ToString().Trim());

                            // Rows whose ID is not above zero are skipped, but they still advance
                            // the progress bar at the end of the loop.
                            if (iRemarkID > 0)
                            {
                                bFound = false;
                                // Linear search by remark ID. A matched remark gets the source
                                // description only when chkReplaceLeave is ticked; otherwise it is
                                // left as stored.
                                foreach (DataRow drRemark in dtRemarks.Rows)
                                {
                                    if (iRemarkID == clsCommon.ToInt(drRemark[cls_Remark.RemarkID]))
                                    {
                                        bFound = true;
                                        if (chkReplaceLeave.IsChecked == true)
                                        {
                                            clsFuncs.UpdateRemark(drRemark[cls_Remark.AutoNumberGenerated].ToString(), sRemark);
                                        }
                                        break;
                                    }
                                }

                                if (!bFound)
                                {
                                    // The new remark is created under the source ID, so the rates
                                    // handled next attach to the same ID.
                                    clsSQL.Remark_Create(sRemark, iRemarkID.ToString(), "");
                                }

                                // Rates are processed for every remark with a positive ID, whether
                                // it was matched, updated or created, and whatever the checkbox
                                // state.
                                DataRow[] dRows = dtRemark_Rate.Select(cls_RemarkRate.AssoRemarkID + " = " + iRemarkID.ToString());
                                foreach (DataRow dRow in dRows)
                                {
                                    string sRateName = dRow[cls_RemarkRate.RateName].ToString().Trim();
                                    // The rate value is normalized to two decimals; for example,
                                    // 1.5 becomes "1.50".
                                    string sRateValue = clsCommon.ToDouble(dRow[cls_RemarkRate.RateValue].ToString()).ToString("0.00");

                                    // A stored rate is matched on remark ID plus rate name. No
                                    // match means create; otherwise the first match gets the new
                                    // value.
                                    DataRow[] dr = dtRemark_Rates.Select(cls_RemarkRate.AssoRemarkID + " = " + iRemarkID.ToString() + " AND " + cls_RemarkRate.RateName + " IN ('" + sRateName + "')");

                                    if (dr.Length == 0)
                                    {
                                        clsSQL.Remark_Rate_Create(iRemarkID.ToString(), sRateName, sRateValue);
                                    }
                                    else
                                    {
                                        clsFuncs.UpdateRemarkRate(dr[0][cls_RemarkRate.AutoNumberGenerated].ToString(), sRateValue);
                                    }
                                }
                            }

                            prgMigrate.Value += dCounter;
                            DoEvents();
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        #region Process Device
        protected void ProcessDevice(DataTable dtDevices)
        {
            try
            {
                // Existing devices are read once, before any insert in the loop below.
                using (DataTable dtDeviceExist = clsFuncs.GetAllDeviceInfo_TreeView())
                {
                    // Devices fill the band from 1000 to 1100. Each of the N source rows adds
                    // 100/N.
                    prgMigrate.Value = 1000;
                    DoEvents();

                    double dCounter = 100d / dtDevices.Rows.Count;
                    bool bFound = false;

                    foreach (DataRow dtr in dtDevices.Rows)
                    {
                        // Rows with a blank IP are skipped but still advance the progress bar.
                        string sIP = dtr["IP"].ToString().Trim();

                        if (sIP.Trim() != string.Empty)
                        {
                            // Source columns map as follows: IPNote gives the display name, SN the
                            // area, EN the hardware group, TerminalType the model, Memo the note
                            // and Manufacturer the terminal type.
                            string sDisplayName = dtr["IPNote"].ToString().Trim();
                            string sAreaName = dtr["SN"].ToString().Trim();
                            string sHWGroup = dtr["EN"].ToString().Trim();
                            string sModelName = dtr["TerminalType"].ToString().Trim();
                            string sNote = dtr["Memo"].ToString().Trim();
                            string sTerminalType = dtr["Manufacturer"].ToString().Trim();
                            string sReaderRelay = "R0";
                            int iIsCardDevice = 0;
                            // "I-Card" marks the device as type 2 with relay "R0". Models starting
                            // with "T-Entry" are type 1. Every other model is type 0 with "R0".
                            if (sModelName == "I-Card")
                            {
                                iIsCardDevice = 2;
                            }
                            else if (sModelName.StartsWith("T-Entry"))
                            {
                                iIsCardDevice = 1;
                                // The number after "T-Entry " sets the relay code. For example,
                                // "T-Entry 4" gives "R4", and "T-Entry 12" is capped at "R9".
                                int iCardModule = clsCommon.ToInt(sModelName.Replace("T-Entry ", ""));
                                if (iCardModule > 9) //max 9 reader only
                                    iCardModule = 9;
                                sReaderRelay = "R" + iCardModule.ToString();
                            }

                            // A blank display name falls back to the IP.
                            if (sDisplayName == "")
                                sDisplayName = sIP;

                            bFound = false;
                            foreach (DataRow drDeviceExist in dtDeviceExist.Rows)
                            {
                                // Devices match on IP, ignoring case. A match is only overwritten
                                // when chkReplaceTerminal is ticked.
                                if (sIP.Equals(drDeviceExist[cls_Device.IP].ToString(), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    bFound = true;

                                    if (chkReplaceTerminal.IsChecked == true)
                                    {
                                        clsFuncs.UpdateDeviceNetworkInfo(drDeviceExist[cls_Device.DeviceID].ToString(), iIsCardDevice, sReaderRelay, sDisplayName, sAreaName, sHWGroup, sNote);
                                    }
                                    break;
                                }
                            }

                            if (!bFound)
                            {
                                // A new device is inserted with the fixed values 4370 and 0. A
                                // non-zero returned ID then gets an initial status of Unknown.
                                long lPKID = clsFuncs.InsertDevice(sAreaName, "", 4370, sReaderRelay, sHWGroup, sDisplayName, iIsCardDevice, sNote, sTerminalType, 0, sIP);
                                if (lPKID != 0)
                                {
                                    clsFuncs.InsertDeviceStatus(lPKID, (int)Ingress.core.clsConstant.enumDeviceStatus.Unknown);
                                }
                            }
                        }

                        prgMigrate.Value += dCounter;
                        DoEvents();
                    }
                }
            }
            catch { }
        }
        #endregion

        #region Process Audit Data
        protected void ProcessAuditData(System.Data.OleDb.OleDbConnection conn, DataTable dtDevices, ref bool bMigrateSuccess)
        {
            try
            {
                prgMigrate.Value = 1110;
                DoEvents();

                // This column list and VALUES header serve every MySQL batch; the value tuples are
                // appended after it.
                string sSQLInsert = "INSERT INTO " + cls_AuditData.TableName + " (" + cls_AuditData.AssoDeviceID + ", " + cls_AuditData.InOutMode + ", "
                                                                                    + cls_AuditData.LogTime + ", " + cls_AuditData.Remark + ", " + cls_AuditData.WorkCode + ", "
                                                                                    + cls_AuditData.NormalState + ", " + cls_AuditData.CheckSum + ", " + cls_AuditData.SerializedData + ", " + cls_AuditData.Flag
                            + ") VALUES ";

                string sPrefixSQLUpdateData;

                System.Text.StringBuilder oSQLInsertString = new System.Text.StringBuilder();
                System.Text.StringBuilder oSQLUpdateString = new System.Text.StringBuilder();

                // Caches source IP to device ID so that dtDevices is searched once per matched IP.
                Dictionary<string, string> dicDevices = new Dictionary<string, string>();
                int i = 0;

                //remove all from audit data
                RemoveAuditDataRecords(conn);

                // Audit data fills the band from 1120 to about 1200.
                prgMigrate.Value = 1120;
                DoEvents();

                //read from audit data
                using (OleDbCommand cmd = new OleDbCommand("SELECT " + cls_AuditData.AssoDeviceID + "," + cls_AuditData.InOutMode + ","
                                                        + cls_AuditData.LogTime + "," + cls_AuditData.Remark + "," + cls_AuditData.WorkCode + "," + cls_AuditData.NormalState
                                                        + " FROM " + cls_AuditData.TableName + " WHERE " + cls_AuditData.LogTime + " >= ? ORDER BY " + cls_AuditData.LogTime, conn))
                {
                    // The reader comes from whichever of the two queries below opens successfully,
                    // and the using block after the try disposes it.
                    OleDbDataReader rdr = null;

                    //query for last 2 years data
                    try
                    {
                        // The cutoff is 1 January two years before the current year. A run in year
                        // Y reads records from 1 January of Y-2 onward, oldest first.
                        cmd.Parameters.Add(new OleDbParameter(cls_AuditData.LogTime, OleDbType.Date)).Value = new DateTime(DateTime.Now.Year - 2, 1, 1);
                        conn.Open();
                        rdr = cmd.ExecuteReader();
                    }
                    catch (OleDbException oleEx)
                    {
                        // The connection is closed first so the retry can open it again. The retry
                        // writes the placeholder as [?] and sets the parameter by name.
                        if (conn.State == ConnectionState.Open)
                            conn.Close();

                        using (OleDbCommand cmd2 = new OleDbCommand("SELECT " + cls_AuditData.AssoDeviceID + "," + cls_AuditData.InOutMode + ","
                                                        + cls_AuditData.LogTime + ", " + cls_AuditData.Remark + ", " + cls_AuditData.WorkCode + ", " + cls_AuditData.NormalState
                                                        + " FROM " + cls_AuditData.TableName + " WHERE " + cls_AuditData.LogTime + " >= [?] ORDER BY " + cls_AuditData.LogTime, conn))
                        {
                            cmd2.Parameters.Add(new OleDbParameter(cls_AuditData.LogTime, OleDbType.Date));
                            cmd2.Parameters[cls_AuditData.LogTime].Value = new DateTime(DateTime.Now.Year - 2, 1, 1);
                            conn.Open();
                            rdr = cmd2.ExecuteReader();
                        }
                    }

                    using (rdr)
                    {
                        i = 0;
                        oSQLUpdateString.Clear();
                        oSQLInsertString.Clear(); //initial value
                        double dCounter = 80d / rdr.RecordsAffected;

                        if (AppLib.IngressLib.SystemSettings.Database == DatabaseType.MySQL)
                        {
                            while (rdr.Read())
                            {
                                // Records whose in/out mode is blank or not an integer are
                                // skipped. They still count toward the batch size and the progress
                                // bar.
                                string inOutMode = rdr[1].ToString().Trim();

                                int iInOutMode;
                                if (inOutMode != "" && int.TryParse(inOutMode, out iInOutMode))
                                {
                                    string network_ip = rdr[0].ToString().Trim();
                                    string _asso_deviceid = string.Empty;
                                    // The first column is matched as an IP against dtDevices, and
                                    // the DeviceID found is cached. Only numeric IDs are cached,
                                    // so an IP without a usable device is searched again on each
                                    // record and its records are dropped.
                                    if (!dicDevices.TryGetValue(network_ip, out _asso_deviceid))
                                    {
                                        //get the device id from audit data device and map into ingressus device id
                                        DataRow[] dtrDevice = dtDevices.Select(cls_Device.IP + " = '" + network_ip.Replace("'", "''") + "'");
                                        if (dtrDevice.Length > 0)
                                        {
                                            string sDeviceID = dtrDevice[0]["DeviceID"].ToString().Trim();
                                            long lDeviceID;
                                            if (long.TryParse(sDeviceID, out lDeviceID))
                                            {
                                                _asso_deviceid = sDeviceID;
                                                dicDevices.Add(network_ip, _asso_deviceid);
                                            }
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(_asso_deviceid))
                                    {
                                        string sRemark = rdr[3].ToString().Trim();
                                        // A mode equal to LogType_IN becomes the IN log type, and
                                        // any other integer mode becomes OUT. This value is stored
                                        // in the NormalState column.
                                        string sLogType = (inOutMode == clsConstant.LogType_IN) ? clsConstant.AttendanceLogType_IN : clsConstant.AttendanceLogType_OUT;
                                        string sWorkCode = (rdr[4].ToString().Trim() == "") ? "0" : rdr[4].ToString().Trim();
                                        DateTime dLogTime = Convert.ToDateTime(rdr[2].ToString().Trim());
                                        // A blank remark is stored as "-1" and a blank work code
                                        // as "0".
                                        sRemark = (sRemark == "") ? "-1" : sRemark;
                                        sWorkCode = (sWorkCode == "") ? "0" : sWorkCode;
                                        // The checksum is derived from the log time, the mode, the
                                        // mapped device ID and a fixed key string, and it is
                                        // stored alongside the record.
                                        string sCheckSum = AppLib.core.AttendanceAlgorithm.AuditData_GetCheckSum(dLogTime, inOutMode, _asso_deviceid, "CHECKSUM_KEY_PLACEHOLDER");
                                        string sLogTime = dLogTime.ToString(AppLib.core.AttendanceAlgorithm.c_ServerDateFormat);
                                        // The serialized form joins the fields with "#". For
                                        // example, device 12, mode 0, blank work code and blank
                                        // remark give "12#0#<time>#0#-1#<type>#None#1".
                                        string sSerializedData = _asso_deviceid + "#" + inOutMode + "#" + sLogTime + "#" + clsCommon.ToInt(sWorkCode).ToString() + "#" + clsCommon.ToInt(sRemark).ToString() + "#" + sLogType + "#None#1";

                                        // Each record adds one value tuple ending in ", ". Single
                                        // quotes in the remark and work code are doubled.
                                        oSQLInsertString.Append("(" + _asso_deviceid + "," + inOutMode + ",'" + sLogTime + "','"
                                                                     + sRemark.Replace("'", "''") + "','" + sWorkCode.Replace("'", "''") + "','" + sLogType + "','" + sCheckSum + "','" + sSerializedData + "','None'), ");

                                    }
                                }

                                i++;
                                // Every 2500 records read, the batch is sent as one multi-row
                                // INSERT. TrimEnd drops the trailing space and RemoveLastChar
                                // drops the final comma.
                                if (i == 2500)
                                {
                                    clsCommon.SQLUpdateCommand(sSQLInsert + clsCommon.RemoveLastChar(oSQLInsertString.ToString().TrimEnd(), 1));
                                    i = 0;
                                    oSQLUpdateString.Clear();
                                    oSQLInsertString.Clear();
                                }

                                prgMigrate.Value += dCounter;
                                DoEvents();
                            }
                            // Sends the remaining records that did not fill a full batch.
                            if (i != 0)
                            {
                                clsCommon.SQLUpdateCommand(sSQLInsert + clsCommon.RemoveLastChar(oSQLInsertString.ToString().TrimEnd(), 1));
                            }
                        }
                        else
                        {
                            // For the other database type, column names are wrapped in #, each
                            // record becomes its own INSERT statement, and the SerializedData
                            // column is left out of the insert.
                            sSQLInsert = "INSERT INTO " + cls_AuditData.TableName + " (#" + cls_AuditData.AssoDeviceID + "#, #" + cls_AuditData.InOutMode + "#, "
                                                                                    + "#" + cls_AuditData.LogTime + "#, #" + cls_AuditData.Remark + "#, #" + cls_AuditData.WorkCode + "#, "
                                                                                    + "#" + cls_AuditData.NormalState + "#, #" + cls_AuditData.CheckSum + "#, #" + cls_AuditData.Flag
                            + "#) VALUES (";

                            // The serialized data is written through separate UPDATE statements,
                            // collected in a second builder alongside the inserts.
                            sPrefixSQLUpdateData = "UPDATE " + cls_AuditData.TableName + " SET "
                                                        + "#" + cls_AuditData.SerializedData + "# = '";


                            while (rdr.Read())
                            {
                                string inOutMode = rdr[1].ToString().Trim();
                                int iInOutMode;
                                if (inOutMode != "" && int.TryParse(inOutMode, out iInOutMode))
                                {
                                    string network_ip = rdr[0].ToString().Trim();
                                    string _asso_deviceid = string.Empty;
                                    if (!dicDevices.TryGetValue(network_ip, out _asso_deviceid))
                                    {
                                        //get the device id from audit data device and map into ingressus device id
                                        DataRow[] dtrDevice = dtDevices.Select(cls_Device.IP + " = '" + network_ip.Replace("'", "''") + "'");
                                        if (dtrDevice.Length > 0)
                                        {
                                            string sDeviceID = dtrDevice[0]["DeviceID"].ToString().Trim();
                                            long lDeviceID;
                                            if (long.TryParse(sDeviceID, out lDeviceID))
                                            {
                                                _asso_deviceid = sDeviceID;
                                                dicDevices.Add(network_ip, _asso_deviceid);
                                            }
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(_asso_deviceid))
                                    {
                                        string sRemark = rdr[3].ToString().Trim();
                                        string sLogType = (inOutMode == clsConstant.LogType_IN) ? clsConstant.AttendanceLogType_IN : clsConstant.AttendanceLogType_OUT;
                                        string sWorkCode = (rdr[4].ToString().Trim() == "") ? "0" : rdr[4].ToString().Trim();
                                        DateTime dLogTime = Convert.ToDateTime(rdr[2].ToString().Trim());
                                        sRemark = (sRemark == "") ? "-1" : sRemark;
                                        sWorkCode = (sWorkCode == "") ? "0" : sWorkCode;
                                        string sCheckSum = AppLib.core.AttendanceAlgorithm.AuditData_GetCheckSum(dLogTime, inOutMode, _asso_deviceid, "CHECKSUM_KEY_PLACEHOLDER");
                                        // In this branch the log time uses c_JetDateTimeFormat and
                                        // is wrapped in # inside the statement.
                                        string sLogTime = dLogTime.ToString(AppLib.core.DatabaseManagement.c_JetDateTimeFormat);

                                        oSQLInsertString.Append(sSQLInsert + "('" + _asso_deviceid + "'," + inOutMode + ",#" + sLogTime + "#,'"
                                                                        + sRemark.Replace("'", "''") + "','" + sWorkCode.Replace("'", "''") + "','" + sLogType + "','" + sCheckSum + "','None'), ");

                                        oSQLUpdateString.Append(sPrefixSQLUpdateData + "('" + _asso_deviceid + "#" + inOutMode + "#" + sLogTime + "#" + clsCommon.ToInt(sWorkCode).ToString()
                                                                + "#" + clsCommon.ToInt(sRemark).ToString() + "#" + sLogType + "#None#1'), ");
                                    }
                                }

                                i++;
                                // Batches hold 5000 records. The INSERT text is always submitted
                                // before its matching UPDATE text, and DAOBatchUpdate_Split
                                // receives each builder's concatenated statements.
                                if (i == 5000)
                                {
                                    AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(oSQLInsertString.ToString());
                                    AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(oSQLUpdateString.ToString());
                                    i = 0;
                                    oSQLUpdateString.Clear();
                                    oSQLInsertString.Clear();
                                }

                                prgMigrate.Value += dCounter;
                                DoEvents();
                            }
                            if (i != 0)
                            {
                                AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(oSQLInsertString.ToString());
                                AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(oSQLUpdateString.ToString());
                            }
                        }
                    }

                    // Closes the connection after the reader has been disposed.
                    conn.Close();
                }
            }
            catch { }
        }
        #endregion

        #region Process Raw Data Attendance
        protected void ProcessRawDataAttendance()
        {
            try
            {
                // Runs the audit processor interactively (IsWindowService is false) and keeps the
                // window responsive while it works.
                ProcessAuditDataManagement oProcessAuditDataManagement = new ProcessAuditDataManagement();
                oProcessAuditDataManagement.IsWindowService = false;
                oProcessAuditDataManagement.Init(100, 1250);
                // Raises the bar's maximum to 1250 so the processor's progress values fit.
                SetProgressMaximum(1250);
                oProcessAuditDataManagement.Start();

                // Polls every 500 ms, copying the processor's progress and pumping UI messages.
                // The caller is blocked until IsProcessing turns false.
                while (oProcessAuditDataManagement.IsProcessing)
                {
                    prgMigrate.Value = oProcessAuditDataManagement.ProgressBarValue;
                    DoEvents();
                    System.Threading.Thread.Sleep(500);
                }

                oProcessAuditDataManagement.DisposeObject();
            }
            catch { }
        }
        #endregion

        #region private function

        /// <summary>
        /// Returns the distinct personnel IDs of ADataTable as a quoted, comma-separated list such
        /// as 'P1', 'P2'. The earliest and latest LogDate are written through the ref arguments.
        /// </summary>
        private string GetExceptionDatesList(DataTable ADataTable, ref DateTime AStartDate, ref DateTime AEndDate)
        {
            string result = string.Empty;
            try
            {
                //get start date and end date
                AStartDate = Convert.ToDateTime(ADataTable.Compute("MIN(" + cls_ProcessedData.LogDate + ")", null));
                AEndDate = Convert.ToDateTime(ADataTable.Compute("MAX(" + cls_ProcessedData.LogDate + ")", null));

                //get personnel ID
                DataView dataView = new DataView(ADataTable);
                // ToTable with distinct set to true keeps one row per personnel ID.
                using (DataTable dtPPID = dataView.ToTable(true, new string[] { cls_ProcessedData.PersonnelID }))
                {
                    if ((dtPPID != null) && (dtPPID.Rows.Count > 0))
                    {
                        foreach (DataRow dr in dtPPID.Rows)
                        {
                            result = result + "'" + dr[cls_ProcessedData.PersonnelID].ToString() + "', ";
                        }
                    }
                }
                // Drops the final ", ", so "'A', 'B', " becomes "'A', 'B'". An empty list stays
                // empty.
                result = ((result != string.Empty) ? result.Remove(result.Length - 2, 2) : result); //remove last ", "
            }
            catch
            {
                return string.Empty;
            }
            return result;
        }

        #endregion
    }
}
