// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.BaseEdit): the editor base that holds EditValue
// and raises EditValueChanging (cancelable) and EditValueChanged with the old and new value.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged, CoerceEditValue));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(BaseEdit), new FrameworkPropertyMetadata(false));

        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanged", RoutingStrategy.Direct, typeof(EditValueChangedEventHandler), typeof(BaseEdit));

        public static readonly RoutedEvent EditValueChangingEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanging", RoutingStrategy.Direct, typeof(EditValueChangingEventHandler), typeof(BaseEdit));

        // The editor is no tab stop of its own: Tab and Focus() reach the field of its look (OnGotKeyboardFocus).
        static BaseEdit()
        {
            IsTabStopProperty.OverrideMetadata(typeof(BaseEdit), new FrameworkPropertyMetadata(false));
        }

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Here this is only EditValue.ToString(), or empty for null. The library's editors also
        /// apply display formatting such as DisplayFormatString.
        /// </summary>
        public virtual string DisplayText
        {
            get { return EditValue == null ? string.Empty : EditValue.ToString(); }
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add { AddHandler(EditValueChangedEvent, value); }
            remove { RemoveHandler(EditValueChangedEvent, value); }
        }

        public event EditValueChangingEventHandler EditValueChanging
        {
            add { AddHandler(EditValueChangingEvent, value); }
            remove { RemoveHandler(EditValueChangingEvent, value); }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this)
                MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }

        // Called after EditValue changed, before EditValueChanged is raised: derived editors bring
        // their own state (text, check state, selection) in line with the value here.
        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
        }

        private static object CoerceEditValue(DependencyObject d, object baseValue)
        {
            BaseEdit edit = (BaseEdit)d;
            object oldValue = edit.GetValue(EditValueProperty);
            if (Equals(oldValue, baseValue))
                return baseValue;
            EditValueChangingEventArgs e = new EditValueChangingEventArgs(oldValue, baseValue) { RoutedEvent = EditValueChangingEvent };
            edit.RaiseEvent(e);
            return e.IsCancel ? oldValue : baseValue;
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BaseEdit edit = (BaseEdit)d;
            edit.OnEditValueChanged(e.OldValue, e.NewValue);
            edit.RaiseEvent(new EditValueChangedEventArgs(e.OldValue, e.NewValue) { RoutedEvent = EditValueChangedEvent });
        }
    }
}
