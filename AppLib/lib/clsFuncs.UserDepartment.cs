namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Takes a department moved away from a parent department out of the roles that hold that parent.</summary>
        public static bool Remove_UserRoles_Department(string sDepartmentID, string sOldParentID)
        {
            return UpdateRoleIDLists("Departments", sDepartmentID, sOldParentID, false);
        }
    }
}
