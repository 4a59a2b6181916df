using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The MILLION payroll export: its templates' settings; a template's pay type (1 Australia, 2 others) is its PayType field, the grid of matched leave and OT types is kept in tblattnexporttemplate.Import_Leave (read back as data_objMatch).
    /// </summary>
    public static partial class MillionPayroll
    {
        private const string Kind = "Million";

        /// <summary>Adds a MILLION export template; its new ID, 0 when it was not added.</summary>
        public static long ExportAttn_Template_CreateMillionPayroll(string name, string payType)
        {
            return clsSQL.ExportAttn_Template_Create("Million", name);
        }

        /// <summary>Starts the fields of a new template with its pay type.</summary>
        public static bool ExportAttn_MillionPayroll_Create(string templateID, string payType)
        {
            return clsSQL.ExportAttn_TemplateFields_Create(Kind, templateID)
                && clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { "PayType" }, new[] { payType })
                && clsCommon.SQLUpdateCommand("INSERT INTO tblattnexporttemplate (TemplateID) VALUES (@id)", LeaveKey(templateID));
        }

        // The fields that the MILLION template panel, the Singapore payroll window and the export scheduler read by name.
        private static readonly string[] Names =
        {
            "FilePath", "UserID", "EmploymentID", "SelectedOT", "ExportTemplate", clsCommon.REPORT_LOCATION, clsCommon.REPORT_EXPORT,
            clsCommon.REPORT_FILENAME, clsCommon.REPORT_ATT_T3, clsCommon.REPORT_ATT_T4, clsCommon.REPORT_COMPANY_CODE
        };

        /// <summary>A template's fields: one row (empty where never saved), none when it has none.</summary>
        public static DataTable ExportAttn_MillionPayroll_Get(string templateID)
        {
            DataTable dt = clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID, Names);
            foreach (DataRow row in dt.Rows) row["ExportTemplate"] = LeaveMatch(templateID);
            return dt;
        }

        // The template's matched leave types ("id,name|" each), which the template window saves
        // into tblattnexporttemplate.Import_Leave.
        private static string LeaveMatch(string templateID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Import_Leave FROM tblattnexporttemplate WHERE TemplateID = @id", LeaveKey(templateID));
        }

        private static System.Collections.Generic.Dictionary<string, object> LeaveKey(string templateID)
        {
            return new System.Collections.Generic.Dictionary<string, object> { { "@id", clsCommon.ToLong(templateID) } };
        }

        /// <summary>A template's fields, for the file layout of a country (the fields are the same for all).</summary>
        public static DataTable ExportAttn_MillionPayroll_Get(string templateID, string format)
        {
            return ExportAttn_MillionPayroll_Get(templateID);
        }

        /// <summary>
        /// Every template's fields, a row each; rowid is the template's ID. The leave screen's fields are the matched leave types as stored:
        /// data_objMatch (to change), line_nameMatch (its "id,name" items) and data (to compare with).
        /// </summary>
        public static DataTable ExportAttn_MillionPayroll_GetAll()
        {
            DataTable dt = clsSQL.ExportAttn_TemplateFields_GetAll(Kind, new[] { "data_objMatch", "line_nameMatch", "data" });
            dt.Columns.Add("rowid", typeof(string), "TemplateID");
            foreach (DataRow row in dt.Rows) row["data_objMatch"] = row["line_nameMatch"] = row["data"] = LeaveMatch(row["TemplateID"].ToString());
            return dt;
        }

        /// <summary>Sets the grid of matched leave and OT types of a template.</summary>
        public static bool ExportAttn_MillionPayroll_UpdateExportTemplate(string templateID, string data)
        {
            var p = LeaveKey(templateID);
            p["@data"] = data;
            return clsCommon.SQLUpdateCommand("UPDATE tblattnexporttemplate SET Import_Leave = @data WHERE TemplateID = @id", p);
        }

        /// <summary>Sets one field of a template; the unnamed one is its FilePath (as the template window saves the path).</summary>
        public static bool ExportAttn_MillionPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { string.IsNullOrEmpty(name) ? "FilePath" : name }, new[] { value });
        }

        /// <summary>Sets fields of a template, names[i] to values[i].</summary>
        public static bool ExportAttn_MillionPayroll_UpdateMultiRecord(string templateID, IList names, IList values)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, names, values);
        }
    
        /// <summary>
        /// Writes the attendance of the export's users and period to its file; when the path is a
        /// folder, to the file named by the third setting (Million.csv when none).
        /// </summary>
        public static bool ExportToMillionPayroll(ObjExportMillionPayroll export)
        {
            string name = export.Setting(2);
            return PayrollExport.Export(export, string.IsNullOrWhiteSpace(name) || name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 ? "Million.csv" : name);
        }
    }
}
