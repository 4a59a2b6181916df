namespace AppLib.Data.model
{
    /// <summary>The month by month analysis report options a system user saved (AttendanceReportOptions).</summary>
    public class MonthByMonthAnalysisReport : AttendanceReportOptions
    {
        public MonthByMonthAnalysisReport(int systemUserID) : base(systemUserID, "Month_By_Month_Analysis") { }
    }
}
