using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;

namespace Ingress.Template
{
    /// <summary>The look of the migration windows: the chosen theme, and tab headers of a given size and style.</summary>
    public static class TemplateBasicHelper
    {
        public static void SetWindowStyle(Window window)
        {
            ThemeManager.SetThemeName(window, SystemSettings.ThemeName);
        }

        public static void SetProgressBarStyle(FrameworkElement progressBar)
        {
            ThemeManager.SetThemeName(progressBar, SystemSettings.ThemeName);
        }

        /// <summary>A tab header showing the text at the given size and font size, in the given style.</summary>
        public static TextBlock GetBasicTabTemplate(string text, double width, double height, double fontSize, Style style)
        {
            TextBlock header = new TextBlock { Text = text, Width = width, Height = height, FontSize = fontSize, TextAlignment = TextAlignment.Center };
            if (style != null)
                header.Style = style;
            return header;
        }
    }
}
