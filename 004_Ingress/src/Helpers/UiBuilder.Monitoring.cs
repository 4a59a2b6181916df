using System.Windows;
using System.Windows.Controls;

namespace Ingress.Helpers
{
    /// <summary>
    /// The header builders that the monitoring panel (pnlMonitor) calls.
    /// </summary>
    internal partial class UiBuilder
    {
        /// <summary>A grid column's header template: the caption as text.</summary>
        public static DataTemplate CreateColumnHeaderTemplate(string caption)
        {
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(TextBlock.TextProperty, caption);
            text.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            return new DataTemplate { VisualTree = text };
        }

        /// <summary>A tab's header: its caption, at most maxWidth wide, and its description as tool tip.</summary>
        public static TextBlock CreateTabHeaderText(string caption, double maxWidth, string description)
        {
            return new TextBlock { Text = caption, MaxWidth = maxWidth, TextTrimming = TextTrimming.CharacterEllipsis, ToolTip = description };
        }
    }
}
