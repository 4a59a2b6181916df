using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The US payroll export (settings: company, batch); the file is the template's (ObjPayrollUSA.path).</summary>
    public class ObjExportUSAPayroll : ObjExportPayroll
    {
        public ObjExportUSAPayroll()
        {
        }

        public ObjExportUSAPayroll(int templateID, string employeeID, DataTable users, DateTime dateFrom, DateTime dateTo, bool allUsers, params string[] settings)
            : base(templateID, employeeID, users, dateFrom, dateTo, allUsers, settings)
        {
        }

        public override string ExportPath => string.Empty;
    }
}
