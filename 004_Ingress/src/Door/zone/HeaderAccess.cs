using System.Windows;
using System.Windows.Input;

namespace Ingress.Door.zone
{
    /// <summary>The select-all header of the zone panels' door grids.</summary>
    public static class HeaderAccess
    {
        /// <summary>A header holding a check box that reports its clicks.</summary>
        public static DataTemplate Select(bool isChecked, MouseButtonEventHandler handler)
        {
            return Ingress.Defines.CreateCheckEditTemplate(isChecked, handler);
        }
    }
}
