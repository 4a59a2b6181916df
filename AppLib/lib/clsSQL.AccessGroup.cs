using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>Saves an access group's name and time set.</summary>
        public static bool Access_UpdateAccessGroup(string accessGroupID, string name, string timeSetID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE accessgroup SET Name = @name, TimeSetID = @timeset WHERE AccessGroupID = @id",
                P("@name", name, "@timeset", timeSetID.ToInt(), "@id", accessGroupID.ToInt()));
        }

        /// <summary>Every door (DoorID, DoorName) with Selected 1 for those of the access group.</summary>
        public static DataTable Access_GetAccessGroup_DoorSelection(string accessGroupID)
        {
            return clsCommon.SQLDataTable("SELECT d.DoorID, d.DoorName, CASE WHEN g.DoorID IS NULL THEN 0 ELSE 1 END AS Selected FROM door d " +
                "LEFT JOIN accessgroup_door g ON g.DoorID = d.DoorID AND g.AccessGroupID = @id ORDER BY d.DoorName", P("@id", accessGroupID.ToInt()));
        }

        /// <summary>Every user (UserID, Name) with Selected 1 for those in the access group.</summary>
        public static DataTable Access_GetAccessGroup_UserSelection(string accessGroupID)
        {
            return clsCommon.SQLDataTable("SELECT u.UserID, u.Name, CASE WHEN g.UserID IS NULL THEN 0 ELSE 1 END AS Selected FROM users u " +
                "LEFT JOIN accessgroup_user g ON g.UserID = u.UserID AND g.AccessGroupID = @id ORDER BY u.UserID", P("@id", accessGroupID.ToInt()));
        }

        /// <summary>Makes the given doors (their IDs) the access group's doors.</summary>
        public static bool Access_UpdateAccessGroup_Door(string accessGroupID, IEnumerable<string> doorIDs)
        {
            return ReplaceAccessGroupRows("accessgroup_door", "DoorID", accessGroupID, doorIDs.Select(d => (object)d.ToInt()));
        }

        /// <summary>Makes the given users (their IDs) the access group's users, taking them out of their other group (a user has one, as the user screens keep it).</summary>
        public static bool Access_UpdateAccessGroup_User(string accessGroupID, IEnumerable<string> userIDs)
        {
            return userIDs.All(User_RemoveAccessGroup) && ReplaceAccessGroupRows("accessgroup_user", "UserID", accessGroupID, userIDs.Select(u => (object)u));
        }

        private static bool ReplaceAccessGroupRows(string table, string column, string accessGroupID, IEnumerable<object> values)
        {
            bool ok = clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE AccessGroupID = @id", P("@id", accessGroupID.ToInt()));
            foreach (object value in values)
                ok &= clsCommon.SQLUpdateCommand("INSERT INTO " + table + " (AccessGroupID, " + column + ") VALUES (@id, @value)", P("@id", accessGroupID.ToInt(), "@value", value));
            return ok;
        }
    }
}
