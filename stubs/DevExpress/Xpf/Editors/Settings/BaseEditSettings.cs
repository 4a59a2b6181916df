// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.Settings.BaseEditSettings): the editor
// settings that a grid column uses for its cells.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : FrameworkContentElement
    {
        public static readonly DependencyProperty HorizontalContentAlignmentProperty = DependencyProperty.Register(
            "HorizontalContentAlignment", typeof(EditSettingsHorizontalAlignment), typeof(BaseEditSettings));

        public EditSettingsHorizontalAlignment HorizontalContentAlignment
        {
            get { return (EditSettingsHorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }
    }
}
