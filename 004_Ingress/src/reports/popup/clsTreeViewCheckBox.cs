using System.Windows;
using System.Windows.Controls;
using Ingress.Classes;

namespace Ingress.reports.popup
{
    // The module map's tree nodes with a check box in their header.
    internal static class clsTreeViewCheckBox
    {
        public static StackPanel ChkBox_CreateTreeView(string text, RoutedEventHandler click)
        {
            return TreeViewHelpers.ControlInvoker.GenerateCheckBoxHeader(string.Empty, text, true, true, click);
        }

        public static void ChkBox_SetBoxSelected(TreeViewItem item, bool check)
        {
            TreeViewControlHelper.SetChecked(item, check);
        }

        public static bool ChkBox_GetSelected(TreeViewItem item)
        {
            return TreeViewControlHelper.IsNodeChecked(item);
        }

        /// <summary>The node whose header holds the clicked check box.</summary>
        public static TreeViewItem ChkBox_GetClickedHeader(DependencyObject box)
        {
            return TreeViewHelpers.ControlInvoker.FindParentControl<TreeViewItem>(box);
        }
    }
}
