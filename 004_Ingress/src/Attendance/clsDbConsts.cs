// The column names and default codes of the shift-roster tables (a constants class of 004 that exists
// nowhere); a value the callers do not show is its own name.
namespace Ingress.Attendance
{
    public static class clsDbConsts
    {
        public const string BLANK = "BLANK";
        public const string DAY = "DAY";
        public const string DEFAULT_SHIFT = "DEFAULT_SHIFT";
        public const string DEFAULT_SHIFTTIME = "DEFAULT_SHIFTTIME";
        public const string DEPT_STAT = "DEPT_STAT";
        public const string MONTH = "MONTH";
        public const string NONBILL_2 = "NONBILL_2";
        public const string NOTE = "NOTE";
        public const string NOTE_PAYGROUP = "NOTE_PAYGROUP";
        public const string OFFCAL = "OFFCAL";
        public const string OFFDUTY = "OFFDUTY";
        public const string ONDUTY = "ONDUTY";
        public const string ONLEAVE = "ONLEAVE";
        public const string ONTRAVEL = "ONTRAVEL";
        public const string SCHEDULE = "SCHEDULE";
        public const string SHIFT = "SHIFT";
        public const string SHIFT_ID = "SHIFT_ID";
        public const string SHIFT_ISCHANGED = "SHIFT_ISCHANGED";
        public const string STD_IN_UNPAID_1 = "STD_IN_UNPAID_1";
        public const string STD_IN_UNPAID_2 = "STD_IN_UNPAID_2";
        public const string STD_SHIFTID = "STD_SHIFTID";
        public const string STD_UNPD1 = "STD_UNPD1";
        public const string UNPAID1 = "UNPAID1";
        public const string UNPAID2 = "UNPAID2";
        public const string YEAR = "YEAR";
    }
}
