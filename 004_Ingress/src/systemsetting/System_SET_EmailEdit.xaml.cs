/*
 * Shows a modal dialog that collects a recipient name and email address. The caller passes the
 * starting values, opens it as a dialog, and reads the public Name and Email after a true
 * DialogResult. Cancelling leaves those fields at the values given to the constructor.
 */
using AppLib;
using AppLib.lib;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.systemsetting
{
    public partial class wEvents_Email : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// The caller reads these after the dialog closes. They are overwritten only when both
        /// inputs pass the check in btnApply_Click.
        /// </summary>
        public string Name = string.Empty;
        public string Email = string.Empty;

        /// <summary>
        /// A localized suffix that btnApply_Click appends to a field label to build its warning
        /// message.
        /// </summary>
        string sFields = "";

        #region Parameterized Constructor
        public wEvents_Email(string status, string name, string email)
        {
            try
            {
                InitializeComponent();
                Mlus();
                Ingress.Helpers.AppHelper.ApplyTheme(this);

                // Only the title depends on status, and any other status value leaves the default
                // title.
                switch (status)
                {
                    case clsGlobal.sAdd:
                        Title = clsFuncs.PopulateMultilangual("aAdd") + " " + clsFuncs.PopulateMultilangual("aWindow90");
                        break;

                    case clsGlobal.sEdit:
                        Title = clsFuncs.PopulateMultilangual("aEDIT") + " " + clsFuncs.PopulateMultilangual("aWindow90");
                        break;
                }

                Name = name;
                Email = email;
                txtRecipientName.Text = name;
                txtRecipientEmail.Text = email;

                txtRecipientName.Focus();
                // Makes the Enter key run btnApply_Click.
                btnApply.IsDefault = true;
            }
            catch { }
        }
        #endregion

        #region Load MultiLanguage
        private void Mlus()
        {
            sFields = clsFuncs.PopulateMultilangual("aField");

            btnApply.Content = clsLanguage.Label_OK;
            btnCancel.Content = clsLanguage.Label_Cancel;
            lblName.Text = clsLanguage.Label_Name;
            // This label text is reused in the empty-email warning.
            lblEmail.Text = clsFuncs.PopulateMultilangual("aWindow12");
        }
        #endregion

        #region Save [OK]
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The name is checked before the email, so only the first empty field is reported.
                // Whitespace-only input counts as empty.
                if (txtRecipientName.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(lblName.Text + " " + sFields, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (txtRecipientEmail.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(lblEmail.Text + " " + sFields, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The trimmed text is stored, so " Ann " becomes "Ann". Apart from being
                // non-empty, the content is not checked.
                Name = txtRecipientName.Text.Trim();
                Email = txtRecipientEmail.Text.Trim();
                this.DialogResult = true;
                Close();
            }
            catch { }
        }
        #endregion

        #region Close
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A false result tells the caller to ignore Name and Email, which still hold the
            // values passed in.
            this.DialogResult = false;
            Close();
        }
        #endregion
    }
}
