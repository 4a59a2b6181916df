using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Door
{
    /// <summary>
    /// Members of DoorManagement whose piece is lost: its captions, the building of the door tree
    /// (door groups, their doors with their devices, slave readers and cameras, then the time zones) and the door counts of
    /// the group nodes.
    /// </summary>
    public partial class DoorManagement
    {
        /// <summary>The captions of the tree's fixed nodes in the chosen language (each its own name as language key).</summary>
        protected void PopulatedMultilangual()
        {
            Jfb1mpZyvUT = clsFuncs.PopulateMultilangual(nameof(Jfb1mpZyvUT));
            nI51mQvWds9 = clsFuncs.PopulateMultilangual(nameof(nI51mQvWds9));
            s0s1mVZOveo = clsFuncs.PopulateMultilangual(nameof(s0s1mVZOveo));
            Cik1mUSDkYG = clsFuncs.PopulateMultilangual(nameof(Cik1mUSDkYG));
            Mrd1mRpv0mM = clsFuncs.PopulateMultilangual(nameof(Mrd1mRpv0mM));
        }

        /// <summary>Builds the tree again: the root door group with its groups and doors, then the time zones.</summary>
        protected void GenerateTreeView()
        {
            treeView.Items.Clear();
            Style style = TryFindResource("MyStyle") as Style;
            TreeViewItem root = new TreeViewItem
            {
                Header = Ingress.Modules.TreeViewHelper.CreateItemHeader(Glo.RowType.ICO_DOORGROUPROW, nI51mQvWds9),
                Tag = new object[] { "0", nI51mQvWds9, "-1", Glo.RowType.DOORGROUP, 0 },
                ContextMenu = cmsInitialNode,
                ItemContainerStyle = style
            };
            using (DataTable cameras = clsFuncs.GetAllCamera_TreeView())
                AddDoorGroupItems(root, "0", style, cameras);
            treeView.Items.Add(root);
            root.IsExpanded = true;
            BuildQuickAccessButtonForAllChildrenNode(root, root, true, true);
            LoadTreeView_TimezoneNode(style);
        }

        private void AddDoorGroupItems(TreeViewItem parent, string sGroupID, Style style, DataTable cameras)
        {
            using (DataTable groups = clsFuncs.GetAllDoorGroupInDoorGroup(sGroupID))
            {
                foreach (DataRow row in groups.Rows)
                {
                    string id = row[0].ToString(), name = row[1].ToString();
                    TreeViewItem node = new TreeViewItem
                    {
                        Header = Ingress.Modules.TreeViewHelper.CreateItemHeader(Glo.RowType.ICO_DOORGROUPROW, name),
                        Tag = new object[] { id, name, sGroupID, Glo.RowType.DOORGROUP, 0 },
                        ContextMenu = cmsDoorGroup,
                        ItemContainerStyle = style
                    };
                    AddDoorGroupItems(node, id, style, cameras);
                    parent.Items.Add(node);
                }
            }
            using (DataTable doors = clsFuncs.GetAllDoorByDoorGroup(sGroupID))
            {
                foreach (DataRow row in doors.Rows)
                {
                    string id = row["DoorID"].ToString(), name = row["DoorName"].ToString();
                    TreeViewItem node = new TreeViewItem
                    {
                        Header = Ingress.Modules.TreeViewHelper.CreateItemHeader(Glo.RowType.DOOR, name),
                        Tag = new object[] { id, name, sGroupID, Glo.RowType.DOOR, row["DoorType"].ToString() },
                        ContextMenu = cmsDoor,
                        ItemContainerStyle = style
                    };
                    using (DataTable devices = clsFuncs.GetAllDeviceUnderDoor_TreeView(id))
                    {
                        foreach (DataRow device in devices.Rows)
                            LoadDeviceNode(node, style, device["DeviceID"].ToString(), row["DoorType"].ToString(), device["ControllerNameId"].ToString());
                    }
                    using (DataTable readers = clsFuncs.GetAllSlaveReaderUnderDoor(id))
                        foreach (DataRow reader in readers.Rows)
                            LoadSlaveNode(node, style, reader["ReaderID"].ToString(), reader["ReaderName"].ToString(), clsFuncs.IsControllerDoor(id));
                    LoadCamera(cameras, node, style, id);
                    parent.Items.Add(node);
                }
            }
        }

        /// <summary>
        /// After a node is added or moved, each group node from the one given up to the root shows
        /// in its tool tip how many doors are under it.
        /// </summary>
        protected void BuildQuickAccessButtonForAllChildrenNode(TreeViewItem parent, TreeViewItem item, bool isAdded, bool isGroup)
        {
            for (TreeViewItem node = parent; node != null; node = node.Parent as TreeViewItem)
                node.ToolTip = CountDoors(node).ToString();
        }

        private static int CountDoors(TreeViewItem node)
        {
            int count = 0;
            foreach (object child in node.Items)
            {
                if (child is TreeViewItem item && item.Tag is object[] tag && tag.Length > 3)
                    count += tag[3]?.ToString() == Glo.RowType.DOOR ? 1 : CountDoors(item);
            }
            return count;
        }
    }
}
