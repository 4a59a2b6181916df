using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>Walks a device tree, and keeps the device tasks a screen has started.</summary>
    public static class Traverse
    {
        static readonly List<Task> tasks = new List<Task>();

        /// <summary>Enables or disables the check boxes of every node under a tree node.</summary>
        public static void SetTreeViewItemEnabled(TreeViewItem item, bool enable)
        {
            foreach (object child in item.Items)
            {
                TreeViewItem tvi = child as TreeViewItem;
                if (tvi == null)
                    continue;
                if (tvi.Header is StackPanel sp)
                {
                    foreach (object obj in sp.Children)
                    {
                        if (obj is CheckBox chk)
                            chk.IsEnabled = enable;
                    }
                }
                SetTreeViewItemEnabled(tvi, enable);
            }
        }

        /// <summary>The device tasks still running (finished ones dropped).</summary>
        public static List<Task> TaskList()
        {
            lock (tasks)
            {
                tasks.RemoveAll(t => t.IsCompleted);
                return new List<Task>(tasks);
            }
        }
    }
}
