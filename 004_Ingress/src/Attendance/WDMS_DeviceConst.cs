namespace Ingress.Attendance
{
    /// <summary>The columns of the WDMS server's device list, by name.</summary>
    public static class WDMS_DeviceConst
    {
        public enum DeviceColumn { id }
    }
}
