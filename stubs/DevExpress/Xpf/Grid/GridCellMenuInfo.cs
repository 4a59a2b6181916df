// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridCellMenuInfo, the cell a view's context menu
// was opened on.
namespace DevExpress.Xpf.Grid
{
    public class GridCellMenuInfo : GridMenuInfo
    {
        public GridCellMenuInfo(ColumnBase column, RowData row)
            : base(GridMenuType.RowCell, column)
        {
            Row = row;
        }

        public RowData Row { get; private set; }
    }
}
