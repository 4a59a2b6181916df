using System;
using System.Collections.Generic;
using System.Data;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        // The columns that the attendance detail and summary export templates offer, in the
        // order of the template screen's lists (pnlTemplateDetails2): a column's number is its
        // place there. The summary has 53 fixed columns, then one per leave type
        // (TotalLeave1, TotalLeave2, ...), then the trailing ones.
        private static readonly string[] AttDetailsColumns =
        {
            "GroupCode", "GroupName", "DepartmentCode", "DepartmentName", "SectionCode", "SectionName", "BranchCode",
            "BranchName", "PositionCode", "PositionName", "EmployeeID", "EmployeeName", "ScheduleIn", "ScheduleOut",
            "ContentIn", "ContentBreak", "ContentResume", "ContentOut", "ContentOT", "ContentDone", "JobCostingID",
            "TerminalInID", "TerminalOutID", "TerminalID", "TerminalIn", "TerminalOut", "NormalDay", "Holiday",
            "IsMissPunch", "IsMissPunchIn", "IsMissPunchOut", "ManualIn", "ManualOut"
        };

        private static readonly string[] AttSummaryColumns =
        {
            "GroupCode", "GroupName", "DepartmentCode", "DepartmentName", "SectionCode", "SectionName", "BranchCode",
            "BranchName", "PositionCode", "PositionName", "EmployeeID", "EmployeeName", "TotalScheduleIn",
            "TotalScheduleOut", "TotalPayableHour", "TotalLeaveHour", "TotalAllowanceHour", "TotalExcessiveHour",
            "TotalOTHour", "TotalManualOverHour", "TotalPaidHour", "TotalBreakHour", "TotalAbsentDay",
            "TotalPresentDay", "TotalPresentPD", "TotalPresentNY", "TotalWeekendDayDD", "TotalHolidayDayHD",
            "TotalDDHD", "TotalDayNY", "TotalHourNY", "TotalAbnormalDay", "TotalLeaveDay", "TotalJobCostingUsed",
            "TotalMissPunch", "TotalLate", "TotalUnder", "TotalEarlyLeave", "TotalEarlyIn", "TotalOver",
            "TotalNotYetCalculate", "TotalTransfered", "TotalAbsentDayUC", "TotalNotYetCalculateAA", "TotalDI",
            "IsRotate", "TotalEX", "TotalNY", "TotalABS", "TotalMA", "TotalUC", "TotalRH", "TotalNP"
        };

        private static readonly string[] AttSummaryTrailingColumns =
        {
            "TotalUA", "TotalDD", "TotalPS", "TotalHD", "TotalAL", "TotalALHalfDay", "TotalPD", "TotalNormalDay",
            "TotalLT", "TotalLA", "IsRotateCount", "TotalLTNumber", "TotalALDays", "TotalAADays", "TotalEN",
            "TotalTrng"
        };

        /// <summary>The place of a detail export column; -1 when there is none.</summary>
        public static int export_attdetails_GetArrayNumber(string sColumn)
        {
            return Array.IndexOf(AttDetailsColumns, sColumn);
        }

        /// <summary>The place of a summary export column (after the leave types' for the trailing ones); -1 when there is none.</summary>
        public static int export_attsummary_GetArrayNumber(string sColumn)
        {
            int index = Array.IndexOf(AttSummaryColumns, sColumn);
            if (index >= 0) return index;
            if (sColumn != null && sColumn.StartsWith("TotalLeave") && int.TryParse(sColumn.Substring(10), out int leave) && leave > 0)
                return AttSummaryColumns.Length + leave - 1;
            index = Array.IndexOf(AttSummaryTrailingColumns, sColumn);
            if (index < 0) return -1;
            using (DataTable leaveTypes = clsSQL.LeaveType_Get())
                return AttSummaryColumns.Length + (leaveTypes?.Rows.Count ?? 0) + index;
        }

        /// <summary>The summary export column of the leave type numbered n (from 1).</summary>
        public static string export_attsummary_GetDynamicHeader(string sNumber)
        {
            return "TotalLeave" + sNumber;
        }

        /// <summary>The width a detail export column takes by default: 30 for names and descriptions, else 10.</summary>
        public static int export_attdetails_GetSize(string sColumn)
        {
            return ExportColumnSize(sColumn);
        }

        /// <summary>The width a summary export column takes by default: 30 for names and descriptions, else 10.</summary>
        public static int export_attsummary_GetSize(string sColumn)
        {
            return ExportColumnSize(sColumn);
        }

        private static int ExportColumnSize(string sColumn)
        {
            return sColumn != null && sColumn.EndsWith("Name") ? 30 : 10;
        }

        /// <summary>The separators an export can use (ActualHeader the value, Header the text).</summary>
        public static List<DefaultColumnName> List_GetSeparated()
        {
            return new List<DefaultColumnName>
            {
                new DefaultColumnName { ActualHeader = ",", Header = PopulateMultilangual("Comma") },
                new DefaultColumnName { ActualHeader = ";", Header = PopulateMultilangual("Semicolon") },
                new DefaultColumnName { ActualHeader = "Tab", Header = PopulateMultilangual("Tab") },
                new DefaultColumnName { ActualHeader = "|", Header = PopulateMultilangual("Pipe") },
                new DefaultColumnName { ActualHeader = " ", Header = PopulateMultilangual("Space") },
            };
        }

        /// <summary>The hour formats an export can use (ActualHeader the value, Header the text).</summary>
        public static List<DefaultColumnName> List_GetHourFormat()
        {
            return new List<DefaultColumnName>
            {
                new DefaultColumnName { ActualHeader = "Decimal", Header = PopulateMultilangual("Decimal") },
                new DefaultColumnName { ActualHeader = "Hourddd:dd", Header = PopulateMultilangual("Hour (hhh:mm)") },
                new DefaultColumnName { ActualHeader = "Minute", Header = PopulateMultilangual("Minute") },
            };
        }

        /// <summary>The text in title case (each word's first letter capital), in the current culture.</summary>
        public static string ToTitleCase(this string sText)
        {
            return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase((sText ?? string.Empty).ToLower());
        }
    
        /// <summary>The text with each underscore doubled, so that a header shows it instead of taking it as an access key.</summary>
        public static string Convert_Double_Undersore(this string sText)
        {
            return (sText ?? string.Empty).Replace("_", "__");
        }
    
        /// <summary>The text as a tab header shows it: underscores doubled (not access keys), in title case.</summary>
        public static string ToHeaderText(this string sText)
        {
            return Convert_Double_Undersore(ToTitleCase(sText));
        }
    
        /// <summary>The separator a template stores (List_GetSeparated's value) as written: "Tab" is a tab.</summary>
        public static string export_separated(string sSeparated)
        {
            return sSeparated == "Tab" ? "\t" : sSeparated ?? string.Empty;
        }

        /// <summary>
        /// The days of an attendance table (UserID, Date, In, Out, ...) with one record only, a
        /// clock-out missing; usersCapFace gets the users they belong to (UserID).
        /// </summary>
        public static DataTable Calc_WorkDone(DataTable dtAttn, ref DataTable usersCapFace)
        {
            DataTable missing = dtAttn.Clone();
            foreach (DataRow row in dtAttn.Rows)
                if (row["In"].ToString() == row["Out"].ToString()) missing.ImportRow(row);
            usersCapFace = new DataTable();
            usersCapFace.Columns.Add("UserID", typeof(string));
            foreach (string user in new HashSet<string>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<DataRow>(missing.Rows), r => r["UserID"].ToString())))
                usersCapFace.Rows.Add(user);
            return missing;
        }
    }
}
