using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ingress.Monitoring
{
    /// <summary>
    /// Tree and window helpers of the door-camera picker (wDoorCamera): node headers (with a check
    /// box for cameras), the node that holds a clicked element, and bringing the window forward.
    /// </summary>
    public static class WPFUIUtility
    {
        /// <summary>A node header: the icon and the caption.</summary>
        public static StackPanel CreateTreeViewItemHeader(string icon, string text, bool isChecked, bool isEditable)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(TreeViewHelpers.ControlInvoker.NodeImage(icon));
            header.Children.Add(new TextBlock { Text = text, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 5, 0) });
            return header;
        }

        /// <summary>A camera node header: a check box (raising click when ticked or cleared), the icon and the caption.</summary>
        public static StackPanel CreateOnvifCameraTreeViewItemHeader(string icon, string text, bool hasCheckBox, bool isEnabled, RoutedEventHandler click)
        {
            StackPanel header = CreateTreeViewItemHeader(icon, text, false, false);
            if (hasCheckBox)
            {
                CheckBox box = new CheckBox { IsEnabled = isEnabled, VerticalAlignment = VerticalAlignment.Center };
                box.Click += click;
                header.Children.Insert(0, box);
            }
            return header;
        }

        /// <summary>Ticks or clears the check box of the node's header, if it has one.</summary>
        public static void SetCheckBoxIsChecked(TreeViewItem node, bool isChecked)
        {
            StackPanel header = node == null ? null : node.Header as StackPanel;
            if (header == null) return;
            foreach (UIElement child in header.Children)
            {
                CheckBox box = child as CheckBox;
                if (box != null) { box.IsChecked = isChecked; return; }
            }
        }

        /// <summary>The tree node that holds the element (walking up the visual tree), or null.</summary>
        public static TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
                source = source is Visual ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
            return source as TreeViewItem;
        }

        /// <summary>Puts the window in front of its owner.</summary>
        public static void BringOwnerWindowToFront(Window window)
        {
            window.Topmost = true;
            window.Activated += (s, e) => window.Topmost = false;
        }
    }
}
