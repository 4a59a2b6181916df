// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridCellContentPresenter, the element of a cell
// and its column.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class GridCellContentPresenter : ContentPresenter
    {
        public ColumnBase Column { get; set; }
    }
}
