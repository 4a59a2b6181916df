using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Ingress
{
    /// <summary>The helpers of the door's terminal picker (one terminal ticked at a time).</summary>
    internal static class ControlFunctions
    {
        /// <summary>The kinds of change the picker writes to the audit trail.</summary>
        public enum ACT_TYPE
        {
            ADD
        }

        /// <summary>The main window is blurred while the dialog is open.</summary>
        public static void BlurBackground(Window dialog)
        {
            Window main = Application.Current == null ? null : Application.Current.MainWindow;
            if (main == null || main == dialog) return;
            main.Effect = new BlurEffect { Radius = 4 };
            dialog.Closed += (s, e) => main.Effect = null;
        }

        /// <summary>A node header: a check box (when hasCheckBox), the icon and the text.</summary>
        public static StackPanel CreateTreeViewItem(string icon, string text, bool hasCheckBox, bool isEnrollmentStation, bool isChecked)
        {
            StackPanel header = TreeViewHelpers.ControlInvoker.CreateHeader(icon, text, hasCheckBox, true, isChecked);
            // DeviceTree looks the box up as "cbNode". It is taken from the header directly: a node
            // made only to find it would keep the header as its logical child.
            CheckBox box = header.Children[0] as CheckBox;
            if (box != null) { box.Tag = isEnrollmentStation; box.Name = "cbNode"; }
            return header;
        }

        public static StackPanel CreateTreeViewItem(string icon, string text, bool hasCheckBox, bool isChecked)
        {
            return TreeViewHelpers.ControlInvoker.CreateHeader(icon, text, hasCheckBox, true, isChecked);
        }

        public static StackPanel CreateTreeViewItem(string icon, string text)
        {
            return TreeViewHelpers.ControlInvoker.CreateHeader(icon, text, false, true, false);
        }

        public static TreeViewItem FindAncestor(DependencyObject source)
        {
            return TreeViewHelpers.ControlInvoker.FindParentControl<TreeViewItem>(source);
        }

        /// <summary>Only terminal nodes (those with a box that can be used) can be ticked.</summary>
        public static bool IsValidToClickNode(TreeViewItem node)
        {
            return TreeViewHelpers.ControlInvoker.IsCheckBoxEnabled(node);
        }

        public static bool IsTreeNodeCheck(TreeViewItem node)
        {
            return TreeViewHelpers.ControlInvoker.IsChecked(node);
        }

        /// <summary>Ticks or clears the node's box (nothing for no node).</summary>
        public static void SetTreeNodeCheck(TreeViewItem node, bool isChecked)
        {
            if (node != null) TreeViewHelpers.ControlInvoker.SetCheckBoxStatus(node, isChecked);
        }
    }
}
