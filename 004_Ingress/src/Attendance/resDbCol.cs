// The department columns of the shift roster (a constants class of 004 that exists nowhere); each value is
// its own name.
namespace Ingress.Attendance
{
    public static class resDbCol
    {
        public const string DEPT_SCHED = "DEPT_SCHED";
        public const string DEPT_SHIFT = "DEPT_SHIFT";
        public const string DEPT_TIMEIN = "DEPT_TIMEIN";
        public const string DEPT_TIMEOUT = "DEPT_TIMEOUT";
        public const string DEPT_UNPAID1 = "DEPT_UNPAID1";
    }
}
