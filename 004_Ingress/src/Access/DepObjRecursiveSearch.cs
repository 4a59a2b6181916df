using System.Windows;

namespace Ingress.Access
{
    /// <summary>Finds an element of a type under another, through the logical tree (a tree node's header included).</summary>
    public static class DepObjRecursiveSearch
    {
        public static T FindChildDepObj<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                return null;
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is T found)
                    return found;
                if (child is System.Windows.Controls.TreeViewItem)
                    continue;
                T deeper = FindChildDepObj<T>(child as DependencyObject);
                if (deeper != null)
                    return deeper;
            }
            return null;
        }
    }
}
