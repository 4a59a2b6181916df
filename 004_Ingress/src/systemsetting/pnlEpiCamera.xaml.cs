/*
 * Shows and edits the camera account settings (user name, password and interval) held in the
 * shared MainWindow.cameraSettings, and keeps the panel read-only until Edit is pressed. LoadUI
 * fills the boxes from that shared object and enables Edit according to the user's privilege.
 * Edit, Cancel and Apply switch between read-only and edit mode through SetControlEditable, which
 * also sets the global SystemSettings.IsEditState. Apply first validates the input and tests the
 * connection, then writes each changed field through clsFuncs.UpdateCameraInfo, adds an audit
 * trail entry and updates the shared cache. When the user name or password changed, it logs the
 * camera session out and back in.
 */
using AppLib.lib;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlEpiCamera.xaml
    /// </summary>
    public partial class pnlEpiCamera : UserControl
    {
        /// <summary>
        /// Language code the captions were last filled for; LoadDefault compares it with
        /// SystemSettings.LanguageCode so PopulateMultilangual runs again only when the language
        /// has changed.
        /// </summary>
        string LanguageCode = "";

        public pnlEpiCamera()
        {
            InitializeComponent();
            LanguageCode = "";
        }

        /// <summary>
        /// Entry point for showing the panel. Apply and Cancel only appear after Edit, so the
        /// privilege check on Edit decides whether this user can change anything here.
        /// </summary>
        public void LoadUI()
        {
            LoadDefault();

            btnEdit.IsEnabled = UserPrivilege.SystemSettings.Epicamera;
        }

        /// <summary>
        /// Used by LoadUI and by Cancel. It throws away any unsaved text by reloading every box
        /// from the shared cameraSettings, then returns the panel to read-only mode.
        /// </summary>
        protected void LoadDefault()
        {
            if (LanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                LanguageCode = SystemSettings.LanguageCode;
            }

            txtUserName.Text = MainWindow.cameraSettings.EpiCamera_Username;
            // Both password boxes get the same stored value because they are two views of one
            // password that the TextChanged handlers keep in step.
            txtPassword1.Text = MainWindow.cameraSettings.EpiCamera_Password;
            txtPassword2.Text = MainWindow.cameraSettings.EpiCamera_Password;
            // The interval is kept as a number but shown as text; StoreMilestoneInfo later
            // compares it as text against this same ToString form.
            txtInterval.Text = MainWindow.cameraSettings.EpiCamera_Interval.ToString();

            SetControlEditable(false);
        }

        /// <summary>
        /// Fills every caption from the language table through clsFuncs.PopulateMultilangual, so a
        /// language switch only needs this method to run again.
        /// </summary>
        protected void PopulateMultilangual()
        {
            gbMilestone.Header = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Use_EpiCamera);
            lblPassword.Text = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Password);
            lblUserName.Text = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.UserName);
            btnApply.Content = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Apply);
            btnEdit.Content = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Edit);
            btnCancel.Content = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Cancel);
            btnTest.Content = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Test);
            chkShow.Content = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Show);
            lblInterval.Text = clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Interval);

            // The tooltip is built from two language entries that are passed together through
            // clsCommon.ReplaceStringMessageSlash.
            lblIntervalToolTip.ToolTip = clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Occupancy_Interval_Notes),
                                                                        clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Multi_Monitor_Carousel_Setting_Notes));
        }

        /// <summary>
        /// Only one password box is visible at a time. Checked shows txtPassword1 and hides
        /// txtPassword2, and the unchecked handler below does the reverse.
        /// </summary>
        private void chkShow_Checked(object sender, RoutedEventArgs e)
        {
            txtPassword1.Visibility = Visibility.Visible;
            txtPassword2.Visibility = Visibility.Hidden;
        }

        private void chkShow_Unchecked(object sender, RoutedEventArgs e)
        {
            txtPassword1.Visibility = Visibility.Hidden;
            txtPassword2.Visibility = Visibility.Visible;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The same IsServerConfigurationChange guard appears on Edit, Cancel, Test and saving;
            // while it returns true, none of these actions has any effect.
            if (MainWindow.IsServerConfigurationChange())
                return;

            SetControlEditable(true);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            LoadDefault();
        }

        /// <summary>
        /// Sets the global SystemSettings.IsEditState so other code can tell the panel is being
        /// edited. It enables the inputs and the Test button, and swaps the Edit button for Apply
        /// and Cancel.
        /// </summary>
        protected void SetControlEditable(bool status)
        {
            SystemSettings.IsEditState = status;

            txtUserName.IsEnabled = status;
            txtPassword1.IsEnabled = status;
            txtPassword2.IsEnabled = status;
            chkShow.IsEnabled = status;
            txtInterval.IsEnabled = status;

            btnTest.IsEnabled = status;

            if (status)
            {
                btnApply.Visibility = System.Windows.Visibility.Visible;
                btnCancel.Visibility = System.Windows.Visibility.Visible;
                btnEdit.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                btnApply.Visibility = System.Windows.Visibility.Hidden;
                btnCancel.Visibility = System.Windows.Visibility.Hidden;
                btnEdit.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// The panel leaves edit mode only after a successful save, with Show unchecked so
        /// txtPassword2 is the visible box again. On failure it stays in edit mode and keeps what
        /// the user typed.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (StoreMilestoneInfo())
            {
                chkShow.IsChecked = false;
                SetControlEditable(false);
            }
        }

        /// <summary>
        /// Saves the edited settings and returns true on success. Every failure path shows a
        /// message and returns false. Fields are written one at a time, so a failure partway
        /// through leaves the earlier writes saved.
        /// </summary>
        public bool StoreMilestoneInfo()
        {
            if (MainWindow.IsServerConfigurationChange())
                return false;

            // Only a change to the user name or password sets this flag, and the flag triggers the
            // relogin at the end.
            bool ChangeDetected = false;

            try
            {
                // ErrorFree returns an empty message when the input is valid; any other text is
                // shown as a warning and nothing is saved.
                string err = ErrorFree();
                if (err == "")
                {
                    Cursor = Cursors.Wait;

                    // A failed connection test does not block the save by itself. If the user
                    // answers Yes, saving continues with the untested credentials; if No, a notice
                    // is shown and nothing is written.
                    if (!ConnectMilestone())
                    {
                        MessageBoxResult dlgresult = MainWindow.ShowMessageBox(clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Epi_Config_Saved_Notes)),
                                                                                SystemSettings.SoftwareName,
                                                                                MessageBoxButton.YesNo,
                                                                                MessageBoxImage.Question);

                        if (dlgresult == MessageBoxResult.No)
                        {
                            Cursor = Cursors.Arrow;
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Epi_Not_Available_Notes),
                                                        SystemSettings.SoftwareName,
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Information,
                                                        MessageBoxResult.OK,
                                                        MessageBoxOptions.None);
                            return false;
                        }
                    }

                    // Each field is compared with its cached value and written only if it differs.
                    // For example, if the user name is written and the password update then fails,
                    // the new user name stays stored and cached, the method returns false and no
                    // relogin takes place.
                    if (txtUserName.Text.Trim() != MainWindow.cameraSettings.EpiCamera_Username)
                    {
                        if (clsFuncs.UpdateCameraInfo(clsConst.DSLWindows_EpiCamera_Username_Value, txtUserName.Text.Trim()))
                        {
                            ChangeDetected = true;

                            // The audit entry records the old and new user name. The selected
                            // node's Tag is cast to object[] and its element 1 is logged, so that
                            // cast must hold or the catch below runs.
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.rpt_ClientLog.ToString(),
                                                        clsConst.AuditTrail_EpiCamera_Setting,
                                                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                                                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                                        clsConst.Epi_Camera_Username,
                                                        MainWindow.cameraSettings.EpiCamera_Username,
                                                        txtUserName.Text.Trim(),
                                                        clsConst.AuditTrail_Edit);

                            // The cache is updated only after a successful write, so a later save
                            // compares against what was actually stored.
                            MainWindow.cameraSettings.EpiCamera_Username = txtUserName.Text.Trim();
                        }
                        else
                        {
                            Cursor = Cursors.Arrow;

                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Unable_To_Update),
                                                        SystemSettings.SoftwareName,
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Warning,
                                                        MessageBoxResult.OK,
                                                        MessageBoxOptions.None);
                            return false;
                        }
                    }

                    // The comparison uses the plain trimmed text, but the value written is first
                    // passed through clsCommon.EncodeTo64String; the cache keeps the plain text.
                    if (txtPassword1.Text.Trim() != MainWindow.cameraSettings.EpiCamera_Password)
                    {
                        if (clsFuncs.UpdateCameraInfo(clsConst.DSLWindows_EpiCamera_Password_Value, clsCommon.EncodeTo64String(txtPassword1.Text.Trim())))
                        {
                            ChangeDetected = true;

                            // Both the old and new values are masked with asterisks so the
                            // password never appears in the audit trail.
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.rpt_ClientLog.ToString(),
                                                        clsConst.AuditTrail_EpiCamera_Setting,
                                                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                                                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                                        clsConst.Epi_Camera_Password,
                                                        "********",
                                                        "********",
                                                        clsConst.AuditTrail_Edit);

                            MainWindow.cameraSettings.EpiCamera_Password = txtPassword1.Text.Trim();
                        }
                        else
                        {
                            Cursor = Cursors.Arrow;

                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Unable_To_Update),
                                                        SystemSettings.SoftwareName,
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Warning,
                                                        MessageBoxResult.OK,
                                                        MessageBoxOptions.None);
                            return false;
                        }
                    }

                    // The comparison is on text, so for a cached value of 5 the entry "05" counts
                    // as a change; the value is then stored and cached through clsCommon.ToInt.
                    if (txtInterval.Text.Trim() != MainWindow.cameraSettings.EpiCamera_Interval.ToString())
                    {
                        if (clsFuncs.UpdateCameraInfo(clsConst.DSLWindows_EpiCamera_Key_Values, txtInterval.Text.Trim()))
                        {
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.rpt_ClientLog.ToString(),
                                                        clsConst.AuditTrail_EpiCamera_Setting,
                                                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                                                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                                        clsConst.Epi_Camera_Interval,
                                                        MainWindow.cameraSettings.EpiCamera_Interval.ToString(),
                                                        txtInterval.Text.Trim(),
                                                        clsConst.AuditTrail_Edit);

                            MainWindow.cameraSettings.EpiCamera_Interval = clsCommon.ToInt(txtInterval.Text.Trim());
                        }
                        else
                        {
                            Cursor = Cursors.Arrow;

                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Unable_To_Update),
                                                        SystemSettings.SoftwareName,
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Warning,
                                                        MessageBoxResult.OK,
                                                        MessageBoxOptions.None);
                            return false;
                        }
                    }

                    if (ChangeDetected)
                    {
                        // Logout runs before ReLogin so the new session uses the credentials just
                        // saved.
                        EpiCamera.Logout();
                        EpiCamera.ReLogin();
                    }

                    // The cursor was set to Wait after validation, so every exit path from that
                    // point, including the catch, puts it back to Arrow.
                    Cursor = Cursors.Arrow;
                    return true;
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(err,
                                                SystemSettings.SoftwareName,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Warning,
                                                MessageBoxResult.OK,
                                                MessageBoxOptions.None);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog("pnlEpiCamera", "StoreMilestoneInfo", "Unable to save camera settings", ex.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Save_Data_Error),
                                            SystemSettings.SoftwareName,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Information,
                                            MessageBoxResult.OK,
                                            MessageBoxOptions.None);
                return false;
            }
        }

        /// <summary>
        /// Checks the entered credentials against the camera without saving anything, using the
        /// same validation as Apply.
        /// </summary>
        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            string err = ErrorFree();
            if (err == "")
            {
                if (ConnectMilestone())
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Epi_Connection_Test),
                                                SystemSettings.SoftwareName,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Information,
                                                MessageBoxResult.OK,
                                                MessageBoxOptions.None);
                else
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Epi_Connection_Test_Fail),
                                                SystemSettings.SoftwareName,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Error,
                                                MessageBoxResult.OK,
                                                MessageBoxOptions.None);
            }
            else
                MainWindow.ShowMessageBox(err,
                                            SystemSettings.SoftwareName,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Warning,
                                            MessageBoxResult.OK,
                                            MessageBoxOptions.None);
        }

        /// <summary>
        /// Tests the trimmed user name together with txtPassword1; because the two password boxes
        /// are kept equal, it does not matter which one is visible.
        /// </summary>
        protected bool ConnectMilestone()
        {
            if (EpiCamera.TestConnection(txtUserName.Text.Trim(), txtPassword1.Text.Trim()))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Each password box copies its trimmed text into the other one, so leading or trailing
        /// spaces typed in either box are removed from both.
        /// </summary>
        private void txtPassword1_TextChanged(object sender, EditValueChangedEventArgs e)
        {
            txtPassword2.Text = txtPassword1.Text.Trim();
        }

        private void txtPassword2_TextChanged(object sender, EditValueChangedEventArgs e)
        {
            txtPassword1.Text = txtPassword2.Text.Trim();
        }

        /// <summary>
        /// Only the password is checked here. When it is blank, the message is built from the
        /// password label's caption followed by the localized cannot-be-empty text.
        /// </summary>
        protected string ErrorFree()
        {
            string errmsg = "";

            if (txtPassword1.Text.Trim() == "" || txtPassword2.Text.Trim() == "")
                errmsg += lblPassword.Text
                        + " "
                        + clsFuncs.PopulateMultilangual(AppLib.lib.clsLanguage.Cannot_Be_Empty);

            return errmsg;
        }
    }
}
