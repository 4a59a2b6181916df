namespace AppLib.Data.model
{
    /// <summary>The reserved visitor report options a system user saved (VisitorReportOptions).</summary>
    public class ReservedVisitorReport : VisitorReportOptions
    {
        public ReservedVisitorReport(int systemUserID) : base(systemUserID, "'ReservedVisitorProfile'", 7, 5, 6) { }
    }
}
