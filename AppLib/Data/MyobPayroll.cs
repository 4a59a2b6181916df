using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The MYOB payroll export: its templates' settings.
    /// </summary>
    public static partial class MyobPayroll
    {
        private const string Kind = "Myob";

        /// <summary>Starts the fields of a new template.</summary>
        public static bool ExportAttn_MyobPayroll_Create(string templateID)
        {
            // The row that the template screen's own statement stores the leave types in.
            return clsSQL.ExportAttn_TemplateFields_Create(Kind, templateID)
                && clsCommon.SQLUpdateCommand("INSERT INTO iAS_ExportAttn_PayrollTemplate (tbTemplateID) VALUES (@id)",
                       new System.Collections.Generic.Dictionary<string, object> { { "@id", clsCommon.ToInt(templateID) } });
        }

        /// <summary>Every template's fields, a row each.</summary>
        public static DataTable ExportAttn_MyobPayroll_Get()
        {
            return clsSQL.ExportAttn_TemplateFields_GetAll(Kind);
        }

        // The fields that the MYOB template panel, the Australian payroll window and the export scheduler read by name.
        private static readonly string[] Names =
        {
            "PathID", "UserID", "EmploymentID", "Wd", "Wdo", "Wddo", "Hd", "Hdo", "Hddo", "Rd", "Rdo", "Rddo", "Od", "Odo", "Oddo", "Ad", "Ado",
            "Addo", "LeaveType", "EmpCode", "XMLDirLocation", "ImportFile_Name", "EmpIDCol", "WorkedTimeCol", "RDOAdjustCol", "SickLeaveCol",
            "AnnualLeaveCol", "HolidayLeaveCol", "LSLAccruedCol", "PPLLAccruedCol", "IPPLAccruedCol", "SPRAccruedCol", "UnpaidLeaveCol", "Spread",
            "DeferredLeaveCol", "CumaCol", "JurswRDOCol", "LSLTakenCol", "ShiftAllowanceCol", "FilePath"
        };

        /// <summary>A template's fields: one row (empty where never saved), none when it has none.</summary>
        public static DataTable ExportAttn_MyobPayroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID, Names);
        }

        /// <summary>Sets one field of a template; the unnamed one is its PathID (as the template window saves the path).</summary>
        public static bool ExportAttn_MyobPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { string.IsNullOrEmpty(name) ? "PathID" : name }, new[] { value });
        }

        /// <summary>
        /// Sets fields of a template, names[i] to values[i]. The template window saves the day
        /// fields as p + day kind + Day/DayOT/DayDOT (pWeekendsDay, pHolidaysDayOT, ...) and the ID
        /// choice as pidentificationID/pemploymentid ("pUserID", "pEmploymentID"; "pEmploymentCode"
        /// when not chosen): they are stored as the Wd/Hdo/... and the U/E that its panel loads.
        /// </summary>
        public static bool ExportAttn_MyobPayroll_UpdateMultiRecord(string templateID, IList names, IList values)
        {
            string[] stored = new string[names.Count];
            object[] storedValues = new object[names.Count];
            for (int i = 0; i < names.Count; i++)
            {
                string name = (names[i] ?? string.Empty).ToString(), value = i < values.Count ? (values[i] ?? string.Empty).ToString() : string.Empty;
                System.Text.RegularExpressions.Match day = System.Text.RegularExpressions.Regex.Match(name, "^p(Weekends|Holidays|Rest|Ordinary|Absent)Day(|OT|DOT)$");
                stored[i] = day.Success ? day.Groups[1].Value.Substring(0, 1) + (day.Groups[2].Value == "" ? "d" : day.Groups[2].Value == "OT" ? "do" : "ddo")
                    : name == "pidentificationID" ? "UserID" : name == "pemploymentid" ? "EmploymentID" : name;
                storedValues[i] = name == "pidentificationID" || name == "pemploymentid" ? (value == "pUserID" ? "U" : value == "pEmploymentID" ? "E" : string.Empty) : (object)value;
            }
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, stored, storedValues);
        }
    
        /// <summary>Writes the attendance of the export's users and period to its file (MYOB.csv in a folder); false when there is none.</summary>
        public static bool ExportToMyobPayroll(ObjExportAusPayroll export)
        {
            return PayrollExport.Export(export, "MYOB.csv");
        }
    }
}
