using System.Windows;
using AppLib.IngressLib;

namespace Ingress
{
    /// <summary>
    /// What the main window shows once it is up (ShowFirstStartupWindow): the setup wizard on the
    /// program's first start (no company set up yet), then the change of password when the user
    /// signed in with a temporary one or the password is past the expiry days (as PasswordPolicy
    /// after a re-login: not changing an expired one closes the program).
    /// </summary>
    internal class wFirstStartup
    {
        private readonly bool m_blnTempPasswordLogin;

        public wFirstStartup(bool tempPasswordLogin)
        {
            m_blnTempPasswordLogin = tempPasswordLogin;
        }

        public Window Owner { get; set; }

        public bool? ShowDialog()
        {
            bool shown = false;
            if (string.IsNullOrWhiteSpace(SystemSettings.CompanyName))
            {
                wSetupWizard wizard = new wSetupWizard(true) { Owner = Owner };
                wizard.ShowDialog();
                shown = true;
            }
            MainWindow.sPasswordExpiryDay = AppLib.Data.Function.IsSystemSettingPasswordPolicyEnabled();
            bool bPasswordExpired = AppLib.Data.Function.IsSystemUserPasswordExpired(SystemSettings.SystemUserID.ToString(), MainWindow.sPasswordExpiryDay);
            if (m_blnTempPasswordLogin || bPasswordExpired)
            {
                home.wChangePassword changePassword = new home.wChangePassword(true) { Owner = Owner };
                if (changePassword.ShowDialog() != true && bPasswordExpired)
                    Application.Current.Shutdown();
                shown = true;
            }
            return shown;
        }
    }
}
