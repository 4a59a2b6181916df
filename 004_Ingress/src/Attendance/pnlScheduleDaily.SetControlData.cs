/*
 * Loads the stored settings of the schedule identified by iScheduleID into this panel's controls.
 * Input masks for the eight time-of-day boxes are set first from the 12- or 24-hour system
 * setting. One settings table is then fetched and its first row is copied into text boxes, combos,
 * checkboxes, device pickers and the work/OT radio buttons. Blank or zero values generally become
 * empty text and a flag column equal to "1" becomes a ticked box. Hour and time values come from
 * different columns depending on the hour and time format settings. Two class fields,
 * txtFlexiOTBreakOld and isProcessingCheckBox, are also set here for use elsewhere in the class.
 */
using System;
using System.Data;
using System.Windows.Controls;
using AppLib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleDaily.xaml
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        /// <summary>
        /// Holds no loaded state of its own: every value comes from one settings query, and the
        /// controls keep whatever they showed before for any field this method does not reach.
        /// </summary>
        private void SetControlData()
        {
            // Any exception, such as a missing column or a failed query, stops the copy part-way;
            // controls assigned before the failure keep their new values and the rest keep their
            // old ones, and the error is only logged below.
            try
            {
                // The masks are chosen by the same TimeFormat test that later picks between the
                // 12-hour and 24-hour columns, and they are set before any text is assigned.
                if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                {
                    // The same eight boxes appear in both branches, so a time box added to one
                    // list must also be added to the other or it will keep its previous mask.
                    txtDiffOT_Start.Mask = "hh:mm AA";
                    txtDiffOT_End.Mask = "hh:mm AA";
                    txtFirstRoundFrom.Mask = "hh:mm AA";
                    txtFirstRoundTo.Mask = "hh:mm AA";
                    txtLastRoundFrom.Mask = "hh:mm AA";
                    txtLastRoundTo.Mask = "hh:mm AA";
                    txtFirstRound.Mask = "hh:mm AA";
                    txtLastRound.Mask = "hh:mm AA";
                }
                else
                {
                    // The 24-hour mask has no AM/PM part, matching the raw 24-hour columns
                    // assigned later when Hour12 is off.
                    txtDiffOT_Start.Mask = "HH:mm";
                    txtDiffOT_End.Mask = "HH:mm";
                    txtFirstRoundFrom.Mask = "HH:mm";
                    txtFirstRoundTo.Mask = "HH:mm";
                    txtLastRoundFrom.Mask = "HH:mm";
                    txtLastRoundTo.Mask = "HH:mm";
                    txtFirstRound.Mask = "HH:mm";
                    txtLastRound.Mask = "HH:mm";
                }
                // The ID is passed as text, and the using block disposes the table once the copy
                // ends, including when an exception is thrown inside it.
                using (DataTable dtSettings = AppLib.lib.clsSQL.Schedule_GetScheduleSettings(iScheduleID.ToString()))
                {
                    // Only row 0 is read; if the query returns no rows nothing is changed, so the
                    // panel keeps the values it showed before.
                    if (dtSettings.Rows.Count > 0)
                    {
                        // The blanking test compares strings exactly: a stored 15 shows "15", a
                        // stored 0 shows an empty box, and a database null also gives an empty box
                        // because its ToString is empty; a value such as "0.00" would not be
                        // blanked.
                        txtRoundIn.Text = dtSettings.Rows[0]["RoundIn"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundIn"].ToString();
                        txtRoundBreak.Text = dtSettings.Rows[0]["RoundBreak"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundBreak"].ToString();
                        txtRoundResume.Text = dtSettings.Rows[0]["RoundResume"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundResume"].ToString();
                        txtRoundOut.Text = dtSettings.Rows[0]["RoundOut"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundOut"].ToString();
                        txtRoundOT.Text = dtSettings.Rows[0]["RoundOT"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundOT"].ToString();
                        txtRoundDone.Text = dtSettings.Rows[0]["RoundDone"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundDone"].ToString();
                        // The rounding-type combos receive the raw column text, while the leave
                        // combos further down receive an integer from ToInt.
                        cboRoundIn.EditValue = dtSettings.Rows[0]["RoundInType"].ToString();
                        cboRoundBreak.EditValue = dtSettings.Rows[0]["RoundBreakType"].ToString();
                        cboRoundResume.EditValue = dtSettings.Rows[0]["RoundResumeType"].ToString();
                        cboRoundOut.EditValue = dtSettings.Rows[0]["RoundOutType"].ToString();
                        cboRoundOT.EditValue = dtSettings.Rows[0]["RoundOTType"].ToString();
                        cboRoundDone.EditValue = dtSettings.Rows[0]["RoundDoneType"].ToString();
                        txtGraceIn.Text = dtSettings.Rows[0]["GraceIn"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["GraceIn"].ToString();
                        txtGraceBreak.Text = dtSettings.Rows[0]["GraceBreak"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["GraceBreak"].ToString();
                        txtGraceResume.Text = dtSettings.Rows[0]["GraceResume"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["GraceResume"].ToString();
                        txtGraceOut.Text = dtSettings.Rows[0]["GraceOut"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["GraceOut"].ToString();
                        txtGraceOT.Text = dtSettings.Rows[0]["GraceOT"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["GraceOT"].ToString();
                        txtGraceDone.Text = dtSettings.Rows[0]["GraceDone"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["GraceDone"].ToString();
                        txtFlexiBreak.Text = dtSettings.Rows[0]["FlexiBreak"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["FlexiBreak"].ToString();
                        // The chained assignment stores the displayed text, empty when the column
                        // is "0", in txtFlexiOTBreakOld as well, so that field holds the value as
                        // first loaded.
                        txtFlexiOTBreakOld = txtFlexiOTBreak.Text = dtSettings.Rows[0]["FlexiOTBreak"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["FlexiOTBreak"].ToString();
                        // A flag is ticked only when the column text is exactly "1"; any other
                        // value, including null, sets IsChecked to false rather than leaving it
                        // null.
                        chkExcludeBreak.IsChecked = dtSettings.Rows[0]["ExcludeBreak"].ToString() == "1" ? true : false;
                        chkExcludeOTBreak.IsChecked = dtSettings.Rows[0]["ExcludeOTBreak"].ToString() == "1" ? true : false;
                        // Processing is kept in the isProcessingCheckBox field rather than shown
                        // in a control here.
                        isProcessingCheckBox = dtSettings.Rows[0]["Processing"].ToString() == "1" ? true : false;
                        chkIn.IsChecked = dtSettings.Rows[0]["CaptureIn"].ToString() == "1" ? true : false;
                        chkBreak.IsChecked = dtSettings.Rows[0]["CaptureBreak"].ToString() == "1" ? true : false;
                        chkResume.IsChecked = dtSettings.Rows[0]["CaptureResume"].ToString() == "1" ? true : false;
                        chkOut.IsChecked = dtSettings.Rows[0]["CaptureOut"].ToString() == "1" ? true : false;
                        chkOT.IsChecked = dtSettings.Rows[0]["CaptureOT"].ToString() == "1" ? true : false;
                        chkDone.IsChecked = dtSettings.Rows[0]["CaptureDone"].ToString() == "1" ? true : false;
                        chkIOIn.IsChecked = dtSettings.Rows[0]["AutoIOIn"].ToString() == "1" ? true : false;
                        chkIOBreak.IsChecked = dtSettings.Rows[0]["AutoIOBreak"].ToString() == "1" ? true : false;
                        chkIOResume.IsChecked = dtSettings.Rows[0]["AutoIOResume"].ToString() == "1" ? true : false;
                        chkIOOut.IsChecked = dtSettings.Rows[0]["AutoIOOut"].ToString() == "1" ? true : false;
                        chkIOOT.IsChecked = dtSettings.Rows[0]["AutoIOOT"].ToString() == "1" ? true : false;
                        chkIODone.IsChecked = dtSettings.Rows[0]["AutoIODone"].ToString() == "1" ? true : false;
                        // Each of the six capture device pickers is loaded from its own
                        // device-code column, always with 1 as the second argument.
                        cboDeviceIn.GetDevice(dtSettings.Rows[0]["CaptureInDeviceCode"].ToString(), 1);
                        cboDeviceBreak.GetDevice(dtSettings.Rows[0]["CaptureBreakDeviceCode"].ToString(), 1);
                        cboDeviceResume.GetDevice(dtSettings.Rows[0]["CaptureResumeDeviceCode"].ToString(), 1);
                        cboDeviceOut.GetDevice(dtSettings.Rows[0]["CaptureOutDeviceCode"].ToString(), 1);
                        cboDeviceOT.GetDevice(dtSettings.Rows[0]["CaptureOTDeviceCode"].ToString(), 1);
                        cboDeviceDone.GetDevice(dtSettings.Rows[0]["CaptureDoneDeviceCode"].ToString(), 1);
                        // A device code of "0" selects the header item and replaces the picker's
                        // text with the localized "Sync All"; this runs after GetDevice, so this
                        // text overrides what GetDevice left in the box.
                        if (dtSettings.Rows[0]["CaptureInDeviceCode"].ToString() == "0")
                        {
                            cboDeviceIn.SetHeaderChecked(true);
                            cboDeviceIn.cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Sync All");
                        }
                        if (dtSettings.Rows[0]["CaptureBreakDeviceCode"].ToString() == "0")
                        {
                            cboDeviceBreak.SetHeaderChecked(true);
                            cboDeviceBreak.cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Sync All");
                        }
                        if (dtSettings.Rows[0]["CaptureResumeDeviceCode"].ToString() == "0")
                        {
                            cboDeviceResume.SetHeaderChecked(true);
                            cboDeviceResume.cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Sync All");
                        }
                        if (dtSettings.Rows[0]["CaptureOutDeviceCode"].ToString() == "0")
                        {
                            cboDeviceOut.SetHeaderChecked(true);
                            cboDeviceOut.cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Sync All");
                        }
                        if (dtSettings.Rows[0]["CaptureOTDeviceCode"].ToString() == "0")
                        {
                            cboDeviceOT.SetHeaderChecked(true);
                            cboDeviceOT.cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Sync All");
                        }
                        if (dtSettings.Rows[0]["CaptureDoneDeviceCode"].ToString() == "0")
                        {
                            cboDeviceDone.SetHeaderChecked(true);
                            cboDeviceDone.cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Sync All");
                        }
                        // Unlike the other numeric fields, this value is trimmed before the "0"
                        // test, so surrounding spaces do not stop a zero from being shown as
                        // empty.
                        txtRotationalQualifyMin.Text = dtSettings.Rows[0]["RotationalQualifyMin"].ToString().Trim() == "0" ? string.Empty : dtSettings.Rows[0]["RotationalQualifyMin"].ToString().Trim();
                        // Replacing the latest clocking is enabled only when the rotational
                        // minimum is empty, that is when the stored value was 0, blank or null,
                        // and disabled otherwise.
                        if (string.IsNullOrEmpty(txtRotationalQualifyMin.Text)) EnabledReplaceLatestClocking(true); else EnabledReplaceLatestClocking(false);
                        // ShiftType "1" selects OT and disables the OT-break and OT/done grace
                        // inputs; "0" selects Work and enables them; any other value leaves the
                        // radio buttons and those enabled states as they were.
                        if (dtSettings.Rows[0]["ShiftType"].ToString() == "1")
                        {
                            rdbOT.IsChecked = true;
                            rdbWork.IsChecked = false;
                            chkExcludeOTBreak.IsEnabled = false;
                            txtFlexiOTBreak.IsEnabled = false;
                            txtGraceOT.IsEnabled = false;
                            txtGraceDone.IsEnabled = false;
                        }
                        else if (dtSettings.Rows[0]["ShiftType"].ToString() == "0")
                        {
                            rdbWork.IsChecked = true;
                            rdbOT.IsChecked = false;
                            chkExcludeOTBreak.IsEnabled = true;
                            txtFlexiOTBreak.IsEnabled = true;
                            txtGraceOT.IsEnabled = true;
                            txtGraceDone.IsEnabled = true;
                        }
                        // Each late-in and early-out value is picked by HourFormat: Decimal mode
                        // converts the matching HH column with ConvertHMToHH, otherwise the plain
                        // column is used as is.
                        string strLateInDeduct = string.Empty;
                        string strLateInExceed = string.Empty;
                        string strLateInHour = string.Empty;
                        string strEarlyOutDeduct = string.Empty;
                        string strEarlyOutExceed = string.Empty;
                        string strEarlyOutHour = string.Empty;
                        strLateInDeduct = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["LateInDeductHH"].ToString()) : dtSettings.Rows[0]["LateInDeduct"].ToString();
                        strLateInExceed = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["LateInExceedHH"].ToString()) : dtSettings.Rows[0]["LateInExceed"].ToString();
                        strLateInHour = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["LateInHourHH"].ToString()) : dtSettings.Rows[0]["LateInHour"].ToString();
                        strEarlyOutDeduct = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["EarlyOutDeductHH"].ToString()) : dtSettings.Rows[0]["EarlyOutDeduct"].ToString();
                        strEarlyOutExceed = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["EarlyOutExceedHH"].ToString()) : dtSettings.Rows[0]["EarlyOutExceed"].ToString();
                        strEarlyOutHour = SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["EarlyOutHourHH"].ToString()) : dtSettings.Rows[0]["EarlyOutHour"].ToString();
                        // The "0" test runs after conversion, so in Decimal mode a field is
                        // blanked only when ConvertHMToHH itself returns exactly "0".
                        txtLateInDeduct.Text = strLateInDeduct == "0" ? string.Empty : strLateInDeduct;
                        txtLateInExceed.Text = strLateInExceed == "0" ? string.Empty : strLateInExceed;
                        txtLateInHour.Text = strLateInHour == "0" ? string.Empty : strLateInHour;
                        // ToInt is given the raw cell object, so this combo's EditValue is an
                        // integer, not text like the other combos.
                        cboLeaveLateIn.EditValue = AppLib.lib.clsCommon.ToInt(dtSettings.Rows[0]["LeaveLateIn"]);
                        txtEarlyOutDeduct.Text = strEarlyOutDeduct == "0" ? string.Empty : strEarlyOutDeduct;
                        txtEarlyOutExceed.Text = strEarlyOutExceed == "0" ? string.Empty : strEarlyOutExceed;
                        txtEarlyOutHour.Text = strEarlyOutHour == "0" ? string.Empty : strEarlyOutHour;
                        cboLeaveEarlyOut.EditValue = AppLib.lib.clsCommon.ToInt(dtSettings.Rows[0]["LeaveEarlyOut"]);
                        txtRoundWork.Text = dtSettings.Rows[0]["RoundWork"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundWork"].ToString();
                        txtRoundOvertime.Text = dtSettings.Rows[0]["RoundOvertime"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundOvertime"].ToString();
                        txtRoundShort.Text = dtSettings.Rows[0]["RoundShort"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["RoundShort"].ToString();
                        cboRoundWork.EditValue = dtSettings.Rows[0]["RoundWorkType"].ToString();
                        cboRoundOvertime.EditValue = dtSettings.Rows[0]["RoundOvertimeType"].ToString();
                        cboRoundShort.EditValue = dtSettings.Rows[0]["RoundShortType"].ToString();
                        // In 12-hour mode the value comes from the separate column with the 12
                        // suffix passed through Convert2400ToAMPM; in 24-hour mode the plain
                        // column is shown directly, and these time fields are never blanked on
                        // "0".
                        txtFirstRoundFrom.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(dtSettings.Rows[0]["FirstRoundFrom12"].ToString()) : dtSettings.Rows[0]["FirstRoundFrom"].ToString();
                        txtFirstRoundTo.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(dtSettings.Rows[0]["FirstRoundTo12"].ToString()) : dtSettings.Rows[0]["FirstRoundTo"].ToString();
                        txtFirstRound.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(dtSettings.Rows[0]["FirstRound12"].ToString()) : dtSettings.Rows[0]["FirstRound"].ToString();
                        txtLastRoundFrom.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(dtSettings.Rows[0]["LastRoundFrom12"].ToString()) : dtSettings.Rows[0]["LastRoundFrom"].ToString();
                        txtLastRoundTo.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(dtSettings.Rows[0]["LastRoundTo12"].ToString()) : dtSettings.Rows[0]["LastRoundTo"].ToString();
                        txtLastRound.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(dtSettings.Rows[0]["LastRound12"].ToString()) : dtSettings.Rows[0]["LastRound"].ToString();
                        chkDeductLunchHalfDay.IsChecked = dtSettings.Rows[0]["DeductLunchHalfDay"].ToString() == "1" ? true : false;
                        chkAutoAddBreak.IsChecked = dtSettings.Rows[0]["AutoAddBreak"].ToString() == "1" ? true : false;
                        chkDeductBreakAuto.IsChecked = dtSettings.Rows[0]["DeductBreakAuto"].ToString() == "1" ? true : false;
                        chkDeductBreak.IsChecked = dtSettings.Rows[0]["DeductBreak"].ToString() == "1" ? true : false;
                        chkIncludeBreak.IsChecked = dtSettings.Rows[0]["IncludeBreak"].ToString() == "1" ? true : false;
                        // IsChecked is a nullable bool, so only a true value counts; when auto-add
                        // is off the auto-deduct option is only dimmed to half opacity and stays
                        // enabled.
                        if (chkAutoAddBreak.IsChecked == true)
                            tblDeductBreakAuto.Opacity = chkDeductBreakAuto.Opacity = 1;
                        else
                            tblDeductBreakAuto.Opacity = chkDeductBreakAuto.Opacity = 0.5;
                        // Here the zero test reads the plain NoofHours column before any
                        // conversion, while the displayed value in Decimal mode comes from
                        // NoofHoursHH, so the blanking decision and the shown text can come from
                        // different columns.
                        txtNoofHours.Text = dtSettings.Rows[0]["NoofHours"].ToString() == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["NoofHoursHH"].ToString()) : dtSettings.Rows[0]["NoofHours"].ToString();
                        txtOvertimeExceed.Text = dtSettings.Rows[0]["OvertimeExceed"].ToString() == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["OvertimeExceedHH"].ToString()) : dtSettings.Rows[0]["OvertimeExceed"].ToString();
                        txtMinOT.Text = dtSettings.Rows[0]["MinOTAfterShift"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["MinOTAfterShift"].ToString();
                        string tempMaxOAfterShift = dtSettings.Rows[0]["MaxOAfterShift"].ToString();
                        // The last character of MaxOAfterShift is dropped before display,
                        // whatever it is; an empty value is kept as it is. The trim happens before any
                        // hour-format conversion, so ConvertHMToHH sees the shortened text.
                        tempMaxOAfterShift = tempMaxOAfterShift.Length > 0 ? tempMaxOAfterShift.Remove(tempMaxOAfterShift.Length - 1, 1) : tempMaxOAfterShift;
                        // In Decimal mode this field converts the already shortened text itself
                        // instead of reading a separate HH column as the other hour fields do.
                        if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal) tempMaxOAfterShift = AppLib.lib.clsFuncs.ConvertHMToHH(tempMaxOAfterShift);
                        // The "0" test sees the text after both the shortening and any conversion,
                        // so a value whose shortened or converted form is exactly "0" is shown
                        // empty.
                        txtMaxOT.Text = tempMaxOAfterShift == "0" ? string.Empty : tempMaxOAfterShift;
                        // The differential OT start and end times follow the same 12/24-hour
                        // column choice as the first and last round times and are not blanked on
                        // "0".
                        txtDiffOT_Start.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(dtSettings.Rows[0]["DiffOTTime_Start12"].ToString()) : dtSettings.Rows[0]["DiffOTTime_Start"].ToString();
                        txtDiffOT_End.Text = SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(dtSettings.Rows[0]["DiffOTTime_End12"].ToString()) : dtSettings.Rows[0]["DiffOTTime_End"].ToString();
                        chkInTime.IsChecked = dtSettings.Rows[0]["InTimeFlag"].ToString() == "1" ? true : false;
                        // The early-time threshold is shown as stored, without any hour-format
                        // conversion, and blanked only when it is exactly "0".
                        txtEarlyTimeExceed.Text = dtSettings.Rows[0]["EarlyTimeExceed"].ToString() == "0" ? string.Empty : dtSettings.Rows[0]["EarlyTimeExceed"].ToString();
                        chkDeductShort.IsChecked = dtSettings.Rows[0]["DeductShort"].ToString() == "1" ? true : false;
                        // As with NoofHours, the zero test reads the plain column while Decimal
                        // mode displays the converted value from the HH column.
                        txtAddOT.Text = dtSettings.Rows[0]["AddOTAfterShift"].ToString() == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["AddOTAfterShiftHH"].ToString()) : dtSettings.Rows[0]["AddOTAfterShift"].ToString();
                        txtAddOTExceed.Text = dtSettings.Rows[0]["AddOTAfterShiftExceed"].ToString() == "0" ? string.Empty : SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal ? AppLib.lib.clsFuncs.ConvertHMToHH(dtSettings.Rows[0]["AddOTAfterShiftExceedHH"].ToString()) : dtSettings.Rows[0]["AddOTAfterShiftExceed"].ToString();
                        // Three double-time flags and three ignore flags cover absent, off-day and
                        // holiday cases, each ticked only on an exact "1".
                        chkDoubleTime.IsChecked = dtSettings.Rows[0]["AbsentDouble"].ToString() == "1" ? true : false;
                        chkDoubleTime_O.IsChecked = dtSettings.Rows[0]["OffDayDouble"].ToString() == "1" ? true : false;
                        chkDoubleTime_H.IsChecked = dtSettings.Rows[0]["HolidayDouble"].ToString() == "1" ? true : false;
                        chkDoubleIgnore.IsChecked = dtSettings.Rows[0]["AbsentIgnore"].ToString() == "1" ? true : false;
                        chkDoubleIgnore_O.IsChecked = dtSettings.Rows[0]["OffDayIgnore"].ToString() == "1" ? true : false;
                        chkDoubleIgnore_H.IsChecked = dtSettings.Rows[0]["HolidayIgnore"].ToString() == "1" ? true : false;
                    }
                }
            }
            catch (Exception Ex)
            {
                // The full exception text is written with the module name and method label;
                // nothing is rethrown, so the caller is not told that loading failed.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlScheduleDaily.SetControlData()", "Fail to SetControlData, Error Message:", Ex.ToString());
            }
        }
    }
}
