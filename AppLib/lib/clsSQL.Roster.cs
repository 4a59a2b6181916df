using System;
using System.Collections.Generic;
using System.Data;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The day type that a roster's calendar day holds (0 workday, 1 rest day, 2 off day, 3 holiday).</summary>
        public const string RosterCalendar_DayType = "DayType";

        /// <summary>The name (with the day of the month after it) under which a roster's calendar day holds its shifts' schedules ("1|2|3").</summary>
        public const string RosterCalendar_Shift = "SHIFT_";

        /// <summary>
        /// Lays out a year of the roster's calendar by the week: the rest day of the settings
        /// (SystemSettings.RestingDay) is a rest day (1), every other day a workday (0). Days that
        /// already have a day type keep it; its months get their rows of schedules (Atnd_RosterCalendar). True when written (or nothing was missing).
        /// </summary>
        public static bool Roster_Weekly_Create_Simple(string rosterID, int year)
        {
            DateTime from = new DateTime(year, 1, 1), to = new DateTime(year, 12, 31);
            HashSet<DateTime> existing = new HashSet<DateTime>();
            foreach (DataRow row in clsCommon.SQLDataTable("SELECT WorkDate FROM rostercalendar WHERE RosterID = @id AND Name = @name AND WorkDate BETWEEN @from AND @to",
                P("@id", rosterID, "@name", RosterCalendar_DayType, "@from", from, "@to", to)).Rows)
                existing.Add(clsCommon.ToDateTime(row["WorkDate"]).Date);

            DayOfWeek restDay = (DayOfWeek)(int)SystemSettings.RestingDay;
            bool ok = true;
            List<string> values = new List<string>();
            Dictionary<string, object> p = P("@id", rosterID, "@name", RosterCalendar_DayType);
            for (DateTime day = from; day <= to; day = day.AddDays(1))
            {
                if (existing.Contains(day)) continue;
                string n = values.Count.ToString();
                p["@d" + n] = day;
                p["@v" + n] = day.DayOfWeek == restDay ? "1" : "0";
                values.Add("(@id, @d" + n + ", @name, @v" + n + ")");
                if (values.Count == 100 || day == to)
                {
                    ok &= clsCommon.SQLUpdateCommand("INSERT INTO rostercalendar (RosterID, WorkDate, Name, Value) VALUES " + string.Join(", ", values), p);
                    values.Clear();
                    p = P("@id", rosterID, "@name", RosterCalendar_DayType);
                }
            }
            if (values.Count > 0)
                ok &= clsCommon.SQLUpdateCommand("INSERT INTO rostercalendar (RosterID, WorkDate, Name, Value) VALUES " + string.Join(", ", values), p);
            for (int month = 1; month <= 12; month++)
                ok &= clsCommon.SQLUpdateCommand("INSERT IGNORE INTO Atnd_RosterCalendar (RosterCode, AYear, AMonth) VALUES (@id, @year, @month)", P("@id", rosterID, "@year", year, "@month", month));
            return ok;
        }

        /// <summary>The calendar of a new weekly roster: this year laid out by the week.</summary>
        public static bool Roster_Weekly_Create(string rosterID)
        {
            return Roster_Weekly_Create_Simple(rosterID, DateTime.Now.Year);
        }

        /// <summary>The calendar of a new shift roster: this year laid out by the week, its shifts set later day by day.</summary>
        public static bool Roster_Shift_Create(string rosterID)
        {
            return Roster_Weekly_Create_Simple(rosterID, DateTime.Now.Year);
        }

        /// <summary>The calendar of a migrated roster for a year that it lacks.</summary>
        public static bool Roster_Migration_Create(string rosterID, int year)
        {
            return Roster_Weekly_Create_Simple(rosterID, year);
        }

        /// <summary>
        /// The week days of a daily schedule (the time format is the screen's concern), with each
        /// range time that pnlScheduleDaily saves as strWorking_IO .. strDone_IO also under the
        /// name its range grid shows and saves it from (strWorking .. strDone).
        /// </summary>
        public static DataTable Schedule_GetScheduleWeekday_Daily(string scheduleID, string format)
        {
            DataTable dt = Schedule_GetScheduleWeekday(scheduleID);
            foreach (string name in new[] { "strWorking", "strBreak", "strResume", "strOut", "strOT", "strDone" })
            {
                if (dt.Columns.Contains(name)) continue;
                dt.Columns.Add(name);
                if (dt.Columns.Contains(name + "_IO"))
                    foreach (DataRow row in dt.Rows) row[name] = row[name + "_IO"];
            }
            return dt;
        }
    }
}
