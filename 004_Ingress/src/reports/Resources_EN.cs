/*
 * Supplies the terminal employee listing's caption and message keys as constants. General_ keys
 * cover device and staff captions, the Report keys cover the report's actions and title, and one
 * error key covers a failed combo box fill.
 */
namespace Ingress.reports
{
    // The captions the terminal employee listing names, each its own name as text.
    internal static class Resources_EN
    {
        public const string Error_Populating_ComboBox = "Error_Populating_ComboBox";
        public const string General_AllDevice = "General_AllDevice";
        public const string General_DeviceName = "General_DeviceName";
        public const string General_DeviceSerialNo = "General_DeviceSerialNo";
        public const string General_StaffID = "General_StaffID";
        public const string General_StaffName = "General_StaffName";
        public const string General_TerminalAccessLevel = "General_TerminalAccessLevel";
        public const string General_TerminalDepartment = "General_TerminalDepartment";
        public const string General_TerminalDuty = "General_TerminalDuty";
        public const string General_TerminalPosition = "General_TerminalPosition";
        /// <summary>
        /// ReportAddToScheduler and ReportGenerate have no underscore after Report while
        /// Report_SchedulerAdded has one; keys match only as spelled.
        /// </summary>
        public const string ReportAddToScheduler = "ReportAddToScheduler";
        public const string ReportGenerate = "ReportGenerate";
        public const string Report_SchedulerAdded = "Report_SchedulerAdded";
        public const string Report_TerminalEmpList = "Report_TerminalEmpList";
    }
}
