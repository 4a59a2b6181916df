using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The GARLERO payroll export: its templates' settings.
    /// </summary>
    public static partial class GarleroPayroll
    {
        private const string Kind = "Garlero";

        /// <summary>Starts the fields of a new template.</summary>
        public static bool ExportAttn_Create(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Create(Kind, templateID);
        }

        /// <summary>A template's fields: one row, none when it has none.</summary>
        public static DataTable ExportAttn_Payroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID);
        }

        /// <summary>Sets one field of a template.</summary>
        public static bool ExportAttn_Payroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { name }, new[] { value });
        }

        /// <summary>Sets fields of a template, names[i] to values[i].</summary>
        public static bool ExportAttn_Payroll_UpdateMultiRecord(string templateID, IList names, IList values)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, names, values);
        }
    }
}
