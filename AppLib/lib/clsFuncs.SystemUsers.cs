using System.Collections.Generic;
using System.Data;
using AppLib.core;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The login flag of an "active" choice: "Y" (or "1") may log in, anything else may not.</summary>
        private static string ToAllowLogin(string sActive)
        {
            string sText = (sActive ?? string.Empty).Trim().ToUpperInvariant();
            return sText == "Y" || sText == "1" ? "1" : "0";
        }

        /// <summary>
        /// Adds a system user (password stored as FTEncryption.MD5_Hash, active "Y" may log in)
        /// and gives the new ID; 0 when it can't be added.
        /// </summary>
        public static long InsertSystemUser(string sUsername, string sPassword, string sSystemRoleID, string sActive, string sRemark)
        {
            Dictionary<string, object> dictParams = Params("@name", (sUsername ?? string.Empty).Trim(), "@pwd", FTEncryption.MD5_Hash(sPassword ?? string.Empty),
                "@role", clsCommon.ToInt(sSystemRoleID), "@allow", ToAllowLogin(sActive), "@remark", sRemark ?? string.Empty);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO systemuser (Username, Password, SystemRoleID, AllowLogin, Remark) VALUES (@name, @pwd, @role, @allow, @remark)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT SystemUserID FROM systemuser WHERE Username = @name", dictParams));
        }

        /// <summary>Lets the system user log in ("Y") or not.</summary>
        public static bool UpdateSystemUserActiveFlag(string sSystemUserID, string sActive)
        {
            return UpdateSystemUser(sSystemUserID, "AllowLogin", ToAllowLogin(sActive));
        }

        /// <summary>Gives the system user another role.</summary>
        public static bool UpdateSystemUserRoles(string sSystemUserID, string sSystemRoleID)
        {
            return UpdateSystemUser(sSystemUserID, "SystemRoleID", clsCommon.ToInt(sSystemRoleID));
        }

        /// <summary>Stores the remark of the system user.</summary>
        public static bool UpdateSystemUserRemark(string sSystemUserID, string sRemark)
        {
            return UpdateSystemUser(sSystemUserID, "Remark", sRemark ?? string.Empty);
        }

        /// <summary>The system user's row.</summary>
        public static DataTable GetAllSystemUserInfo(string sSystemUserID)
        {
            return clsCommon.SQLDataTable("SELECT * FROM systemuser WHERE SystemUserID = @id", Params("@id", clsCommon.ToInt(sSystemUserID)));
        }

        /// <summary>All system users with their role names, under the accounts grid's names (no login time is kept).</summary>
        public static DataTable GetAllSystemUser_GridView()
        {
            return clsCommon.SQLDataTable("SELECT CAST(u.SystemUserID AS CHAR) AS ID, u.Username AS Account, r.RoleName AS Role, '' AS LastLoginTime, u.Remark, " + SystemUserStatus + " AS Status FROM systemuser u" +
                                          " LEFT JOIN systemrole r ON r.SystemRoleID = u.SystemRoleID ORDER BY u.Username");
        }

        /// <summary>All system roles: ID (as text), name and description, by position and by the roles grid's names.</summary>
        public static DataTable GetAllSystemUserRoles()
        {
            return clsCommon.SQLDataTable("SELECT CAST(SystemRoleID AS CHAR) AS RoleID, RoleName AS Name, Remark AS Description FROM systemrole ORDER BY RoleName");
        }

        /// <summary>
        /// The role's name, remark, departments, door groups and type, in the order the role
        /// editor reads them; the type it saves as 0 or 1 is read as "Read Only" or "Full Right".
        /// </summary>
        public static DataTable GetSystemUserRoles(string sSystemRoleID)
        {
            return clsCommon.SQLDataTable("SELECT RoleName, Remark, Departments, DoorGroups, CASE RolesType WHEN '0' THEN 'Read Only' WHEN '1' THEN 'Full Right' ELSE RolesType END FROM systemrole WHERE SystemRoleID = @id", Params("@id", clsCommon.ToInt(sSystemRoleID)));
        }

        /// <summary>The type of the role; empty when there is no such role.</summary>
        public static string GetSystemRolesTypeByID(string sSystemRoleID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT RolesType FROM systemrole WHERE SystemRoleID = @id", Params("@id", clsCommon.ToInt(sSystemRoleID)));
        }

        /// <summary>Adds a role with its remark, departments and door groups (ID lists) and type, and gives its new ID; 0 when it can't be added.</summary>
        public static long InsertSystemUserRoles(string sName, string sRemark, string sDepartments, string sDoorGroups, object objRolesType)
        {
            Dictionary<string, object> dictParams = Params("@name", (sName ?? string.Empty).Trim(), "@remark", sRemark ?? string.Empty, "@depts", sDepartments ?? string.Empty,
                "@groups", sDoorGroups ?? string.Empty, "@type", System.Convert.ToString(objRolesType));
            int iNewID = clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COALESCE(MAX(SystemRoleID), 0) + 1 FROM systemrole"));
            dictParams.Add("@id", iNewID);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO systemrole (SystemRoleID, RoleName, Remark, Departments, DoorGroups, RolesType) VALUES (@id, @name, @remark, @depts, @groups, @type)", dictParams))
                return 0;
            return iNewID;
        }

        /// <summary>Whether any system user has the role.</summary>
        public static bool IsSystemUserRolesInUsed(string sSystemRoleID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM systemuser WHERE SystemRoleID = @id", Params("@id", clsCommon.ToInt(sSystemRoleID)))) > 0;
        }

        /// <summary>Removes the role with the modules it may use.</summary>
        public static bool RemoveSystemUserRole(string sSystemRoleID)
        {
            RemoveSystemUserRolesModulesDetails(sSystemRoleID);
            return clsCommon.SQLUpdateCommand("DELETE FROM systemrole WHERE SystemRoleID = @id", Params("@id", clsCommon.ToInt(sSystemRoleID)));
        }

        /// <summary>Lets the role use a module (status 1) or records that it may not.</summary>
        public static bool InsertSystemUserRolesModulesDetails(object objSystemRoleID, object objModuleID, int iStatus)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemrolemodule (SystemRoleID, ModuleID, Status) VALUES (@role, @module, @status)",
                Params("@role", clsCommon.ToInt(objSystemRoleID), "@module", System.Convert.ToString(objModuleID), "@status", iStatus));
        }

        /// <summary>Removes the modules the role may use.</summary>
        public static bool RemoveSystemUserRolesModulesDetails(string sSystemRoleID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemrolemodule WHERE SystemRoleID = @role", Params("@role", clsCommon.ToInt(sSystemRoleID)));
        }

        /// <summary>The modules the role may use (module, status; the status also as Value, which the role page filters on).</summary>
        public static DataTable GetSystemUserRoleGroupModuleDetailsByRolesID(string sSystemRoleID)
        {
            return clsCommon.SQLDataTable("SELECT ModuleID, Status, Status AS Value FROM systemrolemodule WHERE SystemRoleID = @role", Params("@role", clsCommon.ToInt(sSystemRoleID)));
        }
    }
}
