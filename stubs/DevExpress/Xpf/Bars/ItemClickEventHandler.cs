// Stand-in for DevExpress WPF (DevExpress.Xpf.Bars.ItemClickEventHandler).
namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
