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
    }
}
