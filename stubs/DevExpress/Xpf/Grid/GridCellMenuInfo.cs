// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridCellMenuInfo, the cell a view's context menu
// was opened on.
namespace DevExpress.Xpf.Grid
{
    public class GridCellMenuInfo : GridMenuInfo
    {
        public GridCellMenuInfo(ColumnBase column, int rowHandle)
            : base(GridMenuType.RowCell, column)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; private set; }
    }
}
