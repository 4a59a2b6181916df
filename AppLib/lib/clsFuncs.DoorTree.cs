using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private const string DOOR_COLUMNS = "DoorID, DoorName, DoorType, DoorNo, DeviceID, DoorGroupID, '' AS IconPath";

        /// <summary>
        /// The door groups (DoorGroupID, also as GroupID; its name as DoorGroupName and Name;
        /// ParentID, empty for a group at the top, so the callers can nest them by a relation).
        /// Every group is given whatever isMaster the caller passes.
        /// </summary>
        public static DataTable GetAllDoorGroup(bool isMaster = false)
        {
            return clsCommon.SQLDataTable("SELECT DoorGroupID, DoorGroupID AS GroupID, Name AS DoorGroupName, Name, NULLIF(ParentID, 0) AS ParentID, '' AS IconPath" +
                                          " FROM doorgroup ORDER BY Name");
        }

        /// <summary>Every door (ID, name, type, number, device, group, icon), by name; isAll as the callers pass it (all doors either way).</summary>
        public static DataTable GetAllDoor(bool isAll = true)
        {
            return clsCommon.SQLDataTable("SELECT " + DOOR_COLUMNS + " FROM door ORDER BY DoorName");
        }

        /// <summary>The doors directly in a door group (ID, then name, first); isAll as the callers pass it.</summary>
        public static DataTable GetAllDoorByDoorGroup(string sDoorGroupID, bool isAll = true)
        {
            return clsCommon.SQLDataTable("SELECT " + DOOR_COLUMNS + " FROM door WHERE DoorGroupID = @group ORDER BY DoorName", Params("@group", clsCommon.ToInt(sDoorGroupID)));
        }

        /// <summary>The stored state of a door ("Open", "Close", "ALARM_OPEN", ...); empty when it has none.</summary>
        public static string GetDoorStatusByDoorID(string sDoorID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT DoorStatus FROM door WHERE DoorID = @door", Params("@door", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>The text of a door state in the chosen language; empty for no state.</summary>
        public static string ConvertDoorStatusToMultilangual(string sDoorStatus)
        {
            return string.IsNullOrWhiteSpace(sDoorStatus) ? string.Empty : PopulateMultilangual(sDoorStatus.Trim());
        }

        /// <summary>What a door's icon on a map carries: its ID, name, whether it has a camera, and its type.</summary>
        public static object[] GetDoorIconTag(string sDoorID, string sDoorName, bool hasCamera, string sDoorType)
        {
            return new object[] { sDoorID, sDoorName, hasCamera, sDoorType };
        }

        /// <summary>Whether the door's device is a key lock.</summary>
        public static bool IsKeylockDoor(string sDoorID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT d.KeyLock FROM door r JOIN device d ON d.DeviceID = r.DeviceID WHERE r.DoorID = @door",
                Params("@door", clsCommon.ToInt(sDoorID))).Trim() != string.Empty;
        }
    }
}
