using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The Microsoft SQL Server payroll export: its templates' settings.
    /// </summary>
    public static partial class SqlPayroll
    {
        private const string Kind = "SQL";

        /// <summary>Starts the fields of a new template.</summary>
        public static bool ExportAttn_SQLPayroll_Create(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Create(Kind, templateID);
        }

        /// <summary>Every template's fields, a row each.</summary>
        public static DataTable ExportAttn_SQLPayroll_Get()
        {
            return clsSQL.ExportAttn_TemplateFields_GetAll(Kind);
        }

        // The fields that the SQL payroll template panel and the export scheduler read by name.
        private static readonly string[] Names =
        {
            "RefPath_Leave", "RefPath_OT", "RefPath_Short", "ExportOT", "ExportLeave", "ExportShort", "WdW", "WdO", "WddO", "HdW", "HdO", "HddO",
            "RdW", "RdO", "RddO", "OdW", "OdO", "OddO", "AB", "UserID", "EmploymentID", "ExportOTWorkUnit", "FilePath"
        };

        /// <summary>A template's fields: one row (empty where never saved), none when it has none.</summary>
        public static DataTable ExportAttn_SQLPayroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID, Names);
        }

        /// <summary>Sets one field of a template.</summary>
        public static bool ExportAttn_SQLPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { name }, new[] { value });
        }

        /// <summary>
        /// Sets fields of a template, names[i] to values[i]; the template window's "s" + name
        /// (sAb_code: AB) is stored under the name its panel reads, and its overtime unit's
        /// "1"/"0" as the Hour/Minute the panel picks its unit by.
        /// </summary>
        public static bool ExportAttn_SQLPayroll_UpdateMultiRecord(string templateID, IList names, IList values)
        {
            string[] stored = new string[names.Count];
            object[] storedValues = new object[names.Count];
            for (int i = 0; i < names.Count; i++)
            {
                string name = (names[i] ?? string.Empty).ToString();
                stored[i] = name == "sAb_code" ? "AB" : System.Array.Find(Names, n => string.Equals("s" + n, name, System.StringComparison.OrdinalIgnoreCase)) ?? name;
                storedValues[i] = i < values.Count ? values[i] : null;
                if (name == "sExportOTWorkUnit") storedValues[i] = (storedValues[i] ?? string.Empty).ToString() == "1" ? "Hour" : "Minute";
            }
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, stored, storedValues);
        }
    
        /// <summary>Which files the last export wrote.</summary>
        public class ExportResult
        {
            public bool isExportOT { get; set; }
            public bool isExportLeave { get; set; }
            public bool isExportShort { get; set; }
        }

        private static ExportResult lastResult = new ExportResult();

        /// <summary>Which files the last ExportToSQLPayroll wrote.</summary>
        public static ExportResult GetExportResult()
        {
            return lastResult;
        }

        /// <summary>
        /// Writes the attendance of the export's users and period to each of its three files
        /// (settings 0 to 2: overtime, leave, short hours) whose mode (settings 3 to 5) is "1",
        /// as the template screen stores a chosen export.
        /// </summary>
        public static bool ExportToSQLPayroll(ObjExportSQLPayroll export)
        {
            DataTable attendance = PayrollExport.DailyAttendance(export);
            lastResult = new ExportResult
            {
                isExportOT = export.Setting(3) == "1" && PayrollExport.WriteCsv(attendance, PayrollExport.FilePath(export.Setting(0), "Overtime.csv")),
                isExportLeave = export.Setting(4) == "1" && PayrollExport.WriteCsv(attendance, PayrollExport.FilePath(export.Setting(1), "Leave.csv")),
                isExportShort = export.Setting(5) == "1" && PayrollExport.WriteCsv(attendance, PayrollExport.FilePath(export.Setting(2), "Short.csv")),
            };
            return true;
        }
    }
}
