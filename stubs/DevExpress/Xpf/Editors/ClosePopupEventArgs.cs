// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ClosePopupEventArgs): the value a drop-down closed with.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(RoutedEvent routedEvent, object editValue) : base(routedEvent)
        {
            EditValue = editValue;
        }

        public object EditValue { get; set; }
    }
}
