namespace Ingress.Attendance
{
    /// <summary>The roster and roster user chosen for the roster's day counts.</summary>
    public static class RosterService
    {
        public static int selRosterId;
        public static int selRosterUserId;
    }
}
