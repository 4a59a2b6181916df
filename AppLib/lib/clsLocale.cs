namespace AppLib.lib
{
    /// <summary>
    /// The types of the export templates that the template screen creates and the categories and
    /// action of the entries it writes to the attendance log.
    /// </summary>
    public static class clsLocale
    {
        // Export template types (exporttemplate.TemplateType).
        public const string EnID = "EnID";
        public const string ESID = "ESID";
        public const string EPID = "EPID";
        public const string EUPID = "EUPID";

        // Attendance log categories and action.
        public const string ClientHoursDetails = "ClientHoursDetails";
        public const string ClientSummaryDetails = "ClientSummaryDetails";
        public const string ClientPayrollDetails = "ClientPayrollDetails";
        public const string ClientUSPayroll = "ClientUSPayroll";
        public const string ClientMillionPayroll = "ClientMillionPayroll";
        public const string Insert = "Insert";
    }
}
