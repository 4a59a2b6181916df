namespace Ingress.Attendance
{
    /// <summary>The payroll exports whose settings the South African payroll window keeps, by name.</summary>
    internal enum PayrollTemplateType
    {
        PastelPayroll,
        VipPayroll
    }
}
