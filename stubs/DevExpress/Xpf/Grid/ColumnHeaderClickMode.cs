// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.ColumnHeaderClickMode, what a click on a column header does.
namespace DevExpress.Xpf.Grid
{
    public enum ColumnHeaderClickMode
    {
        Default,
        Click
    }
}
