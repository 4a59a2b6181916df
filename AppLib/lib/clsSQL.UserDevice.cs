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
    
        /// <summary>A column name as a DataTable expression names it ([name]).</summary>
        public static string ConvertToQueryColumnName(string columnName)
        {
            return "[" + (columnName ?? string.Empty).Replace("]", "\\]") + "]";
        }
    
        /// <summary>
        /// The terminals that hold the department's users, with the kind of controller each is
        /// (AccessDeviceTypeNo: 1 a BioStar controller, by its model; 2 any other terminal),
        /// DeviceSN, DeviceIP, DevicePort; only enabled ones when <paramref name="enabledOnly"/> is 1.
        /// </summary>
        public static DataTable Core_attendance_GetAccessDevice_byDepartmentDeviceSearch(int departmentNo, int enabledOnly, int deviceGroupID, int zoneID, int deviceID)
        {
            return clsCommon.SQLDataTable("SELECT DeviceID, CASE WHEN Model LIKE '%BioStar%' THEN '1' ELSE '2' END AS AccessDeviceTypeNo, SerialNo AS DeviceSN, " +
                "IPAddress AS DeviceIP, Port AS DevicePort FROM device WHERE (@enabled = 0 OR Enabled = 1) AND (@group = 0 OR DeviceGroupID = @group) " +
                "AND (@zone = 0 OR ZoneID = @zone) AND (@device = 0 OR DeviceID = @device) ORDER BY DeviceID",
                P("@enabled", enabledOnly, "@group", deviceGroupID, "@zone", zoneID, "@device", deviceID));
        }

        /// <summary>
        /// Stores the users that a BioStar controller returned (key: user ID, values: its name as
        /// UTF-8 bytes, then its card number) as users of the program; false when one failed.
        /// </summary>
        public static bool Core_attendance_DownloadFromDevice_Port1_save(Dictionary<string, List<byte[]>> users, int systemUserNo)
        {
            bool ok = true;
            foreach (KeyValuePair<string, List<byte[]>> user in users ?? new Dictionary<string, List<byte[]>>())
            {
                string name = user.Value.Count > 0 ? System.Text.Encoding.UTF8.GetString(user.Value[0]) : string.Empty;
                string card = user.Value.Count > 1 ? System.Text.Encoding.UTF8.GetString(user.Value[1]) : string.Empty;
                if (clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE UserID = @id", P("@id", user.Key))) > 0)
                    ok &= clsCommon.SQLUpdateCommand("UPDATE users SET Name = @name, CardNo = @card WHERE UserID = @id", P("@id", user.Key, "@name", name, "@card", card));
                else
                    ok &= clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, CardNo) VALUES (@id, @name, @card)", P("@id", user.Key, "@name", name, "@card", card));
            }
            return ok;
        }

        /// <summary>The users of a department: UserNo, UserFirstName, UserLastName.</summary>
        public static DataTable Core_attendance_DownloadFromDevice_GetEmployee_byDepartmentNo(int departmentNo)
        {
            return clsCommon.SQLDataTable("SELECT UserID AS UserNo, FirstName AS UserFirstName, LastName AS UserLastName FROM users WHERE DepartmentID = @dept ORDER BY UserID",
                P("@dept", departmentNo));
        }

        /// <summary>Puts the users of the table (UserID, UserFirstName, UserLastName) into the department, adding those that are not stored.</summary>
        public static bool Core_attendance_DownloadFromDevice_SaveEmployeeInfo(int departmentNo, int systemUserNo, DataTable users)
        {
            bool ok = true;
            if (users == null) return ok;
            foreach (DataRow row in users.Rows)
            {
                string id = row["UserID"].ToString();
                if (id == string.Empty) continue;
                Dictionary<string, object> p = P("@id", id, "@first", row["UserFirstName"].ToString(), "@last", row["UserLastName"].ToString(), "@dept", departmentNo);
                if (clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE UserID = @id", P("@id", id))) > 0)
                    ok &= clsCommon.SQLUpdateCommand("UPDATE users SET FirstName = @first, LastName = @last, DepartmentID = @dept WHERE UserID = @id", p);
                else
                    ok &= clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, FirstName, LastName, DepartmentID) VALUES (@id, @first, @first, @last, @dept)", p);
            }
            return ok;
        }
    }
}
