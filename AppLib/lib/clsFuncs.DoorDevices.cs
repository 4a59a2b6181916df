using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private static object DoorParam(string sDoorID)
        {
            return clsCommon.ToInt(sDoorID);
        }

        /// <summary>Whether a device already serves a door.</summary>
        public static bool IsDeviceAddedToDoor(string sDeviceID)
        {
            return GetDoorCountByIdDevice(sDeviceID) > 0;
        }

        /// <summary>Lets a device serve a door (the door's master device).</summary>
        public static bool AddDeviceToDoor(string sDoorID, string sDeviceID)
        {
            return clsCommon.SQLExecute("UPDATE door SET DeviceID = @iddevice WHERE DoorID = @door", Params("@iddevice", clsCommon.ToInt(sDeviceID), "@door", DoorParam(sDoorID))) > 0;
        }

        /// <summary>Takes a device off a door; false when it did not serve the door.</summary>
        public static bool RemoveDeviceFromDoor(string sDoorID, string sDeviceID)
        {
            return clsCommon.SQLExecute("UPDATE door SET DeviceID = 0 WHERE DoorID = @door AND DeviceID = @iddevice", Params("@iddevice", clsCommon.ToInt(sDeviceID), "@door", DoorParam(sDoorID))) > 0;
        }

        /// <summary>How many master devices serve the door (0 or 1).</summary>
        public static int CountTotalMasterDeviceUnderDoor(string sDoorID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door WHERE DoorID = @door AND DeviceID <> 0", Params("@door", DoorParam(sDoorID))));
        }

        /// <summary>How many devices serve the door, its master device and its slave readers; -1 when they can't be read.</summary>
        public static int CountTotalDeviceUnderDoor(string sDoorID)
        {
            string sCount = clsCommon.SQLGetSingleRecord("SELECT (SELECT COUNT(*) FROM door WHERE DoorID = @door AND DeviceID <> 0) + (SELECT COUNT(*) FROM doorslavereader WHERE DoorID = @door)",
                Params("@door", DoorParam(sDoorID)));
            return sCount == string.Empty ? -1 : clsCommon.ToInt(sCount);
        }

        /// <summary>The slave readers of a door (ID, name).</summary>
        public static DataTable GetAllSlaveReaderUnderDoor(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT ReaderID, ReaderName FROM doorslavereader WHERE DoorID = @door ORDER BY ReaderID", Params("@door", DoorParam(sDoorID)));
        }

        /// <summary>Whether the door has a slave reader.</summary>
        public static bool IsSlaveReaderExistUnderDoor(string sDoorID)
        {
            return GetAllSlaveReaderUnderDoor(sDoorID).Rows.Count > 0;
        }

        /// <summary>Adds a slave reader of the name to a door and gives its ID; 0 when it can't be added.</summary>
        public static long AddSlaveReaderToDoor(string sDoorID, string sName)
        {
            if (!clsCommon.SQLUpdateCommand("INSERT INTO doorslavereader (DoorID, ReaderName) VALUES (@door, @name)", Params("@door", DoorParam(sDoorID), "@name", (sName ?? string.Empty).Trim())))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(ReaderID) FROM doorslavereader WHERE DoorID = @door", Params("@door", DoorParam(sDoorID))));
        }

        /// <summary>Removes a door's slave reader of the name.</summary>
        public static bool RemoveSlaveReader(string sDoorID, string sName)
        {
            return clsCommon.SQLExecute("DELETE FROM doorslavereader WHERE DoorID = @door AND ReaderName = @name", Params("@door", DoorParam(sDoorID), "@name", sName ?? string.Empty)) > 0;
        }

        /// <summary>Renames a slave reader (by its ID).</summary>
        public static bool UpdateSlaveReaderNameByID(string sReaderID, string sName)
        {
            return clsCommon.SQLUpdateCommand("UPDATE doorslavereader SET ReaderName = @name WHERE ReaderID = @id", Params("@name", (sName ?? string.Empty).Trim(), "@id", clsCommon.ToInt(sReaderID)));
        }

        /// <summary>The doors a device serves (_ID_, _Name_).</summary>
        public static DataTable GetAllDoorByDeviceID(string sDeviceID)
        {
            return clsCommon.SQLDataTable("SELECT DoorID AS _ID_, DoorName AS _Name_ FROM door WHERE DeviceID = @iddevice ORDER BY DoorName", DeviceIDParam(sDeviceID));
        }

        /// <summary>The first door served by the device of the serial number; empty when none.</summary>
        public static string GetDoorIDBySerialNo(string sSerialNo)
        {
            return clsCommon.SQLGetSingleRecord("SELECT MIN(r.DoorID) FROM door r INNER JOIN device d ON d.DeviceID = r.DeviceID WHERE d.SerialNo = @serial",
                Params("@serial", (sSerialNo ?? string.Empty).Trim()));
        }

        /// <summary>Whether there are doors and every one has a device.</summary>
        public static bool IsAllDoorHaveDevices()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door")) > 0 &&
                   clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door WHERE DeviceID = 0")) == 0;
        }

        /// <summary>Whether the door exists and its device too.</summary>
        public static bool IsValidDoor(string sDoorID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door r INNER JOIN device d ON d.DeviceID = r.DeviceID WHERE r.DoorID = @door",
                Params("@door", DoorParam(sDoorID)))) > 0;
        }

        /// <summary>Whether a door may be removed: no access group holds it.</summary>
        public static bool IsDoorAbleToRemove(string sDoorID)
        {
            return !IsDoorUsedInAccessGroup(sDoorID);
        }

        /// <summary>Whether a device may still be added to a door (it has no master device yet).</summary>
        public static bool IsDoorAvailableAddDevice(string sDoorID)
        {
            return CountTotalMasterDeviceUnderDoor(sDoorID) == 0;
        }

        /// <summary>Takes a door out of every access group (its access level).</summary>
        public static bool RemoveDoorAccessLevel(string sDoorID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_door WHERE DoorID = @door", Params("@door", DoorParam(sDoorID)));
        }

        /// <summary>Removes a door with its place in the access groups, first-card zones and multicard combinations and its slave readers.</summary>
        public static bool DeleteAllDoorByDoorID_AccessGroupDoor_DoorDevice(string sDoorID)
        {
            return RemoveDoorAccessLevel(sDoorID) &&
                   clsCommon.SQLUpdateCommand("DELETE FROM zonefirstcarddoor WHERE DoorID = @door", Params("@door", DoorParam(sDoorID))) &&
                   clsCommon.SQLUpdateCommand("DELETE FROM zonemulticardcombinationdoor WHERE DoorID = @door", Params("@door", DoorParam(sDoorID))) &&
                   clsCommon.SQLUpdateCommand("DELETE FROM doorslavereader WHERE DoorID = @door", Params("@door", DoorParam(sDoorID))) &&
                   clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", Params("@door", DoorParam(sDoorID)));
        }

        /// <summary>Removes every door directly in a door group (with their access levels and readers when isWithDetails).</summary>
        public static bool RemoveAllDoorUnderDoorGroup(string sDoorGroupID, bool isWithDetails)
        {
            bool isOK = true;
            using (DataTable dt = GetAllDoorByDoorGroup(sDoorGroupID))
            {
                foreach (DataRow dr in dt.Rows)
                    isOK &= isWithDetails ? DeleteAllDoorByDoorID_AccessGroupDoor_DoorDevice(dr["DoorID"].ToString()) : RemoveDoorByID(dr["DoorID"].ToString());
            }
            return isOK;
        }

        /// <summary>Whether a door of the name is in the door group (of that name; any group when the group is empty).</summary>
        public static bool IsDoorNameExistInDoorGroup(string sDoorName, string sDoorGroupName)
        {
            if (string.IsNullOrWhiteSpace(sDoorGroupName))
                return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door WHERE DoorName = @name", Params("@name", (sDoorName ?? string.Empty).Trim()))) > 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door r INNER JOIN doorgroup g ON g.DoorGroupID = r.DoorGroupID WHERE r.DoorName = @name AND g.Name = @group",
                Params("@name", (sDoorName ?? string.Empty).Trim(), "@group", sDoorGroupName.Trim()))) > 0;
        }

        /// <summary>Whether a door group of the name is under the door group of the other name (at the top when that is empty).</summary>
        public static bool IsDoorGroupNameExistInDoorGroup(string sName, string sParentGroupName)
        {
            if (string.IsNullOrWhiteSpace(sParentGroupName))
                return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM doorgroup WHERE Name = @name AND ParentID = 0", Params("@name", (sName ?? string.Empty).Trim()))) > 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM doorgroup g INNER JOIN doorgroup p ON p.DoorGroupID = g.ParentID WHERE g.Name = @name AND p.Name = @parent",
                Params("@name", (sName ?? string.Empty).Trim(), "@parent", sParentGroupName.Trim()))) > 0;
        }
    }
}
