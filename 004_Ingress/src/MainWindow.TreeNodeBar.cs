/*
 * Sets which ribbon commands are enabled for the node selected in the tree view, based on that
 * node's kind and the operator's privileges. A static entry point finds the application's main
 * window and runs the instance method. That method first disables every command, then reads the
 * node kind from the selected item's Tag array. For each kind it turns on only the commands that
 * AppLib.IngressLib.UserPrivilege allows, and some kinds first ask clsFuncs about the selected
 * device, door or department. It relies on the shared selection fields selectedNode,
 * selectedNodeID and selectedNodeKey already describing the new selection, and on the global
 * SystemSettings for the monitoring state and the operator's department role.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ServiceModel;
using System.Windows.Threading;
using System.Net.NetworkInformation;

using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;

using VideoOS.Platform;

using MjpegProcessor;
using NAudio.Wave;

using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Ribbon;
using System.Windows.Input.StylusPlugIns;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;

namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        /// <summary>Does it on the main window (the bar items are the window's).</summary>
        public static void ShowTreeNodeBarItem()
        {
            (Application.Current.MainWindow as MainWindow).ShowTreeNodeBarItem_OfWindow();
        }

        /// <summary>
        /// Inlining is switched off for this method, so it always runs as its own call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowTreeNodeBarItem_OfWindow()
        {
            // Any failure while reading the tree node or asking clsFuncs about it ends with all
            // commands disabled and the message logged, never a half-enabled ribbon.
            try
            {
                // Every command starts disabled, so each case only has to turn on what fits its
                // node; a command a case never sets stays off from this reset.
                DisableAllBarItem();
                // Captured once so the Tag lookups in the "17" case all read the same item.
                var treeViewItem = selectedNode;
                // The node kind is read from element 3 of the selected item's Tag, which must be
                // an object[] of at least four entries; a null Tag, a shorter array or a null
                // entry throws and lands in the catch, leaving every command disabled.
                switch (((object[])selectedNode.Tag)[3].ToString())
                {
                    // Each device case pairs a literal kind with a named constant. C# rejects
                    // duplicate case labels at compile time, so clsMapping.NodeType_SubGroup can
                    // never equal "11" or any other label in this switch. Either text selects this
                    // same block.
                    case "11":
                    // A string switch compares with ordinal equality, so the Tag text must match a
                    // label exactly, including letter case and any spaces, or control falls
                    // through to default.
                    case clsMapping.NodeType_SubGroup:
                        {                            
                            // Add Device and Import From WDMS share the AddDevice privilege. For
                            // example, AddDevice true enables both buttons and false disables
                            // both, whatever other device privileges the operator holds.
                            barDeviceAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.AddDevice;
                            barImportFromWDMS.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.AddDevice;
                            // This node has no single device selected, so remove, activate,
                            // settings transfer, enable, disable and export are forced off here
                            // even when the privilege would allow them. Only node "13" turns any
                            // of these on.
                            barDeviceRemove.IsEnabled = false;
                            // Scanning follows ScanDevice alone. For example, ScanDevice true with
                            // AddDevice false leaves Scan on while Add and Import stay off.
                            barDeviceScan.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.ScanDevice;
                            // Activate is written as false in the group and all-devices cases; the
                            // ActivateDevice privilege is read only in case "13".
                            _bbiDeviceActivate.IsEnabled = false;
                            barDeviceUploadSetting.IsEnabled = false;
                            barDeviceDownloadSetting.IsEnabled = false;
                            barDeviceEnable.IsEnabled = false;
                            barDeviceDisable.IsEnabled = false;
                            barDeviceExportDeviceInfo.IsEnabled = false;
                            // The batch-update command is on when the user holds at least one of
                            // the six device-maintenance privileges; the leading false adds
                            // nothing to the result.
                            barDeviceBatchUpdateDevice.IsEnabled = false || AppLib.IngressLib.UserPrivilege.Device.PowerOffDevice || AppLib.IngressLib.UserPrivilege.Device.RebootDevice || AppLib.IngressLib.UserPrivilege.Device.SynchronizeDateTime || AppLib.IngressLib.UserPrivilege.Device.ClearAllDeviceData || AppLib.IngressLib.UserPrivilege.Device.ClearAllTransactionLog || AppLib.IngressLib.UserPrivilege.Device.ClearSystemAdmin;
                            // Search is turned on with no privilege check on all three device
                            // kinds, unlike every other device command in these cases.
                            barDeviceSearch.IsEnabled = true;
                            // Device nodes "11" and "13" pass true here, while "12" does not call
                            // it and shows the command queue instead.
                            ShowDeviceZoneRibbonPageGroup(true);
                            // TA upload follows UploadDeviceTA on the group, all-devices and
                            // single-device nodes alike. On a single device the keylock check
                            // below can still turn it off.
                            barDeviceUploadTA.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.UploadDeviceTA;
                            // Device cases return rather than break; nothing follows the switch,
                            // so both leave the method at once.
                            return;
                        }

                    // Node "12" ends with the same enabled set as "11". The only difference is
                    // which extra display call it makes before returning.
                    case "12":
                    case clsMapping.NodeType_All:
                        {
                            // These assignments mirror case "11" one for one. A change to the
                            // rules for device groups has to be made in both blocks to keep the
                            // two nodes behaving alike.
                            barDeviceAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.AddDevice;
                            barImportFromWDMS.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.AddDevice;
                            barDeviceRemove.IsEnabled = false;
                            barDeviceScan.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.ScanDevice;
                            _bbiDeviceActivate.IsEnabled = false;
                            barDeviceUploadSetting.IsEnabled = false;
                            barDeviceDownloadSetting.IsEnabled = false;
                            barDeviceEnable.IsEnabled = false;
                            barDeviceDisable.IsEnabled = false;
                            barDeviceExportDeviceInfo.IsEnabled = false;
                            // The same six-privilege OR as in case "11". For example, an operator
                            // holding only ClearAllTransactionLog still gets Batch Update here.
                            barDeviceBatchUpdateDevice.IsEnabled = false || AppLib.IngressLib.UserPrivilege.Device.PowerOffDevice || AppLib.IngressLib.UserPrivilege.Device.RebootDevice || AppLib.IngressLib.UserPrivilege.Device.SynchronizeDateTime || AppLib.IngressLib.UserPrivilege.Device.ClearAllDeviceData || AppLib.IngressLib.UserPrivilege.Device.ClearAllTransactionLog || AppLib.IngressLib.UserPrivilege.Device.ClearSystemAdmin;
                            // Node "12" shows the device command queue, which "11" and "13" do
                            // not.
                            ShowDeviceCommandQueue();
                            // Search is set unconditionally after the queue call, matching the
                            // other device cases.
                            barDeviceSearch.IsEnabled = true;
                            // Set last, after the command-queue call, in the same way the other
                            // device cases set it.
                            barDeviceUploadTA.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.UploadDeviceTA;
                            return;
                        }

                    // Node "13" stands for one device. selectedNodeID must hold that device's id,
                    // because the keylock check and the enabled-flag lookup below both use it as
                    // their key.
                    case "13":
                    case clsMapping.NodeType_Device:
                        {
                            // Add and Import are forced off on a single device, so these commands
                            // appear only on the list-level device nodes.
                            barDeviceAdd.IsEnabled = false;
                            barImportFromWDMS.IsEnabled = false;
                            // A single device can be removed, activated or exported, but adding or
                            // scanning is only offered on nodes "11" and "12".
                            barDeviceRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.DeleteDevice;
                            barDeviceScan.IsEnabled = false;
                            // This is the only case in the switch that reads ActivateDevice; every
                            // other case leaves Activate off.
                            _bbiDeviceActivate.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.ActivateDevice;
                            // These three commands are assigned again in both branches of the
                            // keylock check below, so their final state comes from that check and
                            // not from these lines.
                            barDeviceUploadSetting.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.UploadDeviceSetting;
                            barDeviceDownloadSetting.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.DownloadDeviceSetting;
                            barDeviceExportDeviceInfo.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.ExportDeviceInfo;
                            // A single device still gets Batch Update through any one of the six
                            // maintenance privileges. For example, a user holding only
                            // RebootDevice sees it enabled.
                            barDeviceBatchUpdateDevice.IsEnabled = false || AppLib.IngressLib.UserPrivilege.Device.PowerOffDevice || AppLib.IngressLib.UserPrivilege.Device.RebootDevice || AppLib.IngressLib.UserPrivilege.Device.SynchronizeDateTime || AppLib.IngressLib.UserPrivilege.Device.ClearAllDeviceData || AppLib.IngressLib.UserPrivilege.Device.ClearAllTransactionLog || AppLib.IngressLib.UserPrivilege.Device.ClearSystemAdmin;
                            // Search stays on for a single device with no privilege check, as on
                            // the list nodes.
                            barDeviceSearch.IsEnabled = true;
                            barDeviceUploadTA.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.UploadDeviceTA;

                            // A keylock device never gets settings upload, settings download or TA
                            // upload, whatever the privileges; this overrides the values set just
                            // above.
                            if (clsFuncs.IsKeylock(selectedNodeID))
                            {
                                // For example, a keylock device where UploadDeviceSetting,
                                // DownloadDeviceSetting and UploadDeviceTA are all true still ends
                                // with these three commands off.
                                barDeviceUploadSetting.IsEnabled = false;
                                barDeviceDownloadSetting.IsEnabled = false;
                                barDeviceUploadTA.IsEnabled = false;
                            }
                            else
                            {
                                // This branch assigns the same privileges as the lines above the
                                // check, so a non-keylock device ends with exactly those earlier
                                // values.
                                barDeviceUploadSetting.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.UploadDeviceSetting;
                                barDeviceDownloadSetting.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.DownloadDeviceSetting;
                                barDeviceUploadTA.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.UploadDeviceTA;
                            }

                            // Enable and Disable are exclusive: a device with enabled flag 1
                            // offers only Disable, any other flag value offers only Enable, and
                            // without the privilege both stay off.
                            if (AppLib.IngressLib.UserPrivilege.Device.EnableDisableDevice)
                            {
                                // The flag is looked up by the selected node id as a string, so
                                // each selection costs one lookup.
                                if (clsFuncs.GetDeviceEnabledFlagByIdDevice(selectedNodeID.ToString()) == 1)
                                {
                                    // For example, enabled flag 1 together with
                                    // EnableDisableDevice gives Enable off and Disable on.
                                    barDeviceEnable.IsEnabled = false;
                                    barDeviceDisable.IsEnabled = true;
                                }
                                else
                                {
                                    // Any flag value other than 1, such as 0 or a negative number,
                                    // offers Enable and hides Disable.
                                    barDeviceEnable.IsEnabled = true;
                                    barDeviceDisable.IsEnabled = false;
                                }
                            }
                            else
                            {
                                // Without EnableDisableDevice the flag lookup is skipped entirely,
                                // and both commands stay off whatever the device's flag is.
                                barDeviceEnable.IsEnabled = false;
                                barDeviceDisable.IsEnabled = false;
                            }

                            // Called after every device command has its final value, in the same
                            // way as in case "11".
                            ShowDeviceZoneRibbonPageGroup(true);
                            return;
                        }

                    // Zone cases write only the door-zone commands. Device, door, user and
                    // access-level commands keep the disabled state set by the reset at the top.
                    case "4":
                        {
                            // The zone root offers "add zone" when the user may add any of the
                            // four zone types; the type nodes below ("5", "6", "7", "14") each
                            // check only their own privilege.
                            barDoorZoneZoneAddAntipassback.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_Add || AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_Add || AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_Add || AppLib.IngressLib.UserPrivilege.Device.Zone.FirstCardUnlock_Add;
                            // Remove, the device-membership commands and the multi-card commands
                            // are turned on only by nodes "9", "10", "17", "18", "19" and "20".
                            // Every other zone node forces them off as here.
                            barDoorZoneZoneRemove.IsEnabled = false;
                            // Add Device and Remove Device for zones are decided only in cases
                            // "17" and "20", which inspect the zone type in the Tag.
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            // The multi-card user group and combination group commands each appear
                            // on exactly one node: add user group on "10", define combination on
                            // "9", delete combination on "18" and delete user group on "19".
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            // Every zone case passes false here, unlike the device nodes "11" and
                            // "13".
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // The literal "5" and the constant TREE_NODE_DEFAULT_ZONE_ANTIPASSBACK select
                    // the same block. The same pattern holds for "6", "7" and "14" with their
                    // constants.
                    case "5":
                    case clsConst.TREE_NODE_DEFAULT_ZONE_ANTIPASSBACK:
                        {
                            // The add button named for antipassback is also the add command on the
                            // fire alarm, interlocking and first-card-unlock nodes. Each of those
                            // nodes gates it with its own zone type's add privilege.
                            barDoorZoneZoneAddAntipassback.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_Add;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    case "6":
                    case clsConst.TREE_NODE_DEFAULT_ZONE_FIREAIARM:
                        {
                            // For example, FireAlarm_Add true with Antipassback_Add false enables
                            // Add on node "6" but not on node "5".
                            barDoorZoneZoneAddAntipassback.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_Add;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            // Passing false here, as in every zone case, keeps the zone nodes
                            // consistent with one another.
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    case "7":
                    case clsConst.TREE_NODE_DEFAULT_ZONE_INTERLOCKING:
                        {
                            // On the interlocking node, Add follows Interlocking_Add alone. For
                            // example, an operator with only Antipassback_Add sees Add off here.
                            barDoorZoneZoneAddAntipassback.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_Add;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Nodes "8" and "22" end in identical states. Both write false explicitly to
                    // all eight zone commands.
                    case "8":
                        {
                            // Nodes "8" and "22" enable nothing in the zone group; only the false
                            // page-group call and the initial reset apply.
                            barDoorZoneZoneAddAntipassback.IsEnabled = false;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Node "9" offers only combination-group definition. Its delete counterpart
                    // appears on node "18".
                    case "9":
                        {
                            barDoorZoneZoneAddAntipassback.IsEnabled = false;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            // Follows MultiCardCombinationGroup_Add alone. For example, true
                            // enables Define while the seven other zone commands stay off.
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.MultiCardCombinationGroup_Add;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Node "10" offers only adding a multi-card user group. Deleting one is
                    // offered on node "19".
                    case "10":
                        {
                            barDoorZoneZoneAddAntipassback.IsEnabled = false;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            // Follows MultiCardUserGroup_Add alone, with no dependency on any
                            // zone-type privilege.
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.MultiCardUserGroup_Add;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // The literal "14" and the constant TREE_NODE_DEFAULT_ZONE_FIRSTCARDUNLOCK
                    // select this block.
                    case "14":
                    case clsConst.TREE_NODE_DEFAULT_ZONE_FIRSTCARDUNLOCK:
                        {
                            // On the first-card-unlock node, the shared add button follows
                            // FirstCardUnlock_Add only.
                            barDoorZoneZoneAddAntipassback.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.FirstCardUnlock_Add;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Node "17" is one zone. Its Tag needs at least five entries, because element
                    // 4 is read below; a shorter array throws into the catch and leaves every
                    // command disabled.
                    case "17":
                        {
                            // These six commands are fixed off. Remove and Add Device are left to
                            // the chain of checks below, and every branch of that chain assigns
                            // both.
                            barDoorZoneZoneAddAntipassback.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;

                            // Element 4 of the Tag names the zone type of this node; the text must
                            // match one of these literals exactly, and any other value leaves
                            // Remove and Add Device off.
                            if (((object[])treeViewItem.Tag)[4].ToString() == "Remove_FirstCardUnlock")
                            {
                                // First-card-unlock zones have no Add Device privilege in this
                                // switch, so Add Device stays off for them.
                                barDoorZoneZoneRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.FirstCardUnlock_Remove;
                                barDoorZoneAddDevice.IsEnabled = false;
                            }
                            else if (((object[])treeViewItem.Tag)[4].ToString() == "Remove_Fire")
                            {
                                // For example, Tag element 4 "Remove_Fire" with FireAlarm_Remove
                                // true and FireAlarm_AddDevice false gives Remove on and Add
                                // Device off.
                                barDoorZoneZoneRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_Remove;
                                barDoorZoneAddDevice.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_AddDevice;
                            }
                            else if (((object[])treeViewItem.Tag)[4].ToString() == "Remove_Antipassback")
                            {
                                // For example, "Remove_Antipassback" with both antipassback
                                // privileges true enables both Remove and Add Device.
                                barDoorZoneZoneRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_Remove;
                                barDoorZoneAddDevice.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_AddDevice;
                            }
                            else if (((object[])treeViewItem.Tag)[4].ToString() == "Remove_Interlocking")
                            {
                                // Interlocking zones follow their own remove and add-device
                                // privileges in the same way.
                                barDoorZoneZoneRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_Remove;
                                barDoorZoneAddDevice.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_AddDevice;
                            }
                            else
                            {
                                // The comparisons are ordinal and case-sensitive, so a text such
                                // as "remove_fire" also ends here with both commands off.
                                barDoorZoneZoneRemove.IsEnabled = false;
                                barDoorZoneAddDevice.IsEnabled = false;
                            }

                            // Called after the zone-type chain, so both commands already hold
                            // their final values.
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Node "18" offers only deleting a multi-card combination group.
                    case "18":
                        {
                            barDoorZoneZoneAddAntipassback.IsEnabled = false;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            // Follows MultiCardCombinationGroup_Remove alone. For example, false
                            // leaves this node with no zone command enabled.
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.MultiCardCombinationGroup_Remove;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Node "19" offers only deleting a multi-card user group.
                    case "19":
                        {
                            barDoorZoneZoneAddAntipassback.IsEnabled = false;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            // Follows MultiCardUserGroup_Remove alone; every other zone command
                            // stays off.
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.MultiCardUserGroup_Remove;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Node "20" never gets zone Remove or Add Device. Only Remove Device can be
                    // turned on, by the parent-type check below.
                    case "20":
                        {
                            // Seven commands are fixed off; Remove Device is assigned by every
                            // branch of the check below.
                            barDoorZoneZoneAddAntipassback.IsEnabled = false;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;

                            // The device node's own Tag does not carry the zone type, so it is
                            // read from the parent node's element 4. A parent that is not a
                            // TreeViewItem gives null here and the Tag access throws into the
                            // catch.
                            var p4id15 = selectedNode.Parent as TreeViewItem;
                            // The parent's Tag also needs at least five entries. For example,
                            // parent text "ZoneDevice_Delete_Antipassback" with
                            // Antipassback_RemoveDevice true enables Remove Device.
                            if (((object[])p4id15.Tag)[4].ToString() == "ZoneDevice_Delete_Fire")
                            {
                                // Only fire, antipassback and interlocking zones allow removing
                                // devices; any other parent type leaves Remove Device off.
                                barDoorZoneRemoveDevice.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_RemoveDevice;
                            }
                            else if (((object[])p4id15.Tag)[4].ToString() == "ZoneDevice_Delete_Antipassback")
                            {
                                // The antipassback branch reads the antipassback privilege only;
                                // for example, FireAlarm_RemoveDevice has no effect here.
                                barDoorZoneRemoveDevice.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_RemoveDevice;
                            }
                            else if (((object[])p4id15.Tag)[4].ToString() == "ZoneDevice_Delete_Interlocking")
                            {
                                barDoorZoneRemoveDevice.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_RemoveDevice;
                            }
                            else
                            {
                                // A parent text matching none of the three literals, including a
                                // first-card-unlock zone or a differently cased text, leaves
                                // Remove Device off.
                                barDoorZoneRemoveDevice.IsEnabled = false;
                            }

                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Node "22" produces the same state as node "8".
                    case "22":
                        {
                            barDoorZoneZoneAddAntipassback.IsEnabled = false;
                            barDoorZoneZoneRemove.IsEnabled = false;
                            barDoorZoneAddDevice.IsEnabled = false;
                            barDoorZoneRemoveDevice.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupAdd.IsEnabled = false;
                            barDoorZoneMultiCardUserGroupDelete.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDefinition.IsEnabled = false;
                            barDoorZoneMultiCardCombinationGroupDelete.IsEnabled = false;
                            ShowDeviceZoneRibbonPageGroup(false);
                            break;
                        }

                    // Door cases write only the door commands and never call a page-group method,
                    // unlike the device and zone cases.
                    case "31":
                        {
                            // On node "31", both new door groups and new doors can be added, each
                            // gated by its own privilege.
                            barDoorAddDoorGroup.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.AddDoorGroup;
                            // Node id 0 is the root door group; it can never be removed, even with
                            // the privilege.
                            barDoorRemoveDoorGroup.IsEnabled = (selectedNodeID != 0) && AppLib.IngressLib.UserPrivilege.Door.RemoveDoorGroup;
                            // Add Door is offered only here; node "32" and the nodes below it
                            // force it off.
                            _bbiDoorAddDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.AddDoor;
                            // Removing doors, handling devices, IP cameras and timezone cycles all
                            // need a more specific node, so these stay off on a door group.
                            _bbiDoorRemoveDoor.IsEnabled = false;
                            _bbiDoorAddDevice.IsEnabled = false;
                            _bbiDoorRemoveDevice.IsEnabled = false;
                            barDoorAddIPCamera.IsEnabled = false;
                            barDoorRemoveIPCamera.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleRemove.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleRemove.IsEnabled = false;
                            break;
                        }

                    // The literal "32" and the constant Glo.RowType.DOOR both mean a door here.
                    // Case "33" uses the same constant to recognise a door parent.
                    case "32":
                    case Glo.RowType.DOOR:
                        {
                            // On a door, the group, add-door and timezone-cycle commands are all
                            // off; only remove door, add device and add IP camera can be turned
                            // on.
                            barDoorAddDoorGroup.IsEnabled = false;
                            barDoorRemoveDoorGroup.IsEnabled = false;
                            _bbiDoorAddDoor.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleRemove.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleRemove.IsEnabled = false;
                            // Removing a door or adding a device needs both the privilege and a
                            // per-door check by clsFuncs on the selected node id.
                            _bbiDoorRemoveDoor.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.RemoveDoor && clsFuncs.IsDoorAbleToRemove(selectedNodeID.ToString());
                            // Both checks use &&, so clsFuncs is asked only when the privilege is
                            // true. Without the privilege, no per-door lookup is made. For
                            // example, AddDevice true with a door the check rejects leaves Add
                            // Device off.
                            _bbiDoorAddDevice.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.AddDevice && clsFuncs.IsDoorAvailableAddDevice(selectedNodeID.ToString());
                            // Add IP Camera follows the privilege alone, with no per-door check;
                            // removal appears only on node "34".
                            barDoorAddIPCamera.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.AddIPCamera;
                            barDoorRemoveIPCamera.IsEnabled = false;
                            _bbiDoorRemoveDevice.IsEnabled = false;
                            break;
                        }

                    // Node "33" sits under another node. Only Remove Device can be turned on here,
                    // and only by the parent check below.
                    case "33":
                        {
                            barDoorAddDoorGroup.IsEnabled = false;
                            barDoorRemoveDoorGroup.IsEnabled = false;
                            _bbiDoorAddDoor.IsEnabled = false;
                            _bbiDoorRemoveDoor.IsEnabled = false;
                            _bbiDoorAddDevice.IsEnabled = false;
                            barDoorAddIPCamera.IsEnabled = false;
                            barDoorRemoveIPCamera.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleRemove.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleRemove.IsEnabled = false;

                            // As with zone devices, the decision uses the parent node: only a
                            // parent of kind "35" (a door) allows Remove Device, and its element 0 is the
                            // id passed to the door checks.
                            var p33id14 = selectedNode.Parent as TreeViewItem;
                            // If the parent is null or not a TreeViewItem, p33id14 is null and
                            // this read throws into the catch. The parent's Tag needs at least
                            // four entries, and element 0 is read as the door id.
                            if (((object[])p33id14.Tag)[3].ToString() is "35" or Glo.RowType.DOOR)
                            {
                                // Devices on controller doors or keylock doors are never removable
                                // from here, whatever the privilege.
                                _bbiDoorRemoveDevice.IsEnabled = !clsFuncs.IsControllerDoor(((object[])p33id14.Tag)[0].ToString()) && !clsFuncs.IsKeylockDoor(((object[])p33id14.Tag)[0].ToString())
                                    && AppLib.IngressLib.UserPrivilege.Door.RemoveDevice;
                            }
                            else 
                            { 
                                // A parent of any other kind, such as a door group, leaves Remove
                                // Device off.
                                _bbiDoorRemoveDevice.IsEnabled = false;
                            }

                            break;
                        }

                    // Node "34" offers only Remove IP Camera; every other door command is forced
                    // off.
                    case "34":
                        {
                            barDoorAddDoorGroup.IsEnabled = false;
                            barDoorRemoveDoorGroup.IsEnabled = false;
                            _bbiDoorAddDoor.IsEnabled = false;
                            _bbiDoorRemoveDoor.IsEnabled = false;
                            _bbiDoorAddDevice.IsEnabled = false;
                            barDoorAddIPCamera.IsEnabled = false;
                            // Follows RemoveIPCamera alone. For example, false leaves this node
                            // with no door command enabled.
                            barDoorRemoveIPCamera.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.RemoveIPCamera;
                            barDoorDoorOpenedCloseTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleRemove.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleRemove.IsEnabled = false;
                            _bbiDoorRemoveDevice.IsEnabled = false;
                            break;
                        }

                    // The literal "57" and Glo.RowType.TIMEZONEGROUP select this block; only the
                    // two timezone add commands can be on here.
                    case "57":
                    case Glo.RowType.TIMEZONEGROUP:
                        {
                            barDoorAddDoorGroup.IsEnabled = false;
                            barDoorRemoveDoorGroup.IsEnabled = false;
                            _bbiDoorAddDoor.IsEnabled = false;
                            _bbiDoorRemoveDoor.IsEnabled = false;
                            _bbiDoorAddDevice.IsEnabled = false;
                            _bbiDoorRemoveDevice.IsEnabled = false;
                            barDoorAddIPCamera.IsEnabled = false;
                            barDoorRemoveIPCamera.IsEnabled = false;
                            // Permanent open/close timezones and holiday timezones can both be
                            // added from node "57"; the matching removals only appear on "58" and
                            // "59".
                            barDoorDoorOpenedCloseTimeCycleAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.AddPermenantDoorOpenCloseTimezone;
                            barDoorDoorOpenedCloseTimeCycleRemove.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleRemove.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.AddPermenantDoorOpenCloseHolidayTimezone;
                            break;
                        }

                    // Node "58" (or Glo.RowType.DOORCYCLE) offers only removing a permanent
                    // open/close timezone, under its own privilege.
                    case "58":
                    case Glo.RowType.DOORCYCLE:
                        {
                            barDoorAddDoorGroup.IsEnabled = false;
                            barDoorRemoveDoorGroup.IsEnabled = false;
                            _bbiDoorAddDoor.IsEnabled = false;
                            _bbiDoorRemoveDoor.IsEnabled = false;
                            _bbiDoorAddDevice.IsEnabled = false;
                            _bbiDoorRemoveDevice.IsEnabled = false;
                            barDoorAddIPCamera.IsEnabled = false;
                            barDoorRemoveIPCamera.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleAdd.IsEnabled = false;
                            // For example, RemovePermenantDoorOpenCloseTimezone true enables
                            // Remove here, while both add commands stay off.
                            barDoorDoorOpenedCloseTimeCycleRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.RemovePermenantDoorOpenCloseTimezone;
                            barDoorDoorOpenedCloseHolidayTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleRemove.IsEnabled = false;
                            break;
                        }

                    // Node "59" (or Glo.RowType.TIMEZONEHOLIDAY) offers only removing a holiday
                    // timezone.
                    case "59":
                    case Glo.RowType.TIMEZONEHOLIDAY:
                        {
                            barDoorAddDoorGroup.IsEnabled = false;
                            barDoorRemoveDoorGroup.IsEnabled = false;
                            _bbiDoorAddDoor.IsEnabled = false;
                            _bbiDoorRemoveDoor.IsEnabled = false;
                            _bbiDoorAddDevice.IsEnabled = false;
                            _bbiDoorRemoveDevice.IsEnabled = false;
                            barDoorAddIPCamera.IsEnabled = false;
                            barDoorRemoveIPCamera.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseTimeCycleRemove.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleAdd.IsEnabled = false;
                            barDoorDoorOpenedCloseHolidayTimeCycleRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.RemovePermenantDoorOpenCloseHolidayTimezone;
                            break;
                        }

                    // Monitoring cases leave device, zone, door and user commands at the reset
                    // state and set only the monitoring commands.
                    case "41":
                        {
                            // Only node "41" turns on the read-transaction options; "42" to "45"
                            // leave them off from the initial reset.
                            barShowReadTransactionOptions.IsEnabled = true;
                            // Camera video, monitoring screen, door analytics and face recognition
                            // options are forced off on every monitoring node from "41" to "45".
                            barShowReadCameraVideoOptions.IsEnabled = false;
                            barShowMonitoringScreenOptions.IsEnabled = false;
                            barShowDoorMonitoringAnalyticsOptions.IsEnabled = false;
                            barShowFaceRecognitioOptions.IsEnabled = false;

                            // BRASARIX tracking and health screening follow their privileges
                            // identically on nodes "41" to "45".
                            barMonitoringBRASARIXRealTimeTracking.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.BRASARIX;
                            barDashboardHealthScreening.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.HealthScreening;
                            // Start and Pause are exclusive and follow the global monitoring
                            // state: while monitoring, only Pause is offered; otherwise only
                            // Start.
                            if (SystemSettings.IsMonitoring)
                            {
                                // For example, IsMonitoring true gives Start off and Pause on,
                                // without any privilege check.
                                barMonitorStart.IsEnabled = false;
                                barMonitorPause.IsEnabled = true;
                            }
                            else
                            {
                                barMonitorStart.IsEnabled = true;
                                barMonitorPause.IsEnabled = false;
                            }
                            // Nodes "41" to "43" pass false, while the visual-map nodes "44" and
                            // "45" pass true.
                            ShowRealTimeMonitoringRibbonPageGroup(false);
                            return;
                        }

                    // Node "42" behaves like "41" except for the read-transaction option.
                    case "42":
                        {
                            barShowReadCameraVideoOptions.IsEnabled = false;
                            barShowMonitoringScreenOptions.IsEnabled = false;
                            barShowDoorMonitoringAnalyticsOptions.IsEnabled = false;
                            barShowFaceRecognitioOptions.IsEnabled = false;

                            barMonitoringBRASARIXRealTimeTracking.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.BRASARIX;
                            barDashboardHealthScreening.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.HealthScreening;
                            // Same Start/Pause rule as node "41", read from the current global
                            // monitoring state at the moment of selection.
                            if (SystemSettings.IsMonitoring)
                            {
                                barMonitorStart.IsEnabled = false;
                                barMonitorPause.IsEnabled = true;
                            }
                            else
                            {
                                barMonitorStart.IsEnabled = true;
                                barMonitorPause.IsEnabled = false;
                            }
                            ShowRealTimeMonitoringRibbonPageGroup(false);
                            return;
                        }

                    // Node "43" produces exactly the same state as node "42".
                    case "43":
                        {
                            barShowReadCameraVideoOptions.IsEnabled = false;
                            barShowMonitoringScreenOptions.IsEnabled = false;
                            barShowDoorMonitoringAnalyticsOptions.IsEnabled = false;
                            barShowFaceRecognitioOptions.IsEnabled = false;

                            barMonitoringBRASARIXRealTimeTracking.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.BRASARIX;
                            barDashboardHealthScreening.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.HealthScreening;
                            // The Start/Pause state is fixed at selection time; a later change to
                            // IsMonitoring does not update these buttons until this method runs
                            // again.
                            if (SystemSettings.IsMonitoring)
                            {
                                barMonitorStart.IsEnabled = false;
                                barMonitorPause.IsEnabled = true;
                            }
                            else
                            {
                                barMonitorStart.IsEnabled = true;
                                barMonitorPause.IsEnabled = false;
                            }
                            ShowRealTimeMonitoringRibbonPageGroup(false);
                            return;
                        }

                    // Nodes "44" and "45" are the only ones that touch the visual-map add and
                    // remove commands.
                    case "44":
                        {
                            // Node "44" can add a visual map and node "45" can remove one; neither
                            // offers both.
                            barShowVisualMapSwitchingScreenOptions.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.AddVisualMap;
                            barRemoveVisualMap.IsEnabled = false;
                            barShowReadCameraVideoOptions.IsEnabled = false;
                            barShowMonitoringScreenOptions.IsEnabled = false;
                            barShowDoorMonitoringAnalyticsOptions.IsEnabled = false;
                            barShowFaceRecognitioOptions.IsEnabled = false;

                            // The privilege-driven monitoring commands are the same as on nodes
                            // "41" to "43".
                            barMonitoringBRASARIXRealTimeTracking.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.BRASARIX;
                            barDashboardHealthScreening.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.HealthScreening;
                            if (SystemSettings.IsMonitoring)
                            {
                                barMonitorStart.IsEnabled = false;
                                barMonitorPause.IsEnabled = true;
                            }
                            else
                            {
                                barMonitorStart.IsEnabled = true;
                                barMonitorPause.IsEnabled = false;
                            }
                            ShowRealTimeMonitoringRibbonPageGroup(true);
                            return;
                        }

                    // Node "45" mirrors "44", with remove offered instead of add.
                    case "45":
                        {
                            barShowVisualMapSwitchingScreenOptions.IsEnabled = false;
                            // Follows RemoveVisualMap alone. For example, AddVisualMap true has no
                            // effect on this node.
                            barRemoveVisualMap.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.RemoveVisualMap;
                            barShowReadCameraVideoOptions.IsEnabled = false;
                            barShowMonitoringScreenOptions.IsEnabled = false;
                            barShowDoorMonitoringAnalyticsOptions.IsEnabled = false;
                            barShowFaceRecognitioOptions.IsEnabled = false;

                            barMonitoringBRASARIXRealTimeTracking.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.BRASARIX;
                            barDashboardHealthScreening.IsEnabled = AppLib.IngressLib.UserPrivilege.Monitoring.HealthScreening;
                            if (SystemSettings.IsMonitoring)
                            {
                                barMonitorStart.IsEnabled = false;
                                barMonitorPause.IsEnabled = true;
                            }
                            else
                            {
                                barMonitorStart.IsEnabled = true;
                                barMonitorPause.IsEnabled = false;
                            }
                            ShowRealTimeMonitoringRibbonPageGroup(true);
                            return;
                        }

                    case "46":
                        {
                            // Node "46" leaves everything as the initial reset set it, all
                            // disabled.
                            return;
                        }
                    // User cases write only the user commands. Each of "70", "71" and "72" returns
                    // at its end.
                    case "70":
                        {
                            // Key "0" is the user root. A UserRoleDepartment of exactly "0" marks
                            // an operator not limited to departments; only that operator gets
                            // department and user creation commands at the root.
                            if (selectedNodeKey == "0")
                            {
                                // For example, role "0" with AddDepartment true enables Detail,
                                // while role "3,5" keeps Detail off even with the privilege.
                                barUserDetail.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.AddDepartment;
                                // Remove is never offered at the root, whatever the role or
                                // privilege.
                                barUserRemove.IsEnabled = false;
                                barUserAdd.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.AddUser;
                                barUserDownload.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.DownloadUser;
                                barUserImport.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.ImportFromFile;
                                barUserBatchCreateUser.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.BatchCreateUser;
                                barUserReadUserFromUSB.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.ReadUserFromUSB;
                                barUserImportFromUBS.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.ImportFromUBS;
                                barUserImportFromAD.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.ImportFromAD;
                            }
                            else
                            {
                                // Below the root, creation and import commands follow their
                                // privileges alone, without the role "0" check used at the root.
                                // For example, role "3,5" with AddUser true enables Add here.
                                barUserAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.User.AddUser;
                                barUserDownload.IsEnabled = AppLib.IngressLib.UserPrivilege.User.DownloadUser;
                                barUserImport.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ImportFromFile;
                                barUserBatchCreateUser.IsEnabled = AppLib.IngressLib.UserPrivilege.User.BatchCreateUser;
                                barUserReadUserFromUSB.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ReadUserFromUSB;
                                barUserImportFromUBS.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ImportFromUBS;
                                barUserImportFromAD.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ImportFromAD;
                                // Whether the key names an existing department is checked with the
                                // flag true here and false below; the result chooses which Detail
                                // and Remove rules apply.
                                if (clsFuncs.IsDepartmentExist(clsCommon.ToInt(selectedNodeKey), true))
                                {
                                    // When the first existence check passes, Detail follows
                                    // AddDepartment alone, but Remove still needs role "0".
                                    barUserDetail.IsEnabled = AppLib.IngressLib.UserPrivilege.User.AddDepartment;
                                    barUserRemove.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.RemoveDepartment;
                                }
                                else
                                {
                                    // This is only the starting value; the loop below can replace
                                    // it when the key is listed in the operator's departments.
                                    barUserDetail.IsEnabled = SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.AddDepartment;
                                    // UserRoleDepartment is a comma-separated list of department
                                    // keys. If the selected key equals one entry, Detail follows
                                    // the AddDepartment privilege alone. Entries are compared
                                    // exactly, so a space after a comma stops the match; for
                                    // example "3, 5" matches key "3" but not "5".
                                    var userDepartment = SystemSettings.UserRoleDepartment.Split(',');
                                    // The loop does not stop at a match, and a repeated entry only
                                    // assigns the same value again. For example, role "3,5" with
                                    // key "5" matches the second entry and sets Detail from
                                    // AddDepartment.
                                    foreach (var item in userDepartment)
                                    {
                                        // Ordinal string equality is used, so "05" does not match
                                        // key "5".
                                        if (selectedNodeKey == item)
                                        {
                                            barUserDetail.IsEnabled = AppLib.IngressLib.UserPrivilege.User.AddDepartment;
                                        }
                                    }
                                    // Remove follows the privilege alone when the second existence
                                    // check passes; otherwise it needs the unrestricted role "0"
                                    // as well.
                                    barUserRemove.IsEnabled = clsFuncs.IsDepartmentExist(clsCommon.ToInt(selectedNodeKey), false) ? AppLib.IngressLib.UserPrivilege.User.RemoveDepartment : SystemSettings.UserRoleDepartment == "0" && AppLib.IngressLib.UserPrivilege.User.RemoveDepartment;
                                }
                            }

                            // These commands apply to every node under "70" regardless of which
                            // branch above ran.
                            barUserRemoveCurrentUser.IsEnabled = AppLib.IngressLib.UserPrivilege.User.RemoveCurrentUser;
                            // Removing users, uploading, exporting, searching, scheduling and
                            // viewing apply to department and root nodes alike.
                            barUserRemoveDeviceUser.IsEnabled = AppLib.IngressLib.UserPrivilege.User.RemoveDeviceUser;
                            barUserUpload.IsEnabled = AppLib.IngressLib.UserPrivilege.User.UploadUser;
                            barUserExport.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ExportUser;
                            barUserExportUserToUSB.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ExportUserToUSB;
                            barUserSearch.IsEnabled = AppLib.IngressLib.UserPrivilege.User.Search;
                            barUserUserSchedular.IsEnabled = AppLib.IngressLib.UserPrivilege.User.UserSchedular;
                            barUserView.IsEnabled = AppLib.IngressLib.UserPrivilege.User.View;
                            // Batch Update User follows its privilege on nodes "70" and "71" only;
                            // node "72" forces it off.
                            _bbiBatchUpdateUser.IsEnabled = AppLib.IngressLib.UserPrivilege.User.BatchUpdateUser;
                            // The finger template menu is on when either register or verify is
                            // allowed; its two sub-items follow their own privilege.
                            barUserFingerTemplate.IsEnabled = AppLib.IngressLib.UserPrivilege.User.RegisterFP || AppLib.IngressLib.UserPrivilege.User.VerifyFP;
                            barUserRegisterFingerTemplate.IsEnabled = AppLib.IngressLib.UserPrivilege.User.RegisterFP;
                            barUserVerifyFingerTemplate.IsEnabled = AppLib.IngressLib.UserPrivilege.User.VerifyFP;
                            // Cloud upload follows UploadUserTA, the same privilege name pattern
                            // as device TA upload.
                            barUserUploadUserCloud.IsEnabled = AppLib.IngressLib.UserPrivilege.User.UploadUserTA;
                            // Export-to-file is on when either USB read or USB export is allowed.
                            barUserExportToFile.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ReadUserFromUSB || AppLib.IngressLib.UserPrivilege.User.ExportUserToUSB;
                            return;
                        }

                    // Node "71" keeps the per-user commands that node "70" grants; the two lists
                    // have to be kept in step when either changes.
                    case "71":
                        {
                            // A user node "71" cannot create or import users or edit departments,
                            // but keeps the per-user commands.
                            barUserAdd.IsEnabled = false;
                            barUserDownload.IsEnabled = false;
                            barUserImport.IsEnabled = false;
                            barUserBatchCreateUser.IsEnabled = false;
                            barUserReadUserFromUSB.IsEnabled = false;
                            barUserImportFromUBS.IsEnabled = false;
                            barUserImportFromAD.IsEnabled = false;

                            // Same privilege mapping as the shared tail of case "70".
                            barUserRemoveCurrentUser.IsEnabled = AppLib.IngressLib.UserPrivilege.User.RemoveCurrentUser;
                            barUserRemoveDeviceUser.IsEnabled = AppLib.IngressLib.UserPrivilege.User.RemoveDeviceUser;
                            barUserDetail.IsEnabled = false;
                            barUserRemove.IsEnabled = false;
                            barUserUpload.IsEnabled = AppLib.IngressLib.UserPrivilege.User.UploadUser;
                            barUserExport.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ExportUser;
                            barUserExportUserToUSB.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ExportUserToUSB;
                            barUserSearch.IsEnabled = AppLib.IngressLib.UserPrivilege.User.Search;
                            barUserUserSchedular.IsEnabled = AppLib.IngressLib.UserPrivilege.User.UserSchedular;
                            barUserView.IsEnabled = AppLib.IngressLib.UserPrivilege.User.View;
                            _bbiBatchUpdateUser.IsEnabled = AppLib.IngressLib.UserPrivilege.User.BatchUpdateUser;
                            // Same either-or rule as on node "70": the finger template menu is on
                            // when RegisterFP or VerifyFP is held.
                            barUserFingerTemplate.IsEnabled = AppLib.IngressLib.UserPrivilege.User.RegisterFP || AppLib.IngressLib.UserPrivilege.User.VerifyFP;
                            barUserRegisterFingerTemplate.IsEnabled= AppLib.IngressLib.UserPrivilege.User.RegisterFP;
                            barUserVerifyFingerTemplate.IsEnabled = AppLib.IngressLib.UserPrivilege.User.VerifyFP;
                            barUserUploadUserCloud.IsEnabled = AppLib.IngressLib.UserPrivilege.User.UploadUserTA;
                            barUserExportToFile.IsEnabled = AppLib.IngressLib.UserPrivilege.User.ReadUserFromUSB || AppLib.IngressLib.UserPrivilege.User.ExportUserToUSB;
                            return;
                        }

                    // Node "72" forces every user command off except the two set from privileges
                    // below.
                    case "72":
                        {
                            barUserAdd.IsEnabled = false;
                            barUserDownload.IsEnabled = false;
                            barUserImport.IsEnabled = false;
                            barUserBatchCreateUser.IsEnabled = false;
                            barUserReadUserFromUSB.IsEnabled = false;
                            barUserImportFromUBS.IsEnabled = false;
                            barUserImportFromAD.IsEnabled = false;

                            // Unlike "71", the per-user remove, upload, export and search commands
                            // are also off here.
                            barUserRemoveCurrentUser.IsEnabled = false;
                            barUserRemoveDeviceUser.IsEnabled = false;
                            barUserDetail.IsEnabled = false;
                            barUserRemove.IsEnabled = false;
                            barUserUpload.IsEnabled = false;
                            barUserExport.IsEnabled = false;
                            barUserExportUserToUSB.IsEnabled = false;
                            barUserSearch.IsEnabled = false;
                            // Node "72" leaves only the scheduler and View, each gated by its
                            // privilege.
                            barUserUserSchedular.IsEnabled = AppLib.IngressLib.UserPrivilege.User.UserSchedular;
                            barUserView.IsEnabled = AppLib.IngressLib.UserPrivilege.User.View;
                            _bbiBatchUpdateUser.IsEnabled = false;
                            barUserFingerTemplate.IsEnabled = false;
                            barUserRegisterFingerTemplate.IsEnabled = false;
                            barUserVerifyFingerTemplate.IsEnabled = false;
                            barUserUploadUserCloud.IsEnabled = false;
                            barUserExportToFile.IsEnabled = false;
                            return;
                        }

                    // Access-level cases "80" to "84" each enable only their own add, remove and
                    // transfer commands, plus data synchronisation.
                    case "80":
                        {
                            // All access-level nodes require the unrestricted department role "0";
                            // any other role disables the whole module through
                            // DisableAllBarItemByModules.
                            if (SystemSettings.UserRoleDepartment == "0")
                            {
                                barAccessLevelAddTimset.IsEnabled = false;
                                barAccessLevelRemoveTimset.IsEnabled = false;
                                barAccessLevelAddHoliday.IsEnabled = false;
                                barAccessLevelRemoveHoliday.IsEnabled = false;
                                barAccessLevelAddHolidayTimeset.IsEnabled = false;
                                barAccessLevelRemoveHolidayTimeset.IsEnabled = false;
                                barAccessLevelAddVerifyType.IsEnabled = false;
                                barAccessLevelRemoveVerifyType.IsEnabled = false;
                                // Each of nodes "80" to "84" enables at most its own transfer
                                // command; here that is TransferAccessGroup.
                                barTransferAccessGroup.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.TransferAccessGroup;
                                barTransferTimeset.IsEnabled = false;
                                barTransferHoliday.IsEnabled = false;
                                barTransferVerifyType.IsEnabled = false;

                                // Data synchronisation is offered on all of nodes "80" to "84",
                                // under the same privilege.
                                barDataSynchronize.IsEnabled = AppLib.IngressLib.UserPrivilege.DataSynchronize;
                                // API export is only ever offered on node "80", and without a
                                // privilege check.
                                barAPIExport.IsEnabled = true;
                                // Selected node id 0 is the list root, where only Add is offered;
                                // any other id is one entry, where only Remove is offered. The
                                // same rule is used in "81", "83", "84", "103", "104" and "106".
                                if (selectedNodeID == 0)
                                {
                                    // For example, selectedNodeID 0 with AddAccessGroup true gives
                                    // Add on and Remove off; id 12 gives Add off and Remove from
                                    // RemoveAccessGroup.
                                    barAccessLevelAddAccessGroup.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.AddAccessGroup;
                                    barAccessLevelRemoveAccessGroup.IsEnabled = false;
                                }
                                else
                                {
                                    barAccessLevelAddAccessGroup.IsEnabled = false;
                                    barAccessLevelRemoveAccessGroup.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.RemoveAccessGroup;
                                }
                            }
                            else
                            {
                                // Each access-level case passes its own kind text as the module
                                // argument.
                                DisableAllBarItemByModules("80");
                            }
                            return;
                        }

                    // Node "81" handles timesets: add at the list root, remove on a single entry.
                    case "81":
                        {
                            if (SystemSettings.UserRoleDepartment == "0")
                            {
                                barAccessLevelAddAccessGroup.IsEnabled = false;
                                barAccessLevelRemoveAccessGroup.IsEnabled = false;
                                barAccessLevelAddHoliday.IsEnabled = false;
                                barAccessLevelRemoveHoliday.IsEnabled = false;
                                barAccessLevelRemoveHolidayTimeset.IsEnabled = false;
                                barAccessLevelAddVerifyType.IsEnabled = false;
                                barAccessLevelRemoveVerifyType.IsEnabled = false;
                                barTransferAccessGroup.IsEnabled = false;
                                // TransferTimeset is offered on both node "81" and node "82".
                                barTransferTimeset.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.TransferTimeset;
                                barTransferHoliday.IsEnabled = false;
                                barTransferVerifyType.IsEnabled = false;
                                barDataSynchronize.IsEnabled = AppLib.IngressLib.UserPrivilege.DataSynchronize;
                                // API export is forced off on every access-level node except "80".
                                barAPIExport.IsEnabled = false;
                                if (selectedNodeID == 0)
                                {
                                    // For example, id 0 with AddTimeset and AddHolidayTimeset true
                                    // enables both add commands and leaves Remove off.
                                    barAccessLevelAddTimset.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.AddTimeset;
                                    // Holiday timesets are added from node "81" and removed from
                                    // node "82".
                                    barAccessLevelAddHolidayTimeset.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.AddHolidayTimeset;
                                    barAccessLevelRemoveTimset.IsEnabled = false;
                                }
                                else
                                {
                                    barAccessLevelAddTimset.IsEnabled = false;
                                    // On a single timeset, adding a holiday timeset is off as well
                                    // as adding a timeset.
                                    barAccessLevelAddHolidayTimeset.IsEnabled = false;
                                    barAccessLevelRemoveTimset.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.RemoveTimeset;
                                }
                            }
                            else
                            {
                                DisableAllBarItemByModules("81");
                            }
                            return;
                        }

                    // Node "82" has no root-versus-entry split: Remove Holiday Timeset follows its
                    // privilege whatever selectedNodeID is.
                    case "82":
                        {
                            if (SystemSettings.UserRoleDepartment == "0")
                            {
                                barAccessLevelAddAccessGroup.IsEnabled = false;
                                barAccessLevelRemoveAccessGroup.IsEnabled = false;
                                barAccessLevelAddTimset.IsEnabled = false;
                                barAccessLevelRemoveTimset.IsEnabled = false;
                                barAccessLevelAddHoliday.IsEnabled = false;
                                barAccessLevelRemoveHoliday.IsEnabled = false;
                                barAccessLevelAddVerifyType.IsEnabled = false;
                                barAccessLevelRemoveVerifyType.IsEnabled = false;
                                barAccessLevelAddHolidayTimeset.IsEnabled = false;
                                barAccessLevelRemoveHolidayTimeset.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.RemoveHolidayTimeset;
                                barTransferAccessGroup.IsEnabled = false;
                                barTransferTimeset.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.TransferTimeset;
                                barTransferHoliday.IsEnabled = false;
                                barTransferVerifyType.IsEnabled = false;
                                barDataSynchronize.IsEnabled = AppLib.IngressLib.UserPrivilege.DataSynchronize;
                                barAPIExport.IsEnabled = false;
                            }
                            else
                            {
                                DisableAllBarItemByModules("82");
                            }
                            return;
                        }

                    // Node "83" handles holidays with the same root-versus-entry rule as the other
                    // list nodes.
                    case "83":
                        {
                            if (SystemSettings.UserRoleDepartment == "0")
                            {
                                barAccessLevelAddAccessGroup.IsEnabled = false;
                                barAccessLevelRemoveAccessGroup.IsEnabled = false;
                                barAccessLevelAddTimset.IsEnabled = false;
                                barAccessLevelRemoveTimset.IsEnabled = false;
                                barAccessLevelAddHolidayTimeset.IsEnabled = false;
                                barAccessLevelRemoveHolidayTimeset.IsEnabled = false;
                                barAccessLevelAddVerifyType.IsEnabled = false;
                                barAccessLevelRemoveVerifyType.IsEnabled = false;
                                barTransferAccessGroup.IsEnabled = false;
                                barTransferTimeset.IsEnabled = false;
                                // Holiday transfer is offered only on node "83".
                                barTransferHoliday.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.TransferHoliday;
                                barTransferVerifyType.IsEnabled = false;
                                barDataSynchronize.IsEnabled = AppLib.IngressLib.UserPrivilege.DataSynchronize;
                                barAPIExport.IsEnabled = false;
                                if (selectedNodeID == 0)
                                {
                                    barAccessLevelAddHoliday.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.AddHoliday;
                                    barAccessLevelRemoveHoliday.IsEnabled = false;
                                }
                                else
                                {
                                    barAccessLevelAddHoliday.IsEnabled = false;
                                    barAccessLevelRemoveHoliday.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.RemoveHoliday;
                                }
                            }
                            else
                            {
                                DisableAllBarItemByModules("83");
                            }
                            return;
                        }

                    // Node "84" handles verify types, again adding at the root and removing on an
                    // entry.
                    case "84":
                        {
                            if (SystemSettings.UserRoleDepartment == "0")
                            {
                                barAccessLevelAddAccessGroup.IsEnabled = false;
                                barAccessLevelRemoveAccessGroup.IsEnabled = false;
                                barAccessLevelAddTimset.IsEnabled = false;
                                barAccessLevelRemoveTimset.IsEnabled = false;
                                barAccessLevelAddHoliday.IsEnabled = false;
                                barAccessLevelRemoveHoliday.IsEnabled = false;
                                barAccessLevelAddHolidayTimeset.IsEnabled = false;
                                barAccessLevelRemoveHolidayTimeset.IsEnabled = false;
                                barTransferAccessGroup.IsEnabled = false;
                                barTransferTimeset.IsEnabled = false;
                                barTransferHoliday.IsEnabled = false;
                                // Verify-type transfer is offered only on node "84".
                                barTransferVerifyType.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.TransferVerifyType;
                                barDataSynchronize.IsEnabled = AppLib.IngressLib.UserPrivilege.DataSynchronize;
                                barAPIExport.IsEnabled = false;
                                if (selectedNodeID == 0)
                                {
                                    barAccessLevelAddVerifyType.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.AddVerifyType;
                                    barAccessLevelRemoveVerifyType.IsEnabled = false;
                                }
                                else
                                {
                                    barAccessLevelAddVerifyType.IsEnabled = false;
                                    barAccessLevelRemoveVerifyType.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.RemoveVerifyType;
                                }
                            }
                            else
                            {
                                DisableAllBarItemByModules("84");
                            }
                            return;
                        }

                    // Attendance cases "100" to "107" all start with a module reset using their
                    // own kind text.
                    case "100":
                        {
                            // Attendance nodes first disable their module, then enable the few
                            // commands the node allows.
                            DisableAllBarItemByModules("100");
                            // Node "100" offers only editing a user's duty planner.
                            barAttendanceRosterEditUserDuty.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.EditUserDutyPlanner;
                            // Nothing follows the switch inside the try, so break and return end
                            // the method the same way.
                            break;
                        }

                    // Node "101" offers the daily attendance and payroll reports, viewing the
                    // template and importing transaction logs, each under its own privilege.
                    case "101":
                        {
                            DisableAllBarItemByModules("101");
                            barAttendanceReportAttendanceDaily.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ExportAttendance;
                            barAttendanceReportPayroll.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ExportPayroll;
                            barAttendanceTransactionViewTemplate.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.TemplateConfiguration_View;
                            // For example, ImportTransactionLog true with ExportPayroll false
                            // enables Import but leaves the payroll report off.
                            barAttendanceTransactionImport.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ImportTransactionLog;
                            break;
                        }

                    case "102":
                        {
                            // Nodes "102" and "107" only disable their module and enable nothing.
                            DisableAllBarItemByModules("102");
                            return;
                        }

                    // Node "103" handles public holidays with the root-versus-entry rule.
                    case "103":
                        {
                            DisableAllBarItemByModules("103");
                            if (selectedNodeID == 0)
                            {
                                // The public holiday commands check the clocking-schedule
                                // privileges, not a holiday privilege.
                                barAttendancePublicHolidayAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.AddClockingSchedule;
                                // At the root, Remove is always off; on an entry, Add is always
                                // off.
                                barAttendancePublicHolidayRemove.IsEnabled = false;
                            }
                            else
                            {
                                barAttendancePublicHolidayAdd.IsEnabled = false;
                                barAttendancePublicHolidayRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.RemoveClockingSchedule;
                            }
                            break;
                        }

                    // Node "104" handles rosters; batch update is set before the id split, so the
                    // split does not change it.
                    case "104":
                        {
                            DisableAllBarItemByModules("104");
                            // Batch roster update is offered at the root and on single rosters
                            // alike.
                            barAttendanceRosterUpdate.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.BatchUpdateRoster;
                            if (selectedNodeID == 0)
                            {
                                // For example, id 0 with AddRoster true enables Add; id 9 with
                                // RemoveRoster true enables Remove instead.
                                barAttendanceRosterAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.AddRoster;
                                barAttendanceRosterRemove.IsEnabled = false;
                            }
                            else
                            {
                                barAttendanceRosterAdd.IsEnabled = false;
                                barAttendanceRosterRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.RemoveRoster;
                            }
                            break;
                        }

                    // Node "105" offers exporting and purging audit data, each under its own
                    // privilege.
                    case "105":
                        {
                            DisableAllBarItemByModules("105");
                            // For example, ExportAuditData true with PurgeAuditData false enables
                            // export only.
                            barAttendanceExportAuditData.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.ExportAuditData;
                            barAttendancePurgeAuditData.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.PurgeAuditData;
                            break;
                        }

                    // Node "106" handles pay classes with the same root-versus-entry rule.
                    case "106":
                        {
                            DisableAllBarItemByModules("106");
                            if (selectedNodeID == 0)
                            {
                                // At the root only Add can be on; Remove is forced off.
                                barAttendancePayClassAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.AddPayClass;
                                barAttendancePayClassRemove.IsEnabled = false;
                            }
                            else
                            {
                                barAttendancePayClassAdd.IsEnabled = false;
                                barAttendancePayClassRemove.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.RemovePayClass;
                            }
                            break;
                        }

                    case "107":
                        {
                            DisableAllBarItemByModules("107");
                            return;
                        }

                    // A kind text that matches no label, including a null result from ToString,
                    // comes here.
                    default:
                        {
                            // An unknown node kind disables everything again; the reset at the
                            // start has already done this.
                            DisableAllBarItem();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Disabling again here undoes any commands a case had already turned on before the
                // exception was thrown, such as an add command set before a failing Tag read.
                DisableAllBarItem();
                // Only the message is logged, not the stack trace.
                clsFuncs.WriteErrorLog("ERROR", "ShowTreeNodeBarItem", "ShowTreeNodeBarItem", ex.Message);
            }
        }
    }
}
