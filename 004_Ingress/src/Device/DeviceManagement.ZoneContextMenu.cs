/*
 * Builds the fourteen right-click menus of the zone tree: root, parent nodes, each zone kind,
 * device nodes and the multi-card nodes. Labels and privilege flags are read once per call, and
 * each flag is baked into a menu item's enabled state. Changing a UserPrivilege value therefore
 * has no effect on the menus until this method runs again. Every menu gets the same fourteen
 * entries, ten items and four separators, so Add Zone sits at index 0, Remove Device at 4, Rename
 * at 12 and Refresh at 13 in all of them. The method sets only items and flags; it does not choose
 * which node shows which menu.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Device
{
    public partial class DeviceManagement : UserControl
    {
        /// <summary>
        /// Builds every right-click menu for the zone tree. All menus hold the same 13 items plus
        /// separators, in the same order: add/remove zone, add/remove device, add/remove user
        /// group, add/remove combination group, rename, refresh. Only the enabled flags differ, so
        /// an item keeps the same position whatever node is clicked. Keep this order and these
        /// handlers in step across all menus when adding an item.
        /// </summary>
        protected void PopulateContextMenu_Zone()
        {
            // Labels are looked up on every call, so rebuilding the menus after a language change
            // shows the new texts. The keys are not sequential; remove combination group uses
            // 090223.
            string addZone = AppLib.lib.clsFuncs.PopulateMultilangual("090188");
            // Each label is looked up once and reused by all fourteen menus, so one call makes ten
            // lookups.
            string removeZone = AppLib.lib.clsFuncs.PopulateMultilangual("090189");
            string addDevice = AppLib.lib.clsFuncs.PopulateMultilangual("090190");
            string removeDevice = AppLib.lib.clsFuncs.PopulateMultilangual("090191");
            string rename = AppLib.lib.clsFuncs.PopulateMultilangual("090195");
            string refresh = AppLib.lib.clsFuncs.PopulateMultilangual("090197");
            string addUserGroup = AppLib.lib.clsFuncs.PopulateMultilangual("090193");
            string removeUserGroup = AppLib.lib.clsFuncs.PopulateMultilangual("090194");
            string addCombinationGroup = AppLib.lib.clsFuncs.PopulateMultilangual("090196");
            string removeCombinationGroup = AppLib.lib.clsFuncs.PopulateMultilangual("090223");

            // The null check on cmsInitialNodeZone stands for all fourteen menus, since they are
            // only ever created together in this block. A later call reuses the same menu objects,
            // so anything already holding them sees the rebuilt items.
            if (cmsInitialNodeZone == null)
            {
                // Until the first call, all fourteen fields are null; anything that reads them
                // earlier gets null rather than an empty menu.
                cmsInitialNodeZone = new ContextMenu();
                cmsZone_Parent_Add = new ContextMenu();
                cmsZone_Parent_DisableAdd = new ContextMenu();
                cmsZone_Antipassback = new ContextMenu();
                cmsZone_FireAlarm = new ContextMenu();
                cmsZone_Interlocking = new ContextMenu();
                cmsDevice_Remove = new ContextMenu();
                cmsDevice_DisableRemove = new ContextMenu();
                cmsZone_Multicard = new ContextMenu();
                cmsZone_Multicard_UserGroupParent = new ContextMenu();
                cmsZone_Multicard_CombinationParent = new ContextMenu();
                cmsZone_Multicard_UserGroup = new ContextMenu();
                cmsZone_Multicard_Combination = new ContextMenu();
                cmsZone_FirstCardUnlock = new ContextMenu();
            }
            else
            {
                // Items must be cleared before refilling; otherwise each rebuild appends a second
                // full set. Rebuilding is also how changed privilege flags and language texts get
                // picked up.
                cmsInitialNodeZone.Items.Clear();
                cmsZone_Parent_Add.Items.Clear();
                cmsZone_Parent_DisableAdd.Items.Clear();
                cmsZone_Antipassback.Items.Clear();
                cmsZone_FireAlarm.Items.Clear();
                cmsZone_Interlocking.Items.Clear();
                cmsDevice_Remove.Items.Clear();
                cmsDevice_DisableRemove.Items.Clear();
                cmsZone_Multicard.Items.Clear();
                cmsZone_Multicard_UserGroupParent.Items.Clear();
                cmsZone_Multicard_CombinationParent.Items.Clear();
                cmsZone_Multicard_UserGroup.Items.Clear();
                cmsZone_Multicard_Combination.Items.Clear();
                // After this block all fourteen menus are empty, so the sections below are the
                // whole of each menu's content.
                cmsZone_FirstCardUnlock.Items.Clear();
            }

            // Add Zone on the root node is enabled if the operator may add any of the four zone
            // kinds: anti-passback, interlocking, fire alarm or first-card unlock. The nested
            // ternary is just an OR of the four flags. This item uses ZoneInitNodeAddZone_Click,
            // unlike ZoneAddZone_Click used by every other menu, so the root node has its own add
            // handler.
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneInitNodeAddZone_Click, (UserPrivilege.Device.Zone.Antipassback_Add || UserPrivilege.Device.Zone.Interlocking_Add || UserPrivilege.Device.Zone.FireAlarm_Add) ? true : (UserPrivilege.Device.Zone.FirstCardUnlock_Add) ? true : false));
            // On the root node, only Add Zone can be enabled, apart from Refresh; Remove Zone
            // through Rename are all passed false.
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsInitialNodeZone.Items.Add(new Separator());
            // Add Device is off on the root, so devices are added only through a zone-kind menu
            // whose AddDevice privilege is held.
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsInitialNodeZone.Items.Add(new Separator());
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsInitialNodeZone.Items.Add(new Separator());
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsInitialNodeZone.Items.Add(new Separator());
            // Passed false, so the root node never offers rename.
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, false));
            // Refresh is enabled in every menu regardless of privileges.
            cmsInitialNodeZone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));


            // Add Zone is enabled here with no privilege check. This menu is meant for a parent
            // node where adding is allowed, and whatever picks this menu over
            // cmsZone_Parent_DisableAdd decides that.
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, true));
            // Remove Zone stays off on a parent node even while Add Zone is on; removal is offered
            // only from the per-kind zone menus.
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsZone_Parent_Add.Items.Add(new Separator());
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Parent_Add.Items.Add(new Separator());
            // No group items are enabled on a parent node; user and combination groups are handled
            // only in the multi-card menus.
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_Parent_Add.Items.Add(new Separator());
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_Parent_Add.Items.Add(new Separator());
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, false));
            cmsZone_Parent_Add.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));


            // Same layout as cmsZone_Parent_Add, but everything except Refresh is disabled.
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(new Separator());
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(new Separator());
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(new Separator());
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(new Separator());
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, false));
            cmsZone_Parent_DisableAdd.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));


            // On an anti-passback zone, remove zone, add device and rename each follow their own
            // anti-passback privilege. Remove device stays disabled here and is offered from the
            // device menus instead.
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            // Example: an operator holding Antipassback_Remove but not Antipassback_Edit sees
            // Remove Zone enabled and Rename greyed on an anti-passback zone.
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, UserPrivilege.Device.Zone.Antipassback_Remove));
            cmsZone_Antipassback.Items.Add(new Separator());
            // This reads Antipassback_AddDevice, a different flag from the Antipassback_Add that
            // feeds the root's Add Zone, so an operator can be allowed one without the other.
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, UserPrivilege.Device.Zone.Antipassback_AddDevice));
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Antipassback.Items.Add(new Separator());
            // User group and combination group items are fixed off in the anti-passback,
            // interlocking and fire alarm menus.
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_Antipassback.Items.Add(new Separator());
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_Antipassback.Items.Add(new Separator());
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, UserPrivilege.Device.Zone.Antipassback_Edit));
            cmsZone_Antipassback.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));


            // Same rule as the anti-passback menu, using the interlocking privileges.
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            // Only interlocking flags are read here; holding an anti-passback or fire alarm
            // privilege does not enable anything in this menu.
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, UserPrivilege.Device.Zone.Interlocking_Remove));
            cmsZone_Interlocking.Items.Add(new Separator());
            // Interlocking_AddDevice decides Add Device on its own; Interlocking_Add, used for the
            // root menu, plays no part here.
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, UserPrivilege.Device.Zone.Interlocking_AddDevice));
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Interlocking.Items.Add(new Separator());
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_Interlocking.Items.Add(new Separator());
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_Interlocking.Items.Add(new Separator());
            // Rename follows Interlocking_Edit alone, independent of the remove and add-device
            // flags above.
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, UserPrivilege.Device.Zone.Interlocking_Edit));
            cmsZone_Interlocking.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));


            // Same rule as the anti-passback menu, using the fire alarm privileges.
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            // FireAlarm_Remove alone decides whether a fire alarm zone can be removed from its
            // menu.
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, UserPrivilege.Device.Zone.FireAlarm_Remove));
            cmsZone_FireAlarm.Items.Add(new Separator());
            // FireAlarm_AddDevice enables adding devices to a fire alarm zone, in the same slot as
            // the other kinds' add-device flags.
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, UserPrivilege.Device.Zone.FireAlarm_AddDevice));
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_FireAlarm.Items.Add(new Separator());
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_FireAlarm.Items.Add(new Separator());
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_FireAlarm.Items.Add(new Separator());
            // FireAlarm_Edit alone decides rename for a fire alarm zone.
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, UserPrivilege.Device.Zone.FireAlarm_Edit));
            cmsZone_FireAlarm.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));

            //cmsZone_FirstCardUnlock
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            // Unlike the other zone kinds, a first-card unlock zone never enables Add Device here;
            // only remove zone and rename follow privileges.
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, UserPrivilege.Device.Zone.FirstCardUnlock_Remove));
            cmsZone_FirstCardUnlock.Items.Add(new Separator());
            // Passed false whatever first-card unlock privileges the operator holds; no flag is
            // read for this slot.
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_FirstCardUnlock.Items.Add(new Separator());
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_FirstCardUnlock.Items.Add(new Separator());
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_FirstCardUnlock.Items.Add(new Separator());
            // FirstCardUnlock_Edit alone decides rename, and FirstCardUnlock_Remove above decides
            // removal; the two are independent.
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, UserPrivilege.Device.Zone.FirstCardUnlock_Edit));
            cmsZone_FirstCardUnlock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));

            // Remove Device is always enabled in this menu, with no privilege flag read here.
            // Whether a device node gets this menu or cmsDevice_DisableRemove is decided where the
            // menu is assigned.
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsDevice_Remove.Items.Add(new Separator());
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, true));
            cmsDevice_Remove.Items.Add(new Separator());
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsDevice_Remove.Items.Add(new Separator());
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsDevice_Remove.Items.Add(new Separator());
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, false));
            cmsDevice_Remove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));


            // Device menu with every action except Refresh disabled.
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsDevice_DisableRemove.Items.Add(new Separator());
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsDevice_DisableRemove.Items.Add(new Separator());
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsDevice_DisableRemove.Items.Add(new Separator());
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsDevice_DisableRemove.Items.Add(new Separator());
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, false));
            cmsDevice_DisableRemove.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));

            // The multi-card node itself offers only Refresh. Groups are added from the user group
            // and combination parent nodes below it.
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsZone_Multicard.Items.Add(new Separator());
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Multicard.Items.Add(new Separator());
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_Multicard.Items.Add(new Separator());
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_Multicard.Items.Add(new Separator());
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, false));
            cmsZone_Multicard.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));

            // In the user group parent menu, index 6, Add User Group, is the only slot that reads
            // a privilege; everything else is fixed.
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsZone_Multicard_UserGroupParent.Items.Add(new Separator());
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Multicard_UserGroupParent.Items.Add(new Separator());
            // Add User Group is the only gated item on the user group parent node.
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, UserPrivilege.Device.Zone.MultiCardUserGroup_Add));
            // Removing a user group is offered only from cmsZone_Multicard_UserGroup, where it
            // follows MultiCardUserGroup_Remove.
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_Multicard_UserGroupParent.Items.Add(new Separator());
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_Multicard_UserGroupParent.Items.Add(new Separator());
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, false));
            cmsZone_Multicard_UserGroupParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));

            // Mirrors the user group parent menu, with the gated slot moved from index 6 to index
            // 9.
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsZone_Multicard_CombinationParent.Items.Add(new Separator());
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Multicard_CombinationParent.Items.Add(new Separator());
            // User group items stay off under the combination parent, keeping the two multi-card
            // branches apart.
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_Multicard_CombinationParent.Items.Add(new Separator());
            // Add Combination Group is the only gated item on the combination parent node.
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, UserPrivilege.Device.Zone.MultiCardCombinationGroup_Add));
            // Removing a combination group is offered only from cmsZone_Multicard_Combination,
            // gated there by MultiCardCombinationGroup_Remove.
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_Multicard_CombinationParent.Items.Add(new Separator());
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, false));
            cmsZone_Multicard_CombinationParent.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));

            // Add User Group at index 6 is off on a single user group, so adding is possible only
            // from the user group parent node.
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsZone_Multicard_UserGroup.Items.Add(new Separator());
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Multicard_UserGroup.Items.Add(new Separator());
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            // On a single user group, remove and rename follow their multi-card user group
            // privileges.
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, UserPrivilege.Device.Zone.MultiCardUserGroup_Remove));
            cmsZone_Multicard_UserGroup.Items.Add(new Separator());
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, false));
            cmsZone_Multicard_UserGroup.Items.Add(new Separator());
            // Rename on a user group follows MultiCardUserGroup_Edit, independent of the remove
            // flag just above.
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, UserPrivilege.Device.Zone.MultiCardUserGroup_Edit));
            cmsZone_Multicard_UserGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));

            // Add Combination Group at index 9 is off on a single combination group, so adding is
            // possible only from the combination parent node.
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addZone, ZoneAddZone_Click, false));
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeZone, ZoneRemoveZone_Click, false));
            cmsZone_Multicard_Combination.Items.Add(new Separator());
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addDevice, ZoneAddDevice_Click, false));
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeDevice, ZoneRemoveDevice_Click, false));
            cmsZone_Multicard_Combination.Items.Add(new Separator());
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addUserGroup, ZoneAddUserGroup_Click, false));
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeUserGroup, ZoneRemoveUserGroup_Click, false));
            cmsZone_Multicard_Combination.Items.Add(new Separator());
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(addCombinationGroup, ZoneAddCombinatioGroup_Click, false));
            // On a single combination group, remove and rename follow their multi-card combination
            // group privileges.
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(removeCombinationGroup, ZoneRemoveCombinationGroup_Click, UserPrivilege.Device.Zone.MultiCardCombinationGroup_Remove));
            cmsZone_Multicard_Combination.Items.Add(new Separator());
            // Rename on a combination group follows MultiCardCombinationGroup_Edit; Refresh,
            // enabled, closes this menu at index 13 like every other.
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(rename, Rename_Click, UserPrivilege.Device.Zone.MultiCardCombinationGroup_Edit));
            cmsZone_Multicard_Combination.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(refresh, Refresh_Click, true));
        }
    }
}
