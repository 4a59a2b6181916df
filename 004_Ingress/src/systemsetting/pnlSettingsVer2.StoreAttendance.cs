/*
 * Saves the attendance tab by comparing each control with the value it had when loaded and writing
 * only what changed. The day types go first, through the StoreSingleDayType helpers, any of which
 * can stop the whole save by returning false. Next, the runtime wage values are copied from the
 * editors. Then the absent text, payroll cycle, start date, pay-class display, edited-data option
 * and default payroll each go through the same steps: compare with the o_ value, write with
 * UpdateSystemSettings, set the runtime setting, then log an audit entry. A failed write returns
 * false at once, but nothing written before it is undone. The ref flag gathers whether a restart
 * is needed and decides the prompt at the end.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.systemsetting
{
    public partial class pnlSettingsVer2 : UserControl
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this method into its callers, so it always runs
        /// in its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected bool Store_Attendance(ref bool bResetAutoDownloadOrGenerate)
        {
            // Each day type goes through color, name, the three wage values and the
            // include-in-total flag in that order. Rows 0 to 3 of dtAttendance are workday,
            // restday, offday and holiday, and columns 0 to 3 hold the stored work-hour, OT,
            // diff-OT and include values that each new entry is compared against.
            if (StoreSingleDayType_Color(cboColor_Working.SelectedIndex, AppLib.lib.clsConst.SingleDayType_Workday, ref MainWindow.gColorWorkday) == false) return false;
            // Only the workday block stores a day range.
            if (StoreSingleDayType_DayRange(cboDay_Working.SelectedIndex) == false) return false;
            // The last argument is the day type's enum name as text, "Workday" here.
            if (StoreSingleDayType_Name(txtName_Working.Text, AppLib.lib.clsConst.SingleDayType_Workday, ref MainWindow.gContentWorkday, AttendanceDayType.Workday.ToString()) == false) return false;
            // Row 0, column 0 of dtAttendance is the stored workday work-hour value that txtW_Work
            // is compared with. Each read of dtAttendance copies the day-type table again.
            if (StoreSingleDayType(dtAttendance.Rows[0][0].ToString(), txtW_Work.Value, AppLib.lib.clsConst.SingleDayType_Workday, "SetWorkdayWorkHour", "MainWindow.gWorkday_Wages_WorkHour = ") == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[0][1].ToString(), txtW_OT.Value, AppLib.lib.clsConst.SingleDayType_Workday, "SetWorkdayOTHour", "MainWindow.gWorkday_Wages_OTHour = ") == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[0][2].ToString(), txtW_DiffOT.Value, AppLib.lib.clsConst.SingleDayType_Workday, "SetWorkdayDiffOTHour", "MainWindow.gWorkday_Wages_DiffOTHour = ") == false) return false;
            // The include-in-total flag is stored as an int, 1 when the box is checked and 0
            // otherwise, so it compares against the stored value as an int too.
            if (StoreSingleDayType(AppLib.lib.clsCommon.ToInt(dtAttendance.Rows[0][3].ToString()), System.Convert.ToInt32(chkW_total.IsChecked), AppLib.lib.clsConst.SingleDayType_Workday, "AttendanceWorkDayIncludeInTotalWorkingDays", "MainWindow.gWorkday_TotalAbsent = ") == false) return false;

            // The restday, offday and holiday blocks repeat the workday steps with their own row
            // of dtAttendance, but without the day range.
            if (StoreSingleDayType_Color(cboColor_Restday.SelectedIndex, AppLib.lib.clsConst.SingleDayType_Restday, ref MainWindow.gColorRestday) == false) return false;
            if (StoreSingleDayType_Name(txtName_Restday.Text, AppLib.lib.clsConst.SingleDayType_Restday, ref MainWindow.gContentRestday, AttendanceDayType.Restday.ToString()) == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[1][0].ToString(), txtR_Work.Value, AppLib.lib.clsConst.SingleDayType_Restday, "SetRestdayWorkHour", "gRestday_Wages_WorkHour = ") == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[1][1].ToString(), txtR_OT.Value, AppLib.lib.clsConst.SingleDayType_Restday, "SetRestdayOTHour", "gRestday_Wages_OTHour = ") == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[1][2].ToString(), txtR_DiffOT.Value, AppLib.lib.clsConst.SingleDayType_Restday, "SetRestdayDiffOTHour", "gRestday_Wages_DiffOTHour = ") == false) return false;
            // As in the workday line, a checked box gives Convert.ToInt32(true) = 1. An unset
            // IsChecked boxes to null, and Convert.ToInt32 returns 0 for null, so it counts as
            // unchecked. A stored "Y" arrives as "1" through dtAttendance.
            if (StoreSingleDayType(AppLib.lib.clsCommon.ToInt(dtAttendance.Rows[1][3].ToString()), System.Convert.ToInt32(chkR_total.IsChecked), AppLib.lib.clsConst.SingleDayType_Restday, "AttendanceRestDayIncludeInTotalWorkingDays", "MainWindow.gRestday_TotalAbsent = ") == false) return false;

            if (StoreSingleDayType_Color(cboColor_Offday.SelectedIndex, AppLib.lib.clsConst.SingleDayType_Offday, ref MainWindow.gColorOffday) == false) return false;
            if (StoreSingleDayType_Name(txtName_Offday.Text, AppLib.lib.clsConst.SingleDayType_Offday, ref MainWindow.gContentOffday, AttendanceDayType.Offday.ToString()) == false) return false;
            // Row 2 holds the offday values.
            if (StoreSingleDayType(dtAttendance.Rows[2][0].ToString(), txtO_Work.Value, AppLib.lib.clsConst.SingleDayType_Offday, "SetOffdayWorkHour", "MainWindow.gOffday_Wages_WorkHour = ") == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[2][1].ToString(), txtO_OT.Value, AppLib.lib.clsConst.SingleDayType_Offday, "SetOffdayOTHour", "gOffday_Wages_OTHour = ") == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[2][2].ToString(), txtO_DiffOT.Value, AppLib.lib.clsConst.SingleDayType_Offday, "SetOffdayDiffOTHour", "MainWindow.gOffday_Wages_DiffOTHour = ") == false) return false;
            if (StoreSingleDayType(AppLib.lib.clsCommon.ToInt(dtAttendance.Rows[2][3].ToString()), System.Convert.ToInt32(chkO_total.IsChecked), AppLib.lib.clsConst.SingleDayType_Offday, "AttendanceOffDayIncludeInTotalWorkingDays", "MainWindow.gOffday_TotalAbsent = ") == false) return false;

            if (StoreSingleDayType_Color(cboColor_Holiday.SelectedIndex, AppLib.lib.clsConst.SingleDayType_Holiday, ref MainWindow.gColorHoliday) == false) return false;
            if (StoreSingleDayType_Name(txtName_Holiday.Text, AppLib.lib.clsConst.SingleDayType_Holiday, ref MainWindow.gContentHoliday, AttendanceDayType.Holiday.ToString()) == false) return false;
            // Row 3 holds the holiday values, so dtAttendance must have at least four rows or
            // these reads throw.
            if (StoreSingleDayType(dtAttendance.Rows[3][0].ToString(), txtH_Work.Value, AppLib.lib.clsConst.SingleDayType_Holiday, "SetHolidayWorkHour", "MainWindow.gHoliday_Wages_WorkHour = ") == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[3][1].ToString(), txtH_OT.Value, AppLib.lib.clsConst.SingleDayType_Holiday, "SetHolidayOTHour", "MainWindow.gHoliday_Wages_OTHour = ") == false) return false;
            if (StoreSingleDayType(dtAttendance.Rows[3][2].ToString(), txtH_DiffOT.Value, AppLib.lib.clsConst.SingleDayType_Holiday, "SetHolidayDiffOTHour", "MainWindow.gHoliday_Wages_DiffOTHour = ") == false) return false;
            if (StoreSingleDayType(AppLib.lib.clsCommon.ToInt(dtAttendance.Rows[3][3].ToString()), System.Convert.ToInt32(chkH_total.IsChecked), AppLib.lib.clsConst.SingleDayType_Holiday, "AttendanceHolidayIncludeInTotalWorkingDays", "MainWindow.gHoliday_TotalAbsent = ") == false) return false;

            // Leave and false-log only have a colour here, with no name, wages or total flag.
            if (StoreSingleDayType_Color(cboColor_LeaveType.SelectedIndex, AppLib.lib.clsConst.SingleDayType_Leave, ref MainWindow.gColorLeaveType) == false) return false;
            // The false-log colour goes through its own helper, StoreFalseLog_Color, rather than
            // StoreSingleDayType_Color.
            if (StoreFalseLog_Color(cboColor_FalseLog.SelectedIndex, AppLib.lib.clsConst.SingleDayType_FalseLog, ref MainWindow.gColorFalseLog) == false) return false;

            // The in-memory wage values are refreshed only once all the store calls above have
            // gone through, so an early return leaves them at their old values.
            MainWindow.gWorkday_Wages_WorkHour = AppLib.lib.clsCommon.ToInt(txtW_Work.Value);
            MainWindow.gWorkday_Wages_OTHour = AppLib.lib.clsCommon.ToInt(txtW_OT.Value);
            MainWindow.gWorkday_Wages_DiffOTHour = AppLib.lib.clsCommon.ToInt(txtW_DiffOT.Value);

            MainWindow.gRestday_Wages_WorkHour = AppLib.lib.clsCommon.ToInt(txtR_Work.Value);
            MainWindow.gRestday_Wages_OTHour = AppLib.lib.clsCommon.ToInt(txtR_OT.Value);
            MainWindow.gRestday_Wages_DiffOTHour = AppLib.lib.clsCommon.ToInt(txtR_DiffOT.Value);

            MainWindow.gOffday_Wages_WorkHour = AppLib.lib.clsCommon.ToInt(txtO_Work.Value);
            MainWindow.gOffday_Wages_OTHour = AppLib.lib.clsCommon.ToInt(txtO_OT.Value);
            MainWindow.gOffday_Wages_DiffOTHour = AppLib.lib.clsCommon.ToInt(txtO_DiffOT.Value);

            MainWindow.gHoliday_Wages_WorkHour = AppLib.lib.clsCommon.ToInt(txtH_Work.Value);
            MainWindow.gHoliday_Wages_OTHour = AppLib.lib.clsCommon.ToInt(txtH_OT.Value);
            MainWindow.gHoliday_Wages_DiffOTHour = AppLib.lib.clsCommon.ToInt(txtH_DiffOT.Value);

            // Store Absent
            string tempContentAbsent = txtName_Absent.Text.Trim();

            // Compared without case and after trimming, so "absent" against "Absent" is no change
            // and nothing is written.
            if (o_ContentAbsent.Equals(tempContentAbsent, StringComparison.InvariantCultureIgnoreCase) == false)
            {
                // The text was trimmed before both the comparison and the write, so " Absent " is
                // stored as "Absent". This check against the translated default is exact and
                // case-sensitive: if the default is "Absent", typing "ABSENT" is stored as typed
                // rather than as an empty string.
                string strDefaultAbsent = AppLib.lib.clsFuncs.PopulateMultilangual("Absent");
                // When the text equals the translated default, an empty string is stored in place
                // of the text. The runtime setting still takes the displayed text either way.
                if (strDefaultAbsent == tempContentAbsent) // default
                {
                    if (AppLib.lib.clsFuncs.UpdateSystemSettings(SystemSetting.str_ContentAbsent, ""))
                    {
                        // MainWindow.selectedNode.Tag must be an object[] with at least two items,
                        // or the cast or index throws after the setting has already been written.
                        // The audit entry logs both the old text and the new text.
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Setting.ToString(),
                            "Store_Attendance", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Absent", o_ContentAbsent, tempContentAbsent,
                            "Store Absent (" + SystemSetting.str_ContentAbsent + ")");
                        AppLib.IngressLib.SystemSettings.ContentAbsent = tempContentAbsent;
                    }
                    else return false;
                }
                else // not default
                {
                    // Any text other than the default is stored exactly as trimmed, case included.
                    if (AppLib.lib.clsFuncs.UpdateSystemSettings(SystemSetting.str_ContentAbsent, tempContentAbsent))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Setting.ToString(),
                            "Store_Attendance", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "Absent", o_ContentAbsent, tempContentAbsent,
                            "Store Absent (" + SystemSetting.str_ContentAbsent + ")");
                        AppLib.IngressLib.SystemSettings.ContentAbsent = tempContentAbsent;
                    }
                    else return false;
                }
            }

            // Store Payroll Cycle
            int payrollCycle = cboPayrollCycle.SelectedIndex + 1;
            // Combo index 0 becomes cycle 1. With no selection, index -1 gives 0, which is
            // compared and stored like any other value.
            if (o_PayrollCycle != payrollCycle)
            {
                // If this write fails, the save ends with the cycle unchanged in memory, but the
                // day types and the absent text written above stay saved.
                if (AppLib.lib.clsFuncs.UpdateSystemSettings(SystemSetting.str_PayrollCycle, payrollCycle.ToString()))
                {
                    // Both the stored setting and the runtime enum come from the same text, so
                    // database and memory agree.
                    AppLib.IngressLib.SystemSettings.PayrollCycle = AppLib.lib.clsFuncs.GetEnum_PayrollCycle(payrollCycle.ToString());
                    // Changing the cycle, start date, pay-class display or edited-data option sets
                    // the restart flag. Changing the default payroll does not.
                    bResetAutoDownloadOrGenerate = true;
                    // The audit entry logs cycle names from GetPayrollCycleNameByIndex rather than
                    // the raw numbers.
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Setting.ToString(),
                        "Store_Attendance", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Payroll Cycle", AppLib.lib.clsFuncs.GetPayrollCycleNameByIndex(o_PayrollCycle), AppLib.lib.clsFuncs.GetPayrollCycleNameByIndex(payrollCycle),
                        "Store Payroll Cycle (" + SystemSetting.str_PayrollCycle + ")");
                }
                else return false;
            }

            // Stays empty when the picker shows nothing.
            string payrollStartDate = string.Empty;
            // A blank picker stores an empty string, which clears the start date.
            if (txtPayrollStartDate.DisplayDateTime != "")
                payrollStartDate = AppLib.lib.clsCommon.ToDate(txtPayrollStartDate.DateTime);

            // Both sides are text, so ToDate must produce the same format as the stored value;
            // otherwise an unchanged date counts as a change and is written again.
            if (o_PayrollStartDate != payrollStartDate)
            {
                if (AppLib.lib.clsFuncs.UpdateSystemSettings(SystemSetting.str_PayrollDate, payrollStartDate))
                {
                    bResetAutoDownloadOrGenerate = true;
                    AppLib.IngressLib.SystemSettings.PayrollDate = payrollStartDate;
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Setting.ToString(),
                        "Store_Attendance", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Payroll Start Date", o_PayrollStartDate, payrollStartDate, "Store Payroll Date (" + SystemSetting.str_PayrollDate + ")");
                }
                else return false;
            }

            // Only a true IsChecked gives the Yes constant, so an unset box counts as No.
            string ShowPayClassSetting = chkShowPayClassSetting.IsChecked == true ?
                AppLib.Constant.AnswerYes : AppLib.Constant.AnswerNo;

            // Compared with the loaded fdClassSetting, so the loaded value must use the same
            // Yes/No constants to avoid a false change.
            if (o_ShowPayClassControl != ShowPayClassSetting)
            {
                if (AppLib.lib.clsFuncs.UpdateSystemSettings(SystemSetting.str_ShowPayClass, ShowPayClassSetting))
                {
                    AppLib.IngressLib.SystemSettings.ShowPayClass = ShowPayClassSetting;
                    bResetAutoDownloadOrGenerate = true;
                    // Refreshes the pay-class controls straight away, without waiting for a
                    // restart.
                    MainWindow.ShowPayClassControl();
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Setting.ToString(),
                        "Store_Attendance", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Payclass Settings (" + SystemSetting.str_ShowPayClass + ")", GetYesNoDesc(o_ShowPayClassControl),
                        GetYesNoDesc(ShowPayClassSetting), "Store Payclass Settings (" + SystemSetting.str_ShowPayClass + ")");
                }
                else return false;
            }

            string AcceptEditedData = chkAcceptEditedData.IsChecked == true ?
                AppLib.Constant.AnswerYes : AppLib.Constant.AnswerNo;

            if (o_AcceptEditedData != AcceptEditedData)
            {
                if (AppLib.lib.clsFuncs.UpdateSystemSettings(SystemSetting.str_EditedData, AcceptEditedData))
                {
                    // The runtime setting is a bool, true only for the Yes constant.
                    AppLib.IngressLib.SystemSettings.IsEditedDataAsOriginalClocking =
                        AcceptEditedData == AppLib.Constant.AnswerYes ? true : false;

                    bResetAutoDownloadOrGenerate = true;
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Setting.ToString(),
                        "Store_Attendance", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Accept Edited Data (" + SystemSetting.str_EditedData + ")", GetYesNoDesc(o_AcceptEditedData),
                        GetYesNoDesc(AcceptEditedData), "Store Edited Data (" + SystemSetting.str_EditedData + ")");
                }
                else return false;
            }

            // This check runs after the start date has already been stored. If it fails, the false
            // return comes after a blank date has been saved and the options above it have been
            // committed.
            if (AppLib.lib.clsFuncs.IsRosterDiffOvertimeUsingBiweekly())
            {
                // Only the picker's display text is checked: in biweekly diff-OT mode, an empty
                // display blocks the rest of the save.
                if (txtPayrollStartDate.DisplayDateTime == "")
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Payroll cycle start date needed to be store in fortnight based diff.OT mode!"),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // bPayrollStartDateChanged is set elsewhere and is not tied to the comparison done
            // above.
            if (bPayrollStartDateChanged)
            {
                // The message only recommends recomputation; nothing is recomputed here, and the
                // save goes on.
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Payroll cycle start date changed!\n\nRecommended to run Payroll data re-computation after this (right click on \"Payroll Report\"-> Recompute All Payroll Data)"),
                                AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // Default Payroll
            string defaultPayroll = cboDefaultPayroll.EditValue.ToString();
            // The default payroll is compared and stored as the editor's string, and the runtime
            // setting holds the same value converted to an int.
            if (o_DefaultPayroll != defaultPayroll)
            {
                // defaultPayroll came from EditValue.ToString(), which throws
                // NullReferenceException when EditValue is null, before this comparison is ever
                // reached.
                if (AppLib.lib.clsFuncs.UpdateSystemSettings(SystemSetting.str_DefaultPayroll, defaultPayroll))
                {
                    AppLib.IngressLib.SystemSettings.DefaultPayroll = AppLib.lib.clsCommon.ToInt(defaultPayroll);
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Setting.ToString(),
                        "Store_Attendance", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "Default Payroll (" + SystemSetting.str_DefaultPayroll + ")", o_DefaultPayroll, defaultPayroll,
                        "Store Default Payroll (" + SystemSetting.str_DefaultPayroll + ")");
                }
                else return false;
            }

            // The restart prompt is only shown for the Ingress software type. Other types keep the
            // changed settings without any prompt.
            if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Ingress)
            {
                // The flag is never set back to false here, so a true passed in by the caller
                // brings up the prompt even when nothing in this tab changed.
                if (bResetAutoDownloadOrGenerate)
                {
                    if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Software need to restart for the services & server to apply the above setting!\n\nContinue?\n\n"),
                                    AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // Restarting the services is the user's choice. Answering No still returns
                        // true with every setting already saved.
                        AppLib.Data.Function.restartServices();
                    }
                }
            }
            // true means every write that was needed went through; it does not tell the caller
            // whether anything changed.
            return true;
        }
    }
}
