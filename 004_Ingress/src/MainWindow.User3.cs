using System.Windows;

namespace Ingress
{
    public partial class MainWindow
    {
        /// <summary>The program's main window (the user screens read its Tag).</summary>
        public static MainWindow Instance => Application.Current?.MainWindow as MainWindow;
    }
}
