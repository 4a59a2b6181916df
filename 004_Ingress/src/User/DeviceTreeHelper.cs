using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using AppLib.lib;
using TreeViewHelpers;

namespace Ingress.User
{
    /// <summary>The terminals ticked on the user screens' terminal trees (built by ControlInvoker.BuildDeviceTree).</summary>
    internal static class DeviceTreeHelper
    {
        /// <summary>The ticked terminals; isAllSelected becomes true when the tree's root is ticked or the server (ADMS) entry is.</summary>
        public static List<AppLib.model.DeviceInfo> GetSelectedDevices(TreeView tree, ref bool isAllSelected)
        {
            List<AppLib.model.DeviceInfo> devices = ControlInvoker.GetListOfDevicesFromDataGridTreeView(tree, ref isAllSelected);
            TreeViewItem root = tree.Items.OfType<TreeViewItem>().FirstOrDefault();
            CheckBox box = root == null ? null : ControlInvoker.GetCheckBox_OrNull(root);
            if (box != null && box.IsChecked == true) isAllSelected = true;
            return devices;
        }

        /// <summary>
        /// The ticked terminals for an upload: their IDs go to deviceIDs (comma separated, for
        /// their activation), isScanTemplate becomes true when one of them is reached through the
        /// WDMS server, isServerSelected when the server (ADMS) entry is ticked.
        /// </summary>
        public static List<AppLib.model.DeviceInfo> Get_Devices_For_Upload(TreeView tree, ref string deviceIDs, ref bool isScanTemplate, ref bool isServerSelected)
        {
            List<AppLib.model.DeviceInfo> devices = ControlInvoker.GetListOfDevicesFromDataGridTreeView(tree, ref isServerSelected);
            deviceIDs = string.Join(",", devices.Select(d => d.DeviceID.ToString()));
            if (devices.Any(d => d.CommunicationMode == (int)clsConst.CommunicationMode.AdapterType_AWDMS))
                isScanTemplate = true;
            return devices;
        }
    }
}
