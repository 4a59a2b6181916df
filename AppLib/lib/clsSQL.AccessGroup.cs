using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The doors of an access group (DoorID, DoorName).</summary>
        public static DataTable Access_GetAccessGroup_Door(string accessGroupID)
        {
            return clsCommon.SQLDataTable("SELECT d.DoorID, d.DoorName FROM accessgroup_door g INNER JOIN door d ON d.DoorID = g.DoorID WHERE g.AccessGroupID = @id ORDER BY d.DoorName",
                P("@id", accessGroupID.ToInt()));
        }

        /// <summary>Saves an access group's name and time set.</summary>
        public static bool Access_UpdateAccessGroup(string accessGroupID, string name, string timeSetID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE accessgroup SET Name = @name, TimeSetID = @timeset WHERE AccessGroupID = @id",
                P("@name", name, "@timeset", timeSetID.ToInt(), "@id", accessGroupID.ToInt()));
        }
    }
}
