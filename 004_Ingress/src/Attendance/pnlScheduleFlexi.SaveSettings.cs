/*
 * Pushes edits from the flexi schedule's break and overtime controls back to the schedule
 * settings, writing only fields that differ from a loaded settings row. UpdateSettings and
 * UpdateSettings1 each read their controls into strings and compare every one against the matching
 * column of dtSettings.Rows[0] through the list-filling CheckControl overload. That overload
 * audits each difference, and the changed column names and values then go out in one update keyed
 * by iScheduleID. After each pass, whether it succeeded or ended in a logged error, the progress
 * bar is set to a fixed step (4, then 5) and pending dispatcher work is drained so the bar can
 * redraw. The other two CheckControl overloads build quoted SQL assignment fragments instead of
 * filling lists.
 */
using AppLib.lib;

using DevExpress.Xpf.Editors;

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleFlexi.xaml
    /// </summary>
    public partial class pnlScheduleFlexi : UserControl
    {
        #region [ Private Methods ]
        /// <summary>
        /// Handles the break, deduction and overtime-limit fields. dtSettings must hold at least
        /// one row with every column read below; an empty table or a missing column throws, is
        /// logged, and nothing is written for this group. The Ev passed in has no effect because
        /// MyInvoke replaces it.
        /// </summary>
        private void UpdateSettings(SetValueDelegate Ev, DataTable dtSettings)
        {
            string ChkIgnoreBreak = string.Empty;
            string ChkAutoAddBreak = string.Empty;
            string ChkBreakPaid = string.Empty;
            string ChkIncludeBreak = string.Empty;
            string ChkExcludeBreak = string.Empty;
            string ChkAutoDeduction = string.Empty;
            string ChkAutoAddition = string.Empty;
            string TxtDeductBreak = string.Empty;
            string TxtBreakTime = string.Empty;
            string TxtCompensate = string.Empty;
            string TxtDeductOT = string.Empty;
            string TxtTSurpass = string.Empty;
            string TxtMOT = string.Empty;
            string TxtAOT = string.Empty;

            try
            {
                // IsChecked is a nullable bool, so an indeterminate (null) box maps to N just like
                // an unchecked one.
                ChkIgnoreBreak = chkIgnoreBreak.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                ChkAutoAddBreak = chkAutoAddBreak.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                ChkBreakPaid = chkBreakPaid.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                ChkIncludeBreak = chkIncludeBreak.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                ChkExcludeBreak = chkExcludeBreak.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                ChkAutoDeduction = chkAutoDeduction.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                ChkAutoAddition = chkAutoAddition.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();

                // Blank or whitespace-only boxes become "0.00", so an empty field is compared and
                // written as zero text instead of an empty string.
                TxtBreakTime = txtBreakTime.Text.Trim() == "" ? "0.00" : txtBreakTime.Text.Trim();
                TxtDeductBreak = txtDeductBreakFromOT.Text.Trim() == "" ? "0.00" : txtDeductBreakFromOT.Text.Trim();
                TxtCompensate = txtOvertimeExceed.Text.Trim() == "" ? "0.00" : txtOvertimeExceed.Text.Trim();
                TxtDeductOT = txtDeductBreakFromWork.Text.Trim() == "" ? "0.00" : txtDeductBreakFromWork.Text.Trim();
                TxtTSurpass = txtTotalWorkExceed.Text.Trim() == "" ? "0.00" : txtTotalWorkExceed.Text.Trim();
                TxtMOT = txtAutoAddTime.Text.Trim() == "" ? "0.00" : txtAutoAddTime.Text.Trim();
                TxtAOT = txtWorkSurpassed.Text.Trim() == "" ? "0.00" : txtWorkSurpassed.Text.Trim();

                // In hour:minute mode every duration goes through ConvertHHTOHM first, so the
                // stored column values are compared against the converted text, not the typed
                // text.
                if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                {
                    TxtBreakTime = AppLib.lib.clsFuncs.ConvertHHTOHM(TxtBreakTime);
                    TxtDeductBreak = AppLib.lib.clsFuncs.ConvertHHTOHM(TxtDeductBreak);
                    TxtCompensate = AppLib.lib.clsFuncs.ConvertHHTOHM(TxtCompensate);
                    TxtDeductOT = AppLib.lib.clsFuncs.ConvertHHTOHM(TxtDeductOT);
                    TxtTSurpass = AppLib.lib.clsFuncs.ConvertHHTOHM(TxtTSurpass);
                    TxtMOT = AppLib.lib.clsFuncs.ConvertHHTOHM(TxtMOT);
                    TxtAOT = AppLib.lib.clsFuncs.ConvertHHTOHM(TxtAOT);
                }
                // Parallel lists: entry i of FieldWhere names the column whose new value is entry
                // i of strValue. CheckControl appends to both together, which keeps them aligned.
                List<string> FieldWhere = new List<string>();
                List<string> strValue = new List<string>();

                // Comparison is plain string equality with the row's text, so typing "1.5" against
                // a stored "1.50" counts as a change and is both logged and written.
                this.CheckControl(ChkIgnoreBreak, "Ignore_Break", "Ignore Breaks", dtSettings.Rows[0]["Ignore_Breaks"].ToString(), FieldWhere, strValue);
                this.CheckControl(ChkAutoAddBreak, "Auto_Add_Break", "Auto Add Break", dtSettings.Rows[0]["Auto_Add_Break"].ToString(), FieldWhere, strValue);
                this.CheckControl(ChkBreakPaid, "Break_Paid", "Break Paid", dtSettings.Rows[0]["Break_Paid"].ToString(), FieldWhere, strValue);
                this.CheckControl(ChkIncludeBreak, "Include_Break", "Include Break", dtSettings.Rows[0]["Include_Break"].ToString(), FieldWhere, strValue);
                this.CheckControl(ChkExcludeBreak, "Exclude_Break", "Exclude Break", dtSettings.Rows[0]["Exclude_Break"].ToString(), FieldWhere, strValue);
                this.CheckControl(ChkAutoDeduction, "Auto_Deduction", "AutoDeduction",
                    dtSettings.Rows[0]["Auto_Deduction"].ToString(), FieldWhere, strValue);
                this.CheckControl(ChkAutoAddition, "Auto_Addition", "Auto Addition", dtSettings.Rows[0]["Auto_Addition"].ToString(), FieldWhere, strValue);
                this.CheckControl(TxtBreakTime, "Break_Time", "Break Time", dtSettings.Rows[0]["Break_Time"].ToString(), FieldWhere, strValue);
                this.CheckControl(TxtDeductBreak, "Ded_break_from_OT", "Deduct Break From OT", dtSettings.Rows[0]["Ded_break_from_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(TxtCompensate, "Compensate_overtime", "Compensate Overtime", dtSettings.Rows[0]["Compensate_overtime"].ToString(), FieldWhere, strValue);
                // The column name passed here is the same column read from dtSettings, so the read
                // and the update go to the same name.
                this.CheckControl(TxtDeductOT, "Deduct_break_from_OT", "Deduct Break From OT", dtSettings.Rows[0]["Deduct_break_from_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(TxtTSurpass, "Total_Surpass_Limit", "Total Surpass Limit", dtSettings.Rows[0]["Total_Surpass_Limit"].ToString(), FieldWhere, strValue);
                this.CheckControl(TxtMOT, "Mandatory_OT", "Mandatory OT", dtSettings.Rows[0]["Mandatory_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(TxtAOT, "Approved_OT", "Approved OT", dtSettings.Rows[0]["Approved_OT"].ToString(), FieldWhere, strValue);

                // When every field matches the loaded row, no database call is made.
                if (FieldWhere.Count > 0)
                {
                    AppLib.lib.clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), FieldWhere, strValue);
                }
            }
            catch (Exception ex)
            {
                // Any failure ends here, and the changes collected so far are dropped because the
                // update is the last step inside the try.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Schedule_LeaveDetail_Settings", "Ingress.Attendance.Schedules_Flexi(UpdateSettingsMethod)", ex.ToString());
            }
            // This call is outside the try, so the bar still reaches step 4 after an error.
            MyInvoke(Ev, 4);
        }

        /// <summary>
        /// Second pass for the overtime thresholds and the double-time and ignore flags. It follows
        /// the same read, compare and write sequence as UpdateSettings against the same settings
        /// row, then moves the bar to step 5.
        /// </summary>
        private void UpdateSettings1(SetValueDelegate Ev, DataTable dtSettings)
        {
            string strAWorkExceeds = string.Empty;
            string strDifferOT = string.Empty;
            string strMinOT = string.Empty;
            string strMaxOT = string.Empty;
            string chkDtAfter = string.Empty;
            string chkOT = string.Empty;
            string chkHalfD = string.Empty;
            string chkIngnore = string.Empty;
            string chkIgnOT = string.Empty;
            string chkIgnPaidHalf = string.Empty;
            try
            {
                strAWorkExceeds = txtWorkExceeds.Text.Trim() == "" ? "0.00" : txtWorkExceeds.Text.Trim();
                strDifferOT = txtDifferentialOvertime.Text.Trim() == "" ? "0.00" : txtDifferentialOvertime.Text.Trim();
                strMinOT = txtMinOT.Text.Trim() == "" ? "0.00" : txtMinOT.Text.Trim();
                strMaxOT = txtMaxOT.Text.Trim() == "" ? "0.00" : txtMaxOT.Text.Trim();

                // Only three of the four durations are converted here; strMinOT is compared and
                // written as typed.
                if (AppLib.IngressLib.SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                {
                    strAWorkExceeds = AppLib.lib.clsFuncs.ConvertHHTOHM(strAWorkExceeds);
                    strDifferOT = AppLib.lib.clsFuncs.ConvertHHTOHM(strDifferOT);
                    strMaxOT = AppLib.lib.clsFuncs.ConvertHHTOHM(strMaxOT);
                }

                // Under a culture whose decimal separator is a comma, commas in the Max OT text
                // become dots before comparing and writing, e.g. "1,5" becomes "1.5". The other
                // fields keep their commas.
                if (AppLib.IngressLib.SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ",")
                    strMaxOT = strMaxOT.Replace(",", ".");

                chkDtAfter = chkDoubleTime.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                chkOT = chkDoubleTime_O.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                chkHalfD = chkDoubleTime_H.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                chkIngnore = chkDoubleIgnore.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                chkIgnOT = chkDoubleIgnore_O.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();
                chkIgnPaidHalf = chkDoubleIgnore_H.IsChecked == true ? AppLib.Flag.Y.ToString() : AppLib.Flag.N.ToString();

                List<string> FieldWhere = new List<string>();
                List<string> strValue = new List<string>();

                // Approved_Wrk_Exceeds_OT is the one column whose stored text CheckControl
                // shortens by a character before comparing.
                this.CheckControl(strAWorkExceeds, "Approved_Wrk_Exceeds_OT", "Approved Working Hour Exceeds OT", dtSettings.Rows[0]["Approved_Wrk_Exceeds_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(strDifferOT, "Difference_OT_Extts_MIn_OT", "Difference OT Exists MinOT", dtSettings.Rows[0]["Difference_OT_Extts_MIn_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(strMinOT, "Min_OT", "Min OT", dtSettings.Rows[0]["Min_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(strMaxOT, "Max_OT", "Max OT", dtSettings.Rows[0]["Max_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(chkDtAfter, "Double_Time_Half_Day", "Double Time Half Day", dtSettings.Rows[0]["Double_Time_Half_Day"].ToString(), FieldWhere, strValue);
                this.CheckControl(chkOT, "Off_Day_OT", "Off Day OT", dtSettings.Rows[0]["Off_Day_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(chkHalfD, "Holiday_OT", "Holiday OT", dtSettings.Rows[0]["Holiday_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(chkIngnore, "Ignore_Double_Time_Half_Day", "Ignore Double Time Half Day", dtSettings.Rows[0]["Ignore_Dbl_Tm_Half_Day"].ToString(), FieldWhere, strValue);
                this.CheckControl(chkIgnOT, "Ignore_Off_Day_OT", "Ignore Off Day OT", dtSettings.Rows[0]["Ignore_Off_Day_OT"].ToString(), FieldWhere, strValue);
                this.CheckControl(chkIgnPaidHalf, "Ignore_Holiday_OT", "Ignore Holiday OT", dtSettings.Rows[0]["Ignore_Holiday_OT"].ToString(), FieldWhere, strValue);

                if (FieldWhere.Count > 0)
                {
                    AppLib.lib.clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), FieldWhere, strValue);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Schedule_OT_Settings", "Ingress.Attendance.Schedules_Flexi(UpdateSettingsMethod1)", ex.ToString());
            }
            // Reached both on success and after a logged error.
            MyInvoke(Ev, 5);
        }

        // Check Modifiy Data
        private string CheckControl(string DefaultValue, string SettingValue)
        {
            // Day-type variant: DefaultValue is the new value and SettingValue the current one. On
            // a difference, both are turned into day-type text for the audit log, and the result
            // is an assignment fragment with single quotes doubled, so ab'c is written as 'ab''c'
            // and null as ''. Equal values return an empty string, which adds nothing when
            // fragments are concatenated.
            if (SettingValue != DefaultValue)
            {
                AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.IngressLib.SystemSettings.ModuleName, sAuditCaption, "Day Type", "Changed ", AppLib.lib.clsFuncs.GetCurrentDayTypeFromDayType(SettingValue), AppLib.lib.clsFuncs.GetCurrentDayTypeFromDayType(DefaultValue));
                return "Day_Type = '" + (DefaultValue ?? string.Empty).Replace("'", "''") + "' , ";
            }
            return string.Empty;
        }
        // Check Modifiy Data
        private string CheckControl(string SettingValue, string Setting, string ModuleName, string Custom)
        {
            // General variant: Setting is the column name, Custom the current value and
            // SettingValue the new one. A difference is audited under the ModuleName label and
            // yields Setting = 'new' , with quotes doubled and null written as an empty literal.
            if (Custom != SettingValue)
            {
                AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.IngressLib.SystemSettings.ModuleName, sAuditCaption, ModuleName, "Changed ", Custom, SettingValue);
                return Setting + " = '" + (SettingValue ?? string.Empty).Replace("'", "''") + "' , ";
            }
            return string.Empty;
        }
        // Check Modifiy Data
        private void CheckControl(string SettingValue, string ColName, string ModuleName, string Custom, List<string> strColName, List<string> strValue)
        {
            // The stored text for this column loses its last character before comparing, e.g.
            // "2.500" becomes "2.50" and then matches a box holding "2.50". An empty stored value
            // makes Remove throw; UpdateSettings1 catches that, so the group is not saved.
            if (ColName == "Approved_Wrk_Exceeds_OT")
            {
                Custom = Custom.Remove(Custom.Length - 1, 1);
            }
            // ModuleName only labels the audit entry, while ColName is the column that gets
            // written. The log receives the old value Custom before the new value SettingValue.
            if (Custom != SettingValue)
            {
                AppLib.lib.clsFuncs.WriteClientAttendanceLog(AppLib.IngressLib.SystemSettings.ModuleName, sAuditCaption, ModuleName, "Changed ", Custom, SettingValue);
                strColName.Add(ColName);
                strValue.Add(SettingValue);
            }
        }

        #endregion

        #region [ Control Methods ]
        // Numeric Decimal OnKeyDown Event
        private void numEdit_OnKeyDown(object sender, KeyEventArgs e)
        {
            // e.Key.ToString() passes the key's enum name, not the typed character: e.g. "D5" for
            // the top-row 5 and "NumPad5" for the keypad 5.
            TreeViewHelpers.ControlInvoker.HandleKeyInput(sender, e.Key.ToString());
        }
        #endregion

        #region [ Private Methods ( DoEvents )]
        private void MyInvoke(SetValueDelegate Ev, int Value)
        {
            // The incoming delegate is discarded and rebuilt around barProgress.SetValue, so the
            // caller's Ev has no effect.
            Ev = new SetValueDelegate(barProgress.SetValue);
            // Invoke runs synchronously on the control's dispatcher. The cast keeps the boxed
            // value a double, which matches the progress bar's value property type.
            this.Dispatcher.Invoke(Ev, DispatcherPriority.Background, new object[] { ProgressBarEdit.ValueProperty, ((double)Value) });
            // Drains queued work so the new bar value can render before the next settings pass
            // starts.
            ProcessPendingEvents();
        }

        private void ProcessPendingEvents()
        {
            // A nested frame keeps the dispatcher pumping inside this call. The
            // Background-priority callback queued next runs only after higher-priority work such
            // as layout, rendering and input, and clearing Continue then lets PushFrame return.
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate
            {
                frame.Continue = false;
                return null;
            }), null);
            // Blocks here, processing dispatcher work, until the callback above clears Continue.
            Dispatcher.PushFrame(frame);
        }
        #endregion
    }
}
