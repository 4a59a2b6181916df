/*
 * Runs the login dialog. The constructor loads localized labels, tests whether the configured
 * server answers on its socket, restores a remembered user name and may show an information icon.
 * A user signs in either with a user name and password, optionally retried with a temporary key,
 * or through the OFIS verification window, and both routes end in SuccessLogin. SuccessLogin
 * checks the account status and login state, stores the user's ID, name, roles and home page, and
 * closes with DialogResult true. The caller then reads those values through the read-only
 * properties at the end.
 */
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Data;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;

namespace Ingress.Login
{
    public partial class LoginScreen
    {
        /// <summary>
        /// Filled only by SuccessLogin on an accepted login; until then the properties return 0 or
        /// empty strings.
        /// </summary>
        private int intUserID = 0;
        private string strUserName = String.Empty;
        private string strUserRoles = String.Empty;
        private string strDefaultHomePage = String.Empty;
        private string Label_ConnectOK = String.Empty;
        private string Label_NoConnection = String.Empty;
        /// <summary>
        /// Mode string handed to the OFIS verification window when its image is clicked.
        /// </summary>
        private string strOFISVerifyMode = "Login";
        private string Label_LoginAccount = String.Empty;
        /// <summary>
        /// When true, an unreachable server closes the dialog at once and SuccessLogin skips the
        /// login-state check.
        /// </summary>
        private bool IsExit = false;
        /// <summary>
        /// Kept so ShowStatus can decide whether to fill the temporary key box.
        /// </summary>
        private bool IsShowServerBtn = false;
        /// <summary>
        /// Set true only when the password check failed and the retry with the temporary key
        /// succeeded; reset at the start of every button login attempt.
        /// </summary>
        private bool bIsLogInTemporary = false;

        public LoginScreen(bool showServerBtn, bool isExit)
        {
            try
            {
                InitializeComponent();
                clsAppFuncs.InitializeWindow(this);
                IsExit = isExit;
                IsShowServerBtn = showServerBtn;

                // Must run before ShowStatus, which builds the status text from Label_ConnectOK
                // and Label_NoConnection.
                PopulateMultilangual();
                // Can schedule the dialog to close when IsExit is set and the server is
                // unreachable.
                ShowStatus();
                ShowRemembermeData();
                ShowToolTip();

                // Hidden rather than Collapsed, so the button keeps its layout space.
                if (!showServerBtn)
                    btnServer.Visibility = Visibility.Hidden;

                if (WindowState == WindowState.Minimized)
                    WindowState = WindowState.Normal;
                txtUser.Focus();

                // Makes Enter in either text box trigger btnLogin_Click.
                btnLogin.IsDefault = true;

                Activate();
                Focus();
            }
            catch (Exception ex)
            {
                // Construction errors are only written to the debug file, so the window can still
                // open partly initialized.
                clsFuncs.WriteErrorDebugFile(ex.ToString());
            }
        }

        protected void PopulateMultilangual()
        {
            clsLanguage.Label_OK = clsFuncs.PopulateMultilangual("Label_OK".ToString());

            Label_LoginAccount = clsFuncs.PopulateMultilangual_Original("button:LoginScreen_Login", "Login");
            Label_ConnectOK = clsFuncs.PopulateMultilangual_Original("message:ConnectOK", "Successfully Connected to server");
            Label_NoConnection = clsFuncs.PopulateMultilangual_Original("message:NoConnection", "No Server Connection");
            lblUserName.Content = clsFuncs.PopulateMultilangual_Original("label:LoginCredentials_UserName", "Username");
            lblPassword.Content = clsFuncs.PopulateMultilangual_Original("label:LoginCredentials_Password", "Password");
            btnLogin.Content = Label_LoginAccount;
            btnServer.Content = clsFuncs.PopulateMultilangual_Original("button:LoginScreen_SetServer", "Server Settings");
            lblLoginDescription.Text = clsFuncs.PopulateMultilangual_Original("label:LoginScreen_Label1", "Please insert your login details");
            // Title is the login caption, a dash and the display version, e.g. "Login - " followed
            // by the version text.
            Title = Label_LoginAccount + " - " + AppLib.lib.clsConst.Application_Version_Display;
            tblRemember.Text = clsFuncs.PopulateMultilangual_Original("label:LoginCredentials_Remember", "label:LoginCredentials_Remember");
        }

