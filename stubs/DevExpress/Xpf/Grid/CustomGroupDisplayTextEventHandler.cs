// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.CustomGroupDisplayTextEventHandler.
namespace DevExpress.Xpf.Grid
{
    public delegate void CustomGroupDisplayTextEventHandler(object sender, CustomGroupDisplayTextEventArgs e);
}
