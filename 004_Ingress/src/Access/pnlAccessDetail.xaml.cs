/*
 * Shows and edits one access group. ShowPanel loads the group's name, time set, door list and user
 * list for the node selected in the main tree, and always ends in read-only mode. Edit and Apply
 * drive a single edit flag. ApplyChanged writes the three parts back in order and renames the tree
 * node, and Apply then reloads the panel.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.Access
{
    /// <summary>
    /// One access group (the tree node MainWindow.m_CurrTreeNode, Tag[0] its ID): its name, its
    /// time set, its doors and its users (every door and user, those of the group ticked). Edit
    /// (EnabledController) switches them in and out of editing; Apply (ApplyChanged) saves them.
    /// </summary>
    public partial class pnlAccessDetail : UserControl
    {
        /// <summary>
        /// Set by ShowPanel and reused by ApplyChanged, so Apply saves to the group that was loaded
        /// even if the tree selection has moved since then.
        /// </summary>
        private string accessGroupID = string.Empty;
        private bool isEditing = false;
        /// <summary>
        /// The language code the captions were last translated for. ShowPanel translates again only
        /// when SystemSettings.LanguageCode differs from it.
        /// </summary>
        private string language = string.Empty;

        public pnlAccessDetail()
        {
            InitializeComponent();
        }

        public void ShowPanel()
        {
            try
            {
                if (language != SystemSettings.LanguageCode)
                {
                    lblName.Content = clsFuncs.PopulateMultilangual("&&Access Name;");
                    lblTimeSet.Content = clsFuncs.PopulateMultilangual("&&Time Set;");
                    grpDoor.Header = clsFuncs.PopulateMultilangual("&&Door;");
                    grpUser.Header = clsFuncs.PopulateMultilangual("&&User;");
                    grcDoorName.Header = clsFuncs.PopulateMultilangual("&&Door Name;");
                    grcUserID.Header = clsFuncs.PopulateMultilangual("&&User ID;");
                    grcUserName.Header = clsFuncs.PopulateMultilangual("&&Name;");
                    btnEdit.Content = clsFuncs.PopulateMultilangual("&&Edit;");
                    btnApply.Content = clsFuncs.PopulateMultilangual("&&Apply;");
                    language = SystemSettings.LanguageCode;
                }

                // The node's Tag is an object array whose element 0 is the group ID. ApplyChanged
                // later writes the saved name into element 1.
                accessGroupID = ((object[])MainWindow.selectedNode.Tag)[0].ToString();
                txtName.Text = clsSQL.Access_AccessGroup_GetSingleRecord(accessGroupID, "Name");
                cboTimeSet.DisplayMember = "Name";
                cboTimeSet.ValueMember = "TimeSetID";
                cboTimeSet.ItemsSource = clsSQL.Access_GetTimeSet().DefaultView;
                cboTimeSet.EditValue = clsCommon.ToInt(clsSQL.Access_AccessGroup_GetSingleRecord(accessGroupID, "TimeSetID"));
                grdDoor.ItemsSource = clsSQL.Access_GetAccessGroup_DoorSelection(accessGroupID).DefaultView;
                grdUser.ItemsSource = clsSQL.Access_GetAccessGroup_UserSelection(accessGroupID).DefaultView;

                // Every reload ends read-only. SystemSettings.IsEditState is not reset here; only
                // EnabledController writes it.
                isEditing = false;
                SetEditable(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanel", "pnlAccessDetail.cs", ex.ToString());
            }
        }

        /// <summary>Each call flips edit mode, as the other access panels do.</summary>
        public void EnabledController()
        {
            isEditing = !isEditing;
            SetEditable(isEditing);
            // Publishes each flip through the shared setting, so the setting follows this panel's
            // mode only while changes go through this method.
            SystemSettings.IsEditState = isEditing;
        }

        private void SetEditable(bool isEnabled)
        {
            txtName.IsReadOnly = !isEnabled;
            cboTimeSet.IsEnabled = isEnabled;
            grdDoor.IsEnabled = grdUser.IsEnabled = isEnabled;
            btnApply.Visibility = isEnabled ? Visibility.Visible : Visibility.Hidden;
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            EnabledController();
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // A true from IsServerConfigurationChange skips the save. A successful save reloads
            // the panel from the database.
            if (!MainWindow.IsServerConfigurationChange() && ApplyChanged())
                ShowPanel();
        }

        /// <summary>The IDs of the ticked rows of a grid.</summary>
        private static string[] SelectedIDs(DevExpress.Xpf.Grid.GridControl grid, string column)
        {
            // DataTable.Select keeps the rows whose Selected value is non-zero. For example,
            // ticked doors with IDs 3 and 7 give {"3","7"}, and no ticks give an empty array.
            return ((DataView)grid.ItemsSource).Table.Select("Selected <> 0").Select(r => r[column].ToString()).ToArray();
        }

        /// <summary>Saves the name, time set, doors and users; false (nothing saved) when the name is empty or the save fails.</summary>
        public bool ApplyChanged()
        {
            string name = (txtName.Text ?? string.Empty).Trim();
            if (name == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("&&Please enter the name;"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // The three updates run in order and stop at the first false. A failed door update
            // therefore leaves the new name and time set saved but the users untouched. A null
            // time set is sent as "0".
            if (!clsSQL.Access_UpdateAccessGroup(accessGroupID, name, (cboTimeSet.EditValue ?? "0").ToString())
                || !clsSQL.Access_UpdateAccessGroup_Door(accessGroupID, SelectedIDs(grdDoor, "DoorID"))
                || !clsSQL.Access_UpdateAccessGroup_User(accessGroupID, SelectedIDs(grdUser, "UserID")))
                return false;

            TreeViewItem node = MainWindow.selectedNode as TreeViewItem;
            // The node is renamed only while it still holds this group's ID, so a different
            // selection is never relabelled.
            if (node != null && ((object[])node.Tag)[0].ToString() == accessGroupID)
            {
                ((object[])node.Tag)[1] = name;
                node.Header = TreeViewHelpers.ControlInvoker.populateTreeViewMenu(name, "Group.ico", false, false);
            }
            // Flipping back here also writes IsEditState false. The reload in Apply_Click then
            // confirms the read-only state.
            if (isEditing) EnabledController();
            return true;
        }
    }
}
