using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Access
{
    /// <summary>
    /// Tree helpers of the verify type's device tree (TreeViewDevice): nodes with a check box,
    /// folder counts, and keeping the check boxes of children and parents in step.
    /// </summary>
    public static class HelpUI
    {
        /// <summary>A node whose header holds a check box (when asked for), the icon and the caption.</summary>
        public static TreeViewItem GenerateTreeViewItem(string text, string icon, bool hasCheckBox)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            if (hasCheckBox)
                header.Children.Add(new CheckBox { VerticalAlignment = VerticalAlignment.Center });
            header.Children.Add(TreeViewHelpers.ControlInvoker.NodeImage(icon));
            header.Children.Add(new TextBlock { Text = text, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 5, 0) });
            return new TreeViewItem { Header = header };
        }

        /// <summary>A door node: its check box ticked or not, enabled or not. The rows are the door's devices.</summary>
        public static TreeViewItem GenerateTreeViewItem(string text, string icon, bool hasCheckBox, bool isChecked, bool isEnabled, System.Data.DataRow[] devices)
        {
            TreeViewItem item = GenerateTreeViewItem(text, icon, hasCheckBox);
            CheckBox box = GetCheckBox(item);
            if (box != null) { box.IsChecked = isChecked; box.IsEnabled = isEnabled; }
            return item;
        }

        /// <summary>A door node shown in the colour given (e.g. red for a door that can't be chosen), its check box ticked or not.</summary>
        public static TreeViewItem GenerateTreeViewItem(string text, string icon, bool hasCheckBox, bool isChecked, System.Windows.Media.Brush foreground)
        {
            TreeViewItem item = GenerateTreeViewItem(text, icon, hasCheckBox);
            CheckBox box = GetCheckBox(item);
            if (box != null) box.IsChecked = isChecked;
            item.Foreground = foreground;
            return item;
        }

        /// <summary>The check box of the node's header, or null.</summary>
        public static CheckBox GetCheckBox(TreeViewItem item)
        {
            Panel header = item.Header as Panel;
            return header == null ? null : header.Children.OfType<CheckBox>().FirstOrDefault();
        }

        /// <summary>A folder's caption followed by its count, e.g. "Controllers (3)".</summary>
        public static void UpdateTreeViewItemHead(TreeViewItem item, int count, string icon)
        {
            Panel header = item.Header as Panel;
            TextBlock caption = header == null ? null : header.Children.OfType<TextBlock>().FirstOrDefault();
            if (caption == null) return;
            string text = caption.Text;
            int open = text.LastIndexOf(" (");
            if (open > 0 && text.EndsWith(")")) text = text.Substring(0, open);
            caption.Text = text + " (" + count + ")";
        }

        /// <summary>A door was added under a folder: the folder's check box follows its children.</summary>
        public static void UpdateTreeViewHeadTemp(TreeViewItem item)
        {
            UpdateTreeViewParentChecks(item);
        }

        /// <summary>Ticks or clears the check boxes of every node under this one.</summary>
        public static void setChildChecks(TreeViewItem item, bool isChecked)
        {
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
            {
                CheckBox box = GetCheckBox(child);
                if (box != null) box.IsChecked = isChecked;
                setChildChecks(child, isChecked);
            }
        }

        /// <summary>Ticks each parent whose children are all ticked, and clears it otherwise.</summary>
        public static void UpdateTreeViewParentChecks(TreeViewItem item)
        {
            TreeViewItem parent = ItemsControl.ItemsControlFromItemContainer(item) as TreeViewItem;
            if (parent == null) return;
            CheckBox parentBox = GetCheckBox(parent);
            if (parentBox != null)
                parentBox.IsChecked = parent.Items.OfType<TreeViewItem>().All(c => GetCheckBox(c) == null || GetCheckBox(c).IsChecked == true);
            UpdateTreeViewParentChecks(parent);
        }
    }
}
