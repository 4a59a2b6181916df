namespace Ingress.Attendance
{
    public partial class winPayrollUS
    {
        /// <summary>The module named in the error log.</summary>
        private const string _ModuleName = "winPayrollUS";
        /// <summary>The code that this window's export settings are kept under (exportsetting).</summary>
        private const string _SubModuleName = "USPayroll_Settings";
    }
}
