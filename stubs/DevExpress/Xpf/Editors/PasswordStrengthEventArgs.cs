// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.PasswordStrengthEventArgs): the password to rate.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class PasswordStrengthEventArgs : RoutedEventArgs
    {
        public PasswordStrengthEventArgs(RoutedEvent routedEvent, string password) : base(routedEvent)
        {
            Password = password;
        }

        public string Password { get; }
    }
}
