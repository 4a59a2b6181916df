using System.Windows.Controls;

namespace Ingress.Access
{
    /// <summary>Check boxes of tree nodes (in their headers): whole subtrees, and the parents' three states.</summary>
    public static class TreeViewHighLight
    {
        /// <summary>The status line's target when a transfer has finished.</summary>
        public const string FinishedBackup = "Finished";

        static CheckBox NodeCheckBox(TreeViewItem node)
        {
            return DepObjRecursiveSearch.FindChildDepObj<CheckBox>(node.Header as System.Windows.DependencyObject);
        }

        /// <summary>Expands the node and every node under it.</summary>
        public static void RecursiveExpandSelect(TreeViewItem node)
        {
            node.IsExpanded = true;
            foreach (object item in node.Items)
            {
                if (item is TreeViewItem child)
                    RecursiveExpandSelect(child);
            }
        }

        /// <summary>Checks (or clears) the node's check box and those of every node under it.</summary>
        public static void SetAllCheckBoxSelection(TreeViewItem node, bool isChecked)
        {
            CheckBox box = NodeCheckBox(node);
            if (box != null)
                box.IsChecked = isChecked;
            foreach (object item in node.Items)
            {
                if (item is TreeViewItem child)
                    SetAllCheckBoxSelection(child, isChecked);
            }
        }

        /// <summary>Sets each parent's check box from its children: checked, cleared, or neither when they differ.</summary>
        public static void SetTristateParentNode(TreeViewItem node)
        {
            TreeViewItem parent = node.Parent as TreeViewItem;
            while (parent != null)
            {
                CheckBox box = NodeCheckBox(parent);
                if (box != null)
                {
                    bool? state = null;
                    bool first = true;
                    foreach (object item in parent.Items)
                    {
                        CheckBox childBox = item is TreeViewItem child ? NodeCheckBox(child) : null;
                        if (childBox == null)
                            continue;
                        if (first) { state = childBox.IsChecked; first = false; }
                        else if (state != childBox.IsChecked) { state = null; break; }
                    }
                    box.IsThreeState = state == null;
                    box.IsChecked = state;
                }
                parent = parent.Parent as TreeViewItem;
            }
        }
    }
}
