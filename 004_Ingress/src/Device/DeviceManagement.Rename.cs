/*
 * Handles in-place renaming of device and zone tree nodes, along with the tree's context-menu,
 * mouse and keyboard handlers. Rename_Node opens an edit box over the selected node's header. When
 * it is called again to close the box, it checks the text and passes it to RenameTreeNode.
 * RenameTreeNode picks a type-specific method that stores the name through clsFuncs, writes the
 * new name into the node's Tag and records an audit entry. All of this works on shared state:
 * MainWindow.selectedNode, MainWindow.StructureRootID and the IsRenaming flag. For that reason,
 * the selection handlers commit any open rename before they change the selected node.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq;

namespace Ingress.Device
{
    public partial class DeviceManagement : UserControl
    {
        #region Rename Node

        /// <summary>
        /// Opens editing when IsEnter is true and commits it when IsEnter is false. It only acts on
        /// a selected node whose header is a StackPanel and whose Idx is not the system node, and
        /// only if the user holds the edit privilege for that node type. _tb_Mouse decides whether
        /// the details panel is refreshed after a successful rename.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Rename_Node(bool IsEnter, bool _tb_Mouse)
        {
            try
            {

                if (MainWindow.selectedNode != null && MainWindow.selectedNode.Header != null &&
                    MainWindow.selectedNode.Header is StackPanel && ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.Idx].ToString() != clsConst.System_Node.ToString())
                {
                    TextBox tb = null;
                    string flag = string.Empty;
                    // flag is the tree type itself for "dg" and "g" nodes, and TreeVal1 for all
                    // others. For example, a zone node whose TreeVal1 is "fa" gets flag "fa" and
                    // is checked against the fire alarm edit privilege below.
                    string ty = ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeType].ToString();
                    if (ty == "dg" || ty == "g") flag = ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeType].ToString();
                    else flag = ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeVal1].ToString();

                    // Only the node types in this list can be renamed; any other type returns
                    // before the header is touched.
                    if (!(
                        ty == clsConst.Node.TreeType.z ||
                        ty == clsConst.Node.TreeType.zo ||
                        ty == "d" ||
                        ty == "u" ||
                        ty == clsConst.Node.TreeType.g
                        )) return;
                    switch (ty)
                    {
                        // For zone nodes, the required privilege depends on the zone kind held in
                        // flag. An unrecognised kind returns, so no edit box is opened.
                        case clsConst.Node.TreeType.zo:
                            switch (flag)
                            {
                                case "ab":
                                    if (!UserPrivilege.Device.Zone.Antipassback_Edit) return;
                                    break;
                                case "fa":
                                    if (!UserPrivilege.Device.Zone.FireAlarm_Edit) return;
                                    break;
                                case "fu":
                                    if (!UserPrivilege.Device.Zone.FirstCardUnlock_Edit) return;
                                    break;
                                case "il":
                                    if (!UserPrivilege.Device.Zone.Interlocking_Edit) return;
                                    break;
                                default:
                                    return;
                            }
                            break;
                        case clsConst.Node.TreeType.u:
                            if (!UserPrivilege.Device.Zone.MultiCardCombinationGroup_Edit) return;
                            break;
                        case clsConst.Node.TreeType.d:
                            if (!UserPrivilege.Device.Zone.MultiCardUserGroup_Edit) return;
                            break;
                        case clsConst.Node.TreeType.z:
                            if (!UserPrivilege.Device.EditDeviceSetting) return;
                            break;
                        case clsConst.Node.TreeType.g:
                            if (!UserPrivilege.Device.EditDeviceSetting) return;
                            break;
                        default:
                            return;
                    }

                    StackPanel sp = MainWindow.selectedNode.Header as StackPanel;
                    // The edit TextBox and display TextBlock are found by name inside the header.
                    // Both must exist, or the property sets below throw and the exception is
                    // logged by the catch at the end.
                    tb = (TextBox)LogicalTreeHelper.FindLogicalNode(sp, clsConst.ControlName.TreeNodeTextBox);
                    TextBlock tbk = (TextBlock)LogicalTreeHelper.FindLogicalNode(sp, clsConst.ControlName.TreeNodeTextBlock);

                    tb.VerticalAlignment = VerticalAlignment.Center;
                    tb.IsHitTestVisible = IsEnter;
                    // IsRenaming stays true while the box is open. Tb_LostFocus, Enter, and the
                    // selection handlers read it to decide whether a commit is pending.
                    IsRenaming = IsEnter;

                    if (IsEnter)
                    {
                        tbk.Visibility = Visibility.Collapsed;
                        tb.Visibility = Visibility.Visible;
                        tb.BorderThickness = new Thickness(1);
                        tb.Margin = new Thickness(5, -0.5, 5, 0);
                        tb.MaxLength = 50;
                        // Only the text before the first '[' is kept for editing, so "Door 1 [3]"
                        // becomes "Door 1".
                        string[] _tb = tb.Text.Split('[');
                        tb.Text = _tb[0].Trim();
                        tb.SelectAll();
                        // Focus is queued at Input priority so it runs after the higher-priority
                        // layout and render work that makes the TextBox visible.
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(delegate { tb.Focus(); }));
                        // Removing the handler before adding it keeps a single subscription when
                        // editing is entered more than once on the same TextBox.
                        tb.LostFocus -= Tb_LostFocus;
                        tb.LostFocus += new RoutedEventHandler(Tb_LostFocus);
                    }
                    else
                    {
                        tbk.Visibility = Visibility.Visible;
                        tb.Visibility = Visibility.Collapsed;
                        // The handler is detached and IsRenaming is already false. So focus moves
                        // during commit, such as the message box or the node regaining focus, do
                        // not start a second commit.
                        tb.LostFocus -= new RoutedEventHandler(Tb_LostFocus);
                        // The stored name is read before RenameTreeNode runs, because a successful
                        // store overwrites TreeVal2 with the new name.
                        string OldName = GetRenameNodeOriginalName();
                        if (tb.Text.Trim().Length > 0) //If New Name is not empty
                        {
                            // A true result lets the rename go ahead. A false result shows the
                            // duplicate-name message and restores the old name.
                            if (TreeViewHelpers.ControlInvoker.IsDuplicate_IsTreeView(MainWindow.selectedNode, tb.Text.Trim()))
                            {
                                // The Tag's TreeVal2 changes only inside the type-specific
                                // methods, when their store call succeeds. The header text below
                                // is set from the edit box.
                                RenameTreeNode(tb.Text.Trim(), OldName);
                                tbk.Text = tb.Text.Trim();
                                // Zone kinds and the u and d flags only update the TextBlock text.
                                // Other nodes have their header rebuilt through
                                // SetHeader_InfoByCondition with the new name.
                                if (
                                flag == "ab" ||
                                flag == "fa" ||
                                flag == "fu" ||
                                flag == "il" ||
                                flag == clsConst.Node.TreeType.u ||
                                flag == clsConst.Node.TreeType.d
                                ) tbk.Text = tb.Text.Trim();
                                else TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, "", tb.Text.Trim(), false);
                                // True when committed by losing focus or by Enter. The selection
                                // handlers pass false because they call ShowTreeItem for the new
                                // node themselves.
                                if (_tb_Mouse) DisplayTreeNodeDetails();
                            }
                            else
                            {
                                // On a duplicate name, the TextBox, TextBlock and header all go
                                // back to the stored name, so nothing is left showing the rejected
                                // text.
                                MainWindow.ShowMessageBox(clsLanguage.TreeNode_DuplicateName, MessageBoxImage.Exclamation);
                                tb.Text = OldName;
                                tbk.Text = OldName;
                                TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, "", OldName, false);
                            }
                        }
                        else //If New Name is empty
                        {
                            // A name that is empty or only spaces is rejected in the same way as a
                            // duplicate, and the stored name is restored.
                            MainWindow.ShowMessageBox(clsLanguage.TreeNode_BlankName, MessageBoxImage.Exclamation);
                            tb.Text = OldName;
                            tbk.Text = OldName;
                            TreeViewHelpers.ControlInvoker.SetHeader_InfoByCondition(MainWindow.selectedNode, "", OldName, false);
                        }

                        // The border and margin return to their non-editing values, and focus goes
                        // back to the tree item so keyboard navigation continues there.
                        tb.BorderThickness = new Thickness(0);
                        tb.Margin = new Thickness(5, 0, 5, 0);
                        MainWindow.selectedNode.Focus();
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged; the edit state set before the failure
                // stays as it was.
                clsFuncs.WriteErrorLog(initClass.ModuleCode, "ZoneTreeViewRightPanel", "Rename_Node", e.Message);
            }
        }

        /// <summary>
        /// TreeVal2 of the selected node's Tag holds the last stored name. The rename methods
        /// update it only after a successful store.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetRenameNodeOriginalName()
        {
            return ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeVal2].ToString();
        }


        /// <summary>
        /// Renames a device only if the new name differs by ordinal comparison. It uses the node's
        /// own Idx from the Tag as the device ID, and on success updates TreeVal2 and logs the old
        /// and new names.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RenameDeviceNode(string name, string oldDeviceName)
        {
            try
            {
                if (!name.Equals(oldDeviceName))
                {
                    string DeviceNodeID = ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.Idx].ToString();
                    if (clsFuncs.UpdateDeviceNameByIDDevice(name, DeviceNodeID))
                    {
                        ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeVal2] = name;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ClientLog.ToString(), clsLanguage.ClientLogConst.RenameDevice, MainWindow.StructureRootID.ToString(), oldDeviceName, "", oldDeviceName, name, clsLanguage.ClientLogConst.adid);
                    }
                }

            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog(initClass.ModuleCode, "ZoneTreeViewRightPanel", "RenameDeviceNode", e.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RenameTreeNode(string name, string oldName)
        {

            // No rename is stored while a server configuration change or an edit state is active.
            // In that case the caller still shows the new text in the header.
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState()) return;
            // A StructureRootID of 0 or -1 is treated as having no node ID to store against, so
            // nothing is saved.
            if (MainWindow.StructureRootID == 0 || MainWindow.StructureRootID == -1)
            {
                return;
            }

            string treeType = ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeType].ToString();

            // The node's tree type selects the store routine. A type with no case here is left
            // unsaved.
            switch (treeType)
            {
                case clsConst.Node.TreeType.zo:
                    RenameZoneNode(name, oldName);
                    break;
                case clsConst.Node.TreeType.u:
                    RenameCombinationNode(name, oldName);
                    break;
                case clsConst.Node.TreeType.d:
                    RenameUserNode(name, oldName);
                    break;
                case clsConst.Node.TreeType.z:
                    RenameDeviceNode(name, oldName);
                    break;
                case clsConst.Node.TreeType.g:
                    RenameDeviceGroupNode(name,oldName);
                    break;
            }
        }

        /// <summary>
        /// Renames a zone when the name has changed. It uses StructureRootID as the zone ID, which
        /// the selection handlers set from the clicked node's Idx.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RenameZoneNode(string name, string oldName)
        {

            try
            {
                if (oldName != name)
                {
                    int id = MainWindow.StructureRootID;
                    if (clsFuncs.UpdateZoneName(id.ToString(), name))
                    {
                        ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeVal2] = name;

                        string qq = "";
                        // The zone type is looked up after the update and selects the audit action
                        // label. A type with no case leaves qq empty, and the audit entry is still
                        // written with that empty action.
                        string qqq = clsFuncs.GetZoneTypeIDByZoneID(MainWindow.StructureRootID.ToString());
                        switch (qqq)
                        {
                            case clsConst.Zone_Type_ID.Antipassback:
                                qq = clsLanguage.ClientLogConst.RenameAntipass;
                                break;
                            case clsConst.Zone_Type_ID.FireAlarm:
                                qq = clsLanguage.ClientLogConst.RenameFire;
                                break;
                            case clsConst.Zone_Type_ID.Interlocking:
                                qq = clsLanguage.ClientLogConst.RenameInter;
                                break;
                            case clsConst.Zone_Type_ID.FirstCardUnlock:
                                qq = clsLanguage.ClientLogConst.RenameFirstU;
                                break;
                        }
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ClientLog.ToString(), qq, MainWindow.StructureRootID.ToString(), oldName, clsLanguage.ClientLogConst.rd_Name, oldName, name, clsLanguage.ClientLogConst.adid);
                    }
                }

            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog(initClass.ModuleCode, "ZoneTreeViewRightPanel", "RenameZoneNode", e.Message);
            }
        }

        /// <summary>
        /// Same pattern as the zone rename, for a multi-card combination group: the ID comes from
        /// StructureRootID, and on success TreeVal2 is updated and an audit entry is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RenameCombinationNode(string name, string oldName)
        {

            try
            {
                if (name != oldName)
                {
                    int id = MainWindow.StructureRootID;
                    if (clsFuncs.UpdateZoneCombinationName(id.ToString(), name))
                    {
                        ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeVal2] = name;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ClientLog.ToString(), clsLanguage.ClientLogConst.RenameMct, MainWindow.StructureRootID.ToString(), oldName, "", oldName, name, clsLanguage.ClientLogConst.adid);
                    }
                }

            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog(initClass.ModuleCode, "ZoneTreeViewRightPanel", "RenameCombinationNode", e.Message);
            }
        }

        /// <summary>
        /// Same pattern for a multi-card user group: the ID comes from StructureRootID, and on
        /// success TreeVal2 is updated and an audit entry is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RenameUserNode(string name, string oldName)
        {

            try
            {
                if (name != oldName)
                {
                    int id = MainWindow.StructureRootID;
                    if (clsFuncs.UpdateZoneUserGroupName(id.ToString(), name))
                    {
                        ((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TreeView_Tag.TreeVal2] = name;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.ClientLog.ToString(), clsLanguage.ClientLogConst.RenameMus, MainWindow.StructureRootID.ToString(), oldName, "", oldName, name, clsLanguage.ClientLogConst.adid);
                    }
                }

            }
            catch (Exception e)
            {
                clsFuncs.WriteErrorLog(initClass.ModuleCode, "ZoneTreeViewRightPanel", "RenameUserNode", e.Message);
            }
        }


        /// <summary>
        /// Losing focus commits an open rename and refreshes the details panel. The IsRenaming
        /// check ignores focus loss when no rename is open.
        /// </summary>
        private void Tb_LostFocus(object sender, RoutedEventArgs e)
        {
            if (IsRenaming)
                Rename_Node(false, true);
        }
        #endregion

        /// <summary>
        /// The context menus and multilingual texts are rebuilt only when asked and when the
        /// language differs from CurrentCT, the language they were last built for. The tree is
        /// reloaded in every case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReloadTreeView_AfterStoreDetails(bool refreshLanguage)
        {
            if (refreshLanguage && CurrentCT != SystemSettings.LanguageCode)
            {
                PopulateContextMenu_Device(); //regenerate device node context menu

                PopulatedMultilangual(); //regenerate multilingual item in context menu and status bar
                CurrentCT = SystemSettings.LanguageCode;
            }
            LoadTreeView();
        }

        #region Device Node Context Menu
        /// <summary>
        /// The tree is refreshed once DisplayAddDeviceWindow returns, so any device it added can
        /// appear.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DeviceAddDevice_Click(object sender, RoutedEventArgs e)
        {
            DisplayAddDeviceWindow();
            RefreshTreeView();
        }

        /// <summary>
        /// The deletion runs only if the confirmation returns true, and its result is passed to
        /// DisplayDevice. The tree is refreshed whether or not the user confirmed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected async void DeviceRemoveDevice_Click(object sender, RoutedEventArgs e)
        {
            if (await ShowDeleteDeviceMsg())
                DisplayDevice(DeleteDeviceNode());

            RefreshTreeView();
        }
        #endregion

        #region Zone Node Context Menu
        /// <summary>
        /// The zone context-menu handlers below pass straight to the matching zone and multi-card
        /// group operations.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneInitNodeAddZone_Click(object sender, RoutedEventArgs e)
        {
            ZoneAddZoneByZoneType();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneAddZone_Click(object sender, RoutedEventArgs e)
        {
            ZoneAddZone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneRemoveZone_Click(object sender, RoutedEventArgs e)
        {
            RemoveZone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneAddDevice_Click(object sender, RoutedEventArgs e)
        {
            ZoneAddDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneRemoveDevice_Click(object sender, RoutedEventArgs e)
        {
            ZoneDeleteDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneAddUserGroup_Click(object sender, RoutedEventArgs e)
        {
            AddMulticardUserGroup();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneRemoveUserGroup_Click(object sender, RoutedEventArgs e)
        {
            RemoveMulticardUserGroup();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneAddCombinatioGroup_Click(object sender, RoutedEventArgs e)
        {
            AddMulticardCombinationGroup();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ZoneRemoveCombinationGroup_Click(object sender, RoutedEventArgs e)
        {
            RemoveMulticardCombinationGroup();
        }
        #endregion

        #region Common Context Menu
        /// <summary>
        /// Opening a rename from the menu does not refresh details; that happens when the rename is
        /// committed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Rename_Click(object sender, RoutedEventArgs e)
        {
            Rename_Node(true, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Refresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshTreeView();
        }
        #endregion

        #region Tree Node Selected
        /// <summary>
        /// Handles a mouse press anywhere in the tree. It walks up from the clicked element to its
        /// TreeViewItem and, if one is found, makes it the selected node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _tv_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            TreeViewItem treeViewItem = TreeViewHelpers.ControlInvoker.VisualUpwardSearch(e.OriginalSource as DependencyObject);

            if (treeViewItem != null)
            {
                // A pending rename is committed before the selection changes, because Rename_Node
                // acts on MainWindow.selectedNode. Once that field is reassigned, the
                // rename would hit the newly clicked node instead. The commit is skipped while
                // StructureRootID is 0.
                if (MainWindow.StructureRootID != 0)
                    if (IsRenaming)
                        Rename_Node(false, false);

                // The current item is stored before selectedNode is reassigned, so the store works
                // on the node being left.
                StoreTreeViewItem();

                MainWindow.selectedNode = treeViewItem;
                // StructureRootID is taken from the clicked node's Idx. The zone and group rename
                // methods later use it as the record ID.
                MainWindow.StructureRootID = clsCommon.ToInt(((object[])treeViewItem.Tag)[(int)clsConst.TreeView_Tag.Idx].ToString());
                treeViewItem.Focus();
                treeViewItem.IsSelected = true;
                ShowTreeItem();
                // Marking the event handled stops further routing of the mouse press, so the
                // tree's own handling does not act on it again.
                e.Handled = true;
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Changes selection only when a different node is clicked; clicking the selected node
        /// again does nothing. The finally block restores the cursor on every path, including the
        /// early return when no TreeViewItem is found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _tv_SelectedItemChanged_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Selection does not change while a server configuration change is pending.
            if (MainWindow.IsServerConfigurationChange()) return;
            this.Cursor = Cursors.Wait;

            try
            {
                TreeViewItem treeViewItem = TreeViewHelpers.ControlInvoker.VisualUpwardSearch(e.OriginalSource as DependencyObject);
                if (treeViewItem == null) return;
                if (treeViewItem != MainWindow.selectedNode)
                {
                    // Unlike the preview handler, the rename here is committed whatever the value
                    // of StructureRootID.
                    if (IsRenaming)
                        Rename_Node(false, false);

                    StoreTreeViewItem();
                    MainWindow.selectedNode = treeViewItem;
                    MainWindow.StructureRootID = clsCommon.ToInt(((object[])treeViewItem.Tag)[(int)clsConst.TreeView_Tag.Idx].ToString());
                    MainWindow.selectedNode.IsSelected = true;
                    MainWindow.selectedNode.Focus();
                    ShowTreeItem();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(initClass.ModuleCode, "ZoneTreeViewRightPanel", "_tv_SelectedItemChanged_MouseDown", ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Keyboard handling is ignored while the system is in edit state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _tv_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (SystemSettings.IsEditState)
                return;
            // F2 opens a rename through the same privilege checks as the context menu.
            if (e.Key == Key.F2)
                Rename_Node(true, false);
            // Enter commits a rename and refreshes details. When no rename is open, Enter
            // leaves the node as it is.
            if (e.Key == Key.Enter && IsRenaming)
                Rename_Node(false, true);
        }
        #endregion



    }
}
