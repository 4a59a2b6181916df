// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridCellData, the row, column and value of a cell
// that a cell template (its data context) and a cell template selector are given. A value set through
// the cell (a template's two-way binding on Value) is written to the row.
namespace DevExpress.Xpf.Grid
{
    public class GridCellData : GridDataBase
    {
        private readonly GridControl grid;
        private object value;

        internal GridCellData(GridControl grid, RowData rowData, ColumnBase column)
        {
            this.grid = grid;
            RowData = rowData;
            Data = rowData.Row;
            Column = column;
            value = grid.GetCellValue(rowData.RowHandle.Value, column);
        }

        public ColumnBase Column { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                object oldValue = this.value;
                this.value = value;
                grid.PostCellValue(RowData, Column, oldValue, value);
            }
        }

        public RowData RowData { get; set; }
    }
}
