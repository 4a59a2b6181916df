using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // The attendance sheet as the screens read it: one row per user, day and shift
        // (UserID, WorkDate, ShiftNo) with a column per field stored for it.

        /// <summary>
        /// Every user's attendance sheet from one date to another (the sheet screen's view of all users); the user and the
        /// day also as user_id and date ("yyyy-MM-dd"), the names the sheet screen's load selects and cuts by.
        /// </summary>
        public static DataTable Attn_Sheet_Get(bool isFromOriginal, DateTime from, DateTime to, string dateSelection)
        {
            DataTable dt = Attn_Get_Sche(from, to);
            dt.Columns.Add("user_id");
            dt.Columns.Add("date");
            foreach (DataRow row in dt.Rows)
            {
                row["user_id"] = row["UserID"];
                row["date"] = ((DateTime)row["WorkDate"]).ToString("yyyy-MM-dd");
            }
            return dt;
        }

        /// <summary>The attendance sheet of the users of a comma-separated list from one date to another.</summary>
        public static DataTable Attn_Sheet_Get(string userList, DateTime from, DateTime to)
        {
            Dictionary<string, object> p = P("@from", from.Date, "@to", to.Date);
            return Pivot(clsCommon.SQLDataTable("SELECT UserID, WorkDate, ShiftNo, Name, Value FROM attendancesheet WHERE UserID IN (" + InList(userList, p, "u") + ") " +
                "AND WorkDate BETWEEN @from AND @to ORDER BY UserID, WorkDate, ShiftNo", p), "UserID", "WorkDate", "ShiftNo");
        }

        /// <summary>
        /// The attendance sheet from one date to another of every user (<paramref name="isAllUser"/>)
        /// or of the users of <paramref name="users"/> (its UserID column); with a row limit (text
        /// holding the number of rows, empty for none) only that many user-days come back.
        /// </summary>
        public static DataTable Attn_Sheet_Get(bool isAllUser, object userSelection, DataTable users, DateTime from, DateTime to, string limit)
        {
            DataTable dt;
            if (isAllUser || users == null || !users.Columns.Contains("UserID"))
                dt = Attn_Get_Sche(from, to);
            else
            {
                List<string> ids = new List<string>();
                foreach (DataRow row in users.Rows) ids.Add(row["UserID"].ToString());
                dt = Attn_Sheet_Get(string.Join(",", ids), from, to);
            }
            Match m = Regex.Match(limit ?? string.Empty, @"\d+");
            if (m.Success)
                for (int max = int.Parse(m.Value), i = dt.Rows.Count - 1; i >= max; i--) dt.Rows.RemoveAt(i);
            foreach (string column in SheetTotals)
                if (!dt.Columns.Contains(column)) dt.Columns.Add(column);
            // The job-cost columns the sheet screen filters on before it binds the grid (GetJobCostData): nothing stores them, so they are empty.
            foreach (string column in new[] { "TMP_Job_Hour_C", "user_group" })
                if (!dt.Columns.Contains(column)) dt.Columns.Add(column);
            dt.Columns.Add("DateValue", typeof(DateTime));
            dt.Columns.Add("DateString");
            // The user's name and roster (the name column, and Run's roster filter "RosterName like").
            dt.Columns.Add("UserName");
            dt.Columns.Add("RosterName");
            Dictionary<string, DataRow> info = new Dictionary<string, DataRow>();
            foreach (DataRow user in User_GetUserInfo_RosterInfo().Rows) info[user["UserID"].ToString()] = user;
            foreach (DataRow row in dt.Rows)
            {
                row["DateValue"] = row["WorkDate"];
                row["DateString"] = ((DateTime)row["WorkDate"]).ToString("yyyy-MM-dd");
                info.TryGetValue(row["UserID"].ToString(), out DataRow user);
                row["UserName"] = user == null ? string.Empty : user["Name"].ToString();
                row["RosterName"] = user == null ? string.Empty : user["RosterName"].ToString();
            }
            return dt;
        }

        // The fields of a sheet day that the sheet's totals read (those a day has not been given are empty).
        private static readonly string[] SheetTotals = { "InTime", "OutTime", "WorkHour", "OT", "DiffOT", "Break", "WorkDays", "Total", "LateIn", "EarlyOut",
            "Overtime", "LeaveType", "DiffOTDay", "ExtendedBreak", "MissPunch", "Absent" };

        /// <summary>One field of a user's attendance sheet day (shift 0 when none is given); "NULL" when the day has no value for it.</summary>
        public static string Attn_Sheet_GetSingleRecord(string userID, DateTime workDate, string shiftNo, string field)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT Value FROM attendancesheet WHERE UserID = @userid AND WorkDate = @date AND ShiftNo = @shift AND Name = @name",
                P("@userid", userID, "@date", workDate.Date, "@shift", shiftNo.ToInt(), "@name", field));
            return dt.Rows.Count == 0 || dt.Rows[0]["Value"] == DBNull.Value ? "NULL" : dt.Rows[0]["Value"].ToString();
        }
            /// <summary>The attendance sheet of one user from one date to another, every shift, by day.</summary>
        private static DataTable Attn_Sheet_GetUser(string userID, DateTime from, DateTime to)
        {
            return Pivot(clsCommon.SQLDataTable("SELECT UserID, WorkDate, ShiftNo, Name, Value FROM attendancesheet WHERE UserID = @userid AND WorkDate BETWEEN @from AND @to " +
                "ORDER BY WorkDate, ShiftNo", P("@userid", userID, "@from", from.Date, "@to", to.Date)), "UserID", "WorkDate", "ShiftNo");
        }

        /// <summary>The shifts of a user's sheet day (a row each), for recalculating the day; with <paramref name="withPreviousDay"/> the day before too.</summary>
        public static DataTable Attn_GetV3(string userID, DateTime workDate, bool withPreviousDay)
        {
            return Attn_Get(userID, withPreviousDay ? workDate.Date.AddDays(-1) : workDate.Date, workDate.Date);
        }

        /// <summary>The days of a user's week (one shift) whose totals decide the seventh-day overtime, by day.</summary>
        public static DataTable Attn_Sheet_Get7thDaysOT(string userID, DateTime from, DateTime to, string shiftNo)
        {
            DataTable dt = Attn_Sheet_GetUser(userID, from, to);
            foreach (DataRow row in dt.Select("ShiftNo <> " + shiftNo.ToInt())) dt.Rows.Remove(row);
            return dt;
        }

        /// <summary>The days of a user's pay period (every shift) for the overtime of the non-working (sixth) days, by day.</summary>
        public static DataTable Attn_Sheet_GetSixDayOTM(string userID, DateTime from, DateTime to, object payrollDate)
        {
            return Attn_Sheet_GetUser(userID, from, to);
        }

        /// <summary>Sets the seventh-day overtime ("H:mm") of a user's day and shift (field OT7thDay).</summary>
        public static bool Attn_Sheet_7thDaysOT_Update(string userID, DateTime workDate, string shiftNo, string overtime)
        {
            return Attn_Sheet_UpdateSingleRecord(userID, workDate, shiftNo, "OT7thDay", overtime);
        }

        /// <summary>
        /// The totals of a user's sheet from one date to another (one shift when it is given): one
        /// row with the sum of each field that holds hours ("H:mm"), as "H:mm", and the user and
        /// the dates (UserID, DateFrom, DateTo); no row when the sheet has no day there.
        /// </summary>
        public static DataTable Attn_Sheet_GetTotalSum(string userID, DateTime from, DateTime to, string shiftNo)
        {
            DataTable days = string.IsNullOrEmpty(shiftNo) ? Attn_Sheet_GetUser(userID, from, to) : Attn_Sheet_Get7thDaysOT(userID, from, to, shiftNo);
            DataTable sum = new DataTable();
            if (days.Rows.Count == 0) return sum;
            List<string> totals = new List<string>();
            foreach (DataColumn c in days.Columns)
            {
                if (c.ColumnName == "UserID" || c.ColumnName == "WorkDate" || c.ColumnName == "ShiftNo") continue;
                int minutes = 0;
                bool isHours = true;
                foreach (DataRow row in days.Rows)
                {
                    string v = row[c].ToString().Trim();
                    if (v == string.Empty) continue;
                    Match m = Regex.Match(v, @"^(-?)(\d+):(\d{2})$");
                    if (!m.Success) { isHours = false; break; }
                    int value = int.Parse(m.Groups[2].Value) * 60 + int.Parse(m.Groups[3].Value);
                    minutes += m.Groups[1].Value == "-" ? -value : value;
                }
                if (!isHours) continue;
                sum.Columns.Add(c.ColumnName);
                totals.Add((minutes < 0 ? "-" : string.Empty) + (Math.Abs(minutes) / 60) + ":" + (Math.Abs(minutes) % 60).ToString("00"));
            }
            sum.Columns.Add("UserID");
            sum.Columns.Add("DateFrom", typeof(DateTime));
            sum.Columns.Add("DateTo", typeof(DateTime));
            totals.AddRange(new[] { userID, from.Date.ToString("yyyy-MM-dd"), to.Date.ToString("yyyy-MM-dd") });
            sum.Rows.Add(totals.ToArray());
            return sum;
        }

        /// <summary>The totals of a user's sheet day (every shift).</summary>
        public static DataTable Attn_Sheet_GetTotalSum(string userID, DateTime workDate)
        {
            return Attn_Sheet_GetTotalSum(userID, workDate, workDate, string.Empty);
        }

        /// <summary>The totals of a user's sheet over a range of the payslip (every shift).</summary>
        public static DataTable Attn_Sheet_GetTotalSum(string userID, DateTime from, DateTime to, bool isShift, bool isCrossPayPeriod)
        {
            return Attn_Sheet_GetTotalSum(userID, from, to, string.Empty);
        }
    }
}
