using System.Collections.Generic;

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
    }
}
