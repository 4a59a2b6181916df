using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>A window that hosts a transfer panel with its Import button; its DataContext holds the transfer's state (ExportToServerModel).</summary>
    public class ProgressViewWindow : Window
    {
        public Button btnImport = new Button();
    }
}
