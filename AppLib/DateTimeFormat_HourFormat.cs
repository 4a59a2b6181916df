namespace AppLib
{
    /// <summary>
    /// How durations are shown (system setting "HourFormat"): hours and minutes (7:30) or
    /// decimal hours (7.50).
    /// </summary>
    public enum DateTimeFormat_HourFormat
    {
        HourMinute,
        Decimal
    }
}
