namespace Ingress
{
    /// <summary>
    /// The connection kinds wAddDevice records for a new device, numbered as the add call takes them.
    /// </summary>
    public static class clsDeviceBase
    {
        public enum ConnectionDevice
        {
            CONNECTION_KEYLOCK,
            CONNECTION_AW
        }
    }
}
