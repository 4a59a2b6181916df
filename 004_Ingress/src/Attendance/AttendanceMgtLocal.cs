namespace Ingress.Attendance
{
    /// <summary>The tabs of the attendance management panel, by position.</summary>
    public enum AttendanceMgtLocal
    {
        SCHEDULE
    }
}
