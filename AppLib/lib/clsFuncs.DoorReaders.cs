using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The devices of a door for its reader lists: ID, the value a list stores (Command) and the name (ControllerNameId).</summary>
        public static DataTable GetAllDeviceUnderDoor_TreeView(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT d.DeviceID, CAST(d.DeviceID AS CHAR) AS Command, d.DeviceName AS ControllerNameId FROM door r INNER JOIN device d ON d.DeviceID = r.DeviceID WHERE r.DoorID = @door",
                Params("@door", DoorParam(sDoorID)));
        }

        /// <summary>The names of a door's device and slave readers, separated by commas.</summary>
        public static string Verify_GetAllDeviceNameByDoorID(string sDoorID)
        {
            List<string> lstNames = new List<string>();
            using (DataTable dt = GetAllDeviceUnderDoor_TreeView(sDoorID))
            {
                foreach (DataRow dr in dt.Rows)
                    lstNames.Add(dr["ControllerNameId"].ToString());
            }
            using (DataTable dt = GetAllSlaveReaderUnderDoor(sDoorID))
            {
                foreach (DataRow dr in dt.Rows)
                    lstNames.Add(dr["ReaderName"].ToString());
            }
            return string.Join(", ", lstNames);
        }

        /// <summary>The devices that serve no door (id, name).</summary>
        public static DataTable GetAllStandAloneDeviceNotUsedInDoor()
        {
            return clsCommon.SQLDataTable("SELECT d.DeviceID AS id, d.DeviceName AS name FROM device d WHERE NOT EXISTS (SELECT 1 FROM door r WHERE r.DeviceID = d.DeviceID) ORDER BY d.DeviceName");
        }

        /// <summary>The doors a controller serves (door ID first, name, number).</summary>
        public static DataTable GetAllDoorUnderController(string sDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT DoorID, DoorName, DoorNo FROM door WHERE DeviceID = @iddevice ORDER BY DoorNo", DeviceIDParam(sDeviceID));
        }

        /// <summary>The name and address of the device that serves a door (the door icon's tool tip); empty when it has none.</summary>
        public static void GetDoorIconNameIPAddressByDoorID(string sDoorID, ref string sDeviceName, ref string sIPAddress)
        {
            using (DataTable dt = clsCommon.SQLDataTable("SELECT d.DeviceName, d.IPAddress FROM door r INNER JOIN device d ON d.DeviceID = r.DeviceID WHERE r.DoorID = @door",
                Params("@door", DoorParam(sDoorID))))
            {
                sDeviceName = dt.Rows.Count > 0 ? dt.Rows[0]["DeviceName"].ToString() : string.Empty;
                sIPAddress = dt.Rows.Count > 0 ? dt.Rows[0]["IPAddress"].ToString() : string.Empty;
            }
        }

        /// <summary>A door's full access device and entry device (the stored IDs; slave readers as negated IDs), in that order.</summary>
        public static DataTable GetDoorFullAccessAndEntryDevice(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT IIDFullAccess, IIDEntryDevice FROM door WHERE DoorID = @door", Params("@door", DoorParam(sDoorID)));
        }

        /// <summary>Clears a door's full access device.</summary>
        public static bool RemoveFullAccessDeviceFromDoor(string sDoorID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE door SET IIDFullAccess = '0' WHERE DoorID = @door", Params("@door", DoorParam(sDoorID)));
        }

        /// <summary>Clears a door's entry device.</summary>
        public static bool RemoveEntryDeviceFromDoor(string sDoorID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE door SET IIDEntryDevice = '0' WHERE DoorID = @door", Params("@door", DoorParam(sDoorID)));
        }

        /// <summary>The name of an entry device by its stored ID: a device, or a slave reader by its negated ID; empty for none.</summary>
        public static string GetDoorEntryDeviceName(int iDeviceID)
        {
            if (iDeviceID < 0)
                return clsCommon.SQLGetSingleRecord("SELECT ReaderName FROM doorslavereader WHERE ReaderID = @id", Params("@id", -iDeviceID));
            return iDeviceID == 0 ? string.Empty : GetDeviceNameByIIDDevice(iDeviceID);
        }
    }
}
