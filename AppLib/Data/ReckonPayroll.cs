using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The Reckon payroll export: its templates' settings.
    /// </summary>
    public static partial class ReckonPayroll
    {
        private const string Kind = "Reckon";

        /// <summary>Starts the fields of a new template.</summary>
        public static bool ExportAttn_ReckonPayroll_Create(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Create(Kind, templateID);
        }

        /// <summary>Every template's fields, a row each.</summary>
        public static DataTable ExportAttn_ReckonPayroll_Get()
        {
            return clsSQL.ExportAttn_TemplateFields_GetAll(Kind);
        }

        // The fields that the Reckon template panel, the Hong Kong payroll window and the export scheduler read by name.
        private static readonly string[] Names =
        {
            "ArchiveFolderPath", "IdentityType", "sExportFilePath", "sOutFilesPath", "sOutFilesFormat", "FilePath"
        };

        /// <summary>A template's fields: one row (empty where never saved), none when it has none.</summary>
        public static DataTable ExportAttn_ReckonPayroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID, Names);
        }

        /// <summary>Sets one field of a template; the unnamed one is its ArchiveFolderPath (as the template window saves the path).</summary>
        public static bool ExportAttn_ReckonPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { string.IsNullOrEmpty(name) ? "ArchiveFolderPath" : name }, new[] { value });
        }

        /// <summary>
        /// Sets fields of a template, names[i] to values[i]. The template window saves its ID choice
        /// as pidentificationID/pemploymentid ("pUserID", "pEmploymentID"; "pEmploymentCode" when
        /// not chosen): the chosen one is stored as the IdentityType its panel loads ("1" user ID,
        /// "T" employment number).
        /// </summary>
        public static bool ExportAttn_ReckonPayroll_UpdateMultiRecord(string templateID, IList names, IList values)
        {
            System.Collections.Generic.List<string> stored = new System.Collections.Generic.List<string>(), storedValues = new System.Collections.Generic.List<string>();
            for (int i = 0; i < names.Count && i < values.Count; i++)
            {
                string name = (names[i] ?? string.Empty).ToString(), value = (values[i] ?? string.Empty).ToString();
                bool choice = name == "pidentificationID" || name == "pemploymentid";
                if (choice && value != "pUserID" && value != "pEmploymentID") continue;
                stored.Add(choice ? "IdentityType" : name);
                storedValues.Add(choice ? (value == "pUserID" ? "1" : "T") : value);
            }
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, stored, storedValues);
        }
    
        /// <summary>Writes the attendance of the export's users and period to its file (Reckon.csv in a folder); false when there is none.</summary>
        public static bool ExportToReckonPayroll(ObjExportReckonPayroll export)
        {
            return PayrollExport.Export(export, "Reckon.csv");
        }
    }
}
