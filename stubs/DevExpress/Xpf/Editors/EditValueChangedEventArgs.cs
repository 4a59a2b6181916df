// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.EditValueChangedEventArgs): the old and new value of an editor.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}
