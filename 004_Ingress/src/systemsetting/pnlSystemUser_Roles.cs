/*
 * Lists the system user roles in a grid and lets a privileged user add, edit or delete them. Add
 * and edit open a wSystem_Role1 dialog, with an empty id for a new role, and reload the grid only
 * when the dialog returns true. Delete asks for confirmation, refuses roles still in use, removes
 * the role and writes an audit record. LoadDefault reloads the grid and calls
 * ShowEditDeleteButton, which enables Remove and Edit only when a row is focused and the user
 * holds the UserRoles privilege.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Docking;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSystemUser_Roles.xaml
    /// </summary>
    public partial class pnlSystemUser_Roles : UserControl
    {
        private string _LanguageCode = "";
        public pnlSystemUser_Roles()
        {
            InitializeComponent();
        }
        protected void PopulateMultilangual()
        {
            // This column header is a fixed literal and is not translated like the other two.
            grdRole.Columns["RoleID"].Header = "Job Id";
            grdRole.Columns["Name"].Header = clsLanguage.Label_Name;
            grdRole.Columns["Description"].Header = clsLanguage.Label_Description;

            btnAddRole.Content = clsFuncs.PopulateMultilangual("Add");
            btnRemoveRole.Content = clsFuncs.PopulateMultilangual("Remove");
            btnEditRole.Content = clsFuncs.PopulateMultilangual("Edit"); ;
        }

        public void LoadUI()
        {
            if (_LanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                _LanguageCode = SystemSettings.LanguageCode;
            }

            LoadDefault();
            // These run after LoadDefault, so they replace the row-based state that
            // ShowEditDeleteButton set. With the privilege, Remove and Edit stay enabled until the
            // next grid mouse-down or reload.
            btnAddRole.IsEnabled = UserPrivilege.SystemSettings.UserRoles;
            btnRemoveRole.IsEnabled = UserPrivilege.SystemSettings.UserRoles;
            btnEditRole.IsEnabled = UserPrivilege.SystemSettings.UserRoles;
        }

        protected void LoadDefault()
        {
            try
            {
                // The focused row is captured before the reload so focus can return to the same
                // position. Any negative handle, meaning no row was focused, falls back to row 0.
                int rowHandle = grdRole.View.FocusedRowHandle;
                using (DataTable dt = clsFuncs.GetAllSystemUserRoles())
                {
                    grdRole.ItemsSource = dt;
                    grdRole.RefreshData();
                    // An empty result clears selection and sets focus to -1, so
                    // ShowEditDeleteButton then disables Remove and Edit.
                    if (grdRole.VisibleRowCount == 0)
                    {
                        grdRole.UnselectAll();
                        grdRole.View.FocusedRowHandle = -1;
                    }
                    else
                    {
                        grdRole.View.FocusedRowHandle = rowHandle >= 0 ? rowHandle : 0;
                        grdRole.SelectItem(rowHandle >= 0 ? rowHandle : 0);
                    }
                    ShowEditDeleteButton();
                }
            }
            catch
            {
            }
        }

        private void btnAddRole_Click(object sender, RoutedEventArgs e)
        {
            AddRole();
        }
        public void AddRole()
        {
            // Adding is abandoned whenever MainWindow reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange())
                return;

            wSystem_Role1 theForm = new wSystem_Role1("");
            // Cancelling the dialog leaves the grid as it was; only a true result triggers a
            // reload.
            if (theForm.ShowDialog() == true)
            {
                this.Cursor = Cursors.Wait;
                LoadDefault();
                this.Cursor = Cursors.Arrow;
            }
        }

        private void btnRemoveRole_Click(object sender, RoutedEventArgs e)
        {
            DeleteRole();
        }
        public void DeleteRole()
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // A negative handle means no data row is focused, so nothing is deleted.
                if (grdRole.View.FocusedRowHandle >= 0)
                {
                    string RoleName = grdRole.GetFocusedRowCellDisplayText("Name");
                    // The user confirms before the in-use check runs, so a confirmed delete can
                    // still be refused just below.
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please Confirm To Delete") + " " + RoleName + " ?", SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return;
                    string roleID = grdRole.GetFocusedRowCellValue("RoleID").ToString();
                    // A role still assigned to users is never removed; a warning is shown and the
                    // grid stays unchanged.
                    if (clsFuncs.IsSystemUserRolesInUsed(roleID))
                    {
                        MainWindow.ShowMessageBox("Role " + RoleName + " " + clsFuncs.PopulateMultilangual("Still In Used By User(S)! Unable To Delete The Role!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    this.Cursor = Cursors.Wait;
                    StoreRoleGroup(roleID, RoleName);
                    LoadDefault();
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch
            {
            }
        }
        protected void StoreRoleGroup(string roleID, string roleName)
        {
            try
            {
                if (clsFuncs.RemoveSystemUserRole(roleID))
                {
                    // The audit record is written only after a successful removal. It holds the
                    // mapping table name, the current user id, element 1 of the selected tree
                    // node's Tag, and the role id and name.
                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.tblSYSUSRroleMapping.ToString(), "DELETE", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "RoleID", roleID, roleName, "", "", "", "Role");
                    // The cursor is reset before the modal message appears; DeleteRole resets it
                    // again after LoadDefault.
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Delete Role Successfully"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Problem Occur With System Administrator When Trying To Delete Role !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
                }
            }
            catch (Exception x)
            {
                // A failure while removing shows the same message as a false result, after the
                // exception is logged.
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog("pnlSystemUser", "StoreRoleGroup(string roleID)", "GetAllSystemUserRoles", x.ToString());
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Problem Occur With System Administrator When Trying To Delete Role !!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }
        private void grdRole_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A double-click outside a data row, such as on a header or empty space, gives a
                // negative handle and does nothing. If the lookup throws, editing still goes ahead
                // on the focused row.
                int theRowHandle = grdRole.View.GetRowHandleByMouseEventArgs(e);
                if (theRowHandle < 0)
                    return;
            }
            catch
            {
            }
            EditRole();
        }

        private void btnEditRole_Click(object sender, RoutedEventArgs e)
        {
            EditRole();
        }
        public void EditRole()
        {
            try
            {
                if (grdRole.View.FocusedRowHandle >= 0)
                {
                    // A RoleID that is not a string becomes null here, so no dialog opens.
                    string roleID = grdRole.GetFocusedRowCellValue("RoleID") as string;
                    if (roleID != "" && roleID != null)
                    {
                        wSystem_Role1 theForm = new wSystem_Role1(roleID);
                        if (theForm.ShowDialog() == true)
                        {
                            this.Cursor = Cursors.Wait;
                            LoadDefault();
                            this.Cursor = Cursors.Arrow;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void grdRole_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowEditDeleteButton();
        }
        protected void ShowEditDeleteButton()
        {
            // Without the privilege all three buttons are disabled. With it, Add is left unchanged
            // and Remove and Edit need at least one visible row and a focused row.
            if (UserPrivilege.SystemSettings.UserRoles)
            {
                bool enabled = grdRole.VisibleRowCount > 0 && grdRole.View.FocusedRowHandle >= 0;
                btnRemoveRole.IsEnabled = enabled;
                btnEditRole.IsEnabled = enabled;
            }
            else
            {
                btnAddRole.IsEnabled = false;
                btnRemoveRole.IsEnabled = false;
                btnEditRole.IsEnabled = false;
            }
        }
    }
}
