// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.CheckEdit): a check editor whose IsChecked and
// EditValue are kept the same; a click toggles it and raises Checked / Unchecked / Indeterminate.
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace DevExpress.Xpf.Editors
{
    [ContentProperty("Content")]
    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool?), typeof(CheckEdit),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(CheckEdit));

        public static readonly DependencyProperty IsThreeStateProperty = DependencyProperty.Register(
            "IsThreeState", typeof(bool), typeof(CheckEdit));

        public static readonly RoutedEvent CheckedEvent = ToggleButton.CheckedEvent.AddOwner(typeof(CheckEdit));

        public static readonly RoutedEvent UncheckedEvent = ToggleButton.UncheckedEvent.AddOwner(typeof(CheckEdit));

        public static readonly RoutedEvent IndeterminateEvent = ToggleButton.IndeterminateEvent.AddOwner(typeof(CheckEdit));

        public static readonly RoutedEvent ClickEvent = ButtonBase.ClickEvent.AddOwner(typeof(CheckEdit));

        static CheckEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckEdit), new FrameworkPropertyMetadata(typeof(CheckEdit)));
        }

        public CheckEdit()
        {
            EditValue = false;
        }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public bool IsThreeState
        {
            get { return (bool)GetValue(IsThreeStateProperty); }
            set { SetValue(IsThreeStateProperty, value); }
        }

        public event RoutedEventHandler Checked
        {
            add { AddHandler(CheckedEvent, value); }
            remove { RemoveHandler(CheckedEvent, value); }
        }

        public event RoutedEventHandler Unchecked
        {
            add { AddHandler(UncheckedEvent, value); }
            remove { RemoveHandler(UncheckedEvent, value); }
        }

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>
        /// Only a left mouse press toggles here, and it does so on the press. The library's check
        /// editor also toggles with the Space key.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (IsReadOnly || !IsEnabled)
                return;
            if (IsChecked == true)
                IsChecked = IsThreeState ? null : false;
            else
                IsChecked = IsChecked.HasValue;
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            e.Handled = true;
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            IsChecked = ToChecked(newValue);
        }

        private static bool? ToChecked(object value)
        {
            return value == null ? null : value is bool b ? b : value.ToString() == bool.TrueString;
        }

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CheckEdit edit = (CheckEdit)d;
            bool? value = (bool?)e.NewValue;
            if (ToChecked(edit.EditValue) != value)
                edit.EditValue = value;
            edit.RaiseEvent(new RoutedEventArgs(value == true ? CheckedEvent : value == false ? UncheckedEvent : IndeterminateEvent, edit));
        }
    }
}
