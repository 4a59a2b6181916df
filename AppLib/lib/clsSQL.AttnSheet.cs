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

        /// <summary>Every user's attendance sheet from one date to another (the sheet screen's view of all users).</summary>
        public static DataTable Attn_Sheet_Get(bool isFromOriginal, DateTime from, DateTime to, string dateSelection)
        {
            return Attn_Get_Sche(from, to);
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
            return dt;
        }

        /// <summary>One field of a user's attendance sheet day (shift 0 when none is given); "NULL" when the day has no value for it.</summary>
        public static string Attn_Sheet_GetSingleRecord(string userID, DateTime workDate, string shiftNo, string field)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT Value FROM attendancesheet WHERE UserID = @userid AND WorkDate = @date AND ShiftNo = @shift AND Name = @name",
                P("@userid", userID, "@date", workDate.Date, "@shift", shiftNo.ToInt(), "@name", field));
            return dt.Rows.Count == 0 || dt.Rows[0]["Value"] == DBNull.Value ? "NULL" : dt.Rows[0]["Value"].ToString();
        }
    }
}
