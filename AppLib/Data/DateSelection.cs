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
        LastOverworkDeadline,

        ImmediateToday = Today,
        OneDayAgo = Yesterday,
        CurrentWeek = ThisWeek,
        This_Week = ThisWeek,
        ThisWank = ThisWeek,
        ThisCalendarWeek = ThisWeek,
        Lastweek = LastWeek,
        Last_Week = LastWeek,
        LastCalendarWeek = LastWeek,
        CurrentMonth = ThisMonth,
        This_Month = ThisMonth,
        ThisCalendarMonth = ThisMonth,
        Last_Month = LastMonth,
        LastCalendarMonth = LastMonth,
        ThisCalendarQuarter = ThisQuarter,
        LastCalendarQuarter = LastQuarter,
        This_Year = ThisYear,
        ThisCalendarYear = ThisYear,
        Last_Year = LastYear
    }
}
