using System.Windows;

namespace Ingress.Utilities
{
    /// <summary>Window helpers of the message boxes.</summary>
    internal static class UIUtility
    {
        /// <summary>The box's elements take the theme and the language's reading direction.</summary>
        public static void FixChildElementIssues(Window window)
        {
            Ingress.Helpers.AppHelper.ApplyTheme(window);
            Ingress.Helpers.AppHelper.ApplyFlowDirection(window);
        }
    }
}
