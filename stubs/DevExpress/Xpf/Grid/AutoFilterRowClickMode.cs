// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.AutoFilterRowClickMode, what a click on the auto filter row does.
namespace DevExpress.Xpf.Grid
{
    public enum AutoFilterRowClickMode
    {
        Default,
        Click
    }
}
