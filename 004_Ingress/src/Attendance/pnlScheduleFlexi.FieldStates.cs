/*
 * Copies the flexi schedule editor's control values into a schedule record and its settings
 * object. It also dims or locks groups of break, deduction, auto-add and pairs-related controls.
 * FillScheduleRecord reads the text boxes, check boxes and combos. Blank hour fields get defaults,
 * and when the system hour format is HourMinute they pass through ConvertHHTOHM before
 * GetTotalMinuteByHour turns them into minutes. The field-state methods always set opacity, but
 * change hit-testing, tab stops and grid column editing only while the shared isEditState flag is
 * true.
 */
using AppLib;
using AppLib.lib;
using AppLib.model;
using System.Windows;
using System.Windows.Controls;


using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleFlexi.xaml
    /// </summary>
    public partial class pnlScheduleFlexi : UserControl
    {
        /// <summary>
        /// Writes into both objects in place and returns nothing; members not assigned here keep
        /// their earlier values. The flags use three different representations (DM.True/False,
        /// SM.IsTrue/IsFalse and the strings "1"/"0"), so each member must keep the one it is given
        /// here.
        /// </summary>
        private void FillScheduleRecord(ObjSche oSche, ObjScheSettings oSet)
        {
            #region Sche

            // IsChecked is a nullable bool, so an indeterminate check box counts as unchecked here
            // and in every flag below.
            oSche.define_in_out = (chkInOut.IsChecked == true) ? DM.True : DM.False;

            //MAX WORK HOURS 
            var maxWorkHours = (txtMaxWorkHours.Text == string.Empty) ? SM.AddSecond + SM.AddSecond : txtMaxWorkHours.Text;

            //SEPERATION
            var separationHours = (txtSeparationHours.Text == string.Empty) ? SM.AddSecond + SM.AddSecond : txtSeparationHours.Text;

            // The check runs after the blank default is chosen, so in HourMinute format the
            // default string is converted too.
            if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
            {
                // Both values are converted together so that GetTotalMinuteByHour sees them in one
                // format.
                maxWorkHours = clsFuncs.ConvertHHTOHM(maxWorkHours);
                separationHours = clsFuncs.ConvertHHTOHM(separationHours);
            }

            // The max-work-hours box feeds same_day and the separation box feeds next_day; this
            // mapping exists only here.
            oSche.same_day = clsFuncs.GetTotalMinuteByHour(maxWorkHours);
            oSche.next_day = clsFuncs.GetTotalMinuteByHour(separationHours);

            //LAST OUT
            oSche.last_out = txtLastOut.Text.Trim().ProcessDateTimeFormat().GetTotalMinute();

            //DOUBLE PUNCH
            oSche.double_punch = (txtDoublePunch.Text == string.Empty) ? 0 : clsCommon.ToInt(txtDoublePunch.Text);

            //ROUND WORK
            oSet.round_work_min = (txtRoundWork.Text.Trim() == string.Empty) ? SM.RoundMin30 : txtRoundWork.Text.Trim();
            //ROUND OVERTIME
            oSet.round_overtime_min = (txtRoundOvertime.Text.Trim() == string.Empty) ? SM.RoundMin30 : txtRoundOvertime.Text.Trim();
            //ROUND SHORT
            oSet.round_short_min = (txtRoundShort.Text.Trim() == string.Empty) ? SM.RoundMin30 : txtRoundShort.Text.Trim();

            // The round-type combos go through clsCommon.ToInt, while the matching round_*_min
            // text values above stay strings and fall back to SM.RoundMin30 when blank.
            oSet.round_work = clsCommon.ToInt(cboRoundWork.EditValue);
            oSet.round_overtime = clsCommon.ToInt(cboRoundOvertime.EditValue);
            oSet.round_short = clsCommon.ToInt(cboRoundShort.EditValue);


            //FIRST ROUND
            oSche.first_rounding_from = txtFirstRoundFrom.Text.Trim().ProcessDateTimeFormat().GetTotalMinute();
            // These rounding times, like last out, have no blank default and skip the HourMinute
            // conversion; each is parsed by ProcessDateTimeFormat and then GetTotalMinute.
            oSche.first_rounding_to = txtFirstRoundTo.Text.Trim().ProcessDateTimeFormat().GetTotalMinute();
            oSche.first_rounding = txtFirstRound.Text.Trim().ProcessDateTimeFormat().GetTotalMinute();

            //LAST ROUND
            oSche.last_rounding_from = txtLastRoundFrom.Text.Trim().ProcessDateTimeFormat().GetTotalMinute();
            // Parsed the same way as the first-rounding values.
            oSche.last_rounding_to = txtLastRoundTo.Text.Trim().ProcessDateTimeFormat().GetTotalMinute();
            oSche.last_rounding = txtLastRound.Text.Trim().ProcessDateTimeFormat().GetTotalMinute();
            #endregion

            #region Settings
            //IGNORE BREAK
            oSet.ignore_break = (chkIgnoreBreak.IsChecked == true) ? SM.IsTrue : SM.IsFalse;

            //AUTO ADD BREAK
            oSet.auto_add_break = (chkAutoAddBreak.IsChecked == true) ? "1" : "0";

            //BREAK PAID
            oSet.break_paid = (chkBreakPaid.IsChecked == true) ? SM.IsTrue : SM.IsFalse;

            //INCLUDE BREAK
            oSet.include_break = (chkIncludeBreak.IsChecked == true) ? "1" : "0";

            //EXCLUDE BREAK
            oSet.exclude_break = (chkExcludeBreak.IsChecked == true) ? SM.IsTrue : SM.IsFalse;

            //AUTO DEDUCTION
            oSet.auto_deduction = (chkAutoDeduction.IsChecked == true) ? SM.IsTrue : SM.IsFalse;

            //AUTO ADDITION
            oSet.auto_addition = (chkAutoAddition.IsChecked == true) ? SM.IsTrue : SM.IsFalse;


            //BREAK TIME
            var breakTime = (txtBreakTime.Text.Trim() == string.Empty) ? "00:00" : txtBreakTime.Text.Trim();
            // Each blank box falls back to the text "00:00", which then goes through the same
            // conversion as typed input.
            var deductBreakFromOT = (txtDeductBreakFromOT.Text.Trim() == string.Empty) ? "00:00" : txtDeductBreakFromOT.Text.Trim();
            var otExceed = (txtOvertimeExceed.Text.Trim() == string.Empty) ? "00:00" : txtOvertimeExceed.Text.Trim();
            var deductBreakFromWork = (txtDeductBreakFromWork.Text.Trim() == string.Empty) ? "00:00" : txtDeductBreakFromWork.Text.Trim();
            var workExceed = (txtTotalWorkExceed.Text.Trim() == string.Empty) ? "00:00" : txtTotalWorkExceed.Text.Trim();
            var addTime = (txtAutoAddTime.Text.Trim() == string.Empty) ? "00:00" : txtAutoAddTime.Text.Trim();
            var workSurpassed = (txtWorkSurpassed.Text.Trim() == string.Empty) ? "00:00" : txtWorkSurpassed.Text.Trim();

            // All seven values take the same HourMinute conversion, so each reaches
            // GetTotalMinuteByHour in one format.
            if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
            {
                breakTime = clsFuncs.ConvertHHTOHM(breakTime);
                deductBreakFromOT = clsFuncs.ConvertHHTOHM(deductBreakFromOT);
                otExceed = clsFuncs.ConvertHHTOHM(otExceed);
                deductBreakFromWork = clsFuncs.ConvertHHTOHM(deductBreakFromWork);
                workExceed = clsFuncs.ConvertHHTOHM(workExceed);
                addTime = clsFuncs.ConvertHHTOHM(addTime);
                workSurpassed = clsFuncs.ConvertHHTOHM(workSurpassed);
            }

            // deduct_break takes its minutes from the break time box.
            oSet.deduct_break = clsFuncs.GetTotalMinuteByHour(breakTime);
            oSet.deduct_break_from_ot = clsFuncs.GetTotalMinuteByHour(deductBreakFromOT);
            oSet.ot_exceeded = clsFuncs.GetTotalMinuteByHour(otExceed);
            oSet.deduct_break_from_work = clsFuncs.GetTotalMinuteByHour(deductBreakFromWork);
            oSet.work_exceeded = clsFuncs.GetTotalMinuteByHour(workExceed);
            oSet.auto_add_time = clsFuncs.GetTotalMinuteByHour(addTime);
            oSet.work_surpassed = clsFuncs.GetTotalMinuteByHour(workSurpassed);


            // The overtime start reads txtWorkExceeds, a different box from txtTotalWorkExceed,
            // which fed work_exceeded above.
            var otstart = (txtWorkExceeds.Text.Trim() == string.Empty) ? "00:00" : txtWorkExceeds.Text.Trim();
            var diffOt = (txtDifferentialOvertime.Text.Trim() == string.Empty) ? "00:00" : txtDifferentialOvertime.Text.Trim();
            var minOt = (txtMinOT.Text.Trim() == string.Empty) ? "00:00" : txtMinOT.Text.Trim();
            var maxOt = (txtMaxOT.Text.Trim() == string.Empty) ? "00:00" : txtMaxOT.Text.Trim();

            // minOt is left out of this conversion.
            if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
            {
                otstart = clsFuncs.ConvertHHTOHM(otstart);
                diffOt = clsFuncs.ConvertHHTOHM(diffOt);
                // minOt is not converted here.
                maxOt = clsFuncs.ConvertHHTOHM(maxOt);
            }

            oSet.ot_start = clsFuncs.GetTotalMinuteByHour(otstart);
            oSet.diff_ot = clsFuncs.GetTotalMinuteByHour(diffOt);
            // min_ot is stored through clsCommon.ToInt rather than GetTotalMinuteByHour, so it is
            // not converted to minutes like the other three overtime values.
            oSet.min_ot = clsCommon.ToInt(minOt);
            oSet.max_ot = clsFuncs.GetTotalMinuteByHour(maxOt);
            
            // Stored as the strings "1"/"0", like auto_add_break and include_break.
            oSet.double_time = (chkDoubleTime.IsChecked == true) ? "1" : "0";

            #endregion
        }
        /// <summary>
        /// Sets the break-paid, break-time, include and exclude controls to full opacity when
        /// valCheck is true and half opacity otherwise. Opacity is always updated. Hit-testing and
        /// tab stops change only when isEditState is true.
        /// </summary>
        private void SetBreakFieldsEnabled(bool valCheck)
        {
            // Each label (tbl) and its input control get the same opacity, so the pair dims as
            // one.
            tblBreakPaid.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            chkBreakPaid.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            tblBreakTime.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            txtBreakTime.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            tblIncludeBreak.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            chkIncludeBreak.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            tblExcludeBreak.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            chkExcludeBreak.Opacity = (valCheck) ? SM.Op100 : SM.Op50;

            // When isEditState is false, the controls are dimmed but still accept input and focus.
            if (!isEditState) return;
            // The chained assignments give all four inputs the same value; the labels take no
            // input, so only their opacity changes.
            chkBreakPaid.IsHitTestVisible = txtBreakTime.IsHitTestVisible = chkIncludeBreak.IsHitTestVisible = chkExcludeBreak.IsHitTestVisible = valCheck;
            chkBreakPaid.IsTabStop = txtBreakTime.IsTabStop = chkIncludeBreak.IsTabStop = chkExcludeBreak.IsTabStop = valCheck;
        }
        /// <summary>
        /// Does the same as SetBreakFieldsEnabled for the deduct-break and exceed fields.
        /// </summary>
        private void SetDeductionFieldsEnabled(bool valCheck)
        {
            // Same full/half opacity rule as the break fields, applied to each label and its text
            // box.
            tblDeductBreakFromOT.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            txtDeductBreakFromOT.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            tblOvertimeExceed.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            txtOvertimeExceed.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            tblDeductBreakFromWork.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            txtDeductBreakFromWork.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            tblTotalWorkExceed.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            txtTotalWorkExceed.Opacity = (valCheck) ? SM.Op100 : SM.Op50;

            // Outside edit state the four boxes are only dimmed.
            if (!isEditState) return;
            // All four exceed and deduct boxes follow valCheck together.
            txtDeductBreakFromOT.IsHitTestVisible = txtOvertimeExceed.IsHitTestVisible = txtDeductBreakFromWork.IsHitTestVisible = txtTotalWorkExceed.IsHitTestVisible = valCheck;
            txtDeductBreakFromOT.IsTabStop = txtOvertimeExceed.IsTabStop = txtDeductBreakFromWork.IsTabStop = txtTotalWorkExceed.IsTabStop = valCheck;
        }

        /// <summary>
        /// Does the same as SetBreakFieldsEnabled for the auto-add time and work-surpassed fields.
        /// </summary>
        private void SetAutoAddFieldsEnabled(bool valCheck)
        {
            // Same opacity pattern for the auto-add time and work-surpassed pairs.
            tblAutoAddTime.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            txtAutoAddTime.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            tblWorkSurpassed.Opacity = (valCheck) ? SM.Op100 : SM.Op50;
            txtWorkSurpassed.Opacity = (valCheck) ? SM.Op100 : SM.Op50;

            // Outside edit state only opacity changes.
            if (!isEditState) return;
            txtAutoAddTime.IsHitTestVisible = txtWorkSurpassed.IsHitTestVisible = valCheck;
            txtAutoAddTime.IsTabStop = txtWorkSurpassed.IsTabStop = valCheck;
        }

        /// <summary>
        /// The logic here is inverted compared with SetBreakFieldsEnabled, SetDeductionFieldsEnabled and SetAutoAddFieldsEnabled. A true valCheck dims
        /// auto-add-break and pairs, and turns off their editing.
        /// </summary>
        private void SetFILOFieldsState(bool valCheck)
        {
            // Here a true valCheck gives half opacity and false gives full, the reverse of the
            // three methods above.
            tblAutoAddBreak.Opacity = (valCheck) ? SM.Op50 : SM.Op100;
            chkAutoAddBreak.Opacity = (valCheck) ? SM.Op50 : SM.Op100;
            tblPairs.Opacity = (valCheck) ? SM.Op50 : SM.Op100;
            cboPairs.Opacity = (valCheck) ? SM.Op50 : SM.Op100;
            // Opacity of the auto-add-break and pairs controls is set even outside edit state;
            // everything below runs only in edit state.
            if (!isEditState) return;
            // The In and Out grid columns become editable on every edit-state call; only the
            // Break, Resume, OT and Done columns depend on valCheck.
            grcIn.AllowEditing = grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
            if (valCheck)
            {
                // Saves the break texts before clearing them so that a later call with valCheck
                // false can put them back. If that branch runs before this one ever has, it
                // restores whatever strFlexiBreakSaved and strFlexiOTBreakSaved hold at that time.
                strFlexiBreakSaved = txtFlexiBreak.Text.Trim();
                strFlexiOTBreakSaved = txtFlexiOTBreak.Text.Trim();
                // The chained assignment clears both boxes at once.
                txtFlexiBreak.Text = txtFlexiOTBreak.Text = "";

                // With valCheck true, the four non-in/out columns are locked.
                grcBreak.AllowEditing = grcResume.AllowEditing = grcOT.AllowEditing = grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
            }
            else
            {
                // Restores the texts saved by the true branch.
                txtFlexiBreak.Text = strFlexiBreakSaved;
                txtFlexiOTBreak.Text = strFlexiOTBreakSaved;

                // The columns are first unlocked and then narrowed by two checks in order: the
                // pairs value SM.VR61 locks Break and Resume, and a checked chkFILO locks all
                // four. The chkFILO check runs last, so it wins.
                grcBreak.AllowEditing = grcResume.AllowEditing = grcOT.AllowEditing = grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                // cboPairs.EditValue must be non-null here and below, since ToString is called on
                // it.
                if (cboPairs.EditValue.ToString() == SM.VR61)
                {
                    grcBreak.AllowEditing = grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                }

                if (chkFILO.IsChecked == true)
                    grcBreak.AllowEditing = grcResume.AllowEditing = grcOT.AllowEditing = grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
            }

            bool valTru;
            // The pairs combo accepts input and focus only when valCheck is false.
            cboPairs.IsTabStop = cboPairs.IsHitTestVisible = !valCheck;
            // The pairs value decides which flexi break boxes may take input. SM.VR63 locks both
            // whatever valCheck is. SM.VR55 locks the break box but lets the OT break box follow
            // !valCheck. Any other value lets both follow !valCheck.
            if (cboPairs.EditValue.ToString() == SM.VR63)
            {
                txtFlexiBreak.IsHitTestVisible = txtFlexiBreak.IsTabStop = valTru = false;
                txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsTabStop = valTru = false;
            }
            else if (cboPairs.EditValue.ToString() == SM.VR55)
            {
                txtFlexiBreak.IsHitTestVisible = txtFlexiBreak.IsTabStop = valTru = false;
                txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsTabStop = valTru = !valCheck;
            }
            else
            {
                txtFlexiBreak.IsHitTestVisible = txtFlexiBreak.IsTabStop = valTru = !valCheck;
                txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsTabStop = valTru = !valCheck;
            }

            // Auto-add break is unchecked on every edit-state call, whatever valCheck is. It then
            // stays editable only when valCheck is false.
            chkAutoAddBreak.IsChecked = false;
            chkAutoAddBreak.IsHitTestVisible = chkAutoAddBreak.IsTabStop = valTru = !valCheck;
        }
    }
}
