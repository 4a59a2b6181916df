using AppLib.lib;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Ingress.Modules
{
    /// <summary>
    /// The node builders and finders that the device, door, monitoring, user and access trees call:
    /// a header is a horizontal StackPanel of an image, the text, its hidden edit box (which the device
    /// tree's rename shows) and a "Count" text that the count setters fill; a check box, where there is
    /// one, comes first.
    /// </summary>
    internal partial class TreeViewHelper
    {
        #region Nodes

        static Image HeaderImage(string image)
        {
            Image img = new Image { Width = 16, Height = 16, Margin = new Thickness(2, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center };
            try
            {
                if (!string.IsNullOrEmpty(image))
                    img.Source = new BitmapImage(new Uri(image.Contains("://") ? image : "pack://application:,,,/Ingress;component/" + image.TrimStart('/')));
            }
            catch (Exception) { img.Visibility = Visibility.Collapsed; }
            return img;
        }

        static StackPanel Header(string image, string text, bool hasCheckBox, bool isChecked)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            if (hasCheckBox) panel.Children.Add(new CheckBox { Name = "CheckBox", IsChecked = isChecked, VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(HeaderImage(image));
            panel.Children.Add(new TextBlock { Name = clsConst.ControlName.TreeNodeTextBlock, Text = text, VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(new TextBox { Name = clsConst.ControlName.TreeNodeTextBox, Text = text, Visibility = Visibility.Collapsed });
            panel.Children.Add(new TextBlock { Name = "Count", Margin = new Thickness(4, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center });
            return panel;
        }

        public static StackPanel BuildTreeViewHeader(string image, string text) { return Header(image, text, false, false); }

        public static StackPanel BuildNodeImagePath(string image, string text) { return Header(image, text, false, false); }

        public static StackPanel CreateItemHeader(string image, string text) { return Header(image, text, false, false); }

        public static TreeViewItem BuildTreeViewNode(string text, string image, bool hasCheckBox, bool isChecked)
        {
            return new TreeViewItem { Header = Header(image, text, hasCheckBox, isChecked) };
        }

        public static TreeViewItem BuildImagedNode(string text, string image, bool hasCheckBox, bool isChecked)
        {
            return BuildTreeViewNode(text, image, hasCheckBox, isChecked);
        }

        /// <summary>Every zone type is shown with the controller icon, as the zone tree's groups are.</summary>
        public static string GetZoneImageByZoneType(string zoneType) { return "/Images/AIO_CON.ico"; }

        /// <summary>The node shows "(count)" after its text.</summary>
        public static void SetNodeItemCount(TreeViewItem node, int count, string caption)
        {
            StackPanel panel = node == null ? null : node.Header as StackPanel;
            if (panel == null) return;
            TextBlock countText = LogicalTreeHelper.FindLogicalNode(panel, "Count") as TextBlock;
            if (countText == null) panel.Children.Add(countText = new TextBlock { Name = "Count", Margin = new Thickness(4, 0, 0, 0) });
            countText.Text = "(" + count + ")";
        }

        public static void SetHeaderTitleDeviceCount(TreeViewItem node, int count, string caption) { SetNodeItemCount(node, count, caption); }

        public static void UpdateItemCountHeader(TreeViewItem node, int count, string caption) { SetNodeItemCount(node, count, caption); }

        /// <summary>The name, or the name with the first free number after it, that no child of parent has yet.</summary>
        public static string GetGroupUniqueName(string name, TreeViewItem parent)
        {
            var names = (parent == null ? Enumerable.Empty<TreeViewItem>() : parent.Items.OfType<TreeViewItem>())
                .Select(item => item.Tag is object[] && ((object[])item.Tag).Length > 1 ? Convert.ToString(((object[])item.Tag)[1]) : Convert.ToString(item.Header))
                .ToList();
            string candidate = name;
            for (int k = 1; names.Contains(candidate); k++) candidate = name + " " + k;
            return candidate;
        }

        public static int GetNodeLevel(TreeViewItem node) { return GetTreeLevel(node); }

        /// <summary>The rows, ordered by the column (by number when the values are numbers).</summary>
        public static DataTable GetSortedDataTableByDataRow(DataTable table, DataRow[] rows, string column)
        {
            DataTable sorted = table.Clone();
            foreach (DataRow row in rows.OrderBy(r => r[column] is IConvertible && double.TryParse(r[column].ToString(), out double d) ? d : double.MaxValue).ThenBy(r => r[column].ToString()))
                sorted.ImportRow(row);
            return sorted;
        }

        /// <summary>The department tree (root, then departments by their parent), with their user counts.</summary>
        public static void PopulateTreeView(TreeView tree, DataTable departments, DataTable users)
        {
            Ingress.Helpers.UiBuilder.PopulateDepartmentTree(tree, departments, users);
        }

        /// <summary>True when the node's id and row type are in the list of levels (id, or "type:id").</summary>
        public static bool IsInLevelList(ArrayList levels, string id, string type)
        {
            return levels.Contains(id) || levels.Contains(type + ":" + id);
        }

        #endregion

        #region Finding and ticking

        public static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject { return Ingress.Contraints.FindAncestor<T>(current); }

        public static TreeViewItem GetParentTreeViewItem(DependencyObject source) { return Ingress.Contraints.FindAncestor<TreeViewItem>(source); }

        public static TreeViewItem GetTreeViewItem(DependencyObject source) { return Ingress.Contraints.FindAncestor<TreeViewItem>(source); }

        /// <summary>True over a scroll bar, where a press doesn't start a drag.</summary>
        public static bool IsDragable(object sender, Point position) { return Ingress.Contraints.IsOverScrollBar(sender, position); }

        public static bool IsDropable(object sender, Point position) { return Ingress.Contraints.IsOverTreeViewItem(sender, position); }

        public static CheckBox FindCheckBox(TreeViewItem item) { return GetHeaderCheckBox(item); }

        public static CheckBox GetCheckBox(TreeViewItem item) { return GetHeaderCheckBox(item); }

        public static bool IsChecked(TreeViewItem item)
        {
            CheckBox box = GetHeaderCheckBox(item);
            return box != null && box.IsChecked == true;
        }

        public static void ToggleCheckBox(TreeViewItem item, bool isChecked)
        {
            CheckBox box = GetHeaderCheckBox(item);
            if (box != null) box.IsChecked = isChecked;
        }

        /// <summary>The node and every node under it.</summary>
        public static void SetNodeChecked(TreeViewItem item, bool isChecked)
        {
            ToggleCheckBox(item, isChecked);
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>()) SetNodeChecked(child, isChecked);
        }

        public static void ExpandAll(TreeViewItem item)
        {
            item.IsExpanded = true;
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>()) ExpandAll(child);
        }

        /// <summary>Ticks the node whose id (Tag[0]) is id and opens the nodes above it.</summary>
        public static void CheckNodeById(int id, TreeView tree)
        {
            foreach (TreeViewItem root in tree.Items.OfType<TreeViewItem>())
                if (CheckNodeById(id, root)) return;
        }

        static bool CheckNodeById(int id, TreeViewItem item)
        {
            object[] tag = item.Tag as object[];
            if (tag != null && tag.Length > 0 && clsCommon.ToInt(tag[0]) == id)
            {
                ToggleCheckBox(item, true);
                for (TreeViewItem parent = item.Parent as TreeViewItem; parent != null; parent = parent.Parent as TreeViewItem) parent.IsExpanded = true;
                return true;
            }
            return item.Items.OfType<TreeViewItem>().Any(child => CheckNodeById(id, child));
        }

        public static bool HasCheckedNode(TreeViewItem item)
        {
            return IsChecked(item) || item.Items.OfType<TreeViewItem>().Any(HasCheckedNode);
        }

        #endregion
    }
}
