using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The device user listing options a system user saved ("devices|order|direction", devices "ALL_DEVICES" for all); all devices when none are saved.
    /// </summary>
    public class DeviceUserListingReport
    {
        public bool bAllDevice { get; set; }
        public string DeviceSerialNo { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }

        public DeviceUserListingReport(int systemUserID)
        {
            bAllDevice = true;
            DeviceSerialNo = string.Empty;
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "REPORT_DEVICE_USER_LIST").Split('|');
            if (f.Length < 3) return;
            bAllDevice = f[0] == "ALL_DEVICES";
            DeviceSerialNo = bAllDevice ? string.Empty : f[0];
            CboOrderBy = clsCommon.ToInt(f[1]);
            CboDirection = clsCommon.ToInt(f[2]);
        }
    }
}
