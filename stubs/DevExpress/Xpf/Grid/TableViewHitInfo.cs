// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.TableViewHitInfo, the row and column under an
// element of a TableView.
namespace DevExpress.Xpf.Grid
{
    public class TableViewHitInfo
    {
        public TableViewHitInfo(int rowHandle, ColumnBase column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; private set; }

        public ColumnBase Column { get; private set; }
    }
}
