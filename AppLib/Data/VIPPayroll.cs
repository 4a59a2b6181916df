using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The VIP payroll export: its templates' settings.
    /// </summary>
    public static partial class VIPPayroll
    {
        private const string Kind = "VIP";

        /// <summary>Starts the fields of a new template.</summary>
        public static bool Create(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Create(Kind, templateID);
        }

        // The fields that the VIP template panel, the South African payroll window and the export scheduler read by name.
        private static readonly string[] Names =
        {
            "path", "id_selection", "company_code", "OT", "RD", "Offday", "HD", "fUserID", "fPath", "fIDType", "fCompanyCode", "fIsOvertime",
            "fIsRestday", "fIsOffday", "fIsHolidays", "FilePath"
        };

        /// <summary>A template's fields: one row (empty where never saved), none when it has none.</summary>
        public static DataTable GetByTemplateId(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID, Names);
        }

        /// <summary>Sets one field of a template; the unnamed one is its path (as the template window saves the path).</summary>
        public static bool UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { string.IsNullOrEmpty(name) ? "path" : name }, new[] { value });
        }

        /// <summary>Sets fields of a template, names[i] to values[i].</summary>
        public static bool UpdateMultiRecords(string templateID, IList names, IList values)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, names, values);
        }
    
        /// <summary>Writes the attendance of the chosen users (all when IsAllUsersSelected) and period to the export's file; false when there is none.</summary>
        public static bool ExportToFile(ObjExportVIPPayroll export)
        {
            return PayrollExport.Export(export.IsAllUsersSelected, export.UsersSelected, export.StartDate, export.EndDate, export.Path, "VIP.csv");
        }
    }
}
