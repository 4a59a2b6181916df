/*
 * Handles the user panel's control events. A double-click on a roster grid cell is parsed into
 * objEditedDay and the attendance editors. EnabledController switches between view and edit state
 * through DisabledController, which sets the fields shared by all tabs and then only those on the
 * tab selected in UserManagement, with privileges from UserPrivilege.User able to keep a control
 * disabled. The size and load handlers fit the roster rows to the space left under the grid
 * header. The code shares isEditState, objEditedDay, objUser, iShiftCount and iCurrentMonth with
 * the rest of the class.
 */
using AppLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using AppLib.IngressLib;

namespace Ingress.User
{
    public partial class pnlUser : UserControl
    {
        /// <summary>
        /// Splits the focused cell's text on newlines: the first line is the day of the month, and
        /// the second holds comma-separated shift IDs after its first ':' and before one final
        /// character. If that second line is "X:12,7;", it is cut to "12,7;", then to "12,7", then
        /// split into "12" and "7". Any exception, such as a missing second line, is swallowed, and
        /// the method stops wherever it was.
        /// </summary>
        private void tableViewSche_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Set to true only after the whole cell has been read, so a cell that fails to parse
            // never counts as loaded.
            bool bIsEditable = false;
            try
            {
                string sSchedule = null;
                // A focused value that is not a string comes back as null here and goes to the
                // reset branch, the same as an empty cell.
                sSchedule = this.gridSche.GetFocusedValue() as string;

                if (!string.IsNullOrEmpty(sSchedule))
                {
                    DevExpress.Xpf.Grid.GridColumn gridColumn = new DevExpress.Xpf.Grid.GridColumn();
                    // If the current column is not a GridColumn, this is null, and reading
                    // FieldName below throws into the catch.
                    gridColumn = this.gridSche.CurrentColumn as DevExpress.Xpf.Grid.GridColumn;

                    // Column field names have the form "grc" plus the day, so "grc15" gives 15.
                    // That number then builds the field names of the day's other cells.
                    int iDay = clsCommon.ToInt(gridColumn.FieldName.Replace("grc", ""));
                    int iRowHandle = this.tableViewSche.FocusedRowHandle;

                    string[] acSche = sSchedule.Split('\n');

                    // Pads the day to two digits, so "5" becomes "05".
                    string sDOM = (acSche[0].PadLeft(2, '0'));
                    // SelectedIndex starts at zero, so adding one gives the month number: index 2
                    // gives "03".
                    string sMOY = ((cboRosterMonth.SelectedIndex + 1).ToString()).PadLeft(2, '0');
                    string sYOD = tblYear.Text;
                    // Stored as year/month/day whatever the display format is. Only the text box
                    // below follows SystemSettings.DateFormat.
                    objEditedDay.sDate = sYOD + "/" + sMOY + "/" + sDOM;

                    // The setting is upper-cased before matching, so "dd/mm/yyyy" also matches.
                    // Any other format shows year first.
                    switch (SystemSettings.DateFormat.ToUpper())
                    {
                        case "DD/MM/YYYY":
                            txtAttendanceDate.Text = sDOM + "/" + sMOY + "/" + sYOD;
                            break;
                        case "MM/DD/YYYY":
                            txtAttendanceDate.Text = sMOY + "/" + sDOM + "/" + sYOD;
                            break;
                        default:
                            txtAttendanceDate.Text = sYOD + "/" + sMOY + "/" + sDOM;
                            break;
                    }

                    string sShift = acSche[1].Substring(acSche[1].IndexOf(':') + 1);
                    sShift = sShift.Remove(sShift.Length - 1, 1);
                    string[] acShift = sShift.Split(',');

                    // iShiftCount sets how many shifts are read. acShift must have at least that
                    // many entries, otherwise the catch below ends the method with only some
                    // fields set. Unused shift slots are stored as 0, but their combos keep their
                    // previous value.
                    if (iShiftCount == 3)
                    {
                        cboAttendanceSchedule1.EditValue = clsCommon.ToInt(acShift[0]);
                        cboAttendanceSchedule2.EditValue = clsCommon.ToInt(acShift[1]);
                        cboAttendanceSchedule3.EditValue = clsCommon.ToInt(acShift[2]);

                        objEditedDay.iSche1 = clsCommon.ToInt(acShift[0]);
                        objEditedDay.iSche2 = clsCommon.ToInt(acShift[1]);
                        objEditedDay.iSche3 = clsCommon.ToInt(acShift[2]);
                    }
                    else if (iShiftCount == 2)
                    {
                        cboAttendanceSchedule1.EditValue = clsCommon.ToInt(acShift[0]);
                        cboAttendanceSchedule2.EditValue = clsCommon.ToInt(acShift[1]);

                        objEditedDay.iSche1 = clsCommon.ToInt(acShift[0]);
                        objEditedDay.iSche2 = clsCommon.ToInt(acShift[1]);
                        objEditedDay.iSche3 = 0;
                    }
                    else
                    {
                        cboAttendanceSchedule1.EditValue = clsCommon.ToInt(acShift[0]);

                        objEditedDay.iSche1 = clsCommon.ToInt(acShift[0]);
                        objEditedDay.iSche2 = 0;
                        objEditedDay.iSche3 = 0;
                    }

                    // Reads three cells on the focused row for the same day. The "grc" column is
                    // the one that was double-clicked, so sDayType starts as that cell's text. It
                    // is replaced only when the leave cell holds a comma.
                    string sDayType = this.gridSche.GetCellValue(iRowHandle, "grc" + iDay.ToString()) as string;
                    string sLeaveType = this.gridSche.GetCellValue(iRowHandle, "grcLeave" + iDay.ToString()) as string;
                    string sLeaveHour = this.gridSche.GetCellValue(iRowHandle, "grcHour" + iDay.ToString()) as string;

                    string[] spltType;
                    if (!string.IsNullOrEmpty(sLeaveType))
                    {
                        spltType = sLeaveType.Split(',');

                        // A leave cell of "PL,4" sets day type "PL" and leave type 4. A leave cell
                        // with no comma sets leave type 0 and leaves sDayType unchanged.
                        if (spltType.Length > 1)
                        {
                            cboAttendanceLeaveType.EditValue = clsCommon.ToInt(spltType[1]);
                            sDayType = spltType[0];
                        }
                        else
                        {
                            cboAttendanceLeaveType.EditValue = 0;
                        }
                    }
                    else
                    {
                        cboAttendanceLeaveType.EditValue = 0;
                    }

                    // In Decimal mode the hours go through clsFuncs.ConvertHMToHH. Otherwise the
                    // value is parsed and formatted with two decimals, so "1.5" becomes "1.50".
                    if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                        sLeaveHour = clsFuncs.ConvertHMToHH(sLeaveHour);
                    else
                        sLeaveHour = string.Format("{0:0.00}", clsCommon.ToDouble(sLeaveHour));

                    // Maps day-type codes to combo positions: P0 to 0, P to 1, PL to 2 and P2 to
                    // 3. Any other text, including the raw cell text, sets -1, which leaves the
                    // combo with no selection.
                    switch (sDayType)
                    {
                        case "P0":
                            cboAttendanceDaytype.SelectedIndex = 0;
                            break;
                        case "P2":
                            cboAttendanceDaytype.SelectedIndex = 3;  //(Special Leave case start from '3')
                            break;
                        case "P":
                            cboAttendanceDaytype.SelectedIndex = 1;
                            break;
                        case "PL":
                            cboAttendanceDaytype.SelectedIndex = 2;
                            break;
                        default:
                            cboAttendanceDaytype.SelectedIndex = -1;
                            break;
                    }

                    // A result that is exactly "0" or "0.0" shows as an empty box instead of a
                    // zero.
                    if (string.IsNullOrEmpty(sLeaveHour))
                        txtLeaveHour.Text = "";
                    else
                        txtLeaveHour.Text = (sLeaveHour == "0" || sLeaveHour == "0.0") ? "" : sLeaveHour;

                    objEditedDay.sDayType = sDayType;

                    // Stores the leave type as the text of the combo value that was just set: the
                    // parsed number or 0.
                    objEditedDay.sLeaveType = cboAttendanceLeaveType.EditValue.ToString();
                    objEditedDay.sLeaveHour = sLeaveHour;

                    bIsEditable = true;

                }
                else
                {
                    bIsEditable = false;
                    // An empty or non-string cell clears the attendance editors through
                    // ResetAttendanceSetting. The lines below then disable them.
                    ResetAttendanceSetting();
                }

                // Each editor is enabled only when isEditState is true and a day was loaded. These
                // lines are skipped if anything above throws, which leaves the earlier enabled
                // state in place.
                cboAttendanceDaytype.IsEnabled = isEditState ? bIsEditable : false;
                cboAttendanceLeaveType.IsEnabled = isEditState ? bIsEditable : false;
                cboAttendanceSchedule1.IsEnabled = isEditState ? bIsEditable : false;
                cboAttendanceSchedule2.IsEnabled = isEditState ? bIsEditable : false;
                cboAttendanceSchedule3.IsEnabled = isEditState ? bIsEditable : false;
                btnAttendanceSet.IsEnabled = isEditState ? bIsEditable : false;
                txtAttendanceDate.IsEnabled = isEditState ? bIsEditable : false;
                txtLeaveHour.IsEnabled = isEditState ? bIsEditable : false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Leave type at index 0 disables the leave-hour box, and any other index enables it. The
        /// double-click handler sets txtLeaveHour's enabled state from isEditState alone and does
        /// not check the leave type.
        /// </summary>
        private void cboAttendanceLeaveType_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                if (cboAttendanceLeaveType.SelectedIndex == 0)
                    txtLeaveHour.IsEnabled = false;
                else
                    txtLeaveHour.IsEnabled = true;
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Divides the height left under the column header evenly among the visible rows. For a new
        /// panel height of 600, a header of 40 and 10 visible rows, each row gets 56. This uses the
        /// panel's new height, not the grid's own height.
        /// </summary>
        private void pnlUser_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Finds the header by searching gridSche's visual tree. It is null until the
                // grid's template has been built, and then the handler returns without resizing.
                var header = LayoutHelper.FindElement(gridSche, element => element is DevExpress.Xpf.Grid.GridColumnHeader) as DevExpress.Xpf.Grid.GridColumnHeader;

                if (header == null)
                    return;
                SetupRowHeight((e.NewSize.Height - header.ActualHeight) / gridSche.VisibleRowCount);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs the same row-height calculation as the size handler, but from the grid's own
        /// ActualHeight once it has loaded. The result depends on VisibleRowCount being above zero.
        /// </summary>
        private void gridSche_Loaded(object sender, RoutedEventArgs e)
        {
            var header = LayoutHelper.FindElement(gridSche, element => element is DevExpress.Xpf.Grid.GridColumnHeader) as DevExpress.Xpf.Grid.GridColumnHeader;

            if (header == null)
                return;
            SetupRowHeight((gridSche.ActualHeight - header.ActualHeight) / gridSche.VisibleRowCount);
        }
        
        /// <summary>
        /// Copies the selected department's display text into txtDepartment and its edit value, as
        /// an int, into objUser.iDepartment. The two stay in step only if this button is used.
        /// </summary>
        private void btnDeptNoChild_Click(object sender, RoutedEventArgs e)
        {
            txtDepartment.Text = cboDeptNoChild.GetDisplayValue(cboDeptNoChild.SelectedIndex).ToString();
            objUser.iDepartment = clsCommon.ToInt(cboDeptNoChild.EditValue);
        }

        private void ProfileDetails_Click(object sender, RoutedEventArgs e)
        {
            // Opens the profile window for the static objUser's user ID. ShowDialog blocks until
            // that window closes.
            winProfileDetails ProfileDetails = new winProfileDetails(pnlUser.objUser.sUserID);
            ProfileDetails.ShowDialog();
        }


        //Save, Edit Section
        public void EnabledController()
        {
            // Each call flips between view and edit state and keeps isEditState and
            // SystemSettings.IsEditState in step.
            if (isEditState == true)
            {
                // DisabledController runs before the flags change, so the old isEditState is still
                // set while it runs.
                DisabledController(false);
                isEditState = false;

                SystemSettings.IsEditState = false;
            }
            else
            {
                DisabledController(true);
                isEditState = true;

                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// True enables editing and false disables it. Fields shared by all tabs are set on every
        /// call. Tab-specific fields change only for the tab that is selected now; other tabs, and
        /// tab 6, which has no case, keep whatever state they had.
        /// </summary>
        private void DisabledController(bool bCondition)
        {
            txtName.IsEnabled = bCondition;
            btnOpenTreeView.IsEnabled = bCondition;
            btnEditPayClass.IsEnabled = bCondition;
            txtAddress.IsEnabled = bCondition;
            txtEmail.IsEnabled = bCondition;
            txtPhone.IsEnabled = bCondition;

            cboDesignation.IsEnabled = bCondition;
            // Runs after IsEnabled is set, so the binding is built from the new enabled value.
            BindNullValueButtonPlacement(cboDesignation);

            this.txtEmployeeID.IsEnabled = bCondition;
            // The user ID stays disabled in both states unless SystemSettings.IsUserIDEditable is
            // true.
            this.txtUserID.IsEnabled = SystemSettings.IsUserIDEditable ? bCondition : false;

            cboGender.IsEnabled = bCondition;
            datDOB.IsEnabled = bCondition;
            imgProfile.ShowMenu = bCondition;
            imgProfile.IsHitTestVisible = bCondition;
            cboRoster.IsEnabled = bCondition;
            cboPayClass.IsEnabled = bCondition;
            this.txtID.IsEnabled = bCondition;
            this.txtLName.IsEnabled = bCondition;
            // Without the PayRateAndType privilege, pay rate and pay type stay disabled even in
            // edit state.
            this.txtPayRate.IsEnabled = UserPrivilege.User.PayRateAndType ? bCondition : false;
            this.cboPayType.IsEnabled = UserPrivilege.User.PayRateAndType ? bCondition : false;
            this.cboDeptNoChild.IsEnabled = bCondition;


            switch (UserManagement.SelectedIndex)
            {
                case 0: //Basic Information
                    this.txtPassword.IsEnabled = bCondition;
                    this.txtUsername.IsEnabled = bCondition;
                    this.datExpiry.IsEnabled = bCondition;
                    this.datIssue.IsEnabled = bCondition;
                    this.chkSuspended.IsEnabled = bCondition;
                    this.cboPrivilege.IsEnabled = bCondition;
                    this.cboVerifyType.IsEnabled = bCondition;
                    break;
                case 1: //Other Information
                    this.cboNationality.IsEnabled = bCondition;
                    BindNullValueButtonPlacement(cboNationality);

                    this.cboMaritalStatus.IsEnabled = bCondition;
                    this.cboReligion.IsEnabled = bCondition;
                    this.cboRace.IsEnabled = bCondition;
                    BindNullValueButtonPlacement(cboRace);

                    this.txtEmergencyName.IsEnabled = bCondition;
                    this.txtEmergencyContact.IsEnabled = bCondition;
                    this.txtEmergencyRelation.IsEnabled = bCondition;
                    break;
                case 2: // Fingerprint
                            // Register and remove buttons each need their own privilege,
                            // RegisterFP or RemoveFP, before bCondition can enable them.
                            this.btnRegister.IsEnabled = UserPrivilege.User.RegisterFP ? bCondition : false;
                            this.btnRegisterFP10.IsEnabled = UserPrivilege.User.RegisterFP ? bCondition : false;
                            this.btnRemove.IsEnabled = UserPrivilege.User.RemoveFP ? bCondition : false;
                            this.btnRemoveFP10.IsEnabled = UserPrivilege.User.RemoveFP ? bCondition : false;
                    break;
                case 3: // Card
                    if (UserPrivilege.User.EditCard)
                    {
                        if (bCondition)
                        {
                            // When entering edit state, the five card columns are hidden and then
                            // shown again. The Select column appears and the status column becomes
                            // editable.
                            if (this.grcStatus.Visible) this.grcStatus.Visible = false;
                            if (this.grcRemarks.Visible) this.grcRemarks.Visible = false;
                            if (this.grcCardCardNo.Visible) this.grcCardCardNo.Visible = false;
                            if (this.grcIssueDate.Visible) this.grcIssueDate.Visible = false;
                            if (this.grcCardNo.Visible) this.grcCardNo.Visible = false;


                            this.Select.Visible = true;
                            this.grcStatus.Visible = true; this.grcStatus.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                            this.grcRemarks.Visible = true;
                            this.grcCardCardNo.Visible = true;
                            this.grcIssueDate.Visible = true;
                            this.grcCardNo.Visible = true;
                        }
                        else
                        {
                            // When leaving edit state, only status editing and the Select column
                            // change. The other card columns stay visible.
                            this.grcStatus.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                            this.Select.Visible = false;
                        }
                    }
                    // The add button checks AddCard on its own, so it works even when EditCard is
                    // off.
                    this.btnCardAdd.IsEnabled = UserPrivilege.User.AddCard ? bCondition : false;
                    break;
                case 4: //Access Control
                    this.cboAccessGroup.IsEnabled = UserPrivilege.User.EditAccessGroup ? bCondition : false;
                    break;
                case 5: //Time Attendance
                    if (UserPrivilege.User.TimeAttendance)
                    {
                        if (bCondition)
                        {
                            // Month selection and the previous/next arrows are disabled during
                            // edit and enabled again when editing ends.
                            this.cboRosterMonth.IsEnabled = false;
                            this.imgNextMonth.IsEnabled = false;
                            this.imgPreviousMonth.IsEnabled = false;
                        }
                        else
                        {
                            this.cboRosterMonth.IsEnabled = true;
                            this.imgNextMonth.IsEnabled = true;
                            this.imgPreviousMonth.IsEnabled = true;
                            // On leaving edit state the schedule is reloaded for iCurrentMonth and
                            // the attendance editors are disabled.
                            loadSchedule(iCurrentMonth);
                            this.cboAttendanceDaytype.IsEnabled = bCondition;
                            this.cboAttendanceLeaveType.IsEnabled = bCondition;
                            this.cboAttendanceSchedule1.IsEnabled = bCondition;
                            this.cboAttendanceSchedule2.IsEnabled = bCondition;
                            this.cboAttendanceSchedule3.IsEnabled = bCondition;
                            this.txtAttendanceDate.IsEnabled = bCondition;
                            this.txtLeaveHour.IsEnabled = bCondition;
                        }
                    }
                    break;
                case 7:
                    // The special-leave tab hands its whole editor set to DisabledSpecialLeave.
                    DisabledSpecialLeave(bCondition);
                    break;
            }

            // Edit state shows Apply and Cancel and hides Edit. View state does the reverse and
            // also disables card edit and delete; this method never enables those two buttons.
            if (bCondition == true)
            {
                this.btnEdit.Visibility = Visibility.Hidden;
                this.btnApply.Visibility = Visibility.Visible;
                this.btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                this.btnEdit.Visibility = Visibility.Visible;
                this.btnApply.Visibility = Visibility.Hidden;
                this.btnCancel.Visibility = Visibility.Hidden;
                this.btnCardEdit.IsEnabled = bCondition;
                this.btnCardDelete.IsEnabled = bCondition;
            }

            // With the Standard software type, the QR button ends disabled after every call,
            // whatever bCondition is.
            if (SystemSettings.SoftwareType == TypeOfSoftware.Standard)
            {
                this.btnCardQR.IsEnabled = false;
            }
        }
        
        /// <summary>
        /// Sets all ten numbered rows of text, combo, check and date editors, plus the remark box,
        /// to the same enabled state.
        /// </summary>
        private void DisabledSpecialLeave(bool bCondition)
        {
            this.txt1.IsEnabled = bCondition;
            this.txt2.IsEnabled = bCondition;
            this.txt3.IsEnabled = bCondition;
            this.txt4.IsEnabled = bCondition;
            this.txt5.IsEnabled = bCondition;
            this.txt6.IsEnabled = bCondition;
            this.txt7.IsEnabled = bCondition;
            this.txt8.IsEnabled = bCondition;
            this.txt9.IsEnabled = bCondition;
            this.txt10.IsEnabled = bCondition;
            this.cbo1.IsEnabled = bCondition;
            this.cbo2.IsEnabled = bCondition;
            this.cbo3.IsEnabled = bCondition;
            this.cbo4.IsEnabled = bCondition;
            this.cbo5.IsEnabled = bCondition;
            this.cbo6.IsEnabled = bCondition;
            this.cbo7.IsEnabled = bCondition;
            this.cbo8.IsEnabled = bCondition;
            this.cbo9.IsEnabled = bCondition;
            this.cbo10.IsEnabled = bCondition;
            this.chk1.IsEnabled = bCondition;
            this.chk2.IsEnabled = bCondition;
            this.chk3.IsEnabled = bCondition;
            this.chk4.IsEnabled = bCondition;
            this.chk5.IsEnabled = bCondition;
            this.chk6.IsEnabled = bCondition;
            this.chk7.IsEnabled = bCondition;
            this.chk8.IsEnabled = bCondition;
            this.chk9.IsEnabled = bCondition;
            this.chk10.IsEnabled = bCondition;
            this.dat1.IsEnabled = bCondition;
            this.dat2.IsEnabled = bCondition;
            this.dat3.IsEnabled = bCondition;
            this.dat4.IsEnabled = bCondition;
            this.dat5.IsEnabled = bCondition;
            this.dat6.IsEnabled = bCondition;
            this.dat7.IsEnabled = bCondition;
            this.dat8.IsEnabled = bCondition;
            this.dat9.IsEnabled = bCondition;
            this.dat10.IsEnabled = bCondition;
            this.txtRemark.IsEnabled = bCondition;

        }

        private void BindNullValueButtonPlacement(ComboBoxEdit cboEdit)
        {
            Binding binding;
            // Receives the control's IsEnabled value at the moment of the call, not a link to the
            // property. Callers therefore set IsEnabled first.
            binding = Ingress.Helpers.UiBuilder.CreateNullButtonBinding(cboEdit.IsEnabled);

            cboEdit.SetBinding(ButtonEdit.NullValueButtonPlacementProperty, binding);
        }
    }
}
