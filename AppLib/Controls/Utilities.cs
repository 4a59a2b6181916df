using System.Windows;
using AppLib.lib;

namespace AppLib.Controls
{
    /// <summary>Screen helpers shared by the programs.</summary>
    public static class Utilities
    {
        /// <summary>Translates the element's texts into the system's language.</summary>
        public static void LocalizeResources(DependencyObject element)
        {
            clsFuncs.ApplyTranslation(element);
        }
    }
}
