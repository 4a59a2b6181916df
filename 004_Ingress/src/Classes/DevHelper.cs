using System.Windows;
using System.Windows.Input;
using TreeViewHelpers;

namespace Ingress
{
    /// <summary>The theme and grid header helpers of the sync screen under this name (see ControlInvoker).</summary>
    internal static class DevHelper
    {
        public static void ApplyTheme(DependencyObject window) { ControlInvoker.ApplyWindowSettings(window); }

        public static DataTemplate GridViewUserControl(string text) { return ControlInvoker.CreateHeaderTemplate(text); }

        public static DataTemplate HeaderCheckBox_CheckUncheck(bool status, MouseButtonEventHandler handler) { return ControlInvoker.CreateCheckEdit(status, handler); }
    }
}
