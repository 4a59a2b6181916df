using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;

namespace Ingress
{
    /// <summary>
    /// The main window's state that the door and device modules share and that only they use: the
    /// panels they show their screens in, the module trees, and the tree nodes and IDs they keep
    /// between screens.
    /// </summary>
    public partial class MainWindow
    {
        private static MainWindow Current => Application.Current.MainWindow as MainWindow;

        // The module panel (the module's tree) and the details panel beside it.
        internal static LayoutPanel ActiveContentItem => Current.Tool;
        internal static LayoutPanel MainContentPanel => Current.Tool;
        internal static LayoutPanel deviceControlItem => Current.Tool;
        internal static LayoutPanel dknMngmt => Current.Tool;
        internal static LayoutPanel dockItem_DeviceManagement => Current.Tool;
        internal static LayoutPanel CP_Content => Current.Tool1;
        internal static LayoutPanel dciRightPanel => Current.Tool1;
        internal static LayoutPanel dckDoor => Current.Tool1;
        internal static LayoutPanel cdTimeZone => Current.Tool1;
        internal static LayoutPanel pnlDetails => Current.Tool1;
        internal static LayoutPanel windowDocumentDevice => Current.Tool1;
        internal static LayoutPanel wkcContainer => Current.Tool1;
        internal static LayoutPanel pnlMap => Current.Tool1;

        // The module trees.
        internal static TreeView trvDoor => Current.objDoorManagement.treeView;
        internal static TreeView tvMain => Current.objDeviceManagement.treeView;
        internal static TreeView tvLeft => Current.objDeviceManagement.treeView;
        internal static TreeView tviRoot => Current.objDeviceManagement.treeView;
        internal static TreeView Trv_General => objMonitorManagement.MonitorTreeView;
        internal static TreeView selected_treeview;

        // The nodes and IDs kept between screens.
        internal static TreeViewItem tviParent, tvDeviceInZone, pnlVisualMapDoor_TreeNode;
        internal static int iZoneID, nTVID, pnlMap_SelectedID, selectedVisualMapID;
        internal static string selDeviceGroupIDString;
        // The device tree's selected node and its ID are the module's (selectedNode, selectedNodeID).
        internal static TreeViewItem objOldSelectedTreeNode { get => selectedNode; set => selectedNode = value; }
        internal static TreeViewItem selDeviceGroup { get => selectedNode; set => selectedNode = value; }
        internal static int selDeviceGroupID { get => selectedNodeID; set => selectedNodeID = value; }
        internal static int StructureRootID { get => selectedNodeID; set => selectedNodeID = value; }
        internal static int SelectedDeviceId { get => selectedNodeID; set => selectedNodeID = value; }
        internal static int SelectedMachineID { get => selectedNodeID; set => selectedNodeID = value; }
        internal static TreeViewItem tvTree { get => selectedNode; set => selectedNode = value; }
        internal static int idDevice { get => selectedNodeID; set => selectedNodeID = value; }
        internal static TreeViewItem trNode { get => selectedNode; set => selectedNode = value; }
        internal static int trNodeID { get => selectedNodeID; set => selectedNodeID = value; }
        internal static string currentParentFilterID => selectedNodeID.ToString();

        // The door tree's selected node and its ID, as the door's device and camera pickers
        // (DeviceTree, wCamera) and the door group panel name them.
        internal static TreeViewItem trvDoor_CurrentMaterial { get => selectedNode; set => selectedNode = value; }
        internal static object trvDoor_CurrentTreeTag { get => selectedNodeID; set => selectedNodeID = AppLib.lib.clsCommon.ToInt(value); }
        internal static int SelectedDoorId { get => selectedNodeID; set => selectedNodeID = value; }
        internal static int nowSelectedDoorGroupID { get => selectedNodeID; set => selectedNodeID = value; }

        // Whether a tree node's box can be used (the map's door picker disables a door placed on another map).
        internal static bool GetCheckBoxStatus(TreeViewItem item) => Classes.TreeViewControlHelper.IsCheckBoxEnabled(item);

        // The alarm threads of the doors shown on the visual maps (each named by its door's ID).
        internal static List<Thread> lstThreadAlarm = new List<Thread>();

        /// <summary>
        /// The door module for the door time-zone items of the program's page, which can be used
        /// before the Door page was opened: created as LoadModules creates it.
        /// </summary>
        private Door.DoorManagement DoorModule
        {
            get
            {
                if (objDoorManagement == null && AppLib.IngressLib.UserPrivilege.Door.View)
                {
                    objDoorManagement = new Door.DoorManagement();
                    DoEvents();
                }
                return objDoorManagement;
            }
        }

        /// <summary>A window of these modules opens in the middle of the screen.</summary>
        internal static void SetWindowStartupLocationToCenter(Window window)
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
