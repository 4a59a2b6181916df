using System.Windows;
using System.Windows.Controls;

namespace Ingress
{
    // The members that only the system settings module (systemsetting/SystemManagement) uses.
    public partial class MainWindow
    {
        /// <summary>The module's tree of settings, kept once the module is made.</summary>
        internal static TreeView treeView;

        /// <summary>The message box with the owner, title and buttons the settings screens give; with no icon given, the asterisk icon is used.</summary>
        public static MessageBoxResult ShowMessageBox(FrameworkElement owner, string message, string title, MessageBoxButton button)
        {
            return ShowMessageBox(owner, message, title, button, MessageBoxImage.Asterisk);
        }

        public static MessageBoxResult ShowMessageBox(FrameworkElement owner, string message, string title, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            return ShowMessageBox(message, title, button, icon, defaultResult, options);
        }

        public static MessageBoxResult ShowMessageBox(FrameworkElement owner, string message, string title, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return ShowMessageBox(message, title, button, icon, defaultResult);
        }

        public static MessageBoxResult ShowMessageBox(FrameworkElement owner, string message, string title)
        {
            return ShowMessageBox(owner, message, title, MessageBoxButton.OK);
        }

        public static MessageBoxResult ShowMessageBox(string message, string title)
        {
            return ShowMessageBox(message, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
    }
}
