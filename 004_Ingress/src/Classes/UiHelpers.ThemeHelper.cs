/*
 * Gives the window, grid control and tab-header styling calls a home under UiHelpers.ThemeHelper:
 * every method passes its arguments unchanged to one ControlInvoker method and returns that
 * method's result. Nothing is stored here, so the methods need no set-up and can be called in any
 * order.
 */
using System.Windows;
using System.Windows.Input;
using TreeViewHelpers;

namespace Ingress.Helpers
{
    internal partial class UiHelpers
    {
        /// <summary>The theme and header helpers of the Webster migration under this name (see ControlInvoker).</summary>
        internal static class ThemeHelper
        {
            public static void ApplyWindowTheme(DependencyObject window) { ControlInvoker.ApplyWindowSettings(window); }

            public static void ApplyControlTheme(DependencyObject control) { ControlInvoker.ApplyGridControlTheme(control); }

            public static System.Windows.Controls.TextBlock CreateSubTabHeader(string text, int width) { return ControlInvoker.CenterTextInTabHeader(text, width); }

            /// <summary>
            /// The width, height, font size and style go straight through, so any checks on them
            /// happen in ControlInvoker.GetSettingsIconWithLabel, not here.
            /// </summary>
            public static System.Windows.Controls.Button CreateTabHeader(string text, int width, int height, int fontSize, Style style)
            {
                return ControlInvoker.GetSettingsIconWithLabel(text, width, height, fontSize, style);
            }

            /// <summary>
            /// The caller's mouse handler is handed over as given, and the template comes back
            /// without being cached.
            /// </summary>
            public static DataTemplate CreateCheckHeaderTemplate(bool status, MouseButtonEventHandler handler) { return ControlInvoker.CreateCheckEdit(status, handler); }
        }
    }
}
