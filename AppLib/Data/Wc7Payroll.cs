using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The Softland WC7 payroll export: its templates' settings.
    /// </summary>
    public static partial class Wc7Payroll
    {
        private const string Kind = "Wc7";

        /// <summary>Starts the fields of a new template.</summary>
        public static bool ExportAttn_Wc7Payroll_Create(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Create(Kind, templateID);
        }

        /// <summary>Every template's fields, a row each.</summary>
        public static DataTable ExportAttn_Wc7Payroll_Get()
        {
            return clsSQL.ExportAttn_TemplateFields_GetAll(Kind);
        }

        // The fields that the Wc7 template panel and the export scheduler read by name.
        private static readonly string[] Names =
        {
            "FilePath", "UserID", "EmploymentID", "UpdateInfo", "Hour", "DeductionCode", "LeaveCode", "WorkingHours", "Overtime", "ShortMinutes",
            "Absent", "WD", "WDO", "HD", "HDO", "RD", "RDO", "OD", "ODO"
        };

        /// <summary>A template's fields: one row (empty where never saved), none when it has none.</summary>
        public static DataTable ExportAttn_Wc7Payroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID, Names);
        }

        // The template window saves the fields as "s" + the name they are read by (sWorkHour is
        // WorkingHours) and the path without a name.
        private static string Stored(object name)
        {
            string s = (name ?? string.Empty).ToString();
            if (s == string.Empty) return "FilePath";
            if (s == "sWorkHour") return "WorkingHours";
            return System.Array.Find(Names, n => string.Equals("s" + n, s, System.StringComparison.OrdinalIgnoreCase)) ?? s;
        }

        /// <summary>Sets one field of a template.</summary>
        public static bool ExportAttn_Wc7Payroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { Stored(name) }, new[] { value });
        }

        /// <summary>Sets fields of a template, names[i] to values[i].</summary>
        public static bool ExportAttn_Wc7Payroll_UpdateMultiRecord(string templateID, IList names, IList values)
        {
            string[] stored = new string[names.Count];
            for (int i = 0; i < names.Count; i++) stored[i] = Stored(names[i]);
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, stored, values);
        }
    
        /// <summary>Writes the attendance of the export's users and period to its file (WC7.csv in a folder); false when there is none.</summary>
        public static bool ExportToWc7Payroll(ObjExportWc7Payroll export)
        {
            return PayrollExport.Export(export, "WC7.csv");
        }
    }
}
