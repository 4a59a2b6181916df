/*
 * Dialog that shows a visitor role's name and description, picks its title and label texts from
 * the given type and status, and closes on Cancel. The type and status are kept in public fields.
 */
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for winVisitorRole.xaml
    /// </summary>
    public partial class winVisitorRole : DXWindow
    {
        public string sType = string.Empty;
        public string sStatus = string.Empty;
        public winVisitorRole(string name, string desc, string type, string status)
        {           
            InitializeComponent();

            Ingress.Helpers.AppHelper.ApplyTheme(this);

            txtName.Text = name;
            txtDesc.Text = desc;
            this.sType = type;
            this.sStatus = status;
            // Only "update" and "view" set Title; with type "add" both use the add title,
            // otherwise the edit or view title. Any other status leaves Title unchanged.
            switch (status)
            {
                case "update":
                    Title = this.sType == "add" ? clsFuncs.PopulateMultilangual("visitor_role.add_vr") : clsFuncs.PopulateMultilangual("visitor_role.edit_vr");
                    break;
                case "view":
                    Title = this.sType == "add" ? clsFuncs.PopulateMultilangual("visitor_role.add_vr") : clsFuncs.PopulateMultilangual("visitor_role.view_vr");
                    break;
            }

            // Must run after sType is assigned, because the name label depends on it.
            PopulateLanguage();
            // Lets the Enter key trigger OK.
            btnOK.IsDefault = true;
        }

        private void PopulateLanguage()
        {
            // Type "add" gets one name label key, and every other type gets the second.
            lblName.Content = this.sType == "add" ? clsFuncs.PopulateMultilangual("visitor_role.label_name") : clsFuncs.PopulateMultilangual("visitor_role.label_name2");
            lblDesc.Content = clsFuncs.PopulateMultilangual("visitor_role.label_desc");
            btnOK.Content = clsFuncs.PopulateMultilangual("button_ok");
            btnCancel.Content = clsFuncs.PopulateMultilangual("button_cancel");
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
