using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;

namespace Ingress
{
    // The members that only the system settings module (systemsetting/SystemManagement) uses.
    public partial class MainWindow
    {
        /// <summary>The main window's detail panel, where the module shows the panel of the selected node.</summary>
        internal static LayoutPanel lytItemDetail => ((MainWindow)Application.Current.MainWindow).Tool;

        /// <summary>The module's tree of settings, kept once the module is made.</summary>
        internal static TreeView treeView;
    }
}
