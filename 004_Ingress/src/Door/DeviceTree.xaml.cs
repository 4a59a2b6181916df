/*
 * Lets the user attach to the door currently selected in the main window either one standalone
 * device picked from a checkbox tree or a new named slave reader. The constructor fills the tree
 * from the standalone-device table, localises the labels and starts in device mode; the two radio
 * buttons swap between the tree grid and the slave-name grid. Left clicks keep at most one node
 * checked, tracked in lastTreeNodeChecked. On OK, AddDeviceToDoor checks how many devices the door
 * already has, writes the mapping and audit trail, adds a node under
 * MainWindow.trvDoor_CurrentMaterial, and moves that static selection and
 * MainWindow.trvDoor_CurrentTreeTag to the new device.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using System.Reflection;
using static AppLib.lib.clsConst;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for DeviceTree.xaml
    /// </summary>
    /// 
    public partial class DeviceTree : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// The one node whose checkbox is ticked, or null when none is. The left-click handler sets
        /// and clears it, DisableTreeNode clears it, and AddDeviceToDoor reads its Tag array to
        /// know which device to add.
        /// </summary>
        TreeViewItem lastTreeNodeChecked = null;

        public DeviceTree()
        {            
            // Must come first, because GenerateTreeView and the later steps use controls such as
            // treeView, rbDevice and the grids that are created here.
            InitializeComponent();
            GenerateTreeView();
            PopulatedMultilangual();

            rbDevice.IsChecked = true;
            // Shows the tree grid directly, so the dialog opens in device mode with the slave-name
            // grid hidden.
            ShowDeviceTree(true);
            ControlFunctions.BlurBackground(this);

            Title = AppLib.lib.clsFuncs.PopulateMultilangual("7003.Dlg.Device_Tree");
        }      

        /// <summary>
        /// Fills button, label and radio texts from language resources, either from fixed
        /// clsLanguage labels or by key lookup through PopulateMultilangual.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
            btnOK.Content = AppLib.lib.clsLanguage.Label_OK;
            lblSlave.Text = AppLib.lib.clsFuncs.PopulateMultilangual("7003.Dlg.Slave_ID");
            lblDeviceType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("7003.Dlg.Device_Type");
            rbDevice.Content = AppLib.lib.clsFuncs.PopulateMultilangual("7003.Dlg.Device");
            rbSlave.Content = AppLib.lib.clsFuncs.PopulateMultilangual("7003.Dlg.Slave");
        }

        /**
        * To Load Device Selection Tree from DB to GUI
        * We will not have sub-level node as we only use this to add in a new device
        * Arg: nil
        * Return: nil
        */
        protected void GenerateTreeView()
        {
            try
            {                
                // Clearing first means a rebuild starts from an empty tree rather than stacking a
                // second root.
                treeView.Items.Clear();
                TreeViewItem parentNode = new TreeViewItem();
                parentNode.Header = ControlFunctions.CreateTreeViewItem("Company_Com_Multilangual_Icon", AppLib.lib.clsFuncs.PopulateMultilangual("7003.Dlg.Standalone_Device"), false, false);
                // The root's Tag is an array like the device nodes' arrays, and its first entry is
                // the STANDALONE_DEVICE enum name made into a string by concatenation with "".
                parentNode.Tag = new object[] { "" + TREE_NODE.STANDALONE_DEVICE, "0", null, "" };
                parentNode.ItemContainerStyle = FindResource("TreeViewItemForDevice_Style") as Style;

                // user lower TreeView Style so that I can set checkbox and color for the item that do not need to be
                treeView.ItemContainerStyle = FindResource("TreeViewItemForNewDevice_Style") as Style;

                // The root must be in treeView.Items before DisabledAddedDevice runs, because that
                // method reads it back as Items[0].
                treeView.Items.Add(parentNode);

                LoadDefaultCreateDeviceNode(parentNode);

                parentNode.IsExpanded = true;
                // Expanding and selecting the root shows every standalone device as soon as the
                // dialog appears.
                parentNode.IsSelected = true;


                //Disabled added device
                DisabledAddedDevice();         // We are not allowing user to add one device to multiple doors
            }
            catch (Exception ex)
            {
                // Any exception is logged and the constructor carries on, so the dialog can open
                // with a partly built or empty tree.
                AppLib.lib.clsFuncs.WriteErrorLog(MethodBase.GetCurrentMethod().DeclaringType.ToString(), MethodBase.GetCurrentMethod().Name, ex.StackTrace.ToString(), ex.Message);
            }
        }

        /**
         * To Load Default Device To Creating Door Device Node
         * Arg: parent Node
         * Return: nil
         */
        protected void LoadDefaultCreateDeviceNode(TreeViewItem parentNode)
        {
            // The using block disposes the DataTable once all its rows have become tree nodes, and
            // the nodes keep only string copies of the fields.
            using (DataTable dtAvailableDevice = AppLib.Data.Function.GetAllStandAloneDevice())
            {
                foreach (DataRow dr in dtAvailableDevice.Rows)
                {
                    TreeViewItem childNode = new TreeViewItem();
                    string grayImg = "Lock_Icon";
                    // Only an IsFace value whose text is exactly "False" gets the plain device
                    // icon; any other text, such as "True" or an empty database value, gets the
                    // enrollment-station icon and a different flag set.
                    childNode.Header = dr[AppLib.lib.clsConst.Field_IsFace].ToString().Equals("False") ? ControlFunctions.CreateTreeViewItem(AppLib.lib.clsConst.RES_DEVICE_ICON_EN, dr[AppLib.lib.clsConst.Field_DeviceName].ToString(), true, false, false) : ControlFunctions.CreateTreeViewItem(AppLib.lib.clsConst.RES_ENROLLMENT_STATION_ICON_EN, dr[AppLib.lib.clsConst.Field_DeviceName].ToString(), true, true, false);
                    // Tag layout that later code indexes: [0] device ID, [1] name, [2] IsFace
                    // text, [3] "True", [4] the "Lock_Icon" image name, [5] IsIDLink text.
                    // AddDeviceToDoor reads [0], [1], [2] and [4], and DisabledAddedDevice reads
                    // [5].
                    childNode.Tag = new object[] { dr[AppLib.lib.clsConst.Field_DeviceID].ToString(), dr[AppLib.lib.clsConst.Field_DeviceName].ToString(), dr[AppLib.lib.clsConst.Field_IsFace].ToString(), true.ToString(), grayImg, dr[AppLib.lib.clsConst.Field_IsIDLink].ToString() };
                    childNode.ItemContainerStyle = FindResource("TreeViewItemForDevice_Style") as Style;
                    parentNode.Items.Add(childNode);
                }
            }
        }


        /**
         * To Disable The Tree Node Of Added Device        
         */
        protected void DisabledAddedDevice()
        {
            try
            {
                StackPanel header = null;
                CheckBox cbMain = null;

                // Relies on GenerateTreeView having placed the standalone root as the only
                // top-level item.
                TreeViewItem parentNode = treeView.Items[0] as TreeViewItem;
                // Searching matching Node
                foreach (TreeViewItem childNode in parentNode.Items)
                {
                    // A non-empty IsIDLink text counts as occupied; a database null becomes ""
                    // through ToString, so such a device stays selectable.
                    if (((object[])childNode.Tag)[5].ToString() != "")      //Let check if device is Occupied 
                    {
                        header = childNode.Header as StackPanel;
                        // Looks up the checkbox named cbNode inside the header that
                        // CreateTreeViewItem built. If any step throws, the empty catch ends the
                        // loop and later nodes stay enabled.
                        cbMain = (CheckBox)LogicalTreeHelper.FindLogicalNode(header, "cbNode");
                        cbMain.IsEnabled = false;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// true shows the device tree and hides the slave grid, false does the opposite, so exactly
        /// one of the two grids is visible.
        /// </summary>
        protected void ShowDeviceTree(bool status)
        {
            if (status)
            {
                grdSlave.Visibility = Visibility.Collapsed;
                grdTree.Visibility = Visibility.Visible;
            }
            else
            {               
                grdSlave.Visibility = Visibility.Visible;
                grdTree.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Adds the selected device, or a new slave reader, to the current door.
        /// </summary>
        protected void AddDeviceToDoor()
        {
            if (rbDevice.IsChecked == true)
            {
                // Device mode needs a checked node; without one the user is told that no device
                // was selected.
                if (lastTreeNodeChecked != null)
                {
                    // Open up only if the total devices under a door does not exceed 2  
                    int total = AppLib.lib.clsFuncs.CountTotalDeviceUnderDoor(MainWindow.trvDoor_CurrentTreeTag.ToString()); // Single + Multi panel Doors both default count as 1
                    // The count comes from the database for the door's tag. -1 is handled like a
                    // full door, so for example 2 existing devices, or a failed count, both block
                    // the add.
                    if (total == -1 || total >= 2)
                    {
                        // Show "Cannot add more devices" message and quit                            
                        MainWindow.trvDoor_CurrentMaterial.ContextMenu = DoorManagement.cmsFullDoor;
                        // Also swaps the door node's context menu to the full-door menu, so the
                        // add options disappear from the main tree as well.
                        MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-4003.Err.Cannot_add_more_devices"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);

                    }
                    else if (((object[])lastTreeNodeChecked.Tag)[4].ToString() == "False")
                    {
                        // Show "This device needs to enable Slave/Externel Controller on Edit dialog" message and quit
                        MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-4003.Err.Require_Ext_Controller"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                    }
                    else if (((object[])lastTreeNodeChecked.Tag)[2].ToString() == "True" && total > 0)
                    {
                        // Tag[2] "True" marks an enrollment station, which may only go onto an
                        // empty door: with total 1 this message appears and nothing is added.
                        MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-4003.Err.Already_add_Enrollment_ctrl"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                    }
                    // Finally we can add the selected device into the selected door
                    // Instead of reloading the entire tree, we simply add new device node into the existing tree node
                    else if (AppLib.lib.clsFuncs.IsDeviceAddedToDoor(((object[])lastTreeNodeChecked.Tag)[0].ToString()))
                    {
                        // The device is already mapped to a door, so its checkbox is disabled and
                        // unticked here so it cannot be picked again. This also resets
                        // lastTreeNodeChecked to null.
                        DisableTreeNode(lastTreeNodeChecked);
                        MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-4003.Err.Device_Exist"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                    }
                    else
                    {
                        // The device ID text becomes an int through ToInt; that int is later
                        // stored as the main window's current tree tag.
                        int bInterCom = AppLib.lib.clsCommon.ToInt(((object[])lastTreeNodeChecked.Tag)[0].ToString());
                        // Writes the door–device mapping and returns true on success. The door is
                        // identified by the current tree tag, which at this point still refers to
                        // the door.
                        if (AppLib.lib.clsFuncs.AddDeviceToDoor(MainWindow.trvDoor_CurrentTreeTag.ToString(), bInterCom.ToString()))
                        {
                            // The audit row records the door's tag and name (the door node's
                            // Tag[1]) together with the added device's ID and name.
                            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(ClientLog_TableName.DeviceMapping.ToString(), AppLib.lib.___NOCHANGE___.ikI221YS8LQ(ControlFunctions.ACT_TYPE.ADD), MainWindow.trvDoor_CurrentTreeTag.ToString(), ((object[])MainWindow.trvDoor_CurrentMaterial.Tag)[1].ToString(), AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490222), ((object[])lastTreeNodeChecked.Tag)[0].ToString(), ((object[])lastTreeNodeChecked.Tag)[1].ToString(), "", "", "", AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490244));
                            TreeViewItem newDevice = new TreeViewItem();
                            // The new node's Tag copies the ID, name, IsFace text and image name
                            // from the checked tree node, so the main tree can read the same
                            // fields at the same indexes.
                            newDevice.Tag = new object[] { ((object[])lastTreeNodeChecked.Tag)[0].ToString(), ((object[])lastTreeNodeChecked.Tag)[1].ToString(), ((object[])lastTreeNodeChecked.Tag)[2].ToString(), AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490254), ((object[])lastTreeNodeChecked.Tag)[4].ToString() }; //  Panel Image / Master; Master reader has different icon
                            newDevice.Header = ControlFunctions.CreateTreeViewItem(AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490280), ((object[])lastTreeNodeChecked.Tag)[1].ToString(), false, false);
                            newDevice.ItemContainerStyle = FindResource("TreeViewItemForDevice_Style") as Style;
                            newDevice.ContextMenu = DoorManagement.cmsDevice;
                            // Adds the device under the door node in the main window's tree and
                            // expands the door so the new child is visible.
                            MainWindow.trvDoor_CurrentMaterial.Items.Add(newDevice);
                            MainWindow.trvDoor_CurrentMaterial.IsExpanded = true;
                            // Check if the door has 2 readers attached, if so then we must remove the Add Panel option
                            if (total == 1 || ((object[])lastTreeNodeChecked.Tag)[2].ToString() == "True")
                            {
                                // Marks the door as full when it now holds two devices (for
                                // example total was 1 before this add) or when an enrollment
                                // station was just added. For a regular device added to an empty
                                // door (total 0) the menu stays as it was, so a second device can
                                // still be added.
                                MainWindow.trvDoor_CurrentMaterial.ContextMenu = DoorManagement.cmsFullDoor;
                            }
                            // The order matters: the door node has already received the child, and
                            // only then are the shared selection and tag moved to the new device,
                            // so later write operations target the device rather than the door.
                            MainWindow.trvDoor_CurrentMaterial = newDevice;
                            MainWindow.trvDoor_CurrentTreeTag = bInterCom; // Use InterCom as Tree Tag for all Writing Functions
                            MainWindow.trvDoor_CurrentMaterial.IsSelected = true;
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-8001.Message.Unknown_Error"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                        }
                        // Closes the dialog whether or not the insert succeeded. Validation
                        // messages in the branches above leave it open so the user can choose
                        // again.
                        this.Close();
                    }
                }
                else
                {
                    // Reached when device mode is on but no node is checked.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-4003.Err.No_Device_Sel"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                }
            }
            else if (rbSlave.IsChecked == true) // Add Slave
            {
                // Read before the name is checked, so this count is also what decides below
                // whether the door becomes full.
                int total = AppLib.lib.clsFuncs.CountTotalDeviceUnderDoor(MainWindow.trvDoor_CurrentTreeTag.ToString());
                // A name that is empty or only whitespace is rejected before any database call.
                if (txtSlave.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsLanguage.TreeNode_InvalidName, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                }
                else if (total == -1 || total >= 2)
                {
                    // Show "Cannot add more devices" message and quit                            
                    MainWindow.trvDoor_CurrentMaterial.ContextMenu = DoorManagement.cmsFullDoor;
                    // Same full-door handling as in device mode: the door's context menu switches
                    // to the full-door menu and the user is warned.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-4003.Err.Cannot_add_more_devices"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                }
                else if (AppLib.lib.clsFuncs.IsSlaveReaderExistUnderDoor(MainWindow.trvDoor_CurrentTreeTag.ToString()))
                {
                    // Show "Already add Panel" message and quit
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-4003.Err.Cannot_add_more_ext_slave"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                }
                else
                {
                    // Reader ID is a bigint
                    string SlaveName = txtSlave.Text.Trim();
                    // Inserts a slave reader under the door and returns its new ID as a long; 0 is
                    // treated as failure.
                    long NewDeviceID = AppLib.lib.clsFuncs.AddSlaveReaderToDoor(MainWindow.trvDoor_CurrentTreeTag.ToString(), SlaveName);
                    if (NewDeviceID != 0)
                    {
                        // The audit row records the door and the new slave's generated ID and
                        // trimmed name.
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(ClientLog_TableName.DeviceMapping.ToString(), AppLib.lib.___NOCHANGE___.ikI221YS8LQ(ControlFunctions.ACT_TYPE.ADD), MainWindow.trvDoor_CurrentTreeTag.ToString(), ((object[])MainWindow.trvDoor_CurrentMaterial.Tag)[1].ToString(), AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490290), NewDeviceID.ToString(), SlaveName, "", "", "", AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490318));
                        TreeViewItem newDevice = new TreeViewItem();
                        // Unlike device nodes, Tag[0] here holds the ID as a long rather than a
                        // string, and the array has five entries.
                        newDevice.Tag = new object[] { NewDeviceID, SlaveName, AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490328), AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490334), AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490360) }; // Init Image; Slave reader has different icon
                        newDevice.Header = ControlFunctions.CreateTreeViewItem(AppLib.lib.___NOCHANGE___.m0l214GoiIx(94490374), SlaveName);
                        // Slave nodes get their own context menu instead of the one used for
                        // standalone devices.
                        newDevice.ContextMenu = DoorManagement.cmsDeviceSlave;
                        newDevice.ItemContainerStyle = FindResource("TreeViewItemForDevice_Style") as Style;
                        MainWindow.trvDoor_CurrentMaterial.Items.Add(newDevice);
                        MainWindow.trvDoor_CurrentMaterial.IsExpanded = true;
                        // Check if the door has 2 readers attached, if so then we must remove the Add Panel option
                        if (total == 1)
                        {
                            // total was counted before the insert, so 1 means the door now holds
                            // two devices and gets the full-door menu.
                            MainWindow.trvDoor_CurrentMaterial.ContextMenu = DoorManagement.cmsFullDoor;
                        }
                        MainWindow.trvDoor_CurrentMaterial = newDevice;
                        // The long ID is converted to text and then to an int with ToInt, because
                        // the shared tree tag holds an int.
                        MainWindow.trvDoor_CurrentTreeTag = AppLib.lib.clsCommon.ToInt(NewDeviceID.ToString()); // Set current tag to new panel instead of Door
                        MainWindow.trvDoor_CurrentMaterial.IsSelected = true;
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-8001.Message.Unknown_Error"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                    }
                    // As in device mode, the dialog closes after an insert attempt whether it
                    // succeeded or failed.
                    this.Close();
                }
            }
            else
            {
                // Neither radio button is checked, so an unknown-error message is shown and the
                // dialog closes.
                MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("7-8001.Message.Unknown_Error"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Adorner);
                this.Close();
            }
        }

        /// <summary>
        /// Disables and unchecks the given tree node and clears the last checked node.
        /// </summary>
        protected void DisableTreeNode(TreeViewItem item)
        {
            if (item != null)
            {
                StackPanel header = item.Header as StackPanel;
                // Searches the header StackPanel for the cbNode checkbox that CreateTreeViewItem
                // placed there.
                CheckBox cbMain = (CheckBox)LogicalTreeHelper.FindLogicalNode(header, "cbNode");
                if (cbMain != null)
                {
                    cbMain.IsEnabled = false;
                    cbMain.IsChecked = false;
                    // Cleared only when the checkbox was found, so a node without one leaves
                    // lastTreeNodeChecked unchanged.
                    lastTreeNodeChecked = null;
                }
            }
        }

        private void rbDevice_Checked(object sender, RoutedEventArgs e)
        {
            // Switching to device mode shows the tree; lastTreeNodeChecked is kept, so an earlier
            // pick still counts.
            ShowDeviceTree(true);
        }

        private void rbSlave_Checked(object sender, RoutedEventArgs e)
        {            
            // Switching to slave mode shows the name grid; AddDeviceToDoor then ignores any
            // checked tree node.
            ShowDeviceTree(false);
        }

        private void treeView_Selected(object sender, RoutedEventArgs e)
        {
        }
        
        private void treeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the element that was clicked to the TreeViewItem that contains it, so
            // a click on an icon or text inside a header still finds its node.
            TreeViewItem tv = ControlFunctions.FindAncestor(e.OriginalSource as DependencyObject);
            if (tv != null)
            {
                tv.Focus();
                // Marking the event handled after focusing the node stops the right-click from
                // going on to the tree's default handling.
                e.Handled = true;
            }
        }

        private void treeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeNodeClicked = ControlFunctions.FindAncestor(e.OriginalSource as DependencyObject);

            if (treeNodeClicked != null)
            {
                // Only nodes that pass ControlFunctions.IsValidToClickNode change their check
                // state; clicks on any other node are ignored here.
                if (ControlFunctions.IsValidToClickNode(treeNodeClicked))
                {
                    // Clicking the node that is already tracked toggles it: ticked becomes
                    // unticked with the field cleared, unticked becomes ticked again.
                    if (treeNodeClicked == lastTreeNodeChecked)   
                    {
                        if (ControlFunctions.IsTreeNodeCheck(lastTreeNodeChecked))
                        {
                            ControlFunctions.SetTreeNodeCheck(treeNodeClicked, false);
                            lastTreeNodeChecked = null;
                        }
                        else
                        {
                            ControlFunctions.SetTreeNodeCheck(treeNodeClicked, true);
                            lastTreeNodeChecked = treeNodeClicked;
                        }
                    }
                    else
                    {
                        // Clicking a different node unticks the previous one first, so at most one
                        // device is ever ticked. For example, with A ticked, a click on B unticks
                        // A, ticks B and tracks B.
                        ControlFunctions.SetTreeNodeCheck(lastTreeNodeChecked, false);
                        ControlFunctions.SetTreeNodeCheck(treeNodeClicked, true);
                        lastTreeNodeChecked = treeNodeClicked;
                    }
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // If the server configuration has changed, OK does nothing and the dialog stays open.
            if (MainWindow.IsServerConfigurationChange()) 
            {
                return;
            }

            try
            {
                // An exception from AddDeviceToDoor is logged and the dialog stays open, because
                // Close is never reached.
                AddDeviceToDoor();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(MethodBase.GetCurrentMethod().DeclaringType.ToString(), MethodBase.GetCurrentMethod().Name, ex.StackTrace, ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without changing the database or the main window's tree.
            this.Close();
        }
    }
}
