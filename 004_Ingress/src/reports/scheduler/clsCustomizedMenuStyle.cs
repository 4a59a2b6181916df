using System.Windows;

namespace Ingress.reports.scheduler
{
    /// <summary>The look the scheduler's windows take: the program's theme, with the buttons at the bottom when so set.</summary>
    internal static class clsCustomizedMenuStyle
    {
        /// <summary>Whether the windows' buttons stand at the bottom (system setting "CustomizeMenuBottom" = "1").</summary>
        public static bool IsMenuBottom { get; private set; }

        public static void checkCustomizeMenuBottom()
        {
            IsMenuBottom = AppLib.lib.clsFuncs.GetSystemSettingsValue("CustomizeMenuBottom") == "1";
        }

        /// <summary>Gives the window the program's theme.</summary>
        public static void LoadDefaultMenuStyle(Window window)
        {
            Ingress.Helpers.AppHelper.ApplyTheme(window);
        }
    }
}
