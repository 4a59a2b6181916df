using System.Collections.Generic;
using System.Data;
using AppLib.Data.model;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>"(None)" (ID 0), then all access groups, by name.</summary>
        public static List<AccessGroupSelection> List_GetAllAccess()
        {
            List<AccessGroupSelection> list = new List<AccessGroupSelection> { new AccessGroupSelection { accessName = "(None)" } };
            using (DataTable dt = clsCommon.SQLDataTable("SELECT AccessGroupID, Name FROM accessgroup ORDER BY Name"))
            {
                foreach (DataRow row in dt.Rows)
                    list.Add(new AccessGroupSelection { accessLic = clsCommon.ToInt(row["AccessGroupID"]), accessName = row["Name"].ToString() });
            }
            return list;
        }

        /// <summary>Keeps the ID that the ADMS server gave a time set.</summary>
        public static bool Access_UpdateTimeSet(string timeSetID, string admsID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE timeset SET AdmsID = @adms WHERE TimeSetID = @id", P("@adms", admsID ?? string.Empty, "@id", clsCommon.ToInt(timeSetID)));
        }

        /// <summary>Keeps the ID that the ADMS server gave a user's person record.</summary>
        public static bool Access_UpdateUser(string userID, string admsID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET IdAdms = @adms WHERE UserID = @id", P("@adms", admsID ?? string.Empty, "@id", userID));
        }

        /// <summary>Keeps the ID that the ADMS server gave a door's access level.</summary>
        public static bool Access_UpdateDoorLevel(string doorID, string admsID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE door SET AdmsID = @adms WHERE DoorID = @id", P("@adms", admsID ?? string.Empty, "@id", clsCommon.ToInt(doorID)));
        }

        /// <summary>The ID of the door group above <paramref name="doorGroupID"/>; empty when there is no such group.</summary>
        public static string GetDoorGroup_ParentId(string doorGroupID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT ParentID FROM doorgroup WHERE DoorGroupID = @id", P("@id", clsCommon.ToInt(doorGroupID)));
        }
    }
}
