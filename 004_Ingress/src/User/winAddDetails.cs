/*
 * Shows a dialog for editing one ObjProfileDetails record of the kind named by a ProfileDetails
 * value. The constructor stores the kind and the record, then prepareform picks the visible label
 * and editor for each row, fills the combo lists and, when the record's Auto_No is non-zero,
 * copies its values into the editors through fillEducation. Education is the only kind with a
 * layout; any other kind only gets its button captions. When the window is opened with ShowDialog,
 * btnSave_Click makes that call return true and btnCancel_Click closes it without setting
 * DialogResult, so the call returns false.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using AppLib;
using AppLib.Data;
using AppLib.model;
using AppLib.lib;
using DevExpress.Xpf.Editors;
namespace Ingress.User
{
    public partial class winAddDetails : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Kind of detail being edited, set once by the constructor and read only by the switch in
        /// prepareform.
        /// </summary>
        ProfileDetails ptype;
        /// <summary>
        /// Record shown in the dialog; the constructor replaces this initial instance with its
        /// argument. A non-zero Auto_No puts the form in edit mode (values loaded, "save changes"
        /// caption) and zero means a new entry.
        /// </summary>
        public ObjProfileDetails objProfile =new ObjProfileDetails();
        /// <summary>
        /// InitializeComponent must run first, because prepareform touches the named XAML controls.
        /// prepareform runs last, because it reads both ptype and objProfile.
        /// </summary>
        public winAddDetails(ProfileDetails type,ObjProfileDetails obj)
        {
            InitializeComponent();
            // XAML bindings in this window resolve against the shared MainWindow.objMainWindow,
            // not against objProfile, so the record's values reach the editors only through
            // fillEducation.
            this.DataContext = MainWindow.objMainWindow;
            ptype = type;
            objProfile = obj;
            prepareform();
        }
        void prepareform()
        {
             // Only ProfileDetails.Education has a case; any other value skips straight to the
             // button captions and leaves every editor as the XAML declares it.
             switch (ptype)
            {
                case ProfileDetails.Education:
                    {
                        this.Height = 400;
                        // The form has seven rows; row N has a label tblFieldN and one editor from
                        // datEditN, txtEditN or cboEditN. For Education, rows 1–2 are dates, rows
                        // 3, 4 and 6 are combos, and rows 5 and 7 are text.
                        tblField1.Visibility = tblField2.Visibility = tblField3.Visibility =
                            tblField4.Visibility = tblField5.Visibility = tblField6.Visibility = tblField7.Visibility = Visibility.Visible;
                        datEdit1.Visibility = datEdit2.Visibility = Visibility.Visible;
                        // Hidden, unlike Collapsed, keeps each unused editor's layout space, so
                        // the visible editor of each row stays aligned with its label.
                        txtEdit1.Visibility = txtEdit2.Visibility = txtEdit3.Visibility =
                            txtEdit4.Visibility = txtEdit6.Visibility = Visibility.Hidden;
                        txtEdit5.Visibility = txtEdit7.Visibility = Visibility.Visible;
                        cboEdit1.Visibility = cboEdit2.Visibility = cboEdit5.Visibility = cboEdit7.Visibility = Visibility.Hidden;
                        cboEdit3.Visibility = cboEdit4.Visibility = cboEdit6.Visibility = Visibility.Visible;
                        // Every caption is passed through clsFuncs.PopulateMultilangual, as are
                        // the combo entries and button captions below.
                        tblField1.Text = clsFuncs.PopulateMultilangual("شروع تحصیل");
                        tblField2.Text = clsFuncs.PopulateMultilangual("پایان تحصیل");
                        tblField3.Text = clsFuncs.PopulateMultilangual("دوره تحصیلی");
                        tblField4.Text = clsFuncs.PopulateMultilangual("زمینه تحصیلی");
                        tblField5.Text = clsFuncs.PopulateMultilangual("معدل");
                        tblField6.Text = clsFuncs.PopulateMultilangual("موسسه آموزشی");
                        tblField7.Text = clsFuncs.PopulateMultilangual("محل تحصیل");
                        // Grade input uses a regular-expression mask with optimistic
                        // auto-complete, so typing is checked against the pattern as it is
                        // entered.
                        txtEdit5.Mask = "(?i)(\\d.\\d\\d)";
                        txtEdit5.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
                        txtEdit5.MaskAutoComplete = DevExpress.Xpf.Editors.AutoCompleteType.Optimistic;
                        List<Combo> eduTitle = getEducationTitle();
                        // Both code lists bind display text to sDisplay and the stored value to
                        // iValue, so EditValue holds the integer code. Setting it to null leaves a
                        // new record with no selection.
                        cboEdit3.ItemsSource = eduTitle;
                        cboEdit3.DisplayMember = "sDisplay";
                        cboEdit3.ValueMember = "iValue";
                        cboEdit3.EditValue = null;
                        List<Combo> combo = getEducationField();
                        cboEdit4.ItemsSource = combo;
                        cboEdit4.DisplayMember = "sDisplay";
                        cboEdit4.ValueMember = "iValue";
                        cboEdit4.EditValue = null;
                        // Institutions come as plain strings from
                        // AppLib.Data.Function.GetAllSelection, so cboEdit6's EditValue is the
                        // text itself rather than a code.
                        List<string> lst = AppLib.Data.Function.GetAllSelection("Details", "EducationInstitute");
                        cboEdit6.ItemsSource = lst;
                        cboEdit6.EditValue = null;
                        // Only cboEdit6 gets this binding; cboEdit3 and cboEdit4 keep their
                        // default placement.
                        setNullValueButtonPlacement(cboEdit6);
                        // The load happens after ItemsSource is assigned and after the EditValue
                        // resets, so the combos can find the stored values and the resets don't
                        // overwrite them.
                        if (objProfile.Auto_No != 0)
                        {
                            fillEducation();

                        }
                        break;
                    }
            }
            // Runs for every kind, including those with no case, so both buttons always have
            // captions.
            btnSave.Content = (objProfile.Auto_No != 0 ? clsFuncs.PopulateMultilangual("ثبت تغییرات") : clsFuncs.PopulateMultilangual("ثبت اطلاعات"));
            btnCancel.Content = clsFuncs.PopulateMultilangual("بازگشت");
        }

        /// <summary>
        /// Builds the qualification list for cboEdit3. Each iValue equals the entry's position, and
        /// entry 0 has empty text so the combo can show a blank choice. A stored Qualification of 3
        /// selects the entry with iValue 3, the fourth one.
        /// </summary>
        List<Combo> getEducationTitle()
        {
            List<Combo> combo = new List<Combo>();
            combo.Add(new Combo { iValue = 0, sDisplay = "" });
            combo.Add(new Combo { iValue = 1, sDisplay = clsFuncs.PopulateMultilangual("ابتدای") });
            combo.Add(new Combo { iValue = 2, sDisplay = clsFuncs.PopulateMultilangual("سیکل اول متوسطه") });
            combo.Add(new Combo { iValue = 3, sDisplay = clsFuncs.PopulateMultilangual("سیکل دوم متوسطه") });
            combo.Add(new Combo { iValue = 4, sDisplay = clsFuncs.PopulateMultilangual("پیش دانشگاهی") });
            combo.Add(new Combo { iValue = 5, sDisplay = clsFuncs.PopulateMultilangual("کاردانی پیوسته") });
            combo.Add(new Combo { iValue = 6, sDisplay = clsFuncs.PopulateMultilangual("کاردانی ناپیوسته") });
            combo.Add(new Combo { iValue = 7, sDisplay = clsFuncs.PopulateMultilangual("کارشناسی پیوسته") });
            combo.Add(new Combo { iValue = 8, sDisplay = clsFuncs.PopulateMultilangual("کارشناسی ناپیوسته") });
            combo.Add(new Combo { iValue = 9, sDisplay = clsFuncs.PopulateMultilangual("کارشناسی ارشد") });
            combo.Add(new Combo { iValue = 10, sDisplay = clsFuncs.PopulateMultilangual("دکترا") });
            return combo;
        }
        /// <summary>
        /// Builds the field-of-study list for cboEdit4: 71 entries with iValue 0 through 70, again
        /// equal to their positions, with an empty entry 0. FieldofStudy is matched by iValue, not
        /// by text, so a stored value picks exactly one entry.
        /// </summary>
        List<Combo> getEducationField()
        {
            List<Combo> combo = new List<Combo>();
            combo.Add(new Combo { iValue = 0, sDisplay = "" });
            combo.Add(new Combo { iValue = 1, sDisplay = clsFuncs.PopulateMultilangual("الهیات و معارف اسلامی") });
            combo.Add(new Combo { iValue = 2, sDisplay = clsFuncs.PopulateMultilangual("انسانی") });
            combo.Add(new Combo { iValue = 3, sDisplay = clsFuncs.PopulateMultilangual("پایه") });
            combo.Add(new Combo { iValue = 4, sDisplay = clsFuncs.PopulateMultilangual("پرستاری و مامایی") });
            combo.Add(new Combo { iValue = 5, sDisplay = clsFuncs.PopulateMultilangual("پزشکی") });
            combo.Add(new Combo { iValue = 6, sDisplay = clsFuncs.PopulateMultilangual("پیراپزشکی") });
            combo.Add(new Combo { iValue = 7, sDisplay = clsFuncs.PopulateMultilangual("تاریخ و تمدن ملل اسلامی") });
            combo.Add(new Combo { iValue = 8, sDisplay = clsFuncs.PopulateMultilangual("تربیت بدنی") });
            combo.Add(new Combo { iValue = 9, sDisplay = clsFuncs.PopulateMultilangual("تعاون") });
            combo.Add(new Combo { iValue = 10, sDisplay = clsFuncs.PopulateMultilangual("تولید و صنایع") });
            combo.Add(new Combo { iValue = 11, sDisplay = clsFuncs.PopulateMultilangual("جامعه شناسی") });
            combo.Add(new Combo { iValue = 12, sDisplay = clsFuncs.PopulateMultilangual("جغرافیا و گردشگری") });
            combo.Add(new Combo { iValue = 13, sDisplay = clsFuncs.PopulateMultilangual("دامپزشکی و دامپروری") });
            combo.Add(new Combo { iValue = 14, sDisplay = clsFuncs.PopulateMultilangual("ریاضی و آمار") });
            combo.Add(new Combo { iValue = 15, sDisplay = clsFuncs.PopulateMultilangual("زمین شناسی") });
            combo.Add(new Combo { iValue = 16, sDisplay = clsFuncs.PopulateMultilangual("زمینه تخصص پزشکی (بالینی)") });
            combo.Add(new Combo { iValue = 17, sDisplay = clsFuncs.PopulateMultilangual("زمینه تخصص پزشکی (پاراکلینیکی)") });
            combo.Add(new Combo { iValue = 18, sDisplay = clsFuncs.PopulateMultilangual("زیست شناسی گرایش زیست شناسی") });
            combo.Add(new Combo { iValue = 19, sDisplay = clsFuncs.PopulateMultilangual("زیست شناسی گرایش زیست محیطی") });
            combo.Add(new Combo { iValue = 20, sDisplay = clsFuncs.PopulateMultilangual("شهرسازی و معماری") });
            combo.Add(new Combo { iValue = 21, sDisplay = clsFuncs.PopulateMultilangual("علوم آموزشی و تربیتی") });
            combo.Add(new Combo { iValue = 22, sDisplay = clsFuncs.PopulateMultilangual("علوم انسانی") });
            combo.Add(new Combo { iValue = 23, sDisplay = clsFuncs.PopulateMultilangual("علوم اجتماعی") });
            combo.Add(new Combo { iValue = 24, sDisplay = clsFuncs.PopulateMultilangual("علوم پایه") });
            combo.Add(new Combo { iValue = 25, sDisplay = clsFuncs.PopulateMultilangual("علوم قرآنی و حدیث") });
            combo.Add(new Combo { iValue = 26, sDisplay = clsFuncs.PopulateMultilangual("علوم قرآنوحدیث") });
            combo.Add(new Combo { iValue = 27, sDisplay = clsFuncs.PopulateMultilangual("علوم ورزشی") });
            combo.Add(new Combo { iValue = 28, sDisplay = clsFuncs.PopulateMultilangual("علوم انسانی (رشته معارف قرآن گرایش تفسیر و علوم قرآن)") });
            combo.Add(new Combo { iValue = 29, sDisplay = clsFuncs.PopulateMultilangual("علوم انسانی (رشته روانشناسی)") });
            combo.Add(new Combo { iValue = 30, sDisplay = clsFuncs.PopulateMultilangual("علوم انسانی (رشته مددکاری اجتماعی)") });
            combo.Add(new Combo { iValue = 31, sDisplay = clsFuncs.PopulateMultilangual("علوم پزشکی") });
            combo.Add(new Combo { iValue = 32, sDisplay = clsFuncs.PopulateMultilangual("علوم سیاسی") });
            combo.Add(new Combo { iValue = 33, sDisplay = clsFuncs.PopulateMultilangual("علوم تربیتی (خصوصی)") });
            combo.Add(new Combo { iValue = 34, sDisplay = clsFuncs.PopulateMultilangual("علوم و تحقیقات پزشکی") });
            combo.Add(new Combo { iValue = 35, sDisplay = clsFuncs.PopulateMultilangual("علوم و تعاون") });
            combo.Add(new Combo { iValue = 36, sDisplay = clsFuncs.PopulateMultilangual("کتابداری") });
            combo.Add(new Combo { iValue = 37, sDisplay = clsFuncs.PopulateMultilangual("فقه و حقوق اسلامی") });
            combo.Add(new Combo { iValue = 38, sDisplay = clsFuncs.PopulateMultilangual("فنی و مهندسی") });
            combo.Add(new Combo { iValue = 39, sDisplay = clsFuncs.PopulateMultilangual("فلسفه") });
            combo.Add(new Combo { iValue = 40, sDisplay = clsFuncs.PopulateMultilangual("فیزیک") });
            combo.Add(new Combo { iValue = 41, sDisplay = clsFuncs.PopulateMultilangual("قرآن و حدیث") });
            combo.Add(new Combo { iValue = 42, sDisplay = clsFuncs.PopulateMultilangual("مبانی نظری و معارف اسلامی") });
            combo.Add(new Combo { iValue = 43, sDisplay = clsFuncs.PopulateMultilangual("مبانی نظری و معارف اسلامی ") });
            combo.Add(new Combo { iValue = 44, sDisplay = clsFuncs.PopulateMultilangual("مهندسی ") });
            combo.Add(new Combo { iValue = 45, sDisplay = clsFuncs.PopulateMultilangual("مهندسی پزشکی") });
            combo.Add(new Combo { iValue = 46, sDisplay = clsFuncs.PopulateMultilangual("کتابداری ") });
            combo.Add(new Combo { iValue = 47, sDisplay = clsFuncs.PopulateMultilangual("کشاورزی") });
            combo.Add(new Combo { iValue = 48, sDisplay = clsFuncs.PopulateMultilangual("علوم قرآن و حدیث ") });
            combo.Add(new Combo { iValue = 49, sDisplay = clsFuncs.PopulateMultilangual("علوم حدیث") });
            combo.Add(new Combo { iValue = 50, sDisplay = clsFuncs.PopulateMultilangual("شریعت و حقوق و قضاوت   ") });
            combo.Add(new Combo { iValue = 51, sDisplay = clsFuncs.PopulateMultilangual("بزرگسالان") });
            combo.Add(new Combo { iValue = 52, sDisplay = clsFuncs.PopulateMultilangual("بیولوژی - علوم گرایش بیولوژی") });
            combo.Add(new Combo { iValue = 53, sDisplay = clsFuncs.PopulateMultilangual("شهرسازی و معماری") });
            combo.Add(new Combo { iValue = 54, sDisplay = clsFuncs.PopulateMultilangual("علوم") });
            combo.Add(new Combo { iValue = 55, sDisplay = clsFuncs.PopulateMultilangual("علوم قرآن") });
            combo.Add(new Combo { iValue = 56, sDisplay = clsFuncs.PopulateMultilangual("علوم ورزشی") });
            combo.Add(new Combo { iValue = 57, sDisplay = clsFuncs.PopulateMultilangual("فنديکاور (مرمت) و احياء بافت هاي تاريخي شهري") });
            combo.Add(new Combo { iValue = 58, sDisplay = clsFuncs.PopulateMultilangual("فيزيک پرشکی") });
            combo.Add(new Combo { iValue = 59, sDisplay = clsFuncs.PopulateMultilangual("مرمت") });
            combo.Add(new Combo { iValue = 60, sDisplay = clsFuncs.PopulateMultilangual("نيمه حرفه اي") });
            combo.Add(new Combo { iValue = 61, sDisplay = clsFuncs.PopulateMultilangual("معماری") });
            combo.Add(new Combo { iValue = 62, sDisplay = clsFuncs.PopulateMultilangual("وضي الحمل ايمن وسرشار از امنيت") });
            combo.Add(new Combo { iValue = 63, sDisplay = clsFuncs.PopulateMultilangual("هنرهاي تجسمی") });
            combo.Add(new Combo { iValue = 64, sDisplay = clsFuncs.PopulateMultilangual("بدون مدرك تحصيلي") });
            combo.Add(new Combo { iValue = 65, sDisplay = clsFuncs.PopulateMultilangual("کليه رشته ها") });
            combo.Add(new Combo { iValue = 66, sDisplay = clsFuncs.PopulateMultilangual("کليه رشته مشترک علوم انساني") });
            combo.Add(new Combo { iValue = 67, sDisplay = clsFuncs.PopulateMultilangual("کليه رشته ها و زمينه تخصص  سراسر  ايران") });
            combo.Add(new Combo { iValue = 68, sDisplay = clsFuncs.PopulateMultilangual("کليه رشته های علوم انسانی و تخصص") });
            combo.Add(new Combo { iValue = 69, sDisplay = clsFuncs.PopulateMultilangual("کليه رشتہ مشترک علوم انساني ") });
            combo.Add(new Combo { iValue = 70, sDisplay = clsFuncs.PopulateMultilangual("کليه زمينه هاي تخصصي") });
            return combo;

        }
        /// <summary>
        /// Copies the record into the Education editors and must run after prepareform has set up
        /// the lists. The dates go through DisplayDate. Qualification and FieldofStudy are integer
        /// codes matched against the Combo iValue. Grade is turned into text for the masked editor.
        /// Institution is matched against the string items of cboEdit6.
        /// </summary>
        void fillEducation()
        {
            datEdit1.DisplayDate(objProfile.YearStart);
            datEdit2.DisplayDate(objProfile.YearEnd);
            cboEdit3.EditValue = objProfile.Qualification;
            cboEdit4.EditValue = objProfile.FieldofStudy;
            txtEdit5.Text = objProfile.Grade.ToString();
            cboEdit6.EditValue = objProfile.Institution;
            txtEdit7.Text = objProfile.Location;
        }
        void setNullValueButtonPlacement(DevExpress.Xpf.Editors.ComboBoxEdit cmb)
        {
            // Binds the combo's NullValueButtonPlacement to its own IsEnabled, so the placement
            // follows the enabled state instead of being fixed once.
            var bind = new Binding("IsEnabled") { Source = cmb };
            cmb.SetBinding(ButtonEdit.NullValueButtonPlacementProperty, bind);
        }
        /// <summary>
        /// Copies nothing from the editors into objProfile. In WPF, setting DialogResult on a
        /// window opened with ShowDialog closes it and makes ShowDialog return true.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Closing without setting DialogResult makes a ShowDialog call return false, so the caller
        /// can tell a cancel from a save.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
