// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.DataControlPopupMenu, a view's context menu and
// what it was opened on (MenuInfo, none until it opens).
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class DataControlPopupMenu : ContextMenu
    {
        public GridMenuInfo MenuInfo { get; internal set; }
    }
}
