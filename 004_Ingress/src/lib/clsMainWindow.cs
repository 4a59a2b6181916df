using System.Windows;

namespace Ingress.lib
{
    /// <summary>The windows the main window opens: owned by it (centred over it, closed with it) once it is shown.</summary>
    internal static class clsMainWindow
    {
        public static void LoadMainWindowsOperForms(Window window)
        {
            Window main = Application.Current?.MainWindow;
            if (main != null && main != window && main.IsLoaded)
            {
                window.Owner = main;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }
    }
}
