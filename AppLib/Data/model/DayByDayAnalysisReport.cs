namespace AppLib.Data.model
{
    /// <summary>The day by day analysis report options a system user saved (AttendanceReportOptions).</summary>
    public class DayByDayAnalysisReport : AttendanceReportOptions
    {
        public DayByDayAnalysisReport(int systemUserID) : base(systemUserID, "Day_By_Day_Analysis") { }
    }
}
