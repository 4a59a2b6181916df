namespace Ingress
{
    /// <summary>
    /// The names of DeviceManagement's zone nodes, each named by itself.
    /// </summary>
    public static class Lang
    {
        public const string Device_Zone = "Device_Zone";
        public const string Device_Zone_Multicard_UserGroup = "Device_Zone_Multicard_UserGroup";
        public const string Device_Zone_Multicard_CombinationGroup = "Device_Zone_Multicard_CombinationGroup";
    }
}
