using System.Collections.Generic;
using System.Data;

namespace Ingress.Attendance
{
    /// <summary>
    /// The state the pieces of winNewSchedule share: the window's mode, what was expanded, and the
    /// values read from the expanded panels before they are saved.
    /// </summary>
    public partial class winNewSchedule
    {
        /// <summary>The window's mode, one of the names of gc.en_frmUI.</summary>
        private string edLHEp3Pb4E = nameof(gc.en_frmUI.frmSchedule);
        /// <summary>Set while the expanded layout is shown.</summary>
        private bool fDmHENKBivl;
        /// <summary>Set when the copied schedule is weekly (abBHtAhOryd) or a shift roster (ybxHtMjwfJH).</summary>
        private bool abBHtAhOryd, ybxHtMjwfJH;

        private DataTable dtGrid;
        /// <summary>The roster calendar written with a weekly roster.</summary>
        private DataTable VuHHtvQQnFF;
        /// <summary>The weekly roster's values, cleared by R_ClearR1.</summary>
        private string riCHt5jejhn, z4XHtIoAD5s, XOaHtllvkjW, Gg9HtOOPFGg, jZyHtP1Noej, yHaHtsWovw0, JlvHtdJuoP7, cMaHtyMII4l, JX1HtgMewtg, jNNHtX3A2TA;
        /// <summary>The shift roster's counter and rows, reset by R_ClearR2.</summary>
        private int F2GHtzFjuLQ = 1;
        private List<string> UsQHE0VBPpn = new List<string>();

        private string sFlexiBrkCount, sD_workstart_1, sD_workstart_2, sD_workstart_3;
        private string sD_workend_1, sD_workend_2, sD_workend_3, sD_workbreakstart_1;
        private string sD_workbreakstart_2, sD_workbreakstart_3, sD_workbreakend_1, sD_workbreakend_2;
        private string sD_workbreakend_3, sD_OTstart_1, sD_OTstart_2, sD_OTstart_3;
        private string sD_OTend_1, sD_OTend_2, sD_OTend_3, sMaxWorkHours;
        private string sSeparationHours, sBreakTime, sDeductBreakFromOT, sOvertimeExceed;
        private string sDeductBreakFromWork, sTotalWorkExceed, sAutoAddTime, sWorkSurpassed;
        private string sWorkExceeds, sDifferentialOvertime, sMaxOT, sD_maxot_1;
        private string sD_maxot_2, sD_maxot_3, sD_flexibebreak_1, sD_flexibebreak_2;
        private string sD_flexibebreak_3, sD_deductbreak_1, sD_deductbreak_2, sD_deductbreak_3;
        private string sD_otdonetodatetime_1, sD_otdonetodatetime_2, sD_otdonetodatetime_3, sD_break_1;
        private string sD_break_2, sD_break_3, sD_break_4, sD_break_5;
        private string sD_break_6, sWorkHours, sWorkHourCalType, sFirstIn;
        private string sFirstOut, sSecondIn, sSecondOut, sBreakWorkHours;
        private string sBreakWorkHourCalType, sBRFirstIn, sBRFirstOut, sBRSecondIn;
        private string sBRSecondOut, sFlexiShiftTimeTag, sWorkCode, sAbsentEntryCalType;
        private string sFILO, sPairFirstIn, sInOut, sAutoBreak;
        private string sLastIn, sDoublePunch, sIgnoreBreakDesc, sAutoAddBreak;
        private string sBreakPaid, sIncludeBreak, sExcludeBreak, sAutoDeduction;
        private string sAutoAddition, sMinOT, sOTRestday, sD_grace_1;
        private string sD_replacelatest_1, sD_roundingmins_1, sD_rounding_1, sD_grace_2;
        private string sD_replacelatest_2, sD_roundingmins_2, sD_rounding_2, sD_grace_3;
        private string sD_replacelatest_3, sD_roundingmins_3, sD_rounding_3, sD_latetol_1;
        private string sD_breaklatetol_1, sD_breakouttol_1, sD_outtol_1, sD_OTintol_1;
        private string sD_OToutol_1, sD_in_latetolmin_1, sD_break_latetolmin_1, sD_breakout_tolmin_1;
        private string sD_out_tolmin_1, sD_OTintolmin_1, sD_OToutolmin_1, sD_in_latetol_roundingto_1;
        private string sD_break_latetol_roundingto_1, sD_breakout_tol_roundingto_1, sD_out_tol_roundingto_1, sD_OTin_tol_roundingto_1;
        private string sD_OTout_tol_roundingto_1, sD_latetol_2, sD_breaklatetol_2, sD_breakouttol_2;
        private string sD_outtol_2, sD_OTintol_2, sD_OToutol_2, sD_in_latetolmin_2;
        private string sD_break_latetolmin_2, sD_breakout_tolmin_2, sD_out_tolmin_2, sD_OTintolmin_2;
        private string sD_OToutolmin_2, sD_in_latetol_roundingto_2, sD_break_latetol_roundingto_2, sD_breakout_tol_roundingto_2;
        private string sD_out_tol_roundingto_2, sD_OTin_tol_roundingto_2, sD_OTout_tol_roundingto_2, sD_latetol_3;
        private string sD_breaklatetol_3, sD_breakouttol_3, sD_outtol_3, sD_OTintol_3;
        private string sD_OToutol_3, sD_in_latetolmin_3, sD_break_latetolmin_3, sD_breakout_tolmin_3;
        private string sD_out_tolmin_3, sD_OTintolmin_3, sD_OToutolmin_3, sD_in_latetol_roundingto_3;
        private string sD_break_latetol_roundingto_3, sD_breakout_tol_roundingto_3, sD_out_tol_roundingto_3, sD_OTin_tol_roundingto_3;
        private string sD_OTout_tol_roundingto_3, sD_in_latetol_replacelatest_1, sD_in_latetol_replacelatest_2, sD_in_latetol_replacelatest_3;
        private string sD_break_latetol_replacelatest_1, sD_break_latetol_replacelatest_2, sD_break_latetol_replacelatest_3, sD_breakout_tol_replacelatest_1;
        private string sD_breakout_tol_replacelatest_2, sD_breakout_tol_replacelatest_3, sD_out_tol_replacelatest_1, sD_out_tol_replacelatest_2;
        private string sD_out_tol_replacelatest_3, sD_OTin_tol_replacelatest_1, sD_OTin_tol_replacelatest_2, sD_OTin_tol_replacelatest_3;
        private string sD_OTout_tol_replacelatest_1, sD_OTout_tol_replacelatest_2, sD_OTout_tol_replacelatest_3, sD_rotation_1;
        private string sD_rotation_2, sD_rotation_3, sD_InOut_1, sD_InOut_2;
        private string sD_InOut_3, sD_halfday_deduct_1, sD_halfday_deduct_2, sD_halfday_deduct_3;
        private string sD_break_to_work_1, sD_break_to_work_2, sD_break_to_work_3, sD_break_to_OT_1;
        private string sD_break_to_OT_2, sD_break_to_OT_3, sD_detectextrabreak_deduct_1, sD_detectextrabreak_deduct_2;
        private string sD_detectextrabreak_deduct_3, sD_earlyin_1, sD_earlyin_2, sD_earlyin_3;
        private string sD_minot_1, sD_minot_2, sD_minot_3, sD_deductshort_1;
        private string sD_deductshort_2, sD_deductshort_3;
    }
}
