namespace Ingress.Attendance
{
    /// <summary>The kinds of attendance export template (pnlTemplateDetails2.sStatus), by the table their settings are kept in.</summary>
    internal static class SQLCommandTable
    {
        public const string ExportAttendanceDetails = "Details";
        public const string ExportAttendanceSummary = "Summary";
    }
}
