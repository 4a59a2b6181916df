using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class cls_dbms
    {
        /// <summary>
        /// The user IDs (EmployeeID) that have punches stored but no user, of those a filter names
        /// ("UserID like 'a' OR UserID like 'b' ...": the quoted values).
        /// </summary>
        public static DataTable AuditData_GetUserNotExisted(string userFilter)
        {
            List<string> ids = new List<string>();
            foreach (Match m in Regex.Matches(userFilter ?? string.Empty, "'((?:[^']|'')*)'"))
                ids.Add("'" + m.Groups[1].Value + "'");
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (!UserList(string.Join(",", ids), parameters, out string names))
                return clsCommon.SQLDataTable("SELECT DISTINCT a.userid AS EmployeeID FROM auditdata a WHERE 1 = 0");
            return clsCommon.SQLDataTable("SELECT DISTINCT a.userid AS EmployeeID FROM auditdata a WHERE a.userid IN (" + names + ") " +
                "AND NOT EXISTS (SELECT 1 FROM users u WHERE u.UserID = a.userid)", parameters);
        }
    }
}
