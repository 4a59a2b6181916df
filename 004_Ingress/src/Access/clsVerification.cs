namespace Ingress.Access
{
    /// <summary>
    /// Names the verify type screen uses: the columns of its own grids (COL*, as the grids'
    /// FieldNames), the columns of the verify tables it reads, and the values of a week day's
    /// time zone slot.
    /// </summary>
    public static class clsVerification
    {
        // Columns of the screen's grids.
        public const string COLSELECT = "Select";
        public const string COLTIMENO = "TimeNo";
        public const string COLTIMENAME = "TimeName";
        public const string COLSTARTTIME_DISPLAY = "StartTime";
        public const string COLSTARTTIME = "StartMinute";
        public const string COLENDTIME_DISPLAY = "EndTime";
        public const string COLENDTIME = "EndMinute";
        public const string COLVERIFYTYPE = "VerifyType";
        public const string COLDAYOFWEEK = "DayOfWeek";
        public const string COLNO = "No";
        public const string COLDOORID = "DoorID";
        public const string COLDOORNAME = "DoorName";
        public const string COLDEVICENAME = "DeviceName";

        // Columns of the verify tables and of the doors.
        public const string VERIFYTYPEID = "VerifyID";
        public const string VERIFYNAME = "Name";
        public const string VERIFYDESC = "Description";
        public const string VERIFYTYPE = "VerifyMode";
        public const string DAYOFWEEK = "TimeZone";
        public const string DOORID = "DoorID";
        public const string DOORNAME = "DoorName";
        public const string DOORNO = "DoorNo";

        /// <summary>The caption of a time zone slot (followed by its number).</summary>
        public const string TIMENAME = "Time Zone";

        // A slot's value: start and end time (HHmm HHmm); DEFAULTTIME is an empty slot.
        public const string DEFAULTTIME = "00000000";
        public const string CHECKED = "CHECKED";
        public const string DOUBLETIMEISEQUAL = "DOUBLETIMEISEQUAL";
        public const string DOUBLETIMELOGFAIL = "DOUBLETIMELOGFAIL";
    }
}
