namespace Ingress.Attendance.Col
{
    /// <summary>
    /// Columns of the schedule settings table; each member's name is the column's name.
    /// </summary>
    public enum AppSchedule_Settings
    {
        MinOT, MaxOT, DiffOT_From, DiffOT_To, InTime, DeductShort, AddOT, AddOTExceed, EarlyTimeExceed,
        DoubleTime, DoubleTime_O, DoubleTime_H, DoubleIgnore, DoubleIgnore_O, DoubleIgnore_H
    }
}
