/*
 * Shows and edits one user's profile records across six tabs: education, certifications, skills,
 * languages, job experience and family details. For each tab, a loader fetches a DataTable for
 * _userId and wraps each row in a per-record user control. It keeps every control both in that
 * tab's list field and in its stack panel, and adds one blank placeholder control when no rows
 * come back. Edit, Apply and Cancel flip _isEditMode together with EnableEditing, which switches
 * the current tab's controls and the button set. Apply runs SaveRecords, which skips untouched new
 * entries, sends the rest to the AppLib.Data.Function update calls and then reloads the tab.
 * _selectedTab is the shared state that picks the tab for every load, add, edit and save, and the
 * tab-selection handlers keep it in step.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winProfileDetails.xaml
    /// </summary>
    public partial class winProfileDetails : DXWindow
    {
        #region Initializer
        /// <summary>
        /// Builds the window for one user id and shows the first tab. _userId must be set before
        /// LoadSelectedTab runs, because every loader queries by it and stamps it on the records it
        /// creates.
        /// </summary>
        public winProfileDetails(string userId)
        {
            InitializeComponent();
            // XAML bindings in this window resolve against the main window object rather than
            // against this window.
            this.DataContext = MainWindow.objMainWindow;

            _userId = userId;
            PopulateLanguage();

            // _selectedTab is still 0 here, so this loads the education tab. If the tab control
            // raises SelectionChanged during startup, that handler loads the same tab again
            // without changing _selectedTab, because _isLoaded is still false.
            LoadSelectedTab();
        }
        #endregion Initializer

        #region Variables
        string _userId = string.Empty;
        /// <summary>
        /// Each list holds the same controls, in the same order, as its tab's stack panel.
        /// SaveRecords and EnableEditing walk the lists, while the Add limits count panel children.
        /// Each loader replaces its list, so a reference held elsewhere goes stale after a reload.
        /// </summary>
        List<urcEducation> _educationList = new List<urcEducation>();
        List<urcCertification> _certificationList = new List<urcCertification>();
        List<urcSkill> _skillList = new List<urcSkill>();
        List<urcLanguage> _languageList = new List<urcLanguage>();
        List<urcFamily> _familyList = new List<urcFamily>();
        List<urcJob> _jobList = new List<urcJob>();
        /// <summary>
        /// Index of the active tab, 0 to 5, in the order education, certifications, skills,
        /// languages, job experience, family. It is used as the switch key throughout and as the
        /// index into _maxRecords.
        /// </summary>
        int _selectedTab = 0;
        /// <summary>
        /// True while the current tab's controls are editable. Every place that flips it also calls
        /// EnableEditing, so the flag and the button set change together.
        /// </summary>
        bool _isEditMode = false;
        /// <summary>
        /// False until the first SelectionChanged has run. It lets that first event load a tab
        /// without overwriting _selectedTab.
        /// </summary>
        bool _isLoaded = false;
        /// <summary>
        /// Per-tab entry limits indexed by _selectedTab: education 4, certifications 6, skills 6,
        /// languages 6, job experience 2, family 4. The limit counts every control in the panel,
        /// the placeholder included.
        /// </summary>
        int[] _maxRecords = { 4, 6, 6, 6, 2, 4 };
        #endregion Variables

        #region Functions

        /// <summary>
        /// Sets the window title, tab headers and button captions through
        /// clsFuncs.PopulateMultilangual, passing each English text as the lookup text.
        /// </summary>
        private void PopulateLanguage()
        {
            this.Title = clsFuncs.PopulateMultilangual("Profile Details");
            dxTabItem1.Header = clsFuncs.PopulateMultilangual("Education");
            dxTabItem2.Header = clsFuncs.PopulateMultilangual("Certifications");
            dxTabItem3.Header = clsFuncs.PopulateMultilangual("Skills");
            dxTabItem4.Header = clsFuncs.PopulateMultilangual("Languages");
            dxTabItem5.Header = clsFuncs.PopulateMultilangual("Job Experience");
            dxTabItem6.Header = clsFuncs.PopulateMultilangual("Family Details");

            btnAdd.Content = clsFuncs.PopulateMultilangual("Add");
            btnApply.Content = clsFuncs.PopulateMultilangual("Apply");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnClose.Content = clsFuncs.PopulateMultilangual("Close");
        }

        /// <summary>
        /// Reloads only the active tab from the database. An index outside 0 to 5 does nothing and
        /// leaves every panel as it was.
        /// </summary>
        private void LoadSelectedTab()
        {
            switch (_selectedTab)
            {
                case 0: LoadEducation(); break;
                case 1: LoadCertifications(); break;
                case 2: LoadSkills(); break;
                case 3: LoadLanguages(); break;
                case 4: LoadJobExperience(); break;
                case 5: LoadFamilyDetails(); break;
                default: break;
            }
        }

        /// <summary>
        /// Rebuilds the education tab from the database. Each row becomes a read-only urcEducation
        /// control. With no rows, one blank placeholder control is shown instead, so the tab is
        /// never empty.
        /// </summary>
        private void LoadEducation()
        {
            try
            {
                // The list and panel are both cleared first, so repeated loads after Apply, Cancel
                // or a tab switch do not stack duplicate controls.
                _educationList = new List<urcEducation>(); stackPanel1.Children.Clear();
                using (DataTable dt = clsSQL.User_GetEducationDisplay(_userId))
                {
                    // A null table and an empty table are treated the same and both lead to the
                    // placeholder.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // auto_no is the stored record's key. A non-zero value marks an
                            // existing record, and SaveRecords uses Auto_no 0 to recognise entries
                            // that are new and may still be blank. Stored rows get a visible
                            // delete control.
                            urcEducation obj = new urcEducation(new ObjEducation()
                            {
                                Auto_no = clsCommon.ToInt(dr["auto_no"]),
                                UserId = _userId,
                                DurationStart = clsCommon.ToDateTime(dr["durationstart"].ToString()),
                                DurationEnd = clsCommon.ToDateTime(dr["durationend"].ToString()),
                                Qualification = clsCommon.ToInt(dr["qualification"]),
                                FieldofStudy = clsCommon.ToInt(dr["fieldofstudy"]),
                                Institution = dr["institution"].ToString(),
                                Location = dr["location"].ToString(),
                                Grade = clsCommon.ToDecimal(dr["grade"].ToString()),
                                isDelete = false,
                                visibleDelete = true
                            });
                            // Controls start read-only. They only become editable through
                            // EnableEditing when the user presses Edit.
                            obj.EnableController(false);

                            _educationList.Add(obj);
                            stackPanel1.Children.Add(obj);
                        }
                    }
                    else
                    {
                        // The placeholder uses Auto_no 0, zero ids, empty text, zero grade and the
                        // current time for both dates, with the delete control hidden. SaveRecords
                        // compares against these values to decide whether the user has filled it
                        // in.
                        urcEducation obj = new urcEducation(new ObjEducation()
                        {
                            Auto_no = 0,
                            UserId = _userId,
                            DurationStart = DateTime.Now,
                            DurationEnd = DateTime.Now,
                            Qualification = 0,
                            FieldofStudy = 0,
                            Institution = "",
                            Location = "",
                            Grade = clsCommon.ToDecimal("0.00"),
                            isDelete = false,
                            visibleDelete = false
                        });
                        obj.EnableController(false);

                        _educationList.Add(obj);
                        stackPanel1.Children.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with the type and method name and then swallowed. The
                // panel may be left partly filled, and the caller cannot tell that the load
                // failed.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().FullName + " - " + clsFuncs.GetCurrentMethod(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the certifications tab following the same pattern as LoadEducation: one
        /// read-only control per row, or a single placeholder.
        /// </summary>
        private void LoadCertifications()
        {
            try
            {
                _certificationList = new List<urcCertification>(); stackPanel2.Children.Clear();
                using (DataTable dt = clsSQL.User_GetCertifications(_userId))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            ObjCert oc = new ObjCert();
                            oc.Auto_no = clsCommon.ToInt(dr["auto_no"]);
                            oc.UserId = _userId;
                            oc.Certifications = dr["certifications"].ToString();
                            oc.Year = clsCommon.ToInt(dr["year"]);
                            oc.isDelete = false;
                            oc.visibleDelete = true;

                            urcCertification obj = new urcCertification(oc);
                            obj.EnableController(false);

                            _certificationList.Add(obj);
                            stackPanel2.Children.Add(obj);
                        }
                    }
                    else
                    {
                        ObjCert oc = new ObjCert();
                        oc.Auto_no = 0;
                        oc.UserId = _userId;
                        oc.Certifications = "";
                        // The placeholder year is the current year. SaveRecords treats a new entry
                        // whose year text still equals that year, with an empty name, as
                        // untouched.
                        oc.Year = DateTime.Now.Year;
                        oc.isDelete = false;
                        oc.visibleDelete = false;

                        urcCertification obj = new urcCertification(oc);
                        obj.EnableController(false);

                        _certificationList.Add(obj);
                        stackPanel2.Children.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().FullName + " - " + clsFuncs.GetCurrentMethod(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the skills tab following the same pattern: one read-only urcSkill control per
        /// row, or one placeholder.
        /// </summary>
        private void LoadSkills()
        {
            try
            {
                _skillList = new List<urcSkill>(); stackPanel3.Children.Clear();
                using (DataTable dt = clsSQL.User_GetSkills(_userId))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            ObjSkill os = new ObjSkill();
                            os.Auto_no = clsCommon.ToInt(dr["auto_no"]);
                            os.UserId = _userId;
                            os.Skill = dr["skill"].ToString();
                            os.Proficiency = clsCommon.ToInt(dr["proficiency"]);
                            os.YearsofExperience = clsCommon.ToInt(dr["yearsofexperience"]);
                            os.isDelete = false;
                            os.visibleDelete = true;

                            urcSkill obj = new urcSkill(os);
                            obj.EnableController(false);

                            _skillList.Add(obj);
                            stackPanel3.Children.Add(obj);
                        }
                    }
                    else
                    {
                        // The placeholder sets only the skill text. Proficiency and
                        // YearsofExperience keep whatever ObjSkill gives them by default.
                        ObjSkill os = new ObjSkill();
                        os.Auto_no = 0;
                        os.UserId = _userId;
                        os.Skill = "";
                        os.isDelete = false;
                        os.visibleDelete = false;

                        urcSkill obj = new urcSkill(os);
                        obj.EnableController(false);

                        _skillList.Add(obj);
                        stackPanel3.Children.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().FullName + " - " + clsFuncs.GetCurrentMethod(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the languages tab following the same pattern. Language, spoken and written are
        /// stored as integers.
        /// </summary>
        private void LoadLanguages()
        {
            try
            {
                _languageList = new List<urcLanguage>(); stackPanel4.Children.Clear();
                using (DataTable dt = clsSQL.User_GetLanguages(_userId))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            ObjLanguage ol = new ObjLanguage();
                            ol.Auto_no = clsCommon.ToInt(dr["auto_no"]);
                            ol.UserId = _userId;
                            ol.Language = clsCommon.ToInt(dr["language"]);
                            ol.Spoken = clsCommon.ToInt(dr["spoken"]);
                            ol.Written = clsCommon.ToInt(dr["written"]);
                            ol.isDelete = false;
                            ol.visibleDelete = true;

                            urcLanguage obj = new urcLanguage(ol);
                            obj.EnableController(false);

                            _languageList.Add(obj);
                            stackPanel4.Children.Add(obj);
                        }
                    }
                    else
                    {
                        ObjLanguage ol = new ObjLanguage();
                        ol.Auto_no = 0;
                        ol.UserId = _userId;
                        // Language 0 is the value SaveRecords' blank test looks for in the
                        // language combo.
                        ol.Language = 0;
                        ol.isDelete = false;
                        ol.visibleDelete = false;

                        urcLanguage obj = new urcLanguage(ol);
                        obj.EnableController(false);

                        _languageList.Add(obj);
                        stackPanel4.Children.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().FullName + " - " + clsFuncs.GetCurrentMethod(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the job-experience tab following the same pattern. Dates, ids, salary and the
        /// free-text fields are copied from the row into an ObjJob for each control.
        /// </summary>
        private void LoadJobExperience()
        {
            try
            {
                _jobList = new List<urcJob>(); stackPanel5.Children.Clear();
                using (DataTable dt = clsSQL.User_GetJobExperience(_userId))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            ObjJob oj = new ObjJob();
                            oj.Auto_no = clsCommon.ToInt(dr["auto_no"]);
                            oj.UserId = _userId;
                            oj.JoinedDate = clsCommon.ToDateTime(dr["joineddate"].ToString());
                            oj.LeaveDate = clsCommon.ToDateTime(dr["leavedate"].ToString());
                            oj.Specialization = clsCommon.ToInt(dr["specialization"]);
                            oj.Industry = clsCommon.ToInt(dr["industry"]);
                            oj.CompanyName = dr["companyname"].ToString();
                            oj.Role = dr["role"].ToString();
                            oj.PositionLevel = dr["positionlevel"].ToString();
                            oj.MonthlySalary = clsCommon.ToDecimal(dr["monthlysalary"].ToString());
                            oj.ReasonLeaving = dr["reasonleaving"].ToString();
                            oj.BriefJobFunction = dr["briefjobfunction"].ToString();
                            oj.isDelete = false;
                            oj.visibleDelete = true;

                            urcJob obj = new urcJob(oj);
                            obj.EnableController(false);

                            _jobList.Add(obj);
                            stackPanel5.Children.Add(obj);
                        }
                    }
                    else
                    {
                        ObjJob oj = new ObjJob();
                        oj.Auto_no = 0;
                        oj.UserId = _userId;
                        // Both placeholder dates are the current time and the salary is zero.
                        // These match the defaults SaveRecords checks when deciding whether a new
                        // job entry was left untouched.
                        oj.JoinedDate = DateTime.Now;
                        oj.LeaveDate = DateTime.Now;
                        oj.Specialization = 0;
                        oj.Industry = 0;
                        oj.CompanyName = "";
                        oj.Role = "";
                        oj.PositionLevel = "";
                        oj.MonthlySalary = clsCommon.ToDecimal("0.00");
                        oj.ReasonLeaving = "";
                        oj.BriefJobFunction = "";
                        oj.isDelete = false;
                        oj.visibleDelete = false;

                        urcJob obj = new urcJob(oj);
                        obj.EnableController(false);

                        _jobList.Add(obj);
                        stackPanel5.Children.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().FullName + " - " + clsFuncs.GetCurrentMethod(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the family tab following the same pattern. All four family fields are plain
        /// strings, so the blank test only needs empty text.
        /// </summary>
        private void LoadFamilyDetails()
        {
            try
            {
                _familyList = new List<urcFamily>(); stackPanel6.Children.Clear();
                using (DataTable dt = clsSQL.User_GetFamilyDetails(_userId))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            urcFamily obj = new urcFamily(new ObjFamily()
                            {
                                Auto_no = clsCommon.ToInt(dr["auto_no"]),
                                UserId = _userId,
                                Name = dr["name"].ToString(),
                                Occupation = dr["occupation"].ToString(),
                                ContactNo = dr["contactno"].ToString(),
                                Relation = dr["relation"].ToString(),
                                isDelete = false,
                                visibleDelete = true
                            });
                            obj.EnableController(false);

                            _familyList.Add(obj);
                            stackPanel6.Children.Add(obj);
                        }
                    }
                    else
                    {
                        urcFamily obj = new urcFamily(new ObjFamily()
                        {
                            Auto_no = 0,
                            UserId = _userId,
                            Name = "",
                            Occupation = "",
                            ContactNo = "",
                            Relation = "",
                            isDelete = false,
                            visibleDelete = false
                        });
                        obj.EnableController(false);

                        _familyList.Add(obj);
                        stackPanel6.Children.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().FullName + " - " + clsFuncs.GetCurrentMethod(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Switches only the active tab's controls between editable and read-only, and swaps the
        /// button set to match. Controls on the other tabs are left as they were.
        /// </summary>
        private void EnableEditing(bool enable)
        {
            switch (_selectedTab)
            {
                case 0:
                    {
                        foreach (urcEducation obj in _educationList) obj.EnableController(enable);
                        // Add is shown only while editing and while the panel count is at most the
                        // limit. For example, job experience with 2 entries against a limit of 2
                        // still shows Add, but btnAdd_Click then refuses with the limit message.
                        btnAdd.Visibility = (enable == true && stackPanel1.Children.Count <= _maxRecords[_selectedTab]) ? Visibility.Visible : Visibility.Hidden;
                        break;
                    }
                case 1:
                    {
                        foreach (urcCertification obj in _certificationList) obj.EnableController(enable);
                        btnAdd.Visibility = (enable == true && stackPanel2.Children.Count <= _maxRecords[_selectedTab]) ? Visibility.Visible : Visibility.Hidden;
                        break;
                    }
                case 2:
                    {
                        foreach (urcSkill obj in _skillList) obj.EnableController(enable);
                        btnAdd.Visibility = (enable == true && stackPanel3.Children.Count <= _maxRecords[_selectedTab]) ? Visibility.Visible : Visibility.Hidden;
                        break;
                    }
                case 3:
                    {
                        foreach (urcLanguage obj in _languageList) obj.EnableController(enable);
                        btnAdd.Visibility = (enable == true && stackPanel4.Children.Count <= _maxRecords[_selectedTab]) ? Visibility.Visible : Visibility.Hidden;
                        break;
                    }
                case 4:
                    {
                        foreach (urcJob obj in _jobList) obj.EnableController(enable);
                        btnAdd.Visibility = (enable == true && stackPanel5.Children.Count <= _maxRecords[_selectedTab]) ? Visibility.Visible : Visibility.Hidden;
                        break;
                    }
                case 5:
                    {
                        foreach (urcFamily obj in _familyList) obj.EnableController(enable);
                        btnAdd.Visibility = (enable == true && stackPanel6.Children.Count <= _maxRecords[_selectedTab]) ? Visibility.Visible : Visibility.Hidden;
                        break;
                    }
                default: break;
            }

            // In edit mode only Apply and Cancel are shown; otherwise only Edit and Close are
            // shown. Visibility.Hidden keeps each button's layout space, so the rest of the layout
            // does not shift.
            btnApply.Visibility = (enable == true) ? Visibility.Visible : Visibility.Hidden;
            btnCancel.Visibility = (enable == true) ? Visibility.Visible : Visibility.Hidden;
            btnEdit.Visibility = (enable == true) ? Visibility.Hidden : Visibility.Visible;
            btnClose.Visibility = (enable == true) ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Validates, then writes every entry of the active tab. It returns false if a date range
        /// fails validation, in which case nothing is written and edit mode stays on. It also
        /// returns false if any update call reports failure; the remaining entries are still sent
        /// and edit mode is still toggled. Otherwise it returns true.
        /// </summary>
        private bool SaveRecords()
        {
            bool result = true;

            switch (_selectedTab)
            {
                case 0:
                    {
                        foreach (urcEducation obj in _educationList)
                        {
                            // Every entry's range is checked before any write, so one start date
                            // later than its end date anywhere aborts the whole save.
                            if (obj.datEdit1.DateTime > obj.datEdit2.DateTime)
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Start date cannot late than End date"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                return false;
                            }
                        }

                        foreach (urcEducation obj in _educationList)
                        {
                            // A new entry is skipped only when every field still holds the
                            // placeholder value: both ids 0, empty trimmed texts, both dates equal
                            // to today at midnight, and grade 0. Changing any one of them, such as
                            // typing a grade of 3.5, sends the entry with Auto_no 0.
                            if (obj.objEdu.Auto_no == 0 &&
                                clsCommon.ToInt(obj.cboQualification.EditValue) == 0 &&
                                clsCommon.ToInt(obj.cboFieldofStudy.EditValue) == 0 &&
                                string.IsNullOrEmpty(obj.txtInstitution.Text.Trim()) &&
                                string.IsNullOrEmpty(obj.txtLocation.Text.Trim()) &&
                                (obj.datEdit1.DateTime == new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)) &&
                                (obj.datEdit2.DateTime == new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)) &&
                                clsCommon.ToDecimal(obj.txtGrade.Text.Trim()) == 0.00M) { }
                            else
                            {
                                // The record is rebuilt from the control's current values. Only
                                // Auto_no, UserId and isDelete come from the object the control
                                // was created with. A false return only clears result, and the
                                // loop goes on to the next entry.
                                if (!AppLib.Data.Function.UpdateEducation(new ObjEducation()
                                {
                                    Auto_no = obj.objEdu.Auto_no,
                                    UserId = obj.objEdu.UserId,
                                    Qualification = clsCommon.ToInt(obj.cboQualification.EditValue),
                                    FieldofStudy = clsCommon.ToInt(obj.cboFieldofStudy.EditValue),
                                    Institution = obj.txtInstitution.Text.Trim(),
                                    DurationStart = obj.datEdit1.DateTime,
                                    DurationEnd = obj.datEdit2.DateTime,
                                    Location = obj.txtLocation.Text.Trim(),
                                    Grade = clsCommon.ToDecimal(obj.txtGrade.Text.Trim()),
                                    isDelete = obj.objEdu.isDelete
                                })) result = false;
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        foreach (urcCertification obj in _certificationList)
                        {
                            // The blank test compares the year text with the current year as a
                            // string. A new entry with an empty name is therefore still sent if
                            // its year was changed.
                            if (obj.objCert.Auto_no == 0 && string.IsNullOrEmpty(obj.txtCertifications.Text.Trim()) && obj.txtYear.Text.Trim() == DateTime.Now.Year.ToString()) { }
                            else
                            {
                                ObjCert oc = new ObjCert();
                                oc.Auto_no = obj.objCert.Auto_no;
                                oc.UserId = obj.objCert.UserId;
                                oc.Certifications = obj.txtCertifications.Text.Trim();
                                // The year text is converted through clsCommon.ToInt.
                                oc.Year = clsCommon.ToInt(obj.txtYear.Text.Trim());
                                oc.isDelete = obj.objCert.isDelete;

                                if (!AppLib.Data.Function.UpdateCert(oc)) result = false;
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        foreach (urcSkill obj in _skillList)
                        {
                            // A new skill entry is skipped only when the skill, proficiency and
                            // years text boxes are all empty after trimming.
                            if (obj.objSkill.Auto_no == 0 && string.IsNullOrEmpty(obj.txtSkill.Text.Trim()) &&
                                string.IsNullOrEmpty(obj.txtProficiency.Text.Trim()) && string.IsNullOrEmpty(obj.txtYearofExperience.Text.Trim())) { }
                            else
                            {
                                ObjSkill os = new ObjSkill();
                                os.Auto_no = obj.objSkill.Auto_no;
                                os.UserId = obj.objSkill.UserId;
                                os.Skill = obj.txtSkill.Text.Trim();
                                os.Proficiency = clsCommon.ToInt(obj.txtProficiency.Text.Trim());
                                os.YearsofExperience = clsCommon.ToInt(obj.txtYearofExperience.Text.Trim());
                                os.isDelete = obj.objSkill.isDelete;

                                if (!AppLib.Data.Function.UpdateSkill(os)) result = false;
                            }
                        }
                        break;
                    }
                case 3:
                    {
                        foreach (urcLanguage obj in _languageList)
                        {
                            // A new language entry is skipped when the language combo converts to
                            // 0 and both the spoken and written boxes are empty.
                            if (obj.objLanguage.Auto_no == 0 && clsCommon.ToInt(obj.cboLanguage.EditValue) == 0 &&
                                string.IsNullOrEmpty(obj.txtSpoken.Text.Trim()) && string.IsNullOrEmpty(obj.txtWritten.Text.Trim())) { }
                            else
                            {
                                ObjLanguage ol = new ObjLanguage();
                                ol.Auto_no = obj.objLanguage.Auto_no;
                                ol.UserId = obj.objLanguage.UserId;
                                ol.Language = clsCommon.ToInt(obj.cboLanguage.EditValue);
                                ol.Spoken = clsCommon.ToInt(obj.txtSpoken.Text.Trim());
                                ol.Written = clsCommon.ToInt(obj.txtWritten.Text.Trim());
                                ol.isDelete = obj.objLanguage.isDelete;

                                if (!AppLib.Data.Function.UpdateLanguage(ol)) result = false;
                            }
                        }
                        break;
                    }
                case 4:
                    {
                        foreach (urcJob obj in _jobList)
                        {
                            // Joined and leave dates are checked for every job entry before any
                            // write, just as education dates are.
                            if (obj.datEdit1.DateTime > obj.datEdit2.DateTime)
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Joined date cannot late than End date"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                return false;
                            }
                        }

                        foreach (urcJob obj in _jobList)
                        {
                            // A new job entry is skipped only when all texts are empty, both
                            // combos are 0, both dates are today at midnight and the salary is 0.
                            if (obj.objJob.Auto_no == 0 &&
                                string.IsNullOrEmpty(obj.txtCompanyName.Text.Trim()) &&
                                string.IsNullOrEmpty(obj.txtRole.Text.Trim()) &&
                                string.IsNullOrEmpty(obj.txtPositionLevel.Text.Trim()) &&
                                string.IsNullOrEmpty(obj.txtReasonLeaving.Text.Trim()) &&
                                string.IsNullOrEmpty(obj.txtBriefJobFunction.Text.Trim()) &&
                                clsCommon.ToInt(obj.cboSpecialization.EditValue) == 0 &&
                                clsCommon.ToInt(obj.cboIndustry.EditValue) == 0 &&
                                (obj.datEdit1.DateTime == new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)) &&
                                (obj.datEdit2.DateTime == new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)) &&
                                clsCommon.ToDecimal(obj.txtMonthlySalary.Text.Trim()) == 0.00M) { }
                            else
                            {
                                ObjJob oj = new ObjJob();
                                oj.Auto_no = obj.objJob.Auto_no;
                                oj.UserId = obj.objJob.UserId;
                                oj.CompanyName = obj.txtCompanyName.Text.Trim();
                                oj.Specialization = clsCommon.ToInt(obj.cboSpecialization.EditValue);
                                oj.Role = obj.txtRole.Text.Trim();
                                oj.Industry = clsCommon.ToInt(obj.cboIndustry.EditValue);
                                oj.PositionLevel = obj.txtPositionLevel.Text.Trim();
                                oj.JoinedDate = obj.datEdit1.DateTime;
                                oj.LeaveDate = obj.datEdit2.DateTime;
                                oj.MonthlySalary = clsCommon.ToDecimal(obj.txtMonthlySalary.Text.Trim());
                                oj.ReasonLeaving = obj.txtReasonLeaving.Text.Trim();
                                oj.BriefJobFunction = obj.txtBriefJobFunction.Text.Trim();
                                oj.isDelete = obj.objJob.isDelete;

                                // A failed update only clears result; the remaining job entries
                                // are still written.
                                if (!AppLib.Data.Function.UpdateJob(oj)) result = false;
                            }
                        }
                        break;
                    }
                case 5:
                    {
                        foreach (urcFamily obj in _familyList)
                        {
                            // A new family entry is skipped only when name, occupation, contact
                            // number and relation are all empty after trimming.
                            if (obj.objFam.Auto_no == 0 && string.IsNullOrEmpty(obj.txtName.Text.Trim()) &&
                                string.IsNullOrEmpty(obj.txtOccupation.Text.Trim()) && string.IsNullOrEmpty(obj.txtContactNo.Text.Trim()) &&
                                string.IsNullOrEmpty(obj.txtRelation.Text.Trim())) { }
                            else
                            {
                                if (!AppLib.Data.Function.UpdateFamily(new ObjFamily()
                                {
                                    Auto_no = obj.objFam.Auto_no,
                                    UserId = obj.objFam.UserId,
                                    Name = obj.txtName.Text.Trim(),
                                    Occupation = obj.txtOccupation.Text.Trim(),
                                    ContactNo = obj.txtContactNo.Text.Trim(),
                                    Relation = obj.txtRelation.Text.Trim(),
                                    isDelete = obj.objFam.isDelete
                                })) result = false;
                            }
                        }
                        break;
                    }
                default: break;
            }

            // The mode is flipped rather than set. Because saves start in edit mode, this normally
            // leaves edit mode, and it happens even when some update reported failure. The early
            // date-validation returns skip this step.
            if (_isEditMode) { EnableEditing(false); _isEditMode = false; }
            else { EnableEditing(true); _isEditMode = true; }
            return result;
        }
        #endregion Functions

        #region Events
        /// <summary>
        /// Appends a new editable entry to the active tab, unless the panel already holds
        /// _maxRecords for it. Because the placeholder counts, education with the placeholder and
        /// three added entries has 4 controls and refuses a fifth.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (_selectedTab)
                {
                    case 0:
                        {
                            // The limit is checked against panel children, which always match the
                            // list for this tab.
                            if (stackPanel1.Children.Count >= _maxRecords[_selectedTab])
                            {
                                // "[n]" in the translated message is replaced with the tab's
                                // limit, for example 6 on the certifications tab.
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Only allowed to capture [n] records only. ").Replace("[n]", _maxRecords[_selectedTab].ToString()), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }

                            // A new entry gets Auto_no 0 and a visible delete control. Fields not
                            // set here keep the ObjEducation defaults.
                            urcEducation obj = new urcEducation(new ObjEducation()
                            {
                                Auto_no = 0,
                                UserId = _userId,
                                Grade = clsCommon.ToDecimal("0.00"),
                                DurationStart = DateTime.Now,
                                DurationEnd = DateTime.Now,
                                Location = "",
                                Institution = "",
                                visibleDelete = true
                            });
                            // The control starts editable, because Add is only visible in edit
                            // mode. EnableEditing is not called again here, so Add's visibility is
                            // not recalculated after this entry.
                            obj.EnableController(true);

                            _educationList.Add(obj);
                            stackPanel1.Children.Add(obj);
                            break;
                        }
                    case 1:
                        {
                            if (stackPanel2.Children.Count >= _maxRecords[_selectedTab])
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Only allowed to capture [n] records only. ").Replace("[n]", _maxRecords[_selectedTab].ToString()), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }

                            // A new certification starts with the current year, the same value the
                            // blank test ignores.
                            ObjCert oc = new ObjCert();
                            oc.Auto_no = 0;
                            oc.UserId = _userId;
                            oc.Certifications = "";
                            oc.Year = DateTime.Now.Year;
                            oc.visibleDelete = true;

                            urcCertification obj = new urcCertification(oc);
                            obj.EnableController(true);

                            _certificationList.Add(obj);
                            stackPanel2.Children.Add(obj);
                            break;
                        }
                    case 2:
                        {
                            if (stackPanel3.Children.Count >= _maxRecords[_selectedTab])
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Only allowed to capture [n] records only. ").Replace("[n]", _maxRecords[_selectedTab].ToString()), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }

                            ObjSkill os = new ObjSkill();
                            os.Auto_no = 0;
                            os.UserId = _userId;
                            os.Skill = "";
                            os.visibleDelete = true;

                            urcSkill obj = new urcSkill(os);
                            obj.EnableController(true);

                            _skillList.Add(obj);
                            stackPanel3.Children.Add(obj);
                            break;
                        }
                    case 3:
                        {
                            if (stackPanel4.Children.Count >= _maxRecords[_selectedTab])
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Only allowed to capture [n] records only. ").Replace("[n]", _maxRecords[_selectedTab].ToString()), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }

                            // A new language starts at 0, so it is skipped on save unless the
                            // combo or a text box is changed.
                            ObjLanguage ol = new ObjLanguage();
                            ol.Auto_no = 0;
                            ol.UserId = _userId;
                            ol.Language = 0;
                            ol.visibleDelete = true;

                            urcLanguage obj = new urcLanguage(ol);
                            obj.EnableController(true);

                            _languageList.Add(obj);
                            stackPanel4.Children.Add(obj);
                            break;
                        }
                    case 4:
                        {
                            if (stackPanel5.Children.Count >= _maxRecords[_selectedTab])
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Only allowed to capture [n] records only. ").Replace("[n]", _maxRecords[_selectedTab].ToString()), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }

                            // A new job entry sets both dates to now, and its salary is left at
                            // the ObjJob default.
                            ObjJob oj = new ObjJob();
                            oj.Auto_no = 0;
                            oj.UserId = _userId;
                            oj.CompanyName = "";
                            oj.Specialization = 0;
                            oj.Role = "";
                            oj.Industry = 0;
                            oj.PositionLevel = "";
                            oj.JoinedDate = DateTime.Now;
                            oj.LeaveDate = DateTime.Now;
                            oj.visibleDelete = true;

                            urcJob obj = new urcJob(oj);
                            obj.EnableController(true);

                            _jobList.Add(obj);
                            stackPanel5.Children.Add(obj);
                            break;
                        }
                    case 5:
                        {
                            if (stackPanel6.Children.Count >= _maxRecords[_selectedTab])
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Only allowed to capture [n] records only. ").Replace("[n]", _maxRecords[_selectedTab].ToString()), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }

                            // A new family entry starts with all four texts empty, so it is
                            // skipped on save unless one of them is filled in.
                            urcFamily obj = new urcFamily(new ObjFamily()
                            {
                                Auto_no = 0,
                                UserId = _userId,
                                Name = "",
                                Occupation = "",
                                ContactNo = "",
                                Relation = "",
                                visibleDelete = true
                            });
                            obj.EnableController(true);

                            _familyList.Add(obj);
                            stackPanel6.Children.Add(obj);
                            break;
                        }

                    default: break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().FullName + " - " + clsFuncs.GetCurrentMethod(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Saves the active tab, then reloads it from the database on success. The reload shows new
        /// records with their stored Auto_no and drops entries that were skipped as blank.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // When IsServerConfigurationChange returns true, the handler leaves before anything is
            // saved and edit mode stays on.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                if (SaveRecords())
                {
                    // When SaveRecords returns false, no reload happens. After a validation
                    // failure the user stays in edit mode to correct the dates.
                    LoadSelectedTab();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().FullName + " - " + clsFuncs.GetCurrentMethod(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Discards unsaved edits by flipping edit mode and reloading the tab from the database.
        /// The flip happens before the server check, so when that check returns true the mode
        /// changes but the controls keep their edited values.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (_isEditMode) { EnableEditing(false); _isEditMode = false; }
            else { EnableEditing(true); _isEditMode = true; }

            if (MainWindow.IsServerConfigurationChange()) return;

            LoadSelectedTab();
        }

        /// <summary>
        /// The server check comes first here, so Edit does nothing when it returns true. Edit is
        /// only visible outside edit mode, so the flip normally enters edit mode.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (_isEditMode) { EnableEditing(false); _isEditMode = false; }
            else { EnableEditing(true); _isEditMode = true; }
        }

        /// <summary>
        /// Close is hidden in edit mode, and Window_Closing blocks any other close while editing.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Before a tab switch in edit mode, asks whether to save. Yes runs SaveRecords on the tab
        /// being left. No leaves edit mode without saving and loads the new tab.
        /// </summary>
        private void dXTabControl1_SelectionChanging(object sender, TabControlSelectionChangingEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (_isEditMode)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Save Record?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The switch is cancelled only when the save fails and edit mode is still on,
                    // which is the date-validation case. After an update failure SaveRecords has
                    // already left edit mode, so the switch goes ahead.
                    if (!SaveRecords() && _isEditMode) { e.Cancel = true; return; }
                }
                else
                {
                    // _selectedTab still points at the tab being left, so this disables that tab's
                    // controls. Its unsaved text stays on screen until that tab is loaded again.
                    if (_isEditMode) { EnableEditing(false); _isEditMode = false; }
                    else { EnableEditing(true); _isEditMode = true; }

                    _selectedTab = e.NewSelectedIndex;
                    // SelectionChanged loads the new tab again afterwards, so in this path the new
                    // tab is fetched twice.
                    LoadSelectedTab();
                }
            }

            // Set whenever the switch goes ahead, even when the server check returned early or no
            // prompt was shown, so that SelectionChanged and later saves act on the new tab.
            _selectedTab = e.NewSelectedIndex;
        }

        /// <summary>
        /// Reloads the selected tab on every change, so moving between tabs always shows fresh
        /// data. On the first call _selectedTab is not overwritten and whatever it already holds is
        /// loaded.
        /// </summary>
        private void dXTabControl1_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            if (_isLoaded) _selectedTab = e.NewSelectedIndex;

            LoadSelectedTab();
            _isLoaded = true;
        }

        /// <summary>
        /// Cancels any close, including from the title bar, while in edit mode, and asks the user
        /// to save first.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_isEditMode) { MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please save record before close the window."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information); e.Cancel = true; }
        }
        #endregion Events
    }
}
