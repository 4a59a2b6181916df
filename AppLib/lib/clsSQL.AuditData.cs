using System;
using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// Writes one attendance record (a punch): device serial number, user, verify type, time
        /// (text in the database's date-time format), check type, work code, user name, checksum
        /// and memo. True when it was written.
        /// </summary>
        public static bool AuditData_Create(string serialNo, string userID, string verifyType, string checkTime, string checkType,
            string workCode, string userName, string checkSum, string memo)
        {
            return clsCommon.SQLUpdateCommand(
                "INSERT INTO auditdata (serialno, userid, verifytype, checktime, checktype, workcode, username, checksum, memo) " +
                "VALUES (@serialno, @userid, @verifytype, @checktime, @checktype, @workcode, @username, @checksum, @memo)",
                new Dictionary<string, object>
                {
                    { "@serialno", serialNo }, { "@userid", userID }, { "@verifytype", verifyType },
                    { "@checktime", clsCommon.ToDateTime(checkTime) }, { "@checktype", checkType }, { "@workcode", workCode },
                    { "@username", userName }, { "@checksum", checkSum }, { "@memo", memo }
                });
        }

        /// <summary>
        /// The INSERT of one attendance record, values written in, for the batches that callers
        /// collect and run at once (DatabaseManagement.DAOBatchUpdate_Split); the same fields as
        /// AuditData_Create.
        /// </summary>
        public static string AuditData_CreateQuery(string strDeviceSNo, string UserID, string VerifyType, string TransDate, string TransTime,
            string WorkCode, string TransDateTime, string CheckSum, string DeviceID)
        {
            return "INSERT INTO auditdata (serialno, userid, verifytype, checktime, checktype, workcode, username, checksum, memo) VALUES (" +
                Lit(strDeviceSNo) + ", " + Lit(UserID) + ", " + Lit(VerifyType) + ", " + Lit(clsCommon.ToDateTime(TransDate)) + ", " + Lit(TransTime) + ", " +
                Lit(WorkCode) + ", " + Lit(TransDateTime) + ", " + Lit(CheckSum) + ", " + Lit(DeviceID) + ");";
        }

        /// <summary>The INSERT of one device transaction, values written in, for the batches that callers collect.</summary>
        public static string TransactionLog_Device(string strDeviceSNo, string UserID, int VerifyType, string TransDate, int TransIO, int WorkCode,
            string TransDateTime, int Updated)
        {
            return "INSERT INTO devicetransactionlog (serialno, userid, verifytype, logtime, checktype, workcode, description, status) VALUES (" +
                Lit(strDeviceSNo) + ", " + Lit(UserID) + ", " + VerifyType + ", " + Lit(clsCommon.ToDateTime(TransDate)) + ", " + TransIO + ", " +
                WorkCode + ", " + Lit(TransDateTime) + ", " + Updated + ");";
        }

        /// <summary>The highest attendance record ID; empty when there is none.</summary>
        public static string AuditData_GetLatestID()
        {
            return clsCommon.SQLGetSingleRecord("SELECT MAX(id) FROM auditdata");
        }

        /// <summary>The number of attendance records after an ID (the ones a download added).</summary>
        public static string AuditData_GetCountLatestDownload(string lastID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM auditdata WHERE id > @id", P("@id", clsCommon.ToLong(lastID)));
        }

        /// <summary>The number of a device's attendance records after an ID (the ones a download added).</summary>
        public static string AuditData_GetCountLatestDownload(string lastID, string serialNo)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM auditdata WHERE id > @id AND serialno = @serial",
                P("@id", clsCommon.ToLong(lastID), "@serial", serialNo));
        }

        /// <summary>One attendance record, its time also under the names the attendance download reads (TransDateTime, LatestLogTime).</summary>
        public static DataTable AuditData_GetByID(string id)
        {
            return clsCommon.SQLDataTable("SELECT *, checktime AS TransDateTime, checktime AS LatestLogTime FROM auditdata WHERE id = @id", P("@id", clsCommon.ToLong(id)));
        }

        /// <summary>A device's attendance records, newest first.</summary>
        public static DataTable AuditData_GetBySerialNo(string serialNo)
        {
            return clsCommon.SQLDataTable("SELECT * FROM auditdata WHERE serialno = @serial ORDER BY checktime DESC", P("@serial", serialNo));
        }

        /// <summary>The number of attendance records.</summary>
        public static int AuditData_Count()
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM auditdata").ToInt();
        }

        /// <summary>Sets one column of an attendance record.</summary>
        public static bool AuditData_UpdateSingleRecord(string id, string column, string value)
        {
            string old = null;
            return UpdateColumn("auditdata", "id", id, column, value, ref old);
        }

        /// <summary>Runs the batch of attendance-date and slot updates that the caller built.</summary>
        public static bool AuditData_Update_AttnSlot_AttnDate(string statements)
        {
            return clsCommon.SQLUpdateCommand_Split(statements);
        }

        /// <summary>Forgets when the device was last downloaded, so the next download takes all its records.</summary>
        public static bool AuditData_ResetLastDownlaod_ByDeviceID(object deviceID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET LastDownloadTime = NULL WHERE DeviceID = @id", P("@id", deviceID.ToInt()));
        }
    }
}
