using System;
using System.Collections.Generic;
using System.Data;
using AppLib.core;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The key of the checksums that the attendance records are written with.</summary>
        private const string AuditData_CheckSumKey = "Insert";

        /// <summary>
        /// The punches of a user on an attendance date (the date they were assigned to, else the
        /// day of their time), for choosing the one a slot of the sheet takes: USERID,
        /// CLOCKINGDATE, CLOCKINGTIME ("HH:mm"), DEVICESN, ACCESSEDBY (verify type), by time.
        /// </summary>
        public static DataTable AuditData_Get(string userID, DateTime date, int attendSlot)
        {
            DataTable src = clsCommon.SQLDataTable("SELECT userid, checktime, serialno, verifytype FROM auditdata WHERE userid = @userid AND " +
                "(attn_date = @date OR (attn_date IS NULL AND checktime >= @date AND checktime < @next)) ORDER BY checktime",
                P("@userid", userID, "@date", date.Date, "@next", date.Date.AddDays(1)));
            DataTable dt = new DataTable();
            foreach (string column in new[] { "USERID", "CLOCKINGDATE", "CLOCKINGTIME", "DEVICESN", "ACCESSEDBY" }) dt.Columns.Add(column);
            foreach (DataRow r in src.Rows)
            {
                DateTime time = clsCommon.ToDateTime(r["checktime"]);
                dt.Rows.Add(r["userid"], time.ToString("yyyy-MM-dd"), time.ToString("HH:mm"), r["serialno"], r["verifytype"]);
            }
            return dt;
        }

        /// <summary>
        /// The number of attendance records that match a condition which the caller writes on
        /// the record as "AttendanceRecord" with the columns sUserID, sSerialNo, dCheckTime.
        /// </summary>
        public static int AuditData_GetTotalCount(string condition)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM (SELECT id, userid AS sUserID, serialno AS sSerialNo, checktime AS dCheckTime FROM auditdata) AttendanceRecord" +
                (string.IsNullOrWhiteSpace(condition) ? string.Empty : " WHERE " + condition)).ToInt();
        }

        /// <summary>The devices whose attendance can be exported: those of a comma-separated list of IDs, every device when it is empty.</summary>
        public static DataTable AuditData_GetExportDevice(string deviceIDs)
        {
            return string.IsNullOrWhiteSpace(deviceIDs) ? Device_Get() : Device_Get(deviceIDs);
        }

        /// <summary>
        /// The UPDATE that moves an attendance record (a row of the user's records) to a new user
        /// ID with the checksum that the new ID gives, so the record stays valid; empty when the
        /// row holds no record.
        /// </summary>
        public static string AuditData_GetControlSum(DataRow row, string newUserID, string oldUserID)
        {
            if (row == null || !row.Table.Columns.Contains("id") || row["id"] == DBNull.Value) return string.Empty;
            DateTime time = clsCommon.ToDateTime(row["checktime"]);
            string sum = AttendanceAlgorithm.AuditData_GetCheckSum(time, newUserID, row["serialno"].ToString(), AuditData_CheckSumKey);
            return "UPDATE auditdata SET userid = " + Lit(newUserID) + ", checksum = " + Lit(sum) + " WHERE id = " + clsCommon.ToLong(row["id"]) +
                " AND userid = " + Lit(oldUserID);
        }

        /// <summary>The number of a device's attendance records after an ID (the ones a download from the web server added).</summary>
        public static string AuditData_WDMSGetCountLatestDownload(string lastID, string serialNo)
        {
            return AuditData_GetCountLatestDownload(lastID, serialNo);
        }

        /// <summary>
        /// The attendance records not yet worked into the attendance sheet: ID, userid,
        /// deviceserialno, issuetime (the punch), downloadtime, checktype, workcode, checksum.
        /// </summary>
        public static DataTable AuditData_Get_WithoutProcess()
        {
            return clsCommon.SQLDataTable("SELECT id AS ID, userid, serialno AS deviceserialno, checktime AS issuetime, downloadtime, checktype, workcode, checksum " +
                "FROM auditdata WHERE processed = 0 ORDER BY serialno, checktime");
        }

        /// <summary>The users with attendance records not yet worked in, with the first and last day of them (userid, dateStart, dateEnd).</summary>
        public static DataTable AuditData_User_Get_WithoutProcess()
        {
            return clsCommon.SQLDataTable("SELECT userid, MIN(checktime) AS dateStart, MAX(checktime) AS dateEnd FROM auditdata WHERE processed = 0 GROUP BY userid ORDER BY userid");
        }

        /// <summary>Marks as worked in the attendance records of a comma-separated list of record IDs or device serial numbers.</summary>
        public static bool AuditData_UpdateFlag(string idsOrSerialNos)
        {
            if (string.IsNullOrWhiteSpace(idsOrSerialNos)) return true;
            Dictionary<string, object> p = P();
            string list = InList(idsOrSerialNos, p, "v");
            return clsCommon.SQLUpdateCommand("UPDATE auditdata SET processed = 1 WHERE processed = 0 AND (serialno IN (" + list + ") OR CAST(id AS CHAR(20)) IN (" + list + "))", p);
        }
    }
}
