/*
 * Lets the user view, edit and test two stored cloud logins, one for time attendance (user name
 * and password) and one for visitor management (a token), and trigger a download and reset of the
 * last-download record. Each section's Edit button unlocks its fields and records the edit in
 * flagTA or flagVMS, and StoreInfo saves only the flagged sections. Each load first hides the
 * dependent ribbon items and the settings grid through FalseRibbonControlVisibility, then fills
 * the fields and calls CheckRibbonControlVisibility, which shows those items again from whatever
 * text the fields now hold. Long actions disable the buttons through DisableAllControl(false) and
 * turn them back on with DisableAllControl(true) when they finish.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using System.Windows.Threading;

using AppLib;
using AppLib.lib;
using Ingress.systemsetting;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.Data.api;

namespace Ingress.systemsetting
{
    public partial class pnlTASetting : UserControl
    {
        /// <summary>
        /// Holds the language last applied to the labels, so LoadDefault reruns
        /// PopulateMultilangual only when SystemSettings.LanguageCode differs from it.
        /// </summary>
        string LanguageCode = string.Empty;
        /// <summary>
        /// Set by SetTAControlEditable and SetVMSControlEditable; StoreInfo saves a section only
        /// while its flag is true, so Apply and Cancel, which both end in a call with false, keep
        /// StoreInfo from saving that section again.
        /// </summary>
        bool flagTA = false;
        bool flagVMS = false;

        public pnlTASetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Apart from the database group header, which is built from a fixed key, each control is
        /// translated from its own current Text, Content or Header, so this runs only when
        /// LoadDefault sees a language change.
        /// </summary>
        protected void PopulateMultilangual()
        {
            /* Database & Cloud Info*/
            gbDBInfo.Header = clsFuncs.PopulateMultilangual("[bAuFifp5fHrA/2HVDjKWsm]:[Database & Cloud Info]");

            // Server Update Info
            tblTANoteInline.Text = clsFuncs.PopulateMultilangual(tblTANoteInline.Text);

            lblUserName.Text = clsFuncs.PopulateMultilangual(lblUserName.Text);
            lblPassword.Text = clsFuncs.PopulateMultilangual(lblPassword.Text);

            // Buttons
            btnTAApply.Content = clsFuncs.PopulateMultilangual(btnTAApply.Content.ToString());
            btnTAEdit.Content = clsFuncs.PopulateMultilangual(btnTAEdit.Content.ToString());
            btnTACancel.Content = clsFuncs.PopulateMultilangual(btnTACancel.Content.ToString());
            btnTATest.Content = clsFuncs.PopulateMultilangual(btnTATest.Content.ToString());




            /*WelbeRix Ingress Settings*/
            grdlblSettings.Header = clsFuncs.PopulateMultilangual(grdlblSettings.Header.ToString());

            //  .....................................   
            // | WelbeRix Cloud Last Download Info    |
            //  `````````````````````````````````````             

            lblLastDownload.Text = clsFuncs.PopulateMultilangual(lblLastDownload.Text);
            lblUserID.Text = clsFuncs.PopulateMultilangual(lblUserID.Text);
            lblCheckTime.Text = clsFuncs.PopulateMultilangual(lblCheckTime.Text);

            btnUpload.Content = clsFuncs.PopulateMultilangual(btnUpload.Content.ToString());
            btnLastReset.Content = clsFuncs.PopulateMultilangual(btnLastReset.Content.ToString());

            /*VMS Cloud Settings*/

            gbVMSInfo.Header = clsFuncs.PopulateMultilangual(gbVMSInfo.Header.ToString());
            tblNoteInline.Text = clsFuncs.PopulateMultilangual(tblNoteInline.Text);

            lblToken.Text = clsFuncs.PopulateMultilangual(lblToken.Text);

            // Buttons
            btnVMSApply.Content = clsFuncs.PopulateMultilangual(btnVMSApply.Content.ToString());
            btnVMSEdit.Content = clsFuncs.PopulateMultilangual(btnVMSEdit.Content.ToString());
            btnVMSCancel.Content = clsFuncs.PopulateMultilangual(btnVMSCancel.Content.ToString());
            btnVMSTest.Content = clsFuncs.PopulateMultilangual(btnVMSTest.Content.ToString());
        }

        /// <summary>
        /// Public entry point that reloads the whole panel and puts both sections back into
        /// read-only mode.
        /// </summary>
        public void LoadUI()
        {
            LoadDefault();
        }

        #region Load Method
        /// <summary>
        /// Order matters here: data is loaded before the editable state is set, because
        /// SetTAControlEditable and SetVMSControlEditable enable or disable the Test buttons from
        /// the text the loads have just placed in the fields.
        /// </summary>
        protected void LoadDefault()
        {
            // On the first call LanguageCode is still empty, so labels are translated once unless
            // SystemSettings.LanguageCode is empty too.
            if (LanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                LanguageCode = SystemSettings.LanguageCode;
            }

            LoadTAdata();
            LoadVMSdata();

            // Both calls write SystemSettings.IsEditState, and the VMS call runs last, so after a
            // load that shared flag is false.
            SetTAControlEditable(false);
            SetVMSControlEditable(false);

            // This must come after SetTAControlEditable(false), which turns Upload and Reset back
            // on. Placed earlier, users without the WelbeRixCloudConfiguration right would get
            // those buttons enabled.
            btnTAEdit.IsTabStop = btnTAEdit.IsEnabled = UserPrivilege.SystemSettings.WelbeRixCloudConfiguration;
            btnVMSEdit.IsTabStop = btnVMSEdit.IsEnabled = UserPrivilege.SystemSettings.WelbeRixCloudConfiguration;
            btnLastReset.IsTabStop = btnLastReset.IsEnabled = UserPrivilege.SystemSettings.WelbeRixCloudConfiguration;
            btnUpload.IsTabStop = btnUpload.IsEnabled = UserPrivilege.SystemSettings.WelbeRixCloudConfiguration;
        }


        /// <summary>
        /// Fills the attendance user name and password from the first row of the stored login table
        /// and fills the last-download user and time from the audit record that the row's LastLogID
        /// points to.
        /// </summary>
        protected void LoadTAdata()
        {
            try
            {
                // Hides the export and cloud upload ribbon items, the settings grid and both Test
                // buttons before loading; CheckRibbonControlVisibility at the end shows them again
                // only if credentials are present.
                FalseRibbonControlVisibility();

                using (DataTable dt = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.TimeAttendance))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only row 0 is read, even when the table has more rows.
                        txtUserName.Text = dt.Rows[0]["Email"].ToString();
                        txtPassword.Text = dt.Rows[0]["WebsterPassword"].ToString();
                    }
                    else
                    {
                        txtUserName.Text = string.Empty;
                        txtPassword.Text = string.Empty;
                    }

                    // When there is no row the last-download fields keep the text they already
                    // had; only a row with a blank LastLogID clears them.
                    if (dt != null && dt.Rows.Count > 0 &&
                        dt.Rows[0]["UpdateInfoDatetime"].ToString() != string.Empty &&
                        dt.Rows[0]["UpdateInfoDatetime"].ToString() != string.Empty)
                    {
                        if (!string.IsNullOrEmpty(dt.Rows[0]["LastLogID"].ToString().Trim()))
                        {
                            using (DataTable dt2 = clsSQL.AuditData_GetByID(dt.Rows[0]["LastLogID"].ToString().Trim()))
                            {
                                // If the audit lookup finds no record, the last-download fields
                                // are left as they were rather than cleared.
                                if (dt2 != null && dt2.Rows.Count > 0)
                                {
                                    txtLastUserID.Text = dt2.Rows[0]["UserID"].ToString();
                                    txtLastChecktime.Text = Function.Process_DateTime(clsCommon.ToDateTime(dt2.Rows[0]["CheckTime"].ToString()), "", false, true);
                                }
                            }
                        }
                        else
                        {
                            txtLastUserID.Text = "";
                            txtLastChecktime.Text = "";
                        }
                    }
                }

                // Skipped when an exception is thrown above, so the ribbon items and the grid stay
                // hidden until the next successful load.
                CheckRibbonControlVisibility();
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTASetting.LoadTAdata()", "Exception", Ex.ToString());
            }
        }

        /// <summary>
        /// Fills the token field from the WebsterPassword column of the first stored row, or clears
        /// it when there is no row.
        /// </summary>
        protected void LoadVMSdata()
        {
            try
            {
                FalseRibbonControlVisibility();

                using (System.Data.DataTable dt = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.VisitorManagement))
                {
                    if (dt != null && dt.Rows.Count > 0)
                        txtToken.Text = dt.Rows[0]["WebsterPassword"].ToString();
                    else
                        txtToken.Text = string.Empty;
                }

                // This also looks at the attendance fields, so reloading only this section still
                // brings back the attendance ribbon items and the settings grid when a user name
                // and password are already loaded.
                CheckRibbonControlVisibility();
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTASetting.LoadVMSdata()", "Exception", Ex.ToString());
            }
        }
        #endregion

        #region Control Methods
        /// <summary>
        /// Switches the attendance section between edit mode (fields enabled, Apply and Cancel
        /// shown, Upload and Reset disabled) and view mode (the reverse).
        /// </summary>
        protected void SetTAControlEditable(bool status)
        {
            try
            {
                // Shared with SetVMSControlEditable, so the most recent call from either section
                // sets the global edit state.
                SystemSettings.IsEditState = status;
                this.flagTA = status;

                txtUserName.IsEnabled = status;
                txtPassword.IsEnabled = status;

                // Test is enabled only when both fields hold non-whitespace text, in either mode.
                if (String.IsNullOrWhiteSpace(txtUserName.Text) ||
                    String.IsNullOrWhiteSpace(txtPassword.Text))
                {
                    btnTATest.IsEnabled = false;
                }
                else
                {
                    btnTATest.IsEnabled = true;
                }

                if (status == true)
                {
                    btnTAApply.Visibility = Visibility.Visible;
                    btnTACancel.Visibility = Visibility.Visible;
                    btnTAEdit.Visibility = Visibility.Hidden;

                    // Upload and Reset are disabled while editing, so a download cannot run while
                    // the login is being changed.
                    btnUpload.IsEnabled = false;
                    btnLastReset.IsEnabled = false;
                }
                else
                {
                    btnTAApply.Visibility = Visibility.Hidden;
                    btnTACancel.Visibility = Visibility.Hidden;
                    btnTAEdit.Visibility = Visibility.Visible;

                    // Turns these on with no privilege check; LoadDefault applies the privilege
                    // afterwards.
                    btnUpload.IsEnabled = true;
                    btnLastReset.IsEnabled = true;
                }
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTASetting.SetTAControlEditable()", "Exception", Ex.ToString());
            }
        }

        /// <summary>
        /// Works like SetTAControlEditable for the token field but does not touch Upload or Reset.
        /// </summary>
        protected void SetVMSControlEditable(bool status)
        {
            try
            {
                // Overwrites any edit state that SetTAControlEditable has set.
                SystemSettings.IsEditState = status;
                this.flagVMS = status;

                txtToken.IsEnabled = status;

                if (String.IsNullOrWhiteSpace(txtToken.Text))
                {
                    btnVMSTest.IsEnabled = false;
                }
                else
                {
                    btnVMSTest.IsEnabled = true;
                }

                if (status == true)
                {
                    btnVMSApply.Visibility = Visibility.Visible;
                    btnVMSCancel.Visibility = Visibility.Visible;
                    btnVMSEdit.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnVMSApply.Visibility = Visibility.Hidden;
                    btnVMSCancel.Visibility = Visibility.Hidden;
                    btnVMSEdit.Visibility = Visibility.Visible;
                }
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTASetting.SetVMSControlEditable()", "Exception", Ex.ToString());
            }
        }
        #endregion

        #region WelbeRix Cloud Methods
        /// <summary>
        /// Resets everything that depends on stored credentials to hidden or disabled; each load
        /// calls it first, and CheckRibbonControlVisibility then turns back on only what the loaded
        /// values allow.
        /// </summary>
        protected void FalseRibbonControlVisibility()
        {
            MainWindow.rpgDevice_Export.IsVisible = false;
            MainWindow.barUserUploadUserCloud.IsVisible = false;

            grdlblSettings.Visibility = Visibility.Hidden;
            grdSettings.Visibility = Visibility.Hidden;

            btnTATest.IsEnabled = false;
            btnVMSTest.IsEnabled = false;
        }

        /// <summary>
        /// Compares trimmed text, so fields holding only spaces count as empty and leave the items
        /// hidden.
        /// </summary>
        protected void CheckRibbonControlVisibility()
        {
            // Attendance credentials bring back both ribbon items, the settings grid and the
            // attendance Test button.
            if (!string.IsNullOrEmpty(txtUserName.Text.Trim()) && !string.IsNullOrEmpty(txtPassword.Text.Trim()))
            {
                MainWindow.rpgDevice_Export.IsVisible = true;
                MainWindow.barUserUploadUserCloud.IsVisible = true;

                grdlblSettings.Visibility = Visibility.Visible;
                grdSettings.Visibility = Visibility.Visible;

                btnTATest.IsEnabled = true;
            }

            // A token alone brings back only the cloud upload ribbon item and the VMS Test button;
            // the export item and the settings grid still need attendance credentials.
            if (!string.IsNullOrEmpty(txtToken.Text.Trim()))
            {
                MainWindow.barUserUploadUserCloud.IsVisible = true;

                btnVMSTest.IsEnabled = true;
            }
        }

        /// <summary>
        /// Called with false while a test or download runs, and with true afterwards. Edit, Reset
        /// and Upload also need the WelbeRixCloudConfiguration right; the Test buttons need only
        /// their fields to be filled.
        /// </summary>
        protected void DisableAllControl(bool isEditable)
        {
            btnTAEdit.IsTabStop = btnTAEdit.IsEnabled = isEditable && UserPrivilege.SystemSettings.WelbeRixCloudConfiguration;
            // Both properties take the value of the conditional; for example, with isEditable
            // true, a user name of "a" and an empty password, Test stays disabled and out of the
            // tab order.
            btnTATest.IsEnabled = btnTATest.IsTabStop =
                                  (!String.IsNullOrEmpty(txtUserName.Text.Trim()) &&
                                  !String.IsNullOrEmpty(txtPassword.Text.Trim())) ? isEditable : false;
            btnLastReset.IsTabStop = btnLastReset.IsEnabled = isEditable && UserPrivilege.SystemSettings.WelbeRixCloudConfiguration;
            btnUpload.IsTabStop = btnUpload.IsEnabled = isEditable && UserPrivilege.SystemSettings.WelbeRixCloudConfiguration;

            btnVMSEdit.IsTabStop = btnVMSEdit.IsEnabled = isEditable && UserPrivilege.SystemSettings.WelbeRixCloudConfiguration;
            btnVMSTest.IsEnabled = btnVMSTest.IsTabStop = (!String.IsNullOrEmpty(txtToken.Text.Trim())) ? isEditable : false;
        }

        /// <summary>
        /// Sets the cursor and then pumps the dispatcher so the new cursor is drawn before any
        /// blocking work that follows on the UI thread.
        /// </summary>
        protected void ShowWaitCursor()
        {
            this.Cursor = Cursors.Wait;
            DoEvents();
        }

        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            DoEvents();
        }

        /// <summary>
        /// Dispatcher.Invoke at Background priority waits until the dispatcher has handled queued
        /// work of higher priority, such as rendering and input; the empty delegate is needed only
        /// for that wait.
        /// </summary>
        protected void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
            {

            }));
        }

        #endregion

        #region Storage Method
        /// <summary>
        /// Returns false without saving when MainWindow.IsServerConfigurationChange() is true;
        /// otherwise saves the trimmed user name and password and returns true, or logs, shows a
        /// message and returns false if the update throws.
        /// </summary>
        private bool SaveTAData()
        {
            if (MainWindow.IsServerConfigurationChange()) return false;

            try
            {
                // Text is trimmed here, so leading or trailing spaces typed into the fields are
                // not saved.
                Function.UpdateWebsterInfo_login1(WelbeRixCloudSolutions.TimeAttendance, txtUserName.Text.Trim(), txtPassword.Text.Trim());
                return true;
            }
            catch (Exception Ex)
            {
                // Only the exception message is logged here, while the load methods log the full
                // Ex.ToString().
                clsFuncs.WriteErrorLog("pnlTACloudSetting", "SaveTAData", "Exception", Ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[C1P2yX+SHzW7H4(8936)][galvevio9 (8934)]!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                return false;
            }
        }

        /// <summary>
        /// Same flow as SaveTAData, but stores the trimmed token as the first value and an empty
        /// string as the second.
        /// </summary>
        private bool SaveVMSData()
        {
            if (MainWindow.IsServerConfigurationChange()) return false;

            try
            {
                Function.UpdateWebsterInfo_login1(WelbeRixCloudSolutions.VisitorManagement, txtToken.Text.Trim(), "");
                return true;
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog("pnlVMSCloudSetting", "SaveVMSData", "Exception", Ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[YlREV87Vk/4 (8936)][galvevio9 (8934)]!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                return false;
            }
        }

        /// <summary>
        /// Saves only the sections that are still in edit mode. The bool results of the save
        /// methods are ignored here.
        /// </summary>
        public void StoreInfo()
        {
            if (flagTA == true)
                SaveTAData();

            if (flagVMS == true)
                SaveVMSData();
        }
        #endregion

        #region Attendance
        /// <summary>
        /// Returns an empty string when both fields hold text and the password has no special
        /// character. Otherwise it joins one message per problem. For example, blank email and
        /// blank password give errNo 2, and the joined text is replaced by a single combined
        /// message.
        /// </summary>
        protected string TAErrorFree()
        {
            String a = String.Empty;

            // The outer test lets valid input skip the checks below, so the method returns an
            // empty string.
            if (String.IsNullOrWhiteSpace(txtUserName.Text) ||
                String.IsNullOrWhiteSpace(txtPassword.Text) ||
                clsCommon.IsContainSpecialChar(txtPassword.Text.Trim()))
            {
                int errNo = 0;

                if (String.IsNullOrWhiteSpace(txtUserName.Text.Trim()))
                {
                    a = a + clsFuncs.PopulateMultilangual("[lCMorqsanG8](5726)") + " [iDxwob1Yhz23oZcLPzwTug (21105)]!";
                    errNo++;
                }

                if (String.IsNullOrWhiteSpace(txtPassword.Text.Trim()))
                {
                    a = a + clsFuncs.PopulateMultilangual("[flcJsHI130a5N9zYfmTuLw (5729)]") + " [NMno9i/AMJAiHf4XffFo5w (21108)]!";
                    errNo++;
                }

                if (clsCommon.IsContainSpecialChar(txtPassword.Text.Trim()))
                {
                    a = a + clsFuncs.PopulateMultilangual("[flcJsHI130a5N9zYfmTuLw (5729)]") + " [UnTYKFz3ZPk7qA63xelt4fvw2J1nUJVze+bXo7Z3rDo (21148)]!";
                    errNo++;
                }

                // When more than one check fails, the joined messages are replaced by one general
                // message.
                if (errNo > 1)
                    a = clsFuncs.PopulateMultilangual("[IuDZLYmR/wU11Ug84FqKYg (21103)]");
            }

            return a;
        }

        /// <summary>
        /// Keeps the attendance Test button in step with the fields while the user types; it checks
        /// both fields, not only the user name.
        /// </summary>
        private void txtUserName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(txtUserName.Text) ||
                String.IsNullOrWhiteSpace(txtPassword.Text))
            {
                btnTATest.IsEnabled = false;
            }
            else
            {
                btnTATest.IsEnabled = true;
            }
        }

        /// <summary>
        /// Does nothing while MainWindow.IsServerConfigurationChange() is true.
        /// </summary>
        private void btnTAEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            SetTAControlEditable(true);
        }

        /// <summary>
        /// Throws away unsaved edits by reloading the stored values before leaving edit mode.
        /// </summary>
        private void btnTACancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            LoadTAdata();
            SetTAControlEditable(false);
        }

        /// <summary>
        /// Unlike Edit and Cancel, Apply has no guard of its own; SaveTAData makes the
        /// server-configuration check. The reload and the switch back to view mode run even if
        /// saving fails.
        /// </summary>
        private void btnTAApply_Click(object sender, RoutedEventArgs e)
        {
            SaveTAData();
            LoadTAdata();
            SetTAControlEditable(false);
        }

        /// <summary>
        /// Tests the values now in the fields, which may not be saved yet, against the login API.
        /// The only stored value it reads is CompanyName, passed as the third login argument.
        /// </summary>
        async private void btnTATest_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            ShowWaitCursor();
            // Every button is disabled for the whole test, including across the await, so the user
            // cannot start a second test or a download before this one finishes.
            DisableAllControl(false);
            string scCode = string.Empty;

            try
            {
                String a = TAErrorFree();

                if (a == string.Empty)
                {
                    if (!String.IsNullOrWhiteSpace(txtUserName.Text) && !String.IsNullOrWhiteSpace(txtPassword.Text))
                    {
                        using (System.Data.DataTable dt = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.TimeAttendance))
                        {
                            // Indexes dt without a null check, unlike LoadTAdata; any exception
                            // here is caught below.
                            if (dt.Rows.Count > 0)
                            {
                                scCode = dt.Rows[0]["CompanyName"].ToString();
                            }
                        }


                        // After the await the method continues on the UI thread, so the message
                        // box and the control updates below can touch WPF controls directly.
                        if (await WelbeRixApi.LoginAsync(txtUserName.Text.Trim(), txtPassword.Text.Trim(), scCode))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[1pcJSYLp25uOrchbzHLGbQ (7521)]!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                        }
                        else
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[JZYB6RyFG5XI04XoKdmrrg (23745)]!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                    }
                    else
                        MainWindow.ShowMessageBox(a, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog("ConfigPolicy", "btnTATest_Click", "Exception", Ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[B6BB+efyH02nwJTo0UKmQQ (23745)]!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }



            // Runs after success, failure and any caught exception, so the buttons and the cursor
            // are always restored.
            DisableAllControl(true);
            ShowArrowCursor();
        }

        /// <summary>
        /// Downloads access-log audit data from the cloud, shows a message chosen from the integer
        /// result, then reloads the attendance section to refresh the last-download fields.
        /// </summary>
        async private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            int result = 0;

            try
            {
                this.Cursor = Cursors.Wait;
                DisableAllControl(false);
                // Unlike the Test handlers, this sets the cursor without pumping the dispatcher;
                // the await returns control to the UI thread, so it can still repaint.
                result = await WelbeRixApi.GetAccessLog_AuditData();
                this.Cursor = Cursors.Arrow;
                DisableAllControl(true);

                // The results -1, -111 and -110 each pick their own message; any other value goes
                // to the last branch, whose text is built with result.ToString().
                if (result == -1) MainWindow.ShowMessageBox("[QPWeTzmKSBk (24043)]!", MessageBoxImage.Information);
                else if (result == -111) MainWindow.ShowMessageBox("[UzOGr/y3aTHsv/FQdv783CXT37MDRu27D5aBhufEfYg (24120)]!", MessageBoxImage.Information);
                else if (result == -110) MainWindow.ShowMessageBox("[VnmV1081kB2H2oo9XdlyZOqNHclpH9p/bDw14O6ec1w (24222)]!", MessageBoxImage.Information);
                else MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[laHiguZipV+uKAjGLI9dTnZTXOzGxpjhdtDSvSA0TNequFWJRzuSwLpMjvtPCqYo (24317)] [TxyCIuSwA0W/SwCbdte0Vw (24182)]!").Replace("[TxyCIuSwA0W/SwCbdte0Vw (24318)]!", result.ToString()), MessageBoxImage.Information);

                // Reloads the stored row so that a LastLogID written by the download appears in
                // the last-download fields.
                LoadTAdata(); //Last Download
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog("pnlTASetting", "Upload Data", "Exception", Ex.ToString());
                // Cursor and controls are restored here as well, because an exception skips the
                // restore lines in the try block.
                this.Cursor = Cursors.Arrow;
                DisableAllControl(true);
            }
        }

        /// <summary>
        /// Clears the stored last-download log by passing an empty string, and clears the displayed
        /// user and time only if the update returns true.
        /// </summary>
        private void btnLastReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false result shows no message, and exceptions are ignored by the empty catch
                // below.
                if (Function.UpdateWebsterInfo_LastDownloadLog(string.Empty))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[QiIuqbVza78C0QZIZv4G6Q (24090)]"), MessageBoxImage.Information);
                    txtLastUserID.Text = "";
                    txtLastChecktime.Text = "";
                }
            }
            catch { }
        }
        #endregion

        #region Milestone
        /// <summary>
        /// Keeps the VMS Test button enabled only while the token field holds non-whitespace text.
        /// </summary>
        private void txtToken_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(txtToken.Text))
            {
                btnVMSTest.IsEnabled = false;
            }
            else
            {
                btnVMSTest.IsEnabled = true;
            }
        }

        /// <summary>
        /// Like btnTAEdit_Click, this does nothing while a server configuration change is pending.
        /// </summary>
        private void btnVMSEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            SetVMSControlEditable(true);
        }

        /// <summary>
        /// Reloads the stored token, throwing away unsaved edits, before leaving edit mode.
        /// </summary>
        private void btnVMSCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            LoadVMSdata();
            SetVMSControlEditable(false);
        }

        /// <summary>
        /// The reload and the switch back to view mode run even when SaveVMSData returns false.
        /// </summary>
        private void btnVMSApply_Click(object sender, RoutedEventArgs e)
        {
            SaveVMSData();
            LoadVMSdata();
            SetVMSControlEditable(false);
        }

        /// <summary>
        /// This test runs synchronously on the UI thread. ShowWaitCursor pumps the dispatcher first
        /// so the wait cursor is drawn before WelbeRixVMSApi.Login blocks.
        /// </summary>
        private void btnVMSTest_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            ShowWaitCursor();
            DisableAllControl(false);
            // Filled from the CompanyName column of the stored visitor-management row and passed
            // to the login; it stays empty when there is no row.
            string scCode = string.Empty;

            try
            {
                String a = VMSErrorFree();

                if (a == string.Empty)
                {
                    if (!String.IsNullOrWhiteSpace(txtToken.Text))
                    {
                        using (System.Data.DataTable dt = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.VisitorManagement))
                        {
                            if (dt.Rows.Count > 0)
                            {
                                scCode = dt.Rows[0]["CompanyName"].ToString();
                            }
                        }


                        // Uses the token now in the field, which may differ from the saved one.
                        if (WelbeRixVMSApi.Login(txtToken.Text.Trim(), scCode))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[1pcJSYLp25uOrchbzHLGbQ (29106)]!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                        }
                        else
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[kB7rxttM4KvaGaozoWkvpw (29156)]!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                    }
                    else
                        MainWindow.ShowMessageBox(a, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog("ConfigPolicy", "btnVMSTest_Click", "Exception", Ex.Message);
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("[Yy9C84PeZQcJKuUF015H6PT+4J5JcCKAOQ7Ls5NR1A4 (29176)]!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }

            // As in the attendance test, this restore runs after every path through the try block,
            // because the catch handles every exception.
            DisableAllControl(true);
            ShowArrowCursor();
        }

        /// <summary>
        /// Returns an empty string when the token holds non-whitespace text; otherwise it returns a
        /// single message built from three translated parts.
        /// </summary>
        protected string VMSErrorFree()
        {

            string a = string.Empty;

            // With only one check inside, errNo can reach at most 1 here.
            if (String.IsNullOrWhiteSpace(txtToken.Text))
            {
                int errNo = 0;

                if (String.IsNullOrWhiteSpace(txtToken.Text.Trim()))
                {
                    a = a + clsFuncs.PopulateMultilangual("[uqJ2HBcpn/o (26210)] ") + "[Oquhi2y4ZjQ (26209)]" + clsFuncs.PopulateMultilangual("[CQqZoBssVyHrMmJQsxurZQ (26155)]") + "!";
                    errNo++;
                }

                if (errNo > 1)
                    a = clsFuncs.PopulateMultilangual("[IuDZLYmR/wU11Ug84FqKYg (26211)]");
            }

            return a;
        }

        #endregion
    }
}
