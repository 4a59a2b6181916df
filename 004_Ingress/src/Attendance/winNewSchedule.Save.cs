/*
 * Save_Information copies the daily schedule panel (pnlScheExpDaily) into string members of
 * winNewSchedule for three numbered slots, _1 to _2 to _3, so later code can read plain strings
 * instead of controls. Text boxes are trimmed, and blank numeric boxes become "0". Combo boxes
 * become "Yes"/"No" flags based only on whether the selected index is 0. Each slot's per-punch
 * tolerance, rounding-minute and rounding-to values are derived from that slot's grace,
 * rounding-minute and rounding combo, but only where the matching time box is filled. The six
 * sD_break members depend on each slot's OT-done flag, so they are computed last. Any exception is
 * logged and swallowed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using System.Data.SqlClient;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    public partial class winNewSchedule : DXWindow
    {
        #region "Save Information"
        /// <summary>
        /// Reads only the panel's controls and writes only members of this class, so it must run
        /// before any code that reads those sD_ members. Assignments run top to bottom. Members
        /// derived from earlier ones, such as the tolerances from the trimmed times and the breaks
        /// from the flexible-break and deduct values, rely on that order.
        /// </summary>
        void Save_Information(string mode)
        {
            // If a control access or the hour conversion throws, control jumps to the catch block.
            // Members assigned before the failing line keep their new values, and every later
            // member keeps whatever it held before the call.
            try
            {
                // The shift number is stored as the zero-based selected index in text, so nothing
                // selected gives "-1".
                sD_shiftNo = pnlScheExpDaily.cboShiftNo.SelectedIndex.ToString();
                // The first name goes into sName, not an sD_ member, while the second and third
                // names use the sD_ prefix.
                sName = pnlScheExpDaily.txtName1.Text.Trim();
                sD_Name2 = pnlScheExpDaily.txtName2.Text.Trim();
                sD_Name3 = pnlScheExpDaily.txtName3.Text.Trim();

                // Times are kept as trimmed text with no parsing or default. An empty string here
                // is the signal that the slot has no such punch, and the tolerance assignments
                // below test for exactly that.
                sD_workstart_1 = pnlScheExpDaily.txtWorkStart.Text.Trim();
                sD_workstart_2 = pnlScheExpDaily.txtWorkStart2.Text.Trim();
                sD_workstart_3 = pnlScheExpDaily.txtWorkStart3.Text.Trim();
                sD_workend_1 = pnlScheExpDaily.txtWorkEnd.Text.Trim();
                sD_workend_2 = pnlScheExpDaily.txtWorkEnd2.Text.Trim();
                sD_workend_3 = pnlScheExpDaily.txtWorkEnd3.Text.Trim();
                sD_workbreakstart_1 = pnlScheExpDaily.txtBreakStart.Text.Trim();
                sD_workbreakstart_2 = pnlScheExpDaily.txtBreakStart2.Text.Trim();
                sD_workbreakstart_3 = pnlScheExpDaily.txtBreakStart3.Text.Trim();
                sD_workbreakend_1 = pnlScheExpDaily.txtBreakEnd.Text.Trim();
                sD_workbreakend_2 = pnlScheExpDaily.txtBreakEnd2.Text.Trim();
                sD_workbreakend_3 = pnlScheExpDaily.txtBreakEnd3.Text.Trim();
                sD_OTstart_1 = pnlScheExpDaily.txtOvertimeStart.Text.Trim();
                sD_OTstart_2 = pnlScheExpDaily.txtOvertimeStart2.Text.Trim();
                sD_OTstart_3 = pnlScheExpDaily.txtOvertimeStart3.Text.Trim();
                sD_OTend_1 = pnlScheExpDaily.txtOvertimeEnd.Text.Trim();
                sD_OTend_2 = pnlScheExpDaily.txtOvertimeEnd2.Text.Trim();
                sD_OTend_3 = pnlScheExpDaily.txtOvertimeEnd3.Text.Trim();
                // A blank flexible-break box becomes "0". Any other text, numeric or not, is
                // stored unchanged, so no validation happens here.
                sD_flexibebreak_1 = pnlScheExpDaily.txtFlexiBreak_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtFlexiBreak_1.Text.Trim();
                sD_flexibebreak_2 = pnlScheExpDaily.txtFlexiBreak_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtFlexiBreak_2.Text.Trim();
                sD_flexibebreak_3 = pnlScheExpDaily.txtFlexiBreak_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtFlexiBreak_3.Text.Trim();
                // The deduct-break mapping is the reverse of most flags in this method. Index 0
                // gives "No", and any other index, including -1 for no selection, gives "Yes".
                sD_deductbreak_1 = pnlScheExpDaily.cboDeductBreak_1.SelectedIndex == 0 ? "No" : "Yes";
                sD_deductbreak_2 = pnlScheExpDaily.cboDeductBreak_2.SelectedIndex == 0 ? "No" : "Yes";
                sD_deductbreak_3 = pnlScheExpDaily.cboDeductBreak_3.SelectedIndex == 0 ? "No" : "Yes";
                // The grace and rounding-minute boxes default to "0" when blank, like the other
                // numeric boxes.
                sD_grace_1 = pnlScheExpDaily.txtGrace_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim();
                // Index 0 gives "Yes", and every other index, including -1 for no selection, gives
                // "No". Many later combo flags follow the same rule.
                sD_replacelatest_1 = pnlScheExpDaily.cboReplaceLatest_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_roundingmins_1 = pnlScheExpDaily.txtRoundingMin_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim();
                // Both branches of this conditional produce the selected index as text, so the
                // stored value is always that index, with "-1" when nothing is selected.
                sD_rounding_1 = pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString();
                sD_grace_2 = pnlScheExpDaily.txtGrace_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim();
                sD_replacelatest_2 = pnlScheExpDaily.cboReplaceLatest_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_roundingmins_2 = pnlScheExpDaily.txtRoundingMin_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim();
                sD_rounding_2 = pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString();
                sD_grace_3 = pnlScheExpDaily.txtGrace_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim();
                sD_replacelatest_3 = pnlScheExpDaily.cboReplaceLatest_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_roundingmins_3 = pnlScheExpDaily.txtRoundingMin_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim();
                sD_rounding_3 = pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString();
                // Each slot-1 tolerance pairs one punch time with the slot-1 grace. When the time
                // is empty the result is "0", whatever the grace. Otherwise it is the grace, or
                // "0" if grace is blank. For example, work start "08:00" with grace "5" gives "5",
                // and work start "" with grace "5" gives "0".
                sD_latetol_1 = sD_workstart_1 == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim();
                sD_breaklatetol_1 = sD_workbreakstart_1 == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim();
                sD_breakouttol_1 = sD_workbreakend_1 == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim();
                sD_outtol_1 = sD_workend_1 == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim();
                sD_OTintol_1 = sD_OTstart_1 == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim();
                sD_OToutol_1 = sD_OTend_1 == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_1.Text.Trim();
                // The rounding-minute values follow the same gating with txtRoundingMin_1. For
                // example, OT end "" gives sD_OToutolmin_1 = "0" even when rounding minutes is
                // "15".
                sD_in_latetolmin_1 = sD_workstart_1 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim();
                sD_break_latetolmin_1 = sD_workbreakstart_1 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim();
                sD_breakout_tolmin_1 = sD_workbreakend_1 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim();
                sD_out_tolmin_1 = sD_workend_1 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim();
                sD_OTintolmin_1 = sD_OTstart_1 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim();
                sD_OToutolmin_1 = sD_OTend_1 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_1.Text.Trim();
                // An empty time gives "0", not "-1". That is the same text as choosing the first
                // rounding item, so "0" here can mean either case. With a time filled, the
                // selected index is stored, with "-1" for no selection.
                sD_in_latetol_roundingto_1 = sD_workstart_1 == "" ? "0" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString();
                sD_break_latetol_roundingto_1 = sD_workbreakstart_1 == "" ? "0" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString();
                sD_breakout_tol_roundingto_1 = sD_workbreakend_1 == "" ? "0" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString();
                sD_out_tol_roundingto_1 = sD_workend_1 == "" ? "0" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString();
                sD_OTin_tol_roundingto_1 = sD_OTstart_1 == "" ? "0" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString();
                sD_OTout_tol_roundingto_1 = sD_OTend_1 == "" ? "0" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_1.SelectedIndex.ToString();
                // Slot 2 repeats the slot-1 pattern, using slot 2's own times with txtGrace_2,
                // txtRoundingMin_2 and cboRounding_2.
                sD_latetol_2 = sD_workstart_2 == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim();
                sD_breaklatetol_2 = sD_workbreakstart_2 == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim();
                sD_breakouttol_2 = sD_workbreakend_2 == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim();
                sD_outtol_2 = sD_workend_2 == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim();
                sD_OTintol_2 = sD_OTstart_2 == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim();
                sD_OToutol_2 = sD_OTend_2 == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_2.Text.Trim();
                sD_in_latetolmin_2 = sD_workstart_2 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim();
                sD_break_latetolmin_2 = sD_workbreakstart_2 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim();
                sD_breakout_tolmin_2 = sD_workbreakend_2 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim();
                sD_out_tolmin_2 = sD_workend_2 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim();
                sD_OTintolmin_2 = sD_OTstart_2 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim();
                sD_OToutolmin_2 = sD_OTend_2 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_2.Text.Trim();
                sD_in_latetol_roundingto_2 = sD_workstart_2 == "" ? "0" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString();
                sD_break_latetol_roundingto_2 = sD_workbreakstart_2 == "" ? "0" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString();
                sD_breakout_tol_roundingto_2 = sD_workbreakend_2 == "" ? "0" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString();
                sD_out_tol_roundingto_2 = sD_workend_2 == "" ? "0" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString();
                sD_OTin_tol_roundingto_2 = sD_OTstart_2 == "" ? "0" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString();
                sD_OTout_tol_roundingto_2 = sD_OTend_2 == "" ? "0" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_2.SelectedIndex.ToString();
                // Slot 3 repeats the pattern once more, using slot 3's times and its grace,
                // rounding-minute and rounding controls.
                sD_latetol_3 = sD_workstart_3 == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim();
                sD_breaklatetol_3 = sD_workbreakstart_3 == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim();
                sD_breakouttol_3 = sD_workbreakend_3 == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim();
                sD_outtol_3 = sD_workend_3 == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim();
                sD_OTintol_3 = sD_OTstart_3 == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim();
                sD_OToutol_3 = sD_OTend_3 == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtGrace_3.Text.Trim();
                sD_in_latetolmin_3 = sD_workstart_3 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim();
                sD_break_latetolmin_3 = sD_workbreakstart_3 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim();
                sD_breakout_tolmin_3 = sD_workbreakend_3 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim();
                sD_out_tolmin_3 = sD_workend_3 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim();
                sD_OTintolmin_3 = sD_OTstart_3 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim();
                sD_OToutolmin_3 = sD_OTend_3 == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRoundingMin_3.Text.Trim();
                sD_in_latetol_roundingto_3 = sD_workstart_3 == "" ? "0" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString();
                sD_break_latetol_roundingto_3 = sD_workbreakstart_3 == "" ? "0" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString();
                sD_breakout_tol_roundingto_3 = sD_workbreakend_3 == "" ? "0" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString();
                sD_out_tol_roundingto_3 = sD_workend_3 == "" ? "0" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString();
                sD_OTin_tol_roundingto_3 = sD_OTstart_3 == "" ? "0" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString();
                sD_OTout_tol_roundingto_3 = sD_OTend_3 == "" ? "0" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString() == "-1" ? "-1" : pnlScheExpDaily.cboRounding_3.SelectedIndex.ToString();
                // Unlike the tolerances above, the replace-latest values are not gated by the
                // punch times. Every punch type in a slot gets the same "Yes"/"No" from that
                // slot's cboReplaceLatest, even when the matching time is empty.
                sD_in_latetol_replacelatest_1 = pnlScheExpDaily.cboReplaceLatest_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_in_latetol_replacelatest_2 = pnlScheExpDaily.cboReplaceLatest_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_in_latetol_replacelatest_3 = pnlScheExpDaily.cboReplaceLatest_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_latetol_replacelatest_1 = pnlScheExpDaily.cboReplaceLatest_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_latetol_replacelatest_2 = pnlScheExpDaily.cboReplaceLatest_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_latetol_replacelatest_3 = pnlScheExpDaily.cboReplaceLatest_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_breakout_tol_replacelatest_1 = pnlScheExpDaily.cboReplaceLatest_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_breakout_tol_replacelatest_2 = pnlScheExpDaily.cboReplaceLatest_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_breakout_tol_replacelatest_3 = pnlScheExpDaily.cboReplaceLatest_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_out_tol_replacelatest_1 = pnlScheExpDaily.cboReplaceLatest_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_out_tol_replacelatest_2 = pnlScheExpDaily.cboReplaceLatest_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_out_tol_replacelatest_3 = pnlScheExpDaily.cboReplaceLatest_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_OTin_tol_replacelatest_1 = pnlScheExpDaily.cboReplaceLatest_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_OTin_tol_replacelatest_2 = pnlScheExpDaily.cboReplaceLatest_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_OTin_tol_replacelatest_3 = pnlScheExpDaily.cboReplaceLatest_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_OTout_tol_replacelatest_1 = pnlScheExpDaily.cboReplaceLatest_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_OTout_tol_replacelatest_2 = pnlScheExpDaily.cboReplaceLatest_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_OTout_tol_replacelatest_3 = pnlScheExpDaily.cboReplaceLatest_3.SelectedIndex == 0 ? "Yes" : "No";
                // Rotation values default to "0" when blank and are otherwise stored as typed.
                sD_rotation_1 = pnlScheExpDaily.txtRotation_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRotation_1.Text.Trim();
                sD_rotation_2 = pnlScheExpDaily.txtRotation_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRotation_2.Text.Trim();
                sD_rotation_3 = pnlScheExpDaily.txtRotation_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtRotation_3.Text.Trim();
                // This flag decides, at the end of the method, whether the slot's break members
                // copy the flexible-break and deduct values or take fixed defaults.
                sD_otdonetodatetime_1 = pnlScheExpDaily.cboOTDoneToWork_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_otdonetodatetime_2 = pnlScheExpDaily.cboOTDoneToWork_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_otdonetodatetime_3 = pnlScheExpDaily.cboOTDoneToWork_3.SelectedIndex == 0 ? "Yes" : "No";
                // The in/out, half-day deduct, break-to-work and include-break-in-overtime flags
                // all use the rule where index 0 gives "Yes" and anything else gives "No".
                sD_InOut_1 = pnlScheExpDaily.cboInOut_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_InOut_2 = pnlScheExpDaily.cboInOut_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_InOut_3 = pnlScheExpDaily.cboInOut_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_halfday_deduct_1 = pnlScheExpDaily.cboDeductHalfDay_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_halfday_deduct_2 = pnlScheExpDaily.cboDeductHalfDay_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_halfday_deduct_3 = pnlScheExpDaily.cboDeductHalfDay_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_to_work_1 = pnlScheExpDaily.cboBreakToWork_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_to_work_2 = pnlScheExpDaily.cboBreakToWork_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_to_work_3 = pnlScheExpDaily.cboBreakToWork_3.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_to_OT_1 = pnlScheExpDaily.cboIncludeBreakOvertime_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_to_OT_2 = pnlScheExpDaily.cboIncludeBreakOvertime_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_break_to_OT_3 = pnlScheExpDaily.cboIncludeBreakOvertime_3.SelectedIndex == 0 ? "Yes" : "No";
                // For the extra-break deduct flag, index 0 gives upper-case "YES", not "Yes". A
                // case-sensitive comparison against "Yes" elsewhere will not match this value.
                sD_detectextrabreak_deduct_1 = pnlScheExpDaily.cboDeductExtraBreak_1.SelectedIndex == 0 ? "YES" : "No";
                sD_detectextrabreak_deduct_2 = pnlScheExpDaily.cboDeductExtraBreak_2.SelectedIndex == 0 ? "YES" : "No";
                sD_detectextrabreak_deduct_3 = pnlScheExpDaily.cboDeductExtraBreak_3.SelectedIndex == 0 ? "YES" : "No";
                // The early-time flags use the same rule where index 0 gives "Yes".
                sD_earlyin_1 = pnlScheExpDaily.cboEarlyTime_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_earlyin_2 = pnlScheExpDaily.cboEarlyTime_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_earlyin_3 = pnlScheExpDaily.cboEarlyTime_3.SelectedIndex == 0 ? "Yes" : "No";
                // Minimum and maximum OT default to "0" when blank. Only the maximum is passed
                // through the hour conversion below.
                sD_minot_1 = pnlScheExpDaily.txtMinOT_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtMinOT_1.Text.Trim();
                sD_minot_2 = pnlScheExpDaily.txtMinOT_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtMinOT_2.Text.Trim();
                sD_minot_3 = pnlScheExpDaily.txtMinOT_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtMinOT_3.Text.Trim();
                sD_maxot_1 = pnlScheExpDaily.txtMaxOT_1.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtMaxOT_1.Text.Trim();
                sD_maxot_2 = pnlScheExpDaily.txtMaxOT_2.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtMaxOT_2.Text.Trim();
                sD_maxot_3 = pnlScheExpDaily.txtMaxOT_3.Text.Trim() == "" ? "0" : pnlScheExpDaily.txtMaxOT_3.Text.Trim();
                // The conversion runs after the blank-to-"0" default, so ConvertHHTOHM always
                // receives non-empty text. Under any other HourFormat setting the maximum OT is
                // kept as typed, and the minimum OT is never converted.
                if (SystemSettings.HourFormat == AppLib.DateTimeFormat_HourFormat.HourMinute)
                {
                    sD_maxot_1 = clsFuncs.ConvertHHTOHM(sD_maxot_1);
                    sD_maxot_2 = clsFuncs.ConvertHHTOHM(sD_maxot_2);
                    sD_maxot_3 = clsFuncs.ConvertHHTOHM(sD_maxot_3);
                }
                // The deduct-short flags also use the rule where index 0 gives "Yes". These are
                // the last values read from the panel.
                sD_deductshort_1 = pnlScheExpDaily.cboDeductShort_1.SelectedIndex == 0 ? "Yes" : "No";
                sD_deductshort_2 = pnlScheExpDaily.cboDeductShort_2.SelectedIndex == 0 ? "Yes" : "No";
                sD_deductshort_3 = pnlScheExpDaily.cboDeductShort_3.SelectedIndex == 0 ? "Yes" : "No";

                // Slot 1 fills sD_break_1 and sD_break_2. With the OT-done flag "Yes", they take
                // the flexible-break minutes and the deduct-break flag. For example, flexi "30"
                // with deduct index 1 gives "30" and "Yes". Otherwise they are fixed at "Yes" and
                // "No", so sD_break_1 holds either minutes or the text "Yes".
                if (sD_otdonetodatetime_1 == "Yes")
                {
                    sD_break_1 = sD_flexibebreak_1;
                    sD_break_2 = sD_deductbreak_1;
                }
                else
                {
                    sD_break_1 = "Yes";
                    sD_break_2 = "No";
                }

                // Slot 2 maps in the same way into sD_break_3 and sD_break_4, using its own
                // OT-done flag, flexible break and deduct flag.
                if (sD_otdonetodatetime_2 == "Yes")
                {
                    sD_break_3 = sD_flexibebreak_2;
                    sD_break_4 = sD_deductbreak_2;
                }
                else
                {
                    sD_break_3 = "Yes";
                    sD_break_4 = "No";
                }

                // Slot 3 maps into sD_break_5 and sD_break_6 in the same way. This is the final
                // step of the copy.
                if (sD_otdonetodatetime_3 == "Yes")
                {
                    sD_break_5 = sD_flexibebreak_3;
                    sD_break_6 = sD_deductbreak_3;
                }
                else
                {
                    sD_break_5 = "Yes";
                    sD_break_6 = "No";
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log with the module name, class name, method name
                // and full exception text, and is not rethrown. The caller gets no signal that the
                // members may be only partly updated.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winNewSchedule", "Save_Information()", ex.ToString());
            }
        }
    }

    #endregion
}
