using System.Windows.Data;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    /// <summary>
    /// The user screens' input rules: a user ID takes the system's ID mask, a name at most what
    /// a user's record holds (users.Name); a combo box's clear button shows while it is enabled.
    /// </summary>
    internal static class EditorHelper
    {
        public static void SetUserIDInput(TextEdit txtUserID)
        {
            Ingress.Helpers.UiBuilder.SetUserIdMask(txtUserID);
        }

        public static void SetUsernameInput(TextEdit txtUsername)
        {
            txtUsername.MaxLength = 200;
        }

        public static Binding CreateIsEnabledBinding(bool isEnabled)
        {
            return Ingress.Helpers.UiBuilder.CreateNullButtonBinding(isEnabled);
        }

        public static void SetProperty(this TextEdit txtUserID)
        {
            SetUserIDInput(txtUserID);
        }

        public static void SetUsernameProperty(this TextEdit txtUsername)
        {
            SetUsernameInput(txtUsername);
        }
    }
}
