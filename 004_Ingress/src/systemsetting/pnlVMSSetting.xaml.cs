/*
 * Shows and edits the VMS token kept in the stored login row for WelbeRixCloudSolutions.IUOB_LIVE,
 * and can test it by logging in through WelbeRixVMSApi. LoadUI runs LoadDefault, which translates
 * the labels, loads the stored data, switches to read-only mode and applies the configuration
 * permission to Edit. Edit, Cancel and Apply move the panel between read-only and edit mode
 * through SetControlEditable, which also sets the shared SystemSettings.IsEditState flag. Loading
 * the data also decides whether two MainWindow ribbon items are visible, based on the token and on
 * the stored cloud sync credentials.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using System.Data;
using System.Windows.Threading;
using AppLib.Data.api;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlVMSSetting.xaml
    /// </summary>
    public partial class pnlVMSSetting : UserControl
    {
        /// <summary>
        /// Holds the language code whose labels were last applied, so PopulateMultilangual runs
        /// again only when SystemSettings.LanguageCode differs from it.
        /// </summary>
        private string strAppliedLanguage = string.Empty;

        public pnlVMSSetting()
        {
            InitializeComponent();
        }

        // need to call after mainwindow load
        public void LoadUI()
        {
            // MainWindow's ribbon items and the stored settings must exist before this runs.
            this.LoadDefault();
        }

        protected void PopulateMultilangual()
        {
            gbDBInfo.Header = clsFuncs.PopulateMultilangual("WelbeRix VMS");
            lblToken.Text = clsFuncs.PopulateMultilangual("Token");
            btnApply.Content = clsFuncs.PopulateMultilangual("Apply");
            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            btnTest.Content = clsFuncs.PopulateMultilangual("Test");
        }

        protected void LoadDefault()
        {
            if (this.strAppliedLanguage != SystemSettings.LanguageCode)
            {
                this.PopulateMultilangual();
                this.strAppliedLanguage = SystemSettings.LanguageCode;
            }

            LoadVMSdata();
            // This runs before DisableControl because read-only mode makes Edit visible, and the
            // permission check then decides whether Edit can be clicked.
            SetControlEditable(false);
            this.DisableControl();
        }

        protected void LoadVMSdata()
        {
            try
            {
                // Only the first row's "token" column is used. A null or empty table clears the
                // box, so a stale value is not kept.
                using (DataTable dtSource_welberix = AppLib.Data.Function.GetWebsterInfo_login(WelbeRixCloudSolutions.IUOB_LIVE))
                {
                    if (dtSource_welberix != null && dtSource_welberix.Rows.Count > 0)
                    {
                        this.txtToken.Text = dtSource_welberix.Rows[0]["token"].ToString();
                    }
                    else
                    {
                        this.txtToken.Text = string.Empty;
                    }

                    using (DataTable dtSource_UserCloudSync = AppLib.Data.Function.GetWebsterInfo_login(WelbeRixCloudSolutions.USER_CLOUD_SYNC_SERVICE))
                    {
                        // Cloud sync counts as configured only when a row exists and both its
                        // company and its password are non-empty.
                        bool hasCloudSync = dtSource_UserCloudSync != null && dtSource_UserCloudSync.Rows.Count > 0 &&
                            dtSource_UserCloudSync.Rows[0]["user_company"].ToString() != string.Empty &&
                            dtSource_UserCloudSync.Rows[0]["user_password"].ToString() != string.Empty;
                        // Example: a token is present but there are no sync credentials, so the
                        // upload bar is shown and the export group is hidden. With neither
                        // present, both are hidden.
                        if (this.txtToken.Text != string.Empty || hasCloudSync)
                        {
                            MainWindow.barUserUploadUserCloud.IsVisible = true;
                            if (hasCloudSync)
                            {

                                MainWindow.rpgDevice_Export.IsVisible = true;
                            }
                            else
                            {
                                MainWindow.rpgDevice_Export.IsVisible = false;
                            }
                        }
                        else
                        {
                            MainWindow.barUserUploadUserCloud.IsVisible = false;
                            MainWindow.rpgDevice_Export.IsVisible = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged, and the box and ribbon stay as they were.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, strMsg: ex.ToString());
            }
        }

        protected void DisableControl()
        {
            // disable edit button if no configuration permission
            btnEdit.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
        }

        /// <summary>
        /// Clicks on Edit, Cancel and Apply all go through here. Test stays enabled whenever the
        /// box has text, even in read-only mode. Hidden rather than Collapsed keeps the buttons'
        /// layout space, so the panel does not shift when modes swap.
        /// </summary>
        protected void SetControlEditable(bool status)
        {
            try
            {
                SystemSettings.IsEditState = status;
                this.txtToken.IsEnabled = status;

                if (!string.IsNullOrEmpty(this.txtToken.Text))
                    this.btnTest.IsEnabled = true;
                else
                    this.btnTest.IsEnabled = false;

                if (status)
                {
                    this.btnApply.Visibility = Visibility.Visible;
                    this.btnCancel.Visibility = Visibility.Visible;
                    this.btnEdit.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.btnApply.Visibility = Visibility.Hidden;
                    this.btnCancel.Visibility = Visibility.Hidden;
                    this.btnEdit.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, strMsg: ex.ToString());
            }
        }

        /// <summary>
        /// Returns an empty string when the input is acceptable, or else a translated message. Only
        /// a truly empty box produces a message. Whitespace-only text passes here and becomes empty
        /// when StoreData trims it.
        /// </summary>
        protected string ErrorFree()
        {
            string strError = string.Empty;
            if (string.IsNullOrEmpty(this.txtToken.Text))
            {
                int count = 0;

                if (string.IsNullOrEmpty(this.txtToken.Text.Trim()))
                {
                    strError += clsFuncs.PopulateMultilangual("Token") + " " + clsFuncs.PopulateMultilangual("cannot be empty.") + Environment.NewLine;
                    count += 1;
                }
                if (count > 1)
                    strError = clsFuncs.PopulateMultilangual("Invalid Data Exist, Please resolve issue !");
            }
            return strError;
        }
        /// <summary>
        /// Does nothing while IsServerConfigurationChange reports true. Otherwise it validates the
        /// token and writes the trimmed value to the IUOB_LIVE login row with an empty third
        /// argument, or shows the validation message as a warning. Exceptions are logged by message
        /// and reported as an unsaved update.
        /// </summary>
        private bool StoreData()
        {
            if (MainWindow.IsServerConfigurationChange())
                return false;

            try
            {
                string strError = this.ErrorFree();

                if (strError == string.Empty)
                {
                    if (!string.IsNullOrEmpty(this.txtToken.Text))
                    {
                        // Save WelbeRix VMS token           
                        AppLib.Data.Function.UpdateWebsterInfo_login1(WelbeRixCloudSolutions.IUOB_LIVE, this.txtToken.Text.Trim(), string.Empty); // Save token
                    }
                    else
                    {
                        // Save WelbeRix VMS token           
                        AppLib.Data.Function.UpdateWebsterInfo_login1(WelbeRixCloudSolutions.IUOB_LIVE, this.txtToken.Text.Trim(), string.Empty); // Save token
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(strError, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("systemsetting.pnlVMSSetting", "systemsetting pnlVMSSetting.xaml.cs" + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, strMsg: ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Update failed: Data is not saved successfully."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }

            // The cursor is reset on every path that gets past the first check, including after a
            // caught exception.
            this.Cursor = Cursors.Arrow;
            return false;
        }

        /// <summary>
        /// Lets code outside the panel run the same save. The boolean result is discarded.
        /// </summary>
        public void StoreInfo()
        {
            this.StoreData();
        }

        protected void ShowWaitCursor()
        {
            this.Cursor = Cursors.Wait;
            this.DoEvents();
        }

        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            this.DoEvents();
        }

        protected void DoEvents()
        {
            // Synchronously invoking an empty delegate at Background priority returns only after
            // pending higher-priority dispatcher work, such as rendering, has run. This makes the
            // cursor change visible before the blocking call that follows.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        #region "Event Handler"
        /// <summary>
        /// Keeps Test in step with the box as the user types, the same way SetControlEditable sets
        /// it.
        /// </summary>
        private void txtToken_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtToken.Text))
                this.btnTest.IsEnabled = true;
            else
                this.btnTest.IsEnabled = false;
        }
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Editing is refused while a server configuration change is pending.
            if (MainWindow.IsServerConfigurationChange())
                return;

            SetControlEditable(true);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            // Reloading from storage throws away unsaved typing and also refreshes the ribbon
            // visibility.
            LoadVMSdata();
            SetControlEditable(false);
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // The reload and the switch to read-only mode run even when the save was refused or
            // failed, so the box then shows what is actually stored.
            this.StoreData();
            LoadVMSdata();
            SetControlEditable(false);
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.ShowWaitCursor();
            // Disabled during the call so a second click cannot start another login before this
            // one returns.
            this.btnTest.IsEnabled = false;
            string token = string.Empty;

            string licgitpass = string.Empty;

            try
            {
                // The typed token, which may not be saved yet, is paired with the password from
                // the stored IUOB_LIVE row. A null table throws here, and the catch reports that
                // as a failed test.
                using (DataTable dtSource = AppLib.Data.Function.GetWebsterInfo_login(WelbeRixCloudSolutions.IUOB_LIVE))
                {
                    // When no row exists, the login is tried with an empty password.
                    if (dtSource.Rows.Count > 0)
                    {
                        licgitpass = dtSource.Rows[0]["password"].ToString();
                    }
                }

                if (WelbeRixVMSApi.Login(this.txtToken.Text.Trim(), licgitpass))
                {
                    token = WelbeRixVMSApi.Session;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Test connection successfully."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                }
                else
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed (Please check your token credential)!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, SystemSettings.ModuleName, strMsg: ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed (Please check your token credential)!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            // Re-enabled on every path because exceptions are caught above, even if the box is now
            // empty.
            this.btnTest.IsEnabled = true;

            this.ShowArrowCursor();
        }


        #endregion Event Handler
    }
}
