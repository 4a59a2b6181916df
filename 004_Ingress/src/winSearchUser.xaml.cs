using System.Windows;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>
    /// The search of the users (the user module's ribbon): the users whose ID, name or card
    /// number holds the text, within the system user's departments.
    /// </summary>
    public partial class winSearchUser
    {
        public winSearchUser()
        {
            InitializeComponent();
            Helpers.AppHelper.InitializeWindow(this);
            Title = clsFuncs.PopulateMultilangual("Search User");
            btnSearch.Content = clsFuncs.PopulateMultilangual("Search");
            btnClose.Content = clsFuncs.PopulateMultilangual("Close");
            grcUserID.Header = clsFuncs.PopulateMultilangual("User ID");
            grcName.Header = clsFuncs.PopulateMultilangual("Name");
            grcCardNo.Header = clsFuncs.PopulateMultilangual("Card No.");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("Department");
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            grdUser.ItemsSource = AppLib.Data.Function.User_Search(txtSearch.Text.Trim(), AppLib.IngressLib.SystemSettings.UserRoleDepartment);
        }
    }
}
