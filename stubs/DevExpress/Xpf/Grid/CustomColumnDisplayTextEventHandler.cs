// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.CustomColumnDisplayTextEventHandler.
namespace DevExpress.Xpf.Grid
{
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
}
