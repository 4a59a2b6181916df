using System;
using System.Collections.Generic;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The day type that a schedule's week day holds (0 workday, 1 rest day), as in the roster calendar.</summary>
        public const string ScheduleWeekday_DayType = "Day_Type";

        /// <summary>
        /// Lays out the seven week days (0 Sunday .. 6 Saturday) of a new schedule: the rest day
        /// of the settings (SystemSettings.RestingDay) is a rest day (1), every other day a workday
        /// (0). Days that already have a day type keep it.
        /// </summary>
        private static bool Schedule_Weekdays_Create(string scheduleID)
        {
            bool ok = true;
            int restDay = (int)SystemSettings.RestingDay;
            for (int day = 0; day < 7; day++)
            {
                Dictionary<string, object> p = P("@id", scheduleID, "@day", day, "@name", ScheduleWeekday_DayType, "@value", day == restDay ? "1" : "0");
                if (clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM scheduleweekday WHERE ScheduleID = @id AND Weekday = @day AND Name = @name", p)) > 0)
                    continue;
                ok &= clsCommon.SQLUpdateCommand("INSERT INTO scheduleweekday (ScheduleID, Weekday, Name, Value) VALUES (@id, @day, @name, @value)", p);
            }
            return ok;
        }

        /// <summary>The week of a new weekly schedule.</summary>
        public static bool Schedule_Weekly_Create(string scheduleID)
        {
            return Schedule_Weekdays_Create(scheduleID);
        }

        /// <summary>
        /// The week of a new daily schedule, its times set later day by day, and its maximum overtime "0.00" (none), which the daily panel's
        /// overtime Apply compares with (less its last character; with none stored it threw and saved nothing of that step).
        /// </summary>
        public static bool Schedule_Daily_Create(string scheduleID)
        {
            return Schedule_Weekdays_Create(scheduleID) && Schedule_Settings_UpdateMultiRecord(scheduleID, new[] { "MaxOT" }, new[] { "0.00" });
        }

        /// <summary>
        /// The week of a new flexible schedule, and its Approved_Wrk_Exceeds_OT one character past "0.00" (the flexible
        /// schedule panel's overtime Apply drops the stored one's last character before it compares, and saves nothing when there is none).
        /// </summary>
        public static bool Schedule_Flexi_Create(string scheduleID)
        {
            return Schedule_Weekdays_Create(scheduleID) && Schedule_Settings_UpdateMultiRecord(scheduleID, new[] { "Approved_Wrk_Exceeds_OT" }, new[] { "0.000" });
        }

        /// <summary>
        /// The week of a new pay class, and its MaxOT "0.00" (what its Apply saves for an empty box in the default hour format), which the
        /// panel reads one character past (Schedule_GetScheduleSettings) and drops the last one before it compares or shows it.
        /// </summary>
        public static bool Schedule_PayClass_Create(string scheduleID)
        {
            return Schedule_Weekdays_Create(scheduleID) && Schedule_Settings_UpdateMultiRecord(scheduleID, new[] { "MaxOT" }, new[] { "0.00" });
        }
    }
}
