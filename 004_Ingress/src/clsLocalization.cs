using System.Windows;

namespace Ingress
{
    /// <summary>A screen takes the direction of the chosen language.</summary>
    internal static class clsLocalization
    {
        public static void LocalizeComponent(FrameworkElement element)
        {
            AppLib.lib.clsFuncs.RegisterLocalizationSource(element);
        }
    }
}
