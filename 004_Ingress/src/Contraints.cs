/*
 * Builds WPF TreeView hierarchies from DataTable rows and answers questions about them.
 * LoadConstraints and LoadDevices each add a root item, attach one item per device group that owns
 * matching rows, then add the top-level rows and set counts; AddChildNodes and AddBranchNodes
 * recurse through a DataRow relation named "relation" and return descendant totals to their
 * callers. Headers made here come from BasicSetCheckBoxControl or one of the four CreateTreeItem
 * variants, and each item's Tag is an object[] whose first, second and fourth slots GetNodePath
 * reads while it climbs through GetParentItem. FindAncestor and the two hit-test helpers walk
 * upward from an element or a point. Because the loaders add WPF elements directly, they must run
 * on the thread that owns the tree.
 */
using System;
using System.Linq;

using static TreeViewHelpers.ControlInvoker;
namespace Ingress
{
    internal partial class Contraints
    {
        /// <summary>
        /// Appends a new root to Tree and, when DT has rows, fills it in two passes: first a child
        /// for each device group that owns at least one DT row, then every DT row whose ParentID is
        /// 0, so group items come before top-level rows. Calling it twice adds a second root
        /// instead of replacing the first. Any exception is logged and swallowed, and the items
        /// added before the failure stay in the tree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void LoadConstraints(System.Windows.Controls.TreeView Tree, System.Data.DataTable DT, System.Windows.Style ConstraintStyle)
        {
            try
            {
                System.Windows.Controls.TreeViewItem rootNode = Contraints.CreateTreeItem(AppLib.lib.clsFuncs.PopulateMultilangual("Contraints"), "Images/all.png", true, false);
                // The leading 0 is the marker GetNodePath stops at, and the second slot is the
                // localized text it would use as this item's path segment.
                rootNode.Tag = new object[] { 0, AppLib.lib.clsFuncs.PopulateMultilangual("Sub group"), null, ""};
                Tree.Items.Add(rootNode);
                if (DT != null && DT.Rows.Count > 0)
                {
                    // The group table is disposed when this block ends, and its rows are only read
                    // inside it.
                    using (System.Data.DataTable dtAllDevice = AppLib.Data.Function.GetAllDeviceGroup())
                    {
                        foreach (System.Data.DataRow DR in dtAllDevice.Rows)
                        {
                            System.Windows.Controls.TreeViewItem tvDeviceGroup = new System.Windows.Controls.TreeViewItem();
                            tvDeviceGroup.Header = BasicSetCheckBoxControl("Images/all.png", DR["Name"].ToString(), true, true);
                            // Group tags use a different slot layout from the root: SysID,
                            // ParentID, "", "0". Because the fourth slot is "0", GetNodePath never
                            // takes its replace branch for a group item.
                            tvDeviceGroup.Tag = new object[] { DR["SysID"], DR["ParentID"], "", "0"};
                            tvDeviceGroup.ItemContainerStyle = ConstraintStyle;
                            // The filter is built from the SysID text. With SysID 7 it reads
                            // ParentID=7 AND ParentID<>SysID, and the second clause drops rows
                            // that name themselves as their own parent.
                            System.Data.DataRow[] childRows = DT.Select("ParentID=" + DR["SysID"].ToString() + " AND ParentID<>SysID");
                            // A group with no matching rows is still built and counted below, but
                            // it is never attached to the tree.
                            if (childRows.Length != 0)
                            {
                                rootNode.Items.Add(tvDeviceGroup);
                                 for (int i = 0; i < childRows.Length; i++)
                                {
                                     AddDeviceNode(tvDeviceGroup, childRows[i]); 
                                } 
                                tvDeviceGroup.IsExpanded = true;
                            }
                            // Items.Count counts only direct children, so a detached group gets 0.
                            SetNodeCount(tvDeviceGroup,tvDeviceGroup.Items.Count, "الگوها"); 
                        }
                    }
                    // Rows with ParentID 0 hang straight off the root. A row whose ParentID
                    // matches neither 0 nor any group SysID gets no item in this method.
                    System.Data.DataRow[] topRows = DT.Select("ParentID=0");
                    foreach (System.Data.DataRow dr in topRows)
                    { 
                        AddDeviceNode(rootNode, dr); 
                    }
                    // The root shows the full row count of DT, not the number of items added
                    // above.
                    SetNodeCount(rootNode, DT.Rows.Count, "الگوها");
                }
                // This also runs when DT is null or empty, leaving an expanded root with no
                // children and no count.
                rootNode.IsExpanded = true;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "EditConstraint.LoadData", "Load Constraints", ex.ToString());
            }
        }

