using System.Collections;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The Unipay payroll export: its templates' settings.
    /// </summary>
    public static partial class UnipayPayroll
    {
        private const string Kind = "Unipay";

        /// <summary>Starts the fields of a new template.</summary>
        public static bool ExportAttn_UnipayPayroll_Create(string templateID)
        {
            // The row that the template screen's own statement stores the leave types in.
            return clsSQL.ExportAttn_TemplateFields_Create(Kind, templateID)
                && clsCommon.SQLUpdateCommand("INSERT INTO iAS_ExportAttn_PayrollTemplate (tbTemplateID) VALUES (@id)",
                       new System.Collections.Generic.Dictionary<string, object> { { "@id", clsCommon.ToInt(templateID) } });
        }

        /// <summary>Every template's fields, a row each.</summary>
        public static DataTable ExportAttn_UnipayPayroll_Get()
        {
            return clsSQL.ExportAttn_TemplateFields_GetAll(Kind);
        }

        // The fields that the Unipay template panel, the Australian payroll window and the export scheduler read by name.
        private static readonly string[] Names =
        {
            "FileBankTransfer", "UserOrEmployeeID", "LeaveType", "AdditionalLeaveWorkday", "AdditionalLeaveDayoff", "AdditionalLeaveDayoffHoliday",
            "UnpaidLeaveWorkday", "UnpaidLeaveDayoff", "UnpaidLeaveDayoffHoliday", "OvertimeNormal", "OvertimeRestday", "OvertimeHoliday", "DiffTime",
            "DiffDayoff", "DiffHoliday", "AbsentWorkday", "AbsentDayoff", "AbsentHoliday", "LeaveTypeData", "EmpCode", "XMLDirLocation", "ClientRef",
            "FromDate", "ToDate", "Week1Mon", "RDOCol", "SICKCol", "HLMCol", "UPLFCol", "LSLPCol", "PPLLCol", "IPPLCol", "BRVMCol", "LWOPCol",
            "SPRSCol", "PPPLCol", "JSDRCol", "CCFRCol", "SLOTCol", "FilePath"
        };

        /// <summary>A template's fields: one row (empty where never saved), none when it has none.</summary>
        public static DataTable ExportAttn_UnipayPayroll_Get(string templateID)
        {
            return clsSQL.ExportAttn_TemplateFields_Get(Kind, templateID, Names);
        }

        /// <summary>Sets one field of a template; the unnamed one is its FileBankTransfer (as the template window saves the path).</summary>
        public static bool ExportAttn_UnipayPayroll_UpdateSingleRecord(string templateID, string name, string value)
        {
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, new[] { string.IsNullOrEmpty(name) ? "FileBankTransfer" : name }, new[] { value });
        }

        // The names the template window saves the fields under (pWeekendsDay, ...: another
        // naming than its panel's) and the names the panel loads them by, box by box.
        private static readonly System.Collections.Generic.Dictionary<string, string> WindowNames = new System.Collections.Generic.Dictionary<string, string>
        {
            { "pidentificationID", "UserOrEmployeeID" }, { "pemploymentid", "LeaveType" },
            { "pWeekendsDay", "AdditionalLeaveWorkday" }, { "pWeekendsDayOT", "AdditionalLeaveDayoff" }, { "pWeekendsDayDOT", "AdditionalLeaveDayoffHoliday" },
            { "pHolidaysDay", "UnpaidLeaveWorkday" }, { "pHolidaysDayOT", "UnpaidLeaveDayoff" }, { "pHolidaysDayDOT", "UnpaidLeaveDayoffHoliday" },
            { "pRestDay", "OvertimeNormal" }, { "pRestDayOT", "OvertimeRestday" }, { "pRestDayDOT", "OvertimeHoliday" },
            { "pOrdinaryDay", "DiffTime" }, { "pOrdinaryDayOT", "DiffDayoff" }, { "pOrdinaryDayDOT", "DiffHoliday" },
            { "pAbsentDay", "AbsentWorkday" }, { "pAbsentDayOT", "AbsentDayoff" }, { "pAbsentDayDOT", "AbsentHoliday" }
        };

        /// <summary>
        /// Sets fields of a template, names[i] to values[i]; the template window's names are stored
        /// under its panel's, and its ID choice ("pUserID", "pEmploymentID"; "pEmploymentCode" when
        /// not chosen) as the UserID/EmploymentID the panel compares.
        /// </summary>
        public static bool ExportAttn_UnipayPayroll_UpdateMultiRecord(string templateID, IList names, IList values)
        {
            string[] stored = new string[names.Count];
            object[] storedValues = new object[names.Count];
            for (int i = 0; i < names.Count; i++)
            {
                string name = (names[i] ?? string.Empty).ToString(), value = i < values.Count ? (values[i] ?? string.Empty).ToString() : string.Empty;
                stored[i] = WindowNames.TryGetValue(name, out string panelName) ? panelName : name;
                storedValues[i] = name == "pidentificationID" || name == "pemploymentid" ? (value == "pUserID" ? "UserID" : value == "pEmploymentID" ? "EmploymentID" : string.Empty) : value;
            }
            return clsSQL.ExportAttn_TemplateFields_Update(Kind, templateID, stored, storedValues);
        }
    
        /// <summary>Writes the attendance of the export's users and period to its file (Unipay.csv in a folder); false when there is none.</summary>
        public static bool ExportToUnipayPayroll(ObjExportAusPayroll export)
        {
            return PayrollExport.Export(export, "Unipay.csv");
        }
    }
}
