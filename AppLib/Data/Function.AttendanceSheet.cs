using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The planner days of the listed users (the roster import's "a','b" list of user or
        /// employee IDs): userid and code, the day (a date, as the import matches its rows' dates).
        /// </summary>
        public static DataTable Planner_GetUser(string userIDs)
        {
            Dictionary<string, object> p = new Dictionary<string, object> { { "@u", string.Empty } };
            foreach (string id in userIDs.Split(new[] { "','" }, StringSplitOptions.RemoveEmptyEntries)) p.Add("@u" + p.Count, id);
            string list = string.Join(", ", p.Keys);
            return clsCommon.SQLDataTable("SELECT userid, WorkDate AS code, code AS PlannerDay FROM ts_t_planner WHERE userid IN (" + list + ") " +
                "OR userid IN (SELECT UserID FROM users WHERE EmployeeID IN (" + list + "))", p);
        }

        /// <summary>
        /// How many sheet rows (user-days) the attendance sheet holds over a preset period (the
        /// preset fills the dates), of every user or of the users of a table.
        /// </summary>
        public static int Attn_Sheet_Count(bool isAllUser, DataTable users, string selection, ref DateTime from, ref DateTime to)
        {
            DateTime_Select(selection, ref from, ref to);
            return clsSQL.Attn_Sheet_Get(isAllUser, null, users, from, to, string.Empty).Rows.Count;
        }

        /// <summary>How many sheet rows (user-days) the attendance sheet holds from one date to another.</summary>
        public static int Attn_Sheet_Count(bool isAllUser, DataTable users, string selection, DateTime from, DateTime to)
        {
            return Attn_Sheet_Count(isAllUser, users, selection, ref from, ref to);
        }

        /// <summary>
        /// The attendance sheet over a preset period (the preset fills the dates), of every user or
        /// of the users of a table, with a row cap ("LIMIT n", empty for none).
        /// </summary>
        public static DataTable Attn_Sheet_Get(bool isAllUser, bool isEditMode, DataTable users, string selection, ref DateTime from, ref DateTime to, string limit)
        {
            DateTime_Select(selection, ref from, ref to);
            return clsSQL.Attn_Sheet_Get(isAllUser, null, users, from, to, limit);
        }

        // The punches as the attendance record list shows them, with their terminal's name and
        // their user's employee ID and name; each filter is a comma list ("(a,b)", "a,b", or
        // "a,b) AND" as the list's search builds it), empty for all.
        private const string AuditListSql = "SELECT a.id AS nLogID, a.checktime AS nLogDate, a.checktime AS dTimeStamp, d.DeviceName AS device_name, " +
            "a.userid AS user_id, u.EmployeeID AS employee_id, u.Name AS user_name, a.verifytype AS verify, a.checktype AS check_type, " +
            "a.verifytype AS verify_code, a.workcode, a.checktime AS timestamp, a.downloadtime AS createddate, a.verifytype AS verify_type, " +
            "'' AS Photo, '' AS Photo1, '' AS MarkerID, 1 AS IsValid, a.checktime, a.serialno AS device_serialno " +
            "FROM auditdata a LEFT JOIN device d ON d.SerialNo = a.serialno LEFT JOIN users u ON u.UserID = a.userid WHERE 1 = 1";

        private static string AuditListFilter(string column, string values, string prefix, Dictionary<string, object> parameters)
        {
            List<string> names = new List<string>();
            foreach (string part in (values ?? string.Empty).Replace(") AND", ")").Trim().TrimStart('(').TrimEnd(')').Split(','))
            {
                string value = part.Trim().Trim('\'', '"').Trim();
                if (value.Length == 0) continue;
                string name = "@" + prefix + names.Count;
                names.Add(name);
                parameters[name] = value;
            }
            return names.Count == 0 ? string.Empty : " AND " + column + " IN (" + string.Join(",", names) + ")";
        }

        private static DataTable AuditList(string where, Dictionary<string, object> parameters, string users, string doors, string workCodes,
            string checkTypes, string verifyTypes, string order, string limit)
        {
            string sql = AuditListSql + where + AuditListFilter("a.userid", users, "u", parameters) + AuditListFilter("a.serialno", doors, "d", parameters)
                + AuditListFilter("a.workcode", workCodes, "w", parameters) + AuditListFilter("a.checktype", checkTypes, "c", parameters)
                + AuditListFilter("a.verifytype", verifyTypes, "v", parameters) + " ORDER BY a.checktime " + order;
            DataTable dt = clsCommon.SQLDataTable(sql, parameters);
            Match m = Regex.Match(limit ?? string.Empty, @"\d+");
            if (m.Success)
                for (int max = int.Parse(m.Value), i = dt.Rows.Count - 1; i >= max; i--) dt.Rows.RemoveAt(i);
            return dt;
        }

        /// <summary>
        /// The punches between two times for the attendance record list, of the listed users,
        /// terminals, work codes, check types and verify types (each empty for all), with a row cap
        /// ("LIMIT n", empty for none).
        /// </summary>
        public static DataTable AuditData_GetPanelMerged(string dateFrom, string dateTo, string users, string doors, string workCodes,
            string checkTypes, string verifyTypes, string limit)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "@from", clsCommon.ToDateTime(dateFrom) }, { "@to", clsCommon.ToDateTime(dateTo) } };
            return AuditList(" AND a.checktime >= @from AND a.checktime <= @to", parameters, users, doors, workCodes, checkTypes, verifyTypes, "ASC", limit);
        }

        /// <summary>The latest 100 punches of the listed users, terminals, work codes, check types and verify types, latest first.</summary>
        public static DataTable AuditData_Get100TransLog(string users, string doors, string workCodes, string checkTypes, string verifyTypes, bool isLatestFirst)
        {
            return AuditList(string.Empty, new Dictionary<string, object>(), users, doors, workCodes, checkTypes, verifyTypes, isLatestFirst ? "DESC" : "ASC", "100");
        }

        /// <summary>
        /// The punches between two times that a terminal took a photo with (the photo's ID as
        /// MarkerID), of every user or of the listed users.
        /// </summary>
        public static DataTable AuditData_GetLight(bool isAllUser, string dateFrom, string dateTo, string users)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "@from", clsCommon.ToDateTime(dateFrom) }, { "@to", clsCommon.ToDateTime(dateTo) } };
            string sql = "SELECT a.id AS nLogID, a.checktime AS nLogDate, a.checktime AS dTimeStamp, p.id AS MarkerID FROM auditdata a " +
                "JOIN attnphoto p ON p.userid = a.userid AND p.checktime = a.checktime WHERE a.checktime >= @from AND a.checktime <= @to";
            if (!isAllUser) sql += AuditListFilter("a.userid", users, "u", parameters);
            return clsCommon.SQLDataTable(sql, parameters);
        }

        /// <summary>The access verify types (the verify table's ID and name).</summary>
        public static List<AppLib.model.VerifyTypeCollection> List_GetVerifyType()
        {
            List<AppLib.model.VerifyTypeCollection> list = new List<AppLib.model.VerifyTypeCollection>();
            foreach (DataRow row in clsCommon.SQLDataTable("SELECT VerifyID, Name FROM verify ORDER BY VerifyID").Rows)
                list.Add(new AppLib.model.VerifyTypeCollection { iVerify = clsCommon.ToInt(row["VerifyID"]), sVerify = row["Name"].ToString() });
            return list;
        }

        /// <summary>
        /// The punches of users no longer on the user list, one row per such user: num (1, 2, ...),
        /// UserID, their first and last punch (MinLog, MaxLog) and how many (LogCount).
        /// </summary>
        public static List<DataRow> AuditData_GetDeletedUserAuditData()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT a.userid AS UserID, MIN(a.checktime) AS MinLog, MAX(a.checktime) AS MaxLog, COUNT(*) AS LogCount " +
                "FROM auditdata a LEFT JOIN users u ON u.UserID = a.userid WHERE u.UserID IS NULL GROUP BY a.userid ORDER BY a.userid");
            dt.Columns.Add("num", typeof(int));
            for (int i = 0; i < dt.Rows.Count; i++) dt.Rows[i]["num"] = i + 1;
            return dt.Rows.Cast<DataRow>().ToList();
        }
    }
}
