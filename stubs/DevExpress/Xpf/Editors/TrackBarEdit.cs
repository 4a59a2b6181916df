// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.TrackBarEdit): a slider editor.
namespace DevExpress.Xpf.Editors
{
    public class TrackBarEdit : RangeBaseEdit
    {
    }
}
