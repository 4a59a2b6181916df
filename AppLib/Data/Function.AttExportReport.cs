using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.Data.model;
using AppLib.lib;
using DevExpress.Xpf.Grid;

namespace AppLib.Data
{
    public static partial class Function
    {
        // The attendance detail and summary exports (winExport): a template's selected fields
        // ("Column:size" entries, comma-separated; the columns of the template screen's lists),
        // the users' attendance of each day of the period, and one row a day (details) or a
        // user (summary) holding the fields that the attendance records give.

        /// <summary>The columns a template's selected fields name, in order.</summary>
        private static List<string> ExportSelectedColumns(string selectedFields)
        {
            return (selectedFields ?? string.Empty).Split(new[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => f.Split(':')[0].Trim()).Where(f => f != string.Empty).Distinct().ToList();
        }

        private static List<string> ExportUserList(string users)
        {
            List<string> list = (users ?? string.Empty).Split(',').Select(u => u.Trim().Trim('\'')).Where(u => u != string.Empty).ToList();
            return list.Count == 0 ? null : list;
        }

        private static DataTable ExportColumnsTable(string selectedFields)
        {
            DataTable dt = new DataTable();
            foreach (string c in ExportSelectedColumns(selectedFields)) dt.Columns.Add(c, typeof(string));
            return dt;
        }

        private static void ExportColumnsGrid(GridControl grid, string selectedFields)
        {
            grid.Columns.Clear();
            foreach (string c in ExportSelectedColumns(selectedFields))
                grid.Columns.Add(new GridColumn { FieldName = c, Header = clsFuncs.PopulateMultilangual(c) });
        }

        /// <summary>The detail export's table: a text column for each selected field.</summary>
        public static DataTable Attendance_GenerateReportDetailsDataTable(string selectedFields, string splitTerminalID, string terminalID)
        {
            return ExportColumnsTable(selectedFields);
        }

        /// <summary>Gives the grid a column for each selected field of a detail export.</summary>
        public static void ExportAttnDetails_GenerateReportDetailsGridControl(GridControl grid, string selectedFields, string splitTerminalID, string terminalID)
        {
            ExportColumnsGrid(grid, selectedFields);
        }

        /// <summary>The summary export's table: a text column for each selected field.</summary>
        public static DataTable Attendance_GenerateReportSummaryDataTable(string selectedFields)
        {
            return ExportColumnsTable(selectedFields);
        }

        /// <summary>Gives the grid a column for each selected field of a summary export.</summary>
        public static void ExportAttnSummary_GenerateReportSummaryGridControl(GridControl grid, string selectedFields)
        {
            ExportColumnsGrid(grid, selectedFields);
        }

        /// <summary>The listed users (all when the list is empty): UserID, EmployeeID, Name, DepartmentID.</summary>
        public static DataTable AttnDetails_GetUser(string selectedFields, string users)
        {
            return ExportAttn_Summary_GetUser(users);
        }

        /// <summary>The listed users' details (all when the list is empty): every field of the users.</summary>
        public static DataTable AttnDetails_GetUserInfo(string selectedFields, string users)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            return clsCommon.SQLDataTable("SELECT * FROM users WHERE " + AuditInList("UserID", users, p, "u") + " ORDER BY UserID", p);
        }

        /// <summary>The listed users (all when the list is empty): UserID, EmployeeID, Name, DepartmentID.</summary>
        public static DataTable ExportAttn_Summary_GetUser(string users)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            return clsCommon.SQLDataTable("SELECT UserID, EmployeeID, Name, DepartmentID FROM users WHERE " + AuditInList("UserID", users, p, "u") + " ORDER BY UserID", p);
        }

        /// <summary>The departments: DepartmentID, DepartmentName.</summary>
        public static DataTable AttnDetails_GetDepartment(string selectedFields)
        {
            return clsCommon.SQLDataTable("SELECT DepartmentID, DepartmentName FROM department ORDER BY DepartmentID");
        }

        /// <summary>The work codes that the attendance records hold (workcode).</summary>
        public static DataTable AttnDetails_GetWorkCode(string selectedFields)
        {
            return clsCommon.SQLDataTable("SELECT DISTINCT workcode FROM auditdata ORDER BY workcode");
        }

        /// <summary>The leave types.</summary>
        public static DataTable AttnDetails_GetLeaveType(string selectedFields)
        {
            return clsSQL.LeaveType_Get();
        }

