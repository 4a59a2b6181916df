using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppLib.helper
{
    /// <summary>Helpers of the grids.</summary>
    public static class clsGrid
    {
        /// <summary>
        /// A column header template holding one check box in the given state; the handler runs on
        /// the preview mouse-down, before the box toggles itself.
        /// </summary>
        public static DataTemplate SetHeaderTemplate(bool isChecked, MouseButtonEventHandler handler)
        {
            FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetValue(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, isChecked);
            checkBox.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, handler);
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(checkBox);
            return new DataTemplate { VisualTree = panel };
        }
    }
}
