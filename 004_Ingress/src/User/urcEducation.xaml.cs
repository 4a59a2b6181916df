/*
 * Backs a WPF user control that shows and edits one education record held in an ObjEducation
 * object. The constructor stores the passed object, then sets localized labels, configures the
 * grade mask and two code-to-label combo lists, and finally copies the object's values into the
 * editors. EnableController lets the host switch every editor between editable and read-only. The
 * delete button flags the object with isDelete and detaches the control from its StackPanel
 * parent. Within this file, isDelete is the only value written back to the object; the other
 * editors are only loaded from it.
 */
namespace Ingress.User
{
    using AppLib;
    using AppLib.lib;
    using AppLib.model;
    using System.Windows;
    using System.Windows.Controls;

    public partial class urcEducation : UserControl
    {
        /// <summary>
        /// The record this row displays. The constructor replaces the initial instance with the
        /// caller's object, so the default new ObjEducation only lasts until the constructor body
        /// runs.
        /// </summary>
        public ObjEducation objEdu = new ObjEducation();
        
        /// <summary>
        /// The steps run in a fixed order. Labels and lists are prepared first and the record's
        /// values are applied last, because fillUpControl resets both combo EditValues to null and
        /// would wipe any values set before it.
        /// </summary>
        public urcEducation(ObjEducation obj)
        {
            // InitializeComponent creates the named XAML elements. Every helper below touches
            // those fields, so calling a helper before this line would hit null references.
            InitializeComponent();

            // setInitialValue reads members of this object straight away, so a null argument makes
            // the constructor throw a NullReferenceException.
            this.objEdu = obj;

            // Fills the static captions and the delete button text from localized resources. It
            // does not depend on the record.
            populateMultiLangual();
            // Binds both combos to their code lists and sets the grade mask before any value is
            // shown.
            fillUpControl();
            // Must stay last, since it relies on the combos already having ItemsSource and
            // ValueMember set, so the stored codes can be matched to items.
            setInitialValue();
        }

        /// <summary>
        /// Each caption uses a fixed resource key ending in _0 to _6. Adding a caption means adding
        /// a key in the same series and the matching element in the XAML.
        /// </summary>
        private void populateMultiLangual()
        {
            tblQualification.Text = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._0");
            tblFieldofStudy.Text = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._1");
            tblInstitution.Text = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._2");
            tblDuration.Text = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._3");
            tblLocation.Text = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._4");
            tblGrade.Text = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._5");
            btnDelete.Content = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._6");
        }

        private void fillUpControl()
        {
            // Regex mask: zero to three digits, optionally followed by a dot and one to three
            // digits. For example, "85", "3.75", ".5" and "100.125" fit, while "1234" and "2.5555"
            // do not. The separator is a literal dot.
            txtGrade.Mask = @"\d{0,3}(\.\d{1,3})?";
            txtGrade.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
            txtGrade.MaskAutoComplete = DevExpress.Xpf.Editors.AutoCompleteType.Optimistic;

            // A fresh list is built on every call. Each entry pairs a numeric code (iValue) with a
            // localized label (sDisplay).
            var qualification = qualificationList();

            // DisplayMember picks the text shown to the user. ValueMember makes EditValue carry
            // the numeric code instead of the Combo item.
            cboQualification.ItemsSource = qualification;
            cboQualification.DisplayMember = "sDisplay";
            cboQualification.ValueMember = "iValue";
            // Clears the selection until setInitialValue assigns the record's code.
            cboQualification.EditValue = null;
            
            // Same pattern as the qualification combo, but with the 71-entry field-of-study list.
            var fieldofStudy = fieldofStudyList();

            cboFieldofStudy.ItemsSource = fieldofStudy;
            cboFieldofStudy.DisplayMember = "sDisplay";
            cboFieldofStudy.ValueMember = "iValue";            
            cboFieldofStudy.EditValue = null;
        }


        /// <summary>
        /// Pushes each record value into its editor. The combos select the item whose iValue equals
        /// the stored code, so a code of 0 shows the blank first entry.
        /// </summary>
        private void setInitialValue()
        {
            cboQualification.EditValue = this.objEdu.Qualification;
            cboFieldofStudy.EditValue = this.objEdu.FieldofStudy;
            txtInstitution.Text = this.objEdu.Institution;
            // The start of the duration goes to the first date editor and the end to the second;
            // both are handed over through DisplayDate.
            datEdit1.DisplayDate(this.objEdu.DurationStart);
            datEdit2.DisplayDate(this.objEdu.DurationEnd);
            txtLocation.Text = this.objEdu.Location;
            // ToString formats the grade with the current culture. A fractional grade may
            // therefore show a culture-specific separator, while the mask above only accepts a
            // dot.
            txtGrade.Text = this.objEdu.Grade.ToString();
            // Hidden rather than Collapsed keeps the button's layout space. The row does not shift
            // when the button is hidden for a record.
            btnDelete.Visibility = this.objEdu.visibleDelete ? Visibility.Visible : Visibility.Hidden;
        }


