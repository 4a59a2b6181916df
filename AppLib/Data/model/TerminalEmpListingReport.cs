using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The terminal employee listing options a system user saved ("devices|order|direction", devices "NONE" for all); all devices when none are saved.
    /// </summary>
    public class TerminalEmpListingReport
    {
        public bool bAllDevice { get; set; }
        public string DeviceSerialNo { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }

        public TerminalEmpListingReport(int systemUserID)
        {
            bAllDevice = true;
            DeviceSerialNo = string.Empty;
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "TerminalEmpListing").Split('|');
            if (f.Length < 3) return;
            bAllDevice = f[0] == "NONE";
            DeviceSerialNo = bAllDevice ? string.Empty : f[0];
            CboOrderBy = clsCommon.ToInt(f[1]);
            CboDirection = clsCommon.ToInt(f[2]);
        }
    }
}
