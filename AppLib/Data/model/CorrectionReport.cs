namespace AppLib.Data.model
{
    /// <summary>The correction report options a system user saved (AttendanceReportOptions).</summary>
    public class CorrectionReport : AttendanceReportOptions
    {
        public CorrectionReport(int systemUserID) : base(systemUserID, "Correction") { }
    }
}
