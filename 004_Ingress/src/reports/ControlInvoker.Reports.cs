using System.Windows;
using System.Windows.Controls;
using Ingress.Classes;
using Ingress.Helpers;

namespace TreeViewHelpers
{
    /// <summary>The ControlInvoker helpers that only the report pickers call (the rest stand in Classes/ControlInvoker.cs).</summary>
    public static partial class ControlInvoker
    {
        public static void SetChecked(TreeViewItem item, bool? check)
        {
            TreeViewControlHelper.SetChecked(item, check);
        }

        public static TreeViewItem FindParentTreeViewItem(DependencyObject child)
        {
            return TreeViewControlHelper.FindParentTreeViewItem(child);
        }

        /// <summary>The tree node that was clicked: the element itself or its nearest node ancestor.</summary>
        public static TreeViewItem FindTreeViewItem(DependencyObject source)
        {
            return FindParentControl<TreeViewItem>(source);
        }

        public static void ApplyTheme(DependencyObject element)
        {
            AppHelper.ApplyTheme(element);
        }
    }
}
