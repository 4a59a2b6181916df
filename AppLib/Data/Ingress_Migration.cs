/*
 * Reads whole tables from the database for the migration wizard and writes any of them as CSV.
 * Each getter runs one SELECT through clsCommon.SQLDataTable and returns its rows as they come,
 * sorted only where the query has an ORDER BY. ToCSV passes every column name and value through
 * Field, so the header and the rows are escaped the same way.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>The tables that the migration wizard exports to another system, and their CSV form.</summary>
    public static class Ingress_Migration
    {
        public static DataTable GetCompanyData() { return clsCommon.SQLDataTable("SELECT Code, Value FROM systemsettings ORDER BY Code"); }
        public static DataTable GetDepartment() { return clsCommon.SQLDataTable("SELECT * FROM department ORDER BY DepartmentID"); }
        /// <summary>
        /// There is no ORDER BY here, so the row order is whatever the database returns.
        /// </summary>
        public static DataTable GetLeaveType() { return clsCommon.SQLDataTable("SELECT * FROM leavetype"); }
        public static DataTable GetHoliday() { return clsCommon.SQLDataTable("SELECT * FROM holiday ORDER BY StartDate"); }
        public static DataTable GetWorkCode() { return clsCommon.SQLDataTable("SELECT * FROM remark"); }
        public static DataTable GetRemarkRate() { return clsCommon.SQLDataTable("SELECT * FROM remarkrate"); }
        public static DataTable GetClockingSchedules() { return clsCommon.SQLDataTable("SELECT * FROM schedule"); }
        public static DataTable GetSchedule_weekday() { return clsCommon.SQLDataTable("SELECT * FROM scheduleweekday"); }
        public static DataTable GetDutyRoster() { return clsCommon.SQLDataTable("SELECT * FROM roster ORDER BY RosterID"); }
        public static DataTable GetDutyRosterCalendar() { return clsCommon.SQLDataTable("SELECT * FROM rostercalendar ORDER BY RosterID, WorkDate"); }
        public static DataTable GetPlanner() { return clsCommon.SQLDataTable("SELECT * FROM ts_t_planner ORDER BY userid, WorkDate"); }
        /// <summary>
        /// The LEFT JOIN keeps users with no userinfo row; their PayClass and PayClassID come back
        /// as DBNull, which ToCSV writes as empty fields.
        /// </summary>
        public static DataTable Getuser() { return clsCommon.SQLDataTable("SELECT u.*, i.PayClass, i.PayClassID FROM users u LEFT JOIN userinfo i ON i.UserID = u.UserID ORDER BY u.UserID"); }
        public static DataTable GetUserLogin() { return clsCommon.SQLDataTable("SELECT * FROM systemuser ORDER BY SystemUserID"); }
        public static DataTable GetUserFace() { return clsCommon.SQLDataTable("SELECT * FROM userface ORDER BY UserID, FaceIndex"); }
        /// <summary>
        /// Templates are split by their Version column. This getter returns version 9 and the next
        /// returns version 10, so templates of any other version are in neither table.
        /// </summary>
        public static DataTable GetUserFingerPrint_9() { return clsCommon.SQLDataTable("SELECT * FROM usertemplate WHERE Version = 9 ORDER BY UserID, FingerIndex"); }
        public static DataTable GetUserFingerPrint_10() { return clsCommon.SQLDataTable("SELECT * FROM usertemplate WHERE Version = 10 ORDER BY UserID, FingerIndex"); }
        public static DataTable GetDevice() { return clsCommon.SQLDataTable("SELECT * FROM device ORDER BY DeviceID"); }

        /// <summary>
        /// Writes a table as CSV (UTF-8, a header line of the column names, then one line a
        /// row); values with a comma, quote or line break are quoted, quotes doubled.
        /// </summary>
        public static void ToCSV(DataTable table, string fileName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(",", table.Columns.Cast<DataColumn>().Select(c => Field(c.ColumnName))));
            foreach (DataRow row in table.Rows)
                sb.AppendLine(string.Join(",", row.ItemArray.Select(v => Field(v == null || v == DBNull.Value ? string.Empty
                    : v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)))));
            // UTF8Encoding(false) writes no byte order mark, and an existing file is replaced.
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(false));
        }

        private static string Field(string value)
        {
            // For example, say "hi", ok becomes "say ""hi"", ok". Values with none of these four
            // characters pass unchanged, leading spaces included.
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
