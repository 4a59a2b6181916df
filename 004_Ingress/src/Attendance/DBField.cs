// The column names of the shift roster's user table (a constants class of 004 that exists nowhere); each value
// is its own name.
namespace Ingress.Attendance
{
    public static class DBField
    {
        public const string DEPARTMENTNAME = "DEPARTMENTNAME";
        public const string ENROLLCODE = "ENROLLCODE";
        public const string ENROLLNUMBER = "ENROLLNUMBER";
        public const string FLAG = "FLAG";
        public const string LASTNAME = "LASTNAME";
        public const string MONTH = "MONTH";
        public const string NAME = "NAME";
        public const string ROSTER_SHIFT_ID = "ROSTER_SHIFT_ID";
        public const string ROSTER_SHIFT_USER_ID = "ROSTER_SHIFT_USER_ID";
        public const string SELECT = "SELECT";
        public const string USERGROUP_ID = "USERGROUP_ID";
        public const string YEAR = "YEAR";
    }
}
