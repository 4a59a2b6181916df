using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace Ingress.Device
{
    /// <summary>Set-up of the device import window: its language direction and its grid's check box header.</summary>
    public static class FanControl
    {
        /// <summary>Lays the window out in the direction of the chosen language.</summary>
        public static void ApplyCulture(Window window)
        {
            window.FlowDirection = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>A grid column header holding a check box that reports its clicks.</summary>
        public static DataTemplate HeaderCheckEdit(bool isChecked, MouseButtonEventHandler handler)
        {
            return Ingress.Defines.CreateCheckEditTemplate(isChecked, handler);
        }
    }
}
