namespace AppLib.Data
{
    /// <summary>The numbers of the reports, as the report scheduler stores them.</summary>
    public static class Language
    {
        public enum enReport
        {
            S11_DutyCalendarDetail = 11
        }
    }
}
