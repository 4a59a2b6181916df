namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>True when a back door (door number above 1) of the device keeps a passage time zone, so stays open by it.</summary>
        public static bool Access_CheckDevice_BackDoorAlwaysOpen(string deviceID)
        {
            return Count("SELECT COUNT(*) FROM door WHERE DeviceID = @id AND DoorNo > 1 AND DoorPassageTZ NOT IN ('', '0')", P("@id", deviceID.ToInt())) > 0;
        }
    }
}
