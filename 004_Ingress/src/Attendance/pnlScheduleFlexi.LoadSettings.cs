/*
 * Fills the flexi-schedule panel's settings controls from one of two sources, chosen by the pay
 * class combo. When a nonzero pay class is selected, the per-punch rounding, device, flexi break,
 * rounding-flag, pair and work-code settings come from the stored schedule settings row, but only
 * while IsLoading is set. All work, overtime and break rules then come from the PayClass object at
 * the given index of the combo's item list. With no pay class, every control is filled from the
 * schedule settings row. Both paths show zero, "00:00" or -1 values as empty text, apply the
 * system hour and time display formats, and set the enabled state of dependent fields together
 * with their checkboxes. IsLoading is shared state that this method clears, so in the pay class
 * path the schedule row is read once until something sets IsLoading again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.model;
using AppLib.lib;
using System.Data;
using System.Windows.Threading;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class pnlScheduleFlexi : UserControl
    {
        /// <summary>
        /// index is a position in the List&lt;PayClass&gt; bound to cboPayClass, and is used only
        /// when a pay class is selected. The method returns nothing: its result is the state it
        /// writes into the panel's text boxes, combos and checkboxes.
        /// </summary>
        private void LoadPayClassSettings(int index)
        {
            // The path is chosen by converting the pay class combo's edit value with
            // clsCommon.ToInt. A value that converts to 3 takes the pay class path, and one that
            // converts to 0 falls to the else path, which reads every setting from the schedule
            // row.
            if (clsCommon.ToInt(cboPayClass.EditValue.ToString()) != 0)
            {
                // Only the first call after IsLoading is set restores the schedule's own per-punch
                // settings. Later calls, such as after a different pay class is picked, skip this
                // block, so those controls keep whatever they currently show and only the
                // pay-class-derived fields below are replaced.
                if (IsLoading)
                {
                    // The settings are fetched by the schedule ID as a string, and the using block
                    // disposes the table when the block ends. Only row 0 is read, so any extra
                    // rows are ignored.
                    using (DataTable oDataTable = clsSQL.Schedule_GetScheduleSettings(ID.ToString()))
                    {
                        // An empty result leaves every control in this block unchanged.
                        if (oDataTable.Rows.Count > 0)
                        {
                            // The rounding minute fields use a string compare, so a stored "0"
                            // becomes empty text and anything else is shown as stored. For example
                            // "15" shows as "15", "0" shows as blank, and "00" would still show as
                            // "00".
                            txtRoundIn.Text = oDataTable.Rows[0]["RoundInMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundInMinute"].ToString();
                            txtRoundBreak.Text = oDataTable.Rows[0]["RoundBreakMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundBreakMinute"].ToString();
                            txtRoundResume.Text = oDataTable.Rows[0]["RoundResumeMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundResumeMinute"].ToString();
                            txtRoundOut.Text = oDataTable.Rows[0]["RoundOutMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundOutMinute"].ToString();
                            txtRoundOT.Text = oDataTable.Rows[0]["RoundOTMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundOTMinute"].ToString();
                            txtRoundDone.Text = oDataTable.Rows[0]["RoundDoneMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundDoneMinute"].ToString();

                            // The rounding mode combos receive the raw stored string as their
                            // EditValue, with no conversion or zero check.
                            cboRoundIn.EditValue = oDataTable.Rows[0]["RoundIn"].ToString();
                            cboRoundBreak.EditValue = oDataTable.Rows[0]["RoundBreak"].ToString();
                            cboRoundResume.EditValue = oDataTable.Rows[0]["RoundResume"].ToString();
                            cboRoundOut.EditValue = oDataTable.Rows[0]["RoundOut"].ToString();
                            cboRoundOT.EditValue = oDataTable.Rows[0]["RoundOT"].ToString();
                            cboRoundDone.EditValue = oDataTable.Rows[0]["RoundDone"].ToString();

                            // Each punch type's device combo is given its stored device string
                            // through GetDevice before the zone checks below run.
                            cboDeviceIn.GetDevice(oDataTable.Rows[0]["DeviceIn"].ToString(), 1);
                            cboDeviceBreak.GetDevice(oDataTable.Rows[0]["DeviceBreak"].ToString(), 1);
                            cboDeviceResume.GetDevice(oDataTable.Rows[0]["DeviceResume"].ToString(), 1);
                            cboDeviceOut.GetDevice(oDataTable.Rows[0]["DeviceOut"].ToString(), 1);
                            cboDeviceOT.GetDevice(oDataTable.Rows[0]["DeviceOT"].ToString(), 1);
                            cboDeviceDone.GetDevice(oDataTable.Rows[0]["DeviceDone"].ToString(), 1);

                            // A zone flag of "1" checks the combo's header and overwrites its text
                            // with the localized "$Attendance.All$" label. Because this runs after
                            // GetDevice, it is the last write to that combo's text in this method.
                            // Any other flag value leaves the combo as GetDevice set it.
                            if (oDataTable.Rows[0]["DeviceIn_Zone"].ToString() == "1")
                            {
                                cboDeviceIn.SetHeaderChecked(true);
                                cboDeviceIn.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                            }
                            if (oDataTable.Rows[0]["DeviceBreak_Zone"].ToString() == "1")
                            {
                                cboDeviceBreak.SetHeaderChecked(true);
                                cboDeviceBreak.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                            }
                            if (oDataTable.Rows[0]["DeviceResume_Zone"].ToString() == "1")
                            {
                                cboDeviceResume.SetHeaderChecked(true);
                                cboDeviceResume.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                            }
                            if (oDataTable.Rows[0]["DeviceOut_Zone"].ToString() == "1")
                            {
                                cboDeviceOut.SetHeaderChecked(true);
                                cboDeviceOut.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                            }
                            if (oDataTable.Rows[0]["DeviceOT_Zone"].ToString() == "1")
                            {
                                cboDeviceOT.SetHeaderChecked(true);
                                cboDeviceOT.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                            }
                            if (oDataTable.Rows[0]["DeviceDone_Zone"].ToString() == "1")
                            {
                                cboDeviceDone.SetHeaderChecked(true);
                                cboDeviceDone.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                            }
                            // The flexi break and flexi OT break minutes follow the same rule: "0"
                            // shows as blank.
                            txtFlexiBreak.Text = oDataTable.Rows[0]["FlexiBreak"].ToString() == "0" ? "" : oDataTable.Rows[0]["FlexiBreak"].ToString();
                            txtFlexiOTBreak.Text = oDataTable.Rows[0]["FlexiOTBreak"].ToString() == "0" ? "" : oDataTable.Rows[0]["FlexiOTBreak"].ToString();

                            // Only the exact string "1" checks the box. "0", an empty string or a
                            // DBNull column (whose ToString is empty) leave it unchecked.
                            chkRounding.IsChecked = oDataTable.Rows[0]["Rounding"].ToString() == "1";
                            // The pair combo takes the stored PairID string as its value.
                            cboPairs.EditValue = oDataTable.Rows[0]["PairID"].ToString();
                            chkWorkCode.IsChecked = oDataTable.Rows[0]["isWorkCode"].ToString() == "1" ;
                        }
                    }
                    // IsLoading is cleared after the using block whether or not a row was found,
                    // so even an empty result ends the one-time restore and the next call skips
                    // the read.
                    IsLoading = false;
                }

                // The pay class list comes straight from the combo's ItemsSource. The `as` cast
                // gives null if the source is not a List<PayClass>, and index must be within the
                // list for the lookups below to succeed.
                List<AppLib.model.PayClass> getPayClassList = cboPayClass.ItemsSource as List<AppLib.model.PayClass>;
                // chkInOut follows the pay class's define_in_out value, which is compared as the
                // string "1".
                chkInOut.IsChecked = getPayClassList[index].objPayClass.define_in_out.ToString() == "1";
                // The same-day and next-day limits go through GetTotalShort. In HourMinute mode
                // they are then passed through ConvertHMToHH before display.
                string MaxWorkHours = clsFuncs.GetTotalShort(getPayClassList[index].objPayClass.same_day);
                string SeparationHours = clsFuncs.GetTotalShort(getPayClassList[index].objPayClass.next_day);
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    MaxWorkHours = clsFuncs.ConvertHMToHH(MaxWorkHours);
                    SeparationHours = clsFuncs.ConvertHMToHH(SeparationHours);
                }
                // The "00:00" test runs after any conversion, so a field is blanked only when the
                // final string is exactly "00:00".
                txtMaxWorkHours.Text = MaxWorkHours == "00:00" ? "" : MaxWorkHours;
                txtSeparationHours.Text = SeparationHours == "00:00" ? "" : SeparationHours;
                // A last_out of -1 marks an unset value and becomes empty text. Any other minute
                // count goes through GetTotalHourByMinut. In 12-hour mode the result, including an
                // empty one, is then passed through Convert2400ToAMPM.
                string LastOut = getPayClassList[index].objPayClass.last_out == -1 ? "" : clsFuncs.GetTotalHourByMinut(getPayClassList[index].objPayClass.last_out);
                if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                    LastOut = clsFuncs.Convert2400ToAMPM(LastOut);
                txtLastOut.Text = LastOut;
                // A double_punch of 0 shows as blank, and any other value shows as its number.
                txtDoublePunch.Text = getPayClassList[index].objPayClass.double_punch.ToString() == "0" ? "" : getPayClassList[index].objPayClass.double_punch.ToString();

                // The work, overtime and short rounding minutes come from objPayClassSettings
                // rather than objPayClass, and a zero shows as blank.
                txtRoundWork.Text = getPayClassList[index].objPayClassSettings.round_work_min.ToString() == "0" ? "" : getPayClassList[index].objPayClassSettings.round_work_min.ToString();
                txtRoundOvertime.Text = getPayClassList[index].objPayClassSettings.round_overtime_min.ToString() == "0" ? "" : getPayClassList[index].objPayClassSettings.round_overtime_min.ToString();
                txtRoundShort.Text = getPayClassList[index].objPayClassSettings.round_short_min.ToString() == "0" ? "" : getPayClassList[index].objPayClassSettings.round_short_min.ToString();

                // The matching rounding mode combos get the settings values as strings.
                cboRoundWork.EditValue = getPayClassList[index].objPayClassSettings.round_work.ToString();
                cboRoundOvertime.EditValue = getPayClassList[index].objPayClassSettings.round_overtime.ToString();
                cboRoundShort.EditValue = getPayClassList[index].objPayClassSettings.round_short.ToString();

                string FirstRoundFrom = string.Empty;
                string FirstRoundTo = string.Empty;
                string LastRoundFrom = string.Empty;
                string LastRoundTo = string.Empty;

                // Each of the four rounding window bounds uses the same -1 sentinel as LastOut, so
                // each one is blanked or formatted on its own.
                FirstRoundFrom = getPayClassList[index].objPayClass.first_rounding_from == -1 ? "" : clsFuncs.GetTotalHourByMinut(getPayClassList[index].objPayClass.first_rounding_from);
                FirstRoundTo = getPayClassList[index].objPayClass.first_rounding_to == -1 ? "" : clsFuncs.GetTotalHourByMinut(getPayClassList[index].objPayClass.first_rounding_to);
                LastRoundFrom = getPayClassList[index].objPayClass.last_rounding_from == -1 ? "" : clsFuncs.GetTotalHourByMinut(getPayClassList[index].objPayClass.last_rounding_from);
                LastRoundTo = getPayClassList[index].objPayClass.last_rounding_to == -1 ? "" : clsFuncs.GetTotalHourByMinut(getPayClassList[index].objPayClass.last_rounding_to);
                // The 12-hour conversion runs after the sentinel check, so it sees either an empty
                // string or the formatted time.
                if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                {
                    FirstRoundFrom = clsFuncs.Convert2400ToAMPM(FirstRoundFrom);
                    FirstRoundTo = clsFuncs.Convert2400ToAMPM(FirstRoundTo);
                    LastRoundFrom = clsFuncs.Convert2400ToAMPM(LastRoundFrom);
                    LastRoundTo = clsFuncs.Convert2400ToAMPM(LastRoundTo);
                }
                txtFirstRoundFrom.Text = FirstRoundFrom;
                txtFirstRoundTo.Text = FirstRoundTo;
                txtLastRoundFrom.Text = LastRoundFrom;
                txtLastRoundTo.Text = LastRoundTo;

                // The first and last rounding times follow the same -1 sentinel and 12-hour
                // conversion rule as the rounding window bounds.
                string FirstRound = getPayClassList[index].objPayClass.first_rounding == -1 ? "" : clsFuncs.GetTotalHourByMinut(getPayClassList[index].objPayClass.first_rounding);
                string LastRound = getPayClassList[index].objPayClass.last_rounding == -1 ? "" : clsFuncs.GetTotalHourByMinut(getPayClassList[index].objPayClass.last_rounding);
                if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                {
                    FirstRound = clsFuncs.Convert2400ToAMPM(FirstRound);
                    LastRound = clsFuncs.Convert2400ToAMPM(LastRound);
                }

                txtFirstRound.Text = FirstRound;
                txtLastRound.Text = LastRound;

                // The break flags in this path count "1" as checked.
                chkIgnoreBreak.IsChecked = getPayClassList[index].objPayClassSettings.ignore_break.ToString() == "1";
                // auto_add_break checks the box only when it is 1. The schedule-row path below
                // uses the opposite convention for the AutoAddBreak column.
                if (getPayClassList[index].objPayClassSettings.auto_add_break.ToString() == "1")
                {
                    chkAutoAddBreak.IsChecked = true;
                }
                else
                {
                    chkAutoAddBreak.IsChecked = false;
                }
                chkBreakPaid.IsChecked = getPayClassList[index].objPayClassSettings.break_paid.ToString() == "1";
                chkIncludeBreak.IsChecked = getPayClassList[index].objPayClassSettings.include_break.ToString() == "1";
                chkExcludeBreak.IsChecked = getPayClassList[index].objPayClassSettings.exclude_break.ToString() == "1";

                // The checkbox and SetDeductionFieldsEnabled are set in the same step. This makes
                // the deduction fields' enabled state follow the stored flag directly, rather than
                // depend on anything raised by the property change.
                if (getPayClassList[index].objPayClassSettings.auto_deduction.ToString() == "1")
                {
                    chkAutoDeduction.IsChecked = true;
                    SetDeductionFieldsEnabled(true);
                }
                else
                {
                    chkAutoDeduction.IsChecked = false;
                    SetDeductionFieldsEnabled(false);
                }

                // Automatic addition is handled the same way: the box state and
                // SetAutoAddFieldsEnabled are set together from the auto_addition flag.
                if (getPayClassList[index].objPayClassSettings.auto_addition.ToString() == "1")
                {
                    chkAutoAddition.IsChecked = true;
                    SetAutoAddFieldsEnabled(true);
                }
                else
                {
                    chkAutoAddition.IsChecked = false;
                    SetAutoAddFieldsEnabled(false);
                }

                // A zero duration is mapped straight to "00:00" instead of going through
                // GetTotalShort. This way a zero starts as the same string the blank test below
                // looks for. For example, a deduct_break of 0 gives "00:00", is converted in
                // HourMinute mode, and is blanked if the result is still "00:00".
                string BreakTime = getPayClassList[index].objPayClassSettings.deduct_break == 0 ? "00:00" : clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.deduct_break);
                string DeductBreakFromOT = getPayClassList[index].objPayClassSettings.deduct_break_from_ot == 0 ? "00:00" : clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.deduct_break_from_ot);
                string OvertimeExceed = getPayClassList[index].objPayClassSettings.ot_exceeded == 0 ? "00:00" : clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.ot_exceeded);
                string DeductBreakFromWork = getPayClassList[index].objPayClassSettings.deduct_break_from_work == 0 ? "00:00" : clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.deduct_break_from_work);
                string TotalWorkExceed = getPayClassList[index].objPayClassSettings.work_exceeded == 0 ? "00:00" : clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.work_exceeded);
                string AutoAddTime = getPayClassList[index].objPayClassSettings.auto_add_time == 0 ? "00:00" : clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.auto_add_time);
                string WorkSurpassed = getPayClassList[index].objPayClassSettings.work_surpassed == 0 ? "00:00" : clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.work_surpassed);
                // In HourMinute display mode, all seven break and threshold durations are passed
                // through ConvertHMToHH before the blank test.
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    BreakTime = clsFuncs.ConvertHMToHH(BreakTime);
                    DeductBreakFromOT = clsFuncs.ConvertHMToHH(DeductBreakFromOT);
                    OvertimeExceed = clsFuncs.ConvertHMToHH(OvertimeExceed);
                    DeductBreakFromWork = clsFuncs.ConvertHMToHH(DeductBreakFromWork);
                    TotalWorkExceed = clsFuncs.ConvertHMToHH(TotalWorkExceed);
                    AutoAddTime = clsFuncs.ConvertHMToHH(AutoAddTime);
                    WorkSurpassed = clsFuncs.ConvertHMToHH(WorkSurpassed);
                }
                // Each duration box is emptied only when its final string equals "00:00".
                txtBreakTime.Text = BreakTime == "00:00" ? "" : BreakTime;
                txtDeductBreakFromOT.Text = DeductBreakFromOT == "00:00" ? "" : DeductBreakFromOT;
                txtOvertimeExceed.Text = OvertimeExceed == "00:00" ? "" : OvertimeExceed;
                txtDeductBreakFromWork.Text = DeductBreakFromWork == "00:00" ? "" : DeductBreakFromWork;
                txtTotalWorkExceed.Text = TotalWorkExceed == "00:00" ? "" : TotalWorkExceed;
                txtAutoAddTime.Text = AutoAddTime == "00:00" ? "" : AutoAddTime;
                txtWorkSurpassed.Text = WorkSurpassed == "00:00" ? "" : WorkSurpassed;
                // A min_ot of 0 shows as blank, using the string form of the value.
                txtMinOT.Text = getPayClassList[index].objPayClassSettings.min_ot.ToString() == "0" ? "" : getPayClassList[index].objPayClassSettings.min_ot.ToString();

                // max_ot, diff_ot and ot_start go through GetTotalShort with no zero shortcut. The
                // ot_start value is the one shown in txtWorkExceeds.
                string MaxOT = clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.max_ot);
                string DifferentialOvertime = clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.diff_ot);
                string workexceeds = clsFuncs.GetTotalShort(getPayClassList[index].objPayClassSettings.ot_start);
                if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    MaxOT = clsFuncs.ConvertHMToHH(MaxOT);
                    DifferentialOvertime = clsFuncs.ConvertHMToHH(DifferentialOvertime);
                    workexceeds = clsFuncs.ConvertHMToHH(workexceeds);
                }
                // As above, these three boxes are blanked only when the converted string is
                // exactly "00:00".
                txtMaxOT.Text = MaxOT == "00:00" ? "" : MaxOT;
                txtDifferentialOvertime.Text = DifferentialOvertime == "00:00" ? "" : DifferentialOvertime;
                txtWorkExceeds.Text = workexceeds == "00:00" ? "" : workexceeds;

                // The six double-time flags are compared with "1". Any other value, including
                // empty, leaves the box unchecked.
                chkDoubleTime.IsChecked = getPayClassList[index].objPayClassSettings.double_time == "1";
                chkDoubleTime_O.IsChecked = getPayClassList[index].objPayClassSettings.double_time_o == "1";
                chkDoubleTime_H.IsChecked = getPayClassList[index].objPayClassSettings.double_time_h == "1";
                chkDoubleIgnore.IsChecked = getPayClassList[index].objPayClassSettings.double_ignore == "1";
                chkDoubleIgnore_O.IsChecked = getPayClassList[index].objPayClassSettings.double_ignore_o == "1";
                chkDoubleIgnore_H.IsChecked = getPayClassList[index].objPayClassSettings.double_ignore_h == "1";
            }
            else
            {
                // With no pay class selected, the schedule row is fetched on every call and
                // supplies every setting. IsLoading is neither tested nor changed on this path.
                using (DataTable oDataTable = clsSQL.Schedule_GetScheduleSettings(ID.ToString()))
                {
                    // If no row comes back, nothing on the panel is changed, including the
                    // pay-class-style fields that the other path would fill.
                    if (oDataTable.Rows.Count > 0)
                    {
                        // The per-punch rounding minutes use the same "0" to blank rule as the pay
                        // class path.
                        txtRoundIn.Text = oDataTable.Rows[0]["RoundInMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundInMinute"].ToString();
                        txtRoundBreak.Text = oDataTable.Rows[0]["RoundBreakMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundBreakMinute"].ToString();
                        txtRoundResume.Text = oDataTable.Rows[0]["RoundResumeMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundResumeMinute"].ToString();
                        txtRoundOut.Text = oDataTable.Rows[0]["RoundOutMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundOutMinute"].ToString();
                        txtRoundOT.Text = oDataTable.Rows[0]["RoundOTMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundOTMinute"].ToString();
                        txtRoundDone.Text = oDataTable.Rows[0]["RoundDoneMinute"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundDoneMinute"].ToString();

                        // The rounding mode combos take the raw stored strings.
                        cboRoundIn.EditValue = oDataTable.Rows[0]["RoundIn"].ToString();
                        cboRoundBreak.EditValue = oDataTable.Rows[0]["RoundBreak"].ToString();
                        cboRoundResume.EditValue = oDataTable.Rows[0]["RoundResume"].ToString();
                        cboRoundOut.EditValue = oDataTable.Rows[0]["RoundOut"].ToString();
                        cboRoundOT.EditValue = oDataTable.Rows[0]["RoundOT"].ToString();
                        cboRoundDone.EditValue = oDataTable.Rows[0]["RoundDone"].ToString();

                        // Devices are loaded first so that the zone checks below can overwrite the
                        // combo text with the "All" label.
                        cboDeviceIn.GetDevice(oDataTable.Rows[0]["DeviceIn"].ToString(), 1);
                        cboDeviceBreak.GetDevice(oDataTable.Rows[0]["DeviceBreak"].ToString(), 1);
                        cboDeviceResume.GetDevice(oDataTable.Rows[0]["DeviceResume"].ToString(), 1);
                        cboDeviceOut.GetDevice(oDataTable.Rows[0]["DeviceOut"].ToString(), 1);
                        cboDeviceOT.GetDevice(oDataTable.Rows[0]["DeviceOT"].ToString(), 1);
                        cboDeviceDone.GetDevice(oDataTable.Rows[0]["DeviceDone"].ToString(), 1);

                        // A zone flag of "1" checks the header and sets the localized "All" text,
                        // exactly as in the pay class path.
                        if (oDataTable.Rows[0]["DeviceIn_Zone"].ToString() == "1")
                        {
                            cboDeviceIn.SetHeaderChecked(true);
                            cboDeviceIn.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                        }
                        if (oDataTable.Rows[0]["DeviceBreak_Zone"].ToString() == "1")
                        {
                            cboDeviceBreak.SetHeaderChecked(true);
                            cboDeviceBreak.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                        }
                        if (oDataTable.Rows[0]["DeviceResume_Zone"].ToString() == "1")
                        {
                            cboDeviceResume.SetHeaderChecked(true);
                            cboDeviceResume.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                        }
                        if (oDataTable.Rows[0]["DeviceOut_Zone"].ToString() == "1")
                        {
                            cboDeviceOut.SetHeaderChecked(true);
                            cboDeviceOut.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                        }
                        if (oDataTable.Rows[0]["DeviceOT_Zone"].ToString() == "1")
                        {
                            cboDeviceOT.SetHeaderChecked(true);
                            cboDeviceOT.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                        }
                        if (oDataTable.Rows[0]["DeviceDone_Zone"].ToString() == "1")
                        {
                            cboDeviceDone.SetHeaderChecked(true);
                            cboDeviceDone.cbo.Text = clsFuncs.PopulateMultilangual("$Attendance.All$");
                        }
                        // The flexi break and flexi OT break minutes show "0" as blank.
                        txtFlexiBreak.Text = oDataTable.Rows[0]["FlexiBreak"].ToString() == "0" ? "" : oDataTable.Rows[0]["FlexiBreak"].ToString();
                        txtFlexiOTBreak.Text = oDataTable.Rows[0]["FlexiOTBreak"].ToString() == "0" ? "" : oDataTable.Rows[0]["FlexiOTBreak"].ToString();

                        // Rounding is checked only for the string "1".
                        chkRounding.IsChecked = oDataTable.Rows[0]["Rounding"].ToString() == "1";

                        // Only this path reads the FILO flag. It sets the checkbox and calls
                        // SetFILOFieldsState with the same value, so the dependent fields match
                        // the loaded flag.
                        if (oDataTable.Rows[0]["isFILO"].ToString() == "1")
                        {
                            chkFILO.IsChecked = true;
                            SetFILOFieldsState(true);
                        }
                        else
                        {
                            chkFILO.IsChecked = false;
                            SetFILOFieldsState(false);
                        }

                        // Here the pair and the in/out definition come from the schedule row
                        // instead of from a pay class, and only "1" for DefineInOut checks
                        // chkInOut.
                        cboPairs.EditValue = oDataTable.Rows[0]["PairID"].ToString();
                        if (oDataTable.Rows[0]["DefineInOut"].ToString() == "1")
                            chkInOut.IsChecked = true;
                        else
                            chkInOut.IsChecked = false;

                        // The work code checkbox is set and chkWorkCode_Click is called with the
                        // same bool, so that handler's effect is applied for the loaded value. The
                        // pay class path sets the box without calling it.
                        if (oDataTable.Rows[0]["isWorkCode"].ToString() == "1")
                        {
                            chkWorkCode.IsChecked = true;
                            chkWorkCode_Click(true);
                        }
                        else
                        {
                            chkWorkCode.IsChecked = false;
                            chkWorkCode_Click(false);
                        }
                        // The raw MaxWorkHours string is kept in the maxworkhours field before any
                        // display conversion. For example, a stored "08:30" stays "08:30" in the
                        // field even when HourMinute mode converts the text box value.
                        maxworkhours = oDataTable.Rows[0]["MaxWorkHours"].ToString();

                        // The row already holds hour strings, so unlike the pay class path there
                        // is no GetTotalShort step, only the optional ConvertHMToHH.
                        string MaxWorkHours = oDataTable.Rows[0]["MaxWorkHours"].ToString();
                        string SeparationHours = oDataTable.Rows[0]["SeparationHours"].ToString();
                        if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                        {   
                            MaxWorkHours = clsFuncs.ConvertHMToHH(MaxWorkHours);
                            SeparationHours = clsFuncs.ConvertHMToHH(SeparationHours);
                        }
                        // The blank test again runs after conversion and matches only an exact
                        // "00:00".
                        txtMaxWorkHours.Text = MaxWorkHours == "00:00" ? "" : MaxWorkHours;
                        txtSeparationHours.Text = SeparationHours == "00:00" ? "" : SeparationHours;

                        // LastOut is used as stored, with no -1 sentinel check. Only the 12-hour
                        // conversion is applied.
                        string LastOut = oDataTable.Rows[0]["LastOut"].ToString();
                        if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                            LastOut = clsFuncs.Convert2400ToAMPM(LastOut);
                        txtLastOut.Text = LastOut;
                        // DoublePunch and the work, overtime and short rounding minutes show "0"
                        // as blank.
                        txtDoublePunch.Text = oDataTable.Rows[0]["DoublePunch"].ToString() == "0" ? "" : oDataTable.Rows[0]["DoublePunch"].ToString();
                        txtRoundWork.Text = oDataTable.Rows[0]["RoundWork"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundWork"].ToString();
                        txtRoundOvertime.Text = oDataTable.Rows[0]["RoundOvertime"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundOvertime"].ToString();
                        txtRoundShort.Text = oDataTable.Rows[0]["RoundShort"].ToString() == "0" ? "" : oDataTable.Rows[0]["RoundShort"].ToString();

                        // The *_By_PayClass columns supply the rounding mode combos for work,
                        // overtime and short time.
                        cboRoundWork.EditValue = oDataTable.Rows[0]["RoundWork_By_PayClass"].ToString();
                        cboRoundOvertime.EditValue = oDataTable.Rows[0]["RoundOvertime_By_PayClass"].ToString();
                        cboRoundShort.EditValue = oDataTable.Rows[0]["RoundShort_By_PayClass"].ToString();

                        // The rounding window bounds are read as stored strings. The only change
                        // before display is the 12-hour conversion.
                        string FirstRoundFrom = oDataTable.Rows[0]["FirstRoundFrom"].ToString();
                        string FirstRoundTo = oDataTable.Rows[0]["FirstRoundTo"].ToString();
                        string LastRoundFrom = oDataTable.Rows[0]["LastRoundFrom"].ToString();
                        string LastRoundTo = oDataTable.Rows[0]["LastRoundTo"].ToString();
                        if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                        {
                            FirstRoundFrom = clsFuncs.Convert2400ToAMPM(FirstRoundFrom);
                            FirstRoundTo = clsFuncs.Convert2400ToAMPM(FirstRoundTo);
                            LastRoundFrom = clsFuncs.Convert2400ToAMPM(LastRoundFrom);
                            LastRoundTo = clsFuncs.Convert2400ToAMPM(LastRoundTo);
                        }

                        txtFirstRoundFrom.Text = FirstRoundFrom;
                        txtFirstRoundTo.Text = FirstRoundTo;
                        txtLastRoundFrom.Text = LastRoundFrom;
                        txtLastRoundTo.Text = LastRoundTo;

                        // The first and last rounding times follow the same rule as the window
                        // bounds.
                        string FirstRound = oDataTable.Rows[0]["FirstRound"].ToString();
                        string LastRound = oDataTable.Rows[0]["LastRound"].ToString();
                        if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                        {
                            FirstRound = clsFuncs.Convert2400ToAMPM(FirstRound);
                            LastRound = clsFuncs.Convert2400ToAMPM(LastRound);
                        }
                        
                        txtFirstRound.Text = FirstRound;
                        txtLastRound.Text = LastRound;

                        // IgnoreBreak counts only "1" as checked.
                        if (oDataTable.Rows[0]["IgnoreBreak"].ToString() == "1")
                            chkIgnoreBreak.IsChecked = true;
                        else
                            chkIgnoreBreak.IsChecked = false;

                        // The raw AutoAddBreak string is saved in the breaktime field before being
                        // mapped to the checkbox.
                        breaktime = oDataTable.Rows[0]["AutoAddBreak"].ToString();

                        // On this path a stored "0" checks the box, and any other value, including
                        // "1" or empty, leaves it unchecked. This is the reverse of the pay class
                        // path, where an auto_add_break of 1 checks it.
                        if (oDataTable.Rows[0]["AutoAddBreak"].ToString() == "0")
                        {
                            chkAutoAddBreak.IsChecked = true;
                        }
                        else
                        {
                            chkAutoAddBreak.IsChecked = false;
                        }
                        // BreakPaid uses the same reversed convention: "0" checks the box and
                        // anything else clears it.
                        if (oDataTable.Rows[0]["BreakPaid"].ToString() == "0")
                            chkBreakPaid.IsChecked = true;
                        else
                            chkBreakPaid.IsChecked = false;
                        // IncludeBreak and ExcludeBreak count only "1" as checked.
                        if (oDataTable.Rows[0]["IncludeBreak"].ToString() == "1")
                            chkIncludeBreak.IsChecked = true;
                        else
                            chkIncludeBreak.IsChecked = false;
                        if (oDataTable.Rows[0]["ExcludeBreak"].ToString() == "1")
                            chkExcludeBreak.IsChecked = true;
                        else
                            chkExcludeBreak.IsChecked = false;

                        // The auto deduction checkbox and the deduction fields' enabled state are
                        // set together from the stored flag.
                        if (oDataTable.Rows[0]["AutoDeduction"].ToString() == "1")
                        {
                            chkAutoDeduction.IsChecked = true;
                            SetDeductionFieldsEnabled(true);
                        }
                        else
                        {
                            chkAutoDeduction.IsChecked = false;
                            SetDeductionFieldsEnabled(false); 
                        }

                        // Auto addition is set the same way, with SetAutoAddFieldsEnabled given
                        // the same value as the checkbox.
                        if (oDataTable.Rows[0]["AutoAddition"].ToString() == "1")
                        {
                            chkAutoAddition.IsChecked = true;
                            SetAutoAddFieldsEnabled(true);
                        }
                        else
                        {
                            chkAutoAddition.IsChecked = false;
                            SetAutoAddFieldsEnabled(false);
                        }
     
                        // The break and threshold durations are read as stored strings. They are
                        // converted in HourMinute mode and then blanked if they equal "00:00".
                        string BreakTime = oDataTable.Rows[0]["DeductBreak"].ToString();
                        string DeductBreakFromOT = oDataTable.Rows[0]["DeductBreakFromOT"].ToString();
                        string OvertimeExceed = oDataTable.Rows[0]["OvertimeExceed"].ToString();
                        string DeductBreakFromWork = oDataTable.Rows[0]["DeductBreakFromWork"].ToString();
                        string TotalWorkExceed = oDataTable.Rows[0]["TotalWorkExceed"].ToString();
                        string AutoAddTime = oDataTable.Rows[0]["AutoAddTime"].ToString();
                        string WorkSurpassed = oDataTable.Rows[0]["WorkSurpassed"].ToString();
                        if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                        {
                            BreakTime = clsFuncs.ConvertHMToHH(BreakTime);
                            DeductBreakFromOT = clsFuncs.ConvertHMToHH(DeductBreakFromOT);
                            OvertimeExceed = clsFuncs.ConvertHMToHH(OvertimeExceed);
                            DeductBreakFromWork = clsFuncs.ConvertHMToHH(DeductBreakFromWork);
                            TotalWorkExceed = clsFuncs.ConvertHMToHH(TotalWorkExceed);
                            AutoAddTime = clsFuncs.ConvertHMToHH(AutoAddTime);
                            WorkSurpassed = clsFuncs.ConvertHMToHH(WorkSurpassed);
                        }
                        txtBreakTime.Text = BreakTime == "00:00" ? "" : BreakTime;
                        txtDeductBreakFromOT.Text = DeductBreakFromOT == "00:00" ? "" : DeductBreakFromOT;
                        txtOvertimeExceed.Text = OvertimeExceed == "00:00" ? "" : OvertimeExceed;
                        txtDeductBreakFromWork.Text = DeductBreakFromWork == "00:00" ? "" : DeductBreakFromWork;
                        txtTotalWorkExceed.Text = TotalWorkExceed == "00:00" ? "" : TotalWorkExceed;
                        txtAutoAddTime.Text = AutoAddTime == "00:00" ? "" : AutoAddTime;
                        txtWorkSurpassed.Text = WorkSurpassed == "00:00" ? "" : WorkSurpassed;

                        // MinOT shows "0" as blank.
                        txtMinOT.Text = oDataTable.Rows[0]["MinOT"].ToString() == "0" ? "" : oDataTable.Rows[0]["MinOT"].ToString();

                        // A non-empty MaxOT string loses its last character before conversion, so
                        // "ABCDE" becomes "ABCD". The length check keeps an empty string as it is,
                        // since Remove with a start index of -1 would throw.
                        string MaxOT = oDataTable.Rows[0]["MaxOT"].ToString();
                        if (MaxOT.Length > 0)
                            MaxOT = MaxOT.Remove(MaxOT.Length - 1, 1);

                        // DifferentialOvertime and WorkExceeds are taken as stored, without the
                        // trimming applied to MaxOT.
                        string DifferentialOvertime = oDataTable.Rows[0]["DifferentialOvertime"].ToString();
                        string workexceeds = oDataTable.Rows[0]["WorkExceeds"].ToString();

                        // In HourMinute mode all three overtime strings are passed through
                        // ConvertHMToHH.
                        if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                        {
                            MaxOT = clsFuncs.ConvertHMToHH(MaxOT);
                            DifferentialOvertime = clsFuncs.ConvertHMToHH(DifferentialOvertime);
                            workexceeds = clsFuncs.ConvertHMToHH(workexceeds);
                        }
                        // Each of the three boxes is emptied only when its final string is exactly
                        // "00:00".
                        txtMaxOT.Text = MaxOT == "00:00" ? "" : MaxOT;
                        txtDifferentialOvertime.Text = DifferentialOvertime == "00:00" ? "" : DifferentialOvertime;
                        txtWorkExceeds.Text = workexceeds == "00:00" ? "" : workexceeds;

                        // The six double-time columns count only "1" as checked. Any other value,
                        // including an empty or DBNull column, leaves the box unchecked.
                        chkDoubleTime.IsChecked = oDataTable.Rows[0]["DoubleTime"].ToString() == "1";
                        chkDoubleTime_O.IsChecked = oDataTable.Rows[0]["DoubleTime_O"].ToString() == "1";
                        chkDoubleTime_H.IsChecked = oDataTable.Rows[0]["DoubleTime_H"].ToString() == "1";
                        chkDoubleIgnore.IsChecked = oDataTable.Rows[0]["DoubleIgnore"].ToString() == "1";
                        chkDoubleIgnore_O.IsChecked = oDataTable.Rows[0]["DoubleIgnore_O"].ToString() == "1";
                        chkDoubleIgnore_H.IsChecked = oDataTable.Rows[0]["DoubleIgnore_H"].ToString() == "1";
                    }
                }
            }
        }
    }
}
