using System;
using System.Collections.Generic;
using System.Data;
using AppLib.core;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private static string sLoginTemporaryKey = string.Empty;

        /// <summary>
        /// The system user whose name and password these are (the password is stored as its
        /// FTEncryption.MD5_Hash); no rows when they do not match.
        /// </summary>
        public static DataTable GetSystemUserInfo(string sUsername, string sPassword)
        {
            return clsCommon.SQLDataTable("SELECT * FROM systemuser WHERE Username = @username AND Password = @password",
                new Dictionary<string, object> { { "@username", (sUsername ?? string.Empty).Trim() }, { "@password", FTEncryption.MD5_Hash(sPassword ?? string.Empty) } });
        }

        /// <summary>
        /// The login with the temporary key shown on the login screen: the key's answer can't be
        /// verified here, so it is refused (no rows).
        /// </summary>
        public static DataTable GetSystemUserInfo(string sUsername, string sPassword, string sTemporaryKey)
        {
            return new DataTable();
        }

        /// <summary>Whether the stored password (FTEncryption.MD5_Hash of it) is that of the given text.</summary>
        public static bool IsPasswordMatch(string sPasswordDB, string sPassword)
        {
            return !string.IsNullOrEmpty(sPasswordDB) && sPasswordDB == FTEncryption.MD5_Hash(sPassword ?? string.Empty);
        }

        /// <summary>The key shown on the login screen for this run of the program: eight random letters and digits.</summary>
        public static string GetLoginTemporaryKey()
        {
            if (sLoginTemporaryKey == string.Empty)
            {
                const string sChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
                Random rnd = new Random();
                char[] arrKey = new char[8];
                for (int i = 0; i < arrKey.Length; i++)
                    arrKey[i] = sChars[rnd.Next(sChars.Length)];
                sLoginTemporaryKey = new string(arrKey);
            }
            return sLoginTemporaryKey;
        }

        /// <summary>Whether users of the role may log in to the clock-in terminal (its CanLoginBRASARIX is 1).</summary>
        public static bool IsUserRolesCanLoginBRASARIX(string sSystemRoleID)
        {
            int iRoleID;
            if (!int.TryParse((sSystemRoleID ?? string.Empty).Trim(), out iRoleID))
                return false;
            return clsCommon.SQLGetSingleRecord("SELECT CanLoginBRASARIX FROM systemrole WHERE SystemRoleID = @roleid",
                new Dictionary<string, object> { { "@roleid", iRoleID } }) == "1";
        }

        /// <summary>
        /// The fingerprint templates (version 10) of all users, a row each, with the user's ID
        /// (also the user number on the devices), template, name and photo (base64).
        /// </summary>
        public static DataTable GetAllUserTemplate10()
        {
            return clsCommon.SQLDataTable("SELECT u.UserID, t.Template, u.Name, u.Photo FROM users u" +
                                          " INNER JOIN usertemplate t ON t.UserID = u.UserID WHERE t.Version = 10 AND t.Template <> ''");
        }

        /// <summary>The company's tax ID (system setting "TaxID").</summary>
        public static string TaxID
        {
            get { return GetSystemSettingsValue("TaxID"); }
        }

        /// <summary>The company's short name (system setting "Shortname").</summary>
        public static string Shortname
        {
            get { return GetSystemSettingsValue("Shortname"); }
        }
        /// <summary>The name of the user (employee); empty when there is no such user.</summary>
        public static string GetUserNameByUserID(string sUserID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Name FROM users WHERE UserID = @userid",
                new Dictionary<string, object> { { "@userid", (sUserID ?? string.Empty).Trim() } });
        }
    }
}
