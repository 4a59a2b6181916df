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

        /// <summary>The system user with that ID (none when there is no such user).</summary>
        public static DataTable SystemUser_Get(string systemUserID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM systemuser WHERE SystemUserID = @id", P("@id", clsCommon.ToInt(systemUserID)));
        }

        /// <summary>True when another user already has this (non-empty) password.</summary>
        public static bool CheckUserPassword(string password, string userID)
        {
            if (string.IsNullOrEmpty(password)) return false;
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE Password = @pwd AND UserID <> @userid",
                P("@pwd", password, "@userid", userID)).ToInt() > 0;
        }

        /// <summary>The users whose (non-empty) password another user has too.</summary>
        public static DataTable CheckUserPassword()
        {
            return clsCommon.SQLDataTable(
                "SELECT u.UserID, u.Name FROM users u WHERE u.Password <> '' AND u.Password IN " +
                "(SELECT p.Password FROM users p WHERE p.Password <> '' GROUP BY p.Password HAVING COUNT(*) > 1) ORDER BY u.UserID");
        }

        /// <summary>Removes all templates of one kind (clsCommon.BioType: fingerprint or face) of a user.</summary>
        public static bool User_BioTemplate_RemoveAll(string userID, int bioType)
        {
            string table = bioType == (int)clsCommon.BioType.Face ? "userface" : "usertemplate";
            return clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @userid", P("@userid", userID));
        }
    }
}
