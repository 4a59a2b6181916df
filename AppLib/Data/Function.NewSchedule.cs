using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Writes a weekday table (one row a week day, Sunday first) into scheduleweekday: one Name/Value a column.</summary>
        private static bool Schedule_WeekdayTable_Create(string scheduleID, DataTable weekdays)
        {
            if (weekdays == null) return true;
            bool ok = true;
            for (int day = 0; day < weekdays.Rows.Count && day < 7; day++)
                foreach (DataColumn col in weekdays.Columns)
                {
                    Dictionary<string, object> p = new Dictionary<string, object> { { "@id", scheduleID }, { "@day", day }, { "@name", col.ColumnName }, { "@value", weekdays.Rows[day][col]?.ToString() ?? "" } };
                    clsCommon.SQLUpdateCommand("DELETE FROM scheduleweekday WHERE ScheduleID = @id AND Weekday = @day AND Name = @name", p);
                    ok &= clsCommon.SQLUpdateCommand("INSERT INTO scheduleweekday (ScheduleID, Weekday, Name, Value) VALUES (@id, @day, @name, @value)", p);
                }
            return ok;
        }

        /// <summary>Whether the schedule header exists (the expanded settings have no columns of their own to store).</summary>
        private static bool Schedule_Exists(string scheduleID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM schedule WHERE ScheduleID = @id", new Dictionary<string, object> { { "@id", scheduleID } })) > 0;
        }

        /// <summary>The week days of an expanded weekly schedule (compressed copies too).</summary>
        public static bool Schedule_WeeklyExpandWeekday_Create(string scheduleID, DataTable weekdays, bool isCompressed)
        {
            return Schedule_WeekdayTable_Create(scheduleID, weekdays);
        }

        /// <summary>The settings of an expanded weekly schedule; they have no columns, so only the header is checked.</summary>
        public static bool Schedule_WeeklyExpand_Create(string scheduleID, string v1, string v2, string v3, string v4, string v5, string v6, string v7, string v8, string v9, string v10, string v11, string v12, string v13, string v14, string v15, string v16, string v17, string v18, string v19, string v20, string v21, string v22, string v23, string v24, string v25, string v26, string v27, string v28, string v29, string v30, string v31, string v32, string v33, string v34, string v35, string v36, string v37, string v38, string v39, string v40, string v41, string v42, string v43, string v44, string v45, string v46, string v47, string v48, string v49, string v50, string v51, string v52, string v53, string v54, string v55, string v56, string v57, string v58, string v59, string v60, string v61, string v62, string v63, string v64, string v65, string v66, string v67, string v68)
        {
            return Schedule_Exists(scheduleID);
        }

        /// <summary>The week days of the three shifts of an expanded daily schedule.</summary>
        public static bool Schedule_DailyExpandWeekday_Create(string scheduleID, DataTable t1, DataTable t2, DataTable t3, DataTable t4, DataTable t5, DataTable t6)
        {
            bool ok = true;
            foreach (DataTable t in new[] { t1, t2, t3, t4, t5, t6 })
                ok &= Schedule_WeekdayTable_Create(scheduleID, t);
            return ok;
        }

        /// <summary>The settings of an expanded daily schedule; they have no columns, so the header is checked and given what a new daily schedule has (clsSQL.Schedule_Daily_Create).</summary>
        public static bool Schedule_DailyExpand_Create(string scheduleID, string v1, string v2, string v3, string v4, string v5, string v6, string v7, string v8, string v9, string v10, string v11, string v12, string v13, string v14, string v15, string v16, string v17, string v18, string v19, string v20, string v21, string v22, string v23, string v24, string v25, string v26, string v27, string v28, string v29, string v30, string v31, string v32, string v33, string v34, string v35, string v36, string v37, string v38, string v39)
        {
            return Schedule_Exists(scheduleID) && clsSQL.Schedule_Daily_Create(scheduleID);
        }

        /// <summary>The settings of an expanded flexible schedule; they have no columns, so the header is checked and given what a new flexible schedule has (clsSQL.Schedule_Flexi_Create).</summary>
        public static bool Schedule_FlexiExpand_Create(string scheduleID, string v1, string v2, string v3, string v4, string v5, string v6, string v7, string v8, string v9, string v10, string v11, string v12, string v13, string v14, string v15, string v16, string v17, string v18, string v19, string v20, string v21, string v22, string v23, string v24, string v25, string v26, string v27, string v28, string v29, string v30, string v31, string v32, string v33, string v34, string v35, string v36, string v37, string v38, string v39, string v40, string v41)
        {
            return Schedule_Exists(scheduleID) && clsSQL.Schedule_Flexi_Create(scheduleID);
        }

        /// <summary>A new roster's header; its expanded settings have no columns of their own.</summary>
        public static bool Roster_Create(string rosterID, string name, string description, int rosterType, string v1, string v2, string v3, string v4, string v5, string v6, string v7, string v8, string v9, string v10, string v11, string v12, string v13, string v14)
        {
            return clsSQL.Roster_Create(rosterID, name, description, rosterType);
        }

        /// <summary>A new roster's calendar: the rows given (WorkDate and a column a value), else this year by the week.</summary>
        public static bool RosterCalendar_Create(string rosterID, DataTable calendar)
        {
            if (calendar == null || !calendar.Columns.Contains("WorkDate"))
                return clsSQL.Roster_Weekly_Create(rosterID);
            bool ok = true;
            foreach (DataRow row in calendar.Rows)
                foreach (DataColumn col in calendar.Columns)
                {
                    if (col.ColumnName == "WorkDate") continue;
                    Dictionary<string, object> p = new Dictionary<string, object> { { "@id", rosterID }, { "@date", clsCommon.ToDateTime(row["WorkDate"]).Date }, { "@name", col.ColumnName }, { "@value", row[col]?.ToString() ?? "" } };
                    clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @id AND WorkDate = @date AND Name = @name", p);
                    ok &= clsCommon.SQLUpdateCommand("INSERT INTO rostercalendar (RosterID, WorkDate, Name, Value) VALUES (@id, @date, @name, @value)", p);
                }
            return ok;
        }
    }
}
