using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // The payroll exports of Australia: their templates are export templates of type 4
        // (MYOB) and 3 (Unipay), as the template screen creates them; the settings of each
        // export (dates and employees) are kept under one code, read and written alike.

        public const string MYOB_GetTemplate_Check = "4";
        public const string UNIPAY_GetTemplate_Check = "3";
        public const string MYOB_Settings_Check = "MYOB_Settings";
        public const string MYOB_Settings_CheckExisted = MYOB_Settings_Check;
        public const string UNIPAY_Settings_Check = "UNIPAY_Settings";
        public const string UNIPAY_Settings_CheckExisted = UNIPAY_Settings_Check;
            /// <summary>Sets fields of a payroll export template.</summary>
        public static bool ExportAttn_Payroll_UpdateMultiRecord(string templateID, System.Collections.IList names, System.Collections.IList values)
        {
            return SetTemplateFields("Payroll", templateID, names, values);
        }

        // The flags of a US payroll template that its export tests against "true" (winPayrollUS).
        private static readonly string[] USPayrollTextFlags = { "SeparateFile", "Warn_MissPunch", "Warn_DataDownload" };

        /// <summary>Sets fields of a US payroll export template; the export's flags are stored "true"/"false" (the template window hands them as "1"/"0").</summary>
        public static bool ExportAttn_USPayroll_UpdateMultiRecord(string templateID, System.Collections.IList names, System.Collections.IList values)
        {
            object[] stored = new object[values.Count];
            for (int i = 0; i < stored.Length; i++)
                stored[i] = i < names.Count && System.Array.IndexOf(USPayrollTextFlags, names[i]?.ToString()) >= 0 ? (clsCommon.ToBoolean(values[i]) ? "true" : "false") : values[i];
            return SetTemplateFields("USPayroll", templateID, names, stored);
        }

        /// <summary>The export templates of a type: ID and Description (the template's name).</summary>
        public static DataTable ExportAttn_GetTemplate(string templateType)
        {
            return clsCommon.SQLDataTable("SELECT TemplateID AS ID, TemplateName AS Description FROM exporttemplate WHERE TemplateType = @type ORDER BY TemplateName",
                P("@type", templateType));
        }

        /// <summary>
        /// The users whose attendance can be exported: SRNO (from 1), USCD (user ID), EMPID,
        /// UFNM and UFAM (first and last name), UNOT (the user's description) and IsAllowed
        /// (1 when the user is enabled), by user ID.
        /// </summary>
        public static DataTable ExportAttn_GetUser()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT UserID AS USCD, EmployeeID AS EMPID, FirstName AS UFNM, LastName AS UFAM, Description AS UNOT, Enabled AS IsAllowed " +
                "FROM users ORDER BY UserID");
            dt.Columns.Add("SRNO", typeof(int)).SetOrdinal(0);
            for (int i = 0; i < dt.Rows.Count; i++) dt.Rows[i]["SRNO"] = i + 1;
            return dt;
        }
    }
}
