using System.Windows;
using System.Windows.Controls;

namespace Ingress.Device
{
    /// <summary>A caption that wraps within a width (for tab headers).</summary>
    public static class TextWrapExtensions
    {
        public static TextBlock WrapText(this string text, double maxWidth)
        {
            return new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, MaxWidth = maxWidth, TextAlignment = TextAlignment.Center };
        }
    }
}
