// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.LightweightCellEditor, the element of a cell in
// a view's rows, the target type of a view's RowCellStyle.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class LightweightCellEditor : Control
    {
    }
}
