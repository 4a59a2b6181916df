using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The doors of access groups (a comma-separated list of their names) with their devices
        /// and time sets: AccessGroup, AccessGroupID, DoorID, DoorNo, DeviceID, TimeSetID.
        /// </summary>
        public static DataTable Access_GetAccess_Device_User(string accessGroupNames)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT g.Name AS AccessGroup, g.AccessGroupID, d.DoorID, d.DoorNo, d.DeviceID, g.TimeSetID FROM accessgroup g " +
                "INNER JOIN accessgroup_door ad ON ad.AccessGroupID = g.AccessGroupID INNER JOIN door d ON d.DoorID = ad.DoorID " +
                "WHERE g.Name IN (" + InList(accessGroupNames, p, "g") + ") ORDER BY g.AccessGroupID, d.DeviceID, d.DoorNo", p);
        }
    
        /// <summary>The users' stored bio templates (figures) with the time each was last updated.</summary>
        public static DataTable BioEntry_GetAllFigureData()
        {
            return clsCommon.SQLDataTable("SELECT workcode, bio_type, bio_index, template, LastUpdateTime FROM userbiotemplate ORDER BY workcode, bio_type, bio_index");
        }

        /// <summary>
        /// The access data of the users of the table (column EnrollNumber) as they are deleted from
        /// the terminals: without <paramref name="hasAccess"/> they leave their access groups.
        /// </summary>
        public static bool Users_UpdateAccessData(DataTable users, bool hasAccess)
        {
            if (hasAccess || users == null) return true;
            bool ok = true;
            foreach (DataRow row in users.Rows)
                ok &= Access_RemoveAccessGroup_User(row["EnrollNumber"].ToString());
            return ok;
        }
    }
}
