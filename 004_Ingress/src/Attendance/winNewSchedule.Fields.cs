/*
 * Holds the state that the other parts of winNewSchedule share through plain instance fields: the
 * window's mode, worked out on every read from sStatus, the expand flag, the grid and roster
 * tables, and many text fields that the expanded panels fill before saving. sWindowMode maps a
 * sStatus of "Schedule" to "frmCopySchedule" and "Roster" to "frmRoster". Any other value, null
 * included, maps to "frmSchedule". Only the shift-roster counter and list have initialisers, so
 * every other DataTable and string here starts null and must be assigned before it is read.
 */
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
        /// <summary>The window's mode, one of the names of gc.en_frmUI: the one its opener's status means (OK's cases, AttendanceManagement's Add).</summary>
        private string sWindowMode => sStatus == "Schedule" ? nameof(gc.en_frmUI.frmCopySchedule) : sStatus == "Roster" ? nameof(gc.en_frmUI.frmRoster) : nameof(gc.en_frmUI.frmSchedule);
        /// <summary>Set while the expanded layout is shown.</summary>
        private bool isExpanded;
        /// <summary>Set when the copied schedule is weekly (isCopyWeekly) or a shift roster (isCopyShiftRoster).</summary>
        private bool isCopyWeekly, isCopyShiftRoster;

        /// <summary>
        /// dtGrid has no initialiser, so it stays null until another part of the class assigns it,
        /// and any code that reads it first must expect null.
        /// </summary>
        private DataTable dtGrid;
        /// <summary>The roster calendar written with a weekly roster.</summary>
        private DataTable dtWeeklyRosterCalendar;
        /// <summary>The weekly roster's values, cleared by R_ClearR1.</summary>
        private string riCHt5jejhn, z4XHtIoAD5s, XOaHtllvkjW, Gg9HtOOPFGg, jZyHtP1Noej, yHaHtsWovw0, JlvHtdJuoP7, cMaHtyMII4l, JX1HtgMewtg, jNNHtX3A2TA;
        /// <summary>The shift roster's counter and rows, reset by R_ClearR2.</summary>
        private int iShiftRosterCounter = 1;
        /// <summary>
        /// The list is created empty with each window, so adding rows needs no null check. The
        /// counter above starts at 1 while the list starts with a count of 0, so the first counter
        /// value handed out is 1.
        /// </summary>
        private List<string> lstShiftRosterRows = new List<string>();

        /// <summary>
        /// Every setting from here on is held as text, even those whose names suggest times, counts
        /// or flags. Any code that needs a number, time or yes/no from one of them must parse it
        /// and handle null, which each of them holds until assigned.
        /// </summary>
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
        /// <summary>
        /// sWorkHours and sBreakWorkHours each sit next to a matching ...CalType field. Each pair
        /// also has its own four in/out fields: sFirstIn to sSecondOut for sWorkHours, and
        /// sBRFirstIn to sBRSecondOut for sBreakWorkHours.
        /// </summary>
        private string sD_break_6, sWorkHours, sWorkHourCalType, sFirstIn;
        private string sFirstOut, sSecondIn, sSecondOut, sBreakWorkHours;
        private string sBreakWorkHourCalType, sBRFirstIn, sBRFirstOut, sBRSecondIn;
        private string sBRSecondOut, sFlexiShiftTimeTag, sWorkCode, sAbsentEntryCalType;
        private string sFILO, sPairFirstIn, sInOut, sAutoBreak;
        private string sLastIn, sDoublePunch, sIgnoreBreakDesc, sAutoAddBreak;
        private string sBreakPaid, sIncludeBreak, sExcludeBreak, sAutoDeduction;
        /// <summary>
        /// From sD_grace_1 on, most settings come in three copies ending _1, _2 and _3. Nothing
        /// ties the copies together, so adding a setting for one index needs matching fields, reads
        /// and writes for the other two.
        /// </summary>
        private string sAutoAddition, sMinOT, sOTRestday, sD_grace_1;
        private string sD_replacelatest_1, sD_roundingmins_1, sD_rounding_1, sD_grace_2;
        private string sD_replacelatest_2, sD_roundingmins_2, sD_rounding_2, sD_grace_3;
        private string sD_replacelatest_3, sD_roundingmins_3, sD_rounding_3, sD_latetol_1;
        /// <summary>
        /// The tolerance block repeats one pattern for each index. For each of latetol,
        /// breaklatetol, breakouttol, outtol, OTintol and OToutol there is a base field, a
        /// ...tolmin_N field and a ...tol_roundingto_N field. The ...replacelatest_N fields further
        /// down add a fourth field for each.
        /// </summary>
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
        /// <summary>
        /// sD_deductshort closes the indexed set with its three copies. sD_break_1 to sD_break_6 is
        /// the one indexed group here that runs past three.
        /// </summary>
        private string sD_deductshort_2, sD_deductshort_3;

        // The expanded panels' values as the creation steps (CreateSchedule, CreateRoster) pass
        // them on: the weekday tables of each shift, then the settings of each kind of schedule.
        private DataTable qMDH374sKsN, PZZH3x1HCkT, hB0H3w7ci6v, rnYH3e30h5J, sIkH3hiJUcG, LfWH3tW8F5y;
        /// <summary>
        /// Each of these tables is null until the creation steps assign it. dtWeeklyWeekdays,
        /// dtCompressedWeekdays and dtFlexiWeekdays are separate tables, so filling one leaves the
        /// others as they were.
        /// </summary>
        private DataTable dtWeeklyWeekdays, dtCompressedWeekdays, I28H320jYNS, CyHH3Ccqs5S, MqcH3j3xRpw, wZvH3DQwrj1;
        private DataTable qRiH3TZt1xE, awuH3LjC7CG, eegH3ZXXq3G, vRWH3nXYjVy, XE1H3oCC7rZ, pVaH3WZ8rvx;
        /// <summary>
        /// dtShiftRosterCalendar is a separate table from dtWeeklyRosterCalendar, so clearing or
        /// refilling one leaves the other untouched.
        /// </summary>
        private DataTable lmfH33QvTLS, QdLH3EEKw1J, dtFlexiWeekdays, dtShiftRosterCalendar;
        /// <summary>
        /// These values are separate fields rather than a collection. Adding or removing a setting
        /// therefore means changing every step that writes or reads the matching field.
        /// </summary>
        private string r3xHTeUR8cr, sE6HTWDQc46, De0HTT6Sbiv, GRgHThPgAHn, xBfHT3N242e, G0HHTLUyvDi;
        private string CmLHhbOCogQ, xXkHhRpGJG7, gDEHhQq96DQ, D1CHhVryJcR, p8JHhU1DHMi, yMNHhN9uX7o;
        private string D8FHTtNm0k7, vFSHTEKMPRC, AvVHT8dj9qg, CBSHT9rpQVD, SOJHTKLjxsD, S8VHTrsVDNr;
        private string BbFHhpl8Njj, HPxHhGPFbtJ, TVOHhBsNBb5, HJJHh4DB6jN, n1VHhk0Nsed, ijpHhiL3mJQ;
        private string L29Hh246nNR, AWQHh7BLbQn, VKbHhZZKghF, HpiHhCd6Y16, ottHhxe9e6a, sWsHhnyMq7n;
        private string KstHhjvhbvu, cPhHTSiL3ie, kxjHhw3ikYB, kbaHTAqgha0, vKhHhow32S4, xXhHhLtMlgY;
        private string IyyHTMT2MnL, DtAHTqyr0Lo, fV5HTuTtwjq, rblHT5GUsMr, x5kHTIEhN1f, TmeHhDi0Kxr;
        private string Ka4HTljUtnQ, z1wHTOUMRfK, CFPHTs3cmTr, dI3HTPGFfmj, zQ5HTdbHa1S, B6UHTytXLPi;
        private string nBxHTgHZVNc, KnLHheHux0x, NqCHhW3kpII, MdFHhTcksEU, N5THhfjxyTP, u3RHhFYNmfY;
        private string XhxHhaY8fkP, eB8HhYNrRru, SgTHhmtnKWC, MgcHhcoOlrI, daLHhhaIwGQ, gmHHhJQpJ1c;
        private string R1sHh6g1k9O, eNRHh36HemD, ib4HTXW5Yd9, PAtHTvCYSSd, mpdHTzi5BKT, FPCHh0KOPfW;
        private string B0cHh1Zn3di, kSkHhHB2bmT, aLpHL6QwnVQ, qfiHLQVDyb0, eGJHLNKvnDn, X6oHLBEB7Rp;
        private string RWZHLiqoAH6, AUfHLZ8ZZIE, tBUH3P4Hwfr, xRdH3yK0hJD, Uu3H3v2x8it, pRSHL1DopkM;
        private string Do4HLFauJ5c, yDDHLY4jTTb, TpiHL3ZpwSJ, dcJHLEOBSUj, ObYHLK2YmlM, a60HLAUNFRI;
        private string PNKHLuFYdFK, xxQHLlrb0sh, FZ5HLs0B7QU, rOEHLgoREJt, TAaHLzQ7Vh1, JfgHtHZ0N3P;
        private string rl1Htmlxe1K, YWRHtcwGIFm, KBZH39gVawq, IiOH3SBwK8F, OCfH3qG2BVG, p5WH3IK00AE;
        private string rthHtCOrlm2, CefHtj4VIn3, NNRHt2WhLrG, wfHHtDEr8Rm, OBtHtbwmiU3, lifHLopLMmS;
        private string MIRHLWSI0OS, hqJHtVWQWbE, Jm9Ht4pZKQ8, qgLHtprTDxr, f2RHLnm0N3K, rrgHLJrgMI9;
        private string pjRHLRVKpIm, wTUHLUVUlGg, KUhHLG6cS52, aX0HLkrA7SZ, CPEHL78HR1g, P3iH3Of3DUd;
        private string yMvH3dGwc17, TkrH3XVvn5O, ppXHL0KIS6T, zLmHLf22a7j, lRMHLaWtLXp, xLAHLhO7bqD;
        private string ualHLtrGfZT, s9gHL99i7Lt, wOTHLSR8aeR, TKkHLqf4XDL, IWDHLII7xvN, q3tHLPQRij9;
        private string YwNHLyJL6cw, jkeHLvgVkSs, halHt1R7SQ7, x2FHtFIbDp1, kvKHtY22fS9, xLNH38iR7KI;
        private string jh0H3rVFV8B, nlRH3MR4Cy8, A9WH35WNwXN, aOxHtZaOGO3, c08HtnaJofL, HjTHtiZsYPt;
        private string BWwHtoEOLEk, Y3oHt6wYcjV, FDPHLwcw7Do, ocDHLeeejUL, WI1HtQKisVi, d9QHtBPHe91;
        private string JhIHtNYEJkD, u5wHLx1wl3n, R9jHLbXoLjh, mctHLVbnw3v, qqNHLpOLUen, QjSHL4a5Hsw;
        private string UGPHL2sq4al, KoZHLCT7J7X, WHBH3sMhH2i, jb0H3ga3nxm, PL7H3z0850Z, lMlHLHWWRoX;
        private string oksHLmTE8Z3, K3lHLcBG7Lm, erEHLL9IRwi, xQUHL8VtUdA, UQyHLrcjwkd, h90HLMwvLq9;
        private string i97HL52jIMt, WvwHLOhICk9, Ae1HLdPHryr, dwfHLXbZhJZ, oGRHt0aWgEf, sMmHtfsoldw;
        private string KOKHta3C1NK, DApHtJxvEif, iiHH3KtQgL7, yLPH3AI8lKb, FsLH3uiIDFW, K74H3lXhncu;
        private string dPHHtxE8HhP, F85HtwP4Trv, x74Ht7bhGl7, KusHte3aFc5, npaHtRcOcMT, kpFHLDidkHL;
        private string HwgHLTfW3g8, JLIHtUvISqd, WfuHtkCfGZ7, yHAHtGhqOlx, k57HLjoFgmv, lkXHh8eZRv1;
        private string lUlHh9psHRp, YZfHhKeEQoV, PiNH3kTCAQ5, nKXHhrmFxGK, KpDHhSuQEHB, DasHhAyMqao;
        private string ld9HhMmqA6f, KqIHhqnO67q, u9fHhumffao, FQbHh5ePgAy, WrPHhIPoNuD, cVjHhlmmyTJ;
        private string qY1HhOQKsiB, VigHhPwVvnb, xLqHhsMb30h, R3rHhdqgQRk, MY1HhyvcNra, oc6HhgfIHQL;
        private string gsnHhX1vTOP, sQDHhvqHayx, CTiHhz0vG09, AR7H30vuqkt, hDRH31pOotP, Wb8H3HNlekB;
        private string PpJH3fN0BCR, ETyH3Fb4ee5, qPkH3mQ7SBZ, eT8H3aAvXMu, TrnH3YJMlI1, l0NH3c28A3s;
        private string hYoH3JSGVak, pKAH36QvFN3, zsCH3b0WJPG, F3wH3R78TWO, iu6H3QP9U7h, eGaH3VUD7OD;
        private string PmDH3UVUM9e, rMrH3NY3eqf, dyYH3pNwGcR, rwLH34AcTh1, y1FHE6RpuvA, xtcHEbUdUlZ;
        /// <summary>
        /// Like the rest, these start null, so a setting left unfilled reaches the creation steps
        /// as null rather than as empty text.
        /// </summary>
        private string DP2HERK49DW, zAvHEQyfr08;
    }
}
