using System.Windows;
using System.Windows.Controls;

namespace Ingress.Utilities
{
    partial class clsFuncs
    {
        /// <summary>The "cbxChecked" box of a zone, area or adapter node's header.</summary>
        public static object GetCheckBoxItem(TreeViewItem item)
        {
            DependencyObject header = item == null ? null : item.Header as DependencyObject;
            return header == null ? null : LogicalTreeHelper.FindLogicalNode(header, "cbxChecked");
        }

        /// <summary>Ticks or clears a zone's box; a node ticked by the search is brought into view.</summary>
        public static void CheckZone(TreeViewItem item, bool isChecked, string itemToSearch)
        {
            CheckBox box = GetCheckBoxItem(item) as CheckBox;
            if (box != null) box.IsChecked = isChecked;
            if (isChecked && !string.IsNullOrEmpty(itemToSearch)) item.BringIntoView();
        }

        public static void CheckArea(TreeViewItem item, bool isChecked, string itemToSearch)
        {
            CheckZone(item, isChecked, itemToSearch);
        }
    }
}