        /// <summary>
        /// Recursively mirrors the rows that Parent reaches through the DataRelation named
        /// "relation", one item per child row, and returns the sum of the counts it set. Each
        /// item's count is its number of Tabke rows with that SysID as ParentID, plus the recursive
        /// total. When the relation links the same ParentID/SysID pairs, a row with one child that
        /// has two children of its own gets 1 + (2 + 0) = 3. The return value leaves out Parent's
        /// direct children, so the caller adds those itself. Nothing prevents revisiting a row, so
        /// the relation data must be acyclic.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int AddChildNodes(System.Data.DataTable Tabke, System.Data.DataRow Parent, System.Windows.Controls.TreeViewItem ParentItem)
        {
            int subCount = 0;
            int childCount = 0;
            int nodeCount = 0;
            int total = 0;
            foreach (System.Data.DataRow dr in Parent.GetChildRows("relation"))
            {
                System.Data.DataRow[] childRows = Tabke.Select("ParentID=" + dr["SysID"].ToString() + " AND ParentID<>SysID");
                childCount = childRows.Length;
                // The empty icon string skips the image, and the checkbox starts unchecked.
                System.Windows.Controls.TreeViewItem tvDeviceGroup = Contraints.CreateTreeItem(dr["Name"].ToString(), string.Empty, true, false);
                // The second slot holds IsConfigurable rather than a caption, and GetNodePath uses
                // that value as this item's segment.
                tvDeviceGroup.Tag = new object[] { dr["SysID"], dr["IsConfigurable"], dr["ParentID"], ""};
                tvDeviceGroup.IsExpanded = true;
                ParentItem.Items.Add(tvDeviceGroup);
                 // Recursion runs after the item is attached, so descendants nest under it in
                 // relation order.
                 subCount = AddChildNodes(Tabke, dr, tvDeviceGroup);
                nodeCount = childCount + subCount;
                SetNodeCount(tvDeviceGroup, nodeCount, "الگوها");
                total += nodeCount;
            }
            return total; 
        }

        /// <summary>
        /// Uses the same recursion as AddChildNodes, but each item's count comes from Branch, while
        /// Tabke decides whether the branch appears at all. Only a child row with at least one
        /// Tabke row under it whose PortalScreen is 0 gets an item. A skipped row is not recursed
        /// into, so all of its descendants stay hidden, even those that have qualifying Tabke rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int AddBranchNodes(System.Data.DataTable Tabke, System.Data.DataTable Branch, System.Data.DataRow Parent, System.Windows.Controls.TreeViewItem ParentItem)
        {
            int subCount = 0;
            int childCount = 0;
            int nodeCount = 0;
            int total = 0;
            foreach (System.Data.DataRow dr in Parent.GetChildRows("relation"))
            {
                System.Data.DataRow[] childRows = Branch.Select("ParentID=" + dr["SysID"].ToString() + " AND ParentID<>SysID");
                childCount = childRows.Length;
                // PortalScreen is part of the filter expression, so Tabke needs that column or
                // Select fails.
                System.Data.DataRow[] itemRows = Tabke.Select("ParentID=" + dr["SysID"]?.ToString() + " AND PortalScreen=0 ");
                if (itemRows.Length != 0)
                {
                    System.Windows.Controls.TreeViewItem tvDeviceGroup = Contraints.CreateTreeItem(dr["Name"].ToString(), "Images/all.png", true, false);
                    tvDeviceGroup.Tag = new object[] { dr["SysID"], dr["IsConfigurable"], dr["ParentID"], "" };
                    tvDeviceGroup.IsExpanded = true;
                    ParentItem.Items.Add(tvDeviceGroup);
                     subCount = AddBranchNodes(Tabke, Branch, dr, tvDeviceGroup);
                    // For example, 2 direct Branch rows plus sub-branch totals of 3 give a count
                    // of 5 on this item.
                    nodeCount = childCount + subCount;
                    SetNodeCount(tvDeviceGroup, nodeCount, "الگوها");
                    total += nodeCount;
                }                
            }
            return total;
        }

