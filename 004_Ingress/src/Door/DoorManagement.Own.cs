using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Door
{
    /// <summary>Tree checks of DoorManagement whose piece is lost (a node's Tag holds [0] its ID and [1] its name).</summary>
    public partial class DoorManagement
    {
        static string NodeName(TreeViewItem node)
        {
            return node?.Tag is object[] tag && tag.Length > 1 ? tag[1]?.ToString() : null;
        }

        /// <summary>True when another node beside the given one carries the name (names compared as AddSlashToSpecialChar writes them).</summary>
        protected bool TreeNodeExist(TreeViewItem node, string sName)
        {
            if (!(node?.Parent is ItemsControl parent))
                return false;
            foreach (object item in parent.Items)
            {
                if (item is TreeViewItem other && other != node && NodeName(other) != null
                    && string.Equals(clsCommon.AddSlashToSpecialChar(NodeName(other)), sName, System.StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>True when the target is neither the dragged node nor a node under it, so the dragged node may move there.</summary>
        protected bool BelongToSelfOrAnyChildren(TreeViewItem target, TreeViewItem dragged)
        {
            for (TreeViewItem node = target; node != null; node = node.Parent as TreeViewItem)
            {
                if (node == dragged)
                    return false;
            }
            return true;
        }

        /// <summary>True when no node under the target already carries the dragged node's name.</summary>
        protected bool IsSwwitchToNotParentCheck(TreeViewItem target, TreeViewItem dragged)
        {
            foreach (object item in target.Items)
            {
                if (item is TreeViewItem child && child != dragged
                    && string.Equals(NodeName(child), NodeName(dragged), System.StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }
    }
}
