using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Ingress.Classes;
using Ingress.Helpers;

namespace TreeViewHelpers
{
    /// <summary>The ControlInvoker helpers that the report pickers and scheduler windows call (check trees, theme, time boxes).</summary>
    public static partial class ControlInvoker
    {
        /// <summary>A tree node's header: a check box (named "CheckBox", tagged with the node's key) and the text.</summary>
        public static StackPanel GenerateCheckBoxHeader(string key, string text, bool flag, bool edit, RoutedEventHandler click)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            if (flag)
            {
                CheckBox box = new CheckBox { Name = "CheckBox", Tag = key, IsEnabled = edit, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 0, 0) };
                if (click != null)
                    box.Click += click;
                header.Children.Add(box);
            }
            header.Children.Add(new TextBlock { Text = text, Margin = new Thickness(5, 0, 5, 0), VerticalAlignment = VerticalAlignment.Center, IsHitTestVisible = false });
            return header;
        }

        /// <summary>Ticks or clears the node's check box.</summary>
        public static void GenerateCheckBoxHeader(TreeViewItem item, bool check)
        {
            TreeViewControlHelper.SetChecked(item, check);
        }

        public static StackPanel CreateCheckBox(string key, string text, bool flag, bool edit, RoutedEventHandler click)
        {
            return GenerateCheckBoxHeader(key, text, flag, edit, click);
        }

        public static StackPanel CreateCheckBoxHeader(string key, string text, bool flag, bool edit, RoutedEventHandler click)
        {
            return GenerateCheckBoxHeader(key, text, flag, edit, click);
        }

        public static void SetCheckBoxStatus(TreeViewItem item, bool check)
        {
            TreeViewControlHelper.SetChecked(item, check);
        }

        public static void SetChecked(TreeViewItem item, bool? check)
        {
            TreeViewControlHelper.SetChecked(item, check);
        }

        public static void SetTreeViewValue(TreeViewItem item, bool? check)
        {
            TreeViewControlHelper.SetChecked(item, check);
        }

        /// <summary>True when the node's check box is ticked (indeterminate, none or no node: false).</summary>
        public static bool IsCheckBoxChecked(TreeViewItem item)
        {
            return TreeViewControlHelper.IsNodeChecked(item);
        }

        public static bool IsChecked(TreeViewItem item)
        {
            return TreeViewControlHelper.IsNodeChecked(item);
        }

        public static bool IsNodeAllChecked(TreeViewItem item)
        {
            return TreeViewControlHelper.IsNodeChecked(item);
        }

        public static bool IsValueTrue(TreeViewItem item)
        {
            return TreeViewControlHelper.IsNodeChecked(item);
        }

        public static TreeViewItem FindParentTreeViewItem(DependencyObject child)
        {
            return TreeViewControlHelper.FindParentTreeViewItem(child);
        }

        /// <summary>The element itself when it is a T, else its nearest T ancestor in the visual tree; null when none.</summary>
        public static T FindParentControl<T>(DependencyObject source) where T : DependencyObject
        {
            while (source != null && !(source is T))
                source = VisualTreeHelper.GetParent(source);
            return source as T;
        }

        /// <summary>The tree node that was clicked: the element itself or its nearest node ancestor.</summary>
        public static TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            return FindParentControl<TreeViewItem>(source);
        }

        public static TreeViewItem FindTreeViewItem(DependencyObject source)
        {
            return FindParentControl<TreeViewItem>(source);
        }

        public static void ApplyTheme(DependencyObject element)
        {
            AppHelper.ApplyTheme(element);
        }

        public static void LoadTheme(DependencyObject element)
        {
            AppHelper.ApplyTheme(element);
        }

        public static void ResoruceDic(DependencyObject element)
        {
            AppHelper.ApplyTheme(element);
        }

        public static void ApplyWindowSettings(DXWindow window)
        {
            AppHelper.InitializeWindow(window);
        }

        public static void InitWindow(DXWindow window)
        {
            AppHelper.InitializeWindow(window);
        }

        /// <summary>Whether the user may change the export folder, a system parameter.</summary>
        public static bool GetExportSchedulerRight()
        {
            return AppLib.IngressLib.UserPrivilege.SystemSettings.SystemParamenterSettings;
        }

        /// <summary>Makes the box take a time in the given pattern (e.g. "hh:mm tt" or "HH:mm").</summary>
        public static void SetTimeTextEditMask(TextEdit box, string pattern)
        {
            box.MaskType = MaskType.DateTime;
            box.Mask = pattern;
            box.MaskUseAsDisplayFormat = true;
        }
    }
}
