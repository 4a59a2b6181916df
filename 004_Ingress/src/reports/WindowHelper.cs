using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Ingress.Helpers;

namespace Ingress
{
    // The report scheduler windows' set-up (theme, icon) and their grid column headers.
    internal static partial class WindowHelper
    {
        public static void InitializeWindow(DXWindow window)
        {
            AppHelper.InitializeWindow(window);
        }

        public static void ApplySettings(DXWindow window)
        {
            AppHelper.InitializeWindow(window);
        }

        /// <summary>Gives every control of the window the theme's look, its focus look included.</summary>
        public static void ApplyFocusEffectToAllControl(DependencyObject window)
        {
            AppHelper.ApplyTheme(window);
        }

        /// <summary>A column header that shows the caption.</summary>
        public static DataTemplate GetHeaderTemplate(string caption)
        {
            return AppLib.ControlHelper.DataTemplate.SetDataTemplate(caption);
        }

        /// <summary>A column header with a check box (ticked or not) that selects all rows when clicked.</summary>
        public static DataTemplate CheckBoxHeader(bool isChecked, MouseButtonEventHandler click)
        {
            return AppLib.helper.clsGrid.SetHeaderTemplate(isChecked, click);
        }
    }
}
