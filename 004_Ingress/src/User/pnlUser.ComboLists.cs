/*
 * Fills the user panel's combo boxes, date editors and input masks from lookup lists and from
 * fixed entries. GenerateComboBox binds pay type, marital status, religion and a hand-built
 * verify-type list, wires the start and end date editors to one change handler, and ends by
 * preparing the date-selection combo. GenerateCombo loads roster, pay class, access and department
 * lists into fields, binds access group, designation, nationality and race, and picks the
 * leave-hour mask from the hour-format setting. PopulateRoster and PopulatePaycls bind from fields
 * that GenerateCombo fills, so they rely on it having run first; PopulatePrivilege fetches its own
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Editors;
using AppLib.Data;
using AppLib.model;
using AppLib.lib;
using AppLib;
using System.ServiceModel;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        /// <summary>
        /// Binds the personal-detail and verification combos and sets up the date editors; the
        /// lists fetched into fields here stay available to other members of the class after
        /// binding.
        /// </summary>
        void GenerateComboBox()
        {
            _ltVerifyType = clsFuncs.List_GetVerifyType();
            _ltPayType = clsFuncs.List_GetPayType();
            _ltMaritalStatus = clsFuncs.List_GetMaritalStatus();
            _ltEducation = clsFuncs.List_GetEducation();
            _ltReligion = clsFuncs.List_GetReligion();

            // Each combo shows DisplayMember but stores ValueMember as its EditValue, so code
            // reading cboPayType gets the payLic of the chosen item, not its text.
            cboPayType.ItemsSource = _ltPayType;
            cboPayType.DisplayMember = "payDescr";
            cboPayType.ValueMember = "payLic";

            cboMaritalStatus.ItemsSource = _ltMaritalStatus;
            cboMaritalStatus.DisplayMember = "description";
            cboMaritalStatus.ValueMember = "value";

            cboReligion.ItemsSource = _ltReligion;
            cboReligion.DisplayMember = "description";
            cboReligion.ValueMember = "value";

            // IgnoreBlank is set on the birth and expiry editors only, not on the range editors
            // below.
            datDOB.IgnoreBlank = true;
            datExpiry.IgnoreBlank = true;
            // Start and end share one handler, so a change to either date runs
            // cboDateRange_EditValueChanged.
            datStart.textEdit1.EditValueChanged += cboDateRange_EditValueChanged;
            datEnd.textEdit1.EditValueChanged += cboDateRange_EditValueChanged;

            // The verify-type combo is filled from this fixed list rather than from _ltVerifyType;
            // entries appear in the order they are added, and each stored value is a string, not a
            // number.
            ltVerifyType = new List<VerifyType>();
                // Only the first entry is conditional: under the one software type named here,
                // value "1" is left out and the list starts at "2".
                if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.BSS247_FACE_AlCATCH)
                    ltVerifyType.Add(new VerifyType { valueVerifyType = "1", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0037") });
                // Combined labels are built by joining translated texts with " /", so each piece
                // follows the current language; for value "2" four texts are joined.
                ltVerifyType.Add(new VerifyType { valueVerifyType = "2", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0017") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0019") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0021") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0023") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "3", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0018") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "4", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "5", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0022") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "6", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0024") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "9", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0037") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "10", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0020") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0037") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "17", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0037") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "18", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "20", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0037") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "21", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0037") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "22", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0024") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "24", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0022") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0037") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "25", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0024") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0037") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "26", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0022") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0037") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "27", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "28", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0024") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "29", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0022") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "30", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0024") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "31", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0022") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "33", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0024") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "34", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0022") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0018") });
                ltVerifyType.Add(new VerifyType { valueVerifyType = "36", displayVerifyType = clsFuncs.PopulateMultilangual("U001_LBL0037") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0018") + " /" + clsFuncs.PopulateMultilangual("U001_LBL0020") });
            // Bound after the list is complete, so the combo sees every entry added above.
            cboVerifyType.ItemsSource = ltVerifyType;
            cboVerifyType.ValueMember = "valueVerifyType";
            cboVerifyType.DisplayMember = "displayVerifyType";

            // Sets up the ID and username text boxes before the date combo is prepared last.
            txtUserID.SetProperty();
            txtUsername.SetUsernameProperty();
            LoadDateSelection();
        }

        /// <summary>
        /// Passes a fresh, empty list together with cboDate to the shared date-selection helper;
        /// the list is not kept in a field after the call.
        /// </summary>
        private void LoadDateSelection()
        {
            List<AppLib.Data.model.SelectionDateClass> dates = new List<AppLib.Data.model.SelectionDateClass>();
            AppLib.Data.Function.ComboBoxEdit_Selection_Date(dates, cboDate);
        }

        /// <summary>
        /// Loads the remaining lookups and binds the work-related combos; any exception is logged
        /// and swallowed, so combos bound before the failure keep their sources while the rest stay
        /// as they were.
        /// </summary>
        void GenerateCombo()
        {
            try
            {
                // These four fields are what PopulateRoster and PopulatePaycls bind to later.
                _listRoster = clsFuncs.List_GetAllRoster();
                _listPayClass = clsFuncs.List_GetAllPayClass();
                _lstAccessControl = AppLib.Data.Function.List_GetAllAccess();
                _lstDpt = AppLib.Data.Function.List_GetDepartment();

                cboAccessGroup.ItemsSource = _lstAccessControl;
                cboAccessGroup.DisplayMember = "accessName";
                cboAccessGroup.ValueMember = "accessLic";

                // Each selection list is fetched by its category name, bound, cleared so nothing
                // is preselected, and only then passed to Populate_Combobox_Multilangual.
                var lstDesignation = AppLib.Data.Function.GetAllSelection("Designation");
                cboDesignation.ItemsSource = lstDesignation;
                cboDesignation.EditValue = null;
                Populate_Combobox_Multilangual(cboDesignation);

                var lstNationality = AppLib.Data.Function.GetAllSelection("Nationality");
                cboNationality.ItemsSource = lstNationality;
                cboNationality.EditValue = null;
                Populate_Combobox_Multilangual(cboNationality);


                var _lstRace = AppLib.Data.Function.GetAllSelection("Race");
                cboRace.ItemsSource = _lstRace;
                cboRace.EditValue = null;
                Populate_Combobox_Multilangual(cboRace);

                PopulateTimeAttendanceComboBox();
                
                txtUserID.SetProperty();
                // The hour-format setting chooses between a 12-hour and a 24-hour entry mask for
                // leave hours.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    // Accepts an hour 1 to 12 with an optional leading zero, optional colon and
                    // two-digit minutes, an optional space, then A or P with an optional M, in
                    // upper or lower case; for example "9:30 AM" or "09pm".
                    txtLeaveHour.Mask = @"(1[012]|0?[1-9])(\:\d{2})?\s?([AP]M?|[ap]m?)";

                }
                else
                {
                    // Requires hours, a colon and minutes from 00 to 59; for example "14:05"
                    // matches while "14" alone does not.
                    txtLeaveHour.Mask = @"((1|2)?[0-9]|2[0-3]):([0-5][0-9])";
                }
                
            }
            catch (Exception ex)
            {
                // The log entry carries the module name, the method label and the full exception
                // text.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "FUNCTION Generate_Combo - pnlUser.Loaded Module - CATCH_FUNCTION: " , "POSSIBLE FIELD DATA MISMATCH \n" + "DESCRIPTION : ", ex.ToString());
            }
        }

        /// <summary>
        /// Rebinds the privilege combo from a fresh list on each call.
        /// </summary>
        void PopulatePrivilege(int i)
        {
            cboPrivilege.ItemsSource = clsFuncs.List_GetPrivilege();
            cboPrivilege.DisplayMember = "de";
            cboPrivilege.ValueMember = "lic";
            // Unlike the roster and pay-class combos, selection here is by position: i is an index
            // into the list, not a lic value.
            cboPrivilege.SelectedIndex = i;
        }

        /// <summary>
        /// Uses the roster list loaded by GenerateCombo; if that has not run yet, the combo is
        /// bound to whatever the field holds then.
        /// </summary>
        void PopulateRoster(int i)
        {
            cboRoster.ItemsSource = _listRoster;
            cboRoster.DisplayMember = "dpName";
            cboRoster.ValueMember = "dpLic";
            // i is matched against dpLic through ValueMember, so it must be a roster value rather
            // than a list position.
            cboRoster.EditValue = i;
        }

        /// <summary>
        /// Uses the pay-class list loaded by GenerateCombo, the same way PopulateRoster uses its
        /// roster list.
        /// </summary>
        void PopulatePaycls(int i)
        {
            cboPayClass.ItemsSource = _listPayClass;
            cboPayClass.DisplayMember = "description";
            cboPayClass.ValueMember = "value";
            // i is matched against the value member, so for example passing 3 selects the item
            // whose value is 3, wherever it sits in the list.
            cboPayClass.EditValue = i;
        }
    }
}
