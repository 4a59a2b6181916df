using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GallaLia
{
    /// <summary>Orders tree items by the text of their "tbItem" caption, numbers by value ("A2" before "A10").</summary>
    internal class TvItemComparer : IComparer<TreeViewItem>
    {
        public int Compare(TreeViewItem x, TreeViewItem y)
        {
            return TreeViewHelpers.ControlInvoker.CompareAlphanumeric(Caption(x), Caption(y));
        }

        static string Caption(TreeViewItem item)
        {
            DependencyObject header = item == null ? null : item.Header as DependencyObject;
            TextBlock text = header == null ? null : LogicalTreeHelper.FindLogicalNode(header, "tbItem") as TextBlock;
            return text == null ? string.Empty : text.Text;
        }
    }
}
