// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.MultiSelectMode, which rows or cells a grid selects.
namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode
    {
        None,
        Row,
        MultipleRow,
        Cell
    }
}
