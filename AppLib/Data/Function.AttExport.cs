using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Runs the statement that stores the leave types of a payroll export template.</summary>
        public static bool ExportAttn_Payroll_Leave(string sql)
        {
            return clsCommon.SQLUpdateCommand(sql);
        }

        /// <summary>Deletes a payroll export template (of any kind) and its settings.</summary>
        public static bool ExportAttn_PayrollTemplate_Remove(string templateID, string kind)
        {
            return clsSQL.ExportAttn_Template_Remove(templateID);
        }

        /// <summary>Every DATEV export template's settings, a row each.</summary>
        public static DataTable ExportAttn_DatevPayroll_Get()
        {
            return clsSQL.ExportAttn_TemplateFields_GetAll("Datev");
        }

        // The settings that the DATEV template panel and export read by name.
        private static readonly string[] DatevNames = { "Path", "ConsultantNumber", "CompanyNumber", "FilePath", "ArbnehmerId", "ZahlungID" };

        /// <summary>A DATEV export template's settings: one row (empty where never saved), none when it has none.</summary>
        public static DataTable ExportAttn_DatevPayroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get("Datev", templateID, DatevNames);
        }

        /// <summary>Sets one setting of a DATEV export template; the unnamed one is its Path (as the template window saves the path).</summary>
        public static bool ExportAttn_DatevPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update("Datev", templateID, new[] { string.IsNullOrEmpty(name) ? "Path" : name }, new[] { value });
        }
    
        /// <summary>A new export schedule to start from: the exportscheduler columns, one empty row.</summary>
        public static DataTable GetExportSchedulerDefaultDataTable()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT * FROM exportscheduler WHERE 1 = 0");
            dt.Rows.Add(dt.NewRow());
            return dt;
        }
    
        /// <summary>
        /// The MILLION export templates whose setting fieldId has the value: RowOrder (from 1),
        /// template_id, template_name, last_update_datetime, last_update_user.
        /// </summary>
        public static DataTable ExportAttn_GetTemplate_Million(string fieldId, string value)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT t.TemplateID AS template_id, t.TemplateName AS template_name, t.LastUpdateTime AS last_update_datetime," +
                " t.LastUpdateUser AS last_update_user FROM exporttemplate t JOIN exporttemplatefield f ON f.TemplateID = t.TemplateID" +
                " WHERE f.Kind = 'Million' AND f.Name = @name AND f.Value = @value ORDER BY t.TemplateName",
                new System.Collections.Generic.Dictionary<string, object> { { "@name", fieldId }, { "@value", value } });
            dt.Columns.Add("RowOrder", typeof(int)).SetOrdinal(0);
            for (int i = 0; i < dt.Rows.Count; i++) dt.Rows[i]["RowOrder"] = i + 1;
            return dt;
        }
    
        /// <summary>The date formats an export can use (ActualHeader the format, Header the text).</summary>
        public static System.Collections.Generic.List<AppLib.model.DefaultColumnName> List_GetDateFormat()
        {
            System.Collections.Generic.List<AppLib.model.DefaultColumnName> list = new System.Collections.Generic.List<AppLib.model.DefaultColumnName>();
            foreach (string format in new[] { "dd/MM/yyyy", "MM/dd/yyyy", "yyyy/MM/dd", "dd-MM-yyyy", "MM-dd-yyyy", "yyyy-MM-dd", "ddMMyyyy", "yyyyMMdd" })
                list.Add(new AppLib.model.DefaultColumnName { ActualHeader = format, Header = format });
            return list;
        }

        /// <summary>How an export can group its records (ActualHeader the value, Header the text).</summary>
        public static System.Collections.Generic.List<AppLib.model.DefaultColumnName> List_GetGroupBy()
        {
            System.Collections.Generic.List<AppLib.model.DefaultColumnName> list = new System.Collections.Generic.List<AppLib.model.DefaultColumnName>();
            foreach (string group in new[] { "None", "Employee", "Department", "Date" })
                list.Add(new AppLib.model.DefaultColumnName { ActualHeader = group, Header = clsFuncs.PopulateMultilangual(group) });
            return list;
        }
    
        /// <summary>Every user with all their fields; UserInfoID is the user's ID.</summary>
        public static DataTable User_GetAllUserInfo()
        {
            return clsCommon.SQLDataTable("SELECT u.*, u.UserID AS UserInfoID FROM users u ORDER BY u.UserID");
        }

        /// <summary>The start and finish time of each schedule's weekdays: Schedule_Id, Weekday, TimeTableStart, TimeTableFinish.</summary>
        public static DataTable ExportAttn_ScheduleWeekday_Get()
        {
            return clsCommon.SQLDataTable("SELECT ScheduleID AS Schedule_Id, Weekday, MAX(CASE WHEN Name = 'TimeTableStart' THEN Value END) AS TimeTableStart," +
                " MAX(CASE WHEN Name = 'TimeTableFinish' THEN Value END) AS TimeTableFinish FROM scheduleweekday GROUP BY ScheduleID, Weekday ORDER BY ScheduleID, Weekday");
        }
    }
}
