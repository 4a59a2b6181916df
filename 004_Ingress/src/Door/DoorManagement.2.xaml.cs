namespace Ingress.Door
{
    using System.Windows.Controls;
    using AppLib;

    public partial class DoorManagement : UserControl
    {
        /// <summary>
        /// Builds the right-click menu for every node type of the door tree. Every menu except the
        /// three schedule menus offers the same actions in the same order, so an action always sits
        /// in the same place. Only the actions that fit the node type are tied to a user privilege;
        /// the rest get a fixed flag. The method can be called again, and each call rebuilds the
        /// items from scratch.
        /// </summary>
        protected void PopulateContextMenu()
        {
            // The captions are looked up again on every call, so a rebuild picks up the current
            // language. By number: no suffix adds a door group, 2 adds a door, 3 deletes a door
            // group, 4 deletes a door, 5 adds a device, 6 deletes a device, 7 adds a camera, 8
            // deletes a camera, 9 renames, 10 refreshes. 11 to 14 add and delete schedules and
            // holiday schedules.
            string valueOrDefault = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddDoorGroup");
            string valueOrDefault2 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddDoor");
            string valueOrDefault3 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteDoorGroup");
            string valueOrDefault4 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteDoor");
            string valueOrDefault5 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddDevice");
            string valueOrDefault6 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteDevice");
            string valueOrDefault7 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddCamera");
            string valueOrDefault8 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteCamera");
            string valueOrDefault9 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.Rename");
            string valueOrDefault10 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.Refresh");
            string valueOrDefault11 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddTimezone");
            string valueOrDefault12 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteTimezone");
            string valueOrDefault13 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddHolidayTimezone");
            string valueOrDefault14 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteHolidayTimezone");

            // Only the first menu is checked because all thirteen are created together in this
            // block. A menu added later must also be created here, or the Clear and Add calls
            // below will throw a NullReferenceException on its null field.
            if (cmsInitialNode == null)
            {
                cmsInitialNode = new ContextMenu();
                cmsDoorGroup = new ContextMenu();
                cmsDoor = new ContextMenu();
                cmsFullDoor = new ContextMenu();
                cmsControllerDoor = new ContextMenu();
                cmsDevice = new ContextMenu();
                cmsKeylock = new ContextMenu();
                cmsCCTV = new ContextMenu();
                cmsControllerDevice = new ContextMenu();
                cmsDeviceSlave = new ContextMenu();
                cmsTimezoneGroup = new ContextMenu();
                cmsTimezone = new ContextMenu();
                cmsHolidayTimezone = new ContextMenu();
            }

            // The same menu objects are kept across calls and only their items are cleared.
            // Anything that already holds a reference to a menu therefore sees the rebuilt items.
            // Without these calls, each later call would append a second full set of items.
            cmsInitialNode.Items.Clear();
            cmsDoorGroup.Items.Clear();
            cmsDoor.Items.Clear();
            cmsFullDoor.Items.Clear();
            cmsControllerDoor.Items.Clear();
            cmsDevice.Items.Clear();
            cmsKeylock.Items.Clear();
            cmsCCTV.Items.Clear();
            cmsControllerDevice.Items.Clear();
            cmsDeviceSlave.Items.Clear();
            cmsTimezoneGroup.Items.Clear();
            cmsTimezone.Items.Clear();
            cmsHolidayTimezone.Items.Clear();
            // At the root node only adding a door group or a door depends on a privilege.
            // Removing, renaming and the device and camera actions get a fixed flag here, because
            // the root is not itself a group, door, device or camera.
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, IngressLib.UserPrivilege.Door.AddDoorGroup));
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsInitialNode.Items.Add(new Separator());
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, IngressLib.UserPrivilege.Door.AddDoor));
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, flag: false));
            cmsInitialNode.Items.Add(new Separator());
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, flag: false));
            cmsInitialNode.Items.Add(new Separator());
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, flag: false));
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsInitialNode.Items.Add(new Separator());
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, flag: false));
            // Refresh is passed flag: true in every menu, so it never depends on a privilege.
            cmsInitialNode.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // The door group menu ties add and remove group, add door and rename to privileges.
            // Rename uses EditDoorGroup here, while the door menus use EditDoorSetting.
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, IngressLib.UserPrivilege.Door.AddDoorGroup));
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, IngressLib.UserPrivilege.Door.RemoveDoorGroup));
            cmsDoorGroup.Items.Add(new Separator());
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, IngressLib.UserPrivilege.Door.AddDoor));
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, flag: false));
            cmsDoorGroup.Items.Add(new Separator());
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, flag: false));
            cmsDoorGroup.Items.Add(new Separator());
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, flag: false));
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsDoorGroup.Items.Add(new Separator());
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorGroup));
            cmsDoorGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // The door menu ties remove door, add device, add camera and rename to privileges. The
            // group-level actions and adding a door are fixed, because they do not apply to a
            // single door.
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, flag: false));
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsDoor.Items.Add(new Separator());
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, flag: false));
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, IngressLib.UserPrivilege.Door.RemoveDoor));
            cmsDoor.Items.Add(new Separator());
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, IngressLib.UserPrivilege.Door.AddDevice));
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, flag: false));
            cmsDoor.Items.Add(new Separator());
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, IngressLib.UserPrivilege.Door.AddIPCamera));
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsDoor.Items.Add(new Separator());
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // This menu matches the door menu, except that adding a device is fixed instead of
            // tied to the AddDevice privilege.
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, flag: false));
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsFullDoor.Items.Add(new Separator());
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, flag: false));
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, IngressLib.UserPrivilege.Door.RemoveDoor));
            cmsFullDoor.Items.Add(new Separator());
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, flag: false));
            cmsFullDoor.Items.Add(new Separator());
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, IngressLib.UserPrivilege.Door.AddIPCamera));
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsFullDoor.Items.Add(new Separator());
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsFullDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // For this door type only adding a camera and renaming depend on privileges. Even
            // removing the door is fixed.
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, flag: false));
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsControllerDoor.Items.Add(new Separator());
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, flag: false));
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, flag: false));
            cmsControllerDoor.Items.Add(new Separator());
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, flag: false));
            cmsControllerDoor.Items.Add(new Separator());
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, IngressLib.UserPrivilege.Door.AddIPCamera));
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsControllerDoor.Items.Add(new Separator());
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsControllerDoor.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // For a device only removal depends on a privilege. Renaming is fixed, unlike on the
            // controller and slave device menus.
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, flag: false));
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, flag: false));
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, flag: false));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, IngressLib.UserPrivilege.Door.RemoveDevice));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, flag: false));
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, flag: false));
            cmsDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // The key lock menu ties no action to a privilege. Everything but Refresh is fixed.
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, flag: false));
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsKeylock.Items.Add(new Separator());
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, flag: false));
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, flag: false));
            cmsKeylock.Items.Add(new Separator());
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, flag: false));
            cmsKeylock.Items.Add(new Separator());
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, flag: false));
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsKeylock.Items.Add(new Separator());
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, flag: false));
            cmsKeylock.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // For a camera only removal depends on a privilege, through RemoveIPCamera.
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, flag: false));
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsCCTV.Items.Add(new Separator());
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, flag: false));
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, flag: false));
            cmsCCTV.Items.Add(new Separator());
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, flag: false));
            cmsCCTV.Items.Add(new Separator());
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, flag: false));
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, IngressLib.UserPrivilege.Door.RemoveIPCamera));
            cmsCCTV.Items.Add(new Separator());
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, flag: false));
            cmsCCTV.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // For this device type only renaming depends on a privilege. Removal is fixed, unlike
            // on the plain device and slave menus.
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, flag: false));
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsControllerDevice.Items.Add(new Separator());
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, flag: false));
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, flag: false));
            cmsControllerDevice.Items.Add(new Separator());
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, flag: false));
            cmsControllerDevice.Items.Add(new Separator());
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, flag: false));
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsControllerDevice.Items.Add(new Separator());
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsControllerDevice.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // The slave device menu ties both removal and renaming to privileges.
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, flag: false));
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, flag: false));
            cmsDeviceSlave.Items.Add(new Separator());
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault2, AddDoor_Click, flag: false));
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, flag: false));
            cmsDeviceSlave.Items.Add(new Separator());
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault5, AddDevice_Click, flag: false));
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, IngressLib.UserPrivilege.Door.RemoveDevice));
            cmsDeviceSlave.Items.Add(new Separator());
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault7, AddCCTV_Click, flag: false));
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, flag: false));
            cmsDeviceSlave.Items.Add(new Separator());
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsDeviceSlave.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // The three schedule menus use their own set of actions and drop the door, device and
            // camera ones. At the group node only the two add actions depend on privileges. The
            // privilege names keep the spelling used in UserPrivilege.Door.
            cmsTimezoneGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault11, AddTimezone_Click, IngressLib.UserPrivilege.Door.AddPermenantDoorOpenCloseTimezone));
            cmsTimezoneGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault12, RemoveTimezone_Click, flag: false));
            cmsTimezoneGroup.Items.Add(new Separator());
            cmsTimezoneGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault13, AddHolidayTimezone_Click, IngressLib.UserPrivilege.Door.AddPermenantDoorOpenCloseHolidayTimezone));
            cmsTimezoneGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault14, RemoveHolidayTimezone_Click, flag: false));
            cmsTimezoneGroup.Items.Add(new Separator());
            cmsTimezoneGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, flag: false));
            cmsTimezoneGroup.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // At a schedule node only removing it and renaming it depend on privileges.
            cmsTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault11, AddTimezone_Click, flag: false));
            cmsTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault12, RemoveTimezone_Click, IngressLib.UserPrivilege.Door.RemovePermenantDoorOpenCloseTimezone));
            cmsTimezone.Items.Add(new Separator());
            cmsTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault13, AddHolidayTimezone_Click, flag: false));
            cmsTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault14, RemoveHolidayTimezone_Click, flag: false));
            cmsTimezone.Items.Add(new Separator());
            cmsTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditPermenantDoorOpenCloseTimezone));
            cmsTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
            // At a holiday schedule node only removing it and renaming it depend on privileges,
            // through the holiday variants of the schedule privileges.
            cmsHolidayTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault11, AddTimezone_Click, flag: false));
            cmsHolidayTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault12, RemoveTimezone_Click, flag: false));
            cmsHolidayTimezone.Items.Add(new Separator());
            cmsHolidayTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault13, AddHolidayTimezone_Click, flag: false));
            cmsHolidayTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault14, RemoveHolidayTimezone_Click, IngressLib.UserPrivilege.Door.RemovePermenantDoorOpenCloseHolidayTimezone));
            cmsHolidayTimezone.Items.Add(new Separator());
            cmsHolidayTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditPermenantDoorOpenCloseHolidayTimezone));
            cmsHolidayTimezone.Items.Add(ContextMenuHelper.CreateMenuItem(valueOrDefault10, Refresh_Click, flag: true));
        }
    }
}
