using System.Windows;
using System.Windows.Controls;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Shows a group item's number of children in its count text (LblDepartmentCount of an
        /// item made by CreateTreeViewItem). With any mode but "WithoutChild" a group that has
        /// children gets an empty child, so that it shows its expander before they are added.
        /// </summary>
        public static void AddEmptyTreeviewItem(TreeViewItem item, int iCount, string sMode)
        {
            if (item == null)
                return;
            if (item.Header is StackPanel panel && LogicalTreeHelper.FindLogicalNode(panel, "LblDepartmentCount") is TextBlock count)
                count.Text = " (" + iCount + ")";
            if (sMode != "WithoutChild" && iCount > 0 && item.Items.Count == 0)
                item.Items.Add(new TreeViewItem());
        }
    }
}
