using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// Takes the users (comma-separated IDs) out of the access controls that open the doors
        /// (comma-separated IDs); gives the number of memberships removed (-1 when it fails).
        /// </summary>
        public static int Access_DeleteAccessProfile(string doorList, string userList)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLExecute("DELETE FROM accessgroup_user WHERE UserID IN (" + InList(userList, p, "u") + ") AND AccessGroupID IN " +
                "(SELECT AccessGroupID FROM accessgroup_door WHERE DoorID IN (" + InList(doorList, p, "d") + "))", p);
        }

        /// <summary>
        /// The ticked doors (a comma-separated list) with their devices and the access group that
        /// holds each: AccessGroupID, DoorID, DoorNo, DeviceID, UserGroup, TimeSetID; the devices go to <paramref name="deviceList"/>.
        /// </summary>
        public static DataTable Access_GetAccess_Device(int systemUserID, string doorList, ref string deviceList)
        {
            Dictionary<string, object> p = P();
            DataTable dt = clsCommon.SQLDataTable("SELECT ad.AccessGroupID, d.DoorID, d.DoorNo, d.DeviceID, g.UserGroup, g.TimeSetID FROM door d LEFT JOIN accessgroup_door ad ON ad.DoorID = d.DoorID " +
                "LEFT JOIN accessgroup g ON g.AccessGroupID = ad.AccessGroupID WHERE d.DoorID IN (" + InList(doorList, p, "d") + ") ORDER BY d.DeviceID, d.DoorNo", p);
            deviceList = JoinColumn(dt, "DeviceID");
            return dt;
        }

        /// <summary>The users of a comma-separated list (every user when it is empty); the users go to <paramref name="userList"/>.</summary>
        public static DataTable Access_GetAccess_User(int systemUserID, string userListSelected, ref string userList)
        {
            Dictionary<string, object> p = P();
            DataTable dt = clsCommon.SQLDataTable("SELECT u.* FROM users u" + (string.IsNullOrEmpty(userListSelected) ? "" : " WHERE u.UserID IN (" + InList(userListSelected, p, "u") + ")") + " ORDER BY u.UserID", p);
            userList = JoinColumn(dt, "UserID");
            return dt;
        }

        /// <summary>The doors of the device that an access group holds: AccessGroupID, DoorID, DoorNo, the group's UserGroup (as FLD_INT_ACCESS_TZ, the controller's time zone) and TimeSetID.</summary>
        public static DataTable Access_GetAccessGroup_Device(string accessGroupID, string deviceID)
        {
            return clsCommon.SQLDataTable("SELECT ad.AccessGroupID, d.DoorID, d.DoorNo, g.UserGroup AS FLD_INT_ACCESS_TZ, 0 AS FLD_INT_ACCESS_ENABLE_HOL, g.TimeSetID FROM accessgroup_door ad INNER JOIN door d ON d.DoorID = ad.DoorID " +
                "INNER JOIN accessgroup g ON g.AccessGroupID = ad.AccessGroupID WHERE ad.AccessGroupID = @id AND d.DeviceID = @device ORDER BY d.DoorNo", P("@id", accessGroupID.ToInt(), "@device", deviceID.ToInt()));
        }
    }
}
