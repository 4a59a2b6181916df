/*
 * Shows one certification record, handed in by the owner, as an editable row with localized
 * labels. The constructor builds the XAML elements, keeps the record, sets the labels, limits the
 * year box to digits and then copies the record into the boxes. The delete button flags the record
 * and takes the row out of its parent StackPanel. EnableController lets the owner lock or unlock
 * the row.
 */
using AppLib.model;
using System.Windows;
using System.Windows.Controls;
using static AppLib.lib.clsFuncs;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for urcCertification.xaml
    /// </summary>
    public partial class urcCertification : UserControl
    {
        public ObjCert objCert = new ObjCert();

        public urcCertification(ObjCert obj)
        {
            // Must run first, because it creates the named elements that the Populate methods
            // write to.
            InitializeComponent();
            this.objCert = obj;

            PopulateLanguage();
            PopulateControllerRule();
            PopulateData();
        }

        private void PopulateLanguage()
        {
            tblCertifications.Text = PopulateMultilangual("Certifications");
            tblYear.Text = PopulateMultilangual("Year");

            btnDelete.Content = PopulateMultilangual("Delete");
        }

        private void PopulateControllerRule()
        {
            // Regular-expression mask that limits the year field to digits.
            txtYear.Mask = @"\d+";
            txtYear.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
            txtYear.MaskAutoComplete = DevExpress.Xpf.Editors.AutoCompleteType.Strong;
        }

        private void PopulateData()
        {
            txtCertifications.Text = objCert.Certifications;
            // A Year of 0 is shown as "0" rather than left empty.
            txtYear.Text = objCert.Year.ToString();

            btnDelete.Visibility = (objCert.visibleDelete == true) ? Visibility.Visible : Visibility.Hidden;
        }

        public void EnableController(bool isEnabled)
        {
            txtCertifications.IsTabStop = txtCertifications.IsEnabled = isEnabled;
            txtYear.IsTabStop = txtYear.IsEnabled = isEnabled;
            btnDelete.IsEnabled = isEnabled;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The record is flagged before the row leaves the panel. The cast throws if the parent
            // is not a StackPanel.
            objCert.isDelete = true;
            ((StackPanel)this.Parent).Children.Remove(this);
        }
    }
}
