// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridColumnDataEventHandler.
namespace DevExpress.Xpf.Grid
{
    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);
}
