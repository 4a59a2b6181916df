// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.PasswordStrengthEventHandler).
namespace DevExpress.Xpf.Editors
{
    public delegate void PasswordStrengthEventHandler(object sender, PasswordStrengthEventArgs e);
}
