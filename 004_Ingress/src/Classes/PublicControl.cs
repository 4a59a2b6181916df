using System.Windows;
using System.Windows.Input;
using TreeViewHelpers;

namespace Ingress
{
    /// <summary>The window and header helpers of the migration wizards under this name (see ControlInvoker).</summary>
    internal static class PublicControl
    {
        public static void SetWindowProperties(DependencyObject window) { ControlInvoker.ApplyWindowSettings(window); }

        /// <summary>The control takes the theme (the grids, bars and boxes of the wizard).</summary>
        public static void SetControlTouchesSniper(DependencyObject control) { ControlInvoker.ApplyGridControlTheme(control); }

        public static System.Windows.Controls.Button Gen_BasicTabHeaderMenuItem(string text, int width, int height, int fontSize, Style style)
        {
            return ControlInvoker.GetSettingsIconWithLabel(text, width, height, fontSize, style);
        }

        public static DataTemplate CreateCheckEditorWithMouseUpEvent(bool status, MouseButtonEventHandler handler) { return ControlInvoker.CreateCheckEdit(status, handler); }
    }
}
