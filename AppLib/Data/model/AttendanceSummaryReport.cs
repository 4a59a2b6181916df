namespace AppLib.Data.model
{
    /// <summary>The attendance summary report options a system user saved (AttendanceReportOptions).</summary>
    public class AttendanceSummaryReport : AttendanceReportOptions
    {
        public AttendanceSummaryReport(int systemUserID) : base(systemUserID, "Attendance_Summary") { }
    }
}
