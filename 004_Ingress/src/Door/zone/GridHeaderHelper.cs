using System.Windows;
using System.Windows.Input;

namespace Ingress.Door.zone
{
    /// <summary>Grid column headers of the zone panels.</summary>
    public static class GridHeaderHelper
    {
        /// <summary>The header holding a check box that reports its clicks.</summary>
        public static class CheckHeader
        {
            public static DataTemplate GetTemplate(bool isChecked, MouseButtonEventHandler handler)
            {
                return Ingress.Defines.CreateCheckEditTemplate(isChecked, handler);
            }
        }
    }
}
