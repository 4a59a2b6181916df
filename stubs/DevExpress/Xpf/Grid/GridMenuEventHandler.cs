// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridMenuEventHandler.
namespace DevExpress.Xpf.Grid
{
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
}
