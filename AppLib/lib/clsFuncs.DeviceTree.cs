using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Every device as the device tree lists it: the device row with its ID (id), name (Name),
        /// group (group_id), zone (zone_id), model (controller_module) and controller_id 0, as the
        /// devices are no readers under a controller.
        /// </summary>
        public static DataTable GetAllDeviceInfo_TreeView()
        {
            return clsCommon.SQLDataTable("SELECT d.*, d.DeviceID AS id, d.DeviceName AS Name, d.DeviceGroupID AS group_id, d.ZoneID AS zone_id," +
                                          " d.Model AS controller_module, 0 AS controller_id, d.IPAddress AS IP FROM device d ORDER BY d.DeviceName");
        }

        /// <summary>
        /// Every door with its device: door_id, DoorName, DoorNo, DoorGroupID, iddevice, devicename,
        /// device_ipaddr, device_model, device_serial; as the door group panel reads them: FKIdDoor,
        /// FKIdAccessEvent (28, a door's device), modelname, code (the device's name); as the verify
        /// transfer's tree reads them: DoorID, DeviceID, IPAddress, Model, SerialNo; as the ADMS
        /// device add filters them: Door_No, Device_ID.
        /// </summary>
        public static DataTable GetAllDoorDevice()
        {
            return clsCommon.SQLDataTable("SELECT r.DoorID AS door_id, r.DoorName, r.DoorNo, r.DoorGroupID, d.DeviceID AS iddevice, d.DeviceName AS devicename," +
                                          " r.DoorID, d.DeviceID, d.IPAddress, d.Model, d.SerialNo," +
                                          " d.IPAddress AS device_ipaddr, d.Model AS device_model, d.SerialNo AS device_serial," +
                                          " r.DoorID AS FKIdDoor, 28 AS FKIdAccessEvent, d.Model AS modelname, d.DeviceName AS code, r.DoorNo AS Door_No, d.DeviceID AS Device_ID" +
                                          " FROM door r INNER JOIN device d ON d.DeviceID = r.DeviceID ORDER BY r.DoorName");
        }

        /// <summary>The texts of the array as a list, each trimmed, leaving out empty ones (a split "1,2," gives "1", "2").</summary>
        public static List<string> StringArrayToListArray(string[] arrValues)
        {
            List<string> lstValues = new List<string>();
            if (arrValues == null)
                return lstValues;
            foreach (string sValue in arrValues)
            {
                if (!string.IsNullOrWhiteSpace(sValue))
                    lstValues.Add(sValue.Trim());
            }
            return lstValues;
        }
    }
}
