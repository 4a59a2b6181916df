using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The access groups for the access panel's summary: access_id, dept_id (0: access groups
        /// belong to no department, so every role sees them all), cnt_door, access_name,
        /// description, pt_flag (false) and strstr.
        /// </summary>
        public static DataTable Access_GetTreeView(string userRoleDepartment)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT g.AccessGroupID AS access_id, g.Name AS access_name, " +
                "(SELECT COUNT(*) FROM accessgroup_door ad WHERE ad.AccessGroupID = g.AccessGroupID) AS cnt_door FROM accessgroup g ORDER BY g.Name");
            dt.Columns.Add("dept_id", typeof(int));
            dt.Columns.Add("description", typeof(string));
            dt.Columns.Add("pt_flag", typeof(bool));
            dt.Columns.Add("strstr", typeof(string));
            foreach (DataRow row in dt.Rows)
            {
                row["dept_id"] = 0;
                row["description"] = string.Empty;
                row["pt_flag"] = false;
                row["strstr"] = string.Empty;
            }
            return dt;
        }

        /// <summary>
        /// The time sets that open the doors of the access groups: access_id, door_id, timezone_id
        /// (the group's time set), LockOpenName (its name) and door_ctr_no (the door's number on
        /// its controller).
        /// </summary>
        public static DataTable Access_GetDeviceInfo_AccessGroup(string deptID)
        {
            DataTable src = clsCommon.SQLDataTable("SELECT g.AccessGroupID, d.DoorID, g.TimeSetID, t.Name AS TimeSetName, d.DoorNo FROM accessgroup_door ad " +
                "INNER JOIN accessgroup g ON g.AccessGroupID = ad.AccessGroupID INNER JOIN door d ON d.DoorID = ad.DoorID " +
                "LEFT JOIN timeset t ON t.TimeSetID = g.TimeSetID ORDER BY g.AccessGroupID, d.DoorID");
            DataTable dt = new DataTable();
            dt.Columns.Add("access_id", typeof(int));
            dt.Columns.Add("door_id", typeof(int));
            dt.Columns.Add("timezone_id", typeof(string));
            dt.Columns.Add("LockOpenName", typeof(string));
            dt.Columns.Add("door_ctr_no", typeof(int));
            foreach (DataRow r in src.Rows)
                dt.Rows.Add(clsCommon.ToInt(r["AccessGroupID"]), clsCommon.ToInt(r["DoorID"]), r["TimeSetID"].ToString(), r["TimeSetName"].ToString(), clsCommon.ToInt(r["DoorNo"]));
            return dt;
        }

        /// <summary>
        /// The doors of the access groups: access_id, door_id, full_path (device &gt; door),
        /// door_no, door_name, door_sensor_type and device_name, with DoorOpenDuration, DoorName and
        /// DoorSensorTypeName left for the panel to fill.
        /// </summary>
        public static DataTable Access_GetDoorInfo_AccessGroup(string deptID)
        {
            DataTable src = clsCommon.SQLDataTable("SELECT ad.AccessGroupID, d.DoorID, d.DoorNo, d.DoorName, d.DoorSensor, v.DeviceName FROM accessgroup_door ad " +
                "INNER JOIN door d ON d.DoorID = ad.DoorID LEFT JOIN device v ON v.DeviceID = d.DeviceID ORDER BY ad.AccessGroupID, d.DoorID");
            DataTable dt = new DataTable();
            dt.Columns.Add("access_id", typeof(int));
            dt.Columns.Add("door_id", typeof(int));
            dt.Columns.Add("full_path", typeof(string));
            dt.Columns.Add("door_no", typeof(string));
            dt.Columns.Add("door_name", typeof(string));
            dt.Columns.Add("door_sensor_type", typeof(string));
            dt.Columns.Add("device_name", typeof(string));
            dt.Columns.Add("DoorOpenDuration", typeof(string));
            dt.Columns.Add("DoorName", typeof(string));
            dt.Columns.Add("DoorSensorTypeName", typeof(string));
            foreach (DataRow r in src.Rows)
                dt.Rows.Add(clsCommon.ToInt(r["AccessGroupID"]), clsCommon.ToInt(r["DoorID"]), r["DeviceName"] + " > " + r["DoorName"],
                    r["DoorNo"].ToString(), r["DoorName"].ToString(), r["DoorSensor"].ToString(), r["DeviceName"].ToString(), string.Empty, string.Empty, string.Empty);
            return dt;
        }
    }
}
