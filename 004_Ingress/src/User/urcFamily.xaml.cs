/*
 * Shows one family-member record from the owner as an editable row of name, occupation, contact
 * number and relation, with localized labels. After building the XAML elements, the constructor
 * keeps the record, sets the labels and copies its fields into the boxes. Unlike the certification
 * and skill rows, no input mask is set here. Delete flags the record and detaches the row, and
 * EnableController locks or unlocks it.
 */
using AppLib.model;
using System.Windows;
using System.Windows.Controls;
using static AppLib.lib.clsFuncs;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for urcFamily.xaml
    /// </summary>
    public partial class urcFamily : UserControl
    {
        public ObjFamily objFam = new ObjFamily();

        public urcFamily(ObjFamily obj)
        {
            InitializeComponent();
            this.objFam = obj;

            PopulateLanguage();
            PopulateData();
        }

        private void PopulateLanguage()
        {
            tblName.Text = PopulateMultilangual("Name");
            tblOccupation.Text = PopulateMultilangual("Occupation");
            tblContactNo.Text = PopulateMultilangual("ContactNo");
            tblRelation.Text = PopulateMultilangual("Relation");

            btnDelete.Content = PopulateMultilangual("Delete");
        }

        private void PopulateData()
        {
            txtName.Text = objFam.Name;
            txtOccupation.Text = objFam.Occupation;
            txtContactNo.Text = objFam.ContactNo;
            txtRelation.Text = objFam.Relation;

            // Hidden, unlike Collapsed, keeps the button's layout space, so the row keeps its
            // shape.
            btnDelete.Visibility = (objFam.visibleDelete == true) ? Visibility.Visible : Visibility.Hidden;
        }

        public void EnableController(bool isEnabled)
        {
            // IsTabStop follows IsEnabled, so locked boxes are also skipped by Tab.
            txtName.IsTabStop = txtName.IsEnabled = isEnabled;
            txtOccupation.IsTabStop = txtOccupation.IsEnabled = isEnabled;
            txtContactNo.IsTabStop = txtContactNo.IsEnabled = isEnabled;
            txtRelation.IsTabStop = txtRelation.IsEnabled = isEnabled;
            btnDelete.IsEnabled = isEnabled;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            objFam.isDelete = true;
            ((StackPanel)this.Parent).Children.Remove(this);
        }
    }
}
