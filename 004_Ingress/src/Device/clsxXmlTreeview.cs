using System.Windows.Controls;

namespace Ingress.Device
{
    /// <summary>Changes to the nodes of the device tree.</summary>
    public static class clsxXmlTreeview
    {
        /// <summary>Shows a group node's new number of devices in its tool tip.</summary>
        public static void UpdateNodeChanges(TreeViewItem node, int count, string kind)
        {
            node.ToolTip = count.ToString();
        }

        /// <summary>True when no other node beside the given one carries the new name (so it may be renamed).</summary>
        public static bool RenameNode(TreeViewItem node, string name)
        {
            return TreeViewHelpers.ControlInvoker.IsDuplicate_IsTreeView(node, name);
        }
    }
}
