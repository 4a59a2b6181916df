namespace AppLib.Data.model
{
    /// <summary>The attendance analysis report options a system user saved (AttendanceReportOptions).</summary>
    public class AttendanceAnalysisReport : AttendanceReportOptions
    {
        public AttendanceAnalysisReport(int systemUserID) : base(systemUserID, "Attendance_Analysis") { }
    }
}
