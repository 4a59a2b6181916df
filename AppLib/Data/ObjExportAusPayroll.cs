using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The Unipay and MYOB payroll exports (settings: export path or folder, then the client, the file name and the columns).</summary>
    public class ObjExportAusPayroll : ObjExportPayroll
    {
        public ObjExportAusPayroll()
        {
        }

        public ObjExportAusPayroll(int templateID, string employeeID, DataTable users, DateTime dateFrom, DateTime dateTo, bool allUsers, params string[] settings)
            : base(templateID, employeeID, users, dateFrom, dateTo, allUsers, settings)
        {
        }

        public override string ExportPath => Setting(0);
    }
}