        /// <summary>
        /// Switches the row between editable and read-only. For each editor, the chained assignment
        /// gives IsTabStop and IsEnabled the same value, so disabled editors are also skipped by
        /// the Tab key.
        /// </summary>
        public void EnableController(bool isEnabled)
        {
            cboQualification.IsTabStop = cboQualification.IsEnabled = isEnabled;
            cboFieldofStudy.IsTabStop = cboFieldofStudy.IsEnabled = isEnabled;
            txtInstitution.IsTabStop = txtInstitution.IsEnabled = isEnabled;
            datEdit1.IsTabStop = datEdit1.IsEnabled = isEnabled;
            datEdit2.IsTabStop = datEdit2.IsEnabled = isEnabled;
            txtLocation.IsTabStop = txtLocation.IsEnabled = isEnabled;
            txtGrade.IsTabStop = txtGrade.IsEnabled = isEnabled;
            // The delete button only changes IsEnabled; its IsTabStop is left as it is.
            btnDelete.IsEnabled = isEnabled;
        }
        
        /// <summary>
        /// Builds 11 entries with codes 0 to 10. Code 0 is blank, and code n uses resource key
        /// _qualification._(n-1); for example, code 3 shows the text of _qualification._2. The
        /// codes come from the record, so renumbering entries would change which label existing
        /// records display.
        /// </summary>
        private System.Collections.Generic.List<Combo> qualificationList()
        {
            System.Collections.Generic.List<Combo> combo = new System.Collections.Generic.List<Combo>();

            // The blank entry gives code 0 a visible empty choice instead of leaving the combo
            // without a matching item.
            combo.Add(new Combo() { iValue = 0, sDisplay = "" });
            combo.Add(new Combo() { iValue = 1, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._0") });
            combo.Add(new Combo() { iValue = 2, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._1") });
            combo.Add(new Combo() { iValue = 3, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._2") });
            combo.Add(new Combo() { iValue = 4, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._3") });
            combo.Add(new Combo() { iValue = 5, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._4") });
            combo.Add(new Combo() { iValue = 6, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._5") });
            combo.Add(new Combo() { iValue = 7, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._6") });
            combo.Add(new Combo() { iValue = 8, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._7") });
            combo.Add(new Combo() { iValue = 9, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._8") });
            combo.Add(new Combo() { iValue = 10, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._qualification._9") });

            // Returns a new list, so each control gets its own items and no list is shared between
            // rows.
            return combo;
        }
        
        /// <summary>
        /// Builds 71 entries with codes 0 to 70, following the same offset as the qualification
        /// list: code n maps to _fieldofstudy._(n-1). For example, code 70 shows _fieldofstudy._69.
        /// A new field would be appended as code 71 with key _fieldofstudy._70, leaving the
        /// existing codes unchanged.
        /// </summary>
        private System.Collections.Generic.List<Combo> fieldofStudyList()
        {
            System.Collections.Generic.List<Combo> combo = new System.Collections.Generic.List<Combo>();

            // Code 0 is the blank choice, matching the qualification list, so an unset field of
            // study shows empty.
            combo.Add(new Combo() { iValue = 0, sDisplay = "" });
            combo.Add(new Combo() { iValue = 1, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._0") });
            combo.Add(new Combo() { iValue = 2, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._1") });
            combo.Add(new Combo() { iValue = 3, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._2") });
            combo.Add(new Combo() { iValue = 4, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._3") });
            combo.Add(new Combo() { iValue = 5, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._4") });
            combo.Add(new Combo() { iValue = 6, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._5") });
            combo.Add(new Combo() { iValue = 7, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._6") });
            combo.Add(new Combo() { iValue = 8, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._7") });
            combo.Add(new Combo() { iValue = 9, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._8") });
            combo.Add(new Combo() { iValue = 10, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._9") });
            combo.Add(new Combo() { iValue = 11, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._10") });
            combo.Add(new Combo() { iValue = 12, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._11") });
            combo.Add(new Combo() { iValue = 13, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._12") });
            combo.Add(new Combo() { iValue = 14, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._13") });
            combo.Add(new Combo() { iValue = 15, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._14") });
            combo.Add(new Combo() { iValue = 16, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._15") });
            combo.Add(new Combo() { iValue = 17, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._16") });
            combo.Add(new Combo() { iValue = 18, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._17") });
            combo.Add(new Combo() { iValue = 19, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._18") });
            combo.Add(new Combo() { iValue = 20, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._19") });
            combo.Add(new Combo() { iValue = 21, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._20") });
            combo.Add(new Combo() { iValue = 22, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._21") });
            combo.Add(new Combo() { iValue = 23, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._22") });
            combo.Add(new Combo() { iValue = 24, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._23") });
            combo.Add(new Combo() { iValue = 25, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._24") });
            combo.Add(new Combo() { iValue = 26, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._25") });
            combo.Add(new Combo() { iValue = 27, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._26") });
            combo.Add(new Combo() { iValue = 28, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._27") });
            combo.Add(new Combo() { iValue = 29, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._28") });
            combo.Add(new Combo() { iValue = 30, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._29") });
            combo.Add(new Combo() { iValue = 31, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._30") });
            combo.Add(new Combo() { iValue = 32, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._31") });
            combo.Add(new Combo() { iValue = 33, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._32") });
            combo.Add(new Combo() { iValue = 34, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._33") });
            combo.Add(new Combo() { iValue = 35, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._34") });
            combo.Add(new Combo() { iValue = 36, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._35") });
            combo.Add(new Combo() { iValue = 37, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._36") });
            combo.Add(new Combo() { iValue = 38, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._37") });
            combo.Add(new Combo() { iValue = 39, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._38") });
            combo.Add(new Combo() { iValue = 40, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._39") });
            combo.Add(new Combo() { iValue = 41, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._40") });
            combo.Add(new Combo() { iValue = 42, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._41") });
            combo.Add(new Combo() { iValue = 43, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._42") });
            combo.Add(new Combo() { iValue = 44, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._43") });
            combo.Add(new Combo() { iValue = 45, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._44") });
            combo.Add(new Combo() { iValue = 46, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._45") });
            combo.Add(new Combo() { iValue = 47, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._46") });
            combo.Add(new Combo() { iValue = 48, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._47") });
            combo.Add(new Combo() { iValue = 49, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._48") });
            combo.Add(new Combo() { iValue = 50, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._49") });
            combo.Add(new Combo() { iValue = 51, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._50") });
            combo.Add(new Combo() { iValue = 52, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._51") });
            combo.Add(new Combo() { iValue = 53, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._52") });
            combo.Add(new Combo() { iValue = 54, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._53") });
            combo.Add(new Combo() { iValue = 55, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._54") });
            combo.Add(new Combo() { iValue = 56, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._55") });
            combo.Add(new Combo() { iValue = 57, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._56") });
            combo.Add(new Combo() { iValue = 58, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._57") });
            combo.Add(new Combo() { iValue = 59, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._58") });
            combo.Add(new Combo() { iValue = 60, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._59") });
            combo.Add(new Combo() { iValue = 61, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._60") });
            combo.Add(new Combo() { iValue = 62, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._61") });
            combo.Add(new Combo() { iValue = 63, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._62") });
            combo.Add(new Combo() { iValue = 64, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._63") });
            combo.Add(new Combo() { iValue = 65, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._64") });
            combo.Add(new Combo() { iValue = 66, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._65") });
            combo.Add(new Combo() { iValue = 67, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._66") });
            combo.Add(new Combo() { iValue = 68, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._67") });
            combo.Add(new Combo() { iValue = 69, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._68") });
            combo.Add(new Combo() { iValue = 70, sDisplay = clsFuncs.PopulateMultilangual("System.Form.urcEducation.ResourcePath._fieldofstudy._69") });
            
            // The list index equals iValue here, since codes are added in order starting at 0.
            return combo;
        }


        /// <summary>
        /// Removes this row from the screen and marks the record. The record is only flagged, not
        /// removed from any collection in this code, so any code holding the same object has to
        /// check isDelete to tell removed rows apart.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Set before the removal, so the flag is already on the record when the control leaves
            // the visual tree.
            this.objEdu.isDelete = true;

            // The control must sit directly inside a StackPanel. Any other parent makes the cast
            // throw InvalidCastException. If the control has already been detached, Parent is
            // null, the cast yields null, and the next line throws a NullReferenceException.
            StackPanel parent = (StackPanel)Parent;
            // Detaching the control removes it from its panel. The remaining rows in the
            // StackPanel move up to close the gap.
            parent.Children.Remove(this);
        }
    }
}
