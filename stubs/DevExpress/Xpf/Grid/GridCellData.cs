// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridCellData, the row, column and value of a cell
// that a cell template selector is given.
namespace DevExpress.Xpf.Grid
{
    public class GridCellData : GridDataBase
    {
        public ColumnBase Column { get; set; }

        public object Value { get; set; }

        public RowData RowData { get; set; }
    }
}
