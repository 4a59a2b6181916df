// The column names that the shift roster's user table and the download window read (a constants class of 004
// that exists nowhere); each roster value is its own name.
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

        /// <summary>The device table's columns that the download window reads.</summary>
        public static class TB_DEVICE
        {
            public const string SN = "SerialNo";
            public const string ACTIVATION_KEY = "ActivationKey";
            public const string DEVICE_TYPE_ID = "DEVICE_TYPE_ID";
            public const string STORAGE_NAME = "STORAGE_NAME";
        }
    }
}
