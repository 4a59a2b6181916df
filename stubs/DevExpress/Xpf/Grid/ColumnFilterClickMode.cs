// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.ColumnFilterClickMode, what a click on a column's filter button does.
namespace DevExpress.Xpf.Grid
{
    public enum ColumnFilterClickMode
    {
        Default,
        Click
    }
}
