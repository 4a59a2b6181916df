namespace Ingress.Attendance
{
    /// <summary>Identifiers that the export window hands to the system.</summary>
    internal static class MultilingualString
    {
        /// <summary>The class ID of Excel's application object (Excel.Application).</summary>
        public const string PersianExcelProgramID = "00024500-0000-0000-C000-000000000046";
    }
}
