// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.TabControlSelectionChangingEventHandler).
namespace DevExpress.Xpf.Core
{
    public delegate void TabControlSelectionChangingEventHandler(object sender, TabControlSelectionChangingEventArgs e);
}
