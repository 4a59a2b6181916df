using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress
{
    /// <summary>The helpers of the visual map: door icons (a grid whose Tag holds id, name, camera, type) and map nodes.</summary>
    internal static class clsGeneralFunction
    {
        /// <summary>One field of a door icon's tag, as text.</summary>
        public static string GetChildControlTagOfGrid(Grid grid, int index)
        {
            return TreeViewHelpers.ControlInvoker.GetTagValue(grid, index);
        }

        /// <summary>The door icon's image.</summary>
        public static object GetChildControlOfGridByControlTag(Grid grid)
        {
            return TreeViewHelpers.ControlInvoker.FindDoorImage(grid);
        }

        /// <summary>True when a map beside or under the node already has the name.</summary>
        public static bool CheckTreeNodeExistAlready(TreeViewItem node, string name)
        {
            if (node == null) return false;
            ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(node) ?? node.Parent as ItemsControl;
            var nodes = node.Items.OfType<TreeViewItem>().Concat(parent == null ? Enumerable.Empty<TreeViewItem>() : parent.Items.OfType<TreeViewItem>()).Where(n => n != node);
            return nodes.Any(n => n.Tag is object[] && ((object[])n.Tag).Length > 1 && string.Equals(Convert.ToString(((object[])n.Tag)[1]).Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A map node's header: the icon of its kind and its name.</summary>
        public static StackPanel FormatHeaderName(string kind, string name)
        {
            return TreeViewHelpers.ControlInvoker.CreateHeader(kind, name, false, true, false);
        }
    }
}
