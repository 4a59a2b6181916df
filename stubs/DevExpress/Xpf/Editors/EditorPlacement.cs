// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.EditorPlacement): where an editor button sits.
namespace DevExpress.Xpf.Editors
{
    public enum EditorPlacement
    {
        None,
        EditBox,
        Popup
    }
}
