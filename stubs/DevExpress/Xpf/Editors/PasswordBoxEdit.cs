// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.PasswordBoxEdit): a password editor; each
// change of the password raises CustomPasswordStrength so the caller can rate it. It shows a
// PasswordBox whose password is the editor's Text.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class PasswordBoxEdit : TextEdit
    {
        public static readonly RoutedEvent CustomPasswordStrengthEvent = EventManager.RegisterRoutedEvent(
            "CustomPasswordStrength", RoutingStrategy.Direct, typeof(PasswordStrengthEventHandler), typeof(PasswordBoxEdit));

        static PasswordBoxEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PasswordBoxEdit), new FrameworkPropertyMetadata(typeof(PasswordBoxEdit)));
        }

        private PasswordBox box;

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

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            box = GetTemplateChild("PART_Password") as PasswordBox;
            if (box == null)
                return;
            box.Password = Text ?? string.Empty;
            box.PasswordChanged += (sender, e) => Text = box.Password;
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            base.OnEditValueChanged(oldValue, newValue);
            if (box != null && box.Password != (Text ?? string.Empty))
                box.Password = Text ?? string.Empty;
            // The arguments carry only the password, so a handler cannot hand back a strength,
            // unlike DevExpress, whose handler sets one for the editor to show.
            RaiseEvent(new PasswordStrengthEventArgs(CustomPasswordStrengthEvent, Text));
        }
    }
}
