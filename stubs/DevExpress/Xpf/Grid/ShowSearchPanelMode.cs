// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.ShowSearchPanelMode, when a view shows its search box.
namespace DevExpress.Xpf.Grid
{
    public enum ShowSearchPanelMode
    {
        Default,
        Always,
        Never
    }
}
