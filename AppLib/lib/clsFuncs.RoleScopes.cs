using System;
using System.Collections.Generic;
using System.Data;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The IDs of a role's comma-separated list (its departments or door groups).</summary>
        private static List<string> SplitIDList(string sList)
        {
            List<string> lstIDs = new List<string>();
            foreach (string sID in (sList ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (sID.Trim() != string.Empty && !lstIDs.Contains(sID.Trim()))
                    lstIDs.Add(sID.Trim());
            }
            return lstIDs;
        }

        /// <summary>
        /// Changes a list (Departments or DoorGroups) of every role: the ID is taken out of the
        /// roles that hold sHolderID (of every role when sHolderID is null), or added to them (isAdd).
        /// </summary>
        private static bool UpdateRoleIDLists(string sColumn, string sID, string sHolderID, bool isAdd)
        {
            bool isOK = true;
            string sValue = (sID ?? string.Empty).Trim();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT SystemRoleID, " + sColumn + " FROM systemrole"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    List<string> lstIDs = SplitIDList(dr[sColumn].ToString());
                    if (sHolderID != null && !lstIDs.Contains(sHolderID.Trim()))
                        continue;
                    bool isChanged = isAdd ? !lstIDs.Contains(sValue) : lstIDs.Remove(sValue);
                    if (!isChanged)
                        continue;
                    if (isAdd)
                        lstIDs.Add(sValue);
                    isOK &= clsCommon.SQLUpdateCommand("UPDATE systemrole SET " + sColumn + " = @list WHERE SystemRoleID = @id",
                        Params("@list", string.Join(",", lstIDs), "@id", clsCommon.ToInt(dr["SystemRoleID"])));
                }
            }
            return isOK;
        }

        /// <summary>The first department the logged-in user's role may see ("0", all, when its list is empty or all).</summary>
        public static string Get_UserRoles_FirstDepartment()
        {
            List<string> lstIDs = SplitIDList(SystemSettings.UserRoleDepartment);
            return lstIDs.Count > 0 ? lstIDs[0] : "0";
        }

        /// <summary>Takes a removed department out of every role.</summary>
        public static bool Remove_UserRoles_Department(string sDepartmentID)
        {
            return UpdateRoleIDLists("Departments", sDepartmentID, null, false);
        }

        /// <summary>Gives a department (new, or moved under another) to every role that holds the department it now comes under.</summary>
        public static bool Update_UserRoles_Department(string sDepartmentID, string sParentDepartmentID)
        {
            return UpdateRoleIDLists("Departments", sDepartmentID, sParentDepartmentID, true);
        }

        /// <summary>Takes a removed door group out of every role.</summary>
        public static bool Remove_UserRoles_DoorGroup(string sDoorGroupID)
        {
            return UpdateRoleIDLists("DoorGroups", sDoorGroupID, null, false);
        }

        /// <summary>Takes a door group moved away from a parent group out of the roles that hold that parent.</summary>
        public static bool Remove_UserRoles_DoorGroup(string sDoorGroupID, string sOldParentID)
        {
            return UpdateRoleIDLists("DoorGroups", sDoorGroupID, sOldParentID, false);
        }

        /// <summary>Gives a door group (new, or moved under another) to every role that holds the group it now comes under.</summary>
        public static bool Update_UserRoles_DoorGroup(string sDoorGroupID, string sParentID)
        {
            return UpdateRoleIDLists("DoorGroups", sDoorGroupID, sParentID, true);
        }
    }
}
