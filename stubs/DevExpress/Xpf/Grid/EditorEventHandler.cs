// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.EditorEventHandler.
namespace DevExpress.Xpf.Grid
{
    public delegate void EditorEventHandler(object sender, EditorEventArgs e);
}
