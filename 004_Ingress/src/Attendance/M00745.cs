/*
 * Supplies the US payroll export window's language keys as constants, from button and message
 * texts to control-style names such as btnConfigure and tblDateRange, so callers pass a compiled
 * name instead of a literal string.
 */
namespace Ingress.Attendance
{
    /// <summary>The language keys of the US payroll export window's texts, each its own name.</summary>
    internal static class M00745
    {
        /// <summary>
        /// Every value equals its constant's name; renaming only the constant keeps the key that is
        /// looked up, while editing only the value changes it.
        /// </summary>
        public const string All_Staff = "All_Staff";
        public const string Close = "Close";
        public const string Export = "Export";
        public const string Msg_DataNotExported = "Msg_DataNotExported";
        public const string Msg_DataNotFound = "Msg_DataNotFound";
        public const string Msg_Date = "Msg_Date";
        public const string Msg_Export = "Msg_Export";
        public const string Msg_OpenPath = "Msg_OpenPath";
        public const string Msg_ResultExport = "Msg_ResultExport";
        public const string Msg_Save = "Msg_Save";
        public const string Msg_Separate = "Msg_Separate";
        public const string Save = "Save";
        public const string Select_Staff = "Select_Staff";
        public const string Success_Save = "Success_Save";
        public const string Title = "Title";
        public const string btnConfigure = "btnConfigure";
        public const string grpDate_Payroll = "grpDate_Payroll";
        public const string tabItemPayroll = "tabItemPayroll";
        public const string tblCompanyPayroll = "tblCompanyPayroll";
        public const string tblDateRange = "tblDateRange";
        public const string tblDateSelection = "tblDateSelection";
        public const string tblTemplatePayroll = "tblTemplatePayroll";
        public const string tblUserPayroll = "tblUserPayroll";
    }
}
