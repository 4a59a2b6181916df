/*
 * Builds the zone branch of the device tree from zone and zone-device tables and puts back the
 * previously selected node once the tree is rebuilt. LoadDefaultZoneTypeParentNode makes one
 * category node per zone group type and fills it. For most types it adds zone nodes with their
 * device nodes; for multicard it adds a user-group branch and a combination-group branch read
 * through clsFuncs. Each node carries an object[] Tag in which slot 3 is a node-type key and slot
 * 0 is an ID or label, and the selection code matches on those two slots. ShowSelectionNode reads
 * the last selection from the static MainWindow.trNode and trNodeID, finds the matching node in
 * treeView, writes it back to those fields, and then refreshes the bar item and the details view
 * in a finally block.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Device
{
    /// <summary>
    /// DeviceManagement.xaml 的互動邏輯
    /// </summary>
    public partial class DeviceManagement : UserControl
    {

        #region Functions

        #region LoadDefaultZoneTypeParentNode(Add TreeviewItem Parent Node)

        /// <summary>
        /// Adds one category node for a zone group type under parentNode. The node gets its
        /// children, context menu and count label first and is attached at the end, so it enters
        /// the parent already populated. The four privilege-checked cases differ only in the
        /// privilege flag and the count filter. The multicard case instead builds two fixed
        /// sub-branches and stores their total in multicardGroupCount. A zoneGroupType that matches
        /// no case still yields an expanded node with no children and no context menu.
        /// </summary>
        protected void LoadDefaultZoneTypeParentNode(DataTable dtZone, DataTable dtZoneDevice, Style treeStyle, TreeViewItem parentNode, string name, string bitmapImagePath, string zoneType, string zoneGroupType)
        {
            int intCount, intCombinationCount;
            TreeViewItem myTVI = new TreeViewItem();
            myTVI.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader(bitmapImagePath, name);
            // Tag layout shared by the nodes built here: slot 0 is an ID or, for category nodes, a
            // localized label; slot 1 is the display name; slot 2 is a group key or null; slot 3
            // is the node-type key compared by ShowSelectionNode and the search methods; slot 4 is
            // the zone type. Here slot 3 is zoneGroupType, so category nodes are found by that
            // key. Multicard group children omit slot 4.
            myTVI.Tag = new object[] { Lang.Device_Zone, name, null, zoneGroupType, zoneType };
            myTVI.IsExpanded = true;
            myTVI.ItemContainerStyle = treeStyle;
            switch (zoneGroupType)
            {
                case AppLib.lib.clsConst.TREE_NODE_DEFAULT_ZONE_FIRSTCARDUNLOCK:
                    // Users without the add privilege get the disabled-add menu rather than no
                    // menu, so the category always offers a context menu.
                    if (AppLib.IngressLib.UserPrivilege.Device.Zone.FirstCardUnlock_Add)
                        myTVI.ContextMenu = cmsZone_Parent_Add;
                    else
                        myTVI.ContextMenu = cmsZone_Parent_DisableAdd;
                    LoadDefaultCreateZoneNode(dtZone, dtZoneDevice, treeStyle, myTVI, zoneType, bitmapImagePath);
                    // The count label comes from its own Select over dtZone, whose filter begins
                    // with the ID1 constant rather than the one LoadDefaultCreateZoneNode uses. It
                    // is therefore not derived from the number of child nodes just added.
                    Ingress.Modules.TreeViewHelper.SetNodeItemCount(myTVI, dtZone.Select(AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEUSAGETYPEID1 + zoneType + AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEORDERBYZONENAME).Length, AppLib.lib.clsConst.ZONETYPE_DEFAULT_FIRSTCARDUNLOCK_NAME);
                    break;
                case AppLib.lib.clsConst.TREE_NODE_DEFAULT_ZONE_ANTIPASSBACK:
                    if (AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_Add)
                        myTVI.ContextMenu = cmsZone_Parent_Add;
                    else
                        myTVI.ContextMenu = cmsZone_Parent_DisableAdd;
                    LoadDefaultCreateZoneNode(dtZone, dtZoneDevice, treeStyle, myTVI, zoneType, bitmapImagePath);
                    Ingress.Modules.TreeViewHelper.SetNodeItemCount(myTVI, dtZone.Select(AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEUSAGETYPEID2 + zoneType + AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEORDERBYZONENAME).Length, AppLib.lib.clsConst.ZONETYPE_DEFAULT_ANTIPASSBACK_NAME);
                    break;
                case AppLib.lib.clsConst.TREE_NODE_DEFAULT_ZONE_FIREAIARM:
                    if (AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_Add)
                        myTVI.ContextMenu = cmsZone_Parent_Add;
                    else
                        myTVI.ContextMenu = cmsZone_Parent_DisableAdd;
                    LoadDefaultCreateZoneNode(dtZone, dtZoneDevice, treeStyle, myTVI, zoneType, bitmapImagePath);
                    Ingress.Modules.TreeViewHelper.SetNodeItemCount(myTVI, dtZone.Select(AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEUSAGETYPEID3 + zoneType + AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEORDERBYZONENAME).Length, AppLib.lib.clsConst.ZONETYPE_DEFAULT_FIREALARM_NAME);
                    break;
                case AppLib.lib.clsConst.TREE_NODE_DEFAULT_ZONE_INTERLOCKING:
                    if (AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_Add)
                        myTVI.ContextMenu = cmsZone_Parent_Add;
                    else
                        myTVI.ContextMenu = cmsZone_Parent_DisableAdd;
                    LoadDefaultCreateZoneNode(dtZone, dtZoneDevice, treeStyle, myTVI, zoneType, bitmapImagePath);
                    Ingress.Modules.TreeViewHelper.SetNodeItemCount(myTVI, dtZone.Select(AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEUSAGETYPEID4 + zoneType + AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEORDERBYZONENAME).Length, AppLib.lib.clsConst.ZONETYPE_DEFAULT_INTERLOCKING_NAME);
                    break;
                case AppLib.lib.clsConst.TREE_NODE_DEFAULT_ZONE_MULTICARD:
                    myTVI.ContextMenu = cmsZone_Multicard;
                    // Each helper appends its own branch under myTVI and returns the rows it
                    // loaded. For example, 3 user groups and 2 combination groups give a total of
                    // 5, which becomes this category's count.
                    intCount = LoadDefaultCreateMulticardSubNode_UserGroup(treeStyle, myTVI);
                    intCombinationCount = LoadDefaultCreateMulticardSubNode_CombinationGroup(treeStyle, myTVI);
                    // multicardGroupCount is a field, so the total outlives this call and is
                    // overwritten each time a multicard category is built.
                    multicardGroupCount = intCount + intCombinationCount;
                    Ingress.Modules.TreeViewHelper.SetNodeItemCount(myTVI, multicardGroupCount, AppLib.lib.clsConst.ZONETYPE_DEFAULT_MULTICARD_NAME);
                    break;
            }
            parentNode.Items.Add(myTVI);
        }

        #endregion

        #region LoadDefaultCreateZoneNode(Add TreeviewItem Child Node)

        /// <summary>
        /// Adds one node per zone of the given zoneType from dtZone. Each zone node is followed by
        /// its device nodes, looked up in dtZoneDevice by zone ID. When the filter matches no rows,
        /// parentNode is left without children. Zone nodes reuse the category's bitmap.
        /// </summary>
        protected void LoadDefaultCreateZoneNode(DataTable dtZone, DataTable dtZoneDevice, Style treeStyle, TreeViewItem parentNode, string zoneType, string bitmapImage)
        {
            // zoneType is concatenated between two constants into the filter expression, so its
            // text must fit DataTable.Select expression syntax or Select throws.
            DataRow[] drZones = dtZone.Select(AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEUSAGETYPEID + zoneType + AppLib.lib.clsConst.SQL_QUERY_ZONE_BYZONEORDERBYZONENAME);         
            foreach (DataRow dr in drZones)
            {
                string iD = dr[AppLib.lib.clsConst.SQL_INDEX_ZONE_ID].ToString();
                string zoneName = dr[AppLib.lib.clsConst.SQL_INDEX_ZONE_ZONENAME].ToString();
                TreeViewItem myTVI = new TreeViewItem();
                myTVI.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader(bitmapImage, zoneName);
                // Slots 2 and 3 both hold the zone node-type key. Slot 3, together with the zone
                // ID in slot 0, is what SearchSelectedTreeNode matches when restoring a selected
                // zone.
                myTVI.Tag = new object[] { iD, zoneName, AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE, AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE, zoneType };                
                myTVI.ItemContainerStyle = treeStyle;
                myTVI.ContextMenu = GetZoneContextMenu(zoneType);

                #region Add Child TreeviewItem

                // The zone ID is appended directly to the filter. A zone with no device rows
                // simply gets no device children.
                DataRow[] drZoneDevices = dtZoneDevice.Select(AppLib.lib.clsConst.SQL_QUERY_ZONEDEVICE_BYZONEID + iD);
                foreach (DataRow zoneDeviceDr in drZoneDevices)
                {
                    string zoneDeviceiD = zoneDeviceDr[AppLib.lib.clsConst.SQL_QUERY_ZONEDEVICE_DEVICEID].ToString();
                    string zoneDeviceName = zoneDeviceDr[AppLib.lib.clsConst.SQL_INDEX_ZONEDEVICE_DEVICENAME].ToString();

                    // Device nodes receive TREE_NODE_TYPE_DEVICEZONEDEVICE as their device type
                    // (slot 4) and TREE_NODE_TYPE_DEVICEZONE as their group (slot 2). The zone's
                    // zoneType decides which remove menu they get.
                    LoadDefaultZoneDeviceNode(treeStyle, myTVI, zoneDeviceiD, AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONEDEVICE, zoneDeviceName, AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONE, zoneType);
                }
                parentNode.Items.Add(myTVI);

                #endregion
            }
        }

        #endregion

        #region LoadDefaultZoneDeviceNode(Add TreeviewItem Child Node)

        /// <summary>
        /// Adds a leaf node for one device in a zone, using a fixed icon regardless of the parent's
        /// bitmap. Slot 3 is always the zone-device type, which the ID-based restore in
        /// ShowSelectionNode searches for across the whole tree.
        /// </summary>
        protected void LoadDefaultZoneDeviceNode(Style treeStyle, TreeViewItem parentnode, string iddevice, string deviceType, string deviceName, string deviceGroup, string zoneType)
        {
            TreeViewItem myTVI = new TreeViewItem();
            myTVI.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("Bitmaps/Device_Zone_Device.bmp", deviceName);
            myTVI.Tag = new object[] { iddevice, deviceName, deviceGroup, AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONEDEVICE, deviceType };
            // Only the AP, FireAlarm and Interlocking zone types assign a remove menu, checked
            // against the matching privilege. For any other zoneType the device node keeps no
            // context menu.
            if (zoneType == AppLib.lib.clsConst.ZONE_TYPE.AP)
            {
                if (AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_RemoveDevice)
                    myTVI.ContextMenu = cmsDevice_Remove;
                else
                    myTVI.ContextMenu = cmsDevice_DisableRemove;
            }
            else if (zoneType == AppLib.lib.clsConst.ZONE_TYPE.FireAlarm)
            {
                if (AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_RemoveDevice)
                    myTVI.ContextMenu = cmsDevice_Remove;
                else
                    myTVI.ContextMenu = cmsDevice_DisableRemove;
            }
            else if (zoneType == AppLib.lib.clsConst.ZONE_TYPE.Interlocking)
            {
                if (AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_RemoveDevice)
                    myTVI.ContextMenu = cmsDevice_Remove;
                else
                    myTVI.ContextMenu = cmsDevice_DisableRemove;
            }
            myTVI.ItemContainerStyle = treeStyle;
            myTVI.IsExpanded = true;
            parentnode.Items.Add(myTVI);
        }

        #endregion

        #region LoadDefaultCreateMulticardSubNode_UserGroup(Multicard_UserGroup Level - Level 4)

        /// <summary>
        /// Builds the multicard user-group branch: a root node holding one child per row of
        /// GetAllZoneMulticardUserGroup, with its count label set to the row count. Returns that
        /// count, 0 for an empty table, so the caller can add it to the combination branch's count.
        /// </summary>
        protected int LoadDefaultCreateMulticardSubNode_UserGroup(Style treeStyle, TreeViewItem parentNode)
        {
            int intCount = 0;
            TreeViewItem rootTVI = new TreeViewItem();
            rootTVI.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("Bitmaps/Device_Zone_User_Group.bmp", strMulticardUserGroup);
            // The root shares its slot 3 key with its children. It differs from them by holding a
            // localized label in slot 0 and null in slot 2, so searches that also compare slot 0
            // tell it apart from group nodes.
            rootTVI.Tag = new object[] { Lang.Device_Zone_Multicard_UserGroup, strMulticardUserGroup, null, AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_USERGROUP, "" };
            rootTVI.ContextMenu = cmsZone_Multicard_UserGroupParent;
            rootTVI.IsExpanded = true;
            rootTVI.ItemContainerStyle = treeStyle;
            // The using block disposes the table once the children and count are read; the tree
            // keeps only the strings produced by ToString.
            using (DataTable dtMulticardUserGroup = AppLib.lib.clsFuncs.GetAllZoneMulticardUserGroup())
            {
                foreach (DataRow dr in dtMulticardUserGroup.Rows)
                {
                    string iD = dr[AppLib.lib.clsConst.SQL_INDEX_ZONEMULTICARDGROUP_ID].ToString();
                    string zoneMulticardGroupName = dr[AppLib.lib.clsConst.SQL_INDEX_ZONEMULTICARDGROUP_NAME].ToString();
                    TreeViewItem myTVI = new TreeViewItem();
                    myTVI.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("Bitmaps/Device_Zone_User_Group.bmp", zoneMulticardGroupName);
                    // Child tags have four slots, not five. Slot 3 is the user-group type that
                    // SearchSelectedTreeNode matches together with the group ID in slot 0.
                    myTVI.Tag = new object[] { iD, zoneMulticardGroupName, AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_USERGROUP, AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_USERGROUP };
                    myTVI.ContextMenu = cmsZone_Multicard_UserGroup;
                    myTVI.ItemContainerStyle = treeStyle;
                    rootTVI.Items.Add(myTVI);
                }
                // Every row produced exactly one child above, so the row count equals the number
                // of group nodes added.
                intCount = dtMulticardUserGroup.Rows.Count;
                Ingress.Modules.TreeViewHelper.SetNodeItemCount(rootTVI, intCount, AppLib.lib.clsConst.ZONETYPE_DEFAULT_MULTICARD_NAME);
            }
            parentNode.Items.Add(rootTVI);
            return intCount;
        }

        #endregion

        #region LoadDefaultCreateMulticardSubNode_CombinationGroup(Multicard_CombinationGroup Level - Level 4)

        /// <summary>
        /// Builds the combination-group branch the same way as the user-group branch, but reads
        /// GetAllZoneMulticardCombinationGroup and uses the combination node type, icon and menus.
        /// Both branches read ID and name through the same column-index constants.
        /// </summary>
        protected int LoadDefaultCreateMulticardSubNode_CombinationGroup(Style treeStyle, TreeViewItem parentNode)
        {
            int intCount = 0;
            TreeViewItem rootTVI = new TreeViewItem();
            rootTVI.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("Bitmaps/Device_Zone_Card_Combination.bmp", strMulticardCombinationGroup);
            rootTVI.Tag = new object[] { Lang.Device_Zone_Multicard_CombinationGroup, strMulticardCombinationGroup, null, AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION, "" };
            rootTVI.ContextMenu = cmsZone_Multicard_CombinationParent;
            rootTVI.ItemContainerStyle = treeStyle;
            rootTVI.IsExpanded = true;
            using (DataTable dtMulticardCombinationGroup = AppLib.lib.clsFuncs.GetAllZoneMulticardCombinationGroup())
            {
                foreach (DataRow dr in dtMulticardCombinationGroup.Rows)
                {
                    string iD = dr[AppLib.lib.clsConst.SQL_INDEX_ZONEMULTICARDGROUP_ID].ToString();
                    string zoneMulticardGroupName = dr[AppLib.lib.clsConst.SQL_INDEX_ZONEMULTICARDGROUP_NAME].ToString();
                    TreeViewItem myTVI = new TreeViewItem();
                    myTVI.Header = Ingress.Modules.TreeViewHelper.CreateItemHeader("Bitmaps/Device_Zone_Card_Combination.bmp", zoneMulticardGroupName);
                    // Uses the same four-slot tag as user groups. Slot 3 holds the combination
                    // type used when restoring a selected combination group.
                    myTVI.Tag = new object[] { iD, zoneMulticardGroupName, AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION, AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION };
                    myTVI.ContextMenu = cmsZone_Multicard_Combination;
                    myTVI.ItemContainerStyle = treeStyle;
                    rootTVI.Items.Add(myTVI);
                }
                // This row count is returned and added to the user-group count by
                // LoadDefaultZoneTypeParentNode.
                intCount = dtMulticardCombinationGroup.Rows.Count;
                Ingress.Modules.TreeViewHelper.SetNodeItemCount(rootTVI, intCount, AppLib.lib.clsConst.ZONETYPE_DEFAULT_MULTICARD_NAME);
            }
            parentNode.Items.Add(rootTVI);
            return intCount;
        }

        #endregion

        #region ShowSelectionNode(Select treeView Node)

        /// <summary>
        /// Re-selects the last selected node after the tree is rebuilt, using the Tag of
        /// MainWindow.trNode together with MainWindow.trNodeID. An ID of 0 or -1 is resolved by
        /// root positions and the slot 3 key alone. Any other ID is resolved by searching for a
        /// node with the same slot 3 type and slot 0 ID. When no case applies or a lookup throws,
        /// the first root node is selected instead.
        /// </summary>
        protected void ShowSelectionNode()
        {
            // With the default CONFIG key, a null trNode leads to ShowFirstTreeNode on every path
            // below.
            string defaultSelectNodeTag = AppLib.lib.clsConst.TREE_NODE_TYPE_CONFIG, tempNodeTag3, tempNodeTag0;

            TreeViewItem tempTVI = treeView.Items[0] as TreeViewItem;
            try
            {
                if(MainWindow.trNode != null)
                    defaultSelectNodeTag = ((object[])MainWindow.trNode.Tag)[3].ToString();

                if (MainWindow.trNodeID == 0 || MainWindow.trNodeID == -1)
                {
                    if (defaultSelectNodeTag == AppLib.lib.clsConst.TREE_NODE_TYPE_CONFIG)
                    {
                        ShowFirstTreeNode();
                    }
                    else
                    {
                        // Only index 1 is guaranteed by this check. The default-zone branch reads
                        // index 2 or 3, and if those are missing the exception goes to the catch,
                        // which selects the first node.
                        if (treeView.Items.Count >= 2)
                        {
                            TreeViewItem defaultTVI = null;
                            tempTVI = treeView.Items[1] as TreeViewItem;
                            tempNodeTag3 = ((object[])tempTVI.Tag)[3].ToString();
                            // For the default-zone key the target is chosen by position. If index
                            // 1 is itself the default-zone node the target is index 2; otherwise
                            // it is index 3, one root further on.
                            if (defaultSelectNodeTag == AppLib.lib.clsConst.TREE_NODE_TYPE_DEFAULT_ZONE)
                            {
                                if (tempNodeTag3 == AppLib.lib.clsConst.TREE_NODE_DEFAULT_ZONE)
                                {
                                    tempTVI = treeView.Items[2] as TreeViewItem;
                                    defaultTVI = tempTVI;
                                }
                                else
                                {
                                    tempTVI = treeView.Items[3] as TreeViewItem;
                                    defaultTVI = tempTVI;
                                }
                            }
                            else if (defaultSelectNodeTag == AppLib.lib.clsConst.TREE_NODE_DEFAULT_ZONE_MULTICARD)
                            {
                                // If index 1 is the multicard category itself, it is the target.
                                if (tempNodeTag3 == AppLib.lib.clsConst.TREE_NODE_DEFAULT_ZONE_MULTICARD)
                                {
                                    defaultTVI = tempTVI;
                                }
                                else
                                {
                                    // Here the multicard root is looked up among the children
                                    // of index 1, the zone root.
                                    foreach (TreeViewItem btvi in tempTVI.Items)
                                    {
                                        if (((object[])btvi.Tag)[3].ToString() == defaultSelectNodeTag)
                                        {
                                            defaultTVI = btvi;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For other keys index 1 is the fallback. It is kept as is for the
                                // zone-device key and replaced below when a matching child is
                                // found.
                                defaultTVI = tempTVI;
                                switch (defaultSelectNodeTag)
                                {
                                    case AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONEDEVICE:
                                        break;
                                    case AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_USERGROUP:
                                    case AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION:
                                        // Only children of index 1 whose slot 3 is the zone type
                                        // are scanned, one level deeper, for the wanted key. The
                                        // inner break exits only the inner loop, so a match under
                                        // a later zone-typed child replaces an earlier one.
                                        foreach (TreeViewItem multicardParent in tempTVI.Items)
                                        {
                                            if (((object[])multicardParent.Tag)[3].ToString() == AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE)
                                            {
                                                foreach (TreeViewItem multicardChild in multicardParent.Items)
                                                {
                                                    if (((object[])multicardChild.Tag)[3].ToString() == defaultSelectNodeTag)
                                                    {
                                                        defaultTVI = multicardChild;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    default:
                                        // Direct children of index 1 are compared by slot 3 and
                                        // the first match wins. Without a match, index 1 stays the
                                        // target.
                                        foreach (TreeViewItem btvi in tempTVI.Items)
                                        {
                                            if (((object[])btvi.Tag)[3].ToString() == defaultSelectNodeTag)
                                            {
                                                defaultTVI = btvi;
                                                break;
                                            }
                                        }
                                        break;
                                }
                            }
                            // If the multicard search found nothing, defaultTVI is null here, and
                            // the next line throws; the catch then selects the first node.
                            // trNodeID is reset to 0, so the next restore again goes by position.
                            MainWindow.trNode = defaultTVI;
                            MainWindow.trNodeID = 0;
                            MainWindow.trNode.IsSelected = true;
                            // Unlike ShowFirstTreeNode and the ID-based paths, this path does not
                            // call Focus.
                            defaultTVI.BringIntoView();
                        }
                        else
                        {
                            ShowFirstTreeNode();
                        }
                    }
                }
                else
                {
                    // Device nodes are matched by slot 0, which holds the device ID, among all
                    // zone device nodes at any depth of the tree.
                    if (defaultSelectNodeTag == AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONEDEVICE)
                    {
                        // The last selected node's device ID is read before trNode is overwritten
                        // below.
                        string itemDevice = ((object[])MainWindow.trNode.Tag)[0].ToString();
                        // GetDescendantNodes flattens the whole tree in pre-order, so when one
                        // device sits in several zones its first occurrence in display order is
                        // chosen. If nothing matches, trNode keeps its previous value and no node
                        // is selected here.
                        foreach (TreeViewItem child in GetDescendantNodes(treeView))
                        {
                            if (((object[])child.Tag)[3].ToString() == AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONEDEVICE && ((object[])child.Tag)[0].ToString().Equals(itemDevice))
                            {
                                MainWindow.trNode = child;
                                // trNodeID becomes the device ID converted by clsCommon.ToInt,
                                // which keeps the next restore on this ID-based path.
                                MainWindow.trNodeID = AppLib.lib.clsCommon.ToInt(itemDevice);
                                MainWindow.trNode.IsSelected = true;
                                MainWindow.trNode.Focus();
                                MainWindow.trNode.BringIntoView();
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (treeView.Items.Count >= 2)
                        {
                            tempTVI = treeView.Items[1] as TreeViewItem;
                            // Zones and multicard groups are searched recursively below index 1 by
                            // type and ID.
                            if (defaultSelectNodeTag.Equals(AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_USERGROUP) || defaultSelectNodeTag.Equals(AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION) || defaultSelectNodeTag.Equals(AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE))
                            {
                                tempNodeTag0 = ((object[])MainWindow.trNode.Tag)[0].ToString();
                                SearchSelectedTreeNode(tempTVI, tempNodeTag0, defaultSelectNodeTag);
                            }
                            else if (defaultSelectNodeTag.Equals(AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_USERGROUP_GROUPUSER) || defaultSelectNodeTag.Equals(AppLib.lib.clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION_COMBINATIONZONE))
                            {
                                tempNodeTag0 = ((object[])MainWindow.trNode.Tag)[0].ToString();
                                // Group users and combination zones are looked up only at a fixed
                                // depth, by SearchSelectedTreeNode_Multicard.
                                SearchSelectedTreeNode_Multicard(tempTVI, tempNodeTag0, defaultSelectNodeTag);
                            }
                            else
                            {
                                ShowFirstTreeNode();
                            }
                        }
                        else
                        {
                            ShowFirstTreeNode();
                        }
                    }
                }
            }
            catch
            {
                // Any exception in the lookups above ends here and selects the first root node.
                // Examples are a missing root index, a Tag that is not an object[], or a null
                // target.
                ShowFirstTreeNode();
            }
            finally
            {
                // The finally block runs after whichever branch completed inside the try, so the
                // bar item and details view reflect the node now held in MainWindow.trNode.
                MainWindow.ShowTreeNodeBarItem();
                DisplayTreeNodeDetails();
            }
        }

        #endregion      

        #region ShowFirstTreeNode(Select First Item in treeView)

        /// <summary>
        /// Selects root index 0 and resets trNodeID to 0. Exceptions are swallowed. On an empty
        /// tree the indexer throws before trNode changes. If index 0 is not a TreeViewItem, trNode
        /// is left null and the next line throws.
        /// </summary>
        protected void ShowFirstTreeNode()
        {
            try
            {
                MainWindow.trNode = treeView.Items[0] as TreeViewItem;
                MainWindow.trNodeID = 0;
                MainWindow.trNode.IsSelected = true;
                MainWindow.trNode.Focus();
                MainWindow.trNode.BringIntoView();
            }
            catch
            {
                // Noting to do ...
            }
        }

        #endregion

        #region SearchSelectedTreeNode(Search and Select treeView Node)

        /// <summary>
        /// Depth-first search under parent for a node whose slot 3 equals itemType and whose slot 0
        /// equals itemTag0; the match is selected and stored in MainWindow.trNode. Nodes whose type
        /// or ID differ are descended into. A node that matches both but fails the zone or device
        /// parent check is neither selected nor descended into. A break stops only the current
        /// level, so outer levels keep searching their remaining siblings, and a later match
        /// replaces trNode.
        /// </summary>
        protected void SearchSelectedTreeNode(TreeViewItem parent, string itemTag0, string itemType)
        {
            foreach (TreeViewItem iTVI in parent.Items)
            {
                if (((object[])iTVI.Tag)[3].ToString().Equals(itemType))
                {
                    if (((object[])iTVI.Tag)[0].ToString().Equals(itemTag0))
                    {
                        // 防止ZoneType相同 - Special handling of multicard parent node ...
                        if (itemType == AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE)
                        {
                            // For zones, the parent being searched must share slot 0 with the last
                            // selected node's parent, which is held in parentParent. Category
                            // nodes from LoadDefaultZoneTypeParentNode all hold Lang.Device_Zone
                            // in slot 0. An exception here propagates to ShowSelectionNode's
                            // catch.
                            string tempNodeTag0 = ((object[])parent.Tag)[0].ToString();
                            TreeViewItem parentParent = (TreeViewItem)MainWindow.trNode.Parent;
                            string parentParentTag0 = ((object[])parentParent.Tag)[0].ToString();
                            if (tempNodeTag0 == parentParentTag0)
                            {
                                MainWindow.trNode = iTVI;
                                iTVI.IsSelected = true;
                                iTVI.Focus();
                                iTVI.BringIntoView();
                                break;
                            }
                        }
                        // Avoid the same Device Name - Special handling of Zone's relate device ...
                        else if (itemType == AppLib.lib.clsConst.TREE_NODE_TYPE_DEVICEZONEDEVICE)
                        {
                            // For zone devices, the found node's parent, held in grandparent, must
                            // share slot 0 with the last selected node's grandparent.
                            TreeViewItem grandparent = (TreeViewItem)iTVI.Parent;
                            string grandparentTag0 = ((object[])grandparent.Tag)[0].ToString();

                            TreeViewItem parent2 = (TreeViewItem)MainWindow.trNode.Parent;
                            TreeViewItem grandparent2 = (TreeViewItem)parent2.Parent;
                            string grandparent2Tag0 = ((object[])grandparent2.Tag)[0].ToString();
                            if (grandparentTag0 == grandparent2Tag0)
                            {
                                MainWindow.trNode = iTVI;
                                iTVI.IsSelected = true;
                                iTVI.Focus();
                                iTVI.BringIntoView();
                                break;
                            }
                        }
                        else
                        {
                            MainWindow.trNode = iTVI;
                            iTVI.IsSelected = true;
                            iTVI.Focus();
                            iTVI.BringIntoView();
                            break;
                        }
                    }
                    else
                    {
                        // The type matches but the ID differs, so the search continues inside this
                        // node.
                        SearchSelectedTreeNode(iTVI, itemTag0, itemType);
                    }
                }
                else
                {
                    SearchSelectedTreeNode(iTVI, itemTag0, itemType);
                }
            }
        }

        #endregion

        #region SearchSelectedTreeNode_Multicard(Search and Select treeView Node - Multicard)

        /// <summary>
        /// Finds a node two levels below the first zone-typed child of parent whose slot 3 matches
        /// itemType and slot 0 matches itemTag0, then selects it and returns. Only that first
        /// zone-typed child is searched, because the outer loop breaks after it whether or not a
        /// match was found. Without a match, trNode is left unchanged.
        /// </summary>
        protected void SearchSelectedTreeNode_Multicard(TreeViewItem parent, string itemTag0, string itemType)
        {
            foreach (TreeViewItem iTVI in parent.Items)
            {
                if (((object[])iTVI.Tag)[3].ToString() == AppLib.lib.clsConst.TREE_NODE_TYPE_ZONE)
                {
                    foreach (TreeViewItem child in iTVI.Items)
                    {
                        foreach (TreeViewItem grandChild in child.Items)
                        {
                            // Both comparisons use == on strings produced by ToString, so they
                            // compare text.
                            if (((object[])grandChild.Tag)[3].ToString() == itemType && ((object[])grandChild.Tag)[0].ToString() == itemTag0)
                            {
                                MainWindow.trNode = grandChild;
                                grandChild.IsSelected = true;
                                grandChild.Focus();
                                grandChild.BringIntoView();
                                return;
                            }
                        }
                    }
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Flattens all TreeViewItems under parent in pre-order. For root A with children B and C,
        /// and D under B, the result is A, B, D, C. Items that are not TreeViewItems are skipped
        /// together with anything beneath them. Each level builds a new list and copies its
        /// children's lists into it, so every node is copied once per ancestor.
        /// </summary>
        private List<TreeViewItem> GetDescendantNodes(ItemsControl parent)
        {
            List<TreeViewItem> nodes = new List<TreeViewItem>();
            foreach (object item in parent.Items)
            {
                TreeViewItem node = item as TreeViewItem;
                if (node == null)
                    continue;
                nodes.Add(node);
                nodes.AddRange(GetDescendantNodes(node));
            }
            return nodes;
        }

        #endregion
    }
}
