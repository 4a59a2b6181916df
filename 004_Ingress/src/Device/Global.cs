namespace Ingress
{
    /// <summary>
    /// The menu types of the device tree's nodes, each named by itself.
    /// </summary>
    public static class Global
    {
        public static class DeviceMenuType
        {
            public const string DeviceMenu = "DeviceMenu";
            public const string GatewayMenu = "GatewayMenu";
        }

        public static class MenuType
        {
            public const string SubDevice = "SubDevice";
            public const string Device = "Device";
        }
    }
}
