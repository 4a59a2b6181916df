/*
 * Pairs an int DeviceGroupID with its DeviceGroupName as plain properties, with no logic.
 */
namespace AppLib.Data.model
{
    public class DeviceGroup
    {
        public int DeviceGroupID { get; set; }
        public string DeviceGroupName { get; set; }
    }
}
