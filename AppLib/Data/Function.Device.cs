using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>All device groups (ID, Name, ParentID, FullName, and group_id: the parent, null at the top level, as the device tree reads it; IDGroup and GroupName as the batch update reads them), by name.</summary>
        public static DataTable GetAllDeviceGroup()
        {
            return clsCommon.SQLDataTable("SELECT ID, Name, ParentID, FullName, NULLIF(ParentID, 0) AS group_id, ID AS IDGroup, Name AS GroupName FROM devicegroup ORDER BY Name");
        }

        /// <summary>Adds a device group under <paramref name="parentID"/> (empty or "0": top level) and returns its ID; 0 when it failed.</summary>
        public static long DeviceGroup_Create(string name, string parentID, string fullName)
        {
            if (!clsCommon.SQLUpdateCommand("INSERT INTO devicegroup (Name, ParentID, FullName) VALUES (@name, @parent, @full)",
                P("@name", name, "@parent", clsCommon.ToInt(parentID), "@full", fullName)))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(ID) FROM devicegroup WHERE Name = @name", P("@name", name)));
        }

        /// <summary>Renames a device group.</summary>
        public static bool UpdateDeviceGroupNameByID(string name, string groupID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE devicegroup SET Name = @name WHERE ID = @id",
                P("@name", name, "@id", clsCommon.ToInt(groupID)));
        }

        /// <summary>Removes a device group.</summary>
        public static bool DeleteDeviceGroupByID(string groupID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM devicegroup WHERE ID = @id", P("@id", clsCommon.ToInt(groupID)));
        }

        /// <summary>The ID of the device group of that name; 0 when there is none.</summary>
        public static int GetDeviceGroupIdByDeviceGroupName(string name)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT ID FROM devicegroup WHERE Name = @name", P("@name", name)));
        }

        /// <summary>The devices of a device group (the device columns, with iDeviceID and strDeviceName).</summary>
        public static DataTable GetDeviceDataByDeviceGroup(string groupID)
        {
            return clsCommon.SQLDataTable("SELECT d.*, d.DeviceID AS iDeviceID, d.DeviceName AS strDeviceName FROM device d WHERE d.DeviceGroupID = @group ORDER BY d.DeviceName",
                P("@group", clsCommon.ToInt(groupID)));
        }

        /// <summary>
        /// All devices, by name; InIDList is the name again, which the device box
        /// (MultiSelectComboBoxControl.GetDevice) matches the schedule's saved device list against.
        /// </summary>
        public static DataTable Device()
        {
            return clsCommon.SQLDataTable("SELECT d.*, d.DeviceName AS InIDList FROM device d ORDER BY d.DeviceName");
        }

        /// <summary>The devices whose IDs are listed (comma-separated), with InIDList as Device() gives it; all devices when the list is empty.</summary>
        public static DataTable Device(string deviceIDs)
        {
            if (string.IsNullOrWhiteSpace(deviceIDs)) return Device();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            System.Text.StringBuilder names = new System.Text.StringBuilder();
            string[] ids = deviceIDs.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                if (i > 0) names.Append(',');
                names.Append("@id").Append(i);
                parameters["@id" + i] = clsCommon.ToInt(ids[i].Trim());
            }
            return clsCommon.SQLDataTable("SELECT d.*, d.DeviceName AS InIDList FROM device d WHERE d.DeviceID IN (" + names + ") ORDER BY d.DeviceName", parameters);
        }

        /// <summary>The number of devices.</summary>
        public static int Device_Count()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM device"));
        }

        /// <summary>The name of the device with that serial number; empty when there is none.</summary>
        public static string GetDeviceName(string serialNo)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DeviceName FROM device WHERE SerialNo = @sn", P("@sn", serialNo));
        }

        /// <summary>The IP address of a device; empty when there is none.</summary>
        public static string GetDeviceIpByDeviceId(string deviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT IPAddress FROM device WHERE DeviceID = @id", P("@id", clsCommon.ToInt(deviceID)));
        }

        /// <summary>The communication mode of a device (as text); empty when there is none.</summary>
        public static string GetDeviceCommModeById(string deviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT CommMode FROM device WHERE DeviceID = @id", P("@id", clsCommon.ToInt(deviceID)));
        }

        /// <summary>
        /// Stores a new device in a device group and returns its ID; 0 when it failed.
        /// <paramref name="isEnabled"/> 1 marks a device of the first type (terminal).
        /// </summary>
        public static long InsertDevice_WithDeviceGroup(string ip, string url, int port, string serialNo, string baudrate, string deviceName,
            int commMode, string commKey, string machineNo, int isEnabled, string remark, int deviceGroupID)
        {
            if (!clsCommon.SQLUpdateCommand(
                "INSERT INTO device (DeviceName, IPAddress, URL, Port, SerialNo, Baudrate, CommMode, CommKey, MachineNo, Enabled, Remark, DeviceGroupID) " +
                "VALUES (@name, @ip, @url, @port, @sn, @baud, @mode, @key, @machine, @enabled, @remark, @group)",
                P("@name", deviceName, "@ip", ip, "@url", url, "@port", port, "@sn", serialNo, "@baud", clsCommon.ToInt(baudrate),
                  "@mode", commMode, "@key", commKey, "@machine", clsCommon.ToInt(machineNo) == 0 ? 1 : clsCommon.ToInt(machineNo),
                  "@enabled", isEnabled, "@remark", remark, "@group", deviceGroupID)))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(DeviceID) FROM device WHERE DeviceName = @name", P("@name", deviceName)));
        }
        // The device fields that Device_UpdateSingleRecord may set, by the names the screens use.
        private static readonly Dictionary<string, string> DeviceFields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "iDeviceGroupID", "DeviceGroupID" }, { "DeviceGrp", "DeviceGroupID" }, { "DeviceGroupID", "DeviceGroupID" },
            { "iZoneID", "ZoneID" }, { "ZoneID", "ZoneID" }, { "DeviceName", "DeviceName" }, { "sName", "DeviceName" },
            { "IPAddress", "IPAddress" }, { "Port", "Port" }, { "CommKey", "CommKey" }, { "MachineNo", "MachineNo" },
            { "Enabled", "Enabled" }, { "Baudrate", "Baudrate" }, { "CommMode", "CommMode" }, { "URL", "URL" }
        };

        /// <summary>
        /// Sets one field of a device: <paramref name="tableOrField"/> names the field, or the
        /// table when <paramref name="field"/> is given. False for a field that is not kept.
        /// </summary>
        public static bool Device_UpdateSingleRecord(string deviceID, string tableOrField, string field, string value, DbType type)
        {
            if (!DeviceFields.TryGetValue(field ?? tableOrField ?? string.Empty, out string column)) return false;
            object typed = type == DbType.Int32 || type == DbType.Int16 || type == DbType.Int64 ? (object)clsCommon.ToInt(value) : value;
            return clsCommon.SQLUpdateCommand("UPDATE device SET " + column + " = @value WHERE DeviceID = @id",
                P("@value", typed, "@id", clsCommon.ToInt(deviceID)));
        }

        /// <summary>Marks whether a device is being watched in real time.</summary>
        public static bool UpdateDeviceRealTimeFlag(string deviceID, bool isRealTime)
        {
            return clsCommon.SQLUpdateCommand("UPDATE device SET RealTimeFlag = @flag WHERE DeviceID = @id",
                P("@flag", isRealTime ? 1 : 0, "@id", clsCommon.ToInt(deviceID)));
        }

        /// <summary>The serial numbers of the devices whose IDs are listed (comma-separated).</summary>
        public static List<string> GetListDeviceSerialNoByMultipleDeviceID(string deviceIDs)
        {
            List<string> list = new List<string>();
            using (DataTable dt = Device(deviceIDs))
            {
                foreach (DataRow row in dt.Rows)
                    list.Add(row["SerialNo"].ToString());
            }
            return list;
        }

        /// <summary>The number of schedules.</summary>
        public static int Schedule_Count()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM schedule"));
        }

        /// <summary>The IDs and names of all schedules.</summary>
        public static DataTable Schedule_GetScheduleID()
        {
            return clsCommon.SQLDataTable("SELECT ScheduleID, ScheduleName, ScheduleID AS scheid FROM schedule ORDER BY ScheduleID");
        }

        /// <summary>
        /// The devices whose machine ID (the device's ID, as the device tree keys its nodes), name,
        /// serial number and model contain the given texts (empty: any), with a running count:
        /// count, DeviceID, MachineID, DeviceName, SerialNo, Model.
        /// </summary>
        public static DataTable Device_Search(string machine, string deviceName, string serialNo, string model)
        {
            string sql = "SELECT DeviceID, DeviceID AS MachineID, DeviceName, SerialNo, Model FROM device WHERE 1 = 1";
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(machine)) { sql += " AND CAST(DeviceID AS CHAR(10)) LIKE @machine"; parameters["@machine"] = "%" + machine + "%"; }
            if (!string.IsNullOrEmpty(deviceName)) { sql += " AND DeviceName LIKE @name"; parameters["@name"] = "%" + deviceName + "%"; }
            if (!string.IsNullOrEmpty(serialNo)) { sql += " AND SerialNo LIKE @sn"; parameters["@sn"] = "%" + serialNo + "%"; }
            if (!string.IsNullOrEmpty(model)) { sql += " AND Model LIKE @model"; parameters["@model"] = "%" + model + "%"; }
            DataTable dt = clsCommon.SQLDataTable(sql + " ORDER BY DeviceName", parameters);
            dt.Columns.Add("count", typeof(int)).SetOrdinal(0);
            for (int i = 0; i < dt.Rows.Count; i++) dt.Rows[i]["count"] = i + 1;
            return dt;
        }

        /// <summary>Removes a device of a removed group (as DeviceFunc.RemoveDevice takes one out) and records it, with when.</summary>
        public static bool InsertDeletedDevice(string deviceID, string serialNo, string deviceName)
        {
            return clsFuncs.RemoveDeviceAndDeviceStatus(clsCommon.ToInt(deviceID)) && clsCommon.SQLUpdateCommand("INSERT INTO deleteddevice (DeviceID, SerialNo, DeviceName, DeletedOn) VALUES (@id, @sn, @name, @on)",
                P("@id", clsCommon.ToInt(deviceID), "@sn", serialNo, "@name", deviceName, "@on", DateTime.Now));
        }

        /// <summary>The connection details of a device under the names the device screens read (device_id, ipaddress, device_port, ...).</summary>
        public static DataTable GetDeviceInfo(string deviceID)
        {
            return clsCommon.SQLDataTable(
                "SELECT DeviceID AS device_id, DeviceName AS device_name, IPAddress AS ipaddress, Port AS device_port, URL AS url, " +
                "CommKey AS communication_key, CommKey AS commpassword, CommMode AS communicationmode, MachineNo AS machine_no, " +
                "SerialNo AS serialno, SerialPort AS serialport, Baudrate AS baudrate FROM device WHERE DeviceID = @id", P("@id", clsCommon.ToInt(deviceID)));
        }
    }
}
