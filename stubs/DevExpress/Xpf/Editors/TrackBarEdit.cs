// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.TrackBarEdit): a slider editor.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class TrackBarEdit : RangeBaseEdit
    {
        static TrackBarEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TrackBarEdit), new FrameworkPropertyMetadata(typeof(TrackBarEdit)));
        }
    }
}
