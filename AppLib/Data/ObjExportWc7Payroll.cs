using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The Softland WC7 payroll export (settings: year, payroll month, export path, ...).</summary>
    public class ObjExportWc7Payroll : ObjExportPayroll
    {
        public ObjExportWc7Payroll()
        {
        }

        public ObjExportWc7Payroll(int templateID, string employeeID, DataTable users, DateTime dateFrom, DateTime dateTo, bool allUsers, params string[] settings)
            : base(templateID, employeeID, users, dateFrom, dateTo, allUsers, settings)
        {
        }

        public override string ExportPath => Setting(2);
    }
}
