namespace Ingress.Attendance
{
    /// <summary>The export template types (exporttemplate.TemplateType) of the South African payroll window's exports.</summary>
    internal static class TableName
    {
        public const string TblPayrollPastel = "7";
        public const string TblPastelTemplate = "PastelPayroll";
        public const string TblPayrollVIP = "8";
        public const string TblVIPTemplate = "VIPPayroll";
    }
}
