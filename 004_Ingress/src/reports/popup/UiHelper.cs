using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress
{
    // The picker trees' nodes (a check box and a text in the header) and the window's captions.
    internal static partial class UiHelper
    {
        /// <summary>A node with a check box (when withCheckBox), the icon and the text.</summary>
        public static TreeViewItem CreateTreeViewItem(string text, string icon, bool withCheckBox, bool isChecked)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            if (withCheckBox)
                header.Children.Add(new CheckBox { IsChecked = isChecked, VerticalAlignment = VerticalAlignment.Center });
            header.Children.Add(TreeViewHelpers.ControlInvoker.NodeImage(icon));
            header.Children.Add(new TextBlock { Text = text, Margin = new Thickness(3, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center });
            return new TreeViewItem { Header = header };
        }

        /// <summary>Adds the count, written with the format, to the node's text, e.g. "All Rosters (3)".</summary>
        public static void setParentNodeLength(TreeViewItem item, int count, string format)
        {
            TextBlock text = (item.Header as StackPanel)?.Children.OfType<TextBlock>().LastOrDefault();
            if (text != null)
                text.Text = text.Text + " (" + string.Format(format, count) + ")";
        }

        public static void setNodeEnable(TreeViewItem item, bool check)
        {
            CheckBox box = Box(item);
            if (box != null)
                box.IsChecked = check;
        }

        public static bool getNodeEnable(TreeViewItem item)
        {
            CheckBox box = Box(item);
            return box != null && box.IsChecked == true;
        }

        /// <summary>Ticks (true) or clears (false) the node and every node under it; clearing also clears the nodes above.</summary>
        public static void setParentNodeEnable(TreeViewItem item, bool check)
        {
            SetTree(item, check);
            if (!check)
                for (TreeViewItem parent = item.Parent as TreeViewItem; parent != null; parent = parent.Parent as TreeViewItem)
                    setNodeEnable(parent, false);
        }

        /// <summary>The node above is ticked when every node under it is ticked.</summary>
        public static void CheckCurrentNode(TreeViewItem item)
        {
            TreeViewItem parent = item.Parent as TreeViewItem;
            if (parent != null)
                setNodeEnable(parent, parent.Items.Count > 0 && parent.Items.OfType<TreeViewItem>().All(getNodeEnable));
        }

        /// <summary>Shows the window's captions (labels, buttons, group headers, texts) in the chosen language.</summary>
        public static void UpdateElementLanguage(DependencyObject element)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                if (child is HeaderedContentControl && ((HeaderedContentControl)child).Header is string)
                    ((HeaderedContentControl)child).Header = AppLib.lib.clsFuncs.PopulateMultilangual((string)((HeaderedContentControl)child).Header);
                else if (child is ContentControl && ((ContentControl)child).Content is string)
                    ((ContentControl)child).Content = AppLib.lib.clsFuncs.PopulateMultilangual((string)((ContentControl)child).Content);
                else if (child is TextBlock)
                    ((TextBlock)child).Text = AppLib.lib.clsFuncs.PopulateMultilangual(((TextBlock)child).Text);
                if (child is DependencyObject)
                    UpdateElementLanguage((DependencyObject)child);
            }
        }

        private static void SetTree(TreeViewItem item, bool check)
        {
            setNodeEnable(item, check);
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
                SetTree(child, check);
        }

        private static CheckBox Box(TreeViewItem item)
        {
            return (item?.Header as StackPanel)?.Children.OfType<CheckBox>().FirstOrDefault();
        }
    }
}