        /// <summary>The users' attendance of each day of the period (UserID, EmployeeID, Name, Date, In, Out, Hours).</summary>
        public static DataTable AttnDetails_GetAttendance(ExportAttnOptions options, string users, DateTime start, DateTime end)
        {
            return PayrollExport.DailyAttendance(ExportUserList(users), start, end);
        }

        /// <summary>The work code of each user's day: UserID, Date, workcode (of the day's first record with one).</summary>
        public static DataTable ExportAttn_Details_JobCost(string users, DateTime start, DateTime end, string selectedFields)
        {
            Dictionary<string, object> p = new Dictionary<string, object> { { "@from", start.Date }, { "@to", end.Date.AddDays(1) } };
            return clsCommon.SQLDataTable("SELECT userid AS UserID, DATE_FORMAT(checktime, '%Y-%m-%d') AS Date, MIN(workcode) AS workcode FROM auditdata" +
                " WHERE checktime >= @from AND checktime < @to AND workcode <> '' AND workcode <> '0' AND " + AuditInList("userid", users, p, "u") +
                " GROUP BY userid, DATE_FORMAT(checktime, '%Y-%m-%d')", p);
        }

        /// <summary>The terminals of each user's day: UserID, Date, TerminalIn (of the first record), TerminalOut (of the last).</summary>
        public static DataTable ExportAttn_Details_TerminalID(string users, DateTime start, DateTime end)
        {
            Dictionary<string, object> p = new Dictionary<string, object> { { "@from", start.Date }, { "@to", end.Date.AddDays(1) } };
            DataTable records = clsCommon.SQLDataTable("SELECT userid, checktime, serialno FROM auditdata WHERE checktime >= @from AND checktime < @to AND " +
                AuditInList("userid", users, p, "u") + " ORDER BY userid, checktime", p);
            DataTable result = new DataTable();
            foreach (string c in new[] { "UserID", "Date", "TerminalIn", "TerminalOut" }) result.Columns.Add(c, typeof(string));
            foreach (var day in records.Rows.Cast<DataRow>().GroupBy(r => r["userid"] + "\u001f" + clsCommon.ToDateTime(r["checktime"]).ToString("yyyy-MM-dd")))
            {
                DataRow first = day.First(), last = day.Last();
                result.Rows.Add(first["userid"].ToString(), clsCommon.ToDateTime(first["checktime"]).ToString("yyyy-MM-dd"), first["serialno"].ToString(), last["serialno"].ToString());
            }
            return result;
        }

        /// <summary>The row of a user's day in a table of days (UserID, Date); null when there is none.</summary>
        private static DataRow ExportFind(DataTable dt, string userID, string date)
        {
            if (dt == null || !dt.Columns.Contains("UserID") || !dt.Columns.Contains("Date")) return null;
            return dt.Select("UserID = '" + userID.Replace("'", "''") + "' AND Date = '" + date + "'").FirstOrDefault();
        }

        private static void ExportSet(DataRow row, string column, object value)
        {
            if (row.Table.Columns.Contains(column)) row[column] = Convert.ToString(value);
        }

        /// <summary>
        /// Adds one day of a user (a row of AttnDetails_GetAttendance) to a detail export's table,
        /// filling the selected fields the records give: employee, department, first and last
        /// record, hours, terminals, work code, whether a punch is missing.
        /// </summary>
        public static void ExportAttnDetails_ProcessRow(DataTable dtExport, DataRow attn, DataTable dtWithOutClock, DataTable dtUsersCapFace, DataTable dtWorkDone,
            DataTable dtTerminalID, DataTable dtUser, DataTable dtUserInfo, DataTable dtWorkCode, DataTable dtLeaveType, DataTable dtDept, ExportAttnOptions options)
        {
            string userID = attn["UserID"].ToString(), date = attn["Date"].ToString();
            DataRow row = dtExport.NewRow();
            ExportSet(row, "EmployeeID", attn["EmployeeID"].ToString() != "" ? attn["EmployeeID"] : userID);
            ExportSet(row, "EmployeeName", attn["Name"]);
            DataRow user = dtUser?.Select("UserID = '" + userID.Replace("'", "''") + "'").FirstOrDefault();
            DataRow dept = user == null || dtDept == null ? null : dtDept.Select("DepartmentID = " + clsCommon.ToInt(user["DepartmentID"])).FirstOrDefault();
            ExportSet(row, "DepartmentCode", user?["DepartmentID"]);
            ExportSet(row, "DepartmentName", dept?["DepartmentName"]);
            ExportSet(row, "ContentIn", date + " " + attn["In"]);
            ExportSet(row, "ContentOut", date + " " + attn["Out"]);
            ExportSet(row, "ContentDone", attn["Hours"]);
            ExportSet(row, "NormalDay", date);
            bool missPunch = attn["In"].ToString() == attn["Out"].ToString();
            ExportSet(row, "IsMissPunch", missPunch ? "1" : "0");
            ExportSet(row, "IsMissPunchOut", missPunch ? "1" : "0");
            ExportSet(row, "IsMissPunchIn", "0");
            DataRow terminal = ExportFind(dtTerminalID, userID, date);
            if (terminal != null)
            {
                ExportSet(row, "TerminalIn", terminal["TerminalIn"]);
                ExportSet(row, "TerminalOut", terminal["TerminalOut"]);
                ExportSet(row, "TerminalInID", terminal["TerminalIn"]);
                ExportSet(row, "TerminalOutID", terminal["TerminalOut"]);
                ExportSet(row, "TerminalID", terminal["TerminalIn"]);
            }
            DataRow work = ExportFind(dtWorkDone, userID, date);
            if (work != null) ExportSet(row, "JobCostingID", work["workcode"]);
            lock (dtExport) dtExport.Rows.Add(row);
        }

