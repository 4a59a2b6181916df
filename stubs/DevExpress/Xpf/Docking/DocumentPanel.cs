// Stand-in for DevExpress WPF (DevExpress.Xpf.Docking.DocumentPanel): a document dock panel.
namespace DevExpress.Xpf.Docking
{
    public class DocumentPanel : LayoutPanel
    {
    }
}
