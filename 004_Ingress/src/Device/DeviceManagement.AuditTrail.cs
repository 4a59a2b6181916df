/*
 * Handles zone tree lookups, audit-trail entries for zone rule changes, and removal of
 * fire/burglar alarm devices and multicard combination groups for the device management control.
 * Most methods read the current selection from MainWindow.selectedNode and
 * MainWindow.selectedNodeID, whose Tag is an object[] indexed by clsConst.TV_Field. Audit entries
 * all go to the Zone client log table through clsFuncs, under a label chosen from the zone type
 * code. Deleting a multicard group follows a fixed order: guard checks, SaveOldItem, user
 * confirmation, reading the linked doors, the delete call, audit and sync logging, then removing
 * the tree node.
 */
using AppLib;
using AppLib.lib;
using AppLib.core;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Printing;
using AppLib.IngressLib;
using AppLib.Data.api;

#pragma warning disable 1591

namespace Ingress.Device {
    public partial class DeviceManagement : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Read-only view of controllerPresent, which is kept elsewhere in the class.
        /// </summary>
        public bool HasController { get { return controllerPresent; } }

        /// <summary>
        /// Searches only the direct children of the second root tree item (index 1) and returns the
        /// first one whose Tag holds zoneType at the ZoneType index.
        /// </summary>
        protected TreeViewItem GetZoneTreeViewParentByZoneType(string zoneType)
        {
            // Any exception is treated as no match and returns null, just like an empty search.
            // Examples are fewer than two root items, a Tag that is not object[], or a null entry.
            try
            {
                TreeViewItem itemZone = (TreeViewItem)this.treeView.Items[1];
                foreach (TreeViewItem item in itemZone.Items)
                {
                    string sZoneType = ((object[])item.Tag)[(int)AppLib.lib.clsConst.TV_Field.ZoneType].ToString();
                    if (sZoneType == zoneType)
                        return item;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Two-level lookup: it finds the zone-type "2" parent first, then compares the child Tag
        /// element at fixed index 3 with zonetype.
        /// </summary>
        protected TreeViewItem GetMulticardZoneTreeViewParent(string zonetype)
        {
            try
            {
                // Multicard groups sit under the zone node whose type is "2". If that node is
                // missing, there is no match.
                TreeViewItem itemZone = GetZoneTreeViewParentByZoneType("2");
                if (itemZone != null)
                {
                    foreach (TreeViewItem item in itemZone.Items)
                    {
                        if (((object[])item.Tag)[3].ToString() == zonetype)
                        {
                            return item;
                        }
                    }
                }

                return null;
            }
            catch
            { return null; }
        }

        /// <summary>
        /// Turns a short zone type code into a readable audit label. For example, "AP" and "PPR"
        /// both give the anti-passback label. An unknown code leaves zt empty, and the entry is
        /// still written.
        /// </summary>
        protected void WriteAuditTrail(string zoneType, string id, string name, string field, string fromData, string toData, string remark)
        {
            string zt = "";

            switch (zoneType)
            {
                case "AP":
                    zt = "Anti-Passback Rule (Modified)";
                    break;
                case "PPR":
                    zt = "Anti-Passback Rule (Modified)";
                    break;
                case "IN":
                    zt = "Interlocking Rule (Modified)";
                    break;
                case "FA":
                    zt = "Fire & Burglar Alarm (Modified)";
                    break;
                case "MZ":
                    zt = "Multicard Combination (Modified)";
                    break;
                case "FCU":
                    zt = "First Card Unlock (Modified)";
                    break;
            }

            // Every entry goes to the Zone log table, whatever the zone type.
            AppLib.lib.clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Zone.ToString(), zt, id, name, field, fromData, toData, remark);
        }

        /// <summary>
        /// Uses the same code-to-label mapping as WriteAuditTrail, but also records a child target
        /// (its kind, id and name) under the zone.
        /// </summary>
        protected void WriteAuditTrail_WithChild(string zoneType, string id, string name, string childTarget, string child_TargetID, string child_TargetName, string field, string fromData, string toData, string remark)
        {
            string zt = "";

            switch (zoneType)
            {
                case "AP":
                    zt = "Anti-Passback Rule (Modified)";
                    break;
                case "PPR":
                    zt = "Anti-Passback Rule (Modified)";
                    break;
                case "IN":
                    zt = "Interlocking Rule(Modified)";
                    break;
                case "FA":
                    zt = "Fire & Burglar Alarm (Modified)";
                    break;
                case "MZ":
                    zt = "Multicard Combination (Modified)";
                    break;
                case "FCU":
                    zt = "First Card Unlock (Modified)";
                    break;
            }

            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.Zone.ToString(), zt, id, name, childTarget, child_TargetID, child_TargetName, field, fromData, toData, remark);
        }

        #region "SPR"

        /// <summary>
        /// Writes one delete entry per old door row and per old personnel row of the selected zone.
        /// Each row must carry the child id in column 0 and its name in column 1. Empty tables
        /// write nothing.
        /// </summary>
        protected void WriteAuditTrail_FirstCard(DataTable dtOldDoor, DataTable dtOldUser)
        {
            // Id and name come from the current selection, so it must still point to the zone
            // being changed.
            string id = MainWindow.selectedNodeID.ToString();
            string name = ((object[])MainWindow.selectedNode.Tag)[(int)AppLib.lib.clsConst.TV_Field.Name].ToString();

            foreach (DataRow dr in dtOldDoor.Rows)
            {
                AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.Zone.ToString(), "First Card Unlock (Modified)", id, name, clsMessage.CommonZoneLabel.Object_Name, dr[0].ToString(), dr[1].ToString(), "", "", "", clsMessage.AuditTrailRemark.DeleteRecordData);
            }
            foreach (DataRow dr in dtOldUser.Rows)
            {
                AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.Zone.ToString(), "First Card Unlock (Modified)", id, name, clsMessage.CommonZoneLabel.Personnel, dr[0].ToString(), dr[1].ToString(), "", "", "", clsMessage.AuditTrailRemark.DeleteRecordData);
            }
        }
        #endregion

        #region "Fire Alarm & Burglar Alarm"

        /// <summary>
        /// For each row, devices that are not door controllers are removed from the local
        /// fire/burglar alarm zone and collected for the server. Every row, door controllers
        /// included, gets its own delete audit entry.
        /// </summary>
        protected void WriteAuditTrail_ZoneDevice(DataTable dtDevice)
        {
            string deviceIDs = string.Empty;

            foreach (DataRow dr in dtDevice.Rows)
            {
                if (dr[clsConst.FA_BA_Device_Field.Device_Type].ToString() != clsConst.DEVICE_TYPE.DoorController)
                {
                    // The server list is built from column 0. For example, ids 5 and 9 build
                    // "5;9;", which is trimmed to "5;9" before sending.
                    deviceIDs = deviceIDs +  dr[0].ToString() + ";";

                    clsFuncs.RemoveZoneFireAndBurglarAlarm(dr[clsConst.FA_BA_Device_Field.Device_ID].ToString());
                }

                WriteAuditTrail_WithChild(((object[])MainWindow.selectedNode.Tag)[(int)AppLib.lib.clsConst.TV_Field.ZoneType].ToString(),
                        MainWindow.selectedNodeID.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[(int)AppLib.lib.clsConst.TV_Field.Name].ToString(),
                        clsMessage.CommonZoneLabel.Device,
                        dr[0].ToString(),
                        dr[1].ToString(),
                        "", "", "",
                        clsMessage.AuditTrailRemark.DeleteRecordData);
            }

            // No server command is sent when the table is empty or holds only door controllers.
            if (deviceIDs.Length > 0)
            {
                // RemoveLastChar with 1 drops the trailing ";".
                SendCommandToServer_RemoveFireAlarmDevice(clsCommon.RemoveLastChar(deviceIDs,1));
            }
        }

        /// <summary>
        /// Sends a single burglar-alarm update with the delete action, carrying one id or a
        /// ";"-joined list.
        /// </summary>
        protected void SendCommandToServer_RemoveFireAlarmDevice(string sDeviceID)
        {
            MainWindow.SendCommandToServer(AppLib.core.Client.Client_UpdateBurglarAlarm(clsConst.BurglarAlarm_Action.delete, sDeviceID));
        }
        #endregion

        /// <summary>
        /// Returns the shared static menu for anti-passback, fire alarm, interlocking or
        /// first-card-unlock zones. Any other type gets null, so callers must handle a missing
        /// menu.
        /// </summary>
        public static ContextMenu GetZoneContextMenu(string zoneType)
        {
            if (zoneType == clsConst.ZONE_TYPE.AP)
            {
                return cmsZone_Antipassback;
            }
            else if (zoneType == clsConst.ZONE_TYPE.FireAlarm)
            {
                return cmsZone_FireAlarm;

            }
            else if (zoneType == clsConst.ZONE_TYPE.Interlocking)
            {
                return cmsZone_Interlocking;
            }
            else if (zoneType == clsConst.ZONE_TYPE.FirstCardUnlock)
            {
                return cmsZone_FirstCardUnlock;
            }

            return null;
        }

        #region "SPR"
        public void RemoveMulticardCombinationGroup()
        {
            // Only acts when the selected node's Type field is "SPR".
            if (((object[])MainWindow.selectedNode.Tag)[(int)clsConst.TV_Field.Type].ToString() != "SPR") return;

            // Deleting is blocked while a server configuration change is pending or the window is
            // in edit state.
            if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState()) { return; }

            // Ids 0 and -1 are not treated as deletable records.
            if (MainWindow.selectedNodeID == 0 || MainWindow.selectedNodeID == -1) return;

            SaveOldItem(false, true);

            string oldName = ((object[])MainWindow.selectedNode.Tag)[(int)AppLib.lib.clsConst.TV_Field.Name].ToString();

            if (MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName(clsFuncs.PopulateMultilangual(clsMessage.Operation.Delete), oldName), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The doors are read before the group is removed, so every door linked at deletion
                // time can get its own child audit entry.
                using (DataTable dtOldDoor = clsFuncs.GetAllZoneMulticardCombinationDoor(MainWindow.selectedNodeID.ToString()))
                {
                    if (clsFuncs.RemoveMulticardCombinationGroup(MainWindow.selectedNodeID.ToString()) == true)
                    {
                        // The group-level entry is written first, with empty field and from/to
                        // values.
                        WriteAuditTrail(clsConst.ZONE_TYPE.MulticardCombination, MainWindow.selectedNodeID.ToString(), oldName,
                            "", "", "", clsMessage.AuditTrailRemark.DeleteRecordData);

                        // A group with no doors gets only the group entry and no sync log.
                        if (dtOldDoor.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtOldDoor.Rows)
                            {
                                clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.Zone.ToString(), 
                                    "Multicard Combination (Modified)", MainWindow.selectedNodeID.ToString(), oldName,
                                    clsMessage.CommonZoneLabel.Door, dr[0].ToString(), dr[1].ToString(), "", "", "", clsMessage.AuditTrailRemark.DeleteRecordData);
                            }

                            WriteSyncLog(clsConst.Function_Name.DELETE_ZONE, "");
                        }

                        // The tree node is removed only after a successful delete. On failure the
                        // node stays and the failure message is shown.
                        RemoveSelectedNode();
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsMessage.OperationResult.OperationSuccess), MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsMessage.OperationResult.OperationFail), MessageBoxImage.Asterisk);
                    }
                }
            }
        }
        #endregion
    }
}
