using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The device listing options a system user saved ("devices|order|direction|group by", devices
    /// "empty" for all); all devices when none are saved.
    /// </summary>
    public class DeviceListingReport
    {
        public bool bAllDevice { get; set; }
        public string DeviceSerialNo { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public int CboGroupBy { get; set; }

        public DeviceListingReport(int systemUserID)
        {
            bAllDevice = true;
            DeviceSerialNo = string.Empty;
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "Report_Device").Split('|');
            if (f.Length < 4) return;
            bAllDevice = f[0] == "empty";
            DeviceSerialNo = bAllDevice ? string.Empty : f[0];
            CboOrderBy = clsCommon.ToInt(f[1]);
            CboDirection = clsCommon.ToInt(f[2]);
            CboGroupBy = clsCommon.ToInt(f[3]);
        }
    }
}
