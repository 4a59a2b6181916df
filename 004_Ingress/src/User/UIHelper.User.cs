using System.Windows.Controls;

namespace Ingress
{
    internal partial class UIHelper
    {
        /// <summary>Turns a tree node and the nodes under it on or off.</summary>
        public static void SetTreeViewItemEnabled(TreeViewItem item, bool enabled)
        {
            item.IsEnabled = enabled;
            foreach (object child in item.Items)
                if (child is TreeViewItem childItem)
                    SetTreeViewItemEnabled(childItem, enabled);
        }
    }
}
