namespace AppLib.Constants
{
    /// <summary>A whole-day schedule (seven "1" flags) and an empty time zone (fourteen "0000" times).</summary>
    public static class TIMEZONE
    {
        public const string ALLDAY = "1,1,1,1,1,1,1";
        public const string NULL_TIMEZONE = "00000000000000000000000000000000000000000000000000000000";
    }
}