        /// <summary>
        /// Uses the same two-pass build as LoadConstraints, with a different root (the All
        /// Department caption, the NodeVisit icon and "0" in the fourth tag slot) and no container
        /// style on group items.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void LoadDevices(System.Windows.Controls.TreeView Tree, System.Data.DataTable DT)
        {
            try
            {
                System.Windows.Controls.TreeViewItem rootNode = Contraints.CreateTreeItem(AppLib.lib.clsFuncs.PopulateMultilangual("All Department"), "Images/NodeVisit.png", true, false);
                rootNode.Tag = new object[] { 0, AppLib.lib.clsFuncs.PopulateMultilangual("Department"), null, "0"};
                Tree.Items.Add(rootNode); 
                // This count is set before DT is examined, so the root shows it even when DT is
                // null or empty.
                SetNodeCount(rootNode, AppLib.lib.clsFuncs.GetAllDeviceInfo_TreeView().Rows.Count, "الگوها"); 
                if (DT != null && DT.Rows.Count > 0)
                {
                    using (System.Data.DataTable dtAllDevice = AppLib.Data.Function.GetAllDeviceGroup())
                    {
                        foreach (System.Data.DataRow DR in dtAllDevice.Rows)
                        {
                            System.Windows.Controls.TreeViewItem tvDeviceGroup = new System.Windows.Controls.TreeViewItem();
                            tvDeviceGroup.Header = BasicSetCheckBoxControl("Images/all.png", DR["Name"].ToString(), true, true);
                            tvDeviceGroup.Tag = new object[] { DR["SysID"], DR["ParentID"], "", "0"};
                            System.Data.DataRow[] childRows = DT.Select("ParentID=" + DR["SysID"].ToString() + " AND ParentID<>SysID");
                            if (childRows.Length != 0)
                            {
                                rootNode.Items.Add(tvDeviceGroup);
                                for (int i = 0; i < childRows.Length; i++)
                                {
                                    AddDeviceNode(tvDeviceGroup, childRows[i]);
                                }
                                tvDeviceGroup.IsExpanded = true;
                            }
                            SetNodeCount(tvDeviceGroup, tvDeviceGroup.Items.Count, "الگوها");
                        }
                    }
                    System.Data.DataRow[] topRows = DT.Select("ParentID=0");
                    foreach (System.Data.DataRow dr in topRows)
                    {
                        AddDeviceNode(rootNode, dr);
                    }
                    // DT.Rows.Count replaces the device-info count only when UserRoleDoorGroup is
                    // not "0". For "0", the root keeps the count set above.
                    if (AppLib.IngressLib.SystemSettings.UserRoleDoorGroup != "0")
                    {
                        SetNodeCount(rootNode, DT.Rows.Count, "الگوها"); 
                    } 
                }
                rootNode.IsExpanded = true; 
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "EditDoorAccess.LoadData", "Load Devices", ex.ToString());
            }
        }

        /// <summary>
        /// Returns current itself when it is already a T; otherwise it returns the nearest visual
        /// ancestor of type T, or null once the top is reached. Only visual parents are followed,
        /// unlike the mixed walk in IsOverScrollBar.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static T FindAncestor<T>(System.Windows.DependencyObject current) where T : System.Windows.DependencyObject
        {
            do
            {
                if (current is T) return (T)current;
                current = (System.Windows.DependencyObject)System.Windows.Media.VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        /// <summary>
        /// Hit-tests mousePosition, which must be in sender's own coordinates, then climbs from the
        /// topmost hit element and returns true at the first ScrollBar. The climb does not stop at
        /// sender, so a ScrollBar that encloses sender also gives true. A sender that is not a
        /// Visual, or a point that hits nothing, gives false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsOverScrollBar(object sender, System.Windows.Point mousePosition)
        {
            var visual = sender as System.Windows.Media.Visual;
            if (visual != null)
            {
                var hitTestResult = System.Windows.Media.VisualTreeHelper.HitTest(visual, mousePosition);
                if (hitTestResult == null) return false;

                var current = hitTestResult.VisualHit;
                // VisualTreeHelper.GetParent accepts only Visual and Visual3D, so any other object
                // steps up through its logical parent instead.
                while (current != null)
                {
                    if (current is System.Windows.Controls.Primitives.ScrollBar) return true;
                    else if (current is System.Windows.Media.Visual || current is System.Windows.Media.Media3D.Visual3D) current = System.Windows.Media.VisualTreeHelper.GetParent(current);
                    else current = System.Windows.LogicalTreeHelper.GetParent(current);
                }
            }
            return false;
        }

        /// <summary>
        /// Performs the same hit-test climb as IsOverScrollBar, stopping at a TreeViewItem. A point
        /// over blank TreeView space meets no item on the way up and gives false, unless sender
        /// itself sits inside a TreeViewItem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsOverTreeViewItem(object sender, System.Windows.Point mousePosition)
        {

            var visual = sender as System.Windows.Media.Visual;
            if (visual != null)
            {
                var hitTestResult = System.Windows.Media.VisualTreeHelper.HitTest(visual, mousePosition);
                if (hitTestResult == null) return false;

                var current = hitTestResult.VisualHit;
                while (current != null)
                {
                    if (current is System.Windows.Controls.TreeViewItem) return true;
                    else if (current is System.Windows.Media.Visual || current is System.Windows.Media.Media3D.Visual3D) current = System.Windows.Media.VisualTreeHelper.GetParent(current);
                    else current = System.Windows.LogicalTreeHelper.GetParent(current);
                }
            }
            return false;
        }

        /// <summary>
        /// Joins each item's Tag[1] with backslashes, running from just below the first ancestor
        /// whose Tag[0] reads "0" down to Node. With parents B and A under such a root, a Node
        /// whose Tag[1] is C gives A\B\C. When Node's Tag[3] is "1", the first parent's segment
        /// replaces Node's own instead of prefixing it, so the same chain gives A\B; if that first
        /// parent is the root itself, the result is the root's Tag[1]. Every Tag on the way must be
        /// an object[], and Node's needs four slots.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetNodePath(System.Windows.Controls.TreeViewItem Node)
        {
            if (Node == null) throw new ArgumentNullException();
            int level = 0;
            // Convert.ToString turns a null slot into an empty string, but parent slots go through
            // ToString and must not be null.
            string path = System.Convert.ToString(((object[])Node.Tag)[1]);
            // Parents are found through the visual tree. An item that is not yet realized in a
            // shown tree has no parent there, so the result is only its own segment.
            for (System.Windows.Controls.TreeViewItem parentItem = GetParentItem(Node); parentItem != null; parentItem = GetParentItem(parentItem))
            {
                // level makes the replacement happen once, for the nearest parent only.
                if (((object[])Node.Tag)[3].ToString() == "1" && level == 0)
                {
                    path = ((object[])parentItem.Tag)[1].ToString();
                    level++;
                }
                else if (((object[])parentItem.Tag)[0].ToString() == "0")
                {
                    // The walk ends before the marker item, so the root never appears in the path.
                    break;
                }
                else
                {
                    path = ((object[])parentItem.Tag)[1].ToString() + "\\" + path;
                }
            }
            return path;
        }

        /// <summary>
        /// Starts at item's visual parent, skips the presenters and panels in between, and returns
        /// the nearest enclosing TreeViewItem. For a top-level item the climb passes through the
        /// TreeView and usually ends with null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.TreeViewItem GetParentItem(System.Windows.Controls.TreeViewItem item)
        {
            for (System.Windows.DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(item); parent != null; parent = System.Windows.Media.VisualTreeHelper.GetParent(parent))
                if (parent is System.Windows.Controls.TreeViewItem)
                    return parent as System.Windows.Controls.TreeViewItem;
            return null;
        }

        /// <summary>
        /// Returns a detached item whose Header is a 25-high horizontal StackPanel. In order, it
        /// holds an optional checkbox, an optional 16x16 icon, a visible TextBlock and a collapsed
        /// TextBox, and both text controls hold Caption. Each omitted part shifts the later
        /// Children indexes by one, so code that reads them by position must allow for that. The
        /// element Name values are the same in all four Create variants.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.TreeViewItem CreateTreeItem(string Caption, string Icon, bool IsEnabledCheckBox, bool IsChecked)
        {
            System.Windows.Controls.TreeViewItem SynAlertTreeViewItem = new System.Windows.Controls.TreeViewItem();
            System.Windows.Controls.StackPanel SynAlertNode = new System.Windows.Controls.StackPanel();
            SynAlertNode.Orientation = System.Windows.Controls.Orientation.Horizontal;
            SynAlertNode.Height = 25;
            if (IsEnabledCheckBox)
            {
                System.Windows.Controls.CheckBox CBTreeItem = new System.Windows.Controls.CheckBox();
                CBTreeItem.Name = "CBTreeItem";
                CBTreeItem.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                CBTreeItem.Focusable = false;
                CBTreeItem.Width = 16;
                CBTreeItem.Height = 16;
                CBTreeItem.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                CBTreeItem.IsChecked = IsChecked;
                SynAlertNode.Children.Add(CBTreeItem);
            }
            // An empty string skips the icon, while null still reaches new Uri and throws.
            // Relative paths such as "Images/all.png" and pack or absolute URIs are both accepted.
            if (Icon != string.Empty)
            {
                System.Windows.Controls.Image TreeItemIcon = new System.Windows.Controls.Image();
                TreeItemIcon.Name = "TreeItemIcon";
                TreeItemIcon.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                TreeItemIcon.Width = 16;
                TreeItemIcon.Height = 16;
                TreeItemIcon.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                TreeItemIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Icon, UriKind.RelativeOrAbsolute));
                SynAlertNode.Children.Add(TreeItemIcon);
            }
            System.Windows.Controls.TextBlock TreeItemCaption = new System.Windows.Controls.TextBlock();
            TreeItemCaption.Name = "TreeItemCaption";
            TreeItemCaption.Visibility = System.Windows.Visibility.Visible;
            TreeItemCaption.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            TreeItemCaption.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            TreeItemCaption.Background = null;
            TreeItemCaption.Text = Caption;
            SynAlertNode.Children.Add(TreeItemCaption);
            // The TextBox stays hidden until its Visibility is changed, and it starts with the
            // same text as the TextBlock.
            System.Windows.Controls.TextBox TBTreeItemCaption = new System.Windows.Controls.TextBox();
            TBTreeItemCaption.Name = "TBTreeItemCaption";
            TBTreeItemCaption.Visibility = System.Windows.Visibility.Collapsed;
            TBTreeItemCaption.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            TBTreeItemCaption.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            TBTreeItemCaption.Background = null;
            TBTreeItemCaption.BorderThickness = new System.Windows.Thickness(1);
            // MaxLength limits only typing, so a Caption longer than 45 characters is still shown
            // whole.
            TBTreeItemCaption.MaxLength = 45;
            TBTreeItemCaption.Text = Caption;
            SynAlertNode.Children.Add(TBTreeItemCaption);
            SynAlertTreeViewItem.Header = SynAlertNode;
            return SynAlertTreeViewItem;
        }

        /// <summary>
        /// Uses the same layout as CreateTreeItem, with IsEnabled applied to the checkbox alone, so
        /// IsEnabled has no effect when IsEnabledCheckBox is false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.TreeViewItem CreateTreeItemWithState(string Caption, string Icon, bool IsEnabledCheckBox, bool IsChecked, bool IsEnabled)
        {
        System.Windows.Controls.TreeViewItem SynAlertTreeViewItem = new System.Windows.Controls.TreeViewItem();
        System.Windows.Controls.StackPanel SynAlertNode = new System.Windows.Controls.StackPanel();
        SynAlertNode.Orientation = System.Windows.Controls.Orientation.Horizontal;
        SynAlertNode.Height = 25;
            if (IsEnabledCheckBox)
            {
                System.Windows.Controls.CheckBox CBTreeItem = new System.Windows.Controls.CheckBox();
                CBTreeItem.Name = "CBTreeItem";
                CBTreeItem.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                CBTreeItem.Focusable = false;
                CBTreeItem.Width = 16;
                CBTreeItem.Height = 16;
                CBTreeItem.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                CBTreeItem.IsChecked = IsChecked;
                CBTreeItem.IsEnabled = IsEnabled;
                SynAlertNode.Children.Add(CBTreeItem);
            }
            if (Icon != string.Empty)
            {
                System.Windows.Controls.Image TreeItemIcon = new System.Windows.Controls.Image();
                TreeItemIcon.Name = "TreeItemIcon";
                TreeItemIcon.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                TreeItemIcon.Width = 16;
                TreeItemIcon.Height = 16;
                TreeItemIcon.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                // Unlike CreateTreeItem, Uri(string) here needs an absolute URI such as a pack
                // URI; a relative path like Images/all.png raises UriFormatException.
                TreeItemIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Icon));
                SynAlertNode.Children.Add(TreeItemIcon);
            }
            System.Windows.Controls.TextBlock TreeItemCaption = new System.Windows.Controls.TextBlock();
        TreeItemCaption.Name = "TreeItemCaption";
        TreeItemCaption.Visibility = System.Windows.Visibility.Visible;
        TreeItemCaption.Margin = new System.Windows.Thickness(5, 0, 5, 0);
        TreeItemCaption.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        TreeItemCaption.Background = null;
        TreeItemCaption.Text = Caption;
        SynAlertNode.Children.Add(TreeItemCaption);
            System.Windows.Controls.TextBox TBTreeItemCaption = new System.Windows.Controls.TextBox();
            TBTreeItemCaption.Name = "TBTreeItemCaption";
            TBTreeItemCaption.Visibility = System.Windows.Visibility.Collapsed;
            TBTreeItemCaption.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            TBTreeItemCaption.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            TBTreeItemCaption.Background = null;
            TBTreeItemCaption.BorderThickness = new System.Windows.Thickness(1);
            TBTreeItemCaption.MaxLength = 45;
            TBTreeItemCaption.Text = Caption;
            SynAlertNode.Children.Add(TBTreeItemCaption);
            SynAlertTreeViewItem.Header = SynAlertNode; 
            return SynAlertTreeViewItem;
        }

        /// <summary>
        /// Uses the same layout as CreateTreeItem, with Foreground applied to the caption, and the
        /// same absolute-URI requirement for Icon as CreateTreeItemWithState.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.TreeViewItem CreateColoredTreeItem(string Caption, string Icon, bool IsEnabledCheckBox, bool IsChecked, System.Windows.Media.Brush Foreground)
        {
            System.Windows.Controls.TreeViewItem SynAlertTreeViewItem = new System.Windows.Controls.TreeViewItem();
            System.Windows.Controls.StackPanel SynAlertNode = new System.Windows.Controls.StackPanel();
            SynAlertNode.Orientation = System.Windows.Controls.Orientation.Horizontal;
            SynAlertNode.Height = 25;
            if (IsEnabledCheckBox)
            {
                System.Windows.Controls.CheckBox CBTreeItem = new System.Windows.Controls.CheckBox();
                CBTreeItem.Name = "CBTreeItem";
                CBTreeItem.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                CBTreeItem.Focusable = false;
                CBTreeItem.Width = 16;
                CBTreeItem.Height = 16;
                CBTreeItem.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                CBTreeItem.IsChecked = IsChecked;
                SynAlertNode.Children.Add(CBTreeItem);
            }
            if (Icon != string.Empty)
            {
                System.Windows.Controls.Image TreeItemIcon = new System.Windows.Controls.Image();
                TreeItemIcon.Name = "TreeItemIcon";
                TreeItemIcon.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                TreeItemIcon.Width = 16;
                TreeItemIcon.Height = 16;
                TreeItemIcon.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                TreeItemIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Icon));
                SynAlertNode.Children.Add(TreeItemIcon);
            }
            System.Windows.Controls.TextBlock TreeItemCaption = new System.Windows.Controls.TextBlock();
            TreeItemCaption.Name = "TreeItemCaption";
            TreeItemCaption.Visibility = System.Windows.Visibility.Visible;
            TreeItemCaption.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            TreeItemCaption.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            TreeItemCaption.Background = null;
            // Only the TextBlock gets the brush; the TextBox keeps its default foreground.
            TreeItemCaption.Foreground = Foreground;
            TreeItemCaption.Text = Caption;
            SynAlertNode.Children.Add(TreeItemCaption);
            System.Windows.Controls.TextBox TBTreeItemCaption = new System.Windows.Controls.TextBox();
            TBTreeItemCaption.Name = "TBTreeItemCaption";
            TBTreeItemCaption.Visibility = System.Windows.Visibility.Collapsed;
            TBTreeItemCaption.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            TBTreeItemCaption.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            TBTreeItemCaption.Background = null;
            TBTreeItemCaption.BorderThickness = new System.Windows.Thickness(1);
            TBTreeItemCaption.MaxLength = 45;
            TBTreeItemCaption.Text = Caption;
            SynAlertNode.Children.Add(TBTreeItemCaption);
            SynAlertTreeViewItem.Header = SynAlertNode;
            return SynAlertTreeViewItem;
        }

        /// <summary>
        /// Rows must not be null, since its Length is read before anything else. Empty Rows
        /// override the caller's flags: with IsChecked and IsEnabled both true and no rows, the
        /// checkbox ends up unchecked and disabled, the caption is not bold, and the tooltip asks
        /// the user to choose readers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.TreeViewItem CreateReaderTreeItem(string Caption, string Icon, bool IsEnabledCheckBox, bool IsChecked, bool IsEnabled, System.Data.DataRow[] Rows)
        {
            System.Windows.Controls.TreeViewItem SynAlertTreeViewItem = new System.Windows.Controls.TreeViewItem();
            System.Windows.Controls.StackPanel SynAlertNode = new System.Windows.Controls.StackPanel();
            SynAlertNode.Orientation = System.Windows.Controls.Orientation.Horizontal;
            SynAlertNode.Height = 25;
            bool hasRows = (Rows.Length == 0) ? false : true;
            // Forcing IsChecked here also decides the bold captions below, even when no checkbox
            // is shown.
            IsChecked = (!hasRows) ? false : IsChecked;

            if (IsEnabledCheckBox)
            {
                System.Windows.Controls.CheckBox CBTreeItem = new System.Windows.Controls.CheckBox();
                CBTreeItem.Name = "CBTreeItem";
                CBTreeItem.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                CBTreeItem.Focusable = false;
                CBTreeItem.Width = 16;
                CBTreeItem.Height = 16;
                CBTreeItem.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                CBTreeItem.IsChecked = IsChecked;
                // Both the caller's IsEnabled and the presence of rows are required to enable the
                // box.
                CBTreeItem.IsEnabled = IsEnabled && hasRows;
                SynAlertNode.Children.Add(CBTreeItem);
            }
            if (Icon != string.Empty)
            {
                System.Windows.Controls.Image TreeItemIcon = new System.Windows.Controls.Image();
                TreeItemIcon.Name = "TreeItemIcon";
                TreeItemIcon.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                TreeItemIcon.Width = 16;
                TreeItemIcon.Height = 16;
                TreeItemIcon.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                TreeItemIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Icon));
                SynAlertNode.Children.Add(TreeItemIcon);
            }
            System.Windows.Controls.TextBlock TreeItemCaption = new System.Windows.Controls.TextBlock();
            TreeItemCaption.Name = "TreeItemCaption";
            TreeItemCaption.Visibility = System.Windows.Visibility.Visible;
            TreeItemCaption.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            TreeItemCaption.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            TreeItemCaption.Background = null;
            // A checked reader is marked by bold text in both caption controls.
            if (IsChecked) TreeItemCaption.FontWeight = System.Windows.FontWeights.Bold; 
            // With rows, the tooltip is whatever GetReaderNames builds from them.
            if (!hasRows) TreeItemCaption.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Choose Reader(s)");
            else TreeItemCaption.ToolTip = GetReaderNames(Rows);
            TreeItemCaption.Text = Caption;
            SynAlertNode.Children.Add(TreeItemCaption);
            System.Windows.Controls.TextBox TBTreeItemCaption = new System.Windows.Controls.TextBox();
            TBTreeItemCaption.Name = "TBTreeItemCaption";
            TBTreeItemCaption.Visibility = System.Windows.Visibility.Collapsed;
            TBTreeItemCaption.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            TBTreeItemCaption.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            TBTreeItemCaption.Background = null;
            if (IsChecked) TBTreeItemCaption.FontWeight = System.Windows.FontWeights.Bold; 
            TBTreeItemCaption.BorderThickness = new System.Windows.Thickness(1);
            TBTreeItemCaption.MaxLength = 45;
            TBTreeItemCaption.Text = Caption;
            SynAlertNode.Children.Add(TBTreeItemCaption);
            SynAlertTreeViewItem.Header = SynAlertNode;
            return SynAlertTreeViewItem;
        }
    }
}
