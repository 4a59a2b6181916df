// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.TableCell, a cell of a TableView by row handle
// and column, with the row (Item) and the value it held when taken.
namespace DevExpress.Xpf.Grid
{
    public class TableCell
    {
        public TableCell(int rowHandle, GridColumn column, object item, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Item = item;
            Value = value;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        public object Item { get; private set; }

        public object Value { get; private set; }
    }
}
