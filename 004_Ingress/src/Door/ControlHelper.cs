using System.Windows.Controls;

namespace Ingress.Door
{
    /// <summary>Tree node helpers of the door screens.</summary>
    public static class ControlHelper
    {
        /// <summary>True when another node beside the given one already carries the name.</summary>
        public static bool IsDuplicateName(TreeViewItem node, string name)
        {
            return !TreeViewHelpers.ControlInvoker.IsDuplicate_IsTreeView(node, name);
        }

        /// <summary>A tree node's header: its image and its name.</summary>
        public static StackPanel CreateTreeViewHeader(string image, string text)
        {
            return TreeViewHelpers.ControlInvoker.CreateHeader(image, text, false, true, false);
        }
    }
}
