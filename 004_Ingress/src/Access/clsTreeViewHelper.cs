using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ingress.Access
{
    /// <summary>
    /// The tree helpers of the access-level tree (AccessManagement): node headers that can be
    /// renamed in place, folder counts, default names and lookups.
    /// </summary>
    public static class clsTreeViewHelper
    {
        /// <summary>
        /// A node whose header holds the icon, the caption ("tblockInlineEdit"), the box that edits
        /// it in place ("txtInlineEdit", hidden until a rename) and the folder's count ("tblockCount").
        /// </summary>
        public static TreeViewItem CreateTreeViewItem(string text, string icon, bool isChecked, bool isEditing)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            TextBlock caption = new TextBlock { Name = "tblockInlineEdit", Text = text, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 5, 0) };
            TextBox editor = new TextBox { Name = "txtInlineEdit", Text = text, MinWidth = 100, Visibility = isEditing ? Visibility.Visible : Visibility.Collapsed };
            TextBlock count = new TextBlock { Name = "tblockCount", VerticalAlignment = VerticalAlignment.Center };
            if (isEditing) caption.Visibility = Visibility.Collapsed;
            header.Children.Add(TreeViewHelpers.ControlInvoker.NodeImage(icon));
            header.Children.Add(caption);
            header.Children.Add(editor);
            header.Children.Add(count);
            return new TreeViewItem { Header = header };
        }

        /// <summary>A menu item with its click handler, enabled or not.</summary>
        public static MenuItem CreateMenu(string header, RoutedEventHandler click, bool isEnabled = true)
        {
            MenuItem item = new MenuItem { Header = header, IsEnabled = isEnabled };
            item.Click += click;
            return item;
        }

        /// <summary>A menu item with no action of its own, enabled or not.</summary>
        public static MenuItem CreateMenu(string header, bool isEnabled)
        {
            return new MenuItem { Header = header, IsEnabled = isEnabled };
        }

        /// <summary>Stores a folder's child count in its Tag[4] and shows it after its caption.</summary>
        public static void UpdateParentGroup(TreeViewItem folder, int count, string kind)
        {
            object[] tag = folder.Tag as object[];
            if (tag != null && tag.Length > 4) tag[4] = count;
            StackPanel header = folder.Header as StackPanel;
            TextBlock block = header == null ? null : LogicalTreeHelper.FindLogicalNode(header, "tblockCount") as TextBlock;
            if (block != null) block.Text = "(" + count + ")";
        }

        /// <summary>Selects, under the folder, the node of the same kind as the given node whose Tag[0] is the ID.</summary>
        public static void FindItemInTV(TreeViewItem folder, TreeViewItem like, string id)
        {
            string kind = ((object[])like.Tag)[3].ToString();
            foreach (object child in folder.Items)
            {
                TreeViewItem item = child as TreeViewItem;
                object[] tag = item == null ? null : item.Tag as object[];
                if (tag != null && tag[0].ToString() == id && tag[3].ToString() == kind)
                {
                    folder.IsExpanded = true;
                    item.IsSelected = true;
                    item.BringIntoView();
                    return;
                }
            }
        }

        /// <summary>True when no other node beside this one (same parent) already has the name.</summary>
        public static bool GetTreeViewNameValidator(TreeViewItem node, string name)
        {
            ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(node);
            if (parent == null) return true;
            foreach (object child in parent.Items)
            {
                TreeViewItem item = child as TreeViewItem;
                if (item != null && item != node && item.Tag is object[] && ((object[])item.Tag)[1].ToString().Trim() == name.Trim())
                    return false;
            }
            return true;
        }

        /// <summary>The base name followed by the first number that no child of the folder has (e.g. "Time set 3").</summary>
        public static string NewNameFolder(string baseName, TreeViewItem folder)
        {
            for (int i = 1; ; i++)
            {
                string name = baseName + " " + i;
                bool used = false;
                foreach (object child in folder.Items)
                {
                    TreeViewItem item = child as TreeViewItem;
                    if (item != null && item.Tag is object[] && ((object[])item.Tag)[1].ToString() == name) { used = true; break; }
                }
                if (!used) return name;
            }
        }

        /// <summary>The tree node that holds the element (walking up the visual tree), or null.</summary>
        public static DependencyObject VisualUpwardSearchTV(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
                source = source is Visual ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
            return source;
        }
    }
}