        /// <summary>
        /// Adds a user's totals over the period (from the days of dtAttn) to a summary export's
        /// table: employee, department, days present, hours, days with a missing punch.
        /// </summary>
        public static void ExportAttnSummary_ProcessRow_v2(DataRow user, DataTable dtAttn, DataTable dtExport, DataTable dtLeave, DataTable dtWorkDone, DataTable dtWithOutClock, ExportAttnOptions options)
        {
            string userID = user["UserID"].ToString();
            DataRow[] days = dtAttn.Select("UserID = '" + userID.Replace("'", "''") + "'");
            DataRow row = dtExport.NewRow();
            ExportSet(row, "EmployeeID", user["EmployeeID"].ToString() != "" ? user["EmployeeID"] : userID);
            ExportSet(row, "EmployeeName", user["Name"]);
            ExportSet(row, "DepartmentCode", user["DepartmentID"]);
            ExportSet(row, "TotalPresentDay", days.Length);
            double hours = days.Sum(d => double.Parse(d["Hours"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
            ExportSet(row, "TotalPayableHour", hours.ToString("0.00"));
            ExportSet(row, "TotalPaidHour", hours.ToString("0.00"));
            ExportSet(row, "TotalMissPunch", days.Count(d => d["In"].ToString() == d["Out"].ToString()));
            ExportSet(row, "TotalScheduleIn", days.Length);
            ExportSet(row, "TotalScheduleOut", days.Count(d => d["In"].ToString() != d["Out"].ToString()));
            lock (dtExport) dtExport.Rows.Add(row);
        }

        /// <summary>Names the summary's leave-type columns (TotalLeave1, ...) by their leave type (LeaveName), in their captions.</summary>
        public static void ExportAttnSummary_GenerateReportSummaryDataTable(DataTable dtOutput, DataTable dtLeave)
        {
            if (dtLeave == null) return;
            for (int i = 0; i < dtLeave.Rows.Count; i++)
            {
                string column = clsFuncs.export_attsummary_GetDynamicHeader((i + 1).ToString());
                if (dtOutput.Columns.Contains(column) && dtLeave.Columns.Contains("LeaveName"))
                    dtOutput.Columns[column].Caption = dtLeave.Rows[i]["LeaveName"].ToString();
            }
        }

        /// <summary>The language key of an export column's header: the column's own name.</summary>
        public static string ExportAttn_ReturnColName(string column)
        {
            return column;
        }

        /// <summary>The header text of a leave-type column (its leave type's name); empty for the other columns, whose header is their language key.</summary>
        public static string ExportAttn_ReturnColName_Text(string column)
        {
            if (column == null || !column.StartsWith("TotalLeave") || !int.TryParse(column.Substring(10), out int n) || n < 1) return string.Empty;
            using (DataTable leave = clsSQL.LeaveType_Get())
                return leave != null && n <= leave.Rows.Count && leave.Columns.Contains("LeaveName") ? leave.Rows[n - 1]["LeaveName"].ToString() : string.Empty;
        }

        /// <summary>The header text of a detail export's column, in the user's language.</summary>
        public static string Attendance_ExportAttnDetails_ReturnColName_Text(string selectedFields, string column)
        {
            string text = ExportAttn_ReturnColName_Text(column);
            return text != string.Empty ? text : clsFuncs.PopulateMultilangual(ExportAttn_ReturnColName(column));
        }
    }
}
