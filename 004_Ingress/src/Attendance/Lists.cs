namespace Ingress.Attendance
{
    /// <summary>The lists of names the roster screens look captions up by ("Menu_" + a menu's name).</summary>
    public static class Lists
    {
        public enum Menu
        {
            Roster,
            Schedule,
            LeaveType,
            DayType,
            Holiday
        }
    }
}
