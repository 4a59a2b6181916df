namespace AppLib.Data.model
{
    /// <summary>The overtime approval worksheet report options a system user saved (AttendanceReportOptions).</summary>
    public class OvertimeApprovalWorksheetReport : AttendanceReportOptions
    {
        public OvertimeApprovalWorksheetReport(int systemUserID) : base(systemUserID, "Overtime_Approval_Worksheet") { }
    }
}
