using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// Sets fields of one day of the roster's calendar given as "name='value'" pairs (e.g.
        /// "dt12='H', s12='3'"); winRosterBatch's schedules of the day (s&lt;day&gt;, then so&lt;day&gt;
        /// of the roster's further shifts) are also the day's shifts as pnlRoster saves them (班DE&lt;day&gt;, which it shows
        /// and which is stored as the SHIFT_&lt;day&gt; that Generate reads, "1|2|3"), and its day type (dt&lt;day&gt;, the
        /// day type's caption) also the day's DayType number that the sheet reads.
        /// </summary>
        public static bool Roster_Calendar_UpdateMultiRecord(string rosterID, DateTime workDate, string assignments)
        {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();
            List<string> shifts = new List<string>();
            foreach (Match m in Regex.Matches(assignments ?? string.Empty, @"(\w+)\s*=\s*'([^']*)'"))
            {
                fields.Add(m.Groups[1].Value);
                values.Add(m.Groups[2].Value);
                if (Regex.IsMatch(m.Groups[1].Value, "^so?" + workDate.Day + "$")) shifts.Add(m.Groups[2].Value);
                if (m.Groups[1].Value == "dt" + workDate.Day) { fields.Add(RosterCalendar_DayType); values.Add(Array.IndexOf(new[] { IngressLib.SystemSettings.ContentWorkday, IngressLib.SystemSettings.ContentRestday, IngressLib.SystemSettings.ContentOffday, IngressLib.SystemSettings.ContentHoliday }, m.Groups[2].Value).ToString()); }
            }
            if (shifts.Count > 0) { fields.Add("班DE" + workDate.Day); values.Add(string.Join("|", shifts)); }
            return fields.Count > 0 && Roster_Calendar_UpdateMultiRecord(rosterID, workDate, fields, values);
        }

        /// <summary>
        /// Every roster's month of schedules (Atnd_RosterCalendar, which winHolidaySche updates):
        /// RosterCode and A1..A31; a day it does not set shows the first of the shifts that the
        /// roster's calendar holds for the day (SHIFT_&lt;day&gt;), the schedule Generate takes then.
        /// </summary>
        public static DataTable Roster_Calendar_GetMonth(int year, int month)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT * FROM Atnd_RosterCalendar WHERE AYear = @year AND AMonth = @month ORDER BY RosterCode", P("@year", year, "@month", month));
            DateTime first = new DateTime(year, month, 1);
            foreach (DataRow day in clsCommon.SQLDataTable("SELECT RosterID, WorkDate, Value FROM rostercalendar WHERE WorkDate BETWEEN @from AND @to AND Name = CONCAT(@name, DAY(WorkDate))",
                P("@from", first, "@to", first.AddMonths(1).AddDays(-1), "@name", RosterCalendar_Shift)).Rows)
                foreach (DataRow row in dt.Select("RosterCode = '" + day["RosterID"].ToString().Replace("'", "''") + "'"))
                    if (row["A" + clsCommon.ToDateTime(day["WorkDate"]).Day].ToString() == string.Empty)
                        row["A" + clsCommon.ToDateTime(day["WorkDate"]).Day] = day["Value"].ToString().Split('|')[0];
            return dt;
        }
        /// <summary>The schedules that count job costing (their number as RosterNo).</summary>
        public static DataTable Schedule_GetJobCosting()
        {
            return clsCommon.SQLDataTable("SELECT ScheduleID AS RosterNo FROM schedulesetting WHERE Name = 'job_costing' AND Value = '1' ORDER BY ScheduleID");
        }

        /// <summary>The rosters whose calendar uses one of the schedules listed in the day filter ("... Day1 IN ( 3, 7 ) ..."), one row per RosterID.</summary>
        public static DataTable Roster_Calendar_GetRosterID(string dayFilter)
        {
            Match list = Regex.Match(dayFilter ?? string.Empty, @"IN\s*\(([^)]*)\)");
            List<object> pairs = new List<object>();
            List<string> names = new List<string>();
            if (list.Success)
            {
                foreach (string value in list.Groups[1].Value.Split(','))
                {
                    if (value.Trim() == string.Empty) continue;
                    names.Add("@v" + names.Count);
                    pairs.Add(names[names.Count - 1]);
                    pairs.Add(value.Trim());
                }
            }
            if (names.Count == 0) return clsCommon.SQLDataTable("SELECT DISTINCT RosterID FROM rostercalendar WHERE 1 = 0");
            return clsCommon.SQLDataTable("SELECT DISTINCT RosterID FROM rostercalendar WHERE Value IN (" + string.Join(", ", names) + ") ORDER BY RosterID", P(pairs.ToArray()));
        }
        /// <summary>Sets one field of the user's attendance sheet day in the given shift (empty: the day as a whole, shift 0).</summary>
        public static bool Attendance_Sheet_UpdateSingleRecord_FromPlanner(string userID, DateTime workDate, string field, string value, string shiftNo)
        {
            return SetFields("attendancesheet", "UserID = @userid AND WorkDate = @workdate AND ShiftNo = @shiftno",
                P("@userid", userID, "@workdate", workDate.Date, "@shiftno", clsCommon.ToInt(shiftNo)), new[] { field }, new[] { value });
        }
    }
}
