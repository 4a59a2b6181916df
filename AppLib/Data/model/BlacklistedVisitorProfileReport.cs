namespace AppLib.Data.model
{
    /// <summary>The blacklisted visitor report options a system user saved (VisitorReportOptions).</summary>
    public class BlacklistedVisitorProfileReport : VisitorReportOptions
    {
        public BlacklistedVisitorProfileReport(int systemUserID) : base(systemUserID, "'BlacklistedVisitorProfile'") { }
    }
}
