/*
 * A payroll export variant that hands every constructor argument unchanged to ObjExportPayroll and
 * adds only how its export path is read from the settings.
 */
using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The Reckon payroll export (settings: export path, ...).</summary>
    public class ObjExportReckonPayroll : ObjExportPayroll
    {
        public ObjExportReckonPayroll()
        {
        }

        public ObjExportReckonPayroll(int templateID, string employeeID, DataTable users, DateTime dateFrom, DateTime dateTo, bool allUsers, params string[] settings)
            : base(templateID, employeeID, users, dateFrom, dateTo, allUsers, settings)
        {
        }

        /// <summary>
        /// The path is the first setting, at index 0, so callers must pass it first among the
        /// settings.
        /// </summary>
        public override string ExportPath => Setting(0);
    }
}
