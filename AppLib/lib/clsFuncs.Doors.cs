using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private static Dictionary<string, object> Params(params object[] arrNameValues)
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object>();
            for (int i = 0; i + 1 < arrNameValues.Length; i += 2)
                dictParams[(string)arrNameValues[i]] = arrNameValues[i + 1];
            return dictParams;
        }

        /// <summary>The door groups directly under the group (ID, name).</summary>
        public static DataTable GetAllDoorGroupInDoorGroup(string sParentID)
        {
            return clsCommon.SQLDataTable("SELECT DoorGroupID, Name FROM doorgroup WHERE ParentID = @parent ORDER BY Name", Params("@parent", clsCommon.ToInt(sParentID)));
        }

        /// <summary>Adds a door group under its parent and gives its new ID; 0 when it can't be added.</summary>
        public static long InsertNewDoorGroup(string sName, string sParentID, int iLevel)
        {
            Dictionary<string, object> dictParams = Params("@name", (sName ?? string.Empty).Trim(), "@parent", clsCommon.ToInt(sParentID));
            if (!clsCommon.SQLUpdateCommand("INSERT INTO doorgroup (Name, ParentID) VALUES (@name, @parent)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(DoorGroupID) FROM doorgroup WHERE Name = @name AND ParentID = @parent", dictParams));
        }

        /// <summary>Adds a door to the group (with its door type) and gives its new ID; 0 when it can't be added.</summary>
        public static long InsertNewDoor(string sName, long lDoorGroupID, string sDoorType)
        {
            Dictionary<string, object> dictParams = Params("@name", (sName ?? string.Empty).Trim(), "@group", lDoorGroupID, "@type", sDoorType ?? string.Empty);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DoorGroupID, DoorType) VALUES (@name, @group, @type)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(DoorID) FROM door WHERE DoorName = @name AND DoorGroupID = @group", dictParams));
        }

        /// <summary>The ID of the door group of that name under the parent; 0 when there is none.</summary>
        public static int GetDoorGroupIdByDoorGroupNameAndParentID(string sName, string sParentID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT DoorGroupID FROM doorgroup WHERE Name = @name AND ParentID = @parent",
                Params("@name", (sName ?? string.Empty).Trim(), "@parent", clsCommon.ToInt(sParentID))));
        }

        /// <summary>The ID of the door of that name in the group; 0 when there is none.</summary>
        public static int GetDoorIDByDoorNameAndGroup(string sName, string sDoorGroupID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT DoorID FROM door WHERE DoorName = @name AND DoorGroupID = @group",
                Params("@name", (sName ?? string.Empty).Trim(), "@group", clsCommon.ToInt(sDoorGroupID))));
        }

        /// <summary>Renames the door.</summary>
        public static bool UpdateDoorNameByID(string sDoorID, string sName)
        {
            return UpdateColumnByKey("door", "DoorID", clsCommon.ToInt(sDoorID), "DoorName", (sName ?? string.Empty).Trim());
        }

        /// <summary>Stores the description of the door.</summary>
        public static bool UpdateDoorDescriptionByID(string sDoorID, string sDescription)
        {
            return UpdateColumnByKey("door", "DoorID", clsCommon.ToInt(sDoorID), "Description", sDescription ?? string.Empty);
        }

        /// <summary>Moves the door into the door group.</summary>
        public static bool UpdateDoorDoorGroupByID(string sDoorID, string sDoorGroupID)
        {
            return UpdateColumnByKey("door", "DoorID", clsCommon.ToInt(sDoorID), "DoorGroupID", clsCommon.ToInt(sDoorGroupID));
        }

        /// <summary>Removes the door.</summary>
        public static bool RemoveDoorByID(string sDoorID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @id", Params("@id", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>Renames the door group.</summary>
        public static bool UpdateDoorGroupNameByID(string sDoorGroupID, string sName)
        {
            return UpdateColumnByKey("doorgroup", "DoorGroupID", clsCommon.ToInt(sDoorGroupID), "Name", (sName ?? string.Empty).Trim());
        }

        /// <summary>Moves the door group under another parent group.</summary>
        public static bool UpdateDoorGroupParentByID(string sDoorGroupID, string sParentID)
        {
            return UpdateColumnByKey("doorgroup", "DoorGroupID", clsCommon.ToInt(sDoorGroupID), "ParentID", clsCommon.ToInt(sParentID));
        }

        /// <summary>Removes the door group.</summary>
        public static bool DeleteDoorGroupByID(string sDoorGroupID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE DoorGroupID = @id", Params("@id", clsCommon.ToInt(sDoorGroupID)));
        }

        /// <summary>How many doors the device serves.</summary>
        public static int GetDoorCountByIdDevice(string sDeviceID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID)));
        }

        /// <summary>Renames the device.</summary>
        public static bool UpdateDeviceNameByIDDevice(string sName, string sDeviceID)
        {
            return UpdateColumnByKey("device", "DeviceID", clsCommon.ToInt(sDeviceID), "DeviceName", (sName ?? string.Empty).Trim());
        }

        /// <summary>Stores the serial number (or, for devices known by address, the address) of the device.</summary>
        public static bool UpdateDeviceSerialNoByIDDevice(string sSerialNo, string sDeviceID)
        {
            return UpdateColumnByKey("device", "DeviceID", clsCommon.ToInt(sDeviceID), "SerialNo", (sSerialNo ?? string.Empty).Trim());
        }

        /// <summary>The ID of the device of that name; empty when there is none.</summary>
        public static string GetDeviceIdByDeviceName(string sName)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE DeviceName = @name", Params("@name", (sName ?? string.Empty).Trim()));
        }

        /// <summary>The IP address of the device of that name; empty when there is none.</summary>
        public static string GetIpAddressByDeviceName(string sName)
        {
            return clsCommon.SQLGetSingleRecord("SELECT IPAddress FROM device WHERE DeviceName = @name", Params("@name", (sName ?? string.Empty).Trim()));
        }

        /// <summary>The name of the device with the serial number; empty when there is none.</summary>
        public static string GetDeviceNameBySerialNo(string sSerialNo)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DeviceName FROM device WHERE SerialNo = @serialno", Params("@serialno", (sSerialNo ?? string.Empty).Trim()));
        }

        /// <summary>The model of the device; empty when there is no such device.</summary>
        public static string GetDeviceModelByID(int iDeviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Model FROM device WHERE DeviceID = @iddevice", DeviceIDParam(iDeviceID.ToString()));
        }

        /// <summary>Whether another device than the given one already has the IP address.</summary>
        public static bool IsDeviceIPAdded(string sDeviceID, string sIPAddress)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM device WHERE IPAddress = @ip AND DeviceID <> @iddevice",
                Params("@ip", (sIPAddress ?? string.Empty).Trim(), "@iddevice", clsCommon.ToInt(sDeviceID)))) > 0;
        }

        /// <summary>The ID of the department of that name under the parent; empty when there is none.</summary>
        public static string GetDepartmentIDByNameAndParentID(string sName, string sParentID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DepartmentID FROM department WHERE DepartmentName = @name AND ParentID = @parent",
                Params("@name", (sName ?? string.Empty).Trim(), "@parent", clsCommon.ToInt(sParentID)));
        }

        /// <summary>The names that the settings page gave the day types (empty: the default) and their colour IDs, the false-log row's as sColor.</summary>
        public static DataTable GetAllDayTypeNameAndColor()
        {
            return clsCommon.SQLDataTable("SELECT Description AS Name, Color, false_log_color AS sColor FROM daytype ORDER BY DayTypeID");
        }
        /// <summary>Whether any access group holds the door.</summary>
        public static bool IsDoorUsedInAccessGroup(string sDoorID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM accessgroup_door WHERE DoorID = @id", Params("@id", clsCommon.ToInt(sDoorID)))) > 0;
        }

        /// <summary>The device that serves the door (its device row).</summary>
        public static DataTable GetAllDeviceUnderDoor(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT d.*, d.DeviceID AS iddevice FROM device d INNER JOIN door o ON o.DeviceID = d.DeviceID WHERE o.DoorID = @id", Params("@id", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>The device that serves the door (its device row).</summary>
        public static DataTable GetAllDeviceUnderDoor(int iDoorID)
        {
            return GetAllDeviceUnderDoor(iDoorID.ToString());
        }

        /// <summary>Whether the device is a key lock (it has a key lock code).</summary>
        public static bool IsKeylock(int iDeviceID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT KeyLock FROM device WHERE DeviceID = @iddevice", DeviceIDParam(iDeviceID.ToString())).Trim() != string.Empty;
        }

        /// <summary>Whether the device is turned on for the programs and answers a ping at its address.</summary>
        public static bool IsDeviceEnabledAndConnected(string sDeviceID)
        {
            return GetDeviceEnabledFlagByIdDevice(sDeviceID) == 1 &&
                   IsDeviceConnected_ping(clsCommon.SQLGetSingleRecord("SELECT IPAddress FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID)));
        }

        /// <summary>The activation key and serial number stored for the device (one row, in that order; the key also as ActivationCode).</summary>
        public static DataTable GetDeviceActivationInfo(string sDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT ActivationKey, SerialNo, ActivationKey AS ActivationCode FROM device WHERE DeviceID = @iddevice", DeviceIDParam(sDeviceID));
        }

        /// <summary>The image at the path or pack URI ("/Ingress;component/Resources/x.png"); null when it can't be loaded.</summary>
        public static ImageSource GetImageSource(string sPath)
        {
            try
            {
                return new BitmapImage(new Uri(sPath, UriKind.RelativeOrAbsolute));
            }
            catch (Exception ex)
            {
                WriteErrorDebugFile("GetImageSource " + sPath + Environment.NewLine + ex.Message);
                return null;
            }
        }
    }
}
