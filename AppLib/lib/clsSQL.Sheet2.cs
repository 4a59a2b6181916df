using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The schedules that keep job costing (ScheduleID).</summary>
        public static DataTable Schedule_GetJobCosting()
        {
            return clsCommon.SQLDataTable("SELECT ScheduleID FROM schedulesetting WHERE Name = 'JobCosting' AND Value = '1' ORDER BY ScheduleID");
        }

        /// <summary>The rosters (RosterID) whose calendar uses one of the schedules of a comma list.</summary>
        public static DataTable Roster_GetScheduleExisted(string scheduleIDs)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            List<string> names = new List<string>();
            foreach (string part in (scheduleIDs ?? string.Empty).Split(','))
            {
                string id = part.Trim().Trim('\'', '"').Trim();
                if (id.Length == 0) continue;
                names.Add("@s" + names.Count);
                p[names[names.Count - 1]] = id;
            }
            if (names.Count == 0) return new DataTable();
            return clsCommon.SQLDataTable("SELECT DISTINCT RosterID FROM rostercalendar WHERE Value IN (" + string.Join(",", names) + ") ORDER BY RosterID", p);
        }
    }
}
