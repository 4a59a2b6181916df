namespace AppLib
{
    /// <summary>Formats and default values the programs share.</summary>
    public static class AppLibConst
    {
        /// <summary>Dates as the database lists them (e.g. a planner's ListDate).</summary>
        public const string EN_DB_DATEFORMAT_DISPLAY = "yyyy-MM-dd";

        /// <summary>The leave type that stands for a full day's leave.</summary>
        public const string EN_DEFAULT_FULLLEAVETYPE = "EN_DEFAULT_FULLLEAVETYPE";
    }
}
