using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The distinct values of a column, comma-separated (the lists that callers pass on to Device_Get and the template reads).</summary>
        private static string JoinColumn(DataTable table, string column)
        {
            List<string> values = new List<string>();
            foreach (DataRow row in table.Rows)
            {
                string v = row[column].ToString();
                if (v != string.Empty && !values.Contains(v)) values.Add(v);
            }
            return string.Join(",", values);
        }

        /// <summary>Lays out the seven week days (1 to 7) of a new verify type, with no verify mode yet.</summary>
        public static bool Access_CreateVerify_TZ(string verifyID)
        {
            bool ok = true;
            for (int day = 1; day <= 7; day++)
                ok &= clsCommon.SQLUpdateCommand("INSERT INTO verifyday (VerifyID, Weekday) VALUES (@id, @day)", P("@id", verifyID.ToInt(), "@day", day));
            return ok;
        }

        /// <summary>The doors that used a removed verify type go back to none (0).</summary>
        public static bool Access_UpdateVerifyMode_Door(string verifyID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE door SET VerifyID = 0 WHERE VerifyID = @id", P("@id", verifyID.ToInt()));
        }

        /// <summary>The doors that have a verify type (DeviceID holds the door's ID, with VerifyID), which the door tree shows as taken.</summary>
        public static DataTable Access_VerifyType_GetVerifyMode()
        {
            return clsCommon.SQLDataTable("SELECT DoorID AS DeviceID, VerifyID FROM door WHERE VerifyID <> 0");
        }

        /// <summary>True when an access group holds a door of the device.</summary>
        public static bool Access_CheckAccessGroup_DoorExisted(string deviceID)
        {
            return Count("SELECT COUNT(*) FROM accessgroup_door ad INNER JOIN door d ON d.DoorID = ad.DoorID WHERE d.DeviceID = @id", P("@id", deviceID.ToInt())) > 0;
        }

        /// <summary>
        /// The doors of access groups (a comma-separated list) with their devices: AccessGroupID,
        /// DoorID, DoorNo, DeviceID, the group's UserGroup and TimeZone ("z1:z2:z3"); the devices go to <paramref name="deviceList"/>.
        /// </summary>
        public static DataTable Access_GetAccess_Device_Group(string accessList, ref string deviceList)
        {
            Dictionary<string, object> p = P();
            DataTable dt = clsCommon.SQLDataTable("SELECT ad.AccessGroupID, d.DoorID, d.DoorNo, d.DeviceID, g.UserGroup, CONCAT(t.Zone1, ':', t.Zone2, ':', t.Zone3) AS TimeZone FROM accessgroup_door ad INNER JOIN door d ON d.DoorID = ad.DoorID " +
                "INNER JOIN accessgroup g ON g.AccessGroupID = ad.AccessGroupID LEFT JOIN timeset t ON t.TimeSetID = g.TimeSetID " +
                "WHERE ad.AccessGroupID IN (" + InList(accessList, p, "g") + ") ORDER BY d.DeviceID, d.DoorNo", p);
            deviceList = JoinColumn(dt, "DeviceID");
            return dt;
        }

        /// <summary>The users of access groups (a comma-separated list), with the group (also as AccessID) and the user also under the names the device sync reads; the users go to <paramref name="userList"/>.</summary>
        public static DataTable Access_GetAccess_User_Group(string accessList, ref string userList)
        {
            Dictionary<string, object> p = P();
            DataTable dt = clsCommon.SQLDataTable("SELECT g.AccessGroupID, g.AccessGroupID AS AccessID, u.*, u.UserID AS UserCode, u.UserID AS EmployeeCode, u.Name AS Title, u.Password AS StaffPassword, " +
                "u.Privilege AS CardHasPin, u.Enabled AS CardIsActive, u.CardNo AS FormattedCardID, '0' AS CardVerifyType FROM accessgroup_user g INNER JOIN users u ON u.UserID = g.UserID " +
                "WHERE g.AccessGroupID IN (" + InList(accessList, p, "g") + ") ORDER BY g.AccessGroupID, u.UserID", p);
            userList = JoinColumn(dt, "UserID");
            return dt;
        }

        /// <summary>
        /// The week days of verify types (a comma-separated list): VerifyID, Name, Weekday,
        /// VerifyMode, TimeSpan; the devices of the doors that use them go to <paramref name="deviceList"/>.
        /// </summary>
        public static DataTable Access_GetVerify_Group(string verifyList, ref string deviceList)
        {
            Dictionary<string, object> p = P();
            string list = InList(verifyList, p, "v");
            deviceList = JoinColumn(clsCommon.SQLDataTable("SELECT DISTINCT DeviceID FROM door WHERE VerifyID IN (" + list + ")", p), "DeviceID");
            return clsCommon.SQLDataTable("SELECT v.VerifyID, v.Name, vd.Weekday, vd.VerifyMode, vd.TimeSpan FROM verify v INNER JOIN verifyday vd ON vd.VerifyID = v.VerifyID " +
                "WHERE v.VerifyID IN (" + list + ") ORDER BY v.VerifyID, vd.Weekday", p);
        }

        /// <summary>The doors of a comma-separated list that use a verify type, with their devices; the devices go to <paramref name="deviceList"/>.</summary>
        public static DataTable Access_GetVerify_DeviceList(string verifyID, string doorList, ref string deviceList)
        {
            Dictionary<string, object> p = P("@verify", verifyID.ToInt());
            DataTable dt = clsCommon.SQLDataTable("SELECT DoorID, DoorNo, DeviceID FROM door WHERE VerifyID = @verify AND DoorID IN (" + InList(doorList, p, "d") + ") ORDER BY DeviceID, DoorNo", p);
            deviceList = JoinColumn(dt, "DeviceID");
            return dt;
        }
    }
}
