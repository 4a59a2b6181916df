// Stand-in for DevExpress WPF (DevExpress.Xpf.Docking.LayoutPanel): a dock panel.
namespace DevExpress.Xpf.Docking
{
    public class LayoutPanel : ContentItem
    {
    }
}
