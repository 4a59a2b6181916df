namespace AppLib.Data.model
{
    /// <summary>The device connectivity report options a system user saved, as the device activity ones (DeviceActivityReport).</summary>
    public class DeviceConnectivityReport : DeviceActivityReport
    {
        public DeviceConnectivityReport(int systemUserID) : base(systemUserID, "Device_Connectivity") { }
    }
}
