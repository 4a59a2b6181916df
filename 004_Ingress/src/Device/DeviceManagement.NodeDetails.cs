/*
 * Shows the details panel for the selected device tree node, opens the modal device dialogs, and
 * handles saving, renaming and drag scrolling in the device tree. The node kind is read from index
 * 3 of the object array in each tree item's Tag. Door-zone nodes are told apart further by index
 * 4. Detail panels are created on first use, kept in fields and reused on later selections. After
 * a dialog closes, the tree or the selected node's panel is reloaded so it reflects changes.
 * StoreTreeViewItem saves the current panel's edits before edit state is cleared.
 * SetRenameNodeEditable switches a node header between a text block and an edit box.
 */
using AppLib.lib;
using AppLib.IngressLib;
using Ingress.Door;
using Ingress.Door.zone;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using VideoOS.Platform;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Bars;
using System.Data;
namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for DeviceManagement.xaml
    /// </summary>
    public partial class DeviceManagement : UserControl
    {
        #region PublicMethod
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DisplayTreeNodeDetails()
        {

            try
            {
                // The group and device panels are created on the first call and rebuilt whenever
                // Device_TimeSyn_Flag is set. Clearing the flag lets later calls reuse the same
                // instances.
                if (pnlGp == null || Device_TimeSyn_Flag)
                {
                    pnlGp = new pnlGroup();
                    pnlDv = new pnlDevice();

                    Device_TimeSyn_Flag = false;
                }

                // The five zone panels are built together, only while pnlZoneGroup is still null
                // and Device_RegisterEvent_Flag is set. The zone cases below call into these
                // fields.
                if (pnlZoneGroup == null && Device_RegisterEvent_Flag)
                {
                    pnlZoneGroup = new pnlZoneGroup();
                    pnlZone = new pnlZone();
                    pnlMulticardAddCombination = new pnlZone_MulticardAddCombination();
                    pnlMulticardAddUserGroup = new pnlZone_MulticardAddUserGroup();
                    pnlFirstCardUnlock = new pnlZone_FirstCardUnlock();
                }

                // Tag is expected to be an object array with the node type string at index 3. A
                // missing or differently shaped Tag throws, and the catch below logs it.
                string nodeType = ((object[])MainWindow.selectedNode.Tag)[3].ToString();
                switch (nodeType)
                {
                    // Subgroup and All nodes show the group panel, which is given the device panel
                    // when it loads its UI. The caption is taken from currentNodeTag.
                    case clsMapping.NodeType_SubGroup:
                        MainWindow.layoutPanel_Inner.Caption = currentNodeTag;
                        pnlGp.LoadUI(pnlDv);
                        MainWindow.layoutPanel_Inner.Content = pnlGp;
                        break;

                    case clsMapping.NodeType_All:
                        MainWindow.layoutPanel_Inner.Caption = currentNodeTag;
                        pnlGp.LoadUI(pnlDv);
                        MainWindow.layoutPanel_Inner.Content = pnlGp;
                        break;

                    // A single device node shows the device panel by itself and reuses the same
                    // caption source as the group cases.
                    case clsMapping.NodeType_Device:
                        MainWindow.layoutPanel_Inner.Caption = currentNodeTag;
                        pnlDv.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = pnlDv;
                        break;
                    case clsMapping.NodeType_DoorZone:
                        // A door-zone node whose index 4 holds the first-card zone type is the
                        // first-card-unlock node. Every other door-zone node opens the plain zone
                        // panel.
                        if (((object[])MainWindow.selectedNode.Tag)[4].ToString() == ConstantVariable.FIRSTDOORGRANTGROUP)
                        {
                            MainWindow.layoutPanel_Inner.Caption = currentDeviceNodeTag;
                            pnlFirstCardUnlock.LoadUI();
                            MainWindow.layoutPanel_Inner.Content = pnlFirstCardUnlock;
                        }
                        else
                        {
                            MainWindow.layoutPanel_Inner.Caption = currentDeviceNodeTag;
                            pnlZone.LoadUI();
                            MainWindow.layoutPanel_Inner.Content = pnlZone;
                        }

                        break;
                    // The multi-card and door-zone cases take their caption from
                    // currentDeviceNodeTag rather than currentNodeTag.
                    case clsMapping.NodeType_AddCombinationForMultiCard:
                        MainWindow.layoutPanel_Inner.Caption = currentDeviceNodeTag;
                        pnlMulticardAddCombination.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = pnlMulticardAddCombination;

                        break;
                    case clsMapping.NodeType_AddUserGroupForMultiCard:
                        MainWindow.layoutPanel_Inner.Caption = currentDeviceNodeTag;
                        pnlMulticardAddUserGroup.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = pnlMulticardAddUserGroup;
                        break;
                    // The zone-device and door panels for event nodes are created the first time
                    // such a node is selected and reused afterwards.
                    case clsMapping.NodeType_EventToDeviceZone:
                        MainWindow.layoutPanel_Inner.Caption = currentDeviceNodeTag;
                        if (pDevice == null)
                        {
                            pDevice = new pnlZoneDevice();
                        }
                        pDevice.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = pDevice;
                        break;
                    case clsMapping.NodeType_EventToDeviceDoor:
                        MainWindow.layoutPanel_Inner.Caption = currentDeviceNodeTag;
                        if (pDoor == null)
                        {
                            pDoor = new Door.pnlDoor();
                        }
                        pDoor.LoadUI();
                        MainWindow.layoutPanel_Inner.Content = pDoor;
                        break;
                    // Multimedia and SMS nodes use a fixed localized caption instead of a node
                    // tag. Their panels are refreshed with ShowPanel rather than LoadUI.
                    case clsMapping.NodeType_MultimediaMgt:
                        MainWindow.layoutPanel_Inner.Caption = clsLanguage.MenuItem_Device_MultimediaManagement;
                        if (pnlMultimediaManagementControl == null)
                        {
                            pnlMultimediaManagementControl = new pnlMultimediaManagement();
                        }
                        pnlMultimediaManagementControl.ShowPanel();
                        MainWindow.layoutPanel_Inner.Content = pnlMultimediaManagementControl;
                        break;
                    case clsMapping.NodeType_SMS:
                        MainWindow.layoutPanel_Inner.Caption = clsLanguage.MenuItem_Device_SMS;
                        if (pnlSMSControl == null)
                        {
                            pnlSMSControl = new pnlSMS();
                        }
                        pnlSMSControl.ShowPanel();
                        MainWindow.layoutPanel_Inner.Content = pnlSMSControl;
                        break;
                    default:
                        // Any node type in this list shows the zone group panel, which is handed
                        // the four zone sub-panels. For a type outside the list, neither the
                        // caption nor the content changes.
                        if (nodeType.Equals(clsMapping.NodeType_CapturedVideo) ||
                           nodeType.Equals(clsMapping.NodeType_SnapshotImage) ||
                           nodeType.Equals(clsMapping.NodeType_VideoMgt) ||
                           nodeType.Equals(clsMapping.NodeType_AudioMgt) ||
                           nodeType.Equals(clsMapping.NodeType_ImageMgt) ||
                           nodeType.Equals(clsMapping.NodeType_UserSetting) ||
                           nodeType.Equals(clsMapping.NodeType_MultimediaMgt) ||
                           nodeType.Equals(clsMapping.NodeType_SMS) ||
                           nodeType.Equals(clsMapping.NodeType_NoPassbackZone)
                            )
                        {
                            pnlZoneGroup.LoadUI(pnlMulticardAddCombination, pnlMulticardAddUserGroup, pnlZone, pnlFirstCardUnlock);
                            MainWindow.layoutPanel_Inner.Content = pnlZoneGroup;
                           
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the message goes to the error log, while the full exception text is written
                // to the console. Whatever content was already assigned before the failure stays
                // in place.
                clsFuncs.WriteErrorLog(clsMapping.DeviceManagement, clsMapping.Method_DisplayTreeNodeDetails, "", ex.Message);
                Console.WriteLine(ex.ToString());
            }            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DisplayAddDeviceWindow()
        {
            // Devices can be added only while a subgroup, group or device node is selected. Any other
            // node type returns without opening the dialog.
            bool CanAdd = false;
            switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
            {
                case clsMapping.NodeType_SubGroup:
                case clsMapping.NodeType_All:

                    CanAdd = true;
                    break;

                case clsMapping.NodeType_Device:

                    CanAdd = true;
                    break;
                default:
                    CanAdd = false;
                    break;
            
            }

            if (!CanAdd)
            {
           
                return;
            }

            // The dialog is also not opened while the server configuration has changed or another
            // edit is pending.
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
            {
                return;
            }
            // ShowDialog blocks until the dialog closes. Then the selected node's panel is
            // redisplayed, the zone nodes are reloaded, device-dependent modules are enabled and
            // the command queue is shown.
            wAddDevice AddDeviceUI = new wAddDevice();
            AddDeviceUI.ShowDialog();
            ShowTreeItem();
            LoadDeviceZoneNode(false);
            MainWindow.EnableModules_HasDevice();
            MainWindow.ShowDeviceCommandQueue();
        
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DisplaySearchDeviceWindow()
        {
            // Once the modal search dialog closes, zone nodes are reloaded and modules enabled.
            // The selected node's details panel is not redisplayed here.
            wSearchDevice SearchDeviceUI = new wSearchDevice();
            SearchDeviceUI.ShowDialog();
            LoadDeviceZoneNode(false);
            MainWindow.EnableModules_HasDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeviceCommandQueue()
        {
            // After the queue dialog closes, the selected node's panel is redrawn through
            // ShowTreeItem.
            wDeviceCommandQueue QueueUI = new wDeviceCommandQueue();
            QueueUI.ShowDialog();
            ShowTreeItem();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeviceSearch()
        {
            wDeviceSearch DeviceSearch = new wDeviceSearch();
            DeviceSearch.ShowDialog();
            ShowTreeItem();
        }

        /// <summary>
        /// Rebuilds the whole tree and then shows the command queue. RemoveDevice calls this on the
        /// UI thread through the Dispatcher.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshTreeView()
        {
            LoadTreeView();
            MainWindow.ShowDeviceCommandQueue();
        }

        /// <summary>
        /// Adjusts the number stored at Tag index 4 of a device node by one and saves it through
        /// clsxXmlTreeview. For example, a value of 3 becomes 4 when moveUpDown is true and 2 when
        /// it is false. Nodes of any other type, and the root node, are left untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateChildNodes(TreeViewItem node, bool moveUpDown)
        {
            int count = 0;
            
            if (((object[])node.Tag)[3].ToString() != clsMapping.NodeType_Device)
                return;

            if (((object[])node.Tag)[0].ToString() != clsMapping.NodeCode_Root)
            {
                if (moveUpDown)
                    count = clsCommon.ToInt(((object[])node.Tag)[4]) + 1;
                else
                    count = clsCommon.ToInt(((object[])node.Tag)[4]) - 1;

                clsxXmlTreeview.UpdateNodeChanges(node, count, clsMapping.NodeModify_Device);

                // Tag is replaced with a new five-element array that keeps indexes 0 to 3 and
                // holds the new count at 4. Any elements beyond index 4 are not carried over.
                node.Tag = new object[] { ((object[])node.Tag)[0],
                ((object[])node.Tag)[1],
                ((object[])node.Tag)[2],
                ((object[])node.Tag)[3],count
                };
            }

        }

        /// <summary>
        /// A notice is shown first, then the removal runs on a thread-pool task while
        /// isRemovingDevice is true. Exceptions are caught inside the task, so the await itself
        /// does not throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RemoveDevice()
        {
            MainWindow.ShowMessageBox(clsLanguage.MenuItem_Device_RemovingPleaseWait, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

            isRemovingDevice = true;
            await Task.Run(() =>
            {
                try
                {
                    // The tree's current device table is passed as a whole to
                    // DeviceFunc.RemoveDevice.
                    DataTable dt = clsTreeView.GetAllCurrentTreeViewDevice();

                    DeviceFunc.RemoveDevice(dt);

                    //Reload Treeview
                    Dispatcher.Invoke(RefreshTreeView);

                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("DeviceManagement", "btnDeleteSelected_Click", "", ex.Message);
                }
            });
            // Because the task catches its own exceptions, this reset runs after both successful
            // and failed removals.
            isRemovingDevice = false;


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportDeviceFromWDMS()
        {
            wImportDeviceFromWDMS ImportDeviceFromWDMS = new wImportDeviceFromWDMS();
            ImportDeviceFromWDMS.ShowDialog();

            // The tree is rebuilt only when the import dialog reports success through its status
            // field.
            if (ImportDeviceFromWDMS.status)
            {
                RefreshTreeView();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UploadDeviceToTA()
        {
            // No tree refresh follows this dialog.
            winUploadTADevice UploadUI = new winUploadTADevice();
            UploadUI.ShowDialog();
        }
        #endregion

        #region PrivateMethod
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShowTreeItem()
        {
            // Does nothing when no node is selected. Otherwise the bar items are refreshed before
            // the details panel is redisplayed.
            if (MainWindow.selectedNode != null)
            {
                MainWindow.ShowTreeNodeBarItem();
                DisplayTreeNodeDetails();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void StoreTreeViewItem()
        {
            // With pending edits, the user is asked whether to save. Yes calls the store method of
            // the panel that matches the node type, and No skips saving.
            if (SystemSettings.IsEditState)
            {
                // The cursor is set to the arrow for the prompt and switched to wait only while
                // saving.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                if (MainWindow.ShowMessageBox(clsLanguage.Msg_ConfirmSaveDataModified, SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    // Each panel is null-checked because panels are only created when their node
                    // type is first displayed.
                    switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
                    {
                        case clsMapping.NodeType_Device:
                            if (pnlDv != null)
                                pnlDv.StoreDeviceDetails();
                            break;
                        case clsMapping.NodeType_DoorZone:
                            // Index 4 equal to the first-card zone type marks the first-card-unlock
                            // door-zone node, which is the only door-zone node that stores here.
                            if (((object[])MainWindow.selectedNode.Tag)[4].ToString() == ConstantVariable.FIRSTDOORGRANTGROUP)//FirstCard
                            {
                                if (pnlFirstCardUnlock != null)
                                    pnlFirstCardUnlock.StoreFirstCardUnlock();
                            }
                            break;
                        case clsMapping.NodeType_EventToDeviceZone:
                            if (pDevice != null)
                                pDevice.StoreZoneDeviceInfo();
                            break;
                        case clsMapping.NodeType_EventToDeviceDoor:
                            if (pDoor != null)
                                pDoor.StoreDoorDetails();
                            break;
                        case clsMapping.NodeType_AddCombinationForMultiCard:
                            if (pnlMulticardAddCombination != null)
                                pnlMulticardAddCombination.StoreCombinationGroup();
                            break;
                        case clsMapping.NodeType_AddUserGroupForMultiCard:
                            if (pnlMulticardAddUserGroup != null)
                                pnlMulticardAddUserGroup.StoreUserGroup();
                            break;
                        case clsMapping.NodeType_MultimediaMgt:
                            if (pnlMultimediaManagementControl != null)
                                pnlMultimediaManagementControl.ApplyChanges();
                            break;
                        case clsMapping.NodeType_SMS:
                            if (pnlSMSControl != null)
                                pnlSMSControl.ApplyChanged();
                            break;

                    }
                }
            }
            else
            {
                // With no pending edits, only the multimedia panel is told to cancel its changes.
                // Every other node type needs no action.
                switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
                {
                    case clsMapping.NodeType_MultimediaMgt:
                        if (pnlMultimediaManagementControl != null)
                            pnlMultimediaManagementControl.cancel_Changes();
                        break;
                    default:
                        break;
                }
            }

            // Edit state is cleared on every path, including a No answer, so unsaved changes are
            // dropped.
            SystemSettings.IsEditState = false;
        }

        /// <summary>
        /// Scrolls the tree while an item is dragged near its top or bottom edge, and runs on each
        /// drag-over event. Any exception is swallowed so a drag never fails because of scrolling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tView_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                FrameworkElement view = sender as FrameworkElement;

                if (view == null)
                {
                    return;
                }

                //From the original GIST to get the scrollviewer object
                ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(view);
                // Without an inner ScrollViewer there is nothing to scroll, so the drag continues
                // unchanged.
                if (scrollViewer == null)
                {
                    return;
                }

                //How close to the edge to start scrolling. (pixels)
                double threshold = 60.0;
                // Y is measured from the top of the view. With an ActualHeight of 400, a point
                // below 60 scrolls up 20 pixels and a point above 340 scrolls down 20 pixels.
                // Anything in between does not scroll.
                double point = e.GetPosition(view).Y;
                //How fast to scroll. Could be a % of the window width or height, might also
                //be useful to base the offset on how close they are to the edge.
                double offsetSpeed = 20;

                //Scroll up and down
                if (point < threshold)
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - offsetSpeed);
                }
                else if (point > (view.ActualHeight - threshold))
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + offsetSpeed);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Searches the visual tree depth first and returns the first element of type childItem.
        /// Each child is checked and then fully descended into before its next sibling is tried, so
        /// a deeper match under an earlier child wins over a shallower later one. It returns null
        /// when nothing matches or an exception occurs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            try
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is childItem)
                        return (childItem)child;
                    else
                    {
                        childItem childOfChild = FindVisualChild<childItem>(child);

                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
            }
            catch
            {
            }

            return null;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EditableBlock_MouseDown(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while the server configuration has changed. Otherwise, a click
            // during a rename commits it by leaving edit mode.
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (IsEditingDeviceName)
            {
                SetRenameNodeEditable(false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TreeviewItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the tree node object as being in edit state. Nothing in this file sets it
            // back.
            this.blnTreeNodeObjectEditState = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int TreeNodeImageCount(TreeViewItem tviParent)
        {
            // Counts only direct children whose type at index 3 is the literal "Device".
            // Grandchildren are not visited.
            int intCount = 0;
            foreach (TreeViewItem a in tviParent.Items)
            {
                if (((object[])a.Tag)[3].ToString().Equals("Device"))
                    intCount++;
            }
            return intCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetRenameNodeEditable(bool editable)
        {
            try
            {
                if (MainWindow.selectedNode != null && MainWindow.selectedNode != null)
                {
                    // The root node can never be renamed.
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == clsMapping.NodeCode_Root)
                        return;

                    //no privilege
                    switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
                    {
                        case clsMapping.NodeType_SubGroup:
                            if (!UserPrivilege.Device.EditDeviceSetting)
                                return;
                            break;

                        case clsMapping.NodeType_Device:
                            if (!UserPrivilege.Device.EditDeviceSetting)
                                return;
                            break;

                    }

                    if (MainWindow.selectedNode.Header is StackPanel)
                    {
                        StackPanel stackPanel = MainWindow.selectedNode.Header as StackPanel;
                        // The edit box is found under the name txtCurrentTreeNodeName and the
                        // display block under txtCurrentTreeNodeEDIT. If either is missing from
                        // the header, the first use throws and the catch below logs it.
                        TextBox texBox = (TextBox)LogicalTreeHelper.FindLogicalNode(stackPanel, "txtCurrentTreeNodeName");
                        TextBlock txtCurrentTreeNodeName = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPanel, "txtCurrentTreeNodeEDIT");

                        if (editable)
                        {
                            IsEditingDeviceName = true;
                            // Subgroup names may be up to 200 characters, and all other node names
                            // up to 26.
                            texBox.MaxLength = ((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsMapping.NodeType_SubGroup ? 200 : 26;
                            texBox.Visibility = Visibility.Visible;
                            txtCurrentTreeNodeName.Visibility = Visibility.Collapsed;
                            texBox.SelectAll();

                            // Focus is queued at Input priority rather than set directly, so it
                            // runs after the box has been made visible.
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input,
                                                    (Action)delegate ()
                                                    {
                                                        texBox.Focus();
                                                    });
                            // The handler is removed before being added, so repeated edit sessions
                            // never attach it twice.
                            texBox.LostFocus -= TexBox_LostFocus;
                            texBox.LostFocus += TexBox_LostFocus;

                        }
                        else
                        {
                            IsEditingDeviceName = false;
                            // Index 1 of Tag holds the current name, which is used to restore the
                            // fields when a rename is rejected.
                            string oriName = ((object[])MainWindow.selectedNode.Tag)[1].ToString();

                            // A blank or whitespace-only entry restores the original name without
                            // renaming.
                            if (texBox.Text.Trim().Length > 0)
                            {
                                if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == clsMapping.NodeType_SubGroup)
                                {
                                    // For a subgroup, a false result from RenameNode is reported
                                    // as a repeated name and the original text is put back.
                                    if (clsxXmlTreeview.RenameNode(MainWindow.selectedNode, texBox.Text.Trim()))
                                    {
                                        this.RenameDeviceGroupNode(texBox.Text, GetRenameNodeOriginalName());
                                        txtCurrentTreeNodeName.Text = texBox.Text.Trim();
                                    }
                                    else
                                    {
                                        MainWindow.ShowMessageBox(clsLanguage.Msg_Name_Repeat, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                        txtCurrentTreeNodeName.Text = oriName;
                                        texBox.Text = oriName;
                                    }
                                }
                                else
                                {
                                    // When the trimmed device name exceeds 26 characters, both
                                    // fields are reset to the original. The rename call below then
                                    // runs with the original name.
                                    if(texBox.Text.Trim().Length > 26)
                                    {
                                        MainWindow.ShowMessageBox(clsLanguage.Msg_ValueTooLong, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                        txtCurrentTreeNodeName.Text = oriName;
                                        texBox.Text = oriName;
                                    }
                                    this.RenameDeviceNode(texBox.Text, GetRenameNodeOriginalName());
                                    txtCurrentTreeNodeName.Text = texBox.Text.Trim();
                                }
                            }
                            else
                            {
                                txtCurrentTreeNodeName.Text = oriName;
                                texBox.Text = oriName;
                            }

                            // Both the accept and revert paths hide the edit box, show the label,
                            // return focus to the node and refresh the bar items.
                            texBox.Visibility = Visibility.Collapsed;
                            txtCurrentTreeNodeName.Visibility = Visibility.Visible;
                            MainWindow.selectedNode.Focus();
                            MainWindow.ShowTreeNodeBarItem();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged, not only its message.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsMapping.DeviceManagement_Method_SetRenameNodeEditable, "", ex.ToString());
            }
        }
    }
}
