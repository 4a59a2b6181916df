namespace AppLib.lib
{
    /// <summary>The columns that a door controller's upload reads: users (CARDID, NAME), time zones (TZ_ID, PARAM) and holidays as Holiday_GetGlobalization gives them.</summary>
    public static class ClientCmd_Field
    {
        public const string CARDID = "UserID";
        public const string NAME = "Name";
        public const string PARAM = "TimeSpans";
        public const string TZ_ID = clsConst.HolidayColumn_TimeZone;
        public const string ID = "ID";
        public const string A = clsConst.HolidayColumn_Month;
        public const string B = clsConst.HolidayColumn_Day;
        public const string C = clsConst.HolidayColumn_Type;
        public const string D = clsConst.HolidayColumn_Loop;
    }
}
