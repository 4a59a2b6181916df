using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.Access
{
    /// <summary>
    /// One access group (the tree node MainWindow.m_CurrTreeNode, Tag[0] its ID): its name, its
    /// time set, its doors and its users. EnabledController switches the name and time set in and
    /// out of editing; ApplyChanged saves them.
    /// </summary>
    public partial class pnlAccessDetail : UserControl
    {
        private string accessGroupID = string.Empty;
        private bool isEditing = false;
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
                    language = SystemSettings.LanguageCode;
                }

                accessGroupID = ((object[])MainWindow.m_CurrTreeNode.Tag)[0].ToString();
                txtName.Text = clsSQL.Access_AccessGroup_GetSingleRecord(accessGroupID, "Name");
                cboTimeSet.DisplayMember = "Name";
                cboTimeSet.ValueMember = "TimeSetID";
                cboTimeSet.ItemsSource = clsSQL.Access_GetTimeSet().DefaultView;
                cboTimeSet.EditValue = clsCommon.ToInt(clsSQL.Access_AccessGroup_GetSingleRecord(accessGroupID, "TimeSetID"));
                grdDoor.ItemsSource = clsSQL.Access_GetDoorDisplay(accessGroupID).DefaultView;
                grdUser.ItemsSource = clsSQL.Access_GetAccess_User(accessGroupID).DefaultView;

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
            SystemSettings.IsEditState = isEditing;
        }

        private void SetEditable(bool isEnabled)
        {
            txtName.IsReadOnly = !isEnabled;
            cboTimeSet.IsEnabled = isEnabled;
        }

        /// <summary>Saves the name and time set; false (nothing saved) when the name is empty or the save fails.</summary>
        public bool ApplyChanged()
        {
            string name = (txtName.Text ?? string.Empty).Trim();
            if (name == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("&&Please enter the name;"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (!clsSQL.Access_UpdateAccessGroup(accessGroupID, name, (cboTimeSet.EditValue ?? "0").ToString()))
                return false;

            TreeViewItem node = MainWindow.m_CurrTreeNode as TreeViewItem;
            if (node != null && ((object[])node.Tag)[0].ToString() == accessGroupID)
                ((object[])node.Tag)[1] = name;
            if (isEditing) EnabledController();
            return true;
        }
    }
}
