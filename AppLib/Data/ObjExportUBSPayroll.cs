using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The Sage UBS payroll export (settings: ..., export path, ..., data path, ...); DtableExport gets the exported rows.</summary>
    public class ObjExportUBSPayroll : ObjExportPayroll
    {
        public DataTable DtableExport { get; set; } = new DataTable();

        public ObjExportUBSPayroll()
        {
        }

        public ObjExportUBSPayroll(int templateID, string employeeID, DataTable users, DateTime dateFrom, DateTime dateTo, bool allUsers,
            string s1, string exportPath, string s3, string s4, string dataPath, string s6, string s7, string s8, string s9, string s10,
            string s11, string s12, string s13, string s14, string s15, string exportType, DataTable dtableExport)
            : base(templateID, employeeID, users, dateFrom, dateTo, allUsers,
                   new[] { s1, exportPath, s3, s4, dataPath, s6, s7, s8, s9, s10, s11, s12, s13, s14, s15, exportType })
        {
            DtableExport = dtableExport ?? new DataTable();
        }

        public override string ExportPath => Setting(1);

        /// <summary>The UBS data folder the export reads and writes.</summary>
        public string DataPath => Setting(4);
    }
}
