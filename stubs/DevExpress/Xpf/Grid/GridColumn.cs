// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridColumn, a column of a GridControl.
namespace DevExpress.Xpf.Grid
{
    public class GridColumn : ColumnBase
    {
        public int GroupIndex { get; set; } = -1;
    }
}
