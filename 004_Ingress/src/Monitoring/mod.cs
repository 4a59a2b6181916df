namespace Ingress.Monitoring
{
    /// <summary>
    /// The device table and the columns the monitoring centre reads from it to connect a door's
    /// device, and the second device it may fall back on (empty when it has none).
    /// </summary>
    public static class mod
    {
        public const string TABLE_DEVICE = "device";
        public const string DEVICE_COLUMN = "DeviceID";
        public const string DEVICEIP_COLUMN = "IPAddress";
        public const string DEVICEIPPORT_COLUMN = "Port";
        public const string DEVICE2_COLUMN = "DeviceName2";
        public const string DEVICEIP2_COLUMN = "IPAddress2";
        public const string DEVICEIPPORT2_COLUMN = "Port2";
    }
}
