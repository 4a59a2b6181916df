namespace Framework
{
    /// <summary>The holiday types of a time zone (its HolidayType column): the terminal's holiday options 1 to 3.</summary>
    public static class AccHolidayType
    {
        public const string TYPE_1 = "1";
        public const string TYPE_2 = "2";
        public const string TYPE_3 = "3";
    }
}
