// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.SelectedItemChangedEventHandler.
namespace DevExpress.Xpf.Grid
{
    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);
}
