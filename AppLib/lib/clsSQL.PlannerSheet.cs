using System;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// Writes a day planned on the right-to-left roster into the user's attendance sheet
        /// (shift 0, named values): the roster, schedule (ScheduleID, "0" none), pay class, pay type and leave of the day.
        /// The values handed by ref are kept as they are.
        /// </summary>
        public static void Planner_UpdateAttendanceSheet(string rosterID, string userID, DateTime date, ref int[] leaveMarks, ref string scheduleCode,
            string rosterScheduleCode, ref string payClass, string rosterPayClass, ref string payTypeID, string leaveUnits, ref string leaveTypeID,
            string payTypeIDShown, ref string leaveTypeCode, string payTypeName)
        {
            UpdateSheetDay(userID, date, "RosterID", rosterID, "ScheduleID", scheduleCode == "0" ? string.Empty : scheduleCode, "PayClass", payClass, "PayTypeID", payTypeID,
                "LeaveUnits", leaveUnits, "LeaveType", leaveTypeID, "LeaveTypeCode", leaveTypeCode);
        }

        /// <summary>
        /// Writes a day planned on the user roster into the user's attendance sheet (shift 0, named
        /// values): the roster, leave type, day type and the public holiday's name, and each shift's
        /// schedule as that shift's ScheduleID (the first shift's always, the others' when set); the day's schedules are handed back in newSchedules (-1 none). The other
        /// values handed by ref are kept as they are.
        /// </summary>
        public static void Planner_UpdateAttendanceSheet(string rosterID, string userID, DateTime date, ref int[] newSchedules, ref string newColumn,
            string leaveType, ref string newOffDay, string dayType, ref string newWages, string schedule1, ref string newInTime, string schedule2,
            ref string newOutTime, string schedule3, ref string newScheduleColor, string publicName)
        {
            string[] schedules = { schedule1, schedule2, schedule3 };
            if (newSchedules == null || newSchedules.Length < schedules.Length)
                newSchedules = new int[schedules.Length];
            for (int i = 0; i < schedules.Length; i++)
            {
                newSchedules[i] = int.TryParse(schedules[i], out int sche) ? sche : -1;
                if (i == 0 || newSchedules[i] >= 0) Attn_Sheet_UpdateSingleRecord(userID, date, i.ToString(), "ScheduleID", newSchedules[i] < 0 ? string.Empty : newSchedules[i].ToString());
            }
            UpdateSheetDay(userID, date, "RosterID", rosterID, "LeaveType", leaveType, "DayType", dayType, "PublicName", publicName);
        }

        /// <summary>Stores named values of a user's day (shift 0) in the attendance sheet.</summary>
        private static void UpdateSheetDay(string userID, DateTime date, params string[] nameValues)
        {
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
                clsCommon.SQLUpdateCommand("REPLACE INTO attendancesheet (UserID, WorkDate, ShiftNo, Name, Value) VALUES (@user, @date, 0, @name, @value)",
                    P("@user", userID ?? string.Empty, "@date", date.Date, "@name", nameValues[i], "@value", nameValues[i + 1] ?? string.Empty));
        }
    }
}
