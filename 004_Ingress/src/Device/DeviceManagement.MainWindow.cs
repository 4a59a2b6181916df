using AppLib.IngressLib;
using AppLib.lib;
using System.Data;
using System.Windows;

namespace Ingress.Device
{
    // Members the main window's device ribbon (MainWindow.ItemClicks) calls.
    public partial class DeviceManagement
    {
        // Set while RemoveDevice runs.
        private bool isRemovingDevice;

        // The devices the tree lists (the same rows its root count shows).
        public DataTable tblDevice { get { return clsFuncs.GetAllDeviceInfo_TreeView(); } }

        // False, after telling the user to wait, while a removal is still running.
        public bool IsInRemovingStateCheck()
        {
            if (!isRemovingDevice)
                return true;
            MainWindow.ShowMessageBox(clsLanguage.MenuItem_Device_RemovingPleaseWait, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            return false;
        }
    }
}
