using System.Data;
using AppLib.lib;

namespace Ingress
{
    /// <summary>Node kinds kept at index 3 of a door tree item's Tag; the device tree's selected devices.</summary>
    public static class clsTreeView
    {
        public const string Door = "Door";
        public const string DoorGroupAll = "DoorGroupAll";

        /// <summary>The device of the device tree's selected node (MainWindow.selectedNodeID), as the tree lists it.</summary>
        public static DataTable GetAllCurrentTreeViewDevice()
        {
            return GetAllCurrentTreeViewDevice(MainWindow.selectedNodeID);
        }

        /// <summary>The row of GetAllDeviceInfo_TreeView of the given device (none when no device has that ID).</summary>
        public static DataTable GetAllCurrentTreeViewDevice(int iDeviceID)
        {
            return new DataView(clsFuncs.GetAllDeviceInfo_TreeView(), "id = " + iDeviceID, null, DataViewRowState.CurrentRows).ToTable();
        }
    }
}
