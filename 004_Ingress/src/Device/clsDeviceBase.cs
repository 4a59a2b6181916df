namespace Ingress
{
    /// <summary>
    /// The connection kinds wAddDevice records for a new device, each named by itself.
    /// </summary>
    public static class clsDeviceBase
    {
        public static class ConnectionDevice
        {
            public const string CONNECTION_KEYLOCK = "CONNECTION_KEYLOCK";
            public const string CONNECTION_AW = "CONNECTION_AW";
        }
    }
}
