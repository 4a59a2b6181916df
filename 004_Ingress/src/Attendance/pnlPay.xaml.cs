/*
 * Switches a schedule settings panel between read-only and edit mode, and saves the edits made in
 * it. ApplyChanged validates the ID, name and overtime fields and may ask for confirmation. It
 * then renames the schedule ID, name and remarks where they differ from the loaded values held in
 * iScheduleID, sID_old, sName_old and sDesc_old. Next it loads the schedule's settings table once
 * and passes it to a chain of save steps that compare the new input with the stored row and
 * advance a five-step progress bar. Finally it toggles the view mode and, after a rename,
 * refreshes the selected department tree node.
 */
#region "Import namespaces

using DevExpress.Xpf.Core;
using System;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;

// ReportView imports

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

#endregion

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlPay.xaml
    /// </summary>
    public partial class pnlPayClass : UserControl
    {
        /// <summary>
        /// When val is false, turning off IsHitTestVisible and IsTabStop blocks mouse and keyboard
        /// input to the settings inputs while leaving their look unchanged. The name, description,
        /// ID and add button are greyed out through IsEnabled instead.
        /// </summary>
        void SwitchView(bool val)
        {
            // Setting
            chkInOut.IsHitTestVisible = val;
            txtMaxWorkHours.IsHitTestVisible = val;
            txtSeparationHours.IsHitTestVisible = val;
            txtLastOut.IsHitTestVisible = val;
            txtDoublePunch.IsHitTestVisible = val;
            chkInOut.IsTabStop = val;
            txtMaxWorkHours.IsTabStop = val;
            txtSeparationHours.IsTabStop = val;
            txtLastOut.IsTabStop = val;
            txtDoublePunch.IsTabStop = val;
            
            // Round
            txtRoundWork.IsHitTestVisible = val;
            txtRoundOvertime.IsHitTestVisible = val;
            txtRoundShort.IsHitTestVisible = val;
            cboRoundWork.IsHitTestVisible = val;
            cboRoundOvertime.IsHitTestVisible = val;
            cboRoundShort.IsHitTestVisible = val;
            txtRoundWork.IsTabStop = val;
            txtRoundOvertime.IsTabStop = val;
            txtRoundShort.IsTabStop = val;
            cboRoundWork.IsTabStop = val;
            cboRoundOvertime.IsTabStop = val;
            cboRoundShort.IsTabStop = val;
            txtFirstRoundFrom.IsTabStop = val;
            txtFirstRoundTo.IsTabStop = val;
            txtLastRoundFrom.IsTabStop = val;
            txtLastRoundTo.IsTabStop = val;
            txtFirstRound.IsTabStop = val;
            txtLastRound.IsTabStop = val;
            txtFirstRoundFrom.IsHitTestVisible = val;
            txtFirstRoundTo.IsHitTestVisible = val;
            txtLastRoundFrom.IsHitTestVisible = val;
            txtLastRoundTo.IsHitTestVisible = val;
            txtFirstRound.IsHitTestVisible = val;
            txtLastRound.IsHitTestVisible = val;
            
            // Auto Deduct / Auto Add
            chkIgnoreBreak.IsTabStop = val;
            chkAutoDeduction.IsTabStop = val;
            chkAutoAddition.IsTabStop = val;
            txtDeductBreakFromOT.IsTabStop = val;
            txtOvertimeExceed.IsTabStop = val;
            txtDeductBreakFromWork.IsTabStop = val;
            txtTotalWorkExceed.IsTabStop = val;
            txtAutoAddTime.IsTabStop = val;
            txtWorkSurpassed.IsTabStop = val;
            txtWorkExceeds.IsTabStop = val;
            txtDifferentialOvertime.IsTabStop = val;
            txtMinOT.IsTabStop = val;
            txtMaxOT.IsTabStop = val;
            chkIgnoreBreak.IsHitTestVisible = val;
            chkAutoDeduction.IsHitTestVisible = val;
            chkAutoAddition.IsHitTestVisible = val;
            txtDeductBreakFromOT.IsHitTestVisible = val;
            txtOvertimeExceed.IsHitTestVisible = val;
            txtDeductBreakFromWork.IsHitTestVisible = val;
            txtTotalWorkExceed.IsHitTestVisible = val;
            txtAutoAddTime.IsHitTestVisible = val;
            txtWorkSurpassed.IsHitTestVisible = val;
            txtWorkExceeds.IsHitTestVisible = val;
            txtDifferentialOvertime.IsHitTestVisible = val;
            txtMinOT.IsHitTestVisible = val;
            txtMaxOT.IsHitTestVisible = val;
            chkDoubleTime.IsTabStop = val;
            chkDoubleTime_O.IsTabStop = val;
            chkDoubleTime_H.IsTabStop = val;
            chkDoubleIgnore.IsTabStop = val;
            chkDoubleIgnore_O.IsTabStop = val;
            chkDoubleIgnore_H.IsTabStop = val;
            chkDoubleTime.IsHitTestVisible = val;
            chkDoubleTime_O.IsHitTestVisible = val;
            chkDoubleTime_H.IsHitTestVisible = val;
            chkDoubleIgnore.IsHitTestVisible = val;
            chkDoubleIgnore_O.IsHitTestVisible = val;
            chkDoubleIgnore_H.IsHitTestVisible = val;
            
            // Others
            btnAdd1.IsEnabled = val;
            txtName.IsEnabled = val;
            txtDesc.IsEnabled = val;
            txtScheduleID.IsEnabled = val;
            // grdUsers Table
            if (val)
            {
                // In edit mode the user columns are hidden first and shown again only after the
                // Select column has been made visible.
                grcNo1.Visible = false;
                grcUserID.Visible = false;
                grcEmployeeID.Visible = false;
                grcName.Visible = false;
                grcLastName.Visible = false;
                grcDepartment.Visible = false;
                Select.Visible = true;
                grcDepartment.Visible = true;
                grcLastName.Visible = true;
                grcName.Visible = true;
                // Exactly one of the employee ID and user ID columns is shown, chosen by
                // SystemUserIDMode.
                grcEmployeeID.Visible = SystemSettings.SystemUserIDMode == SystemUserIDMode.UserID ? false : true;
                grcUserID.Visible = SystemSettings.SystemUserIDMode == SystemUserIDMode.UserID ? true : false;
                grcNo1.Visible = true;
                // Edit mode shows Apply and Cancel and hides Edit, and the else branch reverses
                // this, so only one of the two button sets is visible at a time.
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                Select.Visible = false;
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Each validation failure returns before anything is written. Once the ID rename has been
        /// saved, however, a later failed name check returns with the new ID already stored.
        /// </summary>
        public void ApplyChanged()
        {
            // Set only by the ID rename or the name rename; when both happen, the name result
            // replaces the ID result. A true value triggers the tree node refresh at the end.
            bool bln_New = false;
            // An ID that ToInt turns into 0 is refused, so zero can never be saved as a schedule
            // ID.
            if (AppLib.lib.clsCommon.ToInt(txtScheduleID.Text.Trim()) == 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(MultilingualConstant.ATTENDANCE_SCHEDULE_SCHEDULE_ID_VALIDATION), 
                SystemSettings.SoftwareName ,MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (string.IsNullOrEmpty(txtName.Text.Trim()))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(MultilingualConstant.ATTENDANCE_SCHEDULE_SCHEDULE_NAME_VALIDATION), 
                SystemSettings.SoftwareName ,MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Only non-administrators are asked to confirm. Answering No leaves every setting
            // unsaved and the panel still in edit mode.
            if (SystemSettings.UserRoleDepartment != AppLib.lib.Program.const_User_Administrator)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(MultilingualConstant.ATTENDANCE_SAVE_CONFIRMATION), 
                SystemSettings.SoftwareName ,MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }
            
            // Over work check
            switch (AttendanceManagement.SelectedIndex)
            {
                // The overtime pair is checked only while the schedule tab is selected; other tabs
                // go straight on to saving.
                case (int)AttendanceMgtLocal.SCHEDULE:
                    // Differential overtime cannot be set without the work-exceeds threshold, but
                    // a threshold with no differential passes.
                    if (txtWorkExceeds.Text.Trim() == string.Empty && txtDifferentialOvertime.Text.Trim() != string.Empty)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(MultilingualConstant.ATTENDANCE_SCHEDULE_SET_WORK_WILL_EXCEED_FIRST), 
                        SystemSettings.SoftwareName ,MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    if (txtWorkExceeds.Text.Trim() != string.Empty && txtDifferentialOvertime.Text.Trim() != string.Empty)
                    {
                        // Both values become minutes, after ConvertHHTOHM when the hour format is
                        // HourMinute, so they compare on one scale.
                        int work = clsFuncs.GetTotalMinuteByHour(SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute ? clsFuncs.ConvertHHTOHM(txtWorkExceeds.Text.Trim()) : txtWorkExceeds.Text.Trim());
                        int last = clsFuncs.GetTotalMinuteByHour(SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute ? clsFuncs.ConvertHHTOHM(txtDifferentialOvertime.Text.Trim()) : txtDifferentialOvertime.Text.Trim());
                        // A differential below the threshold aborts the save with no message. For
                        // example, values of 480 and 360 minutes give 360 < 480, so nothing is
                        // written.
                        if (last < work) return;
                    }
                    break;
            }
            
            
            // An ID that differs from the loaded one is treated as a rename, and it is refused if
            // another schedule already holds that ID.
            if (iScheduleID != AppLib.lib.clsCommon.ToInt(txtScheduleID.Text.Trim()))
            {
                // Get the last. Check if exits? If exited, message.
                if (clsSQL.Schedule_CheckExisted(txtScheduleID.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(MultilingualConstant.ATTENDANCE_SCHEDULE_EXISTED_ID), 
                    SystemSettings.SoftwareName ,MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else
                    bln_New = Update_ScheduleSingleRecord();
            }
            if (sName_old != txtName.Text.Trim())
            {
                // The new name must pass TV_CheckAvailableName for the selected tree node before
                // it is written.
                if (libTreeView.TV_CheckAvailableName(MainWindow.tvwDepartment.SelectedItem as TreeViewItem, txtName.Text.Trim()) == false)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(MultilingualConstant.REMINDER_NAME_EXSITED), 
                    SystemSettings.SoftwareName ,MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The audit caption passed here already carries the new ID if the ID rename above
                // succeeded.
                bln_New = clsFuncs.Update_ScheduleInformation(txtName.Text.Trim(), sName_old, "schedulename", iScheduleID, sAuditCaption, Convert.ToString(AuditType.UPDATE));
            }
            if (sDesc_old != txtDesc.Text.Trim())
            {
                // The result of the remarks update is ignored, so a description-only change does
                // not refresh the tree node.
                clsFuncs.Update_ScheduleInformation(txtDesc.Text.Trim(), sDesc_old, "remarks", iScheduleID, sAuditCaption, Convert.ToString(AuditType.UPDATE));
            }
            // No progress delegate is created, so null goes to UpdateProgress and to every save
            // step.
            DoThreadDelegate1 objSchSetProgress = null;

            // The maximum of five matches the five save calls below; the general tab step reports
            // 1 when it finishes.
            barProgress.Maximum = 5;
            UpdateProgress(objSchSetProgress, 0);
            barProgress.Visibility = Visibility.Visible;
            // The table is read once, by the possibly renamed iScheduleID, and shared by all the
            // save steps as the baseline for detecting changes. The using block disposes it after
            // the last step.
            using (DataTable dttModu = clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
            {
                SaveData_GeneralTab(objSchSetProgress, dttModu);
                SaveRoundSettings(objSchSetProgress, dttModu);
                SaveExceedandDeductSettings(objSchSetProgress, dttModu);
                Schedule_RecordUpdate(objSchSetProgress, dttModu);
                updateUserPayClass(objSchSetProgress);
            }
            barProgress.Visibility = Visibility.Hidden;
            #region "Switch edit/non-edit"
            // The mode is toggled, not forced to view, so this method is expected to run only from
            // edit mode; SystemSettings.IsEditState is kept in step with isEditState.
            if (isEditState)
            {
                SwitchView(false);
                isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                SwitchView(true);
                isEditState = true;
                SystemSettings.IsEditState = true;
            }
            #endregion
            // After a rename, the selected tree node is rebuilt from the current ID and name so
            // the tree shows the saved values.
            if (bln_New == true)
            {
                TreeViewItem item;
                item = MainWindow.tvwDepartment.SelectedItem as TreeViewItem;
                item.Header = libTreeView.TreeViewHeaderLeft(txtName.Text.Trim(), 
                    AppLib.lib.Program.const_Left_TreeView_Schedule, false, false);
                // Index 0 holds the schedule ID, which StoreID_ToDPT_ID also rewrites in place;
                // index 1 holds the name.
                item.Tag = new object[] { iScheduleID, txtName.Text.Trim(), 2, AppLib.lib.Program.const_Left_TreeView_Schedule };
                // Multilangual
                libTreeView.TV_UpdateRecord(item, txtScheduleID.Text.Trim(), "Schedule");
            }
        }

        /// <summary>
        /// Renames the schedule ID in the database from sID_old to the text in txtScheduleID. It
        /// returns true only when that update reports success, and any exception is logged and
        /// yields false.
        /// </summary>
        bool Update_ScheduleSingleRecord()
        {
            try
            {
                if (clsSQL.Schedule_UpdateSingleRecord(sID_old, "Schedule", txtScheduleID.Text.Trim()))
                {
                    clsFuncs.WriteClientAttendanceLog("Update schedule id",
                        sAuditCaption, 
                        "Schedule ID",
                        "Schedule",
                        sID_old,
                        txtScheduleID.Text.Trim());
                    // sAuditCaption is passed as the caption to later logging and update calls, so
                    // it is rebuilt from the new ID here.
                    sAuditCaption = clsFuncs.PopulateMultilangual(MultilingualConstant.FUNCTION_ATTENDANCE_SCHEDULE) + " - " + txtScheduleID.Text.Trim();
                    iScheduleID = AppLib.lib.clsCommon.ToInt(txtScheduleID.Text.Trim());
                    // This call must come before sID_old is reassigned, because StoreID_ToDPT_ID
                    // passes sID_old to Schedule_UpdateScheduleID as the old ID.
                    StoreID_ToDPT_ID();
                    // From here on the new ID counts as the loaded one, so saving again without
                    // changing it skips the rename branch.
                    sID_old = iScheduleID.ToString();
                    return true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    SystemSettings.FunctionName_SaveSchedule,
                    AppLib.lib.Program.const_Error_Save_Record_To_DB, 
                    ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Passes the new and old IDs to Schedule_UpdateScheduleID, then stores the new ID in
        /// MainWindow.int_ID_TV_Left and in element 0 of the selected node's Tag. That Tag must be
        /// an object array.
        /// </summary>
        void StoreID_ToDPT_ID()
        {
            clsSQL.Schedule_UpdateScheduleID(txtScheduleID.Text.Trim(), sID_old);
            // Convert.ToInt32 throws on text that is not a whole number, and the exception reaches
            // the catch in Update_ScheduleSingleRecord.
            MainWindow.int_ID_TV_Left = Convert.ToInt32(txtScheduleID.Text.Trim());
            ((object[])(MainWindow.tvwDepartment.SelectedItem as TreeViewItem).Tag)[0] = MainWindow.int_ID_TV_Left; // level, ID, name
        }

        #region "Save Steps"
        /// <summary>
        /// Builds a single update string for the general settings from the panel inputs and row 0
        /// of dt, and sends it only when FormatSomeComponents returned some text. Progress step 1
        /// is reported whether or not the save succeeded.
        /// </summary>
        void SaveData_GeneralTab(DoThreadDelegate1 aObject, DataTable dt)
        {
            string sSchedSet = string.Empty;
            string sIOP = string.Empty;
            string sMaxWork = string.Empty;
            string sSepHours = string.Empty;
            string sLastOut = string.Empty;
            string sDoublePunch = string.Empty;

            try
            {
                // The check box is stored as one of two fixed mode strings rather than as a
                // boolean.
                sIOP = chkInOut.IsChecked == true ? "Just In And Out" : "Multi Time";
                // Blank fields fall back to defaults: 12:00 for maximum work, 00:00 for separation
                // and 0 for double punch.
                sMaxWork = txtMaxWorkHours.Text.Trim() == string.Empty ? "12:00" : txtMaxWorkHours.Text.Trim();
                sSepHours = txtSeparationHours.Text.Trim() == string.Empty ? "00:00" : txtSeparationHours.Text.Trim();
                if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    sMaxWork = 
                        clsFuncs.ConvertHHTOHM(sMaxWork);
                    sSepHours = 
                        clsFuncs.ConvertHHTOHM(sSepHours);
                }
                sLastOut = 
                    clsFuncs.ProcessDateTimeFormat(txtLastOut.Text.Trim(), true);
                sDoublePunch = txtDoublePunch.Text.Trim() == string.Empty ? "0" : txtDoublePunch.Text.Trim();
                // Each call receives the new value, the column name, an extra code and the old
                // value from the row. An empty dt makes Rows[0] throw, and the catch below logs
                // it.
                sSchedSet = FormatSomeComponents(sIOP, "IOP", "IP", dt.Rows[0]["IOP"].ToString());
                sSchedSet += FormatSomeComponents(sMaxWork, "MaxWork", "", dt.Rows[0]["MaxWork"].ToString());
                sSchedSet += FormatSomeComponents(sSepHours, "SepHours", "", dt.Rows[0]["SepHours"].ToString());
                sSchedSet += FormatSomeComponents(sLastOut, "LastOut", "", dt.Rows[0]["LastOut"].ToString());
                sSchedSet += FormatSomeComponents(sDoublePunch, "DoublePunch", "", dt.Rows[0]["DoublePunch"].ToString());

                // Empty text means no call returned anything, so no update is sent.
                if (sSchedSet != string.Empty)
                {
                    // Drops the last two characters, left by the final fragment, before the text
                    // goes to Schedule_Settings_UpdateSingleRecord.
                    sSchedSet = sSchedSet.Remove(sSchedSet.Length - 2, 2);
                    clsSQL.Schedule_Settings_UpdateSingleRecord(iScheduleID.ToString(), sSchedSet);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    SystemSettings.FunctionName_SaveSchedule,
                    AppLib.lib.Program.const_Error_Save_Record_To_DB, 
                    ex.ToString());
            }
            // This call sits outside the try, so the bar moves to 1 even after an error.
            UpdateProgress(aObject, 1);
        }

        #endregion

    }
}
