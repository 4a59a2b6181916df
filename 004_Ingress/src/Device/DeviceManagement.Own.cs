using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;

namespace Ingress.Device
{
    /// <summary>
    /// Members of DeviceManagement whose pieces are lost: the language keys of its messages, the
    /// captions of its panels, its state flags and small tree helpers.
    /// </summary>
    public partial class DeviceManagement
    {
        // Language keys of the messages (translated where they are shown).
        private readonly string strRemoveSuccess = nameof(strRemoveSuccess);
        private readonly string strRemoveFail = nameof(strRemoveFail);
        private readonly string strWantToDeleteTheZone = nameof(strWantToDeleteTheZone);
        private readonly string strWantToDeleteTheDevice = nameof(strWantToDeleteTheDevice);
        private readonly string strPleaseCreateMulticardZone = nameof(strPleaseCreateMulticardZone);
        private readonly string strAddMulticardZoneTreeViewItemCatch = nameof(strAddMulticardZoneTreeViewItemCatch);
        private readonly string strRemoveZoneDeviceCatch = nameof(strRemoveZoneDeviceCatch);
        private readonly string strIsZoneMulticardUserGroupInUsed = nameof(strIsZoneMulticardUserGroupInUsed);

        // Captions of the detail panel for a group node and a device node.
        private readonly string currentNodeTag = clsFuncs.PopulateMultilangual(nameof(currentNodeTag));
        private readonly string currentDeviceNodeTag = clsFuncs.PopulateMultilangual(nameof(currentDeviceNodeTag));

        private bool IsEditingDeviceName;
        private bool blnTreeNodeObjectEditState;
        private bool Device_TimeSyn_Flag = true;
        private bool Device_RegisterEvent_Flag = true;
        private bool controllerPresent;
        private TreeViewItem oldItem;

        /// <summary>The text of a language key.</summary>
        private static string ML(string key)
        {
            return clsFuncs.PopulateMultilangual(key);
        }

        /// <summary>Turns the items of the selected node's menu on or off (and the tree's own menu too when asked).</summary>
        private void EnableDisableMenuItem(bool isEnabled, bool isTreeMenuToo)
        {
            SetMenuItems(MainWindow.selectedNode?.ContextMenu, isEnabled);
            if (isTreeMenuToo)
                SetMenuItems(treeView.ContextMenu, isEnabled);
        }

        private static void SetMenuItems(ContextMenu menu, bool isEnabled)
        {
            if (menu == null)
                return;
            foreach (object item in menu.Items)
            {
                if (item is MenuItem menuItem)
                    menuItem.IsEnabled = isEnabled;
            }
        }

        /// <summary>Shows the module ready (tree usable, arrow cursor) or busy (tree locked, wait cursor) until the work that follows (ZoneAddDevice's dialog) has shown.</summary>
        private void SetModuleStatus(bool isReady, bool isBusy)
        {
            treeView.IsEnabled = isReady && !isBusy;
            Cursor = isBusy ? Cursors.Wait : Cursors.Arrow;
            if (isBusy) Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Action(() => SetModuleStatus(true, false)));
        }

        /// <summary>Shows the number of items under a node in its tool tip.</summary>
        private static void UpdateItemCount(TreeViewItem node, bool isTarget)
        {
            if (node != null)
                node.ToolTip = node.Items.Count.ToString();
        }

        /// <summary>Where a new group goes under a node: after the groups already there (nodes of the parent's own kind), before its devices.</summary>
        private static int GetInsertIndex(TreeViewItem parent)
        {
            string kind = parent.Tag is object[] parentTag && parentTag.Length > 3 ? parentTag[3]?.ToString() : null;
            int index = 0;
            foreach (object item in parent.Items)
            {
                if (item is TreeViewItem node && node.Tag is object[] tag && tag.Length > 3 && tag[3]?.ToString() == kind)
                    index++;
                else
                    break;
            }
            return index;
        }

        /// <summary>Keeps the selected node (before an edit or a removal) and marks whether a node is being edited.</summary>
        private void SaveOldItem(bool isEditing, bool isSelected)
        {
            oldItem = isSelected ? MainWindow.selectedNode : null;
            blnTreeNodeObjectEditState = isEditing;
        }

        /// <summary>Asks whether to remove the selected device.</summary>
        private System.Threading.Tasks.Task<bool> ShowDeleteDeviceMsg()
        {
            string name = ((object[])MainWindow.selectedNode.Tag)[1].ToString();
            bool yes = MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName(clsFuncs.PopulateMultilangual(strWantToDeleteTheDevice), name),
                AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            return System.Threading.Tasks.Task.FromResult(yes);
        }

        /// <summary>Removes the selected device (as DeviceFunc removes devices) and its node; true when it was removed.</summary>
        private bool DeleteDeviceNode()
        {
            bool removed = DeviceFunc.RemoveDevice(MainWindow.selectedNodeID);
            if (removed && MainWindow.selectedNode?.Parent is ItemsControl parent)
                parent.Items.Remove(MainWindow.selectedNode);
            return removed;
        }

        /// <summary>Tells whether the device was removed.</summary>
        private void DisplayDevice(bool isRemoved)
        {
            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(isRemoved ? strRemoveSuccess : strRemoveFail), isRemoved ? MessageBoxImage.Asterisk : MessageBoxImage.Exclamation);
        }

        /// <summary>Leaving the name box ends the editing of a device's name.</summary>
        private void TexBox_LostFocus(object sender, RoutedEventArgs e)
        {
            IsEditingDeviceName = false;
        }
    }
}
