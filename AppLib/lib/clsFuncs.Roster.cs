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
    }
}
