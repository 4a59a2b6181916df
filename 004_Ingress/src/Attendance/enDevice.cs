namespace Ingress.Attendance
{
    /// <summary>The device row's column that holds how the terminal is reached (enDeviceType).</summary>
    public static class enDevice
    {
        public const string DeviceType = "DeviceType";
    }
}
