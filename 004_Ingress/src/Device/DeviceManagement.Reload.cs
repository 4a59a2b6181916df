/*
 * Gives the main window's device reload the steps it runs on the device and door trees: clearing
 * filters and grouping, rebinding the pending upload list, refreshing the root's item count and
 * selecting a node. Model selection walks every node under the device root in display order. It
 * matches each device node's Tag to its tblDevice row by id and tests that row's controller_module
 * for the model text.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using AppLib.lib;
using Ingress.Modules;

namespace Ingress.Device
{
    // The members the main window's device reload (MainWindow.ItemClicks, bbiDevice_Load_ItemClick) calls.
    public partial class DeviceManagement
    {
        // The search window opened from the device tree (dropped on reload).
        internal wSearchDevice fmSearchTreeView;

        /// <summary>
        /// The first top-level item of treeView, if it is a TreeViewItem; an empty tree or a first
        /// item of another type gives null, which every user below checks.
        /// </summary>
        private TreeViewItem DeviceRoot => treeView.Items.Count > 0 ? treeView.Items[0] as TreeViewItem : null;

        public void ReloadAllDevices(bool refreshLanguage)
        {
            // All reload work is in ReloadTreeView_AfterStoreDetails; the language flag is passed
            // through unchanged.
            ReloadTreeView_AfterStoreDetails(refreshLanguage);
        }

        public void Devices_ClearFilter()
        {
            treeView.Items.Filter = null;
            // Each ItemCollection keeps its own filter, so the root's child list must be cleared
            // separately from the top level.
            if (DeviceRoot != null) DeviceRoot.Items.Filter = null;
        }

        public void Doors_ClearFilter()
        {
            MainWindow.trvDoor.Items.Filter = null;
        }

        // The selected device's settings panel shows the reloaded values.
        public void SettingsBind()
        {
            if (pnlDv != null)
                pnlDv.LoadUI();
        }

        // The users waiting to be uploaded to the devices, as the upload screens list them.
        public void RepopulateUploadDataDetailsFromDB()
        {
            // The table is copied because the using block disposes dt at the end of this
            // statement; the bound DataView comes from the copy.
            using (var dt = clsSQL.User_GetUploadList(AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), AppLib.IngressLib.UserPrivilege.IsAdministrator))
                trvDataDetails.ItemsSource = dt.Copy().DefaultView;
        }

        public void Widget_trvDevice_SetDefaultGrouping()
        {
            // Only grouping is removed; any sort or filter on the items stays.
            treeView.Items.GroupDescriptions.Clear();
        }

        public void Widget_trvDoor_SetDefaultGrouping()
        {
            MainWindow.trvDoor.Items.GroupDescriptions.Clear();
        }

        public void UpdateTreeViewItemCountTitle()
        {
            if (DeviceRoot != null)
                TreeViewHelper.SetNodeItemCount(DeviceRoot, tblDevice.Rows.Count, "ITEM(S)");
        }

        public void SelectFirstDevTreeViewItem()
        {
            if (DeviceRoot != null && DeviceRoot.Items.Count > 0)
                ((TreeViewItem)DeviceRoot.Items[0]).IsSelected = true;
        }

        public void SelectFirstDoorTreeViewItem()
        {
            if (MainWindow.trvDoor.Items.Count > 0 && MainWindow.trvDoor.Items[0] is TreeViewItem door)
                door.IsSelected = true;
        }

        public void SelectIlimScanModel_TreeViewItem() { SelectFirstDeviceOfModel("IlimScan"); }

        public void SelectCx7xModel_TreeViewItem() { SelectFirstDeviceOfModel("Cx7x"); }

        /// <summary>
        /// The selection is done before returning, and the Task is already complete, so awaiting it
        /// never yields.
        /// </summary>
        public Task SelectTprxModel_TreeViewItem()
        {
            SelectFirstDeviceOfModel("Tprx");
            return Task.CompletedTask;
        }

        // The selected Tprx device's details (its doors' scan mode) are shown again.
        public void SelectTprxModel_TreeViewItem_Update_ScanModalByDoor()
        {
            // Details are redrawn only while a Tprx device node is selected; any other selection
            // leaves the panel as it is.
            if (treeView.SelectedItem is TreeViewItem tvi && IsDeviceOfModel(tvi, "Tprx", tblDevice))
                DisplayTreeNodeDetails();
        }

        // Selects the first device node whose controller module names the model; none, when no
        // device is of that model.
        private void SelectFirstDeviceOfModel(string model)
        {
            if (DeviceRoot == null) return;
            System.Data.DataTable devices = tblDevice;
            // Nodes come depth-first, parent before children, so this picks the first match in
            // top-to-bottom tree order.
            TreeViewItem first = AllNodes(DeviceRoot).FirstOrDefault(n => IsDeviceOfModel(n, model, devices));
            if (first != null)
                first.IsSelected = true;
        }

        private static bool IsDeviceOfModel(TreeViewItem node, string model, System.Data.DataTable devices)
        {
            object[] tag = node.Tag as object[];
            // A device node's Tag is an object[] of at least four entries, with "Device" at index
            // 3 and the id at index 0; any other node gives false without a table lookup.
            if (tag == null || tag.Length < 4 || tag[3]?.ToString() != "Device") return false;
            // Example: tag[0] of 12 gives the filter "id = 12"; a row whose controller_module is
            // "x-TPRX-2" matches "Tprx" ignoring case. No row with that id gives false.
            return devices.Select("id = " + clsCommon.ToInt(tag[0]))
                .Any(r => r["controller_module"].ToString().IndexOf(model, System.StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private static System.Collections.Generic.IEnumerable<TreeViewItem> AllNodes(TreeViewItem parent)
        {
            foreach (object o in parent.Items)
                if (o is TreeViewItem child)
                {
                    yield return child;
                    // Each child's subtree is yielded before its next sibling; the parent itself
                    // is not yielded, and non-TreeViewItem entries are skipped along with
                    // everything under them.
                    foreach (TreeViewItem n in AllNodes(child)) yield return n;
                }
        }
    }
}
