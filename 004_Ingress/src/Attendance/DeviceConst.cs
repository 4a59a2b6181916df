namespace Ingress.Attendance
{
    /// <summary>The device row's columns that the download window reads, by name.</summary>
    public static class DeviceConst
    {
        public enum DeviceColumn { SN, ModelCode, VendorCode, Version }
    }
}
