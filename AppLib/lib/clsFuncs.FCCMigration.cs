using System;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        // The users that the migration wizard brings over from another time attendance database.

        /// <summary>Adds a migrated user with its name and the date it was created there.</summary>
        public static bool FCCMigration_InsertUser(string sUserID, string sName, DateTime dtCreated)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, IssueDate) VALUES (@user, @name, @created)",
                Params("@user", (sUserID ?? string.Empty).Trim(), "@name", (sName ?? string.Empty).Trim(), "@created", dtCreated));
        }

        /// <summary>Stores the name of a user the migration replaces.</summary>
        public static bool FCCMigration_UpdateUser(string sName, string sUserID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET Name = @name WHERE UserID = @user", Params("@name", (sName ?? string.Empty).Trim(), "@user", (sUserID ?? string.Empty).Trim()));
        }

        /// <summary>Stores what the terminals need of a migrated user: password, card number and privilege.</summary>
        public static bool FCCMigration_InsertUserInfo(ObjUserInfo objUser)
        {
            if (objUser == null)
                return false;
            return FCCMigration_UpdateUserInfo(objUser.sUsername, objUser.sPassword, objUser.sCardNo, objUser.iPrivilege.ToString(), objUser.sUserID);
        }

        /// <summary>Stores the name (when given), password, card number and privilege of a user the migration replaces.</summary>
        public static bool FCCMigration_UpdateUserInfo(string sName, string sPassword, string sCardNo, string sPrivilege, string sUserID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET Name = CASE WHEN @name = '' THEN Name ELSE @name END, Password = @password, CardNo = @card, Privilege = @privilege WHERE UserID = @user",
                Params("@name", (sName ?? string.Empty).Trim(), "@password", sPassword ?? string.Empty, "@card", (sCardNo ?? string.Empty).Trim(),
                       "@privilege", clsCommon.ToInt(sPrivilege), "@user", (sUserID ?? string.Empty).Trim()));
        }

        /// <summary>Adds a migrated user's fingerprint template of the older format (version 9) for the finger.</summary>
        public static bool InsertUserFP9(string sUserID, string sTemplate, int iFingerIndex)
        {
            return clsSQL.User_InsertFPTemplate(sUserID, iFingerIndex, sTemplate, 0, 0, 9);
        }

        /// <summary>Adds a migrated user's fingerprint template of version 10 for the finger.</summary>
        public static bool InsertUserFP10(string sUserID, string sTemplate, int iFingerIndex)
        {
            return clsSQL.User_InsertFPTemplate(sUserID, iFingerIndex, sTemplate, 0, 0, 10);
        }

        /// <summary>Removes every face template of a user before the migration brings its own.</summary>
        public static bool Migration_ClearAllUserFace(string sUserID)
        {
            return clsSQL.User_RemoveFaceTemplate((sUserID ?? string.Empty).Trim());
        }
    }
}
