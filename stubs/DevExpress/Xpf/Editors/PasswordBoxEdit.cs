// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.PasswordBoxEdit): a password editor; each
// change of the password raises CustomPasswordStrength so the caller can rate it.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class PasswordBoxEdit : TextEdit
    {
        public static readonly RoutedEvent CustomPasswordStrengthEvent = EventManager.RegisterRoutedEvent(
            "CustomPasswordStrength", RoutingStrategy.Direct, typeof(PasswordStrengthEventHandler), typeof(PasswordBoxEdit));

        public string Password
        {
            get { return Text; }
            set { Text = value; }
        }

        public event PasswordStrengthEventHandler CustomPasswordStrength
        {
            add { AddHandler(CustomPasswordStrengthEvent, value); }
            remove { RemoveHandler(CustomPasswordStrengthEvent, value); }
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            base.OnEditValueChanged(oldValue, newValue);
            RaiseEvent(new PasswordStrengthEventArgs(CustomPasswordStrengthEvent, Text));
        }
    }
}
