using System.Windows.Controls;

namespace Ingress
{
    /// <summary>Tab headers of the door panel: the caption within a width, the description as its tip.</summary>
    internal static class TextHelper
    {
        public static TextBlock ComposeHeader(string caption, double maxWidth, string description)
        {
            return Ingress.Helpers.UiBuilder.CreateTabHeaderText(caption, maxWidth, description);
        }
    }
}
