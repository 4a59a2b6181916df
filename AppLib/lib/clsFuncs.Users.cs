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
        /// A system user's row with the names the main program's login reads beside its own:
        /// UserID, UserRoles (the role's ID), Status ("Active" when it may log in) and
        /// DefaultHomePage (none is stored: the main window then picks the page itself).
        /// </summary>
        internal const string SystemUserLoginSelect = "SELECT *, SystemUserID AS UserID, SystemRoleID AS UserRoles, " + SystemUserStatus + " AS Status, '' AS DefaultHomePage FROM systemuser";

        /// <summary>The account's status as the screens show and compare it: "Active" when it may log in, else "Inactive".</summary>
        internal const string SystemUserStatus = "CASE WHEN AllowLogin = '1' THEN 'Active' ELSE 'Inactive' END";

        /// <summary>
        /// The system user whose name and password these are (the password is stored as the
        /// FTEncryption.MD5_Hash of the trimmed text the account and change-password windows
        /// save); no rows when they do not match.
        /// </summary>
        public static DataTable GetSystemUserInfo(string sUsername, string sPassword)
        {
            return clsCommon.SQLDataTable(SystemUserLoginSelect + " WHERE Username = @username AND Password = @password",
                new Dictionary<string, object> { { "@username", (sUsername ?? string.Empty).Trim() }, { "@password", FTEncryption.MD5_Hash((sPassword ?? string.Empty).Trim()) } });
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
        private static Dictionary<string, object> UserIDParam(string sUserID)
        {
            return new Dictionary<string, object> { { "@userid", (sUserID ?? string.Empty).Trim() } };
        }

        /// <summary>Stores on the user how many fingerprints and faces are enrolled for them.</summary>
        public static bool CountFPFaceUser(string sUserID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET FPCount = (SELECT COUNT(*) FROM usertemplate WHERE UserID = @userid)," +
                                              " FaceCount = (SELECT COUNT(*) FROM userface WHERE UserID = @userid) WHERE UserID = @userid", UserIDParam(sUserID));
        }

        /// <summary>Removes all fingerprint templates of the user (before they are enrolled again).</summary>
        public static bool Migration_ClearAllUserTemplate(string sUserID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @userid", UserIDParam(sUserID));
        }

        /// <summary>Adds a face (photo, base64) of the user as their next face.</summary>
        public static bool InsertUserFace(string sUserID, string sFace)
        {
            Dictionary<string, object> dictParams = UserIDParam(sUserID);
            dictParams.Add("@template", sFace ?? string.Empty);
            dictParams.Add("@length", (sFace ?? string.Empty).Length);
            int iIndex = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userface WHERE UserID = @userid", dictParams));
            dictParams.Add("@index", iIndex);
            return clsCommon.SQLUpdateCommand("INSERT INTO userface (UserID, FaceIndex, Template, Length) VALUES (@userid, @index, @template, @length)", dictParams);
        }

        /// <summary>Removes the user (the first ID; callers pass the name, card or device beside it) with their details, profile, templates, faces, access groups, work code rates and zones' first-card and multi-card groups.</summary>
        public static bool RemoveSingleUserAllInfo(string sUserIID, string sUserID)
        {
            Dictionary<string, object> dictParams = UserIDParam(sUserIID);
            bool isRemoved = clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @userid", dictParams);
            isRemoved &= clsCommon.SQLUpdateCommand("DELETE FROM userface WHERE UserID = @userid", dictParams);
            isRemoved &= clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID = @userid", dictParams);
            isRemoved &= clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @userid", dictParams);
            foreach (string sTable in new[] { "usereducation", "usercertification", "userskill", "userlanguage", "userjob", "userfamily", "remarkuserrate", "zonefirstcarduser", "zonemulticardusergroupuser" })
                isRemoved &= clsCommon.SQLUpdateCommand("DELETE FROM " + sTable + " WHERE userid = @userid", dictParams);
            return isRemoved & clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @userid", dictParams);
        }

        /// <summary>Stores a fingerprint of a system user: the first (1) or second (2) template with its finger.</summary>
        public static bool UpdateSystemUserTemplate(string sSystemUserID, int iIndex, string sTemplate, string sFingerID)
        {
            string sColumn = iIndex == 2 ? "Secondary" : "Primary";
            return clsCommon.SQLUpdateCommand("UPDATE systemuser SET " + sColumn + "FingerPrint = @template, " + sColumn + "FingerID = @fid WHERE SystemUserID = @id",
                new Dictionary<string, object> { { "@template", sTemplate ?? string.Empty }, { "@fid", sFingerID ?? string.Empty }, { "@id", clsCommon.ToInt(sSystemUserID) } });
        }

        /// <summary>Removes the first (1) or second (2) fingerprint of a system user.</summary>
        public static bool RemoveSystemUserTemplate(string sSystemUserID, int iIndex)
        {
            return UpdateSystemUserTemplate(sSystemUserID, iIndex, string.Empty, string.Empty);
        }

        /// <summary>
        /// Adds a department under its parent (the parent's ID, or its name; none or a negative ID
        /// is the top) and gives its new ID; 0 when it can't be added.
        /// </summary>
        public static long InsertDepartment(string sName, string sParent, int iLevel, string sPath)
        {
            int iParentID;
            if (!int.TryParse((sParent ?? string.Empty).Trim(), out iParentID))
                iParentID = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT DepartmentID FROM department WHERE DepartmentName = @name",
                    new Dictionary<string, object> { { "@name", (sParent ?? string.Empty).Trim() } }));
            Dictionary<string, object> dictParams = new Dictionary<string, object> { { "@name", (sName ?? string.Empty).Trim() }, { "@parent", Math.Max(iParentID, 0) } };
            if (!clsCommon.SQLUpdateCommand("INSERT INTO department (DepartmentName, ParentID) VALUES (@name, @parent)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(DepartmentID) FROM department WHERE DepartmentName = @name AND ParentID = @parent", dictParams));
        }
        /// <summary>The stored password (FTEncryption.MD5_Hash of it) of the system user; empty when there is no such user.</summary>
        public static string GetSystemUserPassword(string sSystemUserID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Password FROM systemuser WHERE SystemUserID = @id",
                new Dictionary<string, object> { { "@id", clsCommon.ToInt(sSystemUserID) } });
        }

        /// <summary>Stores a new password of the system user (as FTEncryption.MD5_Hash of it).</summary>
        public static bool UpdateSystemUserPassword(string sSystemUserID, string sNewPassword)
        {
            return UpdateSystemUser(sSystemUserID, "Password", FTEncryption.MD5_Hash(sNewPassword ?? string.Empty));
        }

        /// <summary>Renames the system user.</summary>
        public static bool UpdateSystemUserName(string sSystemUserID, string sUsername)
        {
            return UpdateSystemUser(sSystemUserID, "Username", (sUsername ?? string.Empty).Trim());
        }

        /// <summary>The ID of the system user with the name; empty when there is none.</summary>
        public static string GetSystemUserIDByUserName(string sUsername)
        {
            return clsCommon.SQLGetSingleRecord("SELECT SystemUserID FROM systemuser WHERE Username = @username",
                new Dictionary<string, object> { { "@username", (sUsername ?? string.Empty).Trim() } });
        }

        /// <summary>Removes the system user.</summary>
        public static bool RemoveSystemUser(string sSystemUserID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemuser WHERE SystemUserID = @id",
                new Dictionary<string, object> { { "@id", clsCommon.ToInt(sSystemUserID) } });
        }

        /// <summary>All system users under the names the push recipients' list reads: UserID, Name, MobileToken (none is kept), Remark, Role.</summary>
        public static DataTable GetAllSystemUser()
        {
            return clsCommon.SQLDataTable("SELECT u.SystemUserID AS UserID, u.Username AS Name, '' AS MobileToken, u.Remark, r.RoleName AS Role FROM systemuser u" +
                                          " LEFT JOIN systemrole r ON r.SystemRoleID = u.SystemRoleID ORDER BY u.Username");
        }

        /// <summary>All users (employees); only those still employed when isActiveOnly. The name also as UserName,
        /// on which the setup wizard's cardholder step looks for a name already taken.</summary>
        public static DataTable GetAllUser(bool isActiveOnly)
        {
            return clsCommon.SQLDataTable("SELECT *, Name AS UserName FROM users" + (isActiveOnly ? " WHERE IsTerminated <> '1'" : string.Empty) + " ORDER BY UserID");
        }

        /// <summary>The card number of the user; empty when there is none.</summary>
        public static string GetUserCardNumByUserID(string sUserID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT CardNo FROM users WHERE UserID = @userid", UserIDParam(sUserID));
        }

        /// <summary>Whether the card has been reported lost or stolen.</summary>
        public static bool IsLostStolenCardNumber(string sCardNo)
        {
            if (string.IsNullOrWhiteSpace(sCardNo))
                return false;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM cardloss WHERE CardNo = @cardno",
                new Dictionary<string, object> { { "@cardno", sCardNo.Trim() } })) > 0;
        }
    }
}
