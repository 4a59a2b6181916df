using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>Sets fields of one day of the roster's calendar given as "name='value'" pairs (e.g. "dt12='H', s12='3'").</summary>
        public static bool Roster_Calendar_UpdateMultiRecord(string rosterID, DateTime workDate, string assignments)
        {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();
            foreach (Match m in Regex.Matches(assignments ?? string.Empty, @"(\w+)\s*=\s*'([^']*)'"))
            {
                fields.Add(m.Groups[1].Value);
                values.Add(m.Groups[2].Value);
            }
            return fields.Count > 0 && Roster_Calendar_UpdateMultiRecord(rosterID, workDate, fields, values);
        }

        /// <summary>Every roster's calendar fields stored in one month, one row per roster (RosterCode and a column per field).</summary>
        public static DataTable Roster_Calendar_GetMonth(int year, int month)
        {
            DateTime from = new DateTime(year, month, 1);
            return Pivot(clsCommon.SQLDataTable("SELECT RosterID AS RosterCode, Name, Value FROM rostercalendar WHERE WorkDate BETWEEN @from AND @to ORDER BY RosterID, WorkDate",
                P("@from", from, "@to", from.AddMonths(1).AddDays(-1))), "RosterCode");
        }
    }
}
