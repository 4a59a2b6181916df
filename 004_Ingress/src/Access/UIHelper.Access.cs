using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ingress
{
    /// <summary>
    /// Tree helpers of the access group's door tree (TreeViewDoor): nodes with a check box, their
    /// counts, and keeping the check boxes of children and parents in step.
    /// </summary>
    internal partial class UIHelper
    {
        /// <summary>
        /// A node whose header holds a check box (when asked for; ticked or not, enabled or not)
        /// and the caption. The name tells the node's kind; the door row, when given, is the
        /// door's device.
        /// </summary>
        public static TreeViewItem AddNewTreeViewItem(string text, string name, bool hasCheckBox, bool isChecked, bool isEnabled, DataRow[] device = null)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            if (hasCheckBox)
                header.Children.Add(new CheckBox { IsChecked = isChecked, IsEnabled = isEnabled, VerticalAlignment = VerticalAlignment.Center });
            header.Children.Add(new TextBlock { Text = text, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 5, 0) });
            return new TreeViewItem { Header = header };
        }

        /// <summary>Shows the node's count after its caption, e.g. "Doors (4)".</summary>
        public static void AddToStringTreeViewItem(TreeViewItem item, int count, string kind)
        {
            TextBlock caption = HeaderOf<TextBlock>(item);
            if (caption != null) caption.Text = caption.Text + " (" + count + ")";
        }

        /// <summary>Ticks or clears the check boxes of every node under this one.</summary>
        public static void CheckChildNodes(TreeViewItem item, bool isChecked)
        {
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
            {
                CheckBox box = HeaderOf<CheckBox>(child);
                if (box != null && box.IsEnabled) box.IsChecked = isChecked;
                CheckChildNodes(child, isChecked);
            }
        }

        /// <summary>Ticks each parent whose children are all ticked, and clears it otherwise.</summary>
        public static void CheckAndChangeParentCheckboxStatus(TreeViewItem item)
        {
            TreeViewItem parent = ItemsControl.ItemsControlFromItemContainer(item) as TreeViewItem;
            if (parent == null) return;
            CheckBox parentBox = HeaderOf<CheckBox>(parent);
            if (parentBox != null)
                parentBox.IsChecked = parent.Items.OfType<TreeViewItem>().All(c => HeaderOf<CheckBox>(c) == null || HeaderOf<CheckBox>(c).IsChecked == true);
            CheckAndChangeParentCheckboxStatus(parent);
        }

        /// <summary>A door node was added ticked or not: its parents follow it.</summary>
        public static void SubDoor_Checked(DependencyObject item)
        {
            TreeViewItem node = item as TreeViewItem;
            if (node != null) CheckAndChangeParentCheckboxStatus(node);
        }

        /// <summary>The first element of that type inside the element (its header for a node), or null.</summary>
        public static T GetVisualChildByType<T>(DependencyObject element) where T : DependencyObject
        {
            TreeViewItem node = element as TreeViewItem;
            if (node != null && node.Header is DependencyObject)
            {
                T inHeader = HeaderOf<T>(node);
                if (inHeader != null) return inHeader;
            }
            int count = element is Visual ? VisualTreeHelper.GetChildrenCount(element) : 0;
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                T found = child as T ?? GetVisualChildByType<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        private static T HeaderOf<T>(TreeViewItem item) where T : DependencyObject
        {
            Panel header = item.Header as Panel;
            return header == null ? null : header.Children.OfType<T>().FirstOrDefault();
        }
    }
}
