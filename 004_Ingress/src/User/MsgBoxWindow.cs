using System.Windows;

namespace Ingress.User
{
    /// <summary>The buttons of a MsgBoxWindow.</summary>
    public enum MsgBoxButton { OK, OKCancel, YesNo }

    /// <summary>The kind of a MsgBoxWindow's message (its icon).</summary>
    public enum MessageType { Information, Warning, Error, Question }

    /// <summary>A message to the user, shown over its owner through the main window's message box.</summary>
    public class MsgBoxWindow
    {
        public Window Owner { get; set; }

        public MessageBoxResult CustomShow(object owner, string message, string title, MsgBoxButton button, MessageType type)
        {
            MessageBoxButton buttons = button == MsgBoxButton.OKCancel ? MessageBoxButton.OKCancel : button == MsgBoxButton.YesNo ? MessageBoxButton.YesNo : MessageBoxButton.OK;
            MessageBoxImage icon = type == MessageType.Warning ? MessageBoxImage.Warning : type == MessageType.Error ? MessageBoxImage.Error
                : type == MessageType.Question ? MessageBoxImage.Question : MessageBoxImage.Information;
            return MainWindow.ShowMessageBox(message, title, buttons, icon);
        }
    }
}
