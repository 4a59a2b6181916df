// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.ApplicationThemeHelper): the application's theme
// name, which the stand-in only keeps and hands to the elements it is set on.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }

        // Reads the theme name from the application's settings; the stand-in has no stored theme.
        public static void UpdateApplicationThemeName()
        {
        }

        public static void SetApplicationThemeName(DependencyObject obj)
        {
            ThemeManager.SetThemeName(obj, ApplicationThemeName);
        }
    }
}
