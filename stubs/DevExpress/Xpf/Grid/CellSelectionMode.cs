// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.CellSelectionMode, how many cells a view selects.
namespace DevExpress.Xpf.Grid
{
    public enum CellSelectionMode
    {
        None,
        MultipleCell
    }
}
