using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private const string DOOR_COLUMNS = "DoorID, DoorName, DoorType, DoorNo, DeviceID, DoorGroupID, '' AS IconPath, DoorID AS iddoor, DoorName AS door_name, DoorType AS transaction_code";

        /// <summary>The doors directly in a door group (ID, then name, first); isAll as the callers pass it.</summary>
        public static DataTable GetAllDoorByDoorGroup(string sDoorGroupID, bool isAll = true)
        {
            return clsCommon.SQLDataTable("SELECT " + DOOR_COLUMNS + " FROM door WHERE DoorGroupID = @group ORDER BY DoorName", Params("@group", clsCommon.ToInt(sDoorGroupID)));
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
