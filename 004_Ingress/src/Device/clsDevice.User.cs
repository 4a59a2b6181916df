using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress
{
    public static partial class clsDevice
    {
        /// <summary>
        /// The kind of a terminal, by its name: an access controller (ControllerFlag 1), a
        /// BioEntry Pro (its model), else its model as stored.
        /// </summary>
        public static string GetDeviceType(string deviceName)
        {
            using (System.Data.DataTable dt = clsFuncs.GetDeviceByName(deviceName))
            {
                if (dt.Rows.Count == 0) return string.Empty;
                if (dt.Rows[0]["ControllerFlag"].ToString() == "1") return DeviceType.ACCESSCONTROL;
                string model = dt.Rows[0]["Model"].ToString();
                return model.Replace(" ", string.Empty).IndexOf("BioEntryPro", System.StringComparison.OrdinalIgnoreCase) >= 0 ? DeviceType.BIO_ENTRY_PRO : model;
            }
        }
    }
}
