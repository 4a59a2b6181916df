using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using TreeViewHelpers;

namespace Ingress.Attendance
{
    /// <summary>
    /// The device tree's check-box nodes of the download window: a node's header is a panel with
    /// its check box, text, progress bar and info image (ControlInvoker builds it).
    /// </summary>
    public static class clsUICommon
    {
        // Owned by the main window, so it stays in front of it.
        public static void PlaceMainWindowOnTop(Window window)
        {
            if (Application.Current != null && Application.Current.MainWindow != window) window.Owner = Application.Current.MainWindow;
        }

        public static StackPanel CreateCheckBox(string name, string text, bool isEnabled, RoutedEventHandler click)
        {
            return ControlInvoker.CreateCheckBoxPanel(null, text, isEnabled, false, click);
        }

        public static StackPanel CreateCheckBox(string name, string text, bool isEnabled, bool isChecked, RoutedEventHandler click)
        {
            return ControlInvoker.CreateCheckBoxPanel(null, text, isEnabled, isChecked, click);
        }

        public static StackPanel CreateCheckBox(string name, string text, bool hasCheckBox, bool isEnabled, bool isChecked)
        {
            return ControlInvoker.CreateCheckBoxPanel(null, text, hasCheckBox, isEnabled, isChecked);
        }

        public static CheckBox GetCheckBox(TreeViewItem item)
        {
            return ControlInvoker.GetCheckBox_OrNull(item);
        }

        public static bool IsChecked(TreeViewItem item)
        {
            return ControlInvoker.IsChecked(item);
        }

        public static void SetChkBoxIsChecked(TreeViewItem item, bool isChecked)
        {
            CheckBox box = GetCheckBox(item);
            if (box != null) box.IsChecked = isChecked;
        }

        // A node with no entries can't be ticked; one whose enabled children are all ticked is ticked.
        public static void SelectCheckAllRoot(TreeViewItem parent, int count, string divider)
        {
            CheckBox box = GetCheckBox(parent);
            if (box == null) return;
            if (count <= 0) { box.IsEnabled = false; return; }
            var enabled = parent.Items.OfType<TreeViewItem>().Where(i => GetCheckBox(i) != null && GetCheckBox(i).IsEnabled).ToList();
            if (enabled.Count > 0 && enabled.All(IsChecked)) box.IsChecked = true;
        }

        // Ticks or clears every enabled node under item.
        public static void SelectAllChildItem(TreeViewItem item, bool isChecked)
        {
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
            {
                CheckBox box = GetCheckBox(child);
                if (box != null && box.IsEnabled) box.IsChecked = isChecked;
                SelectAllChildItem(child, isChecked);
            }
        }

        // The parent is ticked when all its enabled children are, cleared otherwise; up to the root.
        public static void SelectParentCheck(TreeViewItem item)
        {
            TreeViewItem parent = ItemsControl.ItemsControlFromItemContainer(item) as TreeViewItem;
            if (parent == null) return;
            var enabled = parent.Items.OfType<TreeViewItem>().Where(i => GetCheckBox(i) != null && GetCheckBox(i).IsEnabled).ToList();
            SetChkBoxIsChecked(parent, enabled.Count > 0 && enabled.All(IsChecked));
            SelectParentCheck(parent);
        }

        public static TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            return ControlInvoker.VisualUpwardSearch(source);
        }

        public static void Filter(TreeView tree, string text)
        {
            ControlInvoker.Filter(tree, text);
        }

        public static void ResetProgressBar(ProgressBarEdit bar)
        {
            bar.Minimum = 0;
            bar.Value = 0;
        }

        // Nothing is held between downloads: each run starts from a clean tree state.
        public static void Initialize()
        {
        }
    }
}
