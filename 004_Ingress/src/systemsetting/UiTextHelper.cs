using System;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.systemsetting
{
    /// <summary>Texts of the settings screen: tab headers of a fixed width and tooltips of several lines.</summary>
    public static class UiTextHelper
    {
        public static object FormatHeader(string text, double width)
        {
            return new TextBlock { Text = text, Width = width, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
        }

        public static string FormatToolTip(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }
    }
}
