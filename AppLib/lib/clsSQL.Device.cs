using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        #region Devices and doors

        /// <summary>
        /// The enabled devices to which data can be sent, with the names the batch update's tree
        /// reads too: ID, GroupNo, DeviceIP, DeviceURL, DeviceType (model), Disable, DeviceStatus,
        /// and UserFlag, FPCount, ModuleAddress empty until a terminal is read; the ID also as
        /// idTransfer and the connection status as reader_group_status (winRemoveAccessUser's door tree);
        /// the same columns also under the names the remark download (id_device, device_name ...),
        /// the terminal import (idDevice, sDeviceName ...) and the change of user ID (TCPIPAddress,
        /// PortNo ..., Enabled as "True", ahead of the stored one) read; IsPalm empty (no device stores a
        /// palm reader), as the attendance download's tree reads it.
        /// </summary>
        public static DataTable Device_GetTransferList()
        {
            return clsCommon.SQLDataTable("SELECT CASE WHEN d.Enabled = 1 THEN 'True' ELSE 'False' END AS Enabled, d.*, d.DeviceID AS ID, d.DeviceGroupID AS GroupNo, d.IPAddress AS DeviceIP, d.URL AS DeviceURL, d.Model AS DeviceType, " +
                "CASE WHEN d.Enabled = 1 THEN '0' ELSE '1' END AS Disable, d.ConnectionStatus AS DeviceStatus, '0' AS UserFlag, '0' AS FPCount, '' AS ModuleAddress, " +
                "d.DeviceID AS idTransfer, d.ConnectionStatus AS reader_group_status, " +
                "d.DeviceID AS id_device, d.DeviceName AS device_name, d.IPAddress AS device_ipaddress, d.Model AS device_type, d.SerialNo AS device_sn, " +
                "d.LastDownloadTime AS device_lastsync_time, d.ConnectionStatus AS connection_status, d.ConnectionStatus AS device_status, " +
                "d.DeviceID AS idDevice, d.DeviceName AS sDeviceName, d.IPAddress AS sIPAddress, d.Port AS sCommPort, d.SerialPort AS sComportNo, " +
                "CASE WHEN d.CommMode = 1 THEN '1' ELSE '0' END AS isSerialComm, 0 AS idDeviceType, CASE WHEN d.IsFace = 1 THEN '1' ELSE '0' END AS idFacePhotoAccEnable, " +
                "'0' AS isSpecialFun, d.ConnectionStatus AS isActive, 0 AS VerifyDefaultID, d.CommMode AS CommunicationMode, d.IPAddress AS TCPIPAddress, d.Port AS PortNo, " +
                "CAST(REPLACE(UPPER(d.SerialPort), 'COM', '') AS UNSIGNED) AS COMPort, CAST(d.CommKey AS UNSIGNED) AS PIN, d.SerialNo AS SerialNumber, d.Model AS ProductName, " +
                "d.ControllerFlag AS ControllerType, '' AS IsPalm " +
                "FROM device d WHERE d.Enabled = 1 ORDER BY d.DeviceName");
        }

        /// <summary>Every device; its name also as name (the e-mail preview).</summary>
        public static DataTable Device_Get()
        {
            return clsCommon.SQLDataTable("SELECT d.*, d.DeviceName AS name FROM device d ORDER BY d.DeviceName");
        }

        /// <summary>The devices of a comma-separated list of IDs; hasIdle '0' (no device is held idle), as the access transfer reads it.</summary>
        public static DataTable Device_Get(string deviceIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT *, '0' AS hasIdle FROM device WHERE DeviceID IN (" + InList(deviceIDs, p, "d") + ") ORDER BY DeviceName", p);
        }

        /// <summary>True when the device was last seen connected.</summary>
        public static bool Device_GetConnectionStatus(string deviceID)
        {
            return GetColumn("device", "DeviceID", deviceID, "ConnectionStatus") == "1";
        }

        /// <summary>The serial numbers of the devices.</summary>
        public static DataTable Device_GetSerialNo()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID, SerialNo FROM device ORDER BY DeviceID");
        }

        /// <summary>Model and serial number of each device.</summary>
        public static DataTable Device_GetModelDevice()
        {
            return clsCommon.SQLDataTable("SELECT Model AS device_model_name, SerialNo AS device_serial_number FROM device ORDER BY DeviceID");
        }

        /// <summary>ID and name of the device with this serial number.</summary>
        public static DataTable Device_GetDeviceIDName(string serialNo)
        {
            return clsCommon.SQLDataTable("SELECT DeviceID AS device_id, DeviceName AS device_name FROM device WHERE SerialNo = @serial", P("@serial", serialNo));
        }

        /// <summary>The devices of a device class.</summary>
        public static DataTable Device_GetDeviceByClassnum2(object classNum)
        {
            return clsCommon.SQLDataTable("SELECT DeviceID AS device_id, Model AS device_model_name FROM device WHERE ClassNum = @classnum", P("@classnum", classNum.ToInt()));
        }

        /// <summary>The ID of the device registered under this key lock; 0 when there is none.</summary>
        public static int Device_GetKeyLock(string keyLock)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE KeyLock = @key", P("@key", keyLock)).ToInt();
        }

        /// <summary>One column of a device.</summary>
        public static string Device_Door_GetSingleRecord(string deviceID, string column)
        {
            return GetColumn("device", "DeviceID", deviceID, column);
        }

        /// <summary>True when one of the device's doors is in an access group.</summary>
        public static bool Device_CheckExistedAccessGroup(string deviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM accessgroup_door g INNER JOIN door d ON d.DoorID = g.DoorID WHERE d.DeviceID = @id",
                P("@id", deviceID.ToInt())).ToInt() > 0;
        }

        /// <summary>Every door with its group (sDoorGroupName, iDoorGroupUID, iParentDoorGrpUID; its group also as DoorGroup_ID and its type as AccessType, as the door picker reads them; its group as DoorGroupIDx, on which the role's door group picker counts, and as GroupID, as the sync window's door-group tree counts them).</summary>
        public static DataTable Door_Get()
        {
            return clsCommon.SQLDataTable("SELECT d.*, g.Name AS sDoorGroupName, g.DoorGroupID AS iDoorGroupUID, g.ParentID AS iParentDoorGrpUID, d.DoorGroupID AS DoorGroup_ID, d.DoorType AS AccessType, d.DoorGroupID AS DoorGroupIDx, d.DoorGroupID AS GroupID " +
                "FROM door d LEFT JOIN doorgroup g ON g.DoorGroupID = d.DoorGroupID ORDER BY d.DoorName");
        }

        /// <summary>The door groups (sDoorGroupName, iDoorGroupUID, iParentDoorGrpUID; also DoorGroupID, DoorGroupName and ParentID, empty for a top group, as the door picker relates them).</summary>
        public static DataTable Door_GetDoorGroup()
        {
            return clsCommon.SQLDataTable("SELECT Name AS sDoorGroupName, DoorGroupID AS iDoorGroupUID, ParentID AS iParentDoorGrpUID, DoorGroupID, Name AS DoorGroupName, NULLIF(ParentID, 0) AS ParentID FROM doorgroup ORDER BY Name");
        }

        /// <summary>
        /// The doors of a comma-separated list of IDs, with their devices; also DoorID, DoorName,
        /// DoorType and an empty AccessMode (no door stores one), as the verify transfer's tree reads them.
        /// </summary>
        public static DataTable Door_GetList(string doorIDs)
        {
            Dictionary<string, object> p = P();
            return clsCommon.SQLDataTable("SELECT d.DoorID AS door_id, d.DoorName AS door_name, d.DoorType AS door_type, d.DoorID, d.DoorName, d.DoorType, '' AS AccessMode, v.DeviceID AS iddevice, v.DeviceName AS devicename, " +
                "v.IPAddress AS device_ipaddr, v.Model AS device_model, v.SerialNo AS device_serial FROM door d INNER JOIN device v ON v.DeviceID = d.DeviceID " +
                "WHERE d.DoorID IN (" + InList(doorIDs, p, "d") + ")", p);
        }

        /// <summary>Every door with its device.</summary>
        public static DataTable Door_GetDevice()
        {
            return clsCommon.SQLDataTable("SELECT d.*, v.DeviceName, v.IPAddress, v.SerialNo FROM door d INNER JOIN device v ON v.DeviceID = d.DeviceID ORDER BY d.DoorName");
        }

        /// <summary>The doors with their groups and devices.</summary>
        public static DataTable DoorDevice_Get()
        {
            return Door_Get();
        }

        /// <summary>One column of a door.</summary>
        public static string Door_GetSingleRecord(string doorID, string column)
        {
            return GetColumn("door", "DoorID", doorID, column);
        }

        /// <summary>The access groups (WGIndexID) that hold doors of the device under a door group.</summary>
        public static DataTable Door_GetAccessGroup(string doorGroupID, string deviceID)
        {
            return clsCommon.SQLDataTable("SELECT DISTINCT g.AccessGroupID AS WGIndexID FROM accessgroup_door g INNER JOIN door d ON d.DoorID = g.DoorID " +
                "WHERE d.DoorGroupID = @group AND d.DeviceID = @device", P("@group", doorGroupID.ToInt(), "@device", deviceID.ToInt()));
        }

        #endregion

        #region Commands queued for the application server

        /// <summary>The status of a queued command (0 waiting, above 0 done, below 0 failed); 0 when unknown.</summary>
        public static int ClientCmd_GetStatus(object cmdID)
        {
            return GetColumn("clientcmd", "CmdID", cmdID.ToString(), "Status").ToInt();
        }

        /// <summary>The command text of a queued command.</summary>
        public static string ClientCmd_GetCmdCommand(object cmdID)
        {
            return GetColumn("clientcmd", "CmdID", cmdID.ToString(), "Command");
        }

        /// <summary>The error code that the server gave a queued command.</summary>
        public static string ClientCmd_GetErrorCode(object cmdID)
        {
            return GetColumn("clientcmd", "CmdID", cmdID.ToString(), "ErrorCode");
        }

        /// <summary>A queued command with its details; its text also as CmdCommand, as the import reads it.</summary>
        public static DataTable ClientCmd_GetCmdCommandDetails(object cmdID)
        {
            return clsCommon.SQLDataTable("SELECT *, Command AS CmdCommand FROM clientcmd WHERE CmdID = @id", P("@id", cmdID.ToInt()));
        }

        #endregion
    }
}
