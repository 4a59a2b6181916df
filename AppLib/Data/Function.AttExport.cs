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

        /// <summary>A DATEV export template's settings: one row, none when it has none.</summary>
        public static DataTable ExportAttn_DatevPayroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get("Datev", templateID);
        }

        /// <summary>Sets one setting of a DATEV export template.</summary>
        public static bool ExportAttn_DatevPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update("Datev", templateID, new[] { name }, new[] { value });
        }
    
        /// <summary>A new export schedule to start from: the exportscheduler columns, one empty row.</summary>
        public static DataTable GetExportSchedulerDefaultDataTable()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT * FROM exportscheduler WHERE 1 = 0");
            dt.Rows.Add(dt.NewRow());
            return dt;
        }
    }
}
