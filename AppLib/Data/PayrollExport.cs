using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// What the payroll exports share: each user's attendance of each day of the period (first
    /// and last record, hours between), read from the attendance records, written as CSV.
    /// </summary>
    internal static class PayrollExport
    {
        /// <summary>The user IDs in a table of chosen users (its UserID, USCD or ID column, else its first).</summary>
        public static List<string> UserIDs(DataTable users)
        {
            List<string> ids = new List<string>();
            if (users == null || users.Columns.Count == 0) return ids;
            DataColumn column = new[] { "UserID", "USCD", "ID", "userid" }.Where(users.Columns.Contains).Select(c => users.Columns[c]).FirstOrDefault() ?? users.Columns[0];
            foreach (DataRow row in users.Rows) ids.Add(row[column].ToString());
            return ids;
        }

        /// <summary>
        /// One row per user and day with records in the period (dates inclusive): UserID,
        /// EmployeeID, Name, Date (yyyy-MM-dd), In and Out (HH:mm), Hours (between them, two
        /// decimals). All users when userIDs is null.
        /// </summary>
        public static DataTable DailyAttendance(IList<string> userIDs, DateTime from, DateTime to)
        {
            Dictionary<string, object> p = new Dictionary<string, object> { { "@from", from.Date }, { "@to", to.Date.AddDays(1) } };
            string users = "1 = 1";
            if (userIDs != null)
            {
                for (int i = 0; i < userIDs.Count; i++) p["@u" + i] = userIDs[i];
                users = userIDs.Count == 0 ? "1 = 0" : "a.userid IN (" + string.Join(", ", Enumerable.Range(0, userIDs.Count).Select(i => "@u" + i)) + ")";
            }
            DataTable records = clsCommon.SQLDataTable("SELECT a.userid, IFNULL(u.EmployeeID, '') AS employeeid, IFNULL(u.Name, '') AS name, DATE(a.checktime) AS day," +
                " MIN(a.checktime) AS firstin, MAX(a.checktime) AS lastout FROM auditdata a LEFT JOIN users u ON u.UserID = a.userid" +
                " WHERE a.checktime >= @from AND a.checktime < @to AND " + users + " GROUP BY a.userid, u.EmployeeID, u.Name, DATE(a.checktime) ORDER BY a.userid, day", p);
            DataTable result = new DataTable();
            foreach (string c in new[] { "UserID", "EmployeeID", "Name", "Date", "In", "Out", "Hours" }) result.Columns.Add(c, typeof(string));
            foreach (DataRow r in records.Rows)
            {
                DateTime first = clsCommon.ToDateTime(r["firstin"]);
                DateTime last = clsCommon.ToDateTime(r["lastout"]);
                result.Rows.Add(r["userid"].ToString(), r["employeeid"].ToString(), r["name"].ToString(), first.ToString("yyyy-MM-dd"),
                    first.ToString("HH:mm"), last.ToString("HH:mm"), (last - first).TotalHours.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            }
            return result;
        }

        /// <summary>The attendance of an export's users and period.</summary>
        public static DataTable DailyAttendance(ObjExportPayroll export)
        {
            return DailyAttendance(export.AllUsers ? null : UserIDs(export.Users), export.DateFrom, export.DateTo);
        }

        /// <summary>The file to write: the path, or a file in it when it is a folder. Null when there is none.</summary>
        public static string FilePath(string path, string defaultName)
        {
            if (string.IsNullOrWhiteSpace(path)) return null;
            return Directory.Exists(path) ? Path.Combine(path, defaultName) : path;
        }

        /// <summary>Writes the rows as CSV, making the folder when needed; false when there is no file to write to.</summary>
        public static bool WriteCsv(DataTable dt, string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            Ingress_Migration.ToCSV(dt, path);
            return true;
        }

        /// <summary>The user IDs of a comma-separated list, quoted or not.</summary>
        public static List<string> UserIDs(string list)
        {
            return (list ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim().Trim('\'')).ToList();
        }

        /// <summary>Writes the attendance of the listed users (all when allUsers) and period to the file (or to the named file in its folder).</summary>
        public static bool Export(bool allUsers, string userIDs, DateTime from, DateTime to, string path, string defaultName)
        {
            return WriteCsv(DailyAttendance(allUsers ? null : UserIDs(userIDs), from, to), FilePath(path, defaultName));
        }

        /// <summary>Writes an export's attendance to its file (or to the named file in its folder).</summary>
        public static bool Export(ObjExportPayroll export, string defaultName)
        {
            return WriteCsv(DailyAttendance(export), FilePath(export.ExportPath, defaultName));
        }
    }
}
