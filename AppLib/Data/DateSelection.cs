namespace AppLib.Data
{
    /// <summary>
    /// The date presets of the date combo boxes. Several presets stand under more than one
    /// name in the callers; those names share one value.
    /// </summary>
    public enum DateSelection
    {
        Today,
        Yesterday,
        ThisWeek,
        LastWeek,
        ThisMonth,
        LastMonth,
        NextMonth,
        ThisQuarter,
        LastQuarter,
        ThisYear,
        LastYear,
        Last3day,
        Last7day,
        Last30day,
        Last90day,
        Everything,
        EverythingButToday,
        PreviousFinancialYear,
        LastOverworkDeadline
    }
}
