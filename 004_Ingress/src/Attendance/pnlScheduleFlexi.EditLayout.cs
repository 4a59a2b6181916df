/*
 * Switches the flexi schedule panel between two states driven by one flag. When the flag is true,
 * the day-schedule grid columns are locked except those the pairing mode re-opens, while the
 * rounding, device, pair, break, deduction, overtime and info controls become reachable and Apply
 * and Cancel replace Edit. When false, each of the seven grid columns is editable, those settings
 * controls can take neither focus nor clicks, the info fields are disabled and only Edit shows.
 * Many groups also depend on the FILO, work code, auto-break, auto-deduction and auto-addition
 * check boxes and on the pairs combo, so the result depends on their values at the moment of the
 * call.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using VideoOS.Platform;

namespace Ingress.Attendance
{
    partial class pnlScheduleFlexi
    {
        /// <summary>
        /// The true branch locks the grid and opens the settings; the false branch does the
        /// opposite. The grid side uses column AllowEditing, while the settings side toggles
        /// IsTabStop and IsHitTestVisible together, or IsEnabled for the info fields.
        /// </summary>
        private void SetEditLayout(bool bTableReadOnly)
        {
            // Any exception ends the method silently; controls already set keep their new state
            // and the rest keep their old one.
            try
            {
                // All seven columns are locked first, and the checks below then re-open some of
                // them, so those checks must stay after this block.
                if (bTableReadOnly)
                {
                    // readonly style - grdTable/grdDaySchedule
                    grcDayType.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.False;

                    // Example: with the flag true, Pairs set to simple and neither FILO nor work
                    // code checked, only Break and Resume stay editable, while DayType, In, Out,
                    // OT and Done are locked.
                    if (cboPairs.EditValue.ToString() == APPConstants.PNLSCHEDULE.PAIRS_SIMPLE)
                    {
                        grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    }

                    // With FILO or work code checked, Break, Resume, OT and Done are editable
                    // whatever the pairs value. DayType, In and Out stay locked.
                    if (chkFILO.IsChecked == true || chkWorkCode.IsChecked == true)
                    {
                        grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    }
                }
                else
                    // editable style - grdTable/grdDaySchedule
                {
                    // In this state every grid column can be edited, whatever the pairing or FILO
                    // settings.
                    grcDayType.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                }

                // rounding
                txtRoundIn.IsTabStop = txtRoundIn.IsHitTestVisible = (bTableReadOnly);
                // Setting IsTabStop and IsHitTestVisible to false leaves a control visible and not
                // greyed, but it can no longer be reached by Tab or clicked. Each rounding box and
                // combo here simply follows the flag.
                txtRoundBreak.IsTabStop = txtRoundBreak.IsHitTestVisible = (bTableReadOnly);
                txtRoundResume.IsTabStop = txtRoundResume.IsHitTestVisible = (bTableReadOnly);
                txtRoundOut.IsTabStop = txtRoundOut.IsHitTestVisible = (bTableReadOnly);
                txtRoundOT.IsTabStop = txtRoundOT.IsHitTestVisible = (bTableReadOnly);
                txtRoundDone.IsTabStop = txtRoundDone.IsHitTestVisible = (bTableReadOnly);

                cboRoundIn.IsTabStop = cboRoundIn.IsHitTestVisible = (bTableReadOnly);
                cboRoundBreak.IsTabStop = cboRoundBreak.IsHitTestVisible = (bTableReadOnly);
                cboRoundResume.IsTabStop =
                    cboRoundResume.IsHitTestVisible = (bTableReadOnly);
                cboRoundOut.IsTabStop = cboRoundOut.IsHitTestVisible = (bTableReadOnly);
                cboRoundOT.IsTabStop = cboRoundOT.IsHitTestVisible = (bTableReadOnly);
                cboRoundDone.IsTabStop = cboRoundDone.IsHitTestVisible = (bTableReadOnly);

                // The per-punch device combos follow the flag with no other condition.
                cboDeviceIn.IsTabStop = cboDeviceIn.IsHitTestVisible = (bTableReadOnly);
                cboDeviceBreak.IsTabStop = cboDeviceBreak.IsHitTestVisible = (bTableReadOnly);
                cboDeviceResume.IsTabStop =
                    cboDeviceResume.IsHitTestVisible = (bTableReadOnly);
                cboDeviceOut.IsTabStop = cboDeviceOut.IsHitTestVisible = (bTableReadOnly);
                cboDeviceOT.IsTabStop = cboDeviceOT.IsHitTestVisible = (bTableReadOnly);
                cboDeviceDone.IsTabStop = cboDeviceDone.IsHitTestVisible = (bTableReadOnly);

                // Autofill and the rounding toggle follow the flag unconditionally.
                chkAutofill.IsTabStop = chkAutofill.IsHitTestVisible = (bTableReadOnly);
                chkRounding.IsTabStop = chkRounding.IsHitTestVisible = (bTableReadOnly);


                // flexi break
                if (chkWorkCode.IsChecked == true)
                {
                    // Work code is checked first, so it takes precedence over FILO. Both flexi
                    // break fields are closed even when the flag is true.
                    txtFlexiBreak.IsTabStop = txtFlexiBreak.IsHitTestVisible = (false);
                    txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = (false);
                }
                else if (chkFILO.IsChecked == true)
                {
                    // With FILO checked (and work code not), only the flexi break field follows
                    // the flag; the OT break field stays closed.
                    txtFlexiBreak.IsTabStop = txtFlexiBreak.IsHitTestVisible =
                        (bTableReadOnly);
                    txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = (false);
                }
                else if (chkWorkCode.IsChecked == false)
                {
                    // This block runs only when work code is explicitly unchecked. If its
                    // IsChecked is null, no flexi break branch runs and both fields keep their
                    // previous state. A null pairs EditValue would throw here and end the method
                    // through the catch.
                    if (cboPairs.EditValue.ToString() == APPConstants.PNLSCHEDULE.PAIRS_SINGLE)
                    {
                        // In single-pair mode neither flexi break field can be used.
                        txtFlexiBreak.IsTabStop = txtFlexiBreak.IsHitTestVisible = (false);
                        txtFlexiOTBreak.IsTabStop =
                            txtFlexiOTBreak.IsHitTestVisible = (false);
                    }
                    else if (cboPairs.EditValue.ToString() == APPConstants.PNLSCHEDULE.PAIRS_FLEXI)
                    {
                        // Example: with the flag true and Pairs set to flexi, the flexi break
                        // field becomes reachable but the flexi OT break field does not.
                        txtFlexiBreak.IsTabStop = txtFlexiBreak.IsHitTestVisible =
                            (bTableReadOnly);
                        txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = (false);
                    }
                    else
                    {
                        // Any other pairs value, simple included, lets both flexi break fields
                        // follow the flag.
                        txtFlexiBreak.IsTabStop = txtFlexiBreak.IsHitTestVisible =
                            (bTableReadOnly);
                        txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible =
                            (bTableReadOnly);
                    }
                }


                // pair
                chkFILO.IsTabStop = chkFILO.IsHitTestVisible = (bTableReadOnly);
                // The FILO box itself follows the flag. When FILO is checked, it locks the pairs
                // combo, In/Out and work code even when the flag is true.
                if (chkFILO.IsChecked == true)
                {
                    cboPairs.IsTabStop = cboPairs.IsHitTestVisible = (false);
                    chkInOut.IsTabStop = chkInOut.IsHitTestVisible = (false);
                    chkWorkCode.IsTabStop = chkWorkCode.IsHitTestVisible = (false);
                }
                else
                {
                    // Without FILO, the pairing controls follow the flag.
                    cboPairs.IsTabStop = cboPairs.IsHitTestVisible = (bTableReadOnly);
                    chkInOut.IsTabStop = chkInOut.IsHitTestVisible =
                        (bTableReadOnly);
                    chkWorkCode.IsTabStop = chkWorkCode.IsHitTestVisible =
                        (bTableReadOnly);
                }

                // The hour limits and double-punch fields follow the flag unconditionally.
                txtMaxWorkHours.IsTabStop = txtMaxWorkHours.IsHitTestVisible =
                    (bTableReadOnly);
                txtSeparationHours.IsTabStop =
                    txtSeparationHours.IsHitTestVisible = (bTableReadOnly);
                txtLastOut.IsTabStop = txtLastOut.IsHitTestVisible = (bTableReadOnly);
                txtDoublePunch.IsTabStop = txtDoublePunch.IsHitTestVisible = (bTableReadOnly);

                // The work, overtime and short rounding boxes and combos follow the flag with no
                // condition.
                txtRoundWork.IsTabStop =
                    txtRoundWork.IsHitTestVisible = (bTableReadOnly);
                txtRoundOvertime.IsTabStop =
                    txtRoundOvertime.IsHitTestVisible = (bTableReadOnly);
                txtRoundShort.IsTabStop =
                    txtRoundShort.IsHitTestVisible = (bTableReadOnly);

                cboRoundWork.IsTabStop = cboRoundWork.IsHitTestVisible = (bTableReadOnly);
                cboRoundOvertime.IsTabStop =
                    cboRoundOvertime.IsHitTestVisible = (bTableReadOnly);
                cboRoundShort.IsTabStop = cboRoundShort.IsHitTestVisible = (bTableReadOnly);

                // The first and last round range fields and their values follow the flag
                // unconditionally.
                txtFirstRoundFrom.IsTabStop =
                    txtFirstRoundFrom.IsHitTestVisible = (bTableReadOnly);
                txtFirstRoundTo.IsTabStop =
                    txtFirstRoundTo.IsHitTestVisible = (bTableReadOnly);
                txtLastRoundFrom.IsTabStop =
                    txtLastRoundFrom.IsHitTestVisible = (bTableReadOnly);
                txtLastRoundTo.IsTabStop =
                    txtLastRoundTo.IsHitTestVisible = (bTableReadOnly);

                txtFirstRound.IsTabStop = txtFirstRound.IsHitTestVisible =
                    (bTableReadOnly);
                txtLastRound.IsTabStop = txtLastRound.IsHitTestVisible =
                    (bTableReadOnly);

                // In the work code case, only Ignore Break follows the flag; Auto Add Break is
                // turned off.
                if (chkWorkCode.IsChecked == true)
                {
                    chkIgnoreBreak.IsTabStop = chkIgnoreBreak.IsHitTestVisible =
                        (bTableReadOnly);
                    chkAutoAddBreak.IsTabStop = chkAutoAddBreak.IsHitTestVisible = (false);
                    chkBreakPaid.IsTabStop = chkBreakPaid.IsHitTestVisible = (false);
                    chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible = (false);
                    chkExcludeBreak.IsTabStop = chkExcludeBreak.IsHitTestVisible = (false);
                    txtBreakTime.IsTabStop = txtBreakTime.IsHitTestVisible = (false);
                }
                else if (chkFILO.IsChecked == true)
                {
                    // FILO switches off every break-handling control, whatever the flag.
                    chkIgnoreBreak.IsTabStop = chkIgnoreBreak.IsHitTestVisible = (false);
                    chkAutoAddBreak.IsTabStop = chkAutoAddBreak.IsHitTestVisible = (false);
                    chkBreakPaid.IsTabStop = chkBreakPaid.IsHitTestVisible = (false);
                    chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible = (false);
                    chkExcludeBreak.IsTabStop = chkExcludeBreak.IsHitTestVisible = (false);
                    txtBreakTime.IsTabStop = txtBreakTime.IsHitTestVisible = (false);
                }
                else
                {
                    // In the plain case, Ignore Break and Auto Add Break follow the flag.
                    chkIgnoreBreak.IsTabStop = chkIgnoreBreak.IsHitTestVisible =
                        (bTableReadOnly);
                    chkAutoAddBreak.IsTabStop = chkAutoAddBreak.IsHitTestVisible =
                        (bTableReadOnly);
                }

                // Both branches assign the flag to Break Paid, Include, Exclude and Break Time.
                // Because this block runs after the branches above, its values are the ones that
                // remain.
                if (chkAutoAddBreak.IsChecked == true)
                {
                    chkBreakPaid.IsTabStop = chkBreakPaid.IsHitTestVisible =
                        (bTableReadOnly);
                    chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible =
                        (bTableReadOnly);
                    chkExcludeBreak.IsTabStop = chkExcludeBreak.IsHitTestVisible =
                        (bTableReadOnly);
                    txtBreakTime.IsTabStop = txtBreakTime.IsHitTestVisible = (bTableReadOnly);
                }
                else
                {
                    chkBreakPaid.IsTabStop = chkBreakPaid.IsHitTestVisible = (bTableReadOnly);
                    chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible = (bTableReadOnly);
                    chkExcludeBreak.IsTabStop = chkExcludeBreak.IsHitTestVisible = (bTableReadOnly);
                    txtBreakTime.IsTabStop = txtBreakTime.IsHitTestVisible = (bTableReadOnly);
                }

                // Each auto deduction and addition box follows the flag. Its own checked state
                // then decides whether the fields that belong to it open.
                chkAutoDeduction.IsTabStop = chkAutoDeduction.IsHitTestVisible =
                    (bTableReadOnly);
                chkAutoAddition.IsTabStop = chkAutoAddition.IsHitTestVisible =
                    (bTableReadOnly);

                // The four deduction fields follow the flag only while Auto Deduction is checked.
                // Otherwise they are closed even when the flag is true.
                if (chkAutoDeduction.IsChecked == true)
                {
                    txtDeductBreakFromOT.IsTabStop =
                        txtDeductBreakFromOT.IsHitTestVisible = (bTableReadOnly);
                    txtOvertimeExceed.IsTabStop =
                        txtOvertimeExceed.IsHitTestVisible = (bTableReadOnly);
                    txtDeductBreakFromWork.IsTabStop =
                        txtDeductBreakFromWork.IsHitTestVisible = (bTableReadOnly);
                    txtTotalWorkExceed.IsTabStop = txtTotalWorkExceed.IsHitTestVisible =
                        (bTableReadOnly);
                }
                else
                {
                    txtDeductBreakFromOT.IsTabStop =
                        txtDeductBreakFromOT.IsHitTestVisible = (false);
                    txtOvertimeExceed.IsTabStop =
                        txtOvertimeExceed.IsHitTestVisible = (false);
                    txtDeductBreakFromWork.IsTabStop =
                        txtDeductBreakFromWork.IsHitTestVisible = (false);
                    txtTotalWorkExceed.IsTabStop = txtTotalWorkExceed.IsHitTestVisible = (false);
                }

                // The addition time and threshold fields open only when Auto Addition is checked
                // and the flag is true.
                if (chkAutoAddition.IsChecked == true)
                {
                    txtAutoAddTime.IsTabStop = txtAutoAddTime.IsHitTestVisible =
                        (bTableReadOnly);
                    txtWorkSurpassed.IsTabStop = txtWorkSurpassed.IsHitTestVisible =
                        (bTableReadOnly);
                }
                else
                {
                    txtAutoAddTime.IsTabStop = txtAutoAddTime.IsHitTestVisible = (false);
                    txtWorkSurpassed.IsTabStop = txtWorkSurpassed.IsHitTestVisible = (false);
                }


                // overtime
                txtWorkExceeds.IsTabStop = txtWorkExceeds.IsHitTestVisible =
                    (bTableReadOnly);
                // The overtime threshold, differential, min and max fields follow the flag
                // unconditionally.
                txtDifferentialOvertime.IsTabStop =
                    txtDifferentialOvertime.IsHitTestVisible = (bTableReadOnly);

                txtMinOT.IsTabStop = txtMinOT.IsHitTestVisible = (bTableReadOnly);
                txtMaxOT.IsTabStop = txtMaxOT.IsHitTestVisible = (bTableReadOnly);

                // The plain, _O and _H variants of the double time and double ignore boxes each
                // follow the flag with no further condition.
                chkDoubleTime.IsTabStop =
                    chkDoubleTime.IsHitTestVisible = (bTableReadOnly);
                chkDoubleTime_O.IsTabStop = chkDoubleTime_O.IsHitTestVisible = (bTableReadOnly);
                chkDoubleTime_H.IsTabStop = chkDoubleTime_H.IsHitTestVisible = (bTableReadOnly);

                chkDoubleIgnore.IsTabStop = chkDoubleIgnore.IsHitTestVisible = (bTableReadOnly);
                chkDoubleIgnore_O.IsTabStop = chkDoubleIgnore_O.IsHitTestVisible = (bTableReadOnly);
                chkDoubleIgnore_H.IsTabStop = chkDoubleIgnore_H.IsHitTestVisible = (bTableReadOnly);

                //Info
                txtName.IsEnabled = (bTableReadOnly);
                // The info fields use IsEnabled rather than hit-testing, so they appear greyed
                // when the flag is false, unlike the controls above.
                txtDesc.IsEnabled = (bTableReadOnly);
                txtWork.IsEnabled = (bTableReadOnly);
                txtScheduleID.IsEnabled = (bTableReadOnly);
                cboPayClass.IsEnabled = (bTableReadOnly);

                // The buttons mirror the flag: Edit shows in one state, and Apply with Cancel
                // shows in the other.
                if (bTableReadOnly)
                {
                    // Hidden, unlike Collapsed, keeps the button's layout space, so the buttons do
                    // not shift when they swap.
                    btnEdit.Visibility = Visibility.Hidden;
                    btnApply.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                }
                else
                {
                    btnEdit.Visibility = Visibility.Visible;
                    btnApply.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                }
            }
            catch
            {
            }
        }
    }
}
