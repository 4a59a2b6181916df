using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>Punches left in the database by users who no longer exist, and their removal.</summary>
    public static partial class cls_dbms
    {
        /// <summary>Named parameters for a list of user IDs written "'a','b'"; false for an empty list.</summary>
        private static bool UserList(string quotedIDs, Dictionary<string, object> parameters, out string names)
        {
            List<string> list = new List<string>();
            foreach (string part in (quotedIDs ?? string.Empty).Split(','))
            {
                string id = part.Trim();
                if (id.Length >= 2 && id[0] == '\'' && id[id.Length - 1] == '\'') id = id.Substring(1, id.Length - 2).Replace("''", "'");
                if (id.Length == 0) continue;
                string name = "@u" + list.Count;
                list.Add(name);
                parameters[name] = id;
            }
            names = string.Join(",", list);
            return list.Count > 0;
        }

        /// <summary>The number of punches of the listed users ("'a','b'"), as text.</summary>
        public static string AuditData_Count(string quotedUserIDs)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (!UserList(quotedUserIDs, parameters, out string names)) return "0";
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM auditdata WHERE userid IN (" + names + ")", parameters)).ToString();
        }

        /// <summary>Removes the punches of the listed users ("'a','b'").</summary>
        public static bool AuditData_Delete(string quotedUserIDs)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (!UserList(quotedUserIDs, parameters, out string names)) return true;
            return clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid IN (" + names + ")", parameters);
        }

        /// <summary>True when punches of the user ID are stored although no such user is (any more).</summary>
        public static bool CheckUserExistPreviously(string userID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord(
                "SELECT COUNT(*) FROM auditdata a WHERE a.userid = @id AND NOT EXISTS (SELECT 1 FROM users u WHERE u.UserID = a.userid)",
                new Dictionary<string, object> { { "@id", userID } })) > 0;
        }

        /// <summary>The rows of <paramref name="users"/> (column UserID) whose ID has punches stored but no user.</summary>
        public static DataTable CheckUserExistPreviously(DataTable users)
        {
            DataTable result = users.Clone();
            foreach (DataRow row in users.Rows)
                if (CheckUserExistPreviously(row["UserID"].ToString())) result.ImportRow(row);
            return result;
        }

        /// <summary>Removes all punches of a user ID.</summary>
        public static bool DeleteUserAuditData(string userID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @id", new Dictionary<string, object> { { "@id", userID } });
        }
    }
}
