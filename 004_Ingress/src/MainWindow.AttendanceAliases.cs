using System.Windows.Controls;
using DevExpress.Xpf.Docking;

namespace Ingress
{
    /// <summary>
    /// Names the attendance module's screens use for the main window's panels and tree.
    /// </summary>
    public partial class MainWindow
    {
        // The details panel beside the module's tree.
        internal static LayoutPanel MainDocumentPanel => Current.Tool1;
        internal static LayoutPanel MainPanel => Current.Tool1;
        internal static LayoutPanel DW_Schedule => Current.Tool1;
        internal static LayoutPanel gLayoutPanel => Current.Tool1;
        internal static LayoutPanel barRoster => Current.Tool1;
        internal static LayoutPanel dxMain => Current.Tool1;

        // The module's tree (set by AttendanceManagement) and its selected node.
        internal static TreeView tvwDepartment => _treeViewObj;
        internal static TreeViewItem ssTable => selectedNode;
        internal static TreeViewItem spnlRoster => selectedNode;
        internal static TreeViewItem CurrentMenuButton => selectedNode;
    }
}
