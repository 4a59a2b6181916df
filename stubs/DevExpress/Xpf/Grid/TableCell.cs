// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.TableCell, a cell of a TableView by row handle
// and column.
namespace DevExpress.Xpf.Grid
{
    public class TableCell
    {
        public TableCell(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }
    }
}
