using System.Windows;

namespace Ingress.User
{
    /// <summary>Shows an error on its own, with the program's name as the title.</summary>
    internal static class OnlyErrorMessage
    {
        public static void ErrorMessage(string message)
        {
            MainWindow.ShowMessageBox(message, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
