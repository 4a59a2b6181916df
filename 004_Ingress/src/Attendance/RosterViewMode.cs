namespace Ingress.Attendance
{
    /// <summary>How the user roster lays out its days: by the roster's week (Roster) or by shifts of a duty group (Duty).</summary>
    public enum RosterViewMode
    {
        Roster,
        Duty
    }
}
