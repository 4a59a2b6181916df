// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.RowData, a row of a grid (Row) and its handle.
namespace DevExpress.Xpf.Grid
{
    public class RowData : GridDataBase
    {
        public RowData(int rowHandle, object row)
        {
            RowHandle = new RowHandle(rowHandle);
            Row = row;
            Data = row;
        }

        public RowHandle RowHandle { get; private set; }

        public object Row { get; private set; }
    }
}
