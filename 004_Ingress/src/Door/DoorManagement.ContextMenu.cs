/*
 * Builds thirteen WPF context menus for the door management control and fills each with localized
 * menu items wired to this control's click handlers. The single method looks up fourteen captions
 * by resource key, creates the menu fields on first use, empties them, and then refills them in a
 * fixed order. Ten menus share one fourteen-entry layout for door groups, doors, devices and
 * cameras, and three share an eight-entry layout for timezones. Between menus only the third
 * argument to CreateMenuItem changes: a constant true or false, or a value from
 * IngressLib.UserPrivilege.Door. Because every call clears before adding, the method can be run
 * again to rebuild all menus without duplicating entries.
 */
namespace Ingress.Door
{
    using System.Windows.Controls;
    using AppLib;
    using IngressLib = AppLib.IngressLib;

    public partial class DoorManagement : UserControl
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is on the thirteen cms fields of
        /// this partial class. The steps must run in this order: captions, then lazy creation, then
        /// clearing, then filling. Items.Clear and Items.Add on a field that was never created
        /// would throw a NullReferenceException.
        /// </summary>
        protected void PopulateContextMenu()
        {
            // Each caption is fetched once and reused by several menus. For example, the
            // AddDoorGroup caption is the first entry of all ten door-style menus. Captions are
            // looked up on every call rather than kept in fields, so a later rebuild uses whatever
            // PopulateMultilangual returns at that time.
            string valueOrDefault = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddDoorGroup");
            string valueOrDefault2 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddDoor");
            string valueOrDefault3 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteDoorGroup");
            string valueOrDefault4 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteDoor");
            string valueOrDefault5 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddDevice");
            string valueOrDefault6 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteDevice");
            string valueOrDefault7 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddCamera");
            string valueOrDefault8 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteCamera");
            // Rename and Refresh are the only two captions used by both layouts, and every one of
            // the thirteen menus ends with these two entries.
            string valueOrDefault9 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.Rename");
            string valueOrDefault10 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.Refresh");
            // The last four captions are used only by the three timezone menus.
            string valueOrDefault11 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddTimezone");
            string valueOrDefault12 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteTimezone");
            string valueOrDefault13 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.AddHolidayTimezone");
            string valueOrDefault14 = AppLib.lib.clsFuncs.PopulateMultilangual("Ingress.View.FullDoor.DeleteHolidayTimezone");

            // Only cmsInitialNode is tested, because all thirteen menus are created together in
            // this block. A non-null cmsInitialNode is therefore taken to mean that all of them
            // exist. On later calls the existing ContextMenu objects are kept, so any reference
            // already held to one of them stays valid.
            if (cmsInitialNode == null)
            {
                // Each field gets a fresh, empty ContextMenu; none of them is attached to a
                // control or given a placement target here.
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

            // Clearing before refilling keeps repeated calls from stacking entries. Without it, a
            // second call would leave each door-style menu with 28 entries instead of 14. The
            // clear also runs on the first call, right after creation, where the menus are already
            // empty.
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
            // Door-style layout, shared by the next ten menus: add and remove door group,
            // separator, add and remove door, separator, add and remove device, separator, add and
            // remove camera, separator, rename, refresh. That makes ten items and four separators.
            // In the root menu only adding a door group and adding a door get a privilege value,
            // and every other action except Refresh gets false.
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, IngressLib.UserPrivilege.Door.AddDoorGroup));
            // Remove Door Group keeps its slot here but is passed false. This pattern of passing
            // false for an action repeats throughout, so all ten door-style menus keep the same
            // positions.
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            // A new Separator is created for every slot in every menu. A WPF element can belong to
            // only one Items collection at a time, so one Separator instance could not be shared.
            cmsInitialNode.Items.Add(new Separator());
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, IngressLib.UserPrivilege.Door.AddDoor));
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, false));
            cmsInitialNode.Items.Add(new Separator());
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, false));
            cmsInitialNode.Items.Add(new Separator());
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, false));
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsInitialNode.Items.Add(new Separator());
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, false));
            // Refresh is passed true in every menu; it is the only entry never given false or a
            // privilege value.
            cmsInitialNode.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // The door group menu is the only one that passes privileges for both adding and
            // removing a door group. It ties Rename to EditDoorGroup rather than EditDoorSetting.
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, IngressLib.UserPrivilege.Door.AddDoorGroup));
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, IngressLib.UserPrivilege.Door.RemoveDoorGroup));
            cmsDoorGroup.Items.Add(new Separator());
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, IngressLib.UserPrivilege.Door.AddDoor));
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, false));
            cmsDoorGroup.Items.Add(new Separator());
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, false));
            cmsDoorGroup.Items.Add(new Separator());
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, false));
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsDoorGroup.Items.Add(new Separator());
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorGroup));
            cmsDoorGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // The door menu passes privileges for removing the door, adding a device and adding a
            // camera, and ties Rename to EditDoorSetting. The group actions and Add Door get false
            // here.
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, false));
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            cmsDoor.Items.Add(new Separator());
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, false));
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, IngressLib.UserPrivilege.Door.RemoveDoor));
            cmsDoor.Items.Add(new Separator());
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, IngressLib.UserPrivilege.Door.AddDevice));
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, false));
            cmsDoor.Items.Add(new Separator());
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, IngressLib.UserPrivilege.Door.AddIPCamera));
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsDoor.Items.Add(new Separator());
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsFullDoor matches cmsDoor except for Add Device, which here gets false instead of
            // the AddDevice privilege.
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, false));
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            cmsFullDoor.Items.Add(new Separator());
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, false));
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, IngressLib.UserPrivilege.Door.RemoveDoor));
            cmsFullDoor.Items.Add(new Separator());
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, false));
            cmsFullDoor.Items.Add(new Separator());
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, IngressLib.UserPrivilege.Door.AddIPCamera));
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsFullDoor.Items.Add(new Separator());
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsFullDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsControllerDoor ties only Add Camera and Rename to privileges. Unlike cmsDoor and
            // cmsFullDoor, its Remove Door entry gets false.
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, false));
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            cmsControllerDoor.Items.Add(new Separator());
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, false));
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, false));
            cmsControllerDoor.Items.Add(new Separator());
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, false));
            cmsControllerDoor.Items.Add(new Separator());
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, IngressLib.UserPrivilege.Door.AddIPCamera));
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsControllerDoor.Items.Add(new Separator());
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsControllerDoor.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsDevice ties only Remove Device to a privilege, and its Rename gets false. The
            // related menus below differ on Rename: cmsControllerDevice and cmsDeviceSlave tie it
            // to EditDoorSetting.
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, false));
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, false));
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, false));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, IngressLib.UserPrivilege.Door.RemoveDevice));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, false));
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, false));
            cmsDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsKeylock still gets the full fourteen-entry layout, but every action except
            // Refresh is passed false, so none of its items carries a privilege value.
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, false));
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            cmsKeylock.Items.Add(new Separator());
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, false));
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, false));
            cmsKeylock.Items.Add(new Separator());
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, false));
            cmsKeylock.Items.Add(new Separator());
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, false));
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsKeylock.Items.Add(new Separator());
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, false));
            cmsKeylock.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsCCTV ties only Remove Camera to a privilege, RemoveIPCamera. Add Camera, which
            // three other door menus tie to AddIPCamera, gets false here.
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, false));
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            cmsCCTV.Items.Add(new Separator());
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, false));
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, false));
            cmsCCTV.Items.Add(new Separator());
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, false));
            cmsCCTV.Items.Add(new Separator());
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, false));
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, IngressLib.UserPrivilege.Door.RemoveIPCamera));
            cmsCCTV.Items.Add(new Separator());
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, false));
            cmsCCTV.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsControllerDevice ties only Rename to a privilege, EditDoorSetting, and leaves
            // both device entries false.
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, false));
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            cmsControllerDevice.Items.Add(new Separator());
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, false));
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, false));
            cmsControllerDevice.Items.Add(new Separator());
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, false));
            cmsControllerDevice.Items.Add(new Separator());
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, false));
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsControllerDevice.Items.Add(new Separator());
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsControllerDevice.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsDeviceSlave combines the two device cases. Remove Device uses RemoveDevice as in
            // cmsDevice, and Rename uses EditDoorSetting as in cmsControllerDevice.
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault, AddDoorGroup_Click, false));
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault3, RemoveDoorGroup_Click, false));
            cmsDeviceSlave.Items.Add(new Separator());
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault2, AddDoor_Click, false));
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault4, RemoveDoor_Click, false));
            cmsDeviceSlave.Items.Add(new Separator());
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault5, AddDevice_Click, false));
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault6, RemoveDevice_Click, IngressLib.UserPrivilege.Door.RemoveDevice));
            cmsDeviceSlave.Items.Add(new Separator());
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault7, AddCCTV_Click, false));
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault8, RemoveCCTV_Click, false));
            cmsDeviceSlave.Items.Add(new Separator());
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditDoorSetting));
            cmsDeviceSlave.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // Timezone layout, shared by the last three menus: add and remove timezone, separator,
            // add and remove holiday timezone, separator, rename, refresh. That makes six items
            // and two separators. The group menu is the only one that passes privileges for the
            // two add actions.
            cmsTimezoneGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault11, AddTimezone_Click, IngressLib.UserPrivilege.Door.AddPermenantDoorOpenCloseTimezone));
            cmsTimezoneGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault12, RemoveTimezone_Click, false));
            cmsTimezoneGroup.Items.Add(new Separator());
            cmsTimezoneGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault13, AddHolidayTimezone_Click, IngressLib.UserPrivilege.Door.AddPermenantDoorOpenCloseHolidayTimezone));
            cmsTimezoneGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault14, RemoveHolidayTimezone_Click, false));
            cmsTimezoneGroup.Items.Add(new Separator());
            // Rename gets false in the timezone group menu. The single timezone and holiday
            // timezone menus tie it to their own edit privileges instead.
            cmsTimezoneGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, false));
            cmsTimezoneGroup.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsTimezone ties Remove Timezone and Rename to the timezone remove and edit
            // privileges. Both add actions and both holiday entries get false.
            cmsTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault11, AddTimezone_Click, false));
            cmsTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault12, RemoveTimezone_Click, IngressLib.UserPrivilege.Door.RemovePermenantDoorOpenCloseTimezone));
            cmsTimezone.Items.Add(new Separator());
            cmsTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault13, AddHolidayTimezone_Click, false));
            cmsTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault14, RemoveHolidayTimezone_Click, false));
            cmsTimezone.Items.Add(new Separator());
            cmsTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditPermenantDoorOpenCloseTimezone));
            cmsTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
            // cmsHolidayTimezone mirrors cmsTimezone for holidays: only Remove Holiday Timezone
            // and Rename carry privileges, and the plain timezone entries all get false.
            cmsHolidayTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault11, AddTimezone_Click, false));
            cmsHolidayTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault12, RemoveTimezone_Click, false));
            cmsHolidayTimezone.Items.Add(new Separator());
            cmsHolidayTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault13, AddHolidayTimezone_Click, false));
            cmsHolidayTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault14, RemoveHolidayTimezone_Click, IngressLib.UserPrivilege.Door.RemovePermenantDoorOpenCloseHolidayTimezone));
            cmsHolidayTimezone.Items.Add(new Separator());
            cmsHolidayTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault9, Rename_Click, IngressLib.UserPrivilege.Door.EditPermenantDoorOpenCloseHolidayTimezone));
            // After this last add, all thirteen menus hold their complete lists, ten with fourteen
            // entries and three with eight.
            cmsHolidayTimezone.Items.Add(AppLib.lib.clsFuncs.CreateMenuItem(valueOrDefault10, Refresh_Click, true));
        }
    }
}
