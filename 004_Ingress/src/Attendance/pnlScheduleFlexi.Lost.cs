using System.Windows.Controls;
using System;
using System.Windows;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>The handlers that pnlScheduleFlexi's pieces wire and that no piece held.</summary>
    public partial class pnlScheduleFlexi
    {
        /// <summary>Leaving a tab first commits the weekday grid's open edit; a value the grid refuses keeps the tab.</summary>
        private void dXTabControl1_SelectionChanging(object sender, TabControlSelectionChangingEventArgs e)
        {
            if (!_isloaded) return;
            if (!tableView1.CommitEditing()) e.Cancel = true;
        }

        /// <summary>The new tab shows the controls in the state the options set.</summary>
        private void dXTabControl1_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            if (!_isloaded) return;
            EnabledController();
        }

        private void chkWorkCode_Checked(object sender, RoutedEventArgs e) { chkWorkCode_Click(true); }

        private void chkWorkCode_Unchecked(object sender, RoutedEventArgs e) { chkWorkCode_Click(false); }

        /// <summary>A work code schedule takes in and out only, as first-in/last-out does: the break, resume, OT and done columns and the pairs lock.</summary>
        private void chkWorkCode_Click(bool isChecked)
        {
            SetFILOFieldsState(isChecked || chkFILO.IsChecked == true);
        }

        /// <summary>The last-out box holds a time in the system's format.</summary>
        private void txtLastOut_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            if (txt == null || txt.Text.Trim() == string.Empty) return;
            txt.Text = txt.Text.Trim().ProcessDateTimeFormat();
        }

        /// <summary>Paid, include and exclude break are one choice: ticking one clears the other two.</summary>
        private void chkBreakOption_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != chkBreakPaid) chkBreakPaid.IsChecked = false;
            if (sender != chkIncludeBreak) chkIncludeBreak.IsChecked = false;
            if (sender != chkExcludeBreak) chkExcludeBreak.IsChecked = false;
        }

        /// <summary>Friday is (or stops being) a rest day of the weekday grid.</summary>
        private void ChkMarkDefFridayChanged(bool isChecked)
        {
            SetDayEnabled(DayOfWeek.Friday, !isChecked);
        }

        /// <summary>Saturday and Sunday are (or stop being) rest days of the weekday grid.</summary>
        private void ChkMarkDefWeekendChanged(bool isChecked)
        {
            SetDayEnabled(DayOfWeek.Saturday, !isChecked);
            SetDayEnabled(DayOfWeek.Sunday, !isChecked);
        }

        /// <summary>The focused day of the weekday grid becomes a working day or not.</summary>
        private void ChkWorkingDayChanged(bool isChecked)
        {
            int row = tableView1.FocusedRowHandle;
            if (row >= 0) gridControl1.SetCellValue(row, "cllEnabled", isChecked);
        }

        private void SetDayEnabled(DayOfWeek day, bool enabled)
        {
            int row = gridControl1.FindRowByValue("cllDayname", day.ToString());
            if (row >= 0) gridControl1.SetCellValue(row, "cllEnabled", enabled);
        }

        /// <summary>The state of an entry of the attendance tree, and the change of its ID.</summary>
        private static class treeMenu
        {
            /// <summary>Stored in Tag[2] of an entry: how it came to be (new) or was last changed (edited).</summary>
            public enum TreeMenuStatus
            {
                New,
                Edit
            }

            /// <summary>The entry (and, when selected, the main window's selected ID) takes the new ID.</summary>
            public static void UpdateNodeID(TreeViewItem item, string id, string kind)
            {
                if (item == null || !(item.Tag is object[] tag) || tag.Length == 0) return;
                tag[0] = clsCommon.ToInt(id);
                if (item == MainWindow.selectedNode) MainWindow.selectedNodeID = clsCommon.ToInt(id);
            }
        }
    }
}
