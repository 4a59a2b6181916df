using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>The entries of the remark download's device list: their tooltips and the server's entry.</summary>
    internal static class WpfHelp
    {
        /// <summary>A device's tooltip: its serial number, then its type, its last sync time and its state.</summary>
        public static Grid ToUnitDateTimeStr(string serialNo, string deviceType, string lastSync, string imagePath)
        {
            string state = imagePath == AccessIcons.ImageUris.DeviceEnableIcon ? clsFuncs.PopulateMultilangual("Online") : clsFuncs.PopulateMultilangual("Offline");
            return Ingress.Helpers.UiBuilder.CreateTitledTip(serialNo, deviceType + "\n" + lastSync + "\n" + state);
        }

        /// <summary>The entry (device ID 0) through which the remarks are read from the server.</summary>
        public static AppLib.model.DeviceInfo CreateDeviceInfo4ConnectToServer()
        {
            return new AppLib.model.DeviceInfo
            {
                IdDevice = 0,
                DeviceName = clsFuncs.PopulateMultilangual("Server"),
                ImagePath = AccessIcons.ImageUris.DeviceEnableIcon,
                ImagePath2 = AccessIcons.ImageUris.DeviceEnableIcon,
                ToolTipText = Ingress.Helpers.UiBuilder.CreateTitledTip(clsFuncs.PopulateMultilangual("Server"), string.Empty),
                isBold = FontWeights.Bold
            };
        }
    }
}
