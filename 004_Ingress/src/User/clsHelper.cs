using System.Windows.Controls;
using AppLib.model;
using TreeViewHelpers;

namespace Ingress.User
{
    /// <summary>The terminal list and tree of the user delete screen.</summary>
    internal static class clsHelper
    {
        /// <summary>The tooltip of a terminal in the list: its address, port and connection status.</summary>
        public static Grid GetDevStatus(string address, string port, string status, string imagePath)
        {
            Grid grid = new Grid();
            grid.Children.Add(new TextBlock { Text = address + ":" + port + " (" + status + ")" });
            return grid;
        }

        /// <summary>The ADMS cloud server as an entry of the terminal list (its address is the server's).</summary>
        public static DeviceInfo GetAwdmsDevice()
        {
            return new DeviceInfo { IdDevice = 0, DeviceID = 0, DeviceName = "AWDMS", IPaddress = MainWindow.gAdmsDomainUrl, IPAddress = MainWindow.gAdmsDomainUrl };
        }

        /// <summary>The terminal tree: a root holding the terminals, each with a check box (as every terminal tree of the user screens).</summary>
        public static void GetTreeView(TreeView tree, System.Data.DataTable devices)
        {
            ControlInvoker.BuildDeviceTree(tree);
        }
    }
}
