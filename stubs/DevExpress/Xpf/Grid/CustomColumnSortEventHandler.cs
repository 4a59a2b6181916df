// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.CustomColumnSortEventHandler.
namespace DevExpress.Xpf.Grid
{
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
}
