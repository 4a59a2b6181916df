using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Editors;

namespace Ingress.Device
{
    /// <summary>
    /// Helpers of wUploadUserSMS whose piece is lost: the layout direction of the language, the
    /// device tree's check boxes and progress bars, and the grid's check box header.
    /// </summary>
    public partial class wUploadUserSMS
    {
        /// <summary>Lays the window out right to left for a right-to-left language.</summary>
        private static void SetLayoutFlowDirection(Window window)
        {
            window.FlowDirection = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>A tree node header with a check box (named as given), its text and a progress bar.</summary>
        private static StackPanel CreateCheckBox(string name, string text, bool isEnabled, RoutedEventHandler click)
        {
            StackPanel header = TreeViewHelpers.ControlInvoker.CreateCheckBox(text, isEnabled, click);
            CheckBox box = FindVisualChild<CheckBox>(header);
            if (box != null)
                box.Name = name;
            return header;
        }

        /// <summary>The nearest element of the type above the given one.</summary>
        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            return Ingress.Contraints.FindAncestor<T>(current);
        }

        /// <summary>The first element of the type in a node's header (or under an element).</summary>
        private static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent is TreeViewItem item)
                parent = item.Header as DependencyObject;
            if (parent == null)
                return null;
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is T found)
                    return found;
                if (child is DependencyObject element && FindVisualChild<T>(element) is T deeper)
                    return deeper;
            }
            return null;
        }

        /// <summary>Ticks (or clears) the node's check box, and those of the nodes under it.</summary>
        private static void SetChildCheckedStatus(TreeViewItem item, bool? isChecked)
        {
            CheckBox box = FindVisualChild<CheckBox>(item);
            if (box != null && box.IsEnabled)
                box.IsChecked = isChecked;
            foreach (object child in item.Items)
            {
                if (child is TreeViewItem node)
                    SetChildCheckedStatus(node, isChecked);
            }
        }

        /// <summary>True when the node's check box is ticked (fully or partly).</summary>
        private static bool IndeterminateItemWasDetected(TreeViewItem item)
        {
            CheckBox box = FindVisualChild<CheckBox>(item);
            return box != null && box.IsChecked != false;
        }

        /// <summary>Shows or hides the progress bar in a node's header.</summary>
        private static void SetItemProgressVisibility(TreeViewItem item, Visibility visibility)
        {
            ProgressBarEdit bar = FindVisualChild<ProgressBarEdit>(item);
            if (bar != null)
                bar.Visibility = visibility;
        }

        /// <summary>A grid column header holding a check box that reports its clicks.</summary>
        private static DataTemplate CreateHeaderTemplate_CheckBox(bool isChecked, MouseButtonEventHandler handler)
        {
            return Ingress.Defines.CreateCheckEditTemplate(isChecked, handler);
        }

        /// <summary>Brings the element into view and gives it the focus.</summary>
        private static void SelectAndFocus(FrameworkElement element)
        {
            element.BringIntoView();
            element.Focus();
        }
    }
}
