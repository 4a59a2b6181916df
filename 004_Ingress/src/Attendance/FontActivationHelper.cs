using System.Windows;
using System.Windows.Media;

namespace Ingress.Attendance
{
    /// <summary>Sets a window's text to be drawn crisp, as the export window asks.</summary>
    internal static class FontActivationHelper
    {
        public static void SetFontActivation(Window window)
        {
            TextOptions.SetTextFormattingMode(window, TextFormattingMode.Display);
        }
    }
}
