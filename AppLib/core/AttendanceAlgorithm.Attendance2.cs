using System;
using System.Data;

namespace AppLib.core
{
    public static partial class AttendanceAlgorithm
    {
        /// <summary>
        /// The schedules of the user's shifts on the day (-1 none): the planner's code of the day
        /// when it is a schedule number (the user's own day before the day of all users, ""), else
        /// the shifts' schedules handed in. No shift is marked overtime-only; the day is complete
        /// when its first shift has a schedule.
        /// </summary>
        public static int[] GetCurrentSchedule(string userID, DateTime day, DataTable dtPlanner, DataTable dtRosterDetails, DataTable dtRoster, DataTable dtAttn,
            int[] shiftSchedules, out bool[] isOvertimeShift, out bool isComplete)
        {
            int[] schedules = shiftSchedules == null ? new[] { -1, -1, -1 } : (int[])shiftSchedules.Clone();
            isOvertimeShift = new bool[schedules.Length];
            if (dtPlanner != null && dtPlanner.Columns.Contains("WorkDate") && dtPlanner.Columns.Contains("UserID") && dtPlanner.Columns.Contains("Code"))
            {
                foreach (DataRow row in dtPlanner.Rows)
                {
                    string owner = row["UserID"].ToString();
                    if (Convert.ToDateTime(row["WorkDate"]).Date != day.Date || (owner != userID && owner != string.Empty)) continue;
                    if (!int.TryParse(row["Code"].ToString(), out int code)) continue;
                    if (schedules.Length > 0) schedules[0] = code;
                    if (owner == userID) break;
                }
            }
            isComplete = schedules.Length > 0 && schedules[0] >= 0;
            return schedules;
        }
    }
}
