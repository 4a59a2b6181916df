/*
 * Sets up the device management tree as a WPF user control. The constructor turns on drag and drop
 * for the tree view and wires its drop, mouse-move and mouse-down handlers.
 * PopulateContextMenu_Device fills the right-click menus for the device root, a device, a device
 * group and the management root, using texts looked up through clsFuncs.PopulateMultilangual. The
 * menus are static, so every instance of the control shares them, and the instance that last ran
 * the population owns their click handlers. Panel fields start null, and the message strings start
 * empty.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.Door.zone;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for DeviceManagement.xaml
    /// </summary>
    public partial class DeviceManagement : UserControl
    {
        /// <summary>
        /// Child panels start null; pnlGp and pnlDv are public, so code outside the control can
        /// reach them.
        /// </summary>
        public pnlGroup pnlGp = null;
        public pnlDevice pnlDv = null;
        private pnlSMS pnlSMSControl = null;
        private pnlMultimediaManagement pnlMultimediaManagementControl = null;        
        private Ingress.Door.pnlZoneGroup pnlZoneGroup = null;
        private Ingress.Door.pnlZone pnlZone = null;
        private Ingress.Door.pnlZoneDevice pDevice = null;
        private Ingress.Door.pnlDoor pDoor = null;
        private pnlZone_MulticardAddCombination pnlMulticardAddCombination = null;
        private pnlZone_MulticardAddUserGroup pnlMulticardAddUserGroup = null;
        private pnlZone_FirstCardUnlock pnlFirstCardUnlock = null;
        private Point dragStartPoint;
        /// <summary>
        /// The language the texts and menus were last loaded in, the texts PopulatedMultilangual
        /// keeps, and the state the tree's pieces share (rename in progress, a device zone exists,
        /// the multicard group count, the node image).
        /// </summary>
        private string previousLanguageCode, CurrentCT;
        private string strDeviceRoot, strNewCombinationGroupName, strNewUserGroupName, strEntranceControllerName, strDoorGroupName, strOtherZoneName, strTimeTrackingControllerName, strMulticardUserGroup,
                       strMulticardCombinationGroup, strAntipassbackZone, strInterlockingZone, strFirstCardUnlockZone, strFireAlarmZone, strMulticardZone, strDeviceZone;
        private bool languageChanged, deviceZoneExists, ignoreMouseMove, canDragGroup, IsRenaming;
        private int multicardGroupCount;
        private string deviceGroupImage;

        /// <summary>
        /// Static, so one tab index is shared by every instance; it starts at 0.
        /// </summary>
        public static int gTabIndex = 0;
        /// <summary>
        /// The context menus are static, so one set serves every DeviceManagement instance; the
        /// device menus are created together inside PopulateContextMenu_Device.
        /// </summary>
        public static ContextMenu cmsInitialNodeManagement;

        public static ContextMenu cmsInitialNodeDevice;
        public static ContextMenu cmsDevice;
        public static ContextMenu cmsDevice_Group;
                
        /// <summary>
        /// PopulateContextMenu_Device does not build these zone menus, so they stay null until
        /// assigned elsewhere.
        /// </summary>
        public static ContextMenu cmsInitialNodeZone;
        public static ContextMenu cmsZone_Parent_Add;
        public static ContextMenu cmsZone_Parent_DisableAdd;
        public static ContextMenu cmsZone_Antipassback;
        public static ContextMenu cmsZone_FireAlarm;
        public static ContextMenu cmsZone_Interlocking;
        public static ContextMenu cmsDevice_Remove;
        public static ContextMenu cmsDevice_DisableRemove;
        public static ContextMenu cmsZone_Multicard;
        public static ContextMenu cmsZone_Multicard_UserGroupParent;
        public static ContextMenu cmsZone_Multicard_CombinationParent;
        public static ContextMenu cmsZone_Multicard_UserGroup;
        public static ContextMenu cmsZone_Multicard_Combination;        
        public static ContextMenu cmsZone_FirstCardUnlock;        
       
        private bool onlyDoor = false;
        private bool onlyInterlocking = false;
        private bool onlyMulticard = false;
        private bool onlyFirstCardUnlock = false;
        /// <summary>
        /// The message texts all start empty, which includes strDefaultText.
        /// </summary>
        private string UcTreeViewDisplayMessage = "";
        private string strNameMessage = string.Empty;
        private string strIngressIdMessage = string.Empty;
        private string strDescriptionMessage = string.Empty;
        private string strDoorNameMessage = string.Empty;          
        private string strCurrDateMessage = string.Empty;
        private string strShortMemMessage = string.Empty;
        private string strVoltageMessage = string.Empty;
        private string strFwVMessage = string.Empty;
        private string strDevModelMessage = string.Empty;        
        private string strAccountMessage = string.Empty;        
        private string strDevTypeMessage = string.Empty;
        private string strIPAddressMessage = string.Empty;
        private string strPortMessage = string.Empty;
        private string strSerialNoMessage = string.Empty;
        private string strMacMessage = string.Empty;
        private string strDefaultText = "";
        private int imagePointer = 0;

        public DeviceManagement()
        {
            // Any exception from loading the XAML or wiring the events is caught and dropped, so
            // the control can still be created with some handlers not attached.
            try
            {
                InitializeComponent();
                // drag and drop function
                treeView.AllowDrop = true;
                // Removing each handler before adding it leaves exactly one subscription even if
                // this wiring runs again; removing a handler that is not attached does nothing.
                treeView.Drop -= treeView_Drop;
                treeView.Drop += treeView_Drop;
                treeView.MouseMove -= treeView_MouseMove;
                treeView.MouseMove += treeView_MouseMove;
                // The handler is hooked to MouseDown, which WPF raises for every mouse button, not
                // only the left one.
                treeView.MouseDown -= treeView_PreviewMouseLeftButtonDown;
                treeView.MouseDown += treeView_PreviewMouseLeftButtonDown;
            }
            catch { }
        }

        protected void PopulateContextMenu_Device()
        {
            // The texts are fetched on every call, so each rebuild uses the current language.
            string strAddDevice = clsFuncs.PopulateMultilangual("ctxAddDevice");
            string strRemove = clsFuncs.PopulateMultilangual("ctxRemoveDevice");
            string strRename = clsFuncs.PopulateMultilangual("ctxRename");
            string strRefresh = clsFuncs.PopulateMultilangual("ctxRefresh");
            string strAddGroup = clsFuncs.PopulateMultilangual("ctxAdd");
            string strRemoveGroup = clsFuncs.PopulateMultilangual("ctxRemove");
            

            // Only cmsInitialNodeDevice is tested. The four menus are always created together, so
            // a non-null root menu means the other three already exist.
            if (cmsInitialNodeDevice == null)
            {
                cmsInitialNodeDevice = new ContextMenu();
                cmsDevice = new ContextMenu();
                cmsDevice_Group = new ContextMenu();
                cmsInitialNodeManagement = new ContextMenu();
            }
            // Clearing before re-adding lets repeated calls rebuild the menus without duplicating
            // items. Because the menus are static, the rebuilt items call the handlers of the
            // instance that made this call.
            cmsInitialNodeDevice.Items.Clear();
            cmsDevice.Items.Clear();
            cmsInitialNodeManagement.Items.Clear();
            cmsDevice_Group.Items.Clear();

            // The third argument of CreateMenuItem is either a literal or a UserPrivilege.Device
            // value. On the root menu, "add group" and "add device" pass AddDevice, the remove and
            // rename items pass false, and Refresh passes true.
            cmsInitialNodeDevice.Items.Add(clsFuncs.CreateMenuItem(strAddGroup, AddDeviceGroup_Click, UserPrivilege.Device.AddDevice));
            cmsInitialNodeDevice.Items.Add(clsFuncs.CreateMenuItem(strRemoveGroup, RemoveDeviceGroup_Click, false));
            cmsInitialNodeDevice.Items.Add(new Separator());
            cmsInitialNodeDevice.Items.Add(clsFuncs.CreateMenuItem(strAddDevice, DeviceAddDevice_Click, UserPrivilege.Device.AddDevice));
            cmsInitialNodeDevice.Items.Add(clsFuncs.CreateMenuItem(strRemove, DeviceRemoveDevice_Click, false));
            cmsInitialNodeDevice.Items.Add(new Separator());
            cmsInitialNodeDevice.Items.Add(clsFuncs.CreateMenuItem(strRename, Rename_Click, false));
            cmsInitialNodeDevice.Items.Add(clsFuncs.CreateMenuItem(strRefresh, Refresh_Click,true));

            // The device menu has the same handlers, but "add device" passes false, remove passes
            // DeleteDevice and rename passes EditDeviceSetting.
            cmsDevice.Items.Add(clsFuncs.CreateMenuItem(strAddDevice, DeviceAddDevice_Click, false));
            cmsDevice.Items.Add(clsFuncs.CreateMenuItem(strRemove, DeviceRemoveDevice_Click, UserPrivilege.Device.DeleteDevice));
            cmsDevice.Items.Add(new Separator());
            cmsDevice.Items.Add(clsFuncs.CreateMenuItem(strRename, Rename_Click, UserPrivilege.Device.EditDeviceSetting));
            cmsDevice.Items.Add(clsFuncs.CreateMenuItem(strRefresh, Refresh_Click,true));

            // The group menu has the opposite flags to the root for groups: "add group" passes
            // false, "remove group" passes DeleteDevice and "add device" passes AddDevice.
            cmsDevice_Group.Items.Add(clsFuncs.CreateMenuItem(strAddGroup, AddDeviceGroup_Click, false));
            cmsDevice_Group.Items.Add(clsFuncs.CreateMenuItem(strRemoveGroup, RemoveDeviceGroup_Click, UserPrivilege.Device.DeleteDevice));
            cmsDevice_Group.Items.Add(new Separator());
            cmsDevice_Group.Items.Add(clsFuncs.CreateMenuItem(strAddDevice, DeviceAddDevice_Click, UserPrivilege.Device.AddDevice));
            cmsDevice_Group.Items.Add(clsFuncs.CreateMenuItem(strRemove, DeviceRemoveDevice_Click, false));
            cmsDevice_Group.Items.Add(new Separator());
            cmsDevice_Group.Items.Add(clsFuncs.CreateMenuItem(strRename, Rename_Click, UserPrivilege.Device.EditDeviceSetting));
            cmsDevice_Group.Items.Add(clsFuncs.CreateMenuItem(strRefresh, Refresh_Click,true));

            // The management root menu holds only Refresh, passed true like every other Refresh
            // item.
            cmsInitialNodeManagement.Items.Add(clsFuncs.CreateMenuItem(strRefresh, Refresh_Click, true));
        }
    }
}
