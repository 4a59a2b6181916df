using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppLib.lib
{
    /// <summary>The department tree of the setup wizard's department step.</summary>
    public static partial class clsFuncs
    {
        /// <summary>Lays the screen out in the direction of the chosen language.</summary>
        public static void InitializeControl(FrameworkElement element)
        {
            HeaderChangeRegion(element);
        }

        /// <summary>A department item of the tree (as CreateTreeViewItem makes it), its image the one given.</summary>
        public static TreeViewItem CreateTreeViewItemWithDepartmentImage(string sText, string sImagePath, bool isExpanded, bool isSelected, bool isEditing)
        {
            TreeViewItem item = CreateTreeViewItem(sText, sImagePath, isExpanded, isSelected);
            SetImageOnTreeViewItem(item, "0", sText, isEditing);
            return item;
        }

        /// <summary>
        /// Shows a department item of the tree with its name and its count of users (none when 0),
        /// and its name box for editing or not.
        /// </summary>
        public static void SetImageOnTreeViewItem(TreeViewItem item, string sCount, string sText, bool isEditing)
        {
            if (!(item?.Header is StackPanel panel))
                return;
            foreach (UIElement child in panel.Children)
            {
                FrameworkElement element = child as FrameworkElement;
                if (element == null) continue;
                if (element.Name == "LblDepartmentText" && element is TextBlock text)
                {
                    text.Text = sText;
                    text.Visibility = isEditing ? Visibility.Collapsed : Visibility.Visible;
                }
                else if (element.Name == "LblDepartmentModify" && element is TextBox box)
                {
                    box.Text = sText;
                    box.Visibility = isEditing ? Visibility.Visible : Visibility.Collapsed;
                }
                else if (element.Name == "LblDepartmentCount" && element is TextBlock count)
                {
                    count.Text = clsCommon.ToInt(sCount) > 0 ? " (" + clsCommon.ToInt(sCount) + ")" : string.Empty;
                }
            }
        }

        /// <summary>The check box header of a grid's select column, checked or not, with its mouse handler.</summary>
        public static DataTemplate CreateHeaderCheckBox(bool isChecked, MouseButtonEventHandler handler)
        {
            FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetValue(ToggleButton_IsCheckedProperty, isChecked);
            checkBox.AddHandler(UIElement.PreviewMouseDownEvent, handler);
            return new DataTemplate { VisualTree = checkBox };
        }

        private static DependencyProperty ToggleButton_IsCheckedProperty => System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty;

        /// <summary>
        /// The department's place in the tree: the names (Tag[1]) of the departments above it and
        /// its own, from the top, split by "/"; the root (ID 0) is left out.
        /// </summary>
        public static string GetParent(TreeViewItem item)
        {
            List<string> names = new List<string>();
            for (ItemsControl current = item; current is TreeViewItem node; current = ItemsControl.ItemsControlFromItemContainer(node))
            {
                if (node.Tag is object[] tag && tag.Length > 1 && clsCommon.ToInt(tag[0]) != 0)
                    names.Insert(0, tag[1]?.ToString() ?? string.Empty);
            }
            return string.Join("/", names);
        }
    }
}
