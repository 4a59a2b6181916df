// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridViewNavigationStyle, how a view moves its focus.
namespace DevExpress.Xpf.Grid
{
    public enum GridViewNavigationStyle
    {
        Row,
        Cell,
        None
    }
}
