namespace Ingress.systemsetting
{
    /// <summary>The kinds of day whose names pnlSettingsVer2 stores.</summary>
    public enum AttendanceDayType
    {
        Workday,
        Restday,
        Offday,
        Holiday
    }
}
