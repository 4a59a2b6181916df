using System;
using System.Collections.Generic;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    /// <summary>A user's roster days.</summary>
    public static class Roster
    {
        /// <summary>
        /// Every day of the year of the system's calendar, numbered as the roster's duty runs: an
        /// on-demand roster (duty type 0) is one shift over the year; the others repeat week by
        /// week (round = week of the year, day = day of that week, shift = round).
        /// </summary>
        public static List<AttendanceRoster> GetUserRosterReport_CurrentYear(string year, string userID, string username, int dutyType, int dutyGroup)
        {
            List<AttendanceRoster> days = new List<AttendanceRoster>();
            DateTime from = DateTime.MinValue, to = DateTime.MinValue;
            bool isLeapYear = false;
            clsFuncs.Get_CurrentYearStartEnd(clsCommon.ToInt(year), ref from, ref to, ref isLeapYear);
            int index = 0;
            for (DateTime day = from.Date; day <= to.Date; day = day.AddDays(1), index++)
            {
                int round = index / 7 + 1;
                days.Add(new AttendanceRoster
                {
                    dTime = day,
                    iShiftIndex = dutyType == 0 ? 1 : round,
                    iRoundIndex = round,
                    iDayIndex = index % 7 + 1
                });
            }
            return days;
        }
    }
}
