using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Reads the attendance sheet that AttendanceSheet shows: the stored sheet of the chosen
    /// period, capped at the display count, with the rules the screen hands over.
    /// </summary>
    public static class AttendanceCore
    {
        public static bool flatSelect;
        public static int LateIn_Duration;
        public static int middleShiftBreakHour;
        public static int LateInGracePeriod;
        public static int EarlyOutGracePeriod;

        // The date selections whose range the caller has already set.
        private static readonly string[] GivenRanges = { "SelectDate", "Custom", "DateRange", "New_DateRange", "FromLoad" };

        public static DataTable Sheet_Get_O1N_UPDATEDBY_SELROTRA_1(bool readFromOriginal, bool recalculateAll, bool hasAccess, bool autoAbsent, int absentMinHour,
            string dateSelection, string lateColor, ref List<LeaveType> leaves, ref DataTable dtLeave, ref DateTime dateStart, ref DateTime dateEnd,
            ref bool isLimit, ref string sLimit, ref List<AppLib.model.Schedule> schedules, Action<List<Remark>> refreshRemarks, Action<int> progress = null)
        {
            if (Array.IndexOf(GivenRanges, dateSelection) < 0) AppLib.Data.Function.DateTime_Select(dateSelection, ref dateStart, ref dateEnd);
            // The period's leaves, and the first and last user-day kept ("user;date;user;date"), empty when none is cut.
            dtLeave = clsSQL.Planner_GetLeave(dateStart, dateEnd);
            sLimit = ";;;";
            if (!hasAccess) return new DataTable();

            DataTable dt = clsSQL.Attn_Sheet_Get(readFromOriginal, dateStart, dateEnd, dateSelection);
            isLimit = dateStart.Date != dateEnd.Date && dt.Rows.Count > MainWindow.gAttendanceSheet_DisplayCount;
            if (isLimit)
            {
                for (int i = dt.Rows.Count - 1; i >= MainWindow.gAttendanceSheet_DisplayCount; i--) dt.Rows.RemoveAt(i);
                DataRow first = dt.Rows[0], last = dt.Rows[dt.Rows.Count - 1];
                sLimit = string.Join(";", first["user_id"], first["date"], last["user_id"], last["date"]);
            }
            if (progress != null) progress(dt.Rows.Count);
            return dt;
        }
    }
}
