namespace AppLib.Data.model
{
    /// <summary>The current status report options a system user saved (VisitorReportOptions).</summary>
    public class CurrentStatusReport : VisitorReportOptions
    {
        public CurrentStatusReport(int systemUserID) : base(systemUserID, "'CurrentStatus'", 6, 6, 5) { }
    }
}
