// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.FocusedRowChangedEventHandler.
namespace DevExpress.Xpf.Grid
{
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}
