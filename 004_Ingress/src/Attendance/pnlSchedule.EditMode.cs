/*
 * Switches the schedule panel between a read-only view and an edit mode. EnabledController flips
 * the panel's isEditing flag and the shared AppLib.IngressLib.SystemSettings.IsEditState setting
 * together, after calling SetControlsEditable with the new state. SetControlsEditable sets the
 * editability of the grid columns, text boxes, combo boxes, check boxes, radio buttons and
 * recommend buttons. It also swaps which of the Edit, Apply and Cancel buttons are shown. A few
 * check boxes open for editing only when another control's current value allows it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlSchedule.xaml
    /// </summary>
    public partial class pnlSchedule : UserControl
    {

        /// <summary>
        /// NoInlining tells the JIT to keep this method as a separate call rather than folding it
        /// into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnabledController()
        {
            // Each call inverts the current mode. For example, with isEditing false the controls
            // are unlocked, then isEditing and IsEditState both become true, and the next call
            // reverses all three. The controls are updated before the flags.
            if (isEditing)
            {
                // SetControlsEditable catches its own exceptions, so the two flags below are still
                // updated even if some control assignment failed partway through.
                SetControlsEditable(false);
                isEditing = false;
                // The application-wide setting is kept equal to isEditing, so any code reading
                // IsEditState sees the same mode as this panel.
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                SetControlsEditable(true);
                isEditing = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Parameter a is the target state: true unlocks the inputs and false locks them. Most
        /// controls follow a directly, but several depend on other controls' current values, as
        /// noted below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SetControlsEditable(bool a)
        {
            // The whole body runs inside a try whose catch is empty. If any assignment throws, the
            // remaining controls keep their previous state and the method still returns normally.
            try
            {
                // Grid columns use DevExpress.Utils.DefaultBoolean rather than bool, so the flag
                // is mapped explicitly to True or False for each column.
                if (a == true)
                {
                    grcDayType.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;

                }
                else
                {
                    grcDayType.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                }



                // The chained assignment sets IsTabStop to a and then IsHitTestVisible to that
                // same value. With both false, the control ignores the mouse and is skipped by
                // Tab, but it is not greyed out the way IsEnabled = false would grey it.
                txtGraceIn.IsHitTestVisible = txtGraceIn.IsTabStop = a;
                txtGraceBreak.IsHitTestVisible = txtGraceBreak.IsTabStop = a;
                txtGraceResume.IsHitTestVisible = txtGraceResume.IsTabStop = a;
                txtGraceOut.IsHitTestVisible = txtGraceOut.IsTabStop = a;
                txtGraceOT.IsHitTestVisible = txtGraceOT.IsTabStop = a;
                txtGraceDone.IsHitTestVisible = txtGraceDone.IsTabStop = a;


                txtRoundIn.IsHitTestVisible = txtRoundIn.IsTabStop = a;
                txtRoundBreak.IsHitTestVisible = txtRoundBreak.IsTabStop = a;
                txtRoundResume.IsHitTestVisible = txtRoundResume.IsTabStop = a;
                txtRoundOut.IsHitTestVisible = txtRoundOut.IsTabStop = a;
                txtRoundOT.IsHitTestVisible = txtRoundOT.IsTabStop = a;
                txtRoundDone.IsHitTestVisible = txtRoundDone.IsTabStop = a;

                cboRoundIn.IsHitTestVisible = cboRoundIn.IsTabStop = a;
                cboRoundBreak.IsHitTestVisible = cboRoundBreak.IsTabStop = a;
                cboRoundResume.IsHitTestVisible = cboRoundResume.IsTabStop = a;
                cboRoundOut.IsHitTestVisible = cboRoundOut.IsTabStop = a;
                cboRoundOT.IsHitTestVisible = cboRoundOT.IsTabStop = a;
                cboRoundDone.IsHitTestVisible = cboRoundDone.IsTabStop = a;

                txtFlexiBreak.IsHitTestVisible = txtFlexiBreak.IsTabStop = a;
                chkExcludeBreak.IsHitTestVisible = chkExcludeBreak.IsTabStop = a;
                txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsTabStop = a;
                chkExcludeOTBreak.IsHitTestVisible = chkExcludeOTBreak.IsTabStop = a;
                chkAutofill.IsHitTestVisible = chkAutofill.IsTabStop = a;

                // These range columns get the same True/False mapping as the first column group,
                // written as a conditional expression instead of an if/else.
                grcDayTypeRange.AllowEditing = a ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                grcInRange.AllowEditing = a ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                grcBreakRange.AllowEditing = a ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                grcResumeRange.AllowEditing = a ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                grcOutRange.AllowEditing = a ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                grcOTRange.AllowEditing = a ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                grcDoneRange.AllowEditing = a ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

                chkIn.IsHitTestVisible = chkIn.IsTabStop = a;
                chkBreak.IsHitTestVisible = chkBreak.IsTabStop = a;
                chkResume.IsHitTestVisible = chkResume.IsTabStop = a;
                chkOut.IsHitTestVisible = chkOut.IsTabStop = a;
                chkOT.IsHitTestVisible = chkOT.IsTabStop = a;
                chkDone.IsHitTestVisible = chkDone.IsTabStop = a;

                cboDeviceIn.IsHitTestVisible = cboDeviceIn.IsTabStop = a;
                cboDeviceBreak.IsHitTestVisible = cboDeviceBreak.IsTabStop = a;
                cboDeviceResume.IsHitTestVisible = cboDeviceResume.IsTabStop = a;
                cboDeviceOut.IsHitTestVisible = cboDeviceOut.IsTabStop = a;
                cboDeviceOT.IsHitTestVisible = cboDeviceOT.IsTabStop = a;
                cboDeviceDone.IsHitTestVisible = cboDeviceDone.IsTabStop = a;


                // Each I/O check box is unlocked only when the matching device combo's
                // ReturnValue, converted to text, equals the localized text returned by
                // PopulateMultilangual for the corresponding string field. For example, with a =
                // true and a non-matching combo value, the check box stays locked. With a = false,
                // the result is false either way.
                chkIOIn.IsHitTestVisible = chkIOIn.IsTabStop = cboDeviceIn.ReturnValue.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual(strIn) ? a : false;
                // Same rule as above, pairing the Break device combo with strBreak.
                chkIOBreak.IsHitTestVisible = chkIOBreak.IsTabStop = cboDeviceBreak.ReturnValue.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual(strBreak) ? a : false;
                chkIOResume.IsHitTestVisible = chkIOResume.IsTabStop = cboDeviceResume.ReturnValue.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual(strResume) ? a : false;
                chkIOOut.IsHitTestVisible = chkIOOut.IsTabStop = cboDeviceOut.ReturnValue.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual(strOut) ? a : false;
                chkIOOT.IsHitTestVisible = chkIOOT.IsTabStop = cboDeviceOT.ReturnValue.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual(strOT) ? a : false;
                // Same rule, pairing the Done device combo with strDone. The six pairs run
                // independently, so some I/O check boxes can be unlocked while others stay locked.
                chkIODone.IsHitTestVisible = chkIODone.IsTabStop = cboDeviceDone.ReturnValue.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual(strDone) ? a : false;

                // Both radio buttons are switched together, so the user can change the choice
                // between them only in edit mode.
                rdbOT.IsHitTestVisible = rdbOT.IsTabStop = a;
                rdbWork.IsHitTestVisible = rdbWork.IsTabStop = a;

                txtLateInDeduct.IsHitTestVisible = txtLateInDeduct.IsTabStop = a;
                txtLateInExceed.IsHitTestVisible = txtLateInExceed.IsTabStop = a;
                txtLateInHour.IsHitTestVisible = txtLateInHour.IsTabStop = a;
                cboLeaveLateIn.IsHitTestVisible = cboLeaveLateIn.IsTabStop = a;

                txtEarlyOutDeduct.IsHitTestVisible = txtEarlyOutDeduct.IsTabStop = a;
                txtEarlyOutExceed.IsHitTestVisible = txtEarlyOutExceed.IsTabStop = a;
                txtEarlyOutHour.IsHitTestVisible = txtEarlyOutHour.IsTabStop = a;
                cboLeaveEarlyOut.IsHitTestVisible = cboLeaveEarlyOut.IsTabStop = a;

                txtRoundWork.IsHitTestVisible = txtRoundWork.IsTabStop = a;
                txtRoundOvertime.IsHitTestVisible = txtRoundOvertime.IsTabStop = a;
                txtRoundShort.IsHitTestVisible = txtRoundShort.IsTabStop = a;

                cboRoundWork.IsHitTestVisible = cboRoundWork.IsTabStop = a;
                cboRoundOvertime.IsHitTestVisible = cboRoundOvertime.IsTabStop = a;
                cboRoundShort.IsHitTestVisible = cboRoundShort.IsTabStop = a;

                txtFirstRoundFrom.IsHitTestVisible = txtFirstRoundFrom.IsTabStop = a;
                txtFirstRoundTo.IsHitTestVisible = txtFirstRoundTo.IsTabStop = a;

                txtLastRoundFrom.IsHitTestVisible = txtLastRoundFrom.IsTabStop = a;
                txtLastRoundTo.IsHitTestVisible = txtLastRoundTo.IsTabStop = a;

                txtFirstRound.IsHitTestVisible = txtFirstRound.IsTabStop = a;
                txtLastRound.IsHitTestVisible = txtLastRound.IsTabStop = a;

                btnFirstRecommend.IsHitTestVisible = btnFirstRecommend.IsTabStop = a;
                btnLastRecommend.IsHitTestVisible = btnLastRecommend.IsTabStop = a;

                chkDeductLunchHalfDay.IsHitTestVisible = chkDeductLunchHalfDay.IsTabStop = a;

                chkAutoAddBreak.IsHitTestVisible = chkAutoAddBreak.IsTabStop = a;

                // chkDeductBreakAuto is unlocked only when a is true and chkAutoAddBreak is
                // currently checked. Because IsChecked is a nullable bool, an indeterminate (null)
                // state counts as unchecked here. Ticking chkAutoAddBreak during edit mode does
                // not re-run this line, so the dependent box updates only on the next call.
                chkDeductBreakAuto.IsHitTestVisible = chkDeductBreakAuto.IsTabStop = chkAutoAddBreak.IsChecked == true ? a : false;
                chkDeductBreak.IsHitTestVisible = chkDeductBreak.IsTabStop = a;

                // chkIncludeBreak follows the same chkAutoAddBreak condition as
                // chkDeductBreakAuto.
                chkIncludeBreak.IsHitTestVisible = chkIncludeBreak.IsTabStop = chkAutoAddBreak.IsChecked == true ? a : false;

                txtNoofHours.IsHitTestVisible = txtNoofHours.IsTabStop = a;
                txtOvertimeExceed.IsHitTestVisible = txtOvertimeExceed.IsTabStop = a;
                txtMinOT.IsHitTestVisible = txtMinOT.IsTabStop = a;
                txtMaxOT.IsHitTestVisible = txtMaxOT.IsTabStop = a;
                txtDiffOT_Start.IsHitTestVisible = txtDiffOT_Start.IsTabStop = a;
                txtDiffOT_End.IsHitTestVisible = txtDiffOT_End.IsTabStop = a;

                chkInTime.IsHitTestVisible = chkInTime.IsTabStop = a;
                txtEarlyTimeExceed.IsHitTestVisible = txtEarlyTimeExceed.IsTabStop = a;

                chkDeductShort.IsHitTestVisible = chkDeductShort.IsTabStop = a;

                txtAddOT.IsHitTestVisible = txtAddOT.IsTabStop = a;
                txtAddOTExceed.IsHitTestVisible = txtAddOTExceed.IsTabStop = a;

                chkDoubleTime.IsHitTestVisible = chkDoubleTime.IsTabStop = a;
                chkDoubleTime_O.IsHitTestVisible = chkDoubleTime_O.IsTabStop = a;
                chkDoubleTime_H.IsHitTestVisible = chkDoubleTime_H.IsTabStop = a;

                chkDoubleIgnore.IsHitTestVisible = chkDoubleIgnore.IsTabStop = a;
                chkDoubleIgnore_O.IsHitTestVisible = chkDoubleIgnore_O.IsTabStop = a;
                chkDoubleIgnore_H.IsHitTestVisible = chkDoubleIgnore_H.IsTabStop = a;

                // The name, description, work and schedule ID boxes use IsEnabled rather than
                // hit-testing. They therefore appear disabled and cannot take focus at all while
                // the panel is read-only.
                txtName.IsEnabled = a;
                txtDesc.IsEnabled = a;
                txtWork.IsEnabled = a;
                txtScheduleID.IsEnabled = a;

                // While editing, Edit is hidden and Apply and Cancel are shown; outside editing
                // the reverse holds. Visibility.Hidden keeps each button's layout space, so the
                // surrounding layout does not shift when the mode changes.
                if (a == true)
                {
                    btnEdit.Visibility = Visibility.Hidden;
                    btnApply.Visibility = btnCancel.Visibility = Visibility.Visible;
                }
                else
                {
                    btnEdit.Visibility = Visibility.Visible;
                    btnApply.Visibility = btnCancel.Visibility = Visibility.Hidden;
                }
            }
            catch
            { }
        }
    }
}
