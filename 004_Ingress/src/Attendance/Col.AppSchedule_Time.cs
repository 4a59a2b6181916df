namespace Ingress.Attendance.Col
{
    /// <summary>
    /// Columns of the schedule time table; each member's name is the column's name.
    /// </summary>
    public enum AppSchedule_Time
    {
        Date, Type, ClockIn, ClockOut
    }
}
