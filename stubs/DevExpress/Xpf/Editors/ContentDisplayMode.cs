// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ContentDisplayMode): what a progress bar shows over its bar.
namespace DevExpress.Xpf.Editors
{
    public enum ContentDisplayMode
    {
        None,
        Value,
        Content
    }
}
