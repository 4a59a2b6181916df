using System.Data;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Takes the signed-in system user's role (SystemSettings.SystemUserID) into the settings:
        /// its ID (UserRolesID, which UserPrivilege reads) and the departments and door groups it may
        /// see (UserRoleDepartment, UserRoleDoorGroup; "0", all, when its list is empty or is the
        /// role editor's "-1", All). False when the user or the role is not found.
        /// </summary>
        public static bool AssignSystemUserRoles()
        {
            using (DataTable dt = clsCommon.SQLDataTable("SELECT r.SystemRoleID, r.Departments, r.DoorGroups FROM systemuser u INNER JOIN systemrole r ON r.SystemRoleID = u.SystemRoleID" +
                                                         " WHERE u.SystemUserID = @user", Params("@user", SystemSettings.SystemUserID)))
            {
                if (dt.Rows.Count == 0)
                    return false;
                string sDepartments = dt.Rows[0]["Departments"].ToString().Trim();
                string sDoorGroups = dt.Rows[0]["DoorGroups"].ToString().Trim();
                SystemSettings.UserRolesID = dt.Rows[0]["SystemRoleID"].ToString();
                SystemSettings.UserRoleDepartment = sDepartments == string.Empty || sDepartments == "-1" ? "0" : sDepartments;
                SystemSettings.UserRoleDoorGroup = sDoorGroups == string.Empty || sDoorGroups == "-1" ? "0" : sDoorGroups;
                return true;
            }
        }
    }
}
