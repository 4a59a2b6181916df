using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The statements that write fields of one day of the roster's calendar, given as
        /// "name='value'" pairs (e.g. "s12='3', dt12='H'"), for the caller to run as one batch; a
        /// save of the day's shifts (SHIFT_&lt;day&gt;) also clears winHolidaySche's schedule of that day, as
        /// clsSQL.Roster_Calendar_UpdateMultiRecord does.
        /// </summary>
        public static string Roster_Calendar_ReturnUpdateQuery(string rosterID, DateTime workDate, string assignments)
        {
            StringBuilder sql = new StringBuilder();
            foreach (Match m in Regex.Matches(assignments ?? string.Empty, @"([^\s,=']+)\s*=\s*'((?:[^']|'')*)'"))
            {
                sql.Append("REPLACE INTO rostercalendar (RosterID, WorkDate, Name, Value) VALUES ('")
                   .Append(rosterID.Replace("'", "''")).Append("', '")
                   .Append(workDate.ToString("yyyy-MM-dd")).Append("', '")
                   .Append(m.Groups[1].Value.Replace("'", "''")).Append("', '")
                   .Append(m.Groups[2].Value).Append("');");
                if (string.Equals(m.Groups[1].Value, clsSQL.RosterCalendar_Shift + workDate.Day, StringComparison.OrdinalIgnoreCase))
                    sql.Append("UPDATE Atnd_RosterCalendar SET A").Append(workDate.Day).Append(" = NULL WHERE RosterCode = '").Append(rosterID.Replace("'", "''"))
                       .Append("' AND AYear = ").Append(workDate.Year).Append(" AND AMonth = ").Append(workDate.Month).Append(";");
            }
            return sql.ToString();
        }
        /// <summary>Empties the roster's calendar of the year (of the system's calendar) that the auto schedule filled.</summary>
        public static bool Roster_AutoSchedule_Empty(int rosterID, int year)
        {
            DateTime from = DateTime.MinValue, to = DateTime.MinValue;
            bool isLeapYear = false;
            Get_CurrentYearStartEnd(year, ref from, ref to, ref isLeapYear);
            return clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @id AND WorkDate BETWEEN @from AND @to",
                new Dictionary<string, object> { { "@id", rosterID.ToString() }, { "@from", from.Date }, { "@to", to.Date } });
        }
        /// <summary>The glyph of a legend bar item: the program's image of that name (Images/&lt;name&gt;.png).</summary>
        public static System.Windows.Media.ImageSource ConvertColorToGlyph(string name)
        {
            return GetImageSource("Images/" + name + ".png");
        }
        /// <summary>The roster calendar in Hijri dates: its days from start to end, each with its Hijri Month and Day.</summary>
        public static System.Data.DataTable ProcessHijriCalendar(System.Data.DataTable calendar, DateTime start, DateTime end, bool isLeapYear, int year)
        {
            return CalendarDays(calendar, start, end, new System.Globalization.HijriCalendar());
        }

        /// <summary>The roster calendar in Persian dates: its days from start to end, each with its Persian Month and Day.</summary>
        public static System.Data.DataTable ProcessPersianCalendar(System.Data.DataTable calendar, DateTime start, DateTime end, bool isLeapYear)
        {
            return CalendarDays(calendar, start, end, new System.Globalization.PersianCalendar());
        }

        /// <summary>
        /// A copy of the calendar's rows that fall from start to end (by WorkDate; rows without a
        /// date are all kept), with the Month and Day of each date in the given calendar.
        /// </summary>
        private static System.Data.DataTable CalendarDays(System.Data.DataTable calendar, DateTime start, DateTime end, System.Globalization.Calendar system)
        {
            System.Data.DataTable result = calendar.Clone();
            if (!result.Columns.Contains("Month")) result.Columns.Add("Month", typeof(int));
            if (!result.Columns.Contains("Day")) result.Columns.Add("Day", typeof(int));
            bool hasDate = calendar.Columns.Contains("WorkDate");
            foreach (System.Data.DataRow row in calendar.Rows)
            {
                if (!hasDate) { result.ImportRow(row); continue; }
                DateTime date = Convert.ToDateTime(row["WorkDate"]).Date;
                if (date < start.Date || date > end.Date) continue;
                result.ImportRow(row);
                System.Data.DataRow added = result.Rows[result.Rows.Count - 1];
                added["Month"] = system.GetMonth(date);
                added["Day"] = system.GetDayOfMonth(date);
            }
            return result;
        }
    }
}
