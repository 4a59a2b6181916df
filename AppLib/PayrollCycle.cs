namespace AppLib
{
    /// <summary>
    /// The pay period (system setting "PayrollCycle").
    /// </summary>
    public enum PayrollCycle
    {
        Monthly,
        SemiMonthly,
        BiWeekly,
        Weekly
    }
}
