// The column names of the schedule-change and daily attendance rows the roster reads (a constants
// class of 004 that exists nowhere); each value is its own name.
namespace Ingress.Attendance
{
    public static class SQLDB
    {
        public static class ScheduleChanging
        {
            public const string Dept = "Dept";
            public const string EffectiveDate = "EffectiveDate";
            public const string EmpCode = "EmpCode";
            public const string ISReflect = "ISReflect";
            public const string Schedule = "Schedule";
            public const string Year = "Year";
        }

        public static class DailyAttendance
        {
            public const string EmpCode = "EmpCode";
            public const string JoinDate = "JoinDate";
            public const string LastApprovalDate = "LastApprovalDate";
        }
    }
}
