using System.Windows;

namespace Ingress
{
    /// <summary>A window's theme and reading direction, under the name the release notice calls.</summary>
    internal static class WindowSetup
    {
        public static void Apply(DependencyObject window) { TreeViewHelpers.ControlInvoker.ApplyWindowSettings(window); }
    }
}
