namespace Framework
{
    /// <summary>Fixed values of the time zones: the default day name and the default holiday time span (HHmmHHmm).</summary>
    public static class SYSTEM_CONSTRAINTS
    {
        public const string TimeZoneDefaultDayName = "TimeZoneDefaultDayName";
        public const string TimeZoneSHolidayStartTime = "00002359";
    }
}
