/*
 * Handles the zone branch of the device tree: removing zones and multi-card user groups, detaching
 * a device from its zone, and creating multi-card user and combination groups under the existing
 * multi-card parent node. Each public action first refuses to run while MainWindow reports a
 * pending server configuration change or an edit in progress. It then asks for confirmation,
 * changes the database through clsFuncs, and only on success writes audit records, records a
 * sync-log entry and updates the tree. Tree nodes carry an object[] Tag read by index: 0 is the
 * record ID, 1 the display name and 3 the node type; zone nodes also carry the zone type at 4.
 * MainWindow.selectedNode and MainWindow.selectedNodeID are the shared state; RemoveSelectedNode
 * and the add methods move both of them together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using Ingress.Door;
using MessageBox = System.Windows.MessageBox;
using AppLib.IngressLib;
using System.Runtime.CompilerServices;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for DeviceManagement.xaml
    /// </summary>
    public partial class DeviceManagement : UserControl
    {
        #region Zone 

        /// <summary>
        /// Deletes the zone that is currently selected. It silently does nothing unless the
        /// selected node's type (Tag[3]) is NODETYPEZONE, no configuration change or edit is
        /// pending, and the node ID is a real record. It also does nothing if the user answers No.
        /// On success it writes the audit and sync records and then removes the node from the tree;
        /// on failure it only shows a message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveZone()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != ConstantVariable.NODETYPEZONE) return;

            // Same guard order as the other actions: the type check comes first, then the
            // pending-change/edit check, then the ID check, so a wrong node type never reaches
            // MainWindow's state checks.
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
            {
                return;
            }
            // IDs 0 and -1 are treated as "no record behind this node", so nothing is deleted for
            // them.
            if (MainWindow.selectedNodeID == 0 || MainWindow.selectedNodeID == -1)
            {
                return;
            }
            // The menu state is switched before the confirmation prompt, so it is already changed
            // even if the user then cancels.
            EnableDisableMenuItem(false, true);
            // The prompt text is the localized delete-zone message with the zone name from Tag[1]
            // inserted into it.
            if (MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName(clsFuncs.PopulateMultilangual(strWantToDeleteTheZone), ((object[])MainWindow.selectedNode.Tag)[1].ToString()), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {

                // The first-card doors, first-card users and zone devices are read before
                // clsFuncs.RemoveZone. The audit trail and the sync-log decision therefore use the
                // membership as it stood before the delete. All three tables are disposed when the
                // method leaves these using blocks.
                using (DataTable dtFirstCardDoor = clsFuncs.GetAllZoneFirstCardDoor(MainWindow.selectedNodeID.ToString()))
                {
                    using (DataTable dtFirstCardUser = clsFuncs.GetAllZoneFirstCardUser(MainWindow.selectedNodeID.ToString()))
                    {
                        using (DataTable dtZoneDevice = clsFuncs.GetAllZoneDevice(MainWindow.selectedNodeID.ToString()))
                        {
                            if (clsFuncs.RemoveZone(MainWindow.selectedNodeID.ToString()))
                            {
                                // The node type and zone type are read again from the Tag. Tag[4]
                                // is only indexed here, after a successful removal.
                                string nodeType = ((object[])MainWindow.selectedNode.Tag)[3].ToString();
                                string zoneType = ((object[])MainWindow.selectedNode.Tag)[4].ToString();
                                if (nodeType == ConstantVariable.NODETYPEZONE)
                                {
                                    // One audit row for the zone itself is always written. It is
                                    // keyed by the zone type, so each zone category is logged
                                    // under its own name.
                                    WriteAuditTrail(zoneType, MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", ML("区域已移除"));
                                    // First-card zones log their door and user memberships. Every
                                    // other zone type logs its device list instead.
                                    if (zoneType == ConstantVariable.FIRSTDOORGRANTGROUP) // 首卡開門
                                    {
                                        WriteAuditTrail_FirstCard(dtFirstCardDoor, dtFirstCardUser);
                                    }
                                    else
                                    {
                                        WriteAuditTrail_ZoneDevice(dtZoneDevice);
                                    }
                                    // A sync-log entry is only needed when the removed zone
                                    // actually held something. For example, an empty access zone
                                    // with 0 rows in all three tables produces the audit row but
                                    // no sync entry.
                                    if (dtZoneDevice.Rows.Count > 0 || dtFirstCardUser.Rows.Count > 0 || dtFirstCardDoor.Rows.Count > 0)
                                    {
                                        WriteSyncLog(nodeType, zoneType);
                                    }
                                }
                                else if (nodeType.Equals(ConstantVariable.MULTICARDDOORCOMBINATIONZONE))
                                {
                                    WriteAuditTrail("MultiCardDoorCombinationZone", MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "多卡开门组合区域已移除");
                                    if (clsFuncs.IsDoorExistInZoneMulticardCombinationGroup(MainWindow.selectedNodeID.ToString()))
                                    {
                                        WriteSyncLog(nodeType, "");
                                    }
                                }
                                else if (nodeType.Equals(ConstantVariable.MULTICARDZONEUSERGROUP))
                                {
                                    WriteAuditTrail("MultiCardZoneUserGroup", MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "多卡开门用户组区域已移除");
                                    if (clsFuncs.IsUserExistInZoneMulticardUserGroup(MainWindow.selectedNodeID.ToString()))
                                    {
                                        WriteSyncLog(nodeType, "");
                                    }
                                }
                                // The tree is updated only after the audit writes, because
                                // RemoveSelectedNode replaces MainWindow.selectedNode and the
                                // audit calls above still read the deleted node's Tag.
                                RemoveSelectedNode();
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strRemoveSuccess), MessageBoxImage.Asterisk);
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strRemoveFail), MessageBoxImage.Asterisk);
                            }
                        }
                    }
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Records that device-side data of one category must be resynchronised. The category is
        /// chosen from the node type and, for zones and devices, the zone type. Afterwards it shows
        /// MainWindow's alert control, which it does even when no branch matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void WriteSyncLog(string nodeType, string zoneType)
        {
            switch (nodeType)
            {
                // For zone nodes, the zone type picks the sync class. For example, a
                // FIRSTDOORGRANTGROUP zone maps to FirstCardDoorGrant. A zone type outside the
                // four listed ones writes nothing.
                case ConstantVariable.NODETYPEZONE:
                    if (zoneType == ConstantVariable.DOORCONTROLGROUP) //進出權限
                    {
                        clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.DoorGrant, false, false);
                    }
                    else if (zoneType == ConstantVariable.FIRSTDOORGRANTGROUP) // 首卡開門
                    {
                        clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.FirstCardDoorGrant, false, false);
                    }
                    else if (zoneType == ConstantVariable.MULTICARDDOORGRANTGROUP) // 多卡開門
                    {
                        clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.MulticardDoorGrant, false, false);
                    }
                    else if (zoneType == ConstantVariable.PERSONALVERifyGROUP) // 個人驗證設置
                    {
                        clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.PersonalVerifyGrant, false, false);
                    }
                    break;
                // The two multi-card group node types map straight to their own sync classes and
                // ignore zoneType, which is why callers pass "" for them.
                case ConstantVariable.MULTICARDDOORCOMBINATIONZONE:
                    clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.MulticardDoorCombination, false, false);
                    break;
                case ConstantVariable.MULTICARDZONEUSERGROUP:
                    clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.MulticardDoorUserGroup, false, false);
                    break;
                // The DEVICE case uses the same zone-type mapping as the zone case. A device is
                // removed from a zone, so the affected data is that of the parent zone's category.
                case ConstantVariable.DEVICE:
                    if (zoneType == ConstantVariable.DOORCONTROLGROUP) //進出權限
                    {
                        clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.DoorGrant, false, false);
                    }
                    else if (zoneType == ConstantVariable.FIRSTDOORGRANTGROUP) // 首卡開門
                    {
                        clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.FirstCardDoorGrant, false, false);
                    }
                    else if (zoneType == ConstantVariable.MULTICARDDOORGRANTGROUP) // 多卡開門
                    {
                        clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.MulticardDoorGrant, false, false);
                    }
                    else if (zoneType == ConstantVariable.PERSONALVERifyGROUP) // 個人驗證設置
                    {
                        clsFuncs.WriteUpdateSyncLog(AppLib.lib.clsConst.ddlClassname.PersonalVerifyGrant, false, false);
                    }
                    break;
            }
            // The alert is shown after any branch, including the ones that logged nothing.
            MainWindow.ShowAlertControl();
        }

        /// <summary>
        /// Removes the selected device from the zone that is its parent node in the tree; the
        /// device record itself is not deleted. It uses the same guards as RemoveZone, but keyed on
        /// the DEVICE node type. Any exception thrown after the guards, including bad casts of the
        /// node or its parent, ends in one generic error message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoneDeleteDevice()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != ConstantVariable.DEVICE) return;

            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
            {
                return;
            }
            if (MainWindow.selectedNodeID == 0 || MainWindow.selectedNodeID == -1)
            {
                return;
            }
            EnableDisableMenuItem(false, true);
            try
            {
                if (MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName(clsFuncs.PopulateMultilangual(strWantToDeleteTheDevice), ((object[])MainWindow.selectedNode.Tag)[1].ToString()), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The zone ID and name come from the parent tree node's Tag, so this relies on
                    // a device node always sitting directly under its zone node.
                    TreeViewItem selNodeParent = (TreeViewItem)MainWindow.selectedNode.Parent;
                    string currZoneID = ((object[])selNodeParent.Tag)[0].ToString();
                    string currZoneName = ((object[])selNodeParent.Tag)[1].ToString();
                    if (clsFuncs.RemoveDeviceFromZone(currZoneID, MainWindow.selectedNodeID.ToString()))
                    {
                        // The zone type is read from the database rather than from the parent's
                        // Tag. It drives the audit category, the sync class and the fire-alarm
                        // branch.
                        string zoneType = clsFuncs.GetZoneTypeByZoneID(currZoneID);
                        WriteAuditTrail_WithChild(zoneType, currZoneID, currZoneName, ConstantVariable.DEVICEREMOVED, MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", ConstantVariable.DEVICE);
                        WriteSyncLog(ConstantVariable.DEVICE, zoneType);
                        // Fire-alarm zones also need the server to be told that the device has
                        // left, in addition to the database change.
                        if (zoneType == ConstantVariable.ZONENAME_FIREALARM)
                        {
                            SendCommandToServer_RemoveFireAlarmDevice(MainWindow.selectedNodeID.ToString());
                        }
                        // The node is removed after the audit and the server command, because
                        // those calls read selectedNode and selectedNodeID of the device being
                        // removed.
                        RemoveSelectedNode();
                        MainWindow.ShowAlertControl();
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strRemoveSuccess), MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strRemoveFail), MessageBoxImage.Asterisk);
                    }
                }
                else
                {
                    return;
                }
            }
            catch
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strRemoveZoneDeviceCatch), MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Removes the selected node from its parent's Items and makes the parent the new
        /// selection. Both selectedNode and selectedNodeID are updated so the two stay in step. The
        /// parent ID comes from Tag[0] via clsCommon.ToInt; for example, a parent Tag of {"12",
        /// ...} gives selectedNodeID 12. This assumes the selected node's Parent is a TreeViewItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RemoveSelectedNode()
        {
            TreeViewItem parentTreeViewItemNode = (TreeViewItem)MainWindow.selectedNode.Parent;
            parentTreeViewItemNode.Items.Remove(MainWindow.selectedNode);
            MainWindow.selectedNode = parentTreeViewItemNode;
            MainWindow.selectedNodeID = clsCommon.ToInt(((object[])parentTreeViewItemNode.Tag)[0].ToString());
            // Setting IsSelected on the parent also selects it visually in the tree.
            parentTreeViewItemNode.IsSelected = true;
        }

        /// <summary>
        /// Opens the add-zone dialog modally. Unlike the other actions, it has no edit-state or
        /// configuration-change guard; the menu is only switched before the dialog opens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZoneAddZoneByZoneType()
        {
            EnableDisableMenuItem(false, true);
            wAddZone wAddZone = new wAddZone();
            wAddZone.ShowDialog();
        }

        #endregion

        #region Multicard

        /// <summary>
        /// Creates a new multi-card user group under the multi-card user-group parent node. If that
        /// parent node is not found, the user is told to create the multi-card zone first. A new
        /// name is generated, the group is inserted, and a tree node is built and selected. A
        /// returned ID of 0 is treated as an insert failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddMulticardUserGroup()
        {
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
            {
                return;
            }
            EnableDisableMenuItem(false, true);

            TreeViewItem selTreeViewItem = GetMulticardZoneTreeViewParent(ConstantVariable.MULTICARDZONEUSERGROUP);
            if (selTreeViewItem != null)
            {
                string groupName = GetAddNewMulticardGroupName_UserGroup();
                // A non-zero ID from the insert is taken as success, and that ID becomes both the
                // node's Tag[0] and selectedNodeID.
                long newGroupID = clsFuncs.InsertNewZoneMulticardUserGroup(groupName);
                if (newGroupID != 0)
                {
                    TreeViewItem tviM1Card = new TreeViewItem();
                    // This Tag follows the layout read elsewhere: ID, name, image constant, node
                    // type. Index 3 holds the literal "MultiCardZoneUserGroup", which
                    // RemoveMulticardUserGroup compares with MULTICARDZONEUSERGROUP.
                    tviM1Card.Tag = new object[] { newGroupID.ToString(), groupName, ConstantVariable.IMAGEZONE, "MultiCardZoneUserGroup" };
                    tviM1Card.Header = clsFuncs.SetHeader(ConstantVariable.ZONE, groupName);
                    tviM1Card.ContextMenu = cmsZone_Multicard_UserGroup;
                    tviM1Card.ItemContainerStyle = FindResource("folderTreeViewItem") as Style;

                    selTreeViewItem.Items.Add(tviM1Card);
                    selTreeViewItem.IsExpanded = true;
                    MainWindow.selectedNode = tviM1Card;
                    // The long ID is passed through a string into clsCommon.ToInt to fit the int
                    // selectedNodeID.
                    MainWindow.selectedNodeID = clsCommon.ToInt(newGroupID.ToString());
                    MainWindow.selectedNode.IsSelected = true;
                    WriteAuditTrail("MultiCardZoneUserGroup", newGroupID.ToString(), groupName, "", "", "", "新增多卡开门用户组");

                    // The menu is re-enabled only on the success path. The failure and no-parent
                    // paths leave it as it was set at the start.
                    EnableDisableMenuItem(true, false);
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strAddMulticardZoneTreeViewItemCatch), MessageBoxImage.Asterisk);
                }
            }
            else
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strPleaseCreateMulticardZone), MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Builds a user-group name that clashes with no child of the currently selected node and
        /// no user-group name already stored in the database. It starts from strNewUserGroupName
        /// and appends the suffix "(副本)(m)" with a counter m. On any exception it logs the error
        /// and returns "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetAddNewMulticardGroupName_UserGroup()
        {
            try
            {
                int m = 1;
                string strReturnMulticardGroupName = strNewUserGroupName;
                string strTempMulticardGroupName = strNewUserGroupName;
                ArrayList arrGroupNameList = new ArrayList();

                // The first pass collects the child names and bumps the candidate each time a
                // child matches it in order. For example, with base N and children N and N(副本)(1),
                // the candidate becomes N(副本)(1) with m=2, then N(副本)(2) with m=3.
                foreach (TreeViewItem nodes in MainWindow.selectedNode.Items)
                {
                    string strTag1 = ((object[])nodes.Tag)[1].ToString().Trim();
                    arrGroupNameList.Add(strTag1);
                    if (strTag1.Equals(strReturnMulticardGroupName))
                    {
                        strReturnMulticardGroupName = strTempMulticardGroupName + "(副本)(" + m.ToString() + ")";
                        m = m + 1;
                    }
                }

                // Names from the database are added after the tree names, so the loop below checks
                // against both sources.
                DataTable dtUserGroup = clsFuncs.GetAllZoneMulticardUserGroupName();
                for (int i = 0; i <= dtUserGroup.Rows.Count - 1; i++)
                    arrGroupNameList.Add(dtUserGroup.Rows[i][0].ToString());

                // The check repeats until a full pass finds no match, because a renamed candidate
                // could equal a name that was already passed. The counter m only grows, so numbers
                // can be skipped but never reused within one call.
                bool isDuplicated = true;
                while (isDuplicated)
                {
                    isDuplicated = false;
                    foreach (String strGroupName in arrGroupNameList)
                    {
                        if (strReturnMulticardGroupName.Equals(strGroupName))
                        {
                            strReturnMulticardGroupName = strTempMulticardGroupName + "(副本)(" + m.ToString() + ")";
                            m = m + 1;
                            isDuplicated = true;
                        }
                    }
                }
                // The candidate only gets a suffix after a clash, so with no clash the plain base
                // name is returned.
                return strReturnMulticardGroupName;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(nameof(DeviceManagement), nameof(GetAddNewMulticardGroupName_UserGroup), "新增多卡開門用戶組名稱函數異常", ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Creates a multi-card combination group under the combination parent node. It follows the
        /// same steps as AddMulticardUserGroup but uses the combination insert, the combination
        /// context menu and the TREE_NODE_TYPE_MULTICARD_COMBINATION node type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddMulticardCombinationGroup()
        {
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
            {
                return;
            }
            EnableDisableMenuItem(false, true);

            TreeViewItem selTreeViewItem = GetMulticardZoneTreeViewParent(clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION);
            if (selTreeViewItem != null)
            {
                string groupName = GetAddNewMulticardGroupName_CombinationGroup();
                long newGroupID = clsFuncs.InsertNewZoneMulticardCombinationGroup(groupName);
                if (newGroupID != 0)
                {
                    TreeViewItem tviM1Card = new TreeViewItem();
                    // Tag[3] is set from clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION, the same
                    // constant used to find the parent node above.
                    tviM1Card.Tag = new object[] { newGroupID.ToString(), groupName, ConstantVariable.IMAGEZONE, clsConst.TREE_NODE_TYPE_MULTICARD_COMBINATION };
                    tviM1Card.Header = clsFuncs.SetHeader(ConstantVariable.ZONE, groupName);
                    tviM1Card.ContextMenu = cmsZone_Multicard_Combination;
                    tviM1Card.ItemContainerStyle = FindResource("folderTreeViewItem") as Style;

                    selTreeViewItem.Items.Add(tviM1Card);
                    selTreeViewItem.IsExpanded = true;
                    MainWindow.selectedNode = tviM1Card;
                    MainWindow.selectedNodeID = clsCommon.ToInt(newGroupID.ToString());
                    MainWindow.selectedNode.IsSelected = true;
                    WriteAuditTrail("MultiCardDoorCombinationZone", newGroupID.ToString(), groupName, "", "", "", ConstantVariable.ADDMUTLICARDDOORCOMBINATIONZONE);

                    EnableDisableMenuItem(true, false);
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strAddMulticardZoneTreeViewItemCatch), MessageBoxImage.Asterisk);
                }
            }
            else
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strPleaseCreateMulticardZone), MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Same suffixing scheme as GetAddNewMulticardGroupName_UserGroup, but it starts from
        /// strNewCombinationGroupName and checks against the stored combination-group names. On
        /// failure it returns "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetAddNewMulticardGroupName_CombinationGroup()
        {
            try
            {
                int m = 1;
                string strReturnMulticardGroupName = strNewCombinationGroupName;
                string strTempMulticardGroupName = strNewCombinationGroupName;
                ArrayList arrGroupNameList = new ArrayList();

                foreach (TreeViewItem nodes in MainWindow.selectedNode.Items)
                {
                    string strTag1 = ((object[])nodes.Tag)[1].ToString().Trim();
                    arrGroupNameList.Add(strTag1);
                    if (strTag1.Equals(strReturnMulticardGroupName))
                    {
                        strReturnMulticardGroupName = strTempMulticardGroupName + "(副本)(" + m.ToString() + ")";
                        m = m + 1;
                    }
                }

                DataTable dtUserGroup = clsFuncs.GetAllZoneMulticardCombinationGroupName();
                for (int i = 0; i <= dtUserGroup.Rows.Count - 1; i++)
                    arrGroupNameList.Add(dtUserGroup.Rows[i][0].ToString());

                bool isDuplicated = true;
                while (isDuplicated)
                {
                    isDuplicated = false;
                    foreach (String strGroupName in arrGroupNameList)
                    {
                        if (strReturnMulticardGroupName.Equals(strGroupName))
                        {
                            strReturnMulticardGroupName = strTempMulticardGroupName + "(副本)(" + m.ToString() + ")";
                            m = m + 1;
                            isDuplicated = true;
                        }
                    }
                }
                return strReturnMulticardGroupName;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(nameof(DeviceManagement), nameof(GetAddNewMulticardGroupName_CombinationGroup), "新增多卡開門組合函數異常", ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Deletes the selected multi-card user group after the usual type, state, ID and
        /// confirmation checks. A group reported as in use is refused with a warning and nothing is
        /// removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveMulticardUserGroup()
        {
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() != ConstantVariable.MULTICARDZONEUSERGROUP) return;
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState())
            {
                return;
            }
            if (MainWindow.selectedNodeID == 0 || MainWindow.selectedNodeID == -1)
            {
                return;
            }
            EnableDisableMenuItem(false, true);
            if (MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName(clsFuncs.PopulateMultilangual(strWantToDeleteTheZone), ((object[])MainWindow.selectedNode.Tag)[1].ToString()), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The in-use check runs after the user has already confirmed, so a refusal comes
                // as a second message.
                if (clsFuncs.IsZoneMulticardUserGroupInUsed(MainWindow.selectedNodeID.ToString()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strIsZoneMulticardUserGroupInUsed), MessageBoxImage.Exclamation);
                }
                else
                {
                    // The group's users are read before the delete so each one can still be named
                    // in the audit trail afterwards.
                    using (DataTable dt = clsFuncs.GetAllZoneMulticardUserGroupUser(MainWindow.selectedNodeID.ToString()))
                    {

                        if (clsFuncs.RemoveMulticardUserGroup(MainWindow.selectedNodeID.ToString()))
                        {
                            WriteAuditTrail("MultiCardZoneUserGroup", MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "移除多卡開門用戶組");
                            // Writes one child audit row per former member, using the first two
                            // columns of each row as the user's ID and name. A group with no users
                            // writes only the group-level row.
                            foreach (DataRow dr in dt.Rows)
                            {
                                clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.MultiCardUserGroupDevice.ToString(), "MultiCardUserGroupUser", MainWindow.selectedNodeID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "User", dr[0].ToString(), dr[1].ToString(), "", "", "", "多卡開門用戶組用戶已移除");
                            }
                            // The tree and selection are updated last, after every audit write has
                            // read the removed node's ID and name.
                            RemoveSelectedNode();
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strRemoveSuccess), MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(strRemoveFail), MessageBoxImage.Asterisk);
                        }
                    }
                }
            }
            else
            {
                return;
            }
        }
        #endregion

    }
}
