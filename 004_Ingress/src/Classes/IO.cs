using System.Windows;
using System.Windows.Controls;

namespace Ingress
{
    /// <summary>The helpers of the door's camera picker (one camera ticked at a time).</summary>
    internal static class IO
    {
        public static StackPanel CreateGridNode(string image, string text, bool hasCheckBox, bool isEnabled, bool isChecked = false)
        {
            return TreeViewHelpers.ControlInvoker.CreateHeader(image, text, hasCheckBox, isEnabled, isChecked);
        }

        public static TreeViewItem TreeViewItemFromVisualTreeHelper(DependencyObject source)
        {
            return TreeViewHelpers.ControlInvoker.FindParentControl<TreeViewItem>(source);
        }

        public static bool IsNodeChecked(TreeViewItem node)
        {
            return TreeViewHelpers.ControlInvoker.IsChecked(node);
        }

        public static void CheckNode(TreeViewItem node, bool isChecked)
        {
            if (node != null) TreeViewHelpers.ControlInvoker.SetCheckBoxStatus(node, isChecked);
        }

        /// <summary>True for a node without children (a camera, not a group).</summary>
        public static bool TreeViewLastValidChild(TreeViewItem node)
        {
            return node.Items.Count == 0;
        }
    }
}
