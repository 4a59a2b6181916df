using System;
using System.Collections.Generic;
using System.Data;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>The reads and changes of the program's own popups and settings screens.</summary>
    public static partial class Function
    {
        /// <summary>
        /// The devices the device popup offers, under the names its grid shows: without those
        /// with no serial number, without door controllers, only those serving doors of the
        /// system user's door groups, without the devices that sync through the cloud server
        /// (communication mode 10), as asked.
        /// </summary>
        public static DataTable GetDeviceFilterWindow(bool hideNullSerialNo, bool hideController, bool onlyUserRoleDoorGroup, bool hideAWDMSDevice)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            string sql = "SELECT d.DeviceName AS `Device Name`, d.SerialNo AS `Serial No.`, d.IPAddress AS `IP Address`, d.Port, d.Model AS `Device Type` FROM device d WHERE 1 = 1";
            if (hideNullSerialNo) sql += " AND d.SerialNo <> ''";
            if (hideController) sql += " AND d.ControllerFlag <> '1'";
            if (hideAWDMSDevice) sql += " AND d.CommMode <> 10";
            if (onlyUserRoleDoorGroup && !string.IsNullOrWhiteSpace(SystemSettings.UserRoleDoorGroup) && SystemSettings.UserRoleDoorGroup.Trim() != "0")
                sql += " AND EXISTS (SELECT 1 FROM door r WHERE r.DeviceID = d.DeviceID" + InList("r.DoorGroupID", SystemSettings.UserRoleDoorGroup, parameters, "grp") + ")";
            return clsCommon.SQLDataTable(sql + " ORDER BY d.DeviceName", parameters);
        }

        /// <summary>The emergency doors (door type "2"), with the columns of clsFuncs.GetAllDoor and their TYPE.</summary>
        public static DataTable GetAllEmergencyDoor()
        {
            return clsCommon.SQLDataTable("SELECT d.DoorID AS id, d.DoorID AS doorid, d.DoorName AS name, d.DoorName AS description, d.DoorGroupID AS parentgroup, " +
                "d.DoorType AS doortype, d.DoorType AS waccess, d.DoorType AS TYPE, d.DoorID AS ioaddress, COALESCE(s.StatusCode, 255) AS status, COALESCE(s.Status, '') AS doorstatus, " +
                "CASE WHEN EXISTS (SELECT 1 FROM camera c WHERE c.DoorID = d.DoorID) THEN 'True' ELSE 'False' END AS hascamera " +
                "FROM door d LEFT JOIN doorstate s ON s.DoorID = d.DoorID WHERE d.DoorType = '2' ORDER BY d.DoorName");
        }

        /// <summary>Whether the report reads the attendance records: the attendance log (2) and the daily attendance summary (12).</summary>
        public static bool IsReportAttendanceRelated(int reportType)
        {
            return reportType == 2 || reportType == 12;
        }

        /// <summary>The Malaysian payroll is the default only for Malaysia: for any other country the default goes back to none.</summary>
        public static void UpdateDefaultPayroll()
        {
            if (SystemSettings.CountryName.Equals("Malaysia", StringComparison.InvariantCultureIgnoreCase) || SystemSettings.DefaultPayroll != 1)
                return;
            if (clsFuncs.UpdateSystemSettings("DefaultPayroll", "0"))
                SystemSettings.DefaultPayroll = 0;
        }
    }
}
