namespace AppLib
{
    /// <summary>
    /// The calendar in which dates are shown (system setting "CalendarType").
    /// </summary>
    public enum CalendarType
    {
        Gregorian,
        Nepali,
        Ethiopian,
        Persian,
        Hijri,
        Minguo
    }
}
