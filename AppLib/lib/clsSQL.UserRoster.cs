using System;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The roster's calendar of a whole year of the system's calendar.</summary>
        public static DataTable Roster_Calendar_Get(string rosterID, int year)
        {
            DateTime from = DateTime.MinValue, to = DateTime.MinValue;
            bool isLeapYear = false;
            clsFuncs.Get_CurrentYearStartEnd(year, ref from, ref to, ref isLeapYear);
            return Roster_GetRosterCalendarDisplay(rosterID, from, to);
        }

        /// <summary>The user's planner day on one date.</summary>
        public static DataTable Planner_Get(string userID, DateTime date)
        {
            return Planner_Get(userID, date.Date, date.Date);
        }
    }
}
