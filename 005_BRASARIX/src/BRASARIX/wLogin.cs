/*
 * Shows the login window and signs a system user in, either by username and password or by a
 * fingerprint read from a ZKFPEngX reader. The constructor applies the skin, then fills in
 * translated captions, a remembered username and a licence tooltip. The Login button runs
 * SuccessLogin. A mouse-up on the fingerprint picture starts the reader through Check, and each
 * capture then goes through fpcHandler_OnCapture into Verify. Both paths apply the same AllowLogin
 * and role checks, set SystemSettings.SystemUserID and close the form with DialogResult.OK;
 * fpcHandler and bInitialized tell the button handler whether a reader has to be stopped.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AppLib.IngressLib;
using AppLib.lib;
using ZKFPEngXControl;
using AppLib.Data;
using DevExpress.LookAndFeel;
namespace BRASARIX
{
    public partial class wLogin : DevExpress.XtraEditors.XtraForm
    {
        private bool pbOpen = false;
        /// <summary>
        /// Created only by Check, so it is null until the user first asks for fingerprint login.
        /// </summary>
        private ZKFPEngX fpcHandler = null;
        /// <summary>
        /// True only after InitEngine returned 0; btnLogin_Click reads it to decide whether to call
        /// EndEngine.
        /// </summary>
        private bool bInitialized = false;
        public wLogin()
        {
            // Must run before Initializes, which writes text into the controls created here.
            InitializeComponent();
            pbOpen = false;
            fpcHandler = null;
            bInitialized = false;
            DevExpress.XtraEditors.WindowsFormsSettings.SetPerMonitorDpiAware();
            string sSkinName = AppBootstrap.StartupHelper.GetDefaultText();
            UserLookAndFeel.Default.SetSkinStyle(sSkinName);
            // Makes the Enter key raise btnLogin_Click, so a typed password can be submitted from
            // the keyboard.
            this.AcceptButton = this.btnLogin;
            this.txtUser.Focus();
            this.Focus();
            Initializes();
        }

        void Initializes()
        {
            PopulateMultilangual();
            ShowRemembermeData();
            ShowToolTip();
        }

        protected void PopulateMultilangual()
        {

            // Set before any of the text lookups below in this method.
            SystemSettings.LanguageCode = AppBootstrap.StartupHelper.GetNameByCode(Properties.Settings.Default.Language);
            SystemSettings.IsWindowServices = true;

            lblTemporaryKey.Text = AppLib.lib.clsFuncs.GetLoginTemporaryKey();
            lblSystemUsername.Text = AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblSystemUsername", lblSystemUsername.Text);
            lblPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblPassword", lblPassword.Text); 
            chkRememberMe.Text = AppLib.lib.clsFuncs.PopulateMultilangual_Original("chkRememberMe", chkRememberMe.Text);
            lblFingerPrintTemplate.Text = AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblFingerPrintTemplate", lblFingerPrintTemplate.Text); ;
            btnLogin.Text = AppLib.lib.clsFuncs.PopulateMultilangual_Original("btnLogin", btnLogin.Text); ;
            // The designer text is the placeholder "{WarningNote}", which is swapped here for the
            // text looked up under the key "WarningNote".
            lblWarningNote.Text = AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblWarningNote", lblWarningNote.Text).Replace("{WarningNote}", clsFuncs.GetMultilangual("WarningNote"));
            this.Text = AppBootstrap.StartupHelper.PadCaptionForControl(clsConst.Application_Name + " " + clsConst.Application_Version_Display, this);

        }

        protected void ShowMessageBox(string sMessage)
        {
            MessageBox.Show(this, sMessage, SystemSettings.SoftwareName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        protected void ShowMessageBox(string sMessage, MessageBoxIcon icon)
        {
            MessageBox.Show(this, sMessage, SystemSettings.SoftwareName, MessageBoxButtons.OK, icon);
        }

        protected void ShowRemembermeData()
        {
            // An empty setting means no username is remembered, which matches the empty string
            // SuccessLogin stores when the box is unchecked.
            string sUsername = string.Empty;
            try
            {
                sUsername = Properties.Settings.Default.RememberMe;
                if (sUsername != string.Empty)
                {
                    chkRememberMe.Checked = true;
                    txtUser.Text = sUsername;
                    // The username is already filled in, so focus moves to the password box.
                    txtPswd.Focus();
                }
            }
            catch
            {
            }
        }

        protected void ShowToolTip()
        {
            // The key stored in the database is compared below with one built from clsFuncs.TaxID
            // and clsFuncs.Shortname.
            string sLicenceKeyDB = clsCommon.SQLGetSingleRecord("Select LicenceKeyText from dbo.View_RMS_SystemSettingsV3 where Settings_ModuleID=32099 And Settings_KeyID = 1");
            string sGenLicenseKey = AppLib.core.FTEncryption.MD5_Hash(clsFuncs.TaxID + clsFuncs.Shortname).ToUpper();
            // Each Insert lengthens the string by one, so a step of 3 splits it into pairs:
            // "ABCDEF" becomes "AB-CD-EF" (inserts at 2 and 5; at 8 the length is 8 and the loop
            // stops), with no trailing dash.
            for (int i = 2; i < sGenLicenseKey.Length; i = i + 3)
            {
                sGenLicenseKey = sGenLicenseKey.Insert(i, "-");
            }

            if (sGenLicenseKey == sLicenceKeyDB)
            {
                lbToolTip.Visible = true;
                ToolTip tt = new ToolTip();
                tt.ShowAlways = true;
                // 32767 ms, about 33 seconds, the largest delay the WinForms ToolTip accepts.
                tt.AutoPopDelay = 32767;
                tt.SetToolTip(lbToolTip, Login_ToolTip());
            }
            else
            {
                lbToolTip.Visible = false;
            }
        }

        /// <summary>
        /// Builds only the translated captions, joined by ",&lt;br&gt;"; "Expiry Date" gets no
        /// colon while the other two do.
        /// </summary>
        public static string Login_ToolTip()
        {
            string lToolTip = string.Empty;
            string sLicenseExpiryDate = string.Empty;
            string sMaximumUser = string.Empty;
            string sOtherInfo = string.Empty;
            sLicenseExpiryDate = AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblLicenseExpiryDate", "Expiry Date");
            sMaximumUser = AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblMaximumUser", "Maximum Users") + ":";
            sOtherInfo = AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblOtherInfo", "Other Info") + ":";
            
            lToolTip = sLicenseExpiryDate + ",<br>" + sMaximumUser + ",<br>" + sOtherInfo;
            return lToolTip;
        }

        protected void SuccessLogin()
        {
            // Only the first returned row is used; an empty table means the username and password
            // did not match.
            using (DataTable userInfo = clsFuncs.GetSystemUserInfo(txtUser.Text, txtPswd.Text))
            {
                if (userInfo.Rows.Count > 0)
                {
                    // Checks run in order: account allowed, then role allowed, and each failure
                    // shows its own message and puts focus back on the username.
                    if (userInfo.Rows[0]["AllowLogin"].ToString() == "1")
                    {
                        if (clsFuncs.IsUserRolesCanLoginBRASARIX(userInfo.Rows[0]["SystemRoleID"].ToString()))
                        {
                            SystemSettings.SystemUserID = clsCommon.ToInt(userInfo.Rows[0]["SystemUserID"].ToString());
                            if (chkRememberMe.Checked)
                            {
                                // The trimmed username is saved so ShowRemembermeData can prefill
                                // it next time; unchecking clears it.
                                Properties.Settings.Default.RememberMe = txtUser.Text.Trim();
                                Properties.Settings.Default.Save();
                            }
                            else
                            {
                                Properties.Settings.Default.RememberMe = "";
                                Properties.Settings.Default.Save();
                            }
                            // Setting DialogResult before Close lets the code that opened the form
                            // tell a successful login from a cancelled one.
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                        else
                        {
                            ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual_Original("sqlUsernoAccessBRASARIXApplication", "sqlUsernoAccessBRASARIXApplication"));
                            txtUser.Focus();
                        }
                    }
                    else
                    {
                        ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblUserNotAllowToLogin", "lblUserNotAllowToLogin"));
                        txtUser.Focus();
                    }
                }
                else
                {
                    ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblInvalidUserPassword", "Your User Name and Password is\r\nnot in combination."));
                    txtUser.Focus();
                }
            }
        }

        private void ShowSensorMessage(int iStatus)
        {
            try
            {
                // Only status 1 produces a message; other nonzero results from InitEngine are
                // silent, though Check still leaves the reader marked as not started.
                if (iStatus == 1)
                    ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("sql_Msg0011"), MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wLogin", "ShowSensorMessage", ex.Message);
            }
        }

        private void fpcHandler_OnCapture(bool ActionResult, object ATemplate)
        {
            try
            {
                // ActionResult and ATemplate are not used; the captured template is read back from
                // the engine as a string.
                Verify(fpcHandler.GetTemplateAsString());
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FPEngine", "Capture", ex.Message);
            }
        }

        protected void Verify(string sloginFgr)
        {
            try {
            string sFgrPrimary = string.Empty;
            string sFgrSecondary = string.Empty;
            string sEmployeeDesp = string.Empty;
            // Every system user is scanned in table order, trying the primary and then the
            // secondary fingerprint, and the first match ends the scan.
            using (DataTable dtEmp = Function.SystemUser_Get())
            {
                bool bIsMatch = false;
                DataRow drMatch = null;
                if (dtEmp.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtEmp.Rows)
                    {
                        sFgrPrimary = dr["PrimaryFingerPrint"].ToString();
                        sFgrSecondary = dr["SecondaryFingerPrint"].ToString();
                        bool bFeatureChanged;

                        // An empty stored fingerprint is skipped instead of being compared.
                        if (sFgrPrimary != "")
                        {
                            // Reset to true before each comparison because VerFingerFromStr takes
                            // it by reference.
                            bFeatureChanged = true;
                            if (fpcHandler.VerFingerFromStr(ref sFgrPrimary, sloginFgr, true, ref bFeatureChanged))
                            {
                                sEmployeeDesp = dr["Username"].ToString();
                                drMatch = dr;
                                bIsMatch = true;
                                break;
                            }
                        }

                        if (sFgrSecondary != "")
                        {
                            bFeatureChanged = true;
                            if (fpcHandler.VerFingerFromStr(ref sFgrSecondary, sloginFgr, true, ref bFeatureChanged))
                            {
                                sEmployeeDesp = dr["Username"].ToString();
                                drMatch = dr;
                                bIsMatch = true;
                                break;
                            }
                        }
                    }
                }

                // After a match the same AllowLogin and role checks as the password path apply,
                // but the remember-me setting is left unchanged.
                if (!bIsMatch)
                    ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("lbl_LogInFailed"), MessageBoxIcon.Error);
                else if (drMatch["AllowLogin"].ToString() != "1")
                    ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblUserNotAllowToLogin", "lblUserNotAllowToLogin"));
                else if (!clsFuncs.IsUserRolesCanLoginBRASARIX(drMatch["SystemRoleID"].ToString()))
                    ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual_Original("sqlUsernoAccessBRASARIXApplication", "sqlUsernoAccessBRASARIXApplication"));
                else
                {
                    SystemSettings.SystemUserID = clsCommon.ToInt(drMatch["SystemUserID"].ToString());
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            }
            catch (Exception e) {
                // The full exception text, with its stack trace, is logged rather than only the
                // message.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wLogin", "Verify", e.ToString());
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // A started reader is shut down before the password path runs, so a capture cannot
            // finish the login at the same time.
            if (bInitialized)
                fpcHandler.EndEngine();
            // Both fields are checked after trimming, so input made only of spaces counts as
            // empty.
            if (txtUser.Text.Trim() == "")
            {
                ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblInvalidUser", "lblInvalidUser"));
                txtUser.Focus();
            }
            else if (txtPswd.Text.Trim() == "")
            {
                ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual_Original("lblInvalidPassword", "lblInvalidPassword"));
                txtPswd.Focus();
            }
            else
                SuccessLogin();
        }

        private void picOpen_MouseUp(object sender, MouseEventArgs e)
        {
            Check();
        }

        /// <summary>
        /// Starts the fingerprint reader the first time a fingerprint login is asked for; each
        /// capture then reaches fpcHandler_OnCapture. A reader that fails to start is reported.
        /// </summary>
        private void Check()
        {
            // Later clicks do nothing once the reader is running; after a failed start a new
            // engine is created on the next click.
            if (bInitialized)
                return;
            fpcHandler = new ZKFPEngX();
            // The handler is attached before InitEngine so no capture is missed once the engine
            // starts.
            fpcHandler.OnCapture += fpcHandler_OnCapture;
            int iStatus = fpcHandler.InitEngine();
            // A status of 0 counts as a successful start.
            bInitialized = iStatus == 0;
            ShowSensorMessage(iStatus);
        }

    }

}
