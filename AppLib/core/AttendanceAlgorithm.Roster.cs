using System.Data;
using AppLib.lib;
using AppLib.model;

namespace AppLib.core
{
    public static partial class AttendanceAlgorithm
    {
        /// <summary>
        /// Fills the overtime rules of the user's roster (the roster that users.DutyGroup names):
        /// daily totals, automatic overtime, seventh-day overtime (1 on), overtime only after
        /// (minutes, from "HH:mm") and the pay period it counts in, the same for the second
        /// overtime rate. A user without a roster leaves every rule 0 (off).
        /// </summary>
        public static void GetCurrentRoster(ObjRoster roster, string userID)
        {
            if (roster == null) return;
            DataTable dt = clsCommon.SQLDataTable("SELECT r.DailyTotals, r.AutoCalcOT, r." + DatabaseManagement.SQL_ReservedWord("7thDayOT") + " AS SeventhDayOT, r.OTOnlyAfter, r.OTOnlyAfterIf, r.DiffOTOnlyAfter " +
                "FROM users u INNER JOIN roster r ON r.RosterID = u.DutyGroup WHERE u.UserID = @userid",
                new System.Collections.Generic.Dictionary<string, object> { { "@userid", userID } });
            if (dt.Rows.Count == 0) return;
            DataRow row = dt.Rows[0];
            roster.Daily_Totals = row["DailyTotals"].ToInt();
            roster.Auto_Calc_OT = row["AutoCalcOT"].ToInt();
            roster.Seventh_Day_OT = row["SeventhDayOT"].ToInt();
            roster.OT_Only_After = Minutes(row["OTOnlyAfter"].ToString());
            roster.OT_Only_After_If = row["OTOnlyAfterIf"].ToInt();
            roster.DiffOT_Only_After = Minutes(row["DiffOTOnlyAfter"].ToString());
        }

        /// <summary>The same, for the attendance processing that holds the users' shift counts and work codes already (read again here).</summary>
        public static void GetCurrentRoster(ObjRoster roster, string userID, DataTable rosterTotalShift, DataTable workCode)
        {
            GetCurrentRoster(roster, userID);
        }

        /// <summary>The number of shifts a day of the user's roster (roster.ShiftsDay); 1 when the user has no roster or it sets none.</summary>
        public static int GetCurrentRosterTotalShift(string userID)
        {
            int shifts = clsCommon.SQLGetSingleRecord("SELECT r.ShiftsDay FROM users u INNER JOIN roster r ON r.RosterID = u.DutyGroup WHERE u.UserID = @userid",
                new System.Collections.Generic.Dictionary<string, object> { { "@userid", userID } }).ToInt();
            return shifts < 1 ? 1 : shifts;
        }

        /// <summary>
        /// The day type that the user's roster gives a date (0 workday, 1 rest day, 2 off day,
        /// 3 holiday), before any change in the planner; empty when the roster has none.
        /// </summary>
        public static string GetOriginalDayType(string userID, System.DateTime date)
        {
            return clsCommon.SQLGetSingleRecord("SELECT rc.Value FROM users u INNER JOIN rostercalendar rc ON rc.RosterID = u.DutyGroup " +
                "WHERE u.UserID = @userid AND rc.WorkDate = @date AND rc.Name = @name",
                new System.Collections.Generic.Dictionary<string, object> { { "@userid", userID }, { "@date", date.Date }, { "@name", clsSQL.RosterCalendar_DayType } });
        }

        private static int Minutes(string hoursMinutes)
        {
            string[] parts = (hoursMinutes ?? string.Empty).Trim().Split(':');
            return parts.Length == 2 ? parts[0].ToInt() * 60 + parts[1].ToInt() : 0;
        }
    }
}
