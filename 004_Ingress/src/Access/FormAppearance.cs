using System.Windows;

namespace Ingress.Access
{
    /// <summary>The look of the access windows.</summary>
    public static class FormAppearance
    {
        /// <summary>Gives the window the program's theme (as its other windows have).</summary>
        public static void SetCaptionAppearance(Window window)
        {
            Ingress.Helpers.AppHelper.ApplyTheme(window);
        }
    }
}
