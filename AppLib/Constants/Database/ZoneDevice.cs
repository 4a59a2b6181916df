namespace AppLib.Constants.Database
{
    /// <summary>The columns of a zone's device modes.</summary>
    public static class ZoneDevice
    {
        public const string column_IsFireAlarMode = "IsFireAlarMode";
        public const string column_ModeAntipassback = "ModeAntipassback";
        public const string column_ModeInterlocking = "ModeInterlocking";
    }
}
