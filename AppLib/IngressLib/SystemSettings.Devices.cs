using System.Threading.Tasks;
using AppLib.lib;

namespace AppLib.IngressLib
{
    public static partial class SystemSettings
    {
        /// <summary>How many terminals beyond its licences a live-photo model may use (none).</summary>
        public static int NumberDeviceScanLivePhotoOverLicense = 0;

        /// <summary>Loads a device's information afresh (after its download time changed).</summary>
        public static Task<AppLib.model.DeviceInfo> loadDevice(int deviceID)
        {
            return Task.Run(() => clsFuncs.GetDeviceInfo(deviceID));
        }
    }
}
