using System;
using System.Collections.Generic;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The years of the roster screens' year list (value YearNo, text YearText): the five
        /// years before the given one, the year itself and the next year, whose calendar
        /// Roster_CheckNextYear lays out.
        /// </summary>
        public static List<RosterYear> List_GetYear(int iYear)
        {
            List<RosterYear> lstYear = new List<RosterYear>();
            for (int i = iYear - 5; i <= iYear + 1; i++)
                lstYear.Add(new RosterYear { YearNo = i, YearText = i.ToString() });
            return lstYear;
        }

        /// <summary>
        /// From the given month of this year on (0 or 1: all year), lays out next year's calendar
        /// of the roster by the week when it has none yet, so the year list's next year can be
        /// opened.
        /// </summary>
        public static void Roster_CheckNextYear(object objRosterID, int iMonth)
        {
            string sRosterID = objRosterID == null ? string.Empty : objRosterID.ToString();
            if (sRosterID == string.Empty || sRosterID == "0" || DateTime.Now.Month < iMonth)
                return;
            int iNextYear = DateTime.Now.Year + 1;
            if (!clsSQL.Roster_CheckCalendarExisted(sRosterID, iNextYear))
                clsSQL.Roster_Weekly_Create_Simple(sRosterID, iNextYear);
        }

        /// <summary>
        /// The times of day that overtime may count from (the roster's "OT only after" lists):
        /// every half hour from 00:00:00 to 23:30:00, in the 24-hour form the roster stores.
        /// </summary>
        public static List<OvertimeClock> List_GetOvertime()
        {
            List<OvertimeClock> lstClock = new List<OvertimeClock>();
            for (int iMinute = 0; iMinute < 24 * 60; iMinute += 30)
                lstClock.Add(new OvertimeClock { Clock = TimeSpan.FromMinutes(iMinute).ToString(@"hh\:mm\:ss") });
            return lstClock;
        }

        /// <summary>A roster flag (must roster, overtime only after the end time, ...) as text: 1 is "Yes", anything else "No", in the chosen language.</summary>
        public static string ReturnStringRosterType(int iValue)
        {
            return PopulateMultilangual(iValue == 1 ? "Yes" : "No");
        }
    }
}
