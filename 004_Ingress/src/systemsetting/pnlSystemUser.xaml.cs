/*
 * Lists system user accounts in a DevExpress grid and lets the user add, edit, delete and change
 * passwords for them, gated by the user-account privilege. LoadUI rebuilds the localized headers
 * and texts only when the language changed, then LoadDefault reloads the grid. LoadDefault
 * rewrites each row's LastLoginTime and Remark before binding, then restores the previously
 * focused row. The add, edit and delete paths open a dialog or ask for confirmation, and reload
 * the grid after a confirmed change. ShowEditDeleteButton recomputes button state after every
 * reload and on mouse down. LoadDefault depends on PopulateMultilangual having filled the remark
 * texts first.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using System.Windows;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSystemUser.xaml
    /// </summary>
    public partial class pnlSystemUser : UserControl
    {
        /// <summary>
        /// Language code the localized text was last built for; LoadUI compares it with
        /// SystemSettings.LanguageCode to skip rebuilding when nothing changed.
        /// </summary>
        string m_curLangCode = "";

        string m_strYes = string.Empty;
        string m_strNo = string.Empty;
        /// <summary>
        /// Remark labels that LoadDefault writes into the grid; they stay empty until
        /// PopulateMultilangual runs, so loading rows before LoadUI would show blank remarks.
        /// </summary>
        string m_mailBoxCurrentlyInUse = string.Empty;
        string m_mailBoxAvailable = string.Empty;

        public pnlSystemUser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// To update the UI with multilangual
        /// </summary>
        protected void PopulateMultilangual()
        {
            ID.Header = LanguageCode.ys_IDDash;
            Account.Header = clsFuncs.PopulateMultilangual(clsLanguage.SystemSettings_Account);
            Role.Header = clsFuncs.PopulateMultilangual(clsLanguage.General_Role);
            LastLoginTime.Header = clsFuncs.PopulateMultilangual(clsLanguage.Settings_LastLoginTime);
            Remark.Header = clsFuncs.PopulateMultilangual(clsLanguage.SystemSettings_Description);
            Status.Header = clsFuncs.PopulateMultilangual(clsLanguage.General_Status);
            // Both template headers share one localized word and differ only by the appended
            // suffix.
            Template1.Header = clsFuncs.PopulateMultilangual(clsLanguage.Template_Template) + LanguageCode.ys_1;
            Template2.Header = clsFuncs.PopulateMultilangual(clsLanguage.Template_Template) + LanguageCode.ys_2;
            PushNotification.Header = clsFuncs.PopulateMultilangual(clsLanguage.SystemUser_EnablePushNotifi);

            btnAddAccount.Content = clsFuncs.PopulateMultilangual(clsLanguage.General_Add);
            btnRemoveAccount.Content = clsFuncs.PopulateMultilangual(clsLanguage.General_Delete);
            btnEditAccount.Content = clsFuncs.PopulateMultilangual(clsLanguage.General_Edit);
            btnChangePassword.Content = clsFuncs.PopulateMultilangual(clsLanguage.Password_ChangePassword);

            // Yes/No are taken directly from clsLanguage, without passing through
            // PopulateMultilangual like the other texts.
            m_strYes = clsLanguage.YesNo_Yes;
            m_strNo = clsLanguage.YesNo_No;
            m_mailBoxCurrentlyInUse = clsFuncs.PopulateMultilangual(clsLanguage.SystemUser_MailBoxCurrentlyInUse);
            m_mailBoxAvailable = clsFuncs.PopulateMultilangual(clsLanguage.SystemUser_MailBoxIsAvailable);

        }

        /// <summary>
        /// Load the UI of the control / Refresh the UI
        /// </summary>
        public void LoadUI()
        {
            // Text is relocalized only on a language change, and the code is recorded afterwards
            // so later refreshes skip this block.
            if (m_curLangCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();

                m_curLangCode = SystemSettings.LanguageCode;
            }

            // LoadDefault already sets Edit/Remove from the focused row, but the lines below then
            // set them from the privilege alone, so after LoadUI they do not depend on whether a
            // row is focused.
            LoadDefault();

            btnAddAccount.IsEnabled = UserPrivilege.SystemSettings.UserAccount;
            btnRemoveAccount.IsEnabled = UserPrivilege.SystemSettings.UserAccount;
            btnChangePassword.IsEnabled = btnEditAccount.IsEnabled = UserPrivilege.SystemSettings.UserAccount;

            // In Lite mode the push-notification column is hidden; nothing here shows it again.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite)
            {
                PushNotification.Visible = false;
            }
        }

        /// <summary>
        /// Load / reset the UI and the variables to their default values
        /// </summary>
        protected void LoadDefault()
        {
            try
            {
                // The focus is captured before rebinding so the same row handle can be refocused
                // after the reload.
                int curRowHandle = grdAccount.View.FocusedRowHandle;

                using (DataTable dt = clsFuncs.GetAllSystemUser_GridView())
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Rows are changed in place before binding, so the grid shows the
                            // calendar-formatted time instead of the stored value.
                            dr["LastLoginTime"] = clsCommon.ToDateTimeFormatByCalendarType(dr["LastLoginTime"].ToString());

                            // Remark becomes a status label: an empty value, including DBNull,
                            // which ToString turns into "", shows "available"; any other text
                            // shows "currently in use".
                            if (string.IsNullOrEmpty(dr["Remark"].ToString()))
                            {
                                dr["Remark"] = m_mailBoxAvailable;
                            }
                            else
                            {
                                dr["Remark"] = m_mailBoxCurrentlyInUse;
                            }
                        }
                    }

                    // The table is bound even when it is null or empty, which clears the grid.
                    grdAccount.ItemsSource = dt;
                    grdAccount.RefreshData();

                    // With no rows, focus -1 makes ShowEditDeleteButton disable Edit and Delete.
                    if (grdAccount.VisibleRowCount == 0)
                    {
                        grdAccount.UnselectAll();
                        grdAccount.View.FocusedRowHandle = -1;
                    }
                    else
                    {
                        // The earlier row is kept if one was focused, otherwise the first row is
                        // used; e.g. a previous handle of -1 focuses and selects row 0.
                        grdAccount.View.FocusedRowHandle = curRowHandle >= 0 ? curRowHandle : 0;
                        grdAccount.SelectItem(curRowHandle >= 0 ? curRowHandle : 0);
                    }

                    ShowEditDeleteButton();
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the grid keeps whatever it showed before.
                clsFuncs.WriteErrorLog(clsConst.EventName_Load, GetType().Name, clsConst.ErrorLog_Other, ex.ToString());
            }
        }


        /// <summary>
        /// Add account event
        /// </summary>
        private void btnAddAccount_Click(object sender, RoutedEventArgs e)
        {
            AddAccount();
        }

        /// <summary>
        /// Add account function
        /// </summary>
        public void AddAccount()
        {
            // If IsServerConfigurationChange returns true, no dialog opens.
            if (MainWindow.IsServerConfigurationChange())
                return;

            // An empty ID opens the account dialog for a new account; EditUser passes an existing
            // ID instead.
            wSystem_Account sa = new wSystem_Account("");
            bool? bRes = sa.ShowDialog();
            // Only a true dialog result reloads the grid; cancel or a null result leaves it
            // unchanged.
            if (bRes.HasValue && bRes.Value == true)
            {
                LoadDefault();
            }
        }

        /// <summary>
        /// Delete account event
        /// </summary>
        private void btnRemoveAccount_Click(object sender, RoutedEventArgs e)
        {
            DeleteAccount();
        }

        /// <summary>
        /// Delete account function
        /// </summary>
        public void DeleteAccount()
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // With no focused row this does nothing and shows no message, unlike EditUser.
                if (grdAccount.View.FocusedRowHandle >= 0)
                {
                    string account_ID = grdAccount.GetFocusedRowCellValue(ID).ToString();
                    string displayName = grdAccount.GetFocusedRowCellDisplayText(Account);

                    // The account with ID "1" cannot be deleted; the user gets a warning and
                    // nothing changes.
                    if (account_ID == "1")
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.SystemSettings_CannotDelete), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    else if (!(MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.Is_Sure_To_Delete_Tag_For) + LanguageCode.years_quote + displayName + LanguageCode.ys_quote_, SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes))
                    {
                        return;
                    }

                    // The wait cursor is set only after confirmation, so it is not shown while the
                    // prompt is open.
                    this.Cursor = Cursors.Wait;

                    // Despite its name, StoreAccountInfo performs the removal and reports the
                    // result.
                    StoreAccountInfo(account_ID, displayName);

                    LoadDefault();
                }
            }
            catch { }
            // The cursor is reset outside the try, so it returns to the arrow even when an
            // exception is swallowed.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// To store / remove account information
        /// 
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="accountName"></param>
        protected void StoreAccountInfo(string accountID, string accountName)
        {
            try
            {
                // The audit entry and the success message depend on RemoveSystemUser returning
                // true.
                if (clsFuncs.RemoveSystemUser(accountID))
                {
                    // The audit entry records the acting user, element 1 of the selected
                    // navigation node's Tag, the Delete action, and the deleted ID and name.
                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.ACCOUNT.ToString(), AppLib.IngressLib.SystemSettings.SystemUserID, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsConst.ClientLog_Action.Delete.ToString(), accountID, accountName);
                    // The cursor is reset before each modal message box so the box is not shown
                    // with the wait cursor.
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.General_DeleteSuccessfully), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.SystemSettings_DeleteFailed), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported here without rethrowing, so DeleteAccount still
                // reloads the grid afterwards.
                clsFuncs.WriteErrorLog(clsConst.EventName_Delete, GetType().Name, clsConst.ErrorLog_Others, ex.ToString());
                this.Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.General_ErrInDelete), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }

        /// <summary>
        /// To check if the user has double clicker for editing user
        /// </summary>
        private void grdAccount_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            { // check if double-click was on a valid data row
                // Double clicks that are not on a data row, such as the header, give a negative
                // handle and are ignored; if the check throws, editing proceeds anyway.
                int rowHandle = grdAccount.View.GetRowHandleByMouseEventArgs(e);
                if (rowHandle < 0) return;
            }
            catch { }

            EditUser();
        }

        /// <summary>
        /// To edit user
        /// </summary>
        public void EditUser()
        {
            try
            {
                if (grdAccount.View.FocusedRowHandle >= 0)
                {
                    // "as string" gives null when the ID cell is not a string, so such a row opens
                    // no dialog, while DeleteAccount uses ToString.
                    string accountID = grdAccount.GetFocusedRowCellValue(ID) as string;

                    if (accountID != "" && accountID != null)
                    {
                        wSystem_Account sa = new wSystem_Account(accountID);
                        bool? bRes = sa.ShowDialog();
                        if (bRes.HasValue && bRes.Value == true)
                        {
                            LoadDefault();
                        }
                    }
                }
                else
                {
                    // Shown only when no row is focused; an empty or null ID on a focused row
                    // fails silently.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.General_SelectRecord), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch { }
        }

        /// <summary>
        /// To edit user
        /// </summary>
        private void btnEditUser_Click(object sender, RoutedEventArgs e)
        {
            EditUser();
        }

        private void grdAccount_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Button state is rechecked on every mouse down so it follows the focused row.
            ShowEditDeleteButton();
        }

        /// <summary>
        /// refe to editing and deleting button if got no user role record, turn edit and delete button off
        /// </summary>
        protected void ShowEditDeleteButton()
        {
            // Without the privilege, Add, Remove and Edit are all disabled; Change Password is not
            // touched here.
            if (UserPrivilege.SystemSettings.UserAccount)
            {
                // Both conditions must hold: the grid has visible rows and one of them is focused.
                bool bShow = grdAccount.VisibleRowCount > 0 && grdAccount.View.FocusedRowHandle >= 0;

                btnEditAccount.IsEnabled = bShow;
                btnRemoveAccount.IsEnabled = bShow;
            }
            else
            {
                btnAddAccount.IsEnabled = false;
                btnRemoveAccount.IsEnabled = false;
                btnEditAccount.IsEnabled = false;
            }
        }

        /// <summary>
        /// Change Password event
        /// </summary>
        private void btnChangePassword_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (grdAccount.View.FocusedRowHandle >= 0)
                {
                    string accountID = grdAccount.GetFocusedRowCellValue(ID) as string;

                    if (accountID != "" && accountID != null)
                    {
                        // The dialog result is ignored and the grid is not reloaded, because a
                        // password change does not alter any listed column.
                        home.wChangePassword window = new home.wChangePassword(true, accountID);
                        window.ShowDialog();
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.General_SelectRecord), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch { }
        }
    }
}
