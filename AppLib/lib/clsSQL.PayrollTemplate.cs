using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // The fields of the templates of each payroll export (kind: Wc7, SQL, Unipay, ...), kept
        // like the other export templates' fields (exporttemplatefield); a new template gets its
        // TemplateID field, so that reading it gives its one row.

        /// <summary>The fields of a template of a payroll export: one row, none when it has none; names it lacks read as empty.</summary>
        public static DataTable ExportAttn_TemplateFields_Get(string kind, string templateID, System.Collections.Generic.IEnumerable<string> names = null)
        {
            return TemplateFields(kind, templateID, names);
        }

        /// <summary>The fields of every template of a payroll export, a row each.</summary>
        public static DataTable ExportAttn_TemplateFields_GetAll(string kind, System.Collections.Generic.IEnumerable<string> names = null)
        {
            return AllTemplateFields(kind, names);
        }

        /// <summary>Sets fields of a template of a payroll export.</summary>
        public static bool ExportAttn_TemplateFields_Update(string kind, string templateID, System.Collections.IList names, System.Collections.IList values)
        {
            return SetTemplateFields(kind, templateID, names, values);
        }

        /// <summary>Starts the fields of a new template of a payroll export.</summary>
        public static bool ExportAttn_TemplateFields_Create(string kind, string templateID)
        {
            return SetTemplateFields(kind, templateID, new[] { "TemplateID" }, new[] { templateID });
        }

        /// <summary>Deletes an export template and its fields.</summary>
        public static bool ExportAttn_Template_Remove(string templateID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM exporttemplatefield WHERE TemplateID = @id", P("@id", templateID))
                && clsCommon.SQLUpdateCommand("DELETE FROM exporttemplate WHERE TemplateID = @id", P("@id", clsCommon.ToLong(templateID)));
        }

        public static bool ExportAttn_Details_Create(string templateID)
        {
            return ExportAttn_TemplateFields_Create("Details", templateID);
        }

        public static bool ExportAttn_Summary_Create(string templateID)
        {
            return ExportAttn_TemplateFields_Create("Summary", templateID);
        }

        public static bool ExportAttn_Payroll_Create(string templateID)
        {
            return ExportAttn_TemplateFields_Create("Payroll", templateID);
        }

        public static bool ExportAttn_USPayroll_Create(string templateID)
        {
            return ExportAttn_TemplateFields_Create("USPayroll", templateID);
        }
    }
}
