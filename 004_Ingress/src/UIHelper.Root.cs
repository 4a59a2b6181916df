using System.Windows;

namespace Ingress
{
    internal partial class UIHelper
    {
        /// <summary>The window opens centred over the main window (over the screen when there is none).</summary>
        public static void CenterWindow(Window window)
        {
            Window main = Application.Current == null ? null : Application.Current.MainWindow;
            if (main != null && main != window && main.IsLoaded)
            {
                window.Owner = main;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
