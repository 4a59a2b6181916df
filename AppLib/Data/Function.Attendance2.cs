using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Every roster's calendar of one month, one row per roster (RosterCode and a column per field).</summary>
        public static DataTable RosterCalendar_GetYearandMonth(int year, int month)
        {
            return clsSQL.Roster_Calendar_GetMonth(year, month);
        }

        /// <summary>Whether overtime done counts as work: Yes (1) first, then No (0).</summary>
        public static System.Collections.Generic.List<AppLib.model.Combo> List_OTDoneToWorkCollection()
        {
            return List_YesNoCollection();
        }

        /// <summary>The first day of the five-day working week that starts on the given day (a WorkdaySelection name), e.g. "Monday".</summary>
        public static string WorkDayStartID(string workingDay)
        {
            return ((System.DayOfWeek)System.Enum.Parse(typeof(System.DayOfWeek), workingDay, true)).ToString();
        }

        /// <summary>The last day of the five-day working week that starts on the given day, e.g. "Friday" for "Monday".</summary>
        public static string WorkDayEndID(string workingDay)
        {
            return (System.DayOfWeek)(((int)System.Enum.Parse(typeof(System.DayOfWeek), workingDay, true) + 4) % 7) + "";
        }
    }
}
