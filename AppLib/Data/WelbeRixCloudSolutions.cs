namespace AppLib.Data
{
    /// <summary>The cloud services whose logins the programs keep. Names that callers use for the same service share one value.</summary>
    public enum WelbeRixCloudSolutions
    {
        TimeAttendance,
        AttendanceBasic,
        VisitorManagement,
        Ingress,
        IUOB_LIVE,
        PowerBI,
        USER_CLOUD_SYNC_SERVICE,

        Attendance = TimeAttendance,
        TA = TimeAttendance,
        VMS = VisitorManagement
    }
}
