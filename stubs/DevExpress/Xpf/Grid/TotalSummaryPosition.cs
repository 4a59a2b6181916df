// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.TotalSummaryPosition, where a view shows its total summary.
namespace DevExpress.Xpf.Grid
{
    public enum TotalSummaryPosition
    {
        None,
        Top,
        Bottom
    }
}