        protected void ShowStatus()
        {
            // Entry 0 is used as the server address and entry 1 as the port; the address is
            // trimmed before the socket test and the status text.
            string[] strValues = clsAppFuncs.GetSystemSettings();
            string strServerAddress = strValues[0].Trim();
            string strServerPort = strValues[1];

            if (clsAppFuncs.IsSocketConnect(strServerAddress, clsCommon.ToInt(strServerPort)))
            {
                lblStatus.Text = Label_ConnectOK + " : " + strServerAddress;
            }
            else
            {

                // With IsExit set, a failed connection ends the dialog with DialogResult true
                // instead of letting the user retry.
                if (IsExit)
                {
                    // WPF allows DialogResult only once the window is shown as a dialog, so when
                    // this runs from the constructor the close is deferred to Loaded; when reached
                    // again from the server settings button the window is already loaded and
                    // closes at once.
                    if (IsLoaded)
                    {
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                    {
                        Loaded += (s, e) => { this.DialogResult = true; this.Close(); };
                    }
                }

                lblStatus.Text = Label_NoConnection + " : " + strServerAddress;
            }

            // The temporary key is filled only when the server button is shown and the address is
            // "(local)" or one specific machine name, compared upper-case; otherwise the box is
            // cleared, which turns off the temporary-key retry in btnLogin_Click.
            if (IsShowServerBtn && (strServerAddress == "(local)" || strServerAddress.ToUpper() == "DESKTOP-FIZLIOC"))
            {
                txtTempKey.Text = clsFuncs.GetLoginTemporaryKey();
            }
            else
            {
                txtTempKey.Text = "";
            }
        }

        protected void ShowToolTip()
        {
            // Reads the stored server address straight from the database and compares it with the
            // upper-case MD5 hex of a fixed string; only an exact match shows the information icon
            // with the release date as its tooltip.
            string strServerAddress = clsCommon.SQLGetSingleRecord("SELECT ServerAddress FROM SystemSetting");
            string strMD5 = AppLib.core.FTEncryption.MD5_Hash("OGS");

            strMD5 = strMD5.ToUpper();
            for (int i = 2; i < strMD5.Length; i += 3)
                strMD5 = strMD5.Insert(i, ""); ;

            if (strMD5 == strServerAddress)
            {
                imgInformation.Visibility = Visibility.Visible;

                ToolTip toolTip = new ToolTip();
                toolTip.Content = clsAppFuncs.GetApplicationReleaseDate();
                imgInformation.ToolTip = toolTip;
            }
            else
            {
                imgInformation.Visibility = Visibility.Hidden;
            }
        }

        protected void ShowRemembermeData()
        {
            string strRemeberMe = string.Empty;
            try
            {
                // A non-empty stored name ticks Remember me, fills the user box and moves focus to
                // the password; any error reading the setting is swallowed and leaves both
                // untouched.
                strRemeberMe = Ingress.Properties.Settings.Default.RememberMe;
                if (strRemeberMe != string.Empty)
                {
                    chkRemember.IsChecked = true;
                    txtUser.Text = strRemeberMe;
                    txtPassword.Focus();
                }
            }
            catch { }
        }

        private void btnServerSetting_Click(object sender, RoutedEventArgs e)
        {
            // Topmost is cleared so the settings dialog is not kept behind this window.
            Topmost = false;

            ServerSettingScreen sw = new ServerSettingScreen();

            // The database is reconnected only when the settings dialog returns something other
            // than true and reports a changed connection string.
            if (sw.ShowDialog() != true)
            {
                if (sw.IsConnectionStringChanged)
                    clsAppFuncs.ConnectDatabase();
            }

            // ShowStatus repeats the socket test against the possibly new address and may close
            // this dialog when IsExit is set; the wait cursor covers that test.
            this.Cursor = Cursors.Wait;
            ShowStatus();
            this.txtUser.Focus();
            this.Cursor = Cursors.Arrow;
        }

        private void OFISImgLogin_MouseDown(object sender, MouseButtonEventArgs e)
        {
            bool bVerify = false;
            string VerificationID = string.Empty;

            try
            {
                Topmost = false;
                User.winOFISVerify win = new User.winOFISVerify(strOFISVerifyMode);

                // The verification window reports its outcome through static members; when it
                // reports no connection it is never shown and the click does nothing.
                if (User.winOFISVerify.bIsNotConnected == false)
                {
                    win.ShowDialog();

                    VerificationID = User.winOFISVerify.sID;
                    bVerify = User.winOFISVerify.isVerify;

                    // A verified ID is looked up as a system user and the first row goes through
                    // SuccessLogin; an unverified result or empty table leaves the dialog open
                    // with no message.
                    if (bVerify == true)
                    {
                        using (DataTable dt = AppLib.Data.Function.SystemUser_Get(VerificationID))
                        {
                            if (dt.Rows.Count > 0)
                            {
                                SuccessLogin(dt);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(ex.Message, MessageBoxImage.Error);
            }
        }

        private void OFISImgLogin_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hand cursor only while the pointer is over the OFIS image; MouseLeave restores the
            // arrow.
            Cursor = Cursors.Hand;
        }

        private void OFISImgLogin_MouseLeave(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult false tells the caller that nobody signed in.
            this.DialogResult = false;
            this.Close();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            Topmost = false;
            // Blank or whitespace-only user name and password are rejected before any database
            // call, with focus moved to the empty field.
            if (txtUser.Text.Trim() == "")
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("message:Audit_NoUserName", "No username, please insert it"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtUser.Focus();
                return;
            }
            else if (txtPassword.Text.Trim() == "")
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("message:Audit_NoPassword", "No password, please insert it"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtPassword.Focus();
                return;
            }
            else
            {
                try
                {
                    // Reset so a failed temporary-key attempt cannot leak into a later login.
                    bIsLogInTemporary = false;

                    // An empty connection string is treated as no server connection.
                    if (SystemSettings.ConnectionString != "")
                    {
                        using (DataTable dt = clsFuncs.GetSystemUserInfo(txtUser.Text, txtPassword.Text))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                SuccessLogin(dt);
                            }
                            else
                            {
                                // When the plain check returns null or no rows, a non-empty
                                // temporary key gives a second try with the same credentials plus
                                // the trimmed key; a wrong password with an empty key box goes
                                // straight to Invalid Login.
                                if (txtTempKey.Text.Trim() != "")
                                {
                                    using (DataTable dt2 = clsFuncs.GetSystemUserInfo(txtUser.Text, txtPassword.Text, txtTempKey.Text.Trim()))
                                    {
                                        if (dt2 != null && dt2.Rows.Count > 0)
                                        {
                                            bIsLogInTemporary = true;
                                            SuccessLogin(dt2);
                                        }
                                        else
                                        {
                                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("message:Audit_InvalidLogin", "Invalid Login"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                            txtUser.Focus();
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("message:Audit_InvalidLogin", "Invalid Login"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    txtUser.Focus();
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_ReplaceApplicationName("message:Audit_NoServerConnection", "Not Connected to" + AppLib.lib.clsConst.Application_Name + "Application Server"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtUser.Focus();
                        return;
                    }
                }
                catch
                {
                    // Any exception from the lookups or from SuccessLogin lands here with a
                    // generic retry message, and the dialog stays open.
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("message:Audit_ErrorIO", "Try Again. If problem persist, please contact your administrator."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Reads only the first row, which must hold Status, UserID, UserName, UserRoles and
        /// DefaultHomePage columns; only the exact status text "Active" is accepted, anything else
        /// shows the suspended message.
        /// </summary>
        protected void SuccessLogin(DataTable dtAccount)
        {
            if (dtAccount.Rows[0]["Status"].ToString() == "Active")
            {
                int intLoginStatus = 0;
                string uid = dtAccount.Rows[0]["UserID"].ToString();

                // In IsExit mode the login-state check is skipped and the account is treated as
                // status 1.
                if (IsExit)
                {
                    intLoginStatus = 1;
                }
                else
                {
                    // This code treats 1 as allowed, 2 as already logged in, and any other value
                    // as a lost server connection.
                    intLoginStatus = clsAppFuncs.CheckLoginStatus(uid);
                }

                if (intLoginStatus == 1)
                {
                    // UserID text is converted with clsCommon.ToInt before it is stored for the
                    // UserID property.
                    intUserID = clsCommon.ToInt(uid);
                    strUserName = dtAccount.Rows[0]["UserName"].ToString();
                    strUserRoles = dtAccount.Rows[0]["UserRoles"].ToString();
                    strDefaultHomePage = dtAccount.Rows[0]["DefaultHomePage"].ToString();

                    // The remembered name is the trimmed user box, or empty when Remember me is
                    // unticked; ShowRemembermeData reads this same setting.
                    if (chkRemember.IsChecked == true)
                        Ingress.Properties.Settings.Default.RememberMe = txtUser.Text.Trim();
                    else
                        Ingress.Properties.Settings.Default.RememberMe = "";

                    // Only this branch closes with DialogResult true, so the caller reads the
                    // properties only after an accepted login.
                    DialogResult = true;
                    this.Close();
                }
                else if (intLoginStatus == 2)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("message:Audit_AccountIsLoggedIn", "Account is logged in, please contact your administrator"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtUser.Focus();
                }
                else
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_ReplaceApplicationName("message:Audit_NoServerConnection", "Not Connected to" + AppLib.lib.clsConst.Application_Name + "Application Server"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtUser.Focus();
                }
            }
            else
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("message:Common_UserSuspend", "Your account has been suspended. Please contact your administrator"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtUser.Focus();
            }
        }

        /// <summary>
        /// Meaningful only after the dialog returned true; 0 otherwise.
        /// </summary>
        public int UserID
        {
            get { return this.intUserID; }
        }

        public string UserName
        {
            get { return this.strUserName; }
        }

        public string UserRoles
        {
            get { return this.strUserRoles; }
        }
        public string DefaultHomePage
        {
            get { return this.strDefaultHomePage; }
        }

        /// <summary>
        /// True only when the last button login needed the temporary key; the OFIS route never sets
        /// it.
        /// </summary>
        public bool IsTemporaryLogin
        {
            get { return this.bIsLogInTemporary; }
        }
    }
}
