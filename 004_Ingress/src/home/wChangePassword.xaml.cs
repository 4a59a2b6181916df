/*
 * Window that changes a user's password in one of two modes. In normal mode the old password is
 * required and checked; in temporary-login mode the old-password row is hidden. The constructor
 * picks the target user and the mode, and PopulateMultilangual localises the labels. As the user
 * types, the new-password editor's strength event scores the text with getPasswordStrength and
 * sizes a progress bar, while ShowConfirmPasswordHints shows or hides a mismatch warning.
 * btnUpdate_Click validates in a fixed order, then stores the new password, records its MD5 in
 * history, updates the change timestamp, writes an audit trail entry and closes with DialogResult
 * true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.IngressLib;

namespace Ingress.home
{
    /// <summary>
    /// Interaction logic for wChangePassword.xaml
    /// </summary>
    public partial class wChangePassword : DevExpress.Xpf.Core.DXWindow
    {
        #region Class Variables

        /// <summary>
        /// Localised text for "Medium", set in PopulateMultilangual and appended to the field label
        /// in the empty-field messages of btnUpdate_Click.
        /// </summary>
        string sCommMedium = "";
        /// <summary>
        /// ID of the user whose password is read, checked against history and updated; falls back
        /// to the logged-in system user when the constructor gets no ID.
        /// </summary>
        string MODULE_ID = "";
        /// <summary>
        /// True when opened for a temporary login: the old-password row is hidden and
        /// btnUpdate_Click skips both old-password checks.
        /// </summary>
        bool bTempLogin = false;
        /// <summary>
        /// Set false in the constructor when no user ID was passed; read only by uc_Loaded.
        /// </summary>
        bool IS_CURRENT_USER = true;

        /// <summary>
        /// Maps the 1–5 score from getPasswordStrength onto the label and bar width chosen in
        /// txtNewPassword_CustomPasswordStrength; a score of 0 has no member and falls to the
        /// default case.
        /// </summary>
        private enum enumPasswordStrength
        {
            WEAK1 = 1,
            WEAK2 = 2,
            Medium = 3,
            STRONG1 = 4,
            STRONG2 = 5
        }

        #endregion

        public wChangePassword(bool tempLogin, string sUserID = "")
        {
            InitializeComponent();

            Helpers.AppHelper.SetWindowIcon(this);
            // Places the window at the top-left corner of the desktop work area instead of letting
            // WPF position it.
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Left = SystemParameters.WorkArea.Left;
            this.Top = SystemParameters.WorkArea.Top;

            DevExpress.Xpf.Core.ThemeManager.SetThemeName(prgPasswordStrength, SystemSettings.ThemeName);

            bTempLogin = tempLogin;

            // Must run before any message is shown, because btnUpdate_Click reuses the label texts
            // and sCommMedium set here.
            PopulateMultilangual();

            MODULE_ID = sUserID;
            //For Share Password Purpose
            if (string.IsNullOrWhiteSpace(MODULE_ID))
            {
                // A blank sUserID means the logged-in system user's own ID becomes the target.
                MODULE_ID = AppLib.IngressLib.SystemSettings.SystemUserID.ToString();
                IS_CURRENT_USER = false;
            }

            // Pressing Enter in any box triggers Save.
            btnUpdate.IsDefault = true;

            // Cancel is enabled here only in normal mode; in temporary-login mode it keeps the
            // state it has from the XAML.
            if (!tempLogin)
            {
                txtOldPassword.Focus();
                btnCancel.IsEnabled = true;
            }
            else
            {
                txtNewPassword.Focus();
                // Collapsing the grid row to zero height hides the old-password label and box
                // without removing them.
                gRowOldPassword.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        #region Function

        /// <summary>
        /// Every label goes through PopulateMultilangual with its English text as the lookup key;
        /// Cancel uses a shared label instead.
        /// </summary>
        protected void PopulateMultilangual()
        {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Change Password");
            lblOldPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Old Password");
            lblNewPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual("New Password");
            lblConfirmPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Confirm Password");
            btnUpdate.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Save");
            btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
            txtWarningComfirmPasswordNotSame.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Confirm Password does NOT match");
            lblPasswordStrength.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Password Strength") + " : ";
            lblPasswordHint.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Strong Password : at least (X) characters \r\nWeak Password : Do not use any of your name, date of birth, or User ID");
            sCommMedium = AppLib.lib.clsFuncs.PopulateMultilangual("Medium");
        }

        /// <summary>
        /// Scores a password 0 to 5 after trimming: 0 for blank, 1 for 1–3 characters, otherwise
        /// one point each for length ≥ 8, length ≥ 12, a lowercase letter, an uppercase letter and
        /// a listed special character. Example: "Abcdefgh1" gets 1 for length 9, 1 for lowercase
        /// and 1 for uppercase, but nothing for the symbol test, totalling 3 (Medium).
        /// </summary>
        int getPasswordStrength(string pass)
        {
            int sOneUppercase = 0;
            if (string.IsNullOrWhiteSpace(pass))
            {
                return 0;
            }
            else
            {
                pass = pass.Trim();
                if (pass.Length < 1) return 0;
                if (pass.Length < 4) return 1;

                // From here a 4–7 character password scores only through character classes, e.g.
                // "abcd" scores 1. The special-character pattern matches only when some character
                // precedes the symbol.
                if (pass.Length >= 8)
                    sOneUppercase++;
                if (pass.Length >= 12)
                    sOneUppercase++;
                //four point - at least one lowercase character
                if (System.Text.RegularExpressions.Regex.Match(pass, @"[a-z]").Success)
                    sOneUppercase++;
                //five point - at least one uppercase character
                if (System.Text.RegularExpressions.Regex.Match(pass, @"[A-Z]").Success)
                    sOneUppercase++;
                //six point - at least one special characters
                if (System.Text.RegularExpressions.Regex.Match(pass, @".[!,@,#,$,%,^,&,*,?,_,~,-,(,)]").Success)
                    sOneUppercase++;

                return sOneUppercase;
            }
        }

        /// <summary>
        /// Shows the mismatch warning row when the trimmed new and confirm texts differ, and hides
        /// it when they match or both are blank; trimming mirrors the comparison btnUpdate_Click
        /// makes.
        /// </summary>
        protected void ShowConfirmPasswordHints()
        {
            string sPassword = txtNewPassword.Text.Trim();
            string sConfirmPassword = txtConfirmPassword.Text.Trim();

            if (string.IsNullOrWhiteSpace(sPassword) && string.IsNullOrWhiteSpace(sConfirmPassword))
            {
                grdComfirmedPasswordHint.Height = new GridLength(0d, GridUnitType.Pixel);
            }
            else
            {
                // Typing only in the new-password box already shows the warning, since an empty
                // confirm text differs from it.
                bool boxVisible = (sPassword != sConfirmPassword);
                grdComfirmedPasswordHint.Height = (boxVisible) ? new GridLength(1d, GridUnitType.Auto) : new GridLength(0d, GridUnitType.Pixel);
            }
        }

        #endregion

        #region Event

        void uc_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (bTempLogin)
                {
                    if (IS_CURRENT_USER) return;

                    Button titleButton = (Button)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName(this, DevExpress.Xpf.Core.DXWindow.ButtonParts.PART_CloseButton.ToString());
                }
            }
            catch { /* do nothing */ }
        }

        /// <summary>
        /// Validation stops at the first failure with a message. Checks run in this order: required
        /// fields (old password only in normal mode), matching confirmation, correct old password,
        /// length of at least 8, alphanumeric content, and reuse among the last five passwords. The
        /// last two are skipped when MainWindow.sPasswordExpiryDay is "0". Any exception is caught,
        /// so the window stays open with no message.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // All three inputs are trimmed, so surrounding spaces never count toward length or
                // matching.
                string sOldPass = txtOldPassword.Text.Trim();
                string sNewPass = txtNewPassword.Text.Trim();
                string sConfirmPass = txtConfirmPassword.Text.Trim();

                // Check enter Old Password
                if ((sOldPass == string.Empty) && (!bTempLogin))
                {
                    // The message is the field's label followed by sCommMedium.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), lblOldPassword.Text + " " + sCommMedium, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //Check enter New Password
                if (sNewPass == string.Empty)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), lblNewPassword.Text + " " + sCommMedium, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //Check enter Confirm Password
                if (sConfirmPass == string.Empty)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), lblConfirmPassword.Text + " " + sCommMedium, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //Check Confirm Password		
                if (sNewPass != sConfirmPass)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Confirm Password does NOT match"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                if (!bTempLogin)
                {
                    // The stored value is fetched and compared through IsPasswordMatch rather than
                    // by direct string equality.
                    string sOldPassDB = AppLib.lib.clsFuncs.GetSystemUserPassword(MODULE_ID);
                    //Check enter correct Old Password
                    if (!AppLib.lib.clsFuncs.IsPasswordMatch(sOldPassDB, sOldPass))
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Invalid Old Password!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                }

                //Strength Must :
                //1. Starting dari Password minimum 8 aksara 
                if (sNewPass.Length < 8)
                {
                    // Length is checked on the trimmed text, e.g. "  abc1234  " counts as 7
                    // characters and is rejected.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Password must be at least minimum 8 characters"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                //2. Kombinasi Alphanumeric
                if (!AppLib.Data.Function.IsPasswordContainsAlphanumeric(sNewPass) && MainWindow.sPasswordExpiryDay != "0")
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Password must contain alphanumeric"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //3. Check Password History : (5) Recently Used Passwords
                if (AppLib.Data.Function.IsPasswordReuse(MODULE_ID, AppLib.core.FTEncryption.MD5_Encryption(sNewPass), 5) && MainWindow.sPasswordExpiryDay != "0")
                {
                    // History entries hold MD5 hashes, so the new password is hashed the same way
                    // before comparison.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("You have used this password before. Please try a new password, different from your last five passwords."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //Update System User
                if (!AppLib.lib.clsFuncs.UpdateSystemUserPassword(MODULE_ID, sNewPass))
                {
                    // If the update fails, no history row, timestamp or audit entry is written.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Password Update Failed"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                //Simpan Sejarah Password
                AppLib.Data.Function.AddPasswordHistory(MODULE_ID, AppLib.core.FTEncryption.MD5_Encryption(sNewPass));
                // History is added only after a successful update; the second argument is true
                // unless sPasswordExpiryDay is "0".
                AppLib.Data.Function.UpdateSystemUserPasswordUpdateOn(MODULE_ID, (MainWindow.sPasswordExpiryDay != "0"));

                AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.CLIENT_LOGIN.ToString(), "SYSTEM USER PASSWORD MANAGEMENT",
                MODULE_ID, AppLib.IngressLib.SystemSettings.SystemUserName, "Update System User",
                "", "", "Update Password Success");

                MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("Password Update Successful"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                // DialogResult true tells a ShowDialog caller the password was changed; Cancel
                // sets false.
                base.DialogResult = true;
                base.Close();
            }
            catch { /* do nothing */ }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = false;
            base.Close();
        }

        /// <summary>
        /// Replaces the editor's own strength rating: the score from getPasswordStrength picks a
        /// label and bar width, e.g. score 3 shows "Medium" at 150 pixels, while score 0 clears the
        /// label and sets the width to 0.
        /// </summary>
        private void txtNewPassword_CustomPasswordStrength(object sender, DevExpress.Xpf.Editors.PasswordStrengthEventArgs e)
        {
            string vTxtPasswordStrength = string.Empty;
            int vWidth = 100;

            string sPassword = (e.Password as string).Trim();
            int sContainingTypesCount = getPasswordStrength(sPassword);
            switch ((enumPasswordStrength)sContainingTypesCount)
            {
                case enumPasswordStrength.WEAK1:
                    vTxtPasswordStrength = "Weak";
                    vWidth = 50;
                    break;
                case enumPasswordStrength.WEAK2:
                    vTxtPasswordStrength = "Weak";
                    vWidth = 100;
                    break;
                case enumPasswordStrength.Medium:
                    vTxtPasswordStrength = "Medium";
                    vWidth = 150;
                    break;
                case enumPasswordStrength.STRONG1:
                    vTxtPasswordStrength = "Strong";
                    vWidth = 200;
                    break;
                case enumPasswordStrength.STRONG2:
                    vTxtPasswordStrength = "Strong";
                    vWidth = 240;
                    break;
                default:
                    vTxtPasswordStrength = "";
                    vWidth = 0;
                    break;
            }
            // Maximum equals Value, so the bar always appears full and strength shows only through
            // its width.
            prgPasswordStrength.Maximum = prgPasswordStrength.Value = sContainingTypesCount;
            prgPasswordStrength.Width = vWidth;
            txtPasswordStrength.Text = AppLib.lib.clsFuncs.PopulateMultilangual(vTxtPasswordStrength);
        }

        private void txtNewPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            // The hint row appears on first focus and this class never collapses it again.
            grdPasswordHint.Height = new GridLength(1d, GridUnitType.Auto);
        }

        private void txtNewPassword_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The mismatch warning is refreshed here and again when the confirm box gets focus.
            ShowConfirmPasswordHints();
        }

        private void txtConfComfirmPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowConfirmPasswordHints();
        }

        #endregion
    }

}
