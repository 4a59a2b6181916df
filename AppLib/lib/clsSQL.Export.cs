using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // Export settings and the export templates keep their fields as named values (exportsetting,
        // exporttemplatefield); each template kind (Payroll, Summary, Details, USPayroll) reads and
        // writes its own.

        // The settings that the export scheduler's field sequence reads and no screen writes.
        private static readonly string[] SettingsNames = { "templatetype", "secondday" };

        /// <summary>The settings of an export (one row, a column per setting; none when it has none; empty where never saved).</summary>
        public static DataTable Export_Settings_Get(object code)
        {
            return WithFields(Pivot(clsCommon.SQLDataTable("SELECT Code, Name, Value FROM exportsetting WHERE Code = @code", P("@code", code.ToString())), "Code"), SettingsNames);
        }

        /// <summary>True when the export has settings.</summary>
        public static bool Export_Settings_CheckExisted(string code)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM exportsetting WHERE Code = @code", P("@code", code)).ToInt() > 0;
        }

        /// <summary>Adds a setting of an export.</summary>
        public static bool Export_Settings_Create(string code, string name, string value)
        {
            return SetFields("exportsetting", "Code = @code", P("@code", code), new[] { name }, new[] { value });
        }

        /// <summary>Sets settings of an export, field by field.</summary>
        public static bool Export_Settings_UpdateMultiRecord(object code, System.Collections.IList names, System.Collections.IList values)
        {
            return SetFields("exportsetting", "Code = @code", P("@code", code.ToString()), names, values);
        }

        private static DataTable TemplateFields(string kind, string templateID, IEnumerable<string> names = null)
        {
            return WithFields(Pivot(clsCommon.SQLDataTable("SELECT TemplateID, Name, Value FROM exporttemplatefield WHERE Kind = @kind AND TemplateID = @templateid",
                P("@kind", kind, "@templateid", templateID)), "TemplateID"), names);
        }

        private static DataTable AllTemplateFields(string kind, IEnumerable<string> names = null)
        {
            return WithFields(Pivot(clsCommon.SQLDataTable("SELECT TemplateID, Name, Value FROM exporttemplatefield WHERE Kind = @kind ORDER BY TemplateID", P("@kind", kind)), "TemplateID"), names);
        }

        // The fields a kind's readers read by name: a field never saved reads as empty.
        private static DataTable WithFields(DataTable dt, IEnumerable<string> names)
        {
            foreach (string name in names ?? new string[0])
                if (!dt.Columns.Contains(name)) dt.Columns.Add(new DataColumn(name, typeof(string)) { DefaultValue = string.Empty });
            return dt;
        }

        private static bool SetTemplateFields(string kind, string templateID, System.Collections.IList names, System.Collections.IList values)
        {
            return SetFields("exporttemplatefield", "Kind = @kind AND TemplateID = @templateid", P("@kind", kind, "@templateid", templateID), names, values);
        }

        private static string TemplateField(string kind, string templateID, string name)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Value FROM exporttemplatefield WHERE Kind = @kind AND TemplateID = @templateid AND Name = @name",
                P("@kind", kind, "@templateid", templateID, "@name", name));
        }

        // The fields that the payroll template panel and the payroll exports read by name.
        private static readonly string[] PayrollNames = { "path", "company", "selected_fields", "sum", "meal", "part_shift", "export_ot", "USERID",
            "EMPLOYEEID", "export_leave", "half_pm", "late_early", "EXPORTPAYROLLTO", "options", "EmpCode", "FilePath" };

        /// <summary>The fields of a payroll export template (empty where never saved).</summary>
        public static DataTable ExportAttn_Payroll_Get(string templateID)
        {
            return TemplateFields("Payroll", templateID, PayrollNames);
        }

        /// <summary>Sets one field of a payroll export template; the unnamed one is its path (as the template window saves the path).</summary>
        public static bool ExportAttn_Payroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return SetTemplateFields("Payroll", templateID, new[] { string.IsNullOrEmpty(name) ? "path" : name }, new[] { value });
        }

        // The fields that the template panel and the export window read by name, each in its spelling.
        private static readonly string[] SummaryNames = { "SelectedFields", "ExportPath", "Delimited", "Hundredth", "Append", "Separated", "LeaveHour", "MDB",
            "ODBC_Username", "ODBC_Password", "ODBC_Table", "HourFormat", "Occurrence", "ColumnHeader", "Selected_fields", "Export_path", "Delimited_", "Append_",
            "Align", "Access_91" };

        /// <summary>The fields of every summary export template (the leave screen's empty where never saved; id is the template's ID).</summary>
        public static DataTable ExportAttn_Summary_Get()
        {
            DataTable dt = AllTemplateFields("Summary", new[] { "export_format", "index_excel" });
            if (!dt.Columns.Contains("id")) dt.Columns.Add("id", typeof(string), "TemplateID");
            return dt;
        }

        /// <summary>The fields of a summary export template (empty where never saved).</summary>
        public static DataTable ExportAttn_Summary_Get(string templateID)
        {
            return TemplateFields("Summary", templateID, SummaryNames);
        }

        /// <summary>Sets one field of a summary export template; the unnamed one is its ExportPath (as the template window saves the path).</summary>
        public static bool ExportAttn_Summary_UpdateSingleRecord(string templateID, string name, string value)
        {
            return SetTemplateFields("Summary", templateID, new[] { string.IsNullOrEmpty(name) ? "ExportPath" : name }, new[] { value });
        }

        /// <summary>Sets one field of a summary export template.</summary>
        public static bool ExportAttn_Summary_UpdateSingleRecord_NoParams(string templateID, string name, string value)
        {
            return ExportAttn_Summary_UpdateSingleRecord(templateID, name, value);
        }

        /// <summary>Sets fields of a summary export template.</summary>
        public static bool ExportAttn_Summary_UpdateMultiRecord(string templateID, System.Collections.IList names, System.Collections.IList values)
        {
            return SetTemplateFields("Summary", templateID, names, values);
        }

        /// <summary>One field of a summary export template.</summary>
        public static string ExportAttn_Summary_GetSingleRecord(string templateID, string name)
        {
            return TemplateField("Summary", templateID, name);
        }

        // The fields that the template panel and the export window read by name, each in its spelling.
        private static readonly string[] DetailsNames = { "SelectedFields", "ExportPath", "Delimited", "Hundredth", "Append", "JobCosting", "TerminalID", "Separated",
            "SplitTerminalID", "MDB", "ODBC_Username", "ODBC_Password", "ODBC_Table", "HourFormat", "DateFormat", "TerminalIDLength", "ColumnHeader", "HourLength",
            "GroupBy", "Selected_fields", "Export_path", "Append_", "Job_Costing", "Align", "Terminal_ID", "Split_Terminal_ID", "Access_91", "Terminal_ID_Length",
            "ExtraClientFields" };

        /// <summary>The fields of a details export template (empty where never saved).</summary>
        public static DataTable ExportAttn_Details_Get(string templateID)
        {
            return TemplateFields("Details", templateID, DetailsNames);
        }

        /// <summary>Sets one field of a details export template; the unnamed one is its ExportPath (as the template window saves the path).</summary>
        public static bool ExportAttn_Details_UpdateSingleRecord(string templateID, string name, string value)
        {
            return SetTemplateFields("Details", templateID, new[] { string.IsNullOrEmpty(name) ? "ExportPath" : name }, new[] { value });
        }

        /// <summary>Sets fields of a details export template.</summary>
        public static bool ExportAttn_Details_UpdateMultiRecord(string templateID, System.Collections.IList names, System.Collections.IList values)
        {
            return SetTemplateFields("Details", templateID, names, values);
        }

        /// <summary>One field of a details export template.</summary>
        public static string ExportAttn_Details_GetSingleRecord(string templateID, string name)
        {
            return TemplateField("Details", templateID, name);
        }

        /// <summary>The fields of every US payroll export template.</summary>
        public static DataTable ExportAttn_USPayroll_Get()
        {
            return AllTemplateFields("USPayroll");
        }

        /// <summary>The fields of a US payroll export template (empty where never saved), with its TemplateName.</summary>
        public static DataTable ExportAttn_USPayroll_Get(string templateID)
        {
            DataTable dt = TemplateFields("USPayroll", templateID, new List<string>(model.ObjPayrollUSA.StoredNames.Values) { "Path" });
            dt.Columns.Add(new DataColumn("TemplateName", typeof(string)) { DefaultValue = clsCommon.SQLGetSingleRecord("SELECT TemplateName FROM exporttemplate WHERE TemplateID = @id", P("@id", clsCommon.ToLong(templateID))) });
            return dt;
        }

        /// <summary>Sets one field of a US payroll export template; the unnamed one is its Path (as the template window saves it).</summary>
        public static bool ExportAttn_USPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return SetTemplateFields("USPayroll", templateID, new[] { string.IsNullOrEmpty(name) ? "Path" : name }, new[] { value });
        }
        // The export templates themselves: ID, name, type and when and by whom they were last changed.

        /// <summary>Adds an export template of a type; its new ID, 0 when it was not added.</summary>
        public static long ExportAttn_Template_Create(object templateType, string name)
        {
            Dictionary<string, object> p = P("@type", templateType.ToString(), "@name", name, "@user", IngressLib.SystemSettings.SystemUserName, "@now", System.DateTime.Now);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO exporttemplate (TemplateName, TemplateType, LastUpdateUser, LastUpdateTime) VALUES (@name, @type, @user, @now)", p))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(TemplateID) FROM exporttemplate WHERE TemplateName = @name AND TemplateType = @type", p));
        }

        /// <summary>
        /// One export template; every template when the ID is empty. Its columns also stand under
        /// the names the template panels read them by (ID, Name, LastUpdate, and the user who
        /// changed it last as the detail shown beside that date; the Wc7, SQL, VIP, MILLION and
        /// e-Payroll panels' own names, the ID and type as the parts of their log target).
        /// </summary>
        public static DataTable ExportAttn_Template_Get(string templateID)
        {
            const string select = "SELECT *, TemplateID AS ID, TemplateID AS TargetID, TemplateID AS ed_Version, TemplateName AS Name, TemplateName AS TargetName," +
                " TemplateName AS ed_Name, TemplateType AS TemplateTypeID, TemplateType AS ed_Language, LastUpdateTime AS LastUpdate, LastUpdateTime AS LastUpdated," +
                " LastUpdateTime AS ed_UpdateDate, LastUpdateUser AS ed_UpdatedBy, LastUpdateUser AS DateFormat, LastUpdateUser AS DateTimeFormat," +
                " LastUpdateUser AS LastUpdateBy, TemplateID AS RowID, TemplateName AS ExportName, LastUpdateTime AS InsertDateTime, LastUpdateUser AS dateDMY," +
                " LastUpdateUser AS UserName, TemplateType AS LocationName, TemplateName AS Template_Name, LastUpdateTime AS UpdDateTime, LastUpdateUser AS UpdSBU," +
                " TemplateType AS TargetID_Ext, LastUpdateUser AS CalendarType, TemplateType AS AppModuleID, TemplateID AS ModuleID, TemplateName AS attn_template_name," +
                " LastUpdateTime AS last_update_date, LastUpdateUser AS last_update_id, TemplateType AS directory, TemplateName AS filename, LastUpdateTime AS UpdateDate," +
                " LastUpdateUser AS UpdateUser, TemplateType AS TargetType FROM exporttemplate";
            if (string.IsNullOrWhiteSpace(templateID))
                return clsCommon.SQLDataTable(select + " ORDER BY TemplateID");
            return clsCommon.SQLDataTable(select + " WHERE TemplateID = @id", P("@id", clsCommon.ToLong(templateID)));
        }

        /// <summary>One export template (the second value is the caller's view of it and does not narrow the result).</summary>
        public static DataTable ExportAttn_Template_Get(string templateID, string view)
        {
            return ExportAttn_Template_Get(templateID);
        }

        /// <summary>
        /// The export templates of either of two types, by name, RowOrder from 1; ID and name also
        /// under the names the template lists and payroll screens read them by.
        /// </summary>
        public static DataTable ExportAttn_GetTemplate_Check(string templateType, string otherType)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT TemplateID, TemplateName, TemplateType, TemplateType AS Type, TemplateName AS fCaption, TemplateID AS fID, TemplateID AS id, TemplateName AS name," +
                " TemplateID AS SQLID, TemplateID AS fExportKey, TemplateName AS sExportKey, TemplateName AS DayTypeList, TemplateID AS DayTypeShortForm, TemplateID AS export_attendance_id," +
                " TemplateName AS export_attendance_name, LastUpdateTime AS last_update_datetime, LastUpdateUser AS last_update_user FROM exporttemplate WHERE TemplateType IN (@type1, @type2) ORDER BY TemplateName",
                P("@type1", templateType, "@type2", otherType));
            dt.Columns.Add("RowOrder", typeof(int));
            for (int i = 0; i < dt.Rows.Count; i++) dt.Rows[i]["RowOrder"] = i + 1;
            return dt;
        }

        /// <summary>Sets one column of an export template and notes who changed it when.</summary>
        public static bool ExportAttn_Template_UpdateSingleRecord(string templateID, string table, string column, string value)
        {
            string old = null;
            return UpdateColumn("exporttemplate", "TemplateID", templateID, column, value, ref old)
                && clsCommon.SQLUpdateCommand("UPDATE exporttemplate SET LastUpdateUser = @user, LastUpdateTime = @now WHERE TemplateID = @id",
                       P("@user", IngressLib.SystemSettings.SystemUserName, "@now", System.DateTime.Now, "@id", clsCommon.ToLong(templateID)));
        }
    }
}
