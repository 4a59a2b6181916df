// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.RowControl, the element of one row, the target
// type of a view's RowStyle.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class RowControl : Control
    {
    }
}
