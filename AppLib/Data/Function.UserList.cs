using System;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The ID a new user is offered: one above the largest numeric user ID ("1" when there is none).</summary>
        public static string CalculateUserID()
        {
            long max = 0;
            using (System.Data.DataTable dt = clsCommon.SQLDataTable("SELECT UserID FROM users"))
                foreach (System.Data.DataRow row in dt.Rows)
                    if (long.TryParse(row["UserID"].ToString().Trim(), out long id) && id > max) max = id;
            return (max + 1).ToString();
        }

        /// <summary>When the details of the active users (or, with <paramref name="isDeleted"/>, the terminated ones) last changed; empty when never.</summary>
        public static string User_GetLastUpdate(bool isDeleted)
        {
            return clsCommon.SQLGetSingleRecord("SELECT MAX(i.LastUpdate) FROM userinfo i INNER JOIN users u ON u.UserID = i.UserID WHERE u.IsTerminated = @t",
                P("@t", isDeleted ? "1" : "0"));
        }

        /// <summary>True when some user's details changed at or after that time.</summary>
        public static bool User_GetLastUpdate_ByTime(DateTime since)
        {
            return clsCommon.ToDateTime(User_GetLastUpdate(false)) >= since || clsCommon.ToDateTime(User_GetLastUpdate(true)) >= since;
        }
        /// <summary>
        /// Stores the terminal-side details of a user just added (card, password, privilege, enabled), its employee ID,
        /// duty roster group, pay class and verify type. The access group is linked by its own call.
        /// </summary>
        public static bool User_AddNewUserInfo(ObjUserInfo userInfo, string employeeID, string accessGroup, string dutyGroup, string payClass)
        {
            bool isOK = clsCommon.SQLUpdateCommand("UPDATE users SET CardNo = @card, Password = @pwd, Privilege = @priv, Enabled = @enabled, " +
                "EmployeeID = @emp, DutyGroup = @duty WHERE UserID = @userid",
                P("@card", userInfo.sCardNo ?? string.Empty, "@pwd", userInfo.sPassword ?? string.Empty, "@priv", userInfo.iPrivilege,
                  "@enabled", userInfo.isEnabled ? 1 : 0, "@emp", employeeID ?? string.Empty, "@duty", dutyGroup ?? string.Empty, "@userid", userInfo.sUserID));
            return isOK && clsSQL.UserInfo_UpdateSingleRecord(userInfo.sUserID, "PayClassID", "PayClass", payClass ?? string.Empty, System.Data.DbType.String)
                && clsSQL.UserInfo_UpdateSingleRecord(userInfo.sUserID, "VerifyType", "VerifyType", userInfo.UserVerifyType.ToString(), System.Data.DbType.String);
        }
    }
}
