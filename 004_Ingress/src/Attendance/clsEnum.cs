namespace Ingress.Attendance
{
    /// <summary>
    /// The column keys of the job-list rows that AttendanceSheet reads (each used by its name).
    /// </summary>
    public static class clsEnum
    {
        public enum Employee { Category, ScheduleID, TotalHour }

        public enum Attendance { DATA, AttendanceDate }

        public enum Overtime { GroupIndex, AllowancePattern, SpecialDayType }

        public enum PunchType { IN, OUT }
    }
}
