using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AppLib.lib;

namespace Ingress
{
    /// <summary>What the access windows build their door trees and grids with.</summary>
    partial class Common
    {
        /// <summary>A window of the access module takes the program's theme.</summary>
        public static void SetupWindow(Window window)
        {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(window, AppLib.IngressLib.SystemSettings.ThemeName);
        }

        /// <summary>
        /// A tree item's header: a check box (when asked, ticked as asked) and the text; the icon's
        /// name is kept as the header's tag.
        /// </summary>
        public static StackPanel CreateTreeIcon(string sIcon, string sText, bool hasCheckBox, bool isChecked)
        {
            return CreateTreeIconWithColour(sIcon, sText, hasCheckBox, isChecked, null);
        }

        /// <summary>As CreateTreeIcon, with the text in the colour given (a device that is off line: grey).</summary>
        public static StackPanel CreateTreeIconWithColour(string sIcon, string sText, bool hasCheckBox, bool isChecked, Brush foreground)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, Tag = sIcon };
            if (hasCheckBox)
                panel.Children.Add(new CheckBox { IsChecked = isChecked, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 4, 0) });
            TextBlock text = new TextBlock { Text = sText, VerticalAlignment = VerticalAlignment.Center };
            if (foreground != null)
                text.Foreground = foreground;
            panel.Children.Add(text);
            return panel;
        }

        public static void SelectTreeViewItem(TreeViewItem item)
        {
            item.IsSelected = true;
        }

        /// <summary>Ticks or clears the item's box and every box below it.</summary>
        public static void RecursiveTreeSelection(TreeViewItem item, bool isChecked)
        {
            CheckBox chk = clsFuncs.Tree_GetCheckbox(item);
            if (chk != null)
                chk.IsChecked = isChecked;
            clsFuncs.Tree_SelectItems(item, isChecked);
        }

        /// <summary>A device's tool tip: its address, model, serial number and state, a line each.</summary>
        public static string GenerateUnitToolTip(string sIPAddress, string sModel, string sSerialNo, string sStatus)
        {
            return string.Join("\n", sIPAddress, sModel, sSerialNo, sStatus).Trim();
        }

        /// <summary>A grid column header that is a check box, ticked as given; clicking it calls the handler.</summary>
        public static DataTemplate CreateHeaderCheckBox(bool isChecked, MouseButtonEventHandler onClick)
        {
            FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetValue(ToggleButtonIsChecked, isChecked);
            checkBox.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, onClick);
            return new DataTemplate { VisualTree = checkBox };
        }

        private static readonly DependencyProperty ToggleButtonIsChecked = System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty;
    }
}
