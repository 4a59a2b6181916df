using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>All system users.</summary>
        public static DataTable SystemUser_Get()
        {
            return clsCommon.SQLDataTable("SELECT * FROM systemuser ORDER BY SystemUserID");
        }

        /// <summary>The system user with that ID (none when there is no such user), with the names the fingerprint login reads.</summary>
        public static DataTable SystemUser_Get(string systemUserID)
        {
            return clsCommon.SQLDataTable(clsFuncs.SystemUserLoginSelect + " WHERE SystemUserID = @id", P("@id", clsCommon.ToInt(systemUserID)));
        }

        /// <summary>True when another user already has this (non-empty) password.</summary>
        public static bool CheckUserPassword(string password, string userID)
        {
            if (string.IsNullOrEmpty(password)) return false;
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE Password = @pwd AND UserID <> @userid",
                P("@pwd", password, "@userid", userID)).ToInt() > 0;
        }

        /// <summary>The users whose (non-empty) password another user has too; the ID also as Code, as the user list reads it.</summary>
        public static DataTable CheckUserPassword()
        {
            return clsCommon.SQLDataTable(
                "SELECT u.UserID, u.Name, u.UserID AS Code FROM users u WHERE u.Password <> '' AND u.Password IN " +
                "(SELECT p.Password FROM users p WHERE p.Password <> '' GROUP BY p.Password HAVING COUNT(*) > 1) ORDER BY u.UserID");
        }

        /// <summary>
        /// Removes all biometric data of one kind of a user, by the devices' bio type code:
        /// 0 the photo, 1 the fingerprint templates, any other code (face) the face templates.
        /// </summary>
        public static bool User_BioTemplate_RemoveAll(string userID, int bioType)
        {
            if (bioType == 0)
                return clsCommon.SQLUpdateCommand("UPDATE users SET Photo = NULL WHERE UserID = @userid", P("@userid", userID));
            string table = bioType == 1 ? "usertemplate" : "userface";
            return clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @userid", P("@userid", userID));
        }

        /// <summary>True when a photo of the user is stored.</summary>
        public static bool User_BioTemplate_Check_FacePhoto(string userID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE UserID = @userid AND Photo IS NOT NULL AND Photo <> ''", P("@userid", userID)).ToInt() > 0;
        }

        /// <summary>True when another user already has this (non-empty) employee ID.</summary>
        public static bool CheckEmployeeID(string employeeID, string userID)
        {
            if (string.IsNullOrEmpty(employeeID)) return false;
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE EmployeeID = @emp AND UserID <> @userid",
                P("@emp", employeeID, "@userid", userID)).ToInt() > 0;
        }

        /// <summary>True when another user already has this (non-empty) e-mail address.</summary>
        public static bool CheckEmail(string email, string userID)
        {
            if (string.IsNullOrEmpty(email)) return false;
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE Email = @email AND UserID <> @userid",
                P("@email", email, "@userid", userID)).ToInt() > 0;
        }

        /// <summary>The user IDs with their employee IDs.</summary>
        public static DataTable User_GetEmployeeID()
        {
            return clsCommon.SQLDataTable("SELECT UserID, EmployeeID FROM users ORDER BY UserID");
        }

        /// <summary>Sets a user's card number.</summary>
        public static bool User_UpdateCardNo(string userID, string userName, string cardNo, string oldCardNo)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET CardNo = @card WHERE UserID = @userid", P("@card", cardNo ?? string.Empty, "@userid", userID));
        }

        /// <summary>Keeps the ID that the ADMS server gave the user's person record.</summary>
        public static bool User_UpdateIdAdms(string userID, string userName, string admsID, string oldAdmsID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET IdAdms = @adms WHERE UserID = @userid", P("@adms", admsID ?? string.Empty, "@userid", userID));
        }

        /// <summary>True when the user is marked as terminated.</summary>
        public static bool IsTerminateUser(string userID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT IsTerminated FROM users WHERE UserID = @userid", P("@userid", userID)) == "1";
        }

        /// <summary>
        /// The punches between two times (text in the database's date format) that also meet the
        /// caller's condition <paramref name="sqlCondition"/> (appended as given, e.g. " AND ...").
        /// </summary>
        public static DataTable AuditData_Getlight(string dateFrom, string dateTo, string sqlCondition)
        {
            return clsCommon.SQLDataTable("SELECT * FROM auditdata WHERE checktime >= @from AND checktime <= @to" + (sqlCondition ?? string.Empty) + " ORDER BY checktime",
                P("@from", clsCommon.ToDateTime(dateFrom), "@to", clsCommon.ToDateTime(dateTo)));
        }

        /// <summary>The name of a punch's check type (1 in, 2 break, 3 resume, 4 out, 5 overtime, 6 done) as the settings name it; empty for others.</summary>
        public static string CheckTypeDesc(string checkType)
        {
            switch (clsCommon.ToInt(checkType))
            {
                case 1: return IngressLib.SystemSettings.ContentInName;
                case 2: return IngressLib.SystemSettings.ContentBreakName;
                case 3: return IngressLib.SystemSettings.ContentResumeName;
                case 4: return IngressLib.SystemSettings.ContentOutName;
                case 5: return IngressLib.SystemSettings.ContentOTName;
                case 6: return IngressLib.SystemSettings.ContentDoneName;
                default: return string.Empty;
            }
        }

        /// <summary>Clears the device password of the users of a comma-separated list of IDs (quoted or not, as the user list joins them).</summary>
        public static bool ResetUserPassword(string userID)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLUpdateCommand("UPDATE users SET Password = '' WHERE UserID IN (" + clsSQL.InList(userID, p, "u") + ")", p);
        }
    }
}
