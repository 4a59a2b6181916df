/*
 * Manages the door management tree and the detail panel shown beside it. The selected row lives in
 * the shared MainWindow.selectedNode and MainWindow.selectedNodeID, and its Tag array holds the
 * row type at index 3, which chooses the panel to show, save or redirect to. Panels are created on
 * first use and then reused, and the door group and timezone group panels are handed the same
 * door, timezone and holiday panel instances that the other row types show. After the tree is
 * rebuilt, ShowSelectionNode finds the previously selected row again by id and type and then shows
 * its details. New door groups are written to the database, given a unique default name and
 * inserted after the existing door group children.
 */
using Ingress.Device;
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for DoorManagement.xaml
    /// </summary>
    public partial class DoorManagement : UserControl
    {

        #region --- Function ---
        

        /// <summary>
        /// Call the "StorePanelDetails()" of respective panel control, to validate and update the user editted detail.
        /// </summary>
        /// <returns></returns>

        protected bool StorePanelDetails()
        {
            // Any exception is logged and execution falls through to the final return false, so a
            // crash and a refused save look the same to the caller.
            try
            {

                // The selected node must carry an object[] Tag with at least five entries; Tag[3]
                // is the row type used by every case below.
                switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
                {
                    case Glo.RowType.DOORGROUP:
                        // A door group whose Tag[4] reads "Keylock" is saved through the device
                        // panel; every other door group is saved through the door panel.
                        if (((object[])MainWindow.selectedNode.Tag)[4].ToString() == "Keylock")
                        {
                            if (pDevice != null)
                                return pDevice.StoreDeviceDetails();
                        }
                        else
                        {
                            if (pnlDoor != null)
                                return pnlDoor.StoreDoorDetails();
                        }
                        // Reached when the needed panel was never created, so the method ends with
                        // false.
                        break;
                    case Glo.RowType.DOOR:
                        // A door with the "ReaderIntegratedKeylock" subtype saves nothing here and
                        // so returns false.
                        if (((object[])MainWindow.selectedNode.Tag)[4].ToString() == "ReaderIntegratedKeylock") { }
                        else
                        {
                            if (pnlDoor != null)
                                return pnlDoor.StoreDoorDetails();
                        }
                        break;
                    // Saving a timezone group goes through the shared timezone panel's
                    // ApplyChanged, not through the timezone group panel.
                    case Glo.RowType.TIMEZONEGROUP:
                        if (timezonePanel != null)
                            return timezonePanel.ApplyChanged();
                        break;
                    case Glo.RowType.TIMEZONEHOLIDAY:
                        if (timezoneHolidayPanel != null)
                            return timezoneHolidayPanel.StoreTimezoneDetails();
                        break;
                    case Glo.RowType.CAMERA:
                        if (cameraPanel != null)
                        {
                            // The result is kept before DisposeObject runs so the panel's cleanup
                            // follows a save whether it succeeded or not; if the save throws,
                            // DisposeObject is skipped.
                            bool b = cameraPanel.StoreCameraDetails();
                            cameraPanel.DisposeObject();
                            return b;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.StackTrace, ex.Message);
            }

            // Also the result for row types with no case here, such as DOORDEVICE and DOORCYCLE.
            return false;
        }

        /// <summary>
        /// Builds the root-first chain of door group ids down to parentItem and walks the tree
        /// along it, expanding each group and adjusting its item count.
        /// </summary>
        private void SelectItemToExpanded(TreeViewItem parentItem, TreeViewItem childItem, bool bExpand, bool cannot_add)
        {
            // A row whose id is "0" has no chain to walk, so nothing is expanded or recounted.
            if (((object[])parentItem.Tag)[0].ToString() == "0") return;

            ArrayList levellist = new ArrayList();//include child level row
            // For a door group the chain ends at its parent id in Tag[2]; for other rows it ends
            // at the row's own id in Tag[0]. Example: with groups 1 > 5 > 9 and a start of "9",
            // the list becomes ["1", "5", "9"].
            if (((object[])parentItem.Tag)[3].ToString() == Glo.RowType.DOORGROUP)
            {
                GetDoorGroupParent(levellist, ((object[])parentItem.Tag)[2].ToString());
                levellist.Add(((object[])parentItem.Tag)[2].ToString());
            }
            else
            {
                GetDoorGroupParent(levellist, ((object[])parentItem.Tag)[0].ToString());
                levellist.Add(((object[])parentItem.Tag)[0].ToString());
            }
            // The walk always starts from the first top-level item of the tree.
            BrowseParents_ExpandedItems((TreeViewItem)treeView.Items[0], childItem, levellist, bExpand, cannot_add);
        }

        /// <summary>
        /// Recursively visits the door group children whose ids are in levellist, stores each one's
        /// new count in its Tag and header, and expands the path to it.
        /// </summary>
        private void BrowseParents_ExpandedItems(TreeViewItem parent, TreeViewItem childItem, ArrayList levellist, bool addChild, bool cannot_add)
        {
            int iLength = 0;

            foreach (TreeViewItem item in parent.Items)
            {
                // Door groups are expected to come before all other children, so the first
                // non-group child ends the scan of this level.
                if (((object[])item.Tag)[3].ToString() != Glo.RowType.DOORGROUP)//not belong to tree view
                    break;
                if (Ingress.Modules.TreeViewHelper.IsInLevelList(levellist, ((object[])item.Tag)[0].ToString(), ((object[])item.Tag)[3].ToString()))
                {
                    // With cannot_add each group on the path changes by one; otherwise it changes
                    // by the child's own count in Tag[4]. Example: a group count of 4 and a child
                    // count of 3 gives 7 when adding and 1 when removing.
                    if (cannot_add == true)
                    {
                        if (addChild == true)
                            iLength = AppLib.lib.clsCommon.ToInt(((object[])item.Tag)[4]) + 1;
                        else
                            iLength = AppLib.lib.clsCommon.ToInt(((object[])item.Tag)[4]) - 1;
                    }
                    else
                    {
                        if (addChild == true)
                            iLength = AppLib.lib.clsCommon.ToInt(((object[])item.Tag)[4]) + AppLib.lib.clsCommon.ToInt(((object[])childItem.Tag)[4]);
                        else
                            iLength = AppLib.lib.clsCommon.ToInt(((object[])item.Tag)[4]) - AppLib.lib.clsCommon.ToInt(((object[])childItem.Tag)[4]);
                    }

                    parent.IsExpanded = true;
                    item.IsExpanded = true;

                    // Deeper levels are updated before this item's header and Tag are rewritten.
                    BrowseParents_ExpandedItems(item, childItem, levellist, addChild, cannot_add);

                    Ingress.Modules.TreeViewHelper.UpdateItemCountHeader(item, iLength, "DOORMANAGEMENT");
                    // A new five-entry Tag keeps the first four entries and puts the new count at
                    // index 4, the slot that later walks read.
                    item.Tag = new object[] { ((object[])item.Tag)[0], ((object[])item.Tag)[1], ((object[])item.Tag)[2], ((object[])item.Tag)[3], iLength };
                }
            }
        }

        /// <summary>
        /// Adds the ancestors of parentGroupId to mainLevel, root first, by recursing before
        /// adding; each level costs one database lookup.
        /// </summary>
        private void GetDoorGroupParent(ArrayList mainLevel, string parentGroupId)
        {
            if (parentGroupId != string.Empty)
            {
                string sParentId = AppLib.Data.Function.GetDoorGroup_ParentId(parentGroupId);

                // An empty parent id marks the top of the chain and stops the recursion.
                if (sParentId != "")
                {
                    GetDoorGroupParent(mainLevel, sParentId);
                    mainLevel.Add(sParentId);
                }
            }
        }

        #endregion

        #region --- Generate TreeView ---
        /// <summary>
        /// Called by the main window each time the module is shown: the menus and texts follow the
        /// language, then the tree is built again.
        /// </summary>
        public void LoadUI()
        {
            RefreshTreeView(true);
        }

        /// <summary>
        /// Called when doing "Add", "Copy" and "Delete" on respective tree node row.
        /// </summary>
        public void RefreshTreeView(bool refreshLanguage)
        {
            // Menus and texts are rebuilt only when the language code differs from the one stored
            // at the last rebuild, so repeated calls in one language skip this work.
            if (refreshLanguage && previousLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                PopulateContextMenu();
                PopulatedMultilangual();
                previousLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }
            // The tree itself is rebuilt on every call, whatever the language.
            GenerateTreeView();
        }

        public void ReloadTreeView_AfterStoreDetails()
        {
            // Skips the language check, since only the data changed after a save.
            RefreshTreeView(false);

        }

        #endregion

        #region --- Show Selection ---

        /// <summary>
        /// Does nothing while no row is selected.
        /// </summary>
        protected void ShowTreeNodeItem()
        {
            if (MainWindow.selectedNode != null)
            {
                MainWindow.ShowTreeNodeBarItem();
                DisplayTreeNodeDetails();
            }
        }

        protected void DisplayTreeNodeDetails()
        {
            try
            {
                switch (((object[])MainWindow.selectedNode.Tag)[3].ToString())
                {
                    case Glo.RowType.DOORGROUP:
                        // The door group panel is rebuilt when rebuildDoorGroupPanel is set, and
                        // the flag is cleared so the next display reuses it.
                        if (doorGroupPanel == null || rebuildDoorGroupPanel)
                        {
                            doorGroupPanel = new pnlDoorGroup();
                            rebuildDoorGroupPanel = false;
                        }
                        if (this.pnlDoor == null)
                        {
                            this.pnlDoor = new pnlDoor();
                        }
                        // The door group panel gets the same pnlDoor instance that door rows show.
                        doorGroupPanel.LoadUI(pnlDoor);
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = doorGroupPanel;
                        break;
                    case Glo.RowType.DOOR:
                        if (this.pnlDoor == null)
                        {
                            this.pnlDoor = new pnlDoor();
                        }
                        // A reader-integrated keylock door shows its keylock child's device panel
                        // instead of the door panel.
                        if (((object[])MainWindow.selectedNode.Tag)[4].ToString() == "ReaderIntegratedKeylock")
                        {
                            ShowKeylockDoorDetails();
                        }
                        else
                        {
                            this.pnlDoor.LoadUI();
                            ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = this.pnlDoor;
                        }
                        break;

                    case Glo.RowType.DOORDEVICE:
                        if (pDevice == null)
                        {
                            pDevice = new Ingress.Device.pnlDevice();
                        }
                        // A networked keylock device shows its parent door's panel instead of the
                        // device panel.
                        if (((object[])MainWindow.selectedNode.Tag)[4].ToString() == "NetworkedKeylock")
                        {
                            ShowSlaveReaderDoorDetails();
                        }
                        else
                        {
                            pDevice.LoadUI();
                            ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = pDevice;
                        }
                        break;

                    case Glo.RowType.CAMERA:
                        if (cameraPanel == null)
                        {
                            cameraPanel = new pnlCamera();
                        }
                        cameraPanel.LoadUI();
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = cameraPanel;
                        break;

                    case Glo.RowType.TIMEZONEGROUP:
                        // The timezone group panel is rebuilt when rebuildTimezoneGroupPanel is
                        // set; it is given the shared timezone and holiday panels that DOORCYCLE
                        // and TIMEZONEHOLIDAY rows show.
                        if (timezoneGroupPanel == null || rebuildTimezoneGroupPanel)
                        {
                            timezoneGroupPanel = new pnlTimezoneGroup();
                            rebuildTimezoneGroupPanel = false;
                        }
                        if (timezonePanel == null)
                        {
                            timezonePanel = new pnlTimezone();
                        }
                        if (timezoneHolidayPanel == null)
                        {
                            timezoneHolidayPanel = new pnlTimezoneHoliday();
                        }
                        timezoneGroupPanel.LoadUI(timezonePanel, timezoneHolidayPanel);
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = timezoneGroupPanel;
                        break;
                    case Glo.RowType.DOORCYCLE:
                        if (timezonePanel == null)
                        {
                            timezonePanel = new pnlTimezone();
                        }
                        // Door cycle rows use ShowPanel rather than LoadUI on the shared timezone
                        // panel.
                        timezonePanel.ShowPanel();
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = timezonePanel;
                        break;
                    case Glo.RowType.TIMEZONEHOLIDAY:
                        if (timezoneHolidayPanel == null)
                        {
                            timezoneHolidayPanel = new pnlTimezoneHoliday();
                        }
                        timezoneHolidayPanel.LoadUI();
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = timezoneHolidayPanel;
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.StackTrace, ex.Message);
            }
        }


        /// <summary>
        /// Points the shared selection at each child in turn; on the first KEYLOCK child it loads
        /// the device panel with that child selected and then points the selection back at the
        /// door.
        /// </summary>
        protected void ShowKeylockDoorDetails()
        {
            //Show keylock on the treenode
            try
            {
                TreeViewItem doorItem = MainWindow.selectedNode;

                foreach (TreeViewItem oItem in doorItem.Items)
                {
                    MainWindow.selectedNode = oItem;
                    // The numeric id is parsed from Tag[0] so that selectedNodeID matches the node
                    // being examined.
                    MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(((object[])oItem.Tag)[0].ToString());

                    if (((object[])oItem.Tag)[3].ToString() == Glo.RowType.KEYLOCK)
                    {
                        if (pDevice == null)
                        {
                            pDevice = new Ingress.Device.pnlDevice();
                        }
                        pDevice.LoadUI();
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = pDevice;

                        MainWindow.selectedNode = doorItem;
                        MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(((object[])doorItem.Tag)[0].ToString());
                        // Stops at the first keylock child; a door without one leaves the
                        // selection on the last child examined.
                        break;
                    }
                    else if (((object[])oItem.Tag)[3].ToString() != Glo.RowType.DOORDEVICE)
                    {
                        // Children that are neither keylocks nor door devices are selected and
                        // scrolled into view, and the loop goes on.
                        MainWindow.selectedNode.IsSelected = true;
                        MainWindow.selectedNode.BringIntoView();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves the shared selection to the device's parent; for a DOOR parent it loads the door
        /// panel and then points the selection back at the device. The empty catch ends the method
        /// on any exception, leaving the selection as set so far.
        /// </summary>
        protected void ShowSlaveReaderDoorDetails()
        {
            try
            {
                TreeViewItem doorDeviceItem = MainWindow.selectedNode;

                // Parent is cast with as, so a device placed directly under the tree view gives
                // null here.
                TreeViewItem doorParentItem = MainWindow.selectedNode.Parent as TreeViewItem;

                MainWindow.selectedNode = doorParentItem;
                MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(((object[])doorParentItem.Tag)[0].ToString());

                if (((object[])doorParentItem.Tag)[3].ToString() == Glo.RowType.DOOR)
                {
                    if (this.pnlDoor == null)
                    {
                        this.pnlDoor = new pnlDoor();
                    }
                    this.pnlDoor.LoadUI();
                    ((DevExpress.Xpf.Docking.ContentItem)MainWindow.dciRightPanel).Content = this.pnlDoor;

                    MainWindow.selectedNode = doorDeviceItem;
                    MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(((object[])doorDeviceItem.Tag)[0].ToString());
                }
                else
                {
                    // A parent that is not a door stays selected and is scrolled into view.
                    MainWindow.selectedNode.IsSelected = true;
                    MainWindow.selectedNode.BringIntoView();
                }

            }
            catch { }

        }

        /// <summary>
        /// Restores the selection after the tree is rebuilt, finding the new item by the id and
        /// type stored in the Tag of the previously selected item.
        /// </summary>
        public void ShowSelectionNode()
        {
            try
            {
                if (MainWindow.selectedNode == null)
                {//select the default row if there is no previous row
                    // Without a previous selection, the first top-level item becomes selected with
                    // id 0.
                    TreeViewItem item0 = treeView.Items[0] as TreeViewItem;
                    MainWindow.selectedNode = item0;
                    MainWindow.selectedNodeID = 0;
                    MainWindow.selectedNode.IsSelected = true;
                    MainWindow.selectedNode.Focus();
                }
                else
                {//return the previous expand row
                    // An id of 0 or -1 marks a top-level row: a management server row returns to
                    // the first top-level item, any other to the second.
                    if (MainWindow.selectedNodeID == 0 || MainWindow.selectedNodeID == -1)
                    {
                        if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == Glo.RowType.MANAGEMENTSERVER)
                        {
                            TreeViewItem item0 = treeView.Items[0] as TreeViewItem;
                            MainWindow.selectedNode = item0;
                            MainWindow.selectedNodeID = 0;
                            MainWindow.selectedNode.IsSelected = true;
                            MainWindow.selectedNode.Focus();
                        }
                        else
                        {
                            TreeViewItem itemDoorGrp = treeView.Items[1] as TreeViewItem;
                            MainWindow.selectedNode = itemDoorGrp;
                            MainWindow.selectedNodeID = 0;
                            MainWindow.selectedNode.IsSelected = true;
                            MainWindow.selectedNode.Focus();
                        }
                    }
                    else
                    {
                        // Timezone group, timezone holiday and door cycle rows are searched only
                        // among the second top-level item's direct children.
                        if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == Glo.RowType.TIMEZONEGROUP ||
                            ((object[])MainWindow.selectedNode.Tag)[3].ToString() == Glo.RowType.TIMEZONEHOLIDAY ||
                             ((object[])MainWindow.selectedNode.Tag)[3].ToString() == Glo.RowType.DOORCYCLE)
                        {//timezone group, timezone holiday and door cycle rows are searched under the door timezone node
                            TreeViewItem itemDoorTimezone = treeView.Items[1] as TreeViewItem;
                            SearchSelectedRowTreeNode_DoorTimezone(itemDoorTimezone, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), ((object[])MainWindow.selectedNode.Tag)[3].ToString());
                        }
                        else
                        {
                            TreeViewItem itemElements = treeView.Items[0] as TreeViewItem;
                            SearchSelectedRowTreeNode(itemElements, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), ((object[])MainWindow.selectedNode.Tag)[3].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //If exception occur means will reset to default row
                TreeViewItem item0 = treeView.Items[0] as TreeViewItem;
                // Any exception resets the selection to the first top-level item so that a valid
                // row is shown.
                MainWindow.selectedNode = item0;
                MainWindow.selectedNodeID = 0;
                MainWindow.selectedNode.IsSelected = true;
                MainWindow.selectedNode.Focus();

                AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name, AppLib.Log.StackTrace(), ex.Message);
            }
            finally
            {
                // Runs on every path, so the node bar and detail panel always follow the final
                // selection.
                MainWindow.ShowTreeNodeBarItem();
                DisplayTreeNodeDetails();
            }
        }

        /// <summary>
        /// Depth-first search for a child whose Tag type and id both match; the match is selected,
        /// focused and scrolled into view. With no match the selection is left unchanged.
        /// </summary>
        protected void SearchSelectedRowTreeNode(TreeViewItem parent, string itemTag0, string itemType)
        {
            foreach (TreeViewItem item in parent.Items)
            {
                if (((object[])item.Tag)[3].ToString().Equals(itemType))
                {
                    if (((object[])item.Tag)[0].ToString().Equals(itemTag0))
                    {
                        MainWindow.selectedNode = item;
                        MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(itemTag0);
                        item.IsSelected = true;
                        item.Focus();
                        item.BringIntoView();
                        // This return ends only the current level; the calling levels keep
                        // scanning their remaining siblings.
                        return;
                    }
                    // A row of the right type but another id is still searched, since door groups
                    // nest inside door groups.
                    SearchSelectedRowTreeNode(item, itemTag0, itemType);
                }
                else
                    SearchSelectedRowTreeNode(item, itemTag0, itemType);
            }
        }

        /// <summary>
        /// Same match as SearchSelectedRowTreeNode, but over direct children only, with no
        /// recursion.
        /// </summary>
        protected void SearchSelectedRowTreeNode_DoorTimezone(TreeViewItem parent, string itemTag0, string itemType)
        {
            foreach (TreeViewItem item in parent.Items)
            {
                if (((object[])item.Tag)[3].ToString().Equals(itemType))
                {
                    if (((object[])item.Tag)[0].ToString().Equals(itemTag0))
                    {
                        MainWindow.selectedNode = item;
                        MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(itemTag0);
                        item.IsSelected = true;
                        item.Focus();
                        item.BringIntoView();
                        return;
                    }
                }
            }
        }

        #endregion

        #region --- Node Event Handler ---

        public void BindAddNewDoorGroup()
        {
            // Only a selected row whose type string is "6" may receive a new door group.
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != "6") return;

            // Adding is refused while the server configuration has changed or another item is
            // being edited.
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState()) return;

            // Any rename in progress is ended before the new item is inserted.
            EndTreeViewItemEdit();
            try
            {
                string sNewDoorGroupName = GetAddNewDoorGroupName();

                // Insert new door group to database
                long nNewId = AppLib.lib.clsFuncs.InsertNewDoorGroup(sNewDoorGroupName, MainWindow.selectedNodeID.ToString(), Ingress.Modules.TreeViewHelper.GetNodeLevel(MainWindow.selectedNode));

                // User role links are copied only when the parent is not id 0 and the insert
                // returned a non-zero id.
                if (MainWindow.selectedNodeID != 0 && nNewId != 0)
                {
                    AppLib.lib.clsFuncs.Update_UserRoles_DoorGroup(nNewId.ToString(), MainWindow.selectedNodeID.ToString());
                }

                // Add new sub-door group to tree view
                TreeViewItem oItem = new TreeViewItem();
                oItem.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader(Glo.RowType.ICO_DOORGROUPROW, sNewDoorGroupName);
                // The Tag uses the shared layout: id, name, parent id, row type, child count
                // starting at 0.
                oItem.Tag = new object[] { nNewId.ToString(), sNewDoorGroupName, MainWindow.selectedNodeID.ToString(), Glo.RowType.DOORGROUP, 0 };
                oItem.ContextMenu = cmsDoorGroup;
                oItem.ItemContainerStyle = this.FindResource("MyStyle") as System.Windows.Style;

                // Inserted after the last existing door group child, which keeps door groups ahead
                // of other rows, as the scans that stop at the first non-group row need.
                MainWindow.selectedNode.Items.Insert(GetLastIndexOfDoorGroupNode(MainWindow.selectedNode), oItem);

                MainWindow.selectedNode.IsExpanded = true;
                // The new item becomes the shared selection before ShowTreeNodeItem, so its own
                // panel is shown.
                MainWindow.selectedNode = oItem;
                MainWindow.selectedNodeID = AppLib.lib.clsCommon.ToInt(nNewId.ToString());
                MainWindow.selectedNode.IsSelected = true;
                ShowTreeNodeItem();

                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.DOORGROUP.ToString(), "TreeView", nNewId.ToString(), sNewDoorGroupName, "", "", "", "New Door Group Added");

                // The new item opens straight into edit mode so the default name can be changed at
                // once.
                SetCurrentItemInEditMode(true, false);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name, AppLib.Log.StackTrace(), ex.Message);
                // The user is told the insert failed after the error is logged.
                MainWindow.ShowMessageBox(AppLib.lib.clsConst.Generl.MSG_FAILTO_INSERT, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Builds a default door group name that matches no child name in the tree and no name of a
        /// group stored under the selected group, adding "_n_" suffixes until it is unique.
        /// </summary>
        protected string GetAddNewDoorGroupName()
        {
            try
            {
                int nId = 1;
                string sNewName = nI51mQvWds9;
                string sDefault = nI51mQvWds9;
                ArrayList aGroupName = new ArrayList();

                foreach (TreeViewItem oItem in MainWindow.selectedNode.Items)
                {
                    // Tree names are trimmed before comparison; names read from the database are
                    // compared as stored.
                    string sTemp = ((object[])oItem.Tag)[1].ToString().Trim();
                    aGroupName.Add(sTemp);

                    // The first pass renames on a match as it goes, so names later in the list are
                    // checked against the new candidate.
                    if (sTemp.Equals(sNewName))
                    {
                        sNewName = sDefault + "_" + nId.ToString() + "_";
                        nId++;
                    }
                }
                using (DataTable doorGroup = AppLib.lib.clsFuncs.GetAllDoorGroupInDoorGroup(MainWindow.selectedNodeID.ToString()))
                {
                    // Names of the groups stored under the selected group are added to the tree
                    // names.
                    for (int j = 0; j <= doorGroup.Rows.Count - 1; j++) aGroupName.Add(doorGroup.Rows[j]["Name"].ToString());

                    bool changed = true;
                    // Repeats full passes until none matches, since a rename can collide with a
                    // name earlier in the list. Example: with base name B and existing names B and
                    // B_1_, the first pass gives B_1_, the loop gives B_2_, and the next pass
                    // finds no match.
                    while (changed)
                    {
                        changed = false;
                        foreach (string item in aGroupName)
                        {
                            if (sNewName.Equals(item))
                            {
                                sNewName = sDefault + "_" + nId.ToString() + "_";
                                // nId only grows, so each suffix is tried at most once and the
                                // loop ends once the finite list is cleared.
                                nId++;
                                changed = true;
                            }
                        }
                    }
                        return sNewName;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(this.GetType().FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name, AppLib.Log.StackTrace(), ex.Message);
                // On failure the plain base name is returned without any uniqueness check.
                return nI51mQvWds9;
            }
        }



        /// <summary>
        /// Counts the leading door group children, which is the index just after the last of them.
        /// Example: children [group, group, door] give 2.
        /// </summary>
        protected int GetLastIndexOfDoorGroupNode(TreeViewItem parent)
        {
            int iLast = 0;

            foreach (TreeViewItem item in parent.Items)
            {
                if (((object[])item.Tag)[3].ToString() == Glo.RowType.DOORGROUP) { 
                    iLast += 1; 
                }
                else
                {
                    // Counting stops at the first non-group child, so a group placed after it is
                    // not counted.
                    break;
                }
            }
            return iLast; 
            
        }

        #endregion



    }
}
