// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ButtonEdit): a text editor with buttons,
// among them the button that clears the value.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class ButtonEdit : TextEdit
    {
        public static readonly DependencyProperty NullValueButtonPlacementProperty = DependencyProperty.Register(
            "NullValueButtonPlacement", typeof(EditorPlacement?), typeof(ButtonEdit));

        public EditorPlacement? NullValueButtonPlacement
        {
            get { return (EditorPlacement?)GetValue(NullValueButtonPlacementProperty); }
            set { SetValue(NullValueButtonPlacementProperty, value); }
        }
    }
}
