namespace AppLib.lib.Script.Setup
{
    /// <summary>
    /// The columns of the one-row table (Function.GetAddReportScheduler) that a report screen
    /// fills with its options before it opens the scheduler window.
    /// </summary>
    public static class tbReportScheduler
    {
        public const string ReportName = "ReportName";
        public const string ReportOrderBy = "OrderBy";
        public const string ReportDirection = "Direction";
        public const string Zone = "Setting1";
        public const string ShowDevice = "Setting2";
    }
}
