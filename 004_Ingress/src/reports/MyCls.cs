namespace Ingress.reports
{
    /// <summary>What the report screens look up about a report by its number.</summary>
    internal static class MyCls
    {
        /// <summary>The report's name (its header type); empty when the report is not listed.</summary>
        public static string ReportType(int reportID)
        {
            return AppLib.Data.Function.GetAllReportObject().Find(r => r.ReportID == reportID)?.ReportName ?? string.Empty;
        }
    }
}
