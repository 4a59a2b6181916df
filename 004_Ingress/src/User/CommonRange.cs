namespace Ingress.User
{
    /// <summary>The named date ranges of pnlUser's period combo, by position; None is no selection.</summary>
    public enum CommonRange
    {
        None = -1,
        Today,
        CurrentMonth,
        ThisWeek,
        LastWeek,
        LastMonth,
        NextMonth,
        Yesterday,
        ThisYear
    }
}
