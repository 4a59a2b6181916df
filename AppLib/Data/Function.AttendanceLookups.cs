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

        /// <summary>The punches in the period that carry a work code (the remark keyed on the terminal): UserID, Remark, CheckTime.</summary>
        public static DataTable Attendance_GetRemarkFromAuditList(string from, string to)
        {
            return clsCommon.SQLDataTable("SELECT userid AS UserID, workcode AS Remark, checktime AS CheckTime FROM auditdata WHERE checktime BETWEEN @from AND @to AND workcode <> '' AND workcode <> '0' ORDER BY userid, checktime",
                new System.Collections.Generic.Dictionary<string, object> { { "@from", clsCommon.ToDateTime(from) }, { "@to", clsCommon.ToDateTime(to) } });
        }

        /// <summary>Every punch in the period: UserID, Remark (the work code), CheckTime.</summary>
        public static DataTable Attendance_GetAllRemarkFromAuditList(string from, string to)
        {
            return clsCommon.SQLDataTable("SELECT userid AS UserID, workcode AS Remark, checktime AS CheckTime FROM auditdata WHERE checktime BETWEEN @from AND @to ORDER BY userid, checktime",
                new System.Collections.Generic.Dictionary<string, object> { { "@from", clsCommon.ToDateTime(from) }, { "@to", clsCommon.ToDateTime(to) } });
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
