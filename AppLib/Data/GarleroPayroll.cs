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

        // The fields that the payroll screens read by name.
        private static readonly string[] Names = { "EmpCode" };

        /// <summary>A template's fields: one row (empty where never saved), none when it has none.</summary>
        public static DataTable ExportAttn_Payroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID, Names);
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
    
        /// <summary>
        /// A GARLERO export: the template, the users (their IDs quoted and comma-separated, all
        /// when empty), the file, and each allowance's payroll code with whether it is exported.
        /// </summary>
        public class Kakitangan
        {
            public int TemplateID { get; set; }
            public string UserID { get; set; }
            public string PayrollPath { get; set; }
            public string Allowance_General { get; set; }
            public string Allowance_Meal { get; set; }
            public string Allowance_Transport { get; set; }
            public string Allowance_Phone { get; set; }
            public string Claims { get; set; }
            public string Commission { get; set; }
            public string Bonus { get; set; }
            public string Allowance_Petro { get; set; }
            public string Allowance_Parking { get; set; }
            public string Allowance_Incentive { get; set; }
            public string Allowance_Laudry { get; set; }
            public string Allowance_CashHandling { get; set; }
            public string Wages_Arrears { get; set; }
            public string Allowance_Others { get; set; }
            public bool General_Selected { get; set; }
            public bool Meal_Selected { get; set; }
            public bool Transport_Selected { get; set; }
            public bool Phone_Selected { get; set; }
            public bool Claims_Selected { get; set; }
            public bool Commission_Selected { get; set; }
            public bool Bonus_Selected { get; set; }
            public bool Petro_Selected { get; set; }
            public bool Parking_Selected { get; set; }
            public bool Incentive_Selected { get; set; }
            public bool Laudry_Selected { get; set; }
            public bool CashHandling_Selected { get; set; }
            public bool WagesArrears_Selected { get; set; }
            public bool Others_Selected { get; set; }
        }

        /// <summary>
        /// Writes the attendance of the export's users and period to its file, with a column for
        /// each exported allowance holding its payroll code.
        /// </summary>
        public static bool ExportGarleroPayroll(Kakitangan export, System.DateTime dateFrom, System.DateTime dateTo)
        {
            System.Collections.Generic.List<string> ids = PayrollExport.UserIDs(export.UserID);
            DataTable dt = PayrollExport.DailyAttendance(ids.Count == 0 ? null : ids, dateFrom, dateTo);
            var allowances = new[]
            {
                System.Tuple.Create(export.General_Selected, "General", export.Allowance_General), System.Tuple.Create(export.Meal_Selected, "Meal", export.Allowance_Meal),
                System.Tuple.Create(export.Transport_Selected, "Transport", export.Allowance_Transport), System.Tuple.Create(export.Phone_Selected, "Phone", export.Allowance_Phone),
                System.Tuple.Create(export.Claims_Selected, "Claims", export.Claims), System.Tuple.Create(export.Commission_Selected, "Commission", export.Commission),
                System.Tuple.Create(export.Bonus_Selected, "Bonus", export.Bonus), System.Tuple.Create(export.Petro_Selected, "Petro", export.Allowance_Petro),
                System.Tuple.Create(export.Parking_Selected, "Parking", export.Allowance_Parking), System.Tuple.Create(export.Incentive_Selected, "Incentive", export.Allowance_Incentive),
                System.Tuple.Create(export.Laudry_Selected, "Laudry", export.Allowance_Laudry), System.Tuple.Create(export.CashHandling_Selected, "CashHandling", export.Allowance_CashHandling),
                System.Tuple.Create(export.WagesArrears_Selected, "WagesArrears", export.Wages_Arrears), System.Tuple.Create(export.Others_Selected, "Others", export.Allowance_Others),
            };
            foreach (var a in allowances)
                if (a.Item1) dt.Columns.Add(a.Item2, typeof(string), "'" + (a.Item3 ?? string.Empty).Replace("'", "''") + "'");
            return PayrollExport.WriteCsv(dt, PayrollExport.FilePath(export.PayrollPath, "Garlero.csv"));
        }
    }
}
