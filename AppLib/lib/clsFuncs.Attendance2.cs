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
        /// "name='value'" pairs (e.g. "s12='3', dt12='H'"), for the caller to run as one batch.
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
    }
}
