using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The rows of the listing reports (devices, doors, access levels, time sets, holidays,
    /// remarks, the users' QR codes): a list ("a,b", "'a','b'") limits the rows to its entries,
    /// an empty list takes all; the sort direction is "0" ascending, else descending.
    /// </summary>
    public static partial class Function
    {
        private static string SortDirection(string direction)
        {
            return clsCommon.ToInt(direction) == 0 ? " ASC" : " DESC";
        }

        /// <summary>The filter of a list on a column (" AND column IN (...)"), empty for an empty list.</summary>
        private static string InList(string column, string values, Dictionary<string, object> parameters, string prefix)
        {
            Dictionary<string, object> listParameters = new Dictionary<string, object>();
            if (!ListParameters(values, listParameters, out string names)) return string.Empty;
            foreach (KeyValuePair<string, object> pair in listParameters)
                parameters[pair.Key.Replace("@v", "@" + prefix)] = pair.Value;
            return " AND " + column + " IN (" + names.Replace("@v", "@" + prefix) + ")";
        }

        /// <summary>The departments a system user's role is limited to ("0": all).</summary>
        private static string RoleDepartments(string column, string userRoleDepartment, Dictionary<string, object> parameters)
        {
            return string.IsNullOrWhiteSpace(userRoleDepartment) || userRoleDepartment.Trim() == "0"
                ? string.Empty : InList(column, userRoleDepartment, parameters, "dept");
        }

        /// <summary>
        /// The devices (by serial number), grouped by device group when <paramref name="groupBy"/>
        /// is 1, sorted by name, serial number or address (order 0, 1, 2). Table "DeviceInformation".
        /// </summary>
        public static DataTable Report_GetDeviceListing(int groupBy, string serialNos, string orderIndex, string directionIndex)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            string[] orderColumns = { "d.DeviceName", "d.SerialNo", "d.IPAddress" };
            int order = clsCommon.ToInt(orderIndex);
            string sql = "SELECT d.DeviceID, d.DeviceName, d.SerialNo, d.IPAddress, d.Port, d.MachineNo, d.Model, d.Firmware, COALESCE(g.Name, '') AS DeviceGroupName " +
                "FROM device d LEFT JOIN devicegroup g ON g.ID = d.DeviceGroupID WHERE 1 = 1" + InList("d.SerialNo", serialNos, parameters, "sn") +
                " ORDER BY " + (groupBy == 1 ? "DeviceGroupName, " : string.Empty) + orderColumns[order >= 0 && order < orderColumns.Length ? order : 0] + SortDirection(directionIndex);
            DataTable table = clsCommon.SQLDataTable(sql, parameters);
            table.TableName = "DeviceInformation";
            return table;
        }

        /// <summary>The devices (by serial number) whose users the device user listing reads.</summary>
        public static DataTable Report_GetDeviceID(string serialNos)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            return clsCommon.SQLDataTable("SELECT DeviceID, DeviceName, SerialNo, IPAddress, Port, CommKey, MachineNo, CommMode FROM device WHERE 1 = 1" +
                InList("SerialNo", serialNos, parameters, "sn") + " ORDER BY DeviceName", parameters);
        }

        /// <summary>
        /// The doors with their group and device, grouped by door group when <paramref name="groupBy"/>
        /// is 1, sorted by name or number (order 0, 1); limited to the doors listed and to the
        /// system user's door groups ("0": all).
        /// </summary>
        public static DataTable Report_GetDoorListing(int groupBy, string doorIDs, string userRoleDoorGroup, string orderIndex, string directionIndex)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            string where = InList("r.DoorID", doorIDs, parameters, "door");
            if (!string.IsNullOrWhiteSpace(userRoleDoorGroup) && userRoleDoorGroup.Trim() != "0")
                where += InList("r.DoorGroupID", userRoleDoorGroup, parameters, "grp");
            string sql = "SELECT r.DoorID, r.DoorName, r.DoorNo, COALESCE(g.Name, '') AS DoorGroupName, COALESCE(d.DeviceName, '') AS DeviceName, COALESCE(d.SerialNo, '') AS SerialNo " +
                "FROM door r LEFT JOIN doorgroup g ON g.DoorGroupID = r.DoorGroupID LEFT JOIN device d ON d.DeviceID = r.DeviceID WHERE 1 = 1" + where +
                " ORDER BY " + (groupBy == 1 ? "DoorGroupName, " : string.Empty) + (clsCommon.ToInt(orderIndex) == 1 ? "r.DoorNo" : "r.DoorName") + SortDirection(directionIndex);
            return clsCommon.SQLDataTable(sql, parameters);
        }

        /// <summary>
        /// The access levels with their time set and, by <paramref name="selectedType"/>, their
        /// doors ("0") or their users (else, limited to the system user's departments).
        /// </summary>
        public static DataTable Report_GetAccessLevelListing(string selectedType, string userRoleDepartment, string languageCode)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (clsCommon.ToInt(selectedType) == 0)
                return clsCommon.SQLDataTable("SELECT a.AccessGroupID, a.Name AS AccessGroupName, COALESCE(t.Name, '') AS TimeSetName, COALESCE(r.DoorName, '') AS DoorName " +
                    "FROM accessgroup a LEFT JOIN timeset t ON t.TimeSetID = a.TimeSetID LEFT JOIN accessgroup_door ad ON ad.AccessGroupID = a.AccessGroupID " +
                    "LEFT JOIN door r ON r.DoorID = ad.DoorID ORDER BY a.Name, r.DoorName", parameters);
            return clsCommon.SQLDataTable("SELECT a.AccessGroupID, a.Name AS AccessGroupName, COALESCE(t.Name, '') AS TimeSetName, u.UserID, u.Name AS UserName " +
                "FROM accessgroup a LEFT JOIN timeset t ON t.TimeSetID = a.TimeSetID INNER JOIN accessgroup_user au ON au.AccessGroupID = a.AccessGroupID " +
                "INNER JOIN users u ON u.UserID = au.UserID WHERE 1 = 1" + RoleDepartments("u.DepartmentID", userRoleDepartment, parameters) + " ORDER BY a.Name, u.UserID", parameters);
        }

        /// <summary>The time sets with the names of their three time zones, sorted by name.</summary>
        public static DataTable Report_GetTimesetListing(string direction)
        {
            return clsCommon.SQLDataTable("SELECT s.TimeSetID, s.Name, COALESCE(z1.Name, '') AS TimeZone1, COALESCE(z2.Name, '') AS TimeZone2, COALESCE(z3.Name, '') AS TimeZone3 FROM timeset s " +
                "LEFT JOIN timezone z1 ON z1.TimeZoneID = s.Zone1 LEFT JOIN timezone z2 ON z2.TimeZoneID = s.Zone2 LEFT JOIN timezone z3 ON z3.TimeZoneID = s.Zone3 ORDER BY s.Name" + SortDirection(direction));
        }

        /// <summary>The holidays that overlap the period, sorted by start date.</summary>
        public static DataTable Report_GetHolidayListing(System.DateTime dateStart, System.DateTime dateEnd, string direction)
        {
            return clsCommon.SQLDataTable("SELECT HolidayID, Name, StartDate, EndDate, Description FROM holiday WHERE EndDate >= @start AND StartDate <= @end ORDER BY StartDate" + SortDirection(direction),
                P("@start", dateStart.Date, "@end", dateEnd.Date));
        }

        /// <summary>The remarks (work codes) and, in a second table, their pay rates.</summary>
        public static DataSet Report_GetRemarkListing()
        {
            DataSet dataSet = new DataSet();
            DataTable remarks = clsCommon.SQLDataTable("SELECT RemarkID, Remark, WorkCode, Description FROM remark ORDER BY Remark");
            remarks.TableName = "Remark_DB"; // the DataMember pnlReport_RemarkListing binds
            dataSet.Tables.Add(remarks);
            DataTable rates = clsCommon.SQLDataTable("SELECT r.RemarkID, r.RateName, r.RateValue FROM remarkrate r ORDER BY r.RemarkID, r.RateName");
            rates.TableName = "RemarkRate";
            dataSet.Tables.Add(rates);
            return dataSet;
        }

        /// <summary>The users listed (all when none), limited to the system user's departments, with what their QR code is made of.</summary>
        public static DataTable Report_GetQRCodeUserListing(string userIDs, string userRoleDepartment, bool activeOnly)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            string sql = "SELECT u.UserID, u.Name, u.CardNo, COALESCE(d.DepartmentName, '') AS DepartmentName, u.UserID AS QRCode FROM users u " +
                "LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE 1 = 1" + InList("u.UserID", userIDs, parameters, "user") +
                RoleDepartments("u.DepartmentID", userRoleDepartment, parameters) + (activeOnly ? " AND u.IsTerminated = '0'" : string.Empty) + " ORDER BY u.UserID";
            return clsCommon.SQLDataTable(sql, parameters);
        }
    
        /// <summary>
        /// The departments (within the system user's), each with the department above it (empty at
        /// the top) and how many active users it holds; table "Department".
        /// </summary>
        public static DataSet Report_GetDepartmentListing(string userRoleDepartment)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            DataTable departments = clsCommon.SQLDataTable("SELECT d.DepartmentID, d.DepartmentName, COALESCE(p.DepartmentName, '') AS ParentName, " +
                "(SELECT COUNT(*) FROM users u WHERE u.DepartmentID = d.DepartmentID AND u.IsTerminated = '0') AS UserCount FROM department d " +
                "LEFT JOIN department p ON p.DepartmentID = d.ParentID WHERE 1 = 1" + RoleDepartments("d.DepartmentID", userRoleDepartment, parameters) + " ORDER BY d.DepartmentName", parameters);
            departments.TableName = "Department"; // the DataMember pnlReport_DepartmentListing binds
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(departments);
            return dataSet;
        }

        /// <summary>The users listed (all when none), limited to the system user's departments, with their department and card.</summary>
        public static DataTable Report_GetUserListing(string userIDs, string userRoleDepartment, string languageCode, bool activeOnly)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            string sql = "SELECT u.UserID, u.Name, u.FirstName, u.LastName, u.EmployeeID, u.CardNo, u.Designation, u.IssueDate, COALESCE(d.DepartmentName, '') AS DepartmentName FROM users u " +
                "LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE 1 = 1" + InList("u.UserID", userIDs, parameters, "user") +
                RoleDepartments("u.DepartmentID", userRoleDepartment, parameters) + (activeOnly ? " AND u.IsTerminated = '0'" : string.Empty) + " ORDER BY u.UserID";
            return clsCommon.SQLDataTable(sql, parameters);
        }
    
        /// <summary>The users whose ID, name or card number holds the text (all for none), within the system user's departments.</summary>
        public static DataTable User_Search(string text, string userRoleDepartment)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "@text", "%" + (text ?? string.Empty) + "%" } };
            string sql = "SELECT u.UserID, u.Name, u.CardNo, COALESCE(d.DepartmentName, '') AS DepartmentName FROM users u LEFT JOIN department d ON d.DepartmentID = u.DepartmentID " +
                "WHERE (u.UserID LIKE @text OR u.Name LIKE @text OR u.CardNo LIKE @text)" + RoleDepartments("u.DepartmentID", userRoleDepartment, parameters) + " ORDER BY u.UserID";
            return clsCommon.SQLDataTable(sql, parameters);
        }
    }
}
