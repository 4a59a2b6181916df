/*
 * Drives the user panel's event handlers across four areas: the card grid (add, edit, remove, QR
 * display), the "Action" checkbox column and its check-all header, the pay class combo, and the
 * roster schedule grid. Card edits open a fresh winCard dialog held in cardWin and send its save
 * button to an add or update handler. The checkbox column relies on pressedKey, which KeyDown sets
 * and KeyUp clears, so MouseDown can tell a keyboard-driven click from a plain one. Schedule
 * saving records the edited day in lstEditedDays the first time it is saved and writes four
 * per-day cells into the focused schedule row.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.IngressLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        #region Form Load
        /// <summary>
        /// Builds a QR payload from the loaded user and card fields and shows it in a modal window;
        /// the access group name comes from Single, which throws when no entry or more than one
        /// entry matches the key, so the exception is logged and no window opens.
        /// </summary>
        private void btnFindCardNO_Click(object sender, RoutedEventArgs e)
        {
            // Each handler that starts with this check does nothing while it returns true.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                winGenerateQR.QRCodeObject qdata = new winGenerateQR.QRCodeObject
                {
                    userid = objUser.sUserID,
                    employeeid = objUser.sEmployeeNo,
                    name = AppLib.Data.Function.GetNameOrder(objUser.sFirstName,objUser.sLastName),
                    dept = objUser.sDepartment,
                    email = objUser.sEmail,
                    phone = objUser.sPhoneNo,
                    cardno = objUserInfo.sCardNo,
                    accessgroup = _lstAccessControl.Single(a => a.accessLic == SystemSettings.iAccessIDKey).accessName
                };


                // LoadUI must run before ShowDialog so the window already holds the payload when
                // it appears; ShowDialog blocks until the window closes.
                winGenerateQR win = new winGenerateQR();
                win.LoadUI(qdata);
                win.ShowDialog();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnFindCardNO_Click", "", ex.Message); }
        }
        /// <summary>
        /// Opens the card window in add mode with an empty security code and card number, the
        /// current time as expiry and the card not disabled.
        /// </summary>
        private void btnReadID_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            try
            {
                cardWin = new winCard();
                cardWin.LoadUI(SystemSettings.Module_ADD, "", "",DateTime.Now, false);

                // Removing before adding leaves exactly one subscription, so one save click runs
                // the add path once.
                cardWin.btnSave2.Click -= BtnSaveStudentItem2_Click;
                cardWin.btnSave2.Click += BtnSaveStudentItem2_Click;
                cardWin.ShowDialog();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnReadID_Click", "", ex.ToString()); }
        }
        /// <summary>
        /// Context-menu edit: reads the selected card row into the card window in update mode, and
        /// the window's save button runs the update path.
        /// </summary>
        private void ItemUpdate2_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            int rowHandle = -1;
            // GetSelectedRow reports -1 when no row is selected, which stops here with a prompt.
            rowHandle = GetSelectedRow();
            if (rowHandle == -1)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select a Card."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            string securitycode = string.Empty;
            string cardnumber = string.Empty;
            DateTime expirydate = DateTime.Now;
            bool isdisable = false;
            try
            {
                // The context-menu edit sets isDoubleClickEdit to false and the double-click edit sets it
                // to true, so the update path can tell which one opened the card window.
                isDoubleClickEdit = false;
                // ToString on a null cell throws, which the catch logs before any window opens;
                // Convert.ToDateTime and Convert.ToBoolean instead turn null into
                // DateTime.MinValue and false.
                securitycode = gridControl1.GetCellValue(rowHandle, "userCardNo").ToString();
                cardnumber = gridControl1.GetCellValue(rowHandle, "userRemark").ToString();
                expirydate = Convert.ToDateTime(gridControl1.GetCellValue(rowHandle, "globalDateTime"));
                isdisable = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "activeFlag"));

                cardWin = new winCard();
                cardWin.LoadUI(SystemSettings.Module_UPDATE, securitycode, cardnumber, expirydate, isdisable);

                cardWin.btnSave2.Click -= BtnUpdate2_Click;
                cardWin.btnSave2.Click += BtnUpdate2_Click;
                cardWin.ShowDialog();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ItemUpdate2_Click", "", ex.ToString()); }
        }
        /// <summary>
        /// Only checks that a row is selected and then calls InitImgBTN; this handler deletes
        /// nothing itself.
        /// </summary>
        private void ItemRemove2_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            int rowHandle = -1;
            try
            {
                rowHandle = GetSelectedRow();
                if (rowHandle == -1)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select a Card."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                InitImgBTN();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ItemRemove2_Click", "", ex.ToString()); }
        }
        /// <summary>
        /// Save handler attached to the add-mode card window; forwards to the shared add routine
        /// and logs any exception.
        /// </summary>
        private void BtnSaveStudentItem2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnCardAdd_Click();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "BtnSaveStudentItem2_Click", "", ex.ToString()); }
        }
        /// <summary>
        /// Save handler attached to the update-mode card window from both the context-menu and
        /// double-click edits.
        /// </summary>
        private void BtnUpdate2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnCardUpdate_Click();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "BtnUpdate2_Click", "", ex.ToString()); }
        }
        // *** Dbl Click ***
        private void dbl_click_Event(object sender, MouseButtonEventArgs e)
        {
            // Double-click editing needs both the global edit state and the card-edit privilege.
            if (!AppLib.IngressLib.SystemSettings.IsEditState) return;
            if (!AppLib.IngressLib.UserPrivilege.User.EditCard) return;
            // Headers and empty space give a negative handle, so only data rows go on to open the
            // editor.
            int selectedRow = gridControl1.View.GetRowHandleByMouseEventArgs(e);

            if (selectedRow < 0) return;
            string securitycode = string.Empty;
            string cardnumber = string.Empty;
            DateTime expirydate = DateTime.Now;
            bool isdisable = false;

            try
            {
                isDoubleClickEdit = true;
                securitycode = gridControl1.GetCellValue(selectedRow, "userCardNo").ToString();
                cardnumber = gridControl1.GetCellValue(selectedRow, "userRemark").ToString();
                // Unlike the context-menu path, the value is turned into text first, so a null
                // expiry throws here instead of becoming DateTime.MinValue.
                expirydate = Convert.ToDateTime(gridControl1.GetCellValue(selectedRow, "globalDateTime").ToString());
                isdisable = Convert.ToBoolean(gridControl1.GetCellValue(selectedRow, "activeFlag"));

                cardWin = new winCard();
                cardWin.LoadUI(SystemSettings.Module_UPDATE, securitycode, cardnumber, expirydate, isdisable);

                cardWin.btnSave2.Click -= BtnUpdate2_Click;
                cardWin.btnSave2.Click += BtnUpdate2_Click;
                cardWin.ShowDialog();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "dbl_click_Event", "", ex.ToString()); }
        }
        /// <summary>
        /// Syncs the "Action" checkbox column with the keyboard: Enter toggles the focused row, and
        /// Up or Down makes the checkboxes match the current grid selection.
        /// </summary>
        private void tableView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This reads the panel's own isEditState, not the global SystemSettings.IsEditState
            // checked by the double-click handler.
            if (isEditState == false) return;
            try
            {
                ((DataControlBase)gridControl1).BeginDataUpdate();
                // pressedKey holds the last key pressed and is cleared on key up, so a plain click
                // with no key down skips both branches and only refreshes the header state.
                if (pressedKey != "")
                {
                    // Focused Row updates selected row
                    int rowHandle = gridControl1.View.FocusedRowHandle;
                    int x = 0;
                    // Read before any change so Enter can write its inverse.
                    bool checkstatus = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Action"));
                    if (pressedKey == Key.Enter.ToString() || pressedKey == Key.Return.ToString())
                    {
                        gridControl1.SetFocusedRowCellValue("Action", !checkstatus);
                    }
                    else if (pressedKey == Key.Down.ToString() || pressedKey == Key.Up.ToString())
                    {
                        // Set all cells to false
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            // Group rows have no "Action" cell, so only data rows are cleared.
                            int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowhandle))
                            {
                                gridControl1.SetCellValue(rowhandle, "Action", false);
                            }
                        }

                        // Set selected cells to true
                        foreach (DataRowView data in gridControl1.SelectedItems)
                        {
                            // Writes through the DataRowView, so the selected items must be
                            // DataRowView; any other item type throws and the catch logs it.
                            data["Action"] = true;
                            x++;
                        }
                    }
                }
                // Runs for every click in edit state, keyboard or not, so the header checkbox
                // follows the rows' current values.
                SetViewFlag();
                HeaderCheckedViewItemAction();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "tableView_MouseDown", "", ex.ToString()); }
            finally { ((DataControlBase)gridControl1).EndDataUpdate(); gridControl1.View.CommitEditing(); gridControl1.Focus(); }

        }
        private void tableView_KeyUp(object sender, KeyEventArgs e)
        {
            // Clearing on key up keeps a later plain mouse click from being treated as a key
            // action.
            pressedKey = "";
        }
        private void tableView_KeyDown(object sender, KeyEventArgs e)
        {
            // Stored as the key's name, which MouseDown compares against Key names.
            pressedKey = e.Key.ToString();
        }
        /// <summary>
        /// Re-syncs the row checkboxes and header as rows load, but only in edit state.
        /// </summary>
        private void tableView_LoadingRow(object sender, RoutedEventArgs e)
        {
            if (isEditState)
            {
                SetViewFlag();
                HeaderCheckedViewItemAction();
            }
        }
        private void tableView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Shows a 1-based running number from the row handle, so handle 0 displays "1" and
            // handle 4 displays "5".
            if (e.Column.FieldName == "ViewNo") e.DisplayText = (e.RowHandle + 1).ToString();
        }
        #endregion

        #region Functions
        // *** Check if Checkbox is True ***

        protected void SetViewFlag()
        {
            // Counts checked data rows across all visible rows, writes true back and commits each
            // checked cell, then sets the header: with 3 visible rows and all 3 checked the header
            // is checked, while 0 checked or 2 of 3 leaves it unchecked.
            int totalChecked = 0;
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int visualRowHandle = gridControl1.GetRowHandleByVisibleIndex(i); ;

                    if (!gridControl1.IsGroupRowHandle(visualRowHandle))
                    {
                        bool cellValue = clsCommon.ToBoolean(((DataControlBase)gridControl1).GetCellValue(visualRowHandle, "Action"));

                        if (cellValue)
                        {
                            totalChecked += 1;

                            gridControl1.SetCellValue(visualRowHandle, "Action", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }
                // Header All Select State
                if (totalChecked == gridControl1.VisibleRowCount && totalChecked != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewFlag", "", ex.ToString()); }
        }

        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // The header check editor is rebuilt rather than toggled, and each new template
                // carries SelectAllEditValueChangedHandler, so check-all keeps working after every
                // resync.
                gridControl1.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, SelectAllEditValueChangedHandler);
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewHeaderChecked", "", ex.ToString()); }
        }
        // *** MouseDown Event on CheckbOX***
        private void SelectAllEditValueChangedHandler(object sender, MouseButtonEventArgs e)
        {
            // Runs on mouse down, before the editor toggles, so IsChecked is the state before the
            // click: checked means clear all rows and unselect, unchecked means check all rows and
            // select.
            try
            {
                CheckEdit chkEdit = sender as CheckEdit;
                if (chkEdit.IsChecked == true)
                {
                    SetAction(false);
                    ((DataControlBase)gridControl1).UnselectAll();
                }
                else
                {
                    SetAction(true);
                    ((DataControlBase)gridControl1).SelectAll();
                }
                // Commits the pending edit so the grid keeps the new checkbox values, then returns
                // focus to the grid.
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex) { clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SelectAllEditValueChangedHandler", "", ex.ToString()); }
        }
        #endregion

        #region Pay Class

        /// <summary>
        /// Passes the user's identity fields and the chosen pay class value and text to the pay
        /// class window; a null EditValue throws, and the empty catch ignores it so nothing opens.
        /// </summary>
        private void btnViewPayClassGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                wUserPayClass win = new wUserPayClass(objUser.sUserID, txtEmployeeID.Text.Trim(), cboPayClass.EditValue.ToString().Trim(), objUser.sUsername,objUser.sFirstName,objUser.sLastName, cboPayClass.DisplayText);
                win.ShowDialog();
            }
            catch (Exception)
            { }
        }
        private void cboPayClass_EditValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Index 0 hides the edit button and narrows the right margin to 10; any other
                // choice shows the button and widens the margin to 50 to leave room for it.
                if (cboPayClass.SelectedIndex == 0)
                {
                    cboPayClass.Margin = new Thickness(0, 0, 10, 0);
                    btnEditPayClass.Visibility = Visibility.Collapsed;
                }
                else
                {
                    cboPayClass.Margin = new Thickness(0, 0, 50, 0);
                    btnEditPayClass.Visibility = Visibility.Visible;
                }

            }
            catch (Exception)
            { }
        }
        #endregion

        #region Schedule
        // *** Mouse LeftBtn Down Events ***
        private void imgNextMonth_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The wait cursor is set around the calendar rebuild and reset afterwards.
            this.Cursor = Cursors.Wait;
            // The combo box is refreshed only when the calendar reports success for the next
            // month.
            if (FillMasterRosterCalendar((iCurrentMonth + 1)))
            {
                PopulateTimeAttendanceComboBox();
            }
            this.Cursor = Cursors.Arrow;
        }
        private void imgPrevMonth_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // Going back ignores the calendar's result and always refreshes the combo box.
            FillMasterRosterCalendar((iCurrentMonth - 1));
            PopulateTimeAttendanceComboBox();
            this.Cursor = Cursors.Arrow;
        }
        private void cboRosterMonth_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Wait;
                // SelectedIndex is zero-based, so adding 1 turns index 0 into month 1 and index 11
                // into month 12.
                FillMasterRosterCalendar((cboRosterMonth.SelectedIndex + 1));
                PopulateTimeAttendanceComboBox();

                this.Cursor = Cursors.Arrow;
            }
            catch (Exception)
            {

            }
        }
        // *** Button Events ***
        private void btnSaveEditSchedule_Click(object sender, RoutedEventArgs e)
        {
            // Saves the editing panel's values for one day: records the day in lstEditedDays if
            // absent, then writes details, color code, leave type and leave hour into that day's
            // cells in the focused row.
            try
            {
                RosterCalendar rosterCalendarExist = null;

                string[] sDate;
                DevExpress.Xpf.Grid.GridColumn gc = new DevExpress.Xpf.Grid.GridColumn();

                // Check if sDate already exist in list
                foreach (RosterCalendar x in lstEditedDays)
                {
                    // Days are matched on their sDate text only; once a day is listed, later saves
                    // of it leave the stored entry unchanged.
                    if (x.sDate == objEditedDay.sDate)
                    {
                        rosterCalendarExist = x;
                        break;
                    }
                }
                // if not exist  the record ..insert to list
                if (rosterCalendarExist == null)
                {
                    // Stores a new RosterCalendar with the values copied, so later changes to
                    // objEditedDay do not change this entry.
                    lstEditedDays.Add(new RosterCalendar
                    {
                        sDate = objEditedDay.sDate,
                        sDayType = objEditedDay.sDayType,
                        sLeaveType = objEditedDay.sLeaveType,
                        sLeaveHour = objEditedDay.sLeaveHour,
                        iSche1 = objEditedDay.iSche1,
                        iSche2 = objEditedDay.iSche2,
                        iSche3 = objEditedDay.iSche3
                    });
                }

                // Get the day number on the selected cell
                sDate = objEditedDay.sDate.Split('-');
                gc = new DevExpress.Xpf.Grid.GridColumn();
                gc = gridSche.CurrentColumn as DevExpress.Xpf.Grid.GridColumn;
                // The day column's field name carries its number after "iDate", so a field named
                // iDate15 gives 15, the suffix used for the four cell names below.
                int iDateNumber = clsCommon.ToInt(gc.FieldName.Replace("iDate", ""));

                // Get the selected Row..retrieve before updating cells
                int iRow = tableViewSche.FocusedRowHandle;

                // The day number is the third dash-separated part of sDate; a date text with fewer
                // than three parts throws, and the empty catch drops the save.
                int iDayNumber = clsCommon.ToInt(sDate[2]);
                string sDDlbl = clsFuncs.PopulateMultilangual("Schedule");
                string sDetails = string.Empty;

                // The number of shift combos joined into the detail text follows iShiftCount: 3
                // joins all three, 2 joins the first two, any other value only the first.
                if (iShiftCount == 3)
                    sDetails = iDayNumber.ToString() + " - " + sDDlbl + ":" + cboAttendanceSchedule1.EditValue?.ToString() + "," + cboAttendanceSchedule2.EditValue?.ToString() + "," + cboAttendanceSchedule3.EditValue?.ToString() + " ";
                else if (iShiftCount == 2)
                    sDetails = iDayNumber.ToString() + " - " + sDDlbl + ":" + cboAttendanceSchedule1.EditValue?.ToString() + "," + cboAttendanceSchedule2.EditValue?.ToString() + " ";
                else
                    sDetails = iDayNumber.ToString() + " - " + sDDlbl + ":" + cboAttendanceSchedule1.EditValue?.ToString() + " ";

                string sDayType = string.Empty;
                // Maps index 0 to no code, 1 to "H", 2 to "OD" and 3 to "RD"; any other index
                // leaves the code empty.
                switch (cboAttendanceDaytype.SelectedIndex)
                {
                    case 0:
                        sDayType = "";
                        break;
                    case 1:
                        sDayType = "H";
                        break;
                    case 2:
                        sDayType = "OD";
                        break;
                    case 3:
                        sDayType = "RD";
                        break;
                }

                string sLeaveType = string.Empty;
                // With no leave chosen the leave type matches the day type; otherwise it becomes
                // the day code, a slash and the leave value, and the day type becomes "L", so day
                // index 3 with leave X gives "RD/X" and color "L".
                if (cboAttendanceLeaveType.SelectedIndex == 0)
                {
                    sLeaveType = sDayType;
                }
                else
                {
                    sLeaveType = sDayType + "/" + cboAttendanceLeaveType.EditValue?.ToString();
                    sDayType = "L";
                }

                string sLhour = string.Empty;
                // An empty box, "0" or "None" all store an empty leave hour; any other text is
                // stored trimmed.
                if (!(string.IsNullOrEmpty(txtLeaveHour.Text) || txtLeaveHour.Text.Trim() == "0") && !(txtLeaveHour.Text.Trim() == "None"))
                {
                    sLhour = txtLeaveHour.Text.Trim();
                }

                // Wrapping the four cell writes in Begin/EndDataUpdate lets the grid refresh once
                // after all four values are set.
                gridSche.BeginDataUpdate();
                gridSche.SetCellValue(iRow, "iDetailsDate" + iDateNumber.ToString(), sDetails);
                gridSche.SetCellValue(iRow, "iColorDates" + iDateNumber.ToString(), sDayType);
                gridSche.SetCellValue(iRow, "iColorLeaveType" + iDateNumber.ToString(), sLeaveType);
                gridSche.SetCellValue(iRow, "iLeaveHour" + iDateNumber.ToString(), sLhour);

                gridSche.EndDataUpdate();
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
