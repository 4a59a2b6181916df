namespace AppLib.Data.model
{
    /// <summary>The visitor profile report options a system user saved (VisitorReportOptions).</summary>
    public class VisitorProfileReport : VisitorReportOptions
    {
        public VisitorProfileReport(int systemUserID) : base(systemUserID, "'VisitorProfile'") { }
    }
}
