using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The Sage UBS payroll export: its templates' settings, kept with the payroll template's fields (the payroll template panel sets them and reads them back).
    /// </summary>
    public static partial class UbsPayroll
    {
        private const string Kind = "Payroll";

        /// <summary>Sets one field of a template.</summary>
        public static bool ExportAttn_UBSPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { name }, new[] { value });
        }
    
        /// <summary>
        /// Puts the attendance of the export's users and period into its DtableExport, and writes
        /// it to the UBS data folder (UBS.csv) when one is set.
        /// </summary>
        public static bool ExportToSageUBSPayroll(ObjExportUBSPayroll export)
        {
            export.DtableExport = PayrollExport.DailyAttendance(export);
            string dataFile = PayrollExport.FilePath(export.DataPath, "UBS.csv");
            return dataFile == null || PayrollExport.WriteCsv(export.DtableExport, dataFile);
        }
    }
}
