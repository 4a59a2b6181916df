// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.PopupBaseEdit): an editor with a drop-down
// that opens and closes and raises PopupClosed when it closes.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class PopupBaseEdit : ButtonEdit
    {
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(
            "IsPopupOpen", typeof(bool), typeof(PopupBaseEdit), new FrameworkPropertyMetadata(false, OnIsPopupOpenChanged));

        public static readonly RoutedEvent PopupClosedEvent = EventManager.RegisterRoutedEvent(
            "PopupClosed", RoutingStrategy.Direct, typeof(ClosePopupEventHandler), typeof(PopupBaseEdit));

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public event ClosePopupEventHandler PopupClosed
        {
            add { AddHandler(PopupClosedEvent, value); }
            remove { RemoveHandler(PopupClosedEvent, value); }
        }

        public void ClosePopup()
        {
            IsPopupOpen = false;
        }

        private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PopupBaseEdit edit = (PopupBaseEdit)d;
            // Any switch of IsPopupOpen to false raises PopupClosed directly here; DevExpress
            // first raises PopupClosing, which can cancel the close.
            if (!(bool)e.NewValue)
                edit.RaiseEvent(new ClosePopupEventArgs(PopupClosedEvent, edit.EditValue));
        }
    }
}
