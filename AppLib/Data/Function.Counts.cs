using System.Collections.Generic;
using System.Data;
using AppLib.Data.model;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// Named parameters for a list of values written "a,b", "'a','b'" or "(a,b)"; the
        /// placeholders ("@v0,@v1") come back in <paramref name="names"/>. False for an empty list.
        /// </summary>
        private static bool ListParameters(string values, Dictionary<string, object> parameters, out string names)
        {
            List<string> list = new List<string>();
            foreach (string part in (values ?? string.Empty).Trim().TrimStart('(').TrimEnd(')').Split(','))
            {
                string value = part.Trim().Trim('\'', '"').Trim();
                if (value.Length == 0) continue;
                string name = "@v" + list.Count;
                list.Add(name);
                parameters[name] = value;
            }
            names = string.Join(",", list);
            return list.Count > 0;
        }

        /// <summary>The number of doors.</summary>
        public static int Door_Count()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door"));
        }

        /// <summary>The number of punches between two times, of the listed users (all users when the list is empty).</summary>
        public static int AuditData_Count(string dateFrom, string dateTo, string userIDs)
        {
            Dictionary<string, object> parameters = P("@from", clsCommon.ToDateTime(dateFrom), "@to", clsCommon.ToDateTime(dateTo));
            string sql = "SELECT COUNT(*) FROM auditdata WHERE checktime >= @from AND checktime <= @to";
            if (ListParameters(userIDs, parameters, out string names)) sql += " AND userid IN (" + names + ")";
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord(sql, parameters));
        }

        /// <summary>Removes the punches of the listed users ("(id,id)").</summary>
        public static bool AuditData_RemoveByUserID(string userIDs)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (!ListParameters(userIDs, parameters, out string names)) return true;
            return clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid IN (" + names + ")", parameters);
        }

        /// <summary>True when the users table holds the user.</summary>
        public static bool User_CheckUserExisted_UserTableOnly(string userID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE UserID = @id", P("@id", userID))) > 0;
        }

        /// <summary>The name of the device at that IP address; empty when there is none.</summary>
        public static string GetDeviceNameByIpAddress(string ipAddress)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DeviceName FROM device WHERE IPAddress = @ip", P("@ip", ipAddress));
        }

        /// <summary>The IDs, names and serial numbers of all devices.</summary>
        public static DataTable DeviceSN()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID, DeviceName, SerialNo FROM device ORDER BY DeviceName");
        }

        /// <summary>The number of departments that stand under another.</summary>
        public static int UserGroupChildCount()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM department WHERE ParentID <> 0"));
        }

        /// <summary>The user counts of the user chart: all, active and not, and those with a department, card, password, face or fingerprints.</summary>
        public static UserInfoPieChart TotalUsersCount()
        {
            UserInfoPieChart info = new UserInfoPieChart();
            using (DataTable dt = clsCommon.SQLDataTable(
                "SELECT COUNT(*) AS total, " +
                "SUM(CASE WHEN Enabled = 1 AND IsTerminated <> '1' THEN 1 ELSE 0 END) AS active, " +
                "SUM(CASE WHEN DepartmentID <> 0 THEN 1 ELSE 0 END) AS dept, " +
                "SUM(CASE WHEN CardNo <> '' THEN 1 ELSE 0 END) AS card, " +
                "SUM(CASE WHEN Password <> '' THEN 1 ELSE 0 END) AS pwd FROM users"))
            {
                if (dt.Rows.Count > 0)
                {
                    info.userCount = clsCommon.ToInt(dt.Rows[0]["total"]);
                    info.activeCount = clsCommon.ToInt(dt.Rows[0]["active"]);
                    info.inactiveCount = info.userCount - info.activeCount;
                    info.userDeptCount = clsCommon.ToInt(dt.Rows[0]["dept"]);
                    info.userCardNoCount = clsCommon.ToInt(dt.Rows[0]["card"]);
                    info.userPwdCount = clsCommon.ToInt(dt.Rows[0]["pwd"]);
                }
            }
            info.userFaceCount = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(DISTINCT UserID) FROM userface"));
            info.userFP9Count = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(DISTINCT UserID) FROM usertemplate WHERE Version = 9"));
            info.userFP10Count = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(DISTINCT UserID) FROM usertemplate WHERE Version = 10"));
            return info;
        }

        /// <summary>
        /// The names that an export schedule covers, for its list: the listed users' names, or
        /// when no users are listed the listed departments' names (comma-separated).
        /// </summary>
        public static string GetExportSchedulerName(string userIDs, string departmentIDs)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            DataTable dt;
            if (ListParameters(userIDs, parameters, out string names))
                dt = clsCommon.SQLDataTable("SELECT Name FROM users WHERE UserID IN (" + names + ") ORDER BY Name", parameters);
            else if (ListParameters(departmentIDs, parameters, out names))
                dt = clsCommon.SQLDataTable("SELECT DepartmentName FROM department WHERE DepartmentID IN (" + names + ") ORDER BY DepartmentName", parameters);
            else
                return string.Empty;
            using (dt)
            {
                List<string> list = new List<string>();
                foreach (DataRow row in dt.Rows) list.Add(row[0].ToString());
                return string.Join(", ", list);
            }
        }
    }
}
