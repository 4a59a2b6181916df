using System.Windows;

namespace Ingress
{
    partial class Common
    {
        /// <summary>A popup lets go of its data (its DataContext) once it is unloaded.</summary>
        public static void ControlUnloadedHandler(FrameworkElement element)
        {
            element.Unloaded += (sender, e) => element.DataContext = null;
        }
    }
}
