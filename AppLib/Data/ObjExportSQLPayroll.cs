using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The Microsoft SQL Server payroll export (settings: overtime, leave and short-hour paths, their modes, ...).</summary>
    public class ObjExportSQLPayroll : ObjExportPayroll
    {
        public ObjExportSQLPayroll()
        {
        }

        public ObjExportSQLPayroll(int templateID, string employeeID, DataTable users, DateTime dateFrom, DateTime dateTo, bool allUsers, params string[] settings)
            : base(templateID, employeeID, users, dateFrom, dateTo, allUsers, settings)
        {
        }

        public override string ExportPath => Setting(0);
    }
}
