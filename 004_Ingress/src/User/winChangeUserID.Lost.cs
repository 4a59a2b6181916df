using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Ingress.User
{
    public partial class winChangeUserID
    {
        /// <summary>The nodes under a tree node (itself included) whose check box is ticked.</summary>
        private List<TreeViewItem> GetCheckedItem(TreeViewItem item)
        {
            List<TreeViewItem> list = new List<TreeViewItem>();
            if (item == null)
                return list;
            if (Ingress.Modules.TreeViewHelper.IsChecked(item))
                list.Add(item);
            foreach (object child in item.Items)
                list.AddRange(GetCheckedItem(child as TreeViewItem));
            return list;
        }

        int iRecordCount = 0;

        /// <summary>Shows how many log records have been read so far.</summary>
        private void UpdateProgress()
        {
            int count = System.Threading.Interlocked.Increment(ref iRecordCount);
            Dispatcher.BeginInvoke((Action)(() => lblStatus.Content = count.ToString()));
        }

        /// <summary>Shows the step a run has reached in its dialog, when one is open.</summary>
        private void DLG_UpdateConsumption(DlgBatteryConsumption dlg, int index)
        {
            if (dlg != null) dlg.Dispatcher.BeginInvoke((Action)(() => dlg.Content = index));
        }
    }
}
