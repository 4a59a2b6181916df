using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using TreeViewHelpers;

namespace Ingress
{
    /// <summary>More of the window, header and time-box helpers that screens call under this name (see ControlInvoker).</summary>
    internal static partial class WindowHelper
    {
        public static void ApplyWindowSettings(DependencyObject window) { ControlInvoker.ApplyWindowSettings(window); }

        public static void SetDiscoveryLight(DependencyObject window) { ControlInvoker.ApplyWindowSettings(window); }

        public static DataTemplate CreateHeaderTemplate(string text) { return ControlInvoker.CreateHeaderTemplate(text); }

        public static DataTemplate GetHeaderTemplate(bool status, MouseButtonEventHandler handler) { return ControlInvoker.CreateCheckEdit(status, handler); }

        public static System.Windows.Controls.Button CreateTabHeader(string text, int width, int height, int fontSize, Style style)
        {
            return ControlInvoker.GetSettingsIconWithLabel(text, width, height, fontSize, style);
        }

        /// <summary>The time box shows the time of day of the value.</summary>
        public static void SetTimeText(TextEdit box, DateTime value)
        {
            Ingress.Helpers.AppHelper.SetDateTimeMask(box, value);
        }
    }
}
