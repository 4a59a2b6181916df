// Stand-in for DevExpress WPF (DevExpress.Xpf.Docking.ContentItem): a dock layout item that shows content.
namespace DevExpress.Xpf.Docking
{
    public class ContentItem : BaseLayoutItem
    {
    }
}
