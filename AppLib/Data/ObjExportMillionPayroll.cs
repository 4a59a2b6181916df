using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The MILLION payroll export (settings: export path or report location, export folder, file name, ...).</summary>
    public class ObjExportMillionPayroll : ObjExportPayroll
    {
        public ObjExportMillionPayroll()
        {
        }

        public ObjExportMillionPayroll(int templateID, string employeeID, DataTable users, DateTime dateFrom, DateTime dateTo, bool allUsers, params string[] settings)
            : base(templateID, employeeID, users, dateFrom, dateTo, allUsers, settings)
        {
        }

        public override string ExportPath => Setting(0);
    }
}
