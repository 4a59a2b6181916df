namespace AppLib.Data
{
    /// <summary>The cloud services whose logins the programs keep.</summary>
    public enum WelbeRixCloudSolutions
    {
        TimeAttendance,
        AttendanceBasic,
        VisitorManagement,
        Ingress,
        IUOB_LIVE,
        PowerBI,
        USER_CLOUD_SYNC_SERVICE
    }
}
