using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using AppLib.IngressLib;

namespace Ingress.Access
{
    /// <summary>Sets a window to the chosen language: its culture, and right to left for such languages.</summary>
    public static class WindowLanguage
    {
        public static void Apply(Window window)
        {
            try
            {
                CultureInfo culture = new CultureInfo(SystemSettings.LanguageCode ?? string.Empty);
                window.Language = XmlLanguage.GetLanguage(culture.IetfLanguageTag);
                window.FlowDirection = culture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
            catch (CultureNotFoundException)
            {
                // A language code that names no culture keeps the window as it is.
            }
        }
    }
}
