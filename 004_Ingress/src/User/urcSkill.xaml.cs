/*
 * Shows one skill record from the owner as an editable row of skill, proficiency and years of
 * experience, with localized labels. The constructor builds the XAML elements, keeps the record,
 * sets the labels, limits the two number boxes to digits and then copies the record in. Delete
 * flags the record and removes the row from its parent StackPanel. EnableController locks or
 * unlocks the row.
 */
using AppLib.model;
using System.Windows;
using System.Windows.Controls;
using static AppLib.lib.clsFuncs;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for urcSkill.xaml
    /// </summary>
    public partial class urcSkill : UserControl
    {
        public ObjSkill objSkill = new ObjSkill();

        public urcSkill(ObjSkill obj)
        {
            InitializeComponent();
            this.objSkill = obj;

            PopulateLanguage();
            PopulateControllerRule();
            PopulateData();
        }

        private void PopulateLanguage()
        {
            tblSkill.Text = PopulateMultilangual("Skill");
            tblProficiency.Text = PopulateMultilangual("Proficiency");
            tblYearofExperience.Text = PopulateMultilangual("YearofExperience");

            btnDelete.Content = PopulateMultilangual("Delete");
        }

        private void PopulateControllerRule()
        {
            txtProficiency.Mask = @"\d+";
            txtProficiency.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
            // Both number boxes accept digits only but may be left empty, which fits PopulateData
            // showing 0 as an empty box.
            txtProficiency.AllowNullInput = true;
            txtProficiency.MaskAutoComplete = DevExpress.Xpf.Editors.AutoCompleteType.Strong;

            txtYearofExperience.Mask = @"\d+";
            txtYearofExperience.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
            txtYearofExperience.AllowNullInput = true;
            txtYearofExperience.MaskAutoComplete = DevExpress.Xpf.Editors.AutoCompleteType.Strong;
        }

        private void PopulateData()
        {
            txtSkill.Text = objSkill.Skill;
            // Zero is treated as no value: a Proficiency of 0 shows "", while 4 shows "4".
            txtProficiency.Text = (objSkill.Proficiency == 0) ? "" : objSkill.Proficiency.ToString();
            txtYearofExperience.Text = (objSkill.YearsofExperience == 0) ? "" : objSkill.YearsofExperience.ToString();

            btnDelete.Visibility = (objSkill.visibleDelete == true) ? Visibility.Visible : Visibility.Hidden;
        }

        public void EnableController(bool isEnabled)
        {
            txtSkill.IsTabStop = txtSkill.IsEnabled = isEnabled;
            txtProficiency.IsTabStop = txtProficiency.IsEnabled = isEnabled;
            txtYearofExperience.IsTabStop = txtYearofExperience.IsEnabled = isEnabled;
            btnDelete.IsEnabled = isEnabled;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The record is marked before the row leaves the panel. The cast throws if the parent
            // is not a StackPanel.
            objSkill.isDelete = true;
            ((StackPanel)this.Parent).Children.Remove(this);
        }
    }

}
