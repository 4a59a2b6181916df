/*
 * Drives a dialog that creates a new system user account or edits an existing one. It covers the
 * role, default home page, active status, remark, release-notes flag, up to two fingerprint
 * templates and a push-notification registration. The constructor fills the role list, then
 * LoadDefault reads the stored account, snapshots its values into private fields and sets the
 * controls, and LoadDefaultHomePage rebuilds the home-page choices from the selected role's module
 * rights. btnOK_Click validates the input and calls StoreUserAccount, which inserts a new user or
 * writes only the fields that differ from the snapshot, recording an audit entry for each write.
 * Fingerprint captures pass through static fields shared with the capture window, and templates
 * deleted with the remove buttons are written back on cancel or closing unless a successful save
 * has already cleared the backups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for wSystem_Account.xaml
    /// </summary>
    public partial class wSystem_Account : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Becomes true whenever either password box is edited, and starts true for a new account,
        /// so btnOK_Click only demands a password and confirmation when an account is being
        /// created.
        /// </summary>
        private bool bPasswordChange = false;
        /// <summary>
        /// Set by LoadDefault when the stored row already holds a template in slot 1 or 2;
        /// StoreUserAccount uses these to choose between removing a stored template and saving a
        /// fresh one.
        /// </summary>
        private bool bHasFingerPrint1 = false;
        private bool bHasFingerPrint2 = false;
        /// <summary>
        /// True only in server mode when the loaded account has a notification token; btnOK_Click
        /// compares it with the visibility of lblDone3 to detect that the registration was removed.
        /// </summary>
        private bool bHasPushNotification = false;
        /// <summary>
        /// Set by FingerApplicantPrint when a capture for the slot came back with both a template
        /// and an id, meaning there is new data for StoreUserAccount to write.
        /// </summary>
        private bool bUpdateTemplate1 = false;
        private bool bUpdateTemplate2 = false;
        /// <summary>
        /// True while the stored template of a slot has been deleted from the database during this
        /// session; cancel and closing write the backup in sFP1Template or sFP2Template back when
        /// this is set.
        /// </summary>
        private bool bRemoveTemplate1 = false;
        private bool bRemoveTemplate2 = false;

        /// <summary>
        /// Id of the account being edited; an empty value means a new account is being created,
        /// which switches LoadDefault, StoreUserAccount and btnOK_Click onto their insert paths.
        /// </summary>
        private string userid = string.Empty;

        /// <summary>
        /// Values as loaded from the database; StoreUserAccount compares the controls against these
        /// to decide which updates and audit entries to write, and uses them as the old values in
        /// the audit.
        /// </summary>
        private string sUsername = string.Empty;
        private string sActiveFlag = string.Empty;
        private string sRoleID = string.Empty;
        private string sRoleName = string.Empty;
        private string sRemark = string.Empty;
        private string sDefaultHomePage = string.Empty;
        /// <summary>
        /// Backups of a stored template and its friendly id, filled by btnX1_Click or btnX2_Click
        /// just before the stored copy is deleted, so the deletion can be undone if the dialog is
        /// left without saving.
        /// </summary>
        private string sFP1Template = string.Empty;
        private string sFP1FriendlyID = string.Empty;
        private string sFP2Template = string.Empty;
        private string sFP2FriendlyID = string.Empty;
        private string sHomePage = string.Empty;
        /// <summary>
        /// Passed unchanged to the capture window's constructor in FingerApplicantPrint.
        /// </summary>
        private string sTemplate = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762442);

        /// <summary>
        /// Static fingerprint capture buffers, shared by every instance of this window and exposed
        /// through the static properties below; they outlive the dialog, which is why
        /// ResetFingerPrintGlobalVariable clears them before each close.
        /// </summary>
        public static string sTemp1 = string.Empty;
        public static string sTemp2 = string.Empty;
        public static string sFid1 = string.Empty;
        public static string sFid2 = string.Empty;
        public static string sUserID = string.Empty;
        /// <summary>
        /// Static flags raised when a slot holds a template, either loaded or freshly captured, and
        /// lowered when it is removed or saved.
        /// </summary>
        public static bool bUpdateFP1 = false;
        public static bool bUpdateFP2 = false;
        /// <summary>
        /// Slot number (1 or 2) that the current capture was started for; FingerApplicantPrint sets
        /// it before opening the capture window.
        /// </summary>
        public static int sFingerTemp = 0;
        
        /// <summary>
        /// Set to 1 when the release-notes box is checked and 2 otherwise by
        /// chkShowWhatsNew_Checked; StoreUserAccount compares its text with the chosen flag before
        /// updating an existing account.
        /// </summary>
        private int intIsNewRelease = 0;

        /// <summary>
        /// Only the Medium level is named; it supplies the value 3 used as a case label in
        /// txtPassword_CustomPasswordStrength.
        /// </summary>
        private enum PasswordStrengthLevel
        {
            Medium = 3
        }

        /// <summary>
        /// Static accessors over the shared capture fields, so other windows can read or set the
        /// current user id, templates, ids, slot flags and slot number without holding this window.
        /// </summary>
        public static string sUid
        {
            get { return sUserID; }
            set { sUserID = value; }
        }
        public static string sTmp1
        {
            get { return sTemp1; }
            set { sTemp1 = value; }
        }
        public static string sFingerId1
        {
            get { return sFid1; }
            set { sFid1 = value; }
        }
        public static string sTmp2
        {
            get { return sTemp2; }
            set { sTemp2 = value; }
        }
        public static string sFingerId2
        {
            get { return sFid2; }
            set { sFid2 = value; }
        }
        public static bool bHasFp1
        {
            get { return bUpdateFP1; }
            set { bUpdateFP1 = value; }
        }
        public static bool bHasFp2
        {
            get { return bUpdateFP2; }
            set { bUpdateFP2 = value; }
        }
        public static int FingerTemp
        {
            get { return sFingerTemp; }
            set { sFingerTemp = value; }
        }

        /// <summary>
        /// Any exception during setup is swallowed, so a failure in one step leaves the remaining
        /// steps unrun and the window partly filled.
        /// </summary>
        public wSystem_Account(string id)
        {
            try
            {
                InitializeComponent();
                userid = id;
                // The id is also stored in the static sUserID so it can be read through sUid while
                // the dialog is open.
                sUserID = id;

                this.Title = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762476)); // Manage System Users
                clsLocalization.LocalizeComponent(this);

                // Applies a fixed theme to the password strength bar only.
                DevExpress.Xpf.Core.ThemeManager.SetThemeName(prgPasswordStrength, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762508)); // "Office2013LightGrayTheme"

                // Roles must be loaded first, because LoadDefault sets cboRole.EditValue and
                // LoadDefaultHomePage reads it to work out which home pages the role may use.
                LoadDropdownlistRole();
                LoadDefault();
                PopulatedMultilangual();
                DisableSuperAdminControl();
                // The handler is attached only after LoadDefault, so the role value set while
                // loading does not run LoadDefaultHomePage again and reset the home page that
                // LoadDefault just selected.
                cboRole.SelectedIndexChanged += cboRole_SelectedIndexChanged;

                // All editing actions follow the logged-in operator's user-account privilege;
                // without it the dialog can be viewed but not saved or changed.
                btnOK.IsEnabled = IngressLib.UserPrivilege.SystemSettings.UserAccount;
                btnRegister1.IsEnabled = IngressLib.UserPrivilege.SystemSettings.UserAccount;
                btnRegister2.IsEnabled = IngressLib.UserPrivilege.SystemSettings.UserAccount;
                btnX1.IsEnabled = IngressLib.UserPrivilege.SystemSettings.UserAccount;
                btnX2.IsEnabled = IngressLib.UserPrivilege.SystemSettings.UserAccount;
                btnX3.IsEnabled = IngressLib.UserPrivilege.SystemSettings.UserAccount;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the role combo from the role table, taking column 0 as the id and column 1 as the
        /// display name, and selects the first role so cboRole.EditValue has a value before
        /// LoadDefault or LoadDefaultHomePage reads it.
        /// </summary>
        protected void LoadDropdownlistRole()
        {
            cboRole.Items.Clear();
            // FullAccessDevice is reused here only as an id/name pair bound through DisplayMember
            // and ValueMember.
            List<FullAccessDevice> List = new List<FullAccessDevice>();

            using (DataTable roleitems = clsFuncs.GetAllSystemUserRoles())
            {
                foreach (DataRow roleitem in roleitems.Rows)
                {
                    List.Add(new FullAccessDevice { sID = roleitem[0].ToString(), sName = roleitem[1].ToString() });
                }
            }
            cboRole.ItemsSource = List;
            cboRole.DisplayMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762520); // sName
            cboRole.ValueMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762534); // sID
            cboRole.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the controls for one of three cases: an existing account found by id, an id with
        /// no matching row (treated like a new account), or an empty id (a new account). Exceptions
        /// are swallowed, leaving whatever had been set before the failure.
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                if (userid != string.Empty)
                {
                    using (DataTable rs = clsFuncs.GetAllSystemUserInfo(userid))
                    {
                        if (rs.Rows.Count > 0)
                        {
                            txtUserName.Text = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762544)].ToString(); // Username
                            txtConfirmPassword.Text = "";
                            txtPassword.Text = "";
                            txtRemark.Text = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762564)].ToString(); // remark
                            // The role is set before LoadDefaultHomePage runs, because that method
                            // builds the home-page list from this role's rights.
                            cboRole.EditValue = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762580)].ToString(); //roleid

                            LoadDefaultHomePage();
                            // The stored home page is applied only after LoadDefaultHomePage,
                            // which resets the selection to index 0; an empty value falls back to
                            // a fixed id so the later comparison in StoreUserAccount has a value
                            // to compare.
                            sDefaultHomePage = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762598)].ToString(); //homepage
                            if (sDefaultHomePage == "") sDefaultHomePage = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762626); // 0
                            cboDefaultHomePage.EditValue = sDefaultHomePage;

                            // These fields keep the loaded values unchanged for the whole session;
                            // StoreUserAccount writes a field only when the control differs from
                            // its copy here.
                            sRoleID = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762632)].ToString();
                            sRoleName = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762650)].ToString();
                            sUsername = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762662)].ToString();
                            sActiveFlag = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762682)].ToString(); //active
                            sRemark = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762706)].ToString(); //remark

                            sHomePage = rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762722)].ToString();
                            // Any stored flag other than the one matched value shows the account
                            // as inactive.
                            if (rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762742)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762766)) // active
                            {
                                rbActive.IsChecked = true;
                                rbInactive.IsChecked = false;
                            }
                            else
                            {
                                rbActive.IsChecked = false;
                                rbInactive.IsChecked = true;
                            }

                            // Existing accounts start with no pending password change; the
                            // password rows are hidden below, so only editing the boxes would
                            // raise this flag.
                            bPasswordChange = false;

                            // A non-empty template column means the slot is already enrolled: the
                            // done label and remove button are shown and the slot is marked as
                            // held, both on this instance and in the shared static flag.
                            if (rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762772)].ToString() != string.Empty)  // fp_template1
                            {
                                lblDone1.Visibility = Visibility.Visible;
                                btnX1.Visibility = Visibility.Visible;
                                bHasFingerPrint1 = true;
                                bUpdateFP1 = true;
                            }
                            if (rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762794)].ToString() != string.Empty)  // fp_template2
                            {
                                lblDone2.Visibility = Visibility.Visible;
                                btnX2.Visibility = Visibility.Visible;
                                bHasFingerPrint2 = true;
                                bUpdateFP2 = true;
                            }
                            // Push-notification state is shown only in server mode; the row is
                            // hidden until a token is found, and a fixed 35-pixel height makes it
                            // visible.
                            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Server)
                            {
                                if (rs.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762816)].ToString() != string.Empty)  // notification_token
                                {
                                    lblPushNotification.Visibility = Visibility.Visible;
                                    lblDone3.Visibility = Visibility.Visible;
                                    btnX3.Visibility = Visibility.Visible;
                                    grdPushNotification.Height = new GridLength(35, GridUnitType.Pixel);
                                    bHasPushNotification = true;
                                }
                            }

                            // Password fields are hidden for existing accounts, so this dialog
                            // never edits an existing user's password.
                            HidePasswordField();
                        }
                        else
                        {
                            txtUserName.Text = "";
                            txtConfirmPassword.Text = "";
                            txtPassword.Text = "";
                            txtRemark.Text = "";
                            rbActive.IsChecked = true;
                            rbInactive.IsChecked = false;
                            bPasswordChange = true;

                            LoadDefaultHomePage();
                        }
                    }

                    // Return values 0 and 1 check the release-notes box; any other value clears
                    // it.
                    int iIsNewRelease = Function.IsNewRelease(userid);
                    if (iIsNewRelease == 0 || iIsNewRelease == 1)
                        chkShowWhatsNew.IsChecked = true;
                    else
                        chkShowWhatsNew.IsChecked = false;
                }
                else
                {
                    txtUserName.Text = "";
                    txtConfirmPassword.Text = "";
                    txtPassword.Text = "";
                    txtRemark.Text = "";
                    rbActive.IsChecked = true;
                    rbInactive.IsChecked = false;
                    bPasswordChange = true;
                    chkShowWhatsNew.IsChecked = true;

                    LoadDefaultHomePage();
                }

               
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Sets each label and button caption from localized text; the second Register button and
        /// second Done label copy the first ones instead of looking them up again.
        /// </summary>
        protected void PopulatedMultilangual()
        {           
            lblPassword.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762842)); // User Password:
            lblConfirmPass.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762862)); // Confirm Password:
            lblRole.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762896)); // Privilege Role:
            lblUserName.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762920)); // Username:
            lblRemark.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762942)); // Remark:
            lblDefaultHomepage.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762960)); //Default Homepage:
            
            lblAccountStatus.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(762990)); //Account Status:
            
            rbActive.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763022)); //Active
            rbInactive.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763040)); //Inactive

            btnRegister1.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763062)); //Register
            btnRegister2.Content = btnRegister1.Content;
            lblDone1.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763082)); //Done
            lblDone2.Text = lblDone1.Text;
            lblDone3.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763094)); //Done
            lblTemplate1.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763118)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763160); //Fingerprint Template
            lblTemplate2.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763168)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763210); //Fingerprint Template
            lblPushNotification.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763218)); //Push Notification

            btnOK.Content = clsLanguage.Label_OK;
            btnCancel.Content = clsLanguage.Label_Cancel;

            txtWarningComfirmPasswordNotSame.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763254)); //The value of Confirm Password & Password fields are not the same.

            lblPasswordStrength.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763310)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763346); //Password Strength:  Currently it is
            lblPasswordHint.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763354)); //Note : For your security reason, we strongly recommend change your password at least once in every three months.

            lblWhatsNew.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763382)); //Show Release Notes
        }

        /// <summary>
        /// For the one account whose id equals the looked-up value, the role and the
        /// active/inactive choice are locked so they cannot be changed here.
        /// </summary>
        protected void DisableSuperAdminControl()
        {
            if (userid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763418)) //1--super admin
            {
                cboRole.IsEnabled = false;
                rbActive.IsEnabled = false;
                rbInactive.IsEnabled = false;
            }
        }

        /// <summary>
        /// Clears every static capture buffer and flag plus the template backups. Clearing
        /// sFP1Template and sFP2Template also stops cancel and closing from writing a template
        /// back, so it must run after a successful save and before Close.
        /// </summary>
        private void ResetFingerPrintGlobalVariable()
        {
            sTemp1 = string.Empty;
            sFid1 = string.Empty;
            sTemp2 = string.Empty;
            sFid2 = string.Empty;
            bUpdateFP1 = false;
            bUpdateFP2 = false;
            sFP1Template = "";
            sFP1FriendlyID = "";
            sFP2Template = "";
            sFP2FriendlyID = "";
        }

        /// <summary>
        /// Rebuilds the default home page list for the role in cboRole and selects the first entry.
        /// Administrator-type roles get every page, other roles get pages from their module rights,
        /// and Playback and Attendance are never offered on the web client.
        /// </summary>
        protected void LoadDefaultHomePage()
        {
            bool bDefaultHomePage = false;
            bool bAlert = false;
            bool bPlayback = false;
            bool bLive = false;
            bool bAttendance = false;
            bool bNotification = false;
            bool bMonitoringAccessControl = false;
            bool bMonitoringCamera = false;

            try
            {
                // The wait cursor is reset to the arrow after the try block, so it is restored
                // even when the catch swallows a failure such as a null role value.
                this.Cursor = Cursors.Wait;

                string roleType = clsFuncs.GetSystemRolesTypeByID(cboRole.EditValue.ToString());

                // Two role types match this branch and are granted every page without reading
                // module rights; on the web client Playback and Attendance stay off.
                if (roleType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763424) || roleType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763430)) //super admin or admin
                {
                    bDefaultHomePage = true;
                    bAlert = true;
                    bPlayback = IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.WebClient;
                    bLive = true;
                    bAttendance = IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.WebClient;
                    bNotification = true;
                    bMonitoringCamera = true;
                    bMonitoringAccessControl = true;
                }
                else
                {
                    // Each row pairs a module id in column 0 with a right in column 1; a page is
                    // enabled when the right equals that module's looked-up value. Unknown module
                    // ids are ignored and pages with no row stay disabled.
                    using (DataTable dt = clsFuncs.GetSystemUserRoleGroupModuleDetailsByRolesID(cboRole.EditValue.ToString()))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            string moduleid = row[0].ToString();
                            if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763436))
                            {
                                bDefaultHomePage = (row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763526));
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763442))
                            {
                                bAlert = (row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763532));
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763450))
                            {
                                bPlayback = IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.WebClient && row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763538);
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763458))
                            {
                                bLive = (row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763544));
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763466))
                            {
                                bAttendance = IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.WebClient && row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763550);
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763476))
                            {
                                bNotification = (row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763556));
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763486))
                            {
                                // Three different modules all feed the camera monitoring page;
                                // once one of them grants it, the guard stops later rows from
                                // clearing it, so the result is true if any of the three grants
                                // access.
                                if (!bMonitoringCamera)
                                    bMonitoringCamera = (row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763562));
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763496))
                            {
                                if (!bMonitoringCamera)
                                    bMonitoringCamera = (row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763568));
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763506))
                            {
                                if (!bMonitoringCamera)
                                    bMonitoringCamera = (row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763574));
                            }
                            else if (moduleid == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763516))
                            {
                                bMonitoringAccessControl = (row[1].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763580));
                            }
                        }
                    }
                }

                // The first entry has an empty name and is always enabled, so there is always a
                // selectable default even when the role grants no page; the other entries are
                // enabled or greyed out by the flags above.
                List<FullAccessDevice> List = new List<FullAccessDevice>();
                List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763586), sName = "", isEnabled = true });
                List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763592), sName = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763600)), isEnabled = bMonitoringAccessControl });
                List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763632), sName = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763638)), isEnabled = bLive });
                List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763654), sName = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763660)), isEnabled = bAlert });

                // Playback and Attendance entries are left out of the list entirely on the web
                // client, not just disabled, so the list holds 7 entries there and 9 elsewhere.
                if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.WebClient)
                    List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763680), sName = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763686)), isEnabled = bPlayback });

                if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.WebClient)
                    List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763700), sName = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763706)), isEnabled = bAttendance });

                List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763732), sName = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763738)), isEnabled = bDefaultHomePage });
                List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763764), sName = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763770)), isEnabled = bNotification });
                List.Add(new FullAccessDevice { sID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763796), sName = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763804)), isEnabled = bMonitoringCamera });

                // SelectedIndex 0 picks the always-enabled blank entry; callers that need a saved
                // page must set EditValue after this method returns.
                cboDefaultHomePage.Items.Clear();
                cboDefaultHomePage.ItemsSource = List;

                cboDefaultHomePage.DisplayMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763822); // sName
                cboDefaultHomePage.ValueMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763836); // sID
                cboDefaultHomePage.SelectedIndex = 0;
            }
            catch
            {

            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Maps a home page module id to its localized name for the old value in the home-page
        /// audit entry; any id not among the eight listed gives an empty string.
        /// </summary>
        protected string GetDefaultHomePageModuleName(string sModuleID)
        {
            if (sModuleID == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763846))
                return clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763898));
            else if (sModuleID == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763854))
                return clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763930));
            else if (sModuleID == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763860))
                return clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763956));
            else if (sModuleID == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763866))
                return clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763976));
            else if (sModuleID == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763872))
                return clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763990));
            else if (sModuleID == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763878))
                return clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764006));
            else if (sModuleID == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763884))
                return clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764032));
            else if (sModuleID == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(763890))
                return clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764058));
            else
                return string.Empty;
        }

        /// <summary>
        /// Shows the mismatch warning row (auto height) when the trimmed password and confirmation
        /// differ, and collapses it to zero height when they match.
        /// </summary>
        protected void ShowConfirmPasswordHints()
        {
            if (txtPassword.Text.Trim() != txtConfirmPassword.Text.Trim())
            {
                grdComfirmedPasswordHint.Height = new GridLength(1, GridUnitType.Auto);
            }
            else
            {
                grdComfirmedPasswordHint.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Hides the password rows for existing accounts and removes both boxes from the tab order
        /// so keyboard navigation does not land on invisible fields.
        /// </summary>
        protected void HidePasswordField()
        {
            grdConfirmPassword.Height = new GridLength(0, GridUnitType.Pixel);
            grdPassword.Height = new GridLength(0, GridUnitType.Pixel);
            txtConfirmPassword.IsTabStop = false;
            txtPassword.IsTabStop = false;
        }

        /// <summary>
        /// Writes the dialog's values to the database and returns true on success. A new account is
        /// inserted and then each set value is audited; an existing account is updated field by
        /// field, only where the control differs from the loaded snapshot. Any failed update
        /// returns false at once, and writes done before it stay in place.
        /// </summary>
        protected bool StoreUserAccount()
        {
            string sNewUsername = txtUserName.Text.Trim();
            string sNewRemark = txtRemark.Text.Trim();
            string sPassword = txtPassword.Text.Trim();
            string sNewRoleID = cboRole.EditValue.ToString();
            // Both flags are chosen between two looked-up values, one for checked and one for
            // unchecked.
            string sActive = rbActive.IsChecked.Value ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764082) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764076);// Y : N
            string sShowWhatsNew = chkShowWhatsNew.IsChecked.Value ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764094) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764088); // Y : N

            // An empty id means the dialog was opened for a new account.
            if (userid == "")
            {
                // The insert returns the new user id, and 0 is treated as failure, so the method
                // returns false without writing any audit entry.
                long iNewUserID = clsFuncs.InsertSystemUser(sNewUsername, sPassword, sNewRoleID, sActive, sNewRemark);

                if (iNewUserID != 0)
                {
                    // Every audit call takes the second element of the main window's selected tree
                    // node tag; if that node or tag is missing, the cast throws and btnOK_Click
                    // closes the dialog with DialogResult false.
                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764100), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764138), iNewUserID.ToString(), sNewUsername, "", "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764176)); //user_id // username // Creates new user account.
                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764186), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764224), iNewUserID.ToString(), sNewUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764262), "", cboRole.DisplayText.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764276));  //user_id // username // role // Updated role.
                    
                    // A home page id of 0 (the blank first entry) is not written for a new
                    // account, so only a real choice is stored and audited.
                    int iNewDefaultPageID = clsCommon.ToInt(cboDefaultHomePage.EditValue);
                    if (iNewDefaultPageID != 0)
                    {
                        if (clsFuncs.UpdateSystemUser(iNewUserID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764286), iNewDefaultPageID)) // default_home_page
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764314), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764352), iNewUserID.ToString(), sNewUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764390), "", cboDefaultHomePage.DisplayText.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764424));
                        }
                    }

                    // The remark itself is already part of the insert; this only adds an audit
                    // entry when the remark is not blank.
                    if (txtRemark.Text.Trim() != "")
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764434), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764468), iNewUserID.ToString(), sNewUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764506), "", txtRemark.Text.Trim(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764524));
                    }

                    if (clsFuncs.UpdateSystemUser(iNewUserID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764534), sShowWhatsNew))
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764556), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764594), iNewUserID.ToString(), sNewUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764632), "", sShowWhatsNew, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764668));
                    }

                    // The active status is always audited for a new account, using the readable
                    // description from GetAccountActiveDesc.
                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764678), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764716), iNewUserID.ToString(), sNewUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764754), "", GetAccountActiveDesc(sActive), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764786));

                    //Save fingerprint template
                    if (lblDone1.Visibility == Visibility.Visible)
                    {
                        // Slot 1 is saved only when its done label is visible, that is when a
                        // capture succeeded and was not removed; the shared buffers are cleared
                        // after each successful write.
                        if (clsFuncs.UpdateSystemUserTemplate(iNewUserID.ToString(), 1, sTemp1, sFid1))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764796), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764834), iNewUserID.ToString(), sNewUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764872), "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764892));
                            sTemp1 = string.Empty;
                            sFid1 = string.Empty;
                        }
                    }
                    if (lblDone2.Visibility == Visibility.Visible)
                    {
                        if (clsFuncs.UpdateSystemUserTemplate(iNewUserID.ToString(), 2, sTemp2, sFid2))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764902), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764940), iNewUserID.ToString(), sNewUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764978), "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(764998));
                            sTemp2 = string.Empty;
                            sFid2 = string.Empty;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // The trimmed name is compared with the loaded one, so changing only surrounding
                // spaces writes nothing.
                if (sUsername != txtUserName.Text.Trim())
                {
                    if (clsFuncs.UpdateSystemUserName(userid, sNewUsername))
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765008), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765046), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765084), sUsername, sNewUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765106)); // user_id // username // old username // new username
                    }
                    else
                    {
                        return false;
                    }
                }

                // The audit records the loaded role name as the old value and the combo's display
                // text as the new value.
                if (sRoleID != cboRole.EditValue.ToString())
                {
                    if (clsFuncs.UpdateSystemUserRoles(userid, sNewRoleID))
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765126), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765164), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765202), sRoleName, cboRole.DisplayText.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765216)); // user_id // username // old role // new rolename
                    }
                    else
                    {
                        return false;
                    }
                }

                // A null home page value skips the update; otherwise the loaded id is compared
                // with the combo value as text, and GetDefaultHomePageModuleName turns the old id
                // into a name for the audit.
                if (cboDefaultHomePage.EditValue != null)
                {
                    if (sDefaultHomePage != cboDefaultHomePage.EditValue.ToString())
                    {
                        if (clsFuncs.UpdateSystemUser(userid, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765236), clsCommon.ToInt(cboDefaultHomePage.EditValue)))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765264), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765302), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765340), GetDefaultHomePageModuleName(sDefaultHomePage), cboDefaultHomePage.DisplayText.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765374)); // user_id // username // old hompage // new homepage
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (sActiveFlag != sActive)
                {
                    if (clsFuncs.UpdateSystemUserActiveFlag(userid, sActive))
                    {
                        // When the new flag equals this looked-up value, the user's scheduled
                        // report tasks are also disabled, before the audit entry is written.
                        if (sActive == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765394))
                        {
                            clsFuncs.DisableSystemUserReportSchedulerTask(userid);
                        }

                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765400), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765438), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765476), GetAccountActiveDesc(sActiveFlag), GetAccountActiveDesc(sActive), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765508)); // user_id // username // old active // new active
                    }
                    else
                    {
                        return false;
                    }
                }

                if (sNewRemark != sRemark)
                {
                    if (clsFuncs.UpdateSystemUserRemark(userid, sNewRemark))
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765528), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765562), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765600), sRemark,  txtRemark.Text.Trim(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765618)); // user_id // username // old remark // new remark
                    }
                    else
                    {
                        return false;
                    }
                }

                // Compares the number set by chkShowWhatsNew_Checked, as text, with the chosen
                // flag; when they differ, the flag is written and both values are audited.
                if (intIsNewRelease.ToString() != sShowWhatsNew)
                {
                    if (clsFuncs.UpdateSystemUser(userid, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765638), sShowWhatsNew))
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765660), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765698), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765736), intIsNewRelease.ToString(), sShowWhatsNew, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765772)); 
                    }
                    else
                    {
                        return false;
                    }
                }

                //Save fingerprint template
                if (bHasFingerPrint1)
                {
                    if (lblDone1.Visibility == Visibility.Collapsed)
                    {
                        if (clsFuncs.RemoveSystemUserTemplate(userid, 1))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765792), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765826), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765864), "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765884)); // user_id // username
                            // Marks the stored template as removed; a later cancel or close can
                            // still write the backup back unless ResetFingerPrintGlobalVariable
                            // clears it first.
                            bRemoveTemplate1 = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {                        
                        if (bUpdateTemplate1)
                        {
                            if (sTemp1 != string.Empty && sFid1 != string.Empty)
                            {
                                if (clsFuncs.UpdateSystemUserTemplate(userid, 1, sTemp1, sFid1))
                                {
                                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765902), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765936), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765974), "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(765994)); // user_id // username
                                    sTemp1 = string.Empty;
                                    sFid1 = string.Empty;
                                    bUpdateFP1 = false;
                                    bRemoveTemplate1 = false;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if ((bUpdateTemplate1 && lblDone1.Visibility != Visibility.Collapsed))
                    {
                        if (sTemp1 != string.Empty && sFid1 != string.Empty)
                        {
                            if (clsFuncs.UpdateSystemUserTemplate(userid, 1, sTemp1, sFid1))
                            {
                                clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766014), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766048), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766086), "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766106)); // user_id // username
                                sTemp1 = string.Empty;
                                sFid1 = string.Empty;
                                bUpdateFP1 = false;
                                bRemoveTemplate1 = false;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                // Slot 2 follows the same rules as slot 1: remove when the label was collapsed,
                // replace when a complete fresh capture exists, otherwise leave the stored
                // template alone.
                if (bHasFingerPrint2)
                {
                    if (lblDone2.Visibility == Visibility.Collapsed)
                    {
                        if (clsFuncs.RemoveSystemUserTemplate(userid, 2))
                        {
                            clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766116), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766150), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766188), "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766208)); // user_id // username
                            bRemoveTemplate2 = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (bUpdateTemplate2)
                        {
                            if (sTemp2 != string.Empty && sFid2 != string.Empty)
                            {
                                if (clsFuncs.UpdateSystemUserTemplate(userid, 2, sTemp2, sFid2))
                                {
                                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766226), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766260), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766298), "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766318)); // user_id // username
                                    sTemp2 = string.Empty;
                                    sFid2 = string.Empty;
                                    bUpdateFP2 = false;
                                    bRemoveTemplate2 = false;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if ((bUpdateTemplate2 && lblDone2.Visibility != Visibility.Collapsed))
                    {
                        if (sTemp2 != string.Empty && sFid2 != string.Empty)
                        {
                            if (clsFuncs.UpdateSystemUserTemplate(userid, 2, sTemp2, sFid2))
                            {
                                clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766338), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766372), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766410), "", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766430)); // user_id // username
                                sTemp2 = string.Empty;
                                sFid2 = string.Empty;
                                bUpdateFP2 = false;
                                bRemoveTemplate2 = false;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            
            return true;
        }


        /// <summary>
        /// Opens the fingerprint capture window for the given slot and, if the reader is connected,
        /// copies both slots' template and id from that window's static fields after it closes.
        /// Both slots are read whatever the slot number, and a slot is marked done only when its
        /// template and id are both non-empty. Errors are logged rather than thrown.
        /// </summary>
        private void FingerApplicantPrint(int FingerPrintTemp)
        {
            try
            {
                sFingerTemp = FingerPrintTemp;

                User.winOFIS New = new User.winOFIS(sTemplate);

                // When the capture window reports no connection, the dialog is not shown and the
                // current buffers and labels stay as they were.
                if (!User.winOFIS.bIsNotConnected)
                {
                    New.ShowDialog();
                    sTemp1 = User.winOFIS.sTmp1;
                    sFid1 = User.winOFIS.sFid1;
                    sTemp2 = User.winOFIS.sTmp2;
                    sFid2 = User.winOFIS.sFid2;

                    if (sTemp1 != "" && sFid1 != "")
                    {
                        lblDone1.Visibility = Visibility.Visible;
                        btnX1.Visibility = Visibility.Visible;
                        bUpdateTemplate1 = true;
                        bUpdateFP1 = true;
                    }

                    if (sTemp2 != "" && sFid2 != "")
                    {
                        lblDone2.Visibility = Visibility.Visible;
                        btnX2.Visibility = Visibility.Visible;
                        bUpdateTemplate2 = true;
                        bUpdateFP2 = true;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766440), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766494), ex.ToString());
            }
        }

        /// <summary>
        /// Scores a password from 0 to 5. Empty or blank input gives 0 and 1 to 3 characters give
        /// 1; otherwise one point each for at least 8 characters, at least 12 characters, and each
        /// of three pattern matches. A 13-character password matching one pattern scores 1 + 1 + 1
        /// = 3, while a 6-character password matching none scores 0.
        /// </summary>
        private int StrengthCheck(string passwordInput)
        {
            int strengthScore = 0;

            if (string.IsNullOrEmpty(passwordInput))
                return 0;

            // The length rules apply to the trimmed text, so surrounding spaces do not raise the
            // score.
            passwordInput = passwordInput.Trim();

            if (passwordInput.Length < 1)
                return 0;

            if (passwordInput.Length < 4)
                return 1;

            if (passwordInput.Length >= 8)
                strengthScore++;

            if (passwordInput.Length >= 12)
                strengthScore++;

            if (System.Text.RegularExpressions.Regex.Match(passwordInput, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766550)).Success)
                strengthScore++;

            if (System.Text.RegularExpressions.Regex.Match(passwordInput, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766564)).Success)
                strengthScore++;

            if (System.Text.RegularExpressions.Regex.Match(passwordInput, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766584)).Success)
                strengthScore++;

            return strengthScore;
        }

        /// <summary>
        /// Turns a stored active flag into a display text for audit entries: one looked-up value
        /// maps to the first text and anything else, including an empty flag, maps to the second.
        /// </summary>
        protected string GetAccountActiveDesc(string flag)
        {
            if (flag == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766718)) return Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766724);
            else return Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766740);
        }

        /// <summary>
        /// Validates the input, handles a removed push-notification registration, then saves
        /// through StoreUserAccount. On success it clears the temporary data and shared buffers and
        /// closes with true; a failed save shows a message and keeps the dialog open, and an
        /// exception closes it with false.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Is user try to logout this software when configuration is changing.
            if (MainWindow.IsServerConfigurationChange()) return;//System Configuration change

            try
            {
                string sName = txtUserName.Text.Trim();
                if (sName == "")
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766760)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    return;
                }

                string sPassword = txtPassword.Text.Trim();
                string sNewPassword = txtConfirmPassword.Text.Trim();

                // Password and confirmation are required only for a new account; for an existing
                // account the rows are hidden and both boxes stay empty.
                if (bPasswordChange)
                {
                    if (userid == string.Empty)
                    {
                        if (sPassword == "")
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766800)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                            return;
                        }

                        if (sNewPassword == "")
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766840)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                            return;
                        }
                    }
                }

                // The trimmed texts must match in every case; for an existing account both are
                // normally empty, so this check passes.
                if (sPassword != sNewPassword)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766894)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    return;
                }

                // Check user enter valid duplicate username.
                string sGetUserID = clsFuncs.GetSystemUserIDByUserName(sName);

                if (sGetUserID != "")
                {
                    if (userid == "")
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(766950)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                        return;
                    }
                    else
                    {
                        if (sGetUserID != userid) // To avoid the user name is used by other users
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767000)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                            return;
                        }
                    }

                }

                //Push Notification Services
                bool bCheckHasPushNotification;
                // btnX3_Click only hides the done label, so a difference from the loaded state
                // means the registration was removed in this session.
                if (lblDone3.Visibility == Visibility.Collapsed)
                    bCheckHasPushNotification = false;
                else
                    bCheckHasPushNotification = true;

                if (bHasPushNotification != bCheckHasPushNotification)
                {
                    // The audit's old and new values are localized texts, not the stored token.
                    string sOldNotificationToken = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767050));
                    string sNewNotificationToken = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767074));

                    // The removal is written before StoreUserAccount runs, so it stays in place
                    // even if the later save returns false.
                    if (clsFuncs.RemoveSystemUserMobileNotification(userid))
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.system_user.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767104), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767142), userid, sUsername, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767180), sOldNotificationToken, sNewNotificationToken, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767216)); // user_id // username // old notification_token // new notification_token
                    }
                }


                if (StoreUserAccount())
                {          
                    //empty temp table
                    clsFuncs.RemoveSystemUserTempData(IngressLib.SystemSettings.SystemUserID.ToString());
               
                    // The reset must come before Close, because Close raises Window_Closing, which
                    // would otherwise write back a template deleted and saved in this session.
                    ResetFingerPrintGlobalVariable();
                    this.DialogResult = true;
                    this.Close();
                }
                else
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767236)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                }
            }
            catch
            {
                this.DialogResult = false;
                this.Close();
            }
        }

        /// <summary>
        /// Writes back each stored template deleted by a remove button in this session, using the
        /// backup taken at that time, then clears the shared state and closes; clearing the flags
        /// and backups first keeps Window_Closing from writing them back a second time.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (bRemoveTemplate1 && sFP1Template != "")
            {
                clsFuncs.UpdateSystemUserTemplate(userid, 1, sFP1Template, sFP1FriendlyID);
                bRemoveTemplate1 = false;
            }

            if (bRemoveTemplate2 && sFP2Template != "")
            {
                clsFuncs.UpdateSystemUserTemplate(userid, 2, sFP2Template, sFP2FriendlyID);
                bRemoveTemplate2 = false;
            }

            ResetFingerPrintGlobalVariable();
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Runs on every close, including the title bar close button, and performs the same
        /// write-back of deleted templates as cancel. After a successful save or a cancel, the
        /// cleared backups make it do nothing except reset state; failures are logged.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (bRemoveTemplate1 && sFP1Template != "")
                {
                    clsFuncs.UpdateSystemUserTemplate(userid, 1, sFP1Template, sFP1FriendlyID);
                    bRemoveTemplate1 = false;
                }

                if (bRemoveTemplate2 && sFP2Template != "")
                {
                    clsFuncs.UpdateSystemUserTemplate(userid, 2, sFP2Template, sFP2FriendlyID);
                    bRemoveTemplate2 = false;
                }

                ResetFingerPrintGlobalVariable();
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767260), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767332), ex.Message);
            }
        }
        private void txtPassword_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Any edit marks the password as changed; the flag is never lowered again during the
            // session.
            bPasswordChange = true;
        }

        private void txtConfirmPassword_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The mismatch hint is refreshed on every confirmation edit as well as when the box
            // loses focus.
            bPasswordChange = true;
            ShowConfirmPasswordHints();
        }

        private void btnRegister1_Click(object sender, RoutedEventArgs e)
        {
            // Both register buttons do nothing while a server configuration change is in progress.
            if (MainWindow.IsServerConfigurationChange()) return; //System Configuration change
            try
            {
                FingerApplicantPrint(1);
            }
            catch { }
        }

        private void btnRegister2_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return; //System Configuration change
            try
            {
                FingerApplicantPrint(2);
            }
            catch { }
        }

        /// <summary>
        /// Clicking the done label only shows an information message; it changes no state.
        /// </summary>
        private void lblDone1_MouseDown(object sender, RoutedEventArgs e)
        {
            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767408)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// After confirmation, hides slot 1's done label and remove button, then checks the stored
        /// row. If a template and friendly id are stored, they are backed up and deleted from the
        /// database at once, so cancel or closing can write them back. If nothing is stored, only a
        /// capture taken in this session is discarded.
        /// </summary>
        private void btnX1_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return; //System Configuration change
            try
            {
                if (MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767460)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
                {
                    lblDone1.Visibility = Visibility.Collapsed;
                    btnX1.Visibility = Visibility.Collapsed;
                    // Only the shared flag is lowered; bUpdateTemplate1 stays set, and
                    // StoreUserAccount relies on the collapsed label to skip or remove the slot.
                    bUpdateFP1 = false;
                    bool bFlag1 = false;

                    using (DataTable dt = Function.SystemUser_Get(userid))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            if (dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767506)].ToString() != "" && dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767528)].ToString() != "")
                            {
                                sFP1Template = dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767550)].ToString();
                                sFP1FriendlyID = dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767572)].ToString();
                                sTemp1 = "";
                                sFid1 = "";
                                bRemoveTemplate1 = true;
                                
                                // The stored template is deleted here, before any save, and bFlag1
                                // records that the database copy was found.
                                clsFuncs.RemoveSystemUserTemplate(userid, 1);
                                bFlag1 = true;
                            }
                            else
                                bFlag1 = false;
                        }
                    }

                    // Reached when no stored template was found but a capture from this session
                    // exists; the capture is dropped and the slot is marked removed, though with
                    // no backup there is nothing for cancel to write back.
                    if (sTemp1 != "" && bFlag1 == false)
                    {
                        sTemp1 = "";
                        sFid1 = "";
                        bRemoveTemplate1 = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same flow as btnX1_Click for slot 2: confirm, hide the controls, back up and delete a
        /// stored template, or otherwise drop a capture taken in this session.
        /// </summary>
        private void btnX2_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return; //System Configuration change
            try
            {
                if (MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767594)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
                {
                    lblDone2.Visibility = Visibility.Collapsed;
                    btnX2.Visibility = Visibility.Collapsed;
                    bUpdateFP2 = false;
                    bool bFlag2 = false;

                    using (DataTable dt = Function.SystemUser_Get(userid))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            if (dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767640)].ToString() != "" && dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767662)].ToString() != "")
                            {
                                sFP2Template = dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767684)].ToString();
                                sFP2FriendlyID = dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767706)].ToString();
                                sTemp2 = "";
                                sFid2 = "";
                                bRemoveTemplate2 = true;

                                clsFuncs.RemoveSystemUserTemplate(userid, 2);

                                bFlag2 = true;
                            }
                            else
                                bFlag2 = false;
                        }
                    }

                    if (sTemp2 != "" && bFlag2 == false)
                    {
                        sTemp2 = "";
                        sFid2 = "";
                        bRemoveTemplate2 = true;

                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Only hides the push-notification controls after confirmation; the token is removed from
        /// the database by btnOK_Click, so cancelling leaves it untouched.
        /// </summary>
        private void btnX3_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return; //System Configuration change
            try
            {
                if (MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767728)), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
                {
                    lblDone3.Visibility = Visibility.Collapsed;
                    btnX3.Visibility = Visibility.Collapsed;
                }
            }
            catch { }
        }

        /// <summary>
        /// A role change rebuilds the home-page list and resets it to the blank first entry, since
        /// the new role may not allow the previous page.
        /// </summary>
        void cboRole_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            LoadDefaultHomePage();
        }

        /// <summary>
        /// Turns the score from StrengthCheck into a label and bar width. The width is 50 pixels
        /// per point, so 3 gives 150, and a score of 0 clears the label and gives width 0. Maximum
        /// and Value are both set to the score, so the bar is always full and its width alone shows
        /// the strength.
        /// </summary>
        private void txtPassword_CustomPasswordStrength(object sender, DevExpress.Xpf.Editors.PasswordStrengthEventArgs e)
        {
            string message = string.Empty;
            int width = 100;
            int value = StrengthCheck(e.Password as string);

            switch (value)
            {
                case 1: message = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767790); width = 50; break;
                case 2: message = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767810); width = 100; break;
                case (int)PasswordStrengthLevel.Medium: message = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767822); width = 150; break;
                case 4: message = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767838); width = 200; break;
                case 5: message = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(767854); width = 250; break;
                default: message = ""; width = 0; break;
            }
            prgPasswordStrength.Maximum = prgPasswordStrength.Value = value;
            prgPasswordStrength.Width = width;
            txtPasswordStrength.Text = clsFuncs.PopulateMultilangual(message);
        }

        private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            // The password hint row is shown only while the password box has focus.
            grdPasswordHint.Height = new GridLength(1, GridUnitType.Auto);
        }

        private void txtPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            grdPasswordHint.Height = new GridLength(0, GridUnitType.Pixel);
        }

        private void txtConfirmPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            ShowConfirmPasswordHints();
        }

        /// <summary>
        /// Checked gives 1 and any other state gives 2, and StoreUserAccount compares this value
        /// with the chosen flag.
        /// </summary>
        private void chkShowWhatsNew_Checked(object sender, RoutedEventArgs e)
        {
            if (chkShowWhatsNew.IsChecked == true)
                intIsNewRelease = 1;
            else
                intIsNewRelease = 2;
        }

        
    }
}
