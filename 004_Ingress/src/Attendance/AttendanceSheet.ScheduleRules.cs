/*
 * Works out lateness and early-leave figures for one attendance-grid row from its punch totals and
 * its schedule, and writes them into the row's TOTAL_INCOME, BREAK_LATE, BREAK_INCOME, OT_MINUS
 * and OT_INCOME cells. ApplyScheduleRules stops when the schedule or the punches are wholly blank,
 * moves times that fall before the day's anchor into the next day, and reads break and OT
 * allowances from the schedule's settings. It then branches on ScheType, otdonetowork, job_costing
 * and which punch strings are set, passing time pairs to In, Out and fTimeRoundOK or writing cells
 * itself. The _x flags are applied last, and exceptions are logged rather than thrown.
 */
#pragma warning disable 1591

namespace Ingress.Attendance {
    
    
    /// <summary>
    /// AttendanceSheet
    /// </summary>
    public partial class AttendanceSheet : System.Windows.Controls.UserControl
    {
        
        
        /// <summary>
        /// NoInlining keeps ApplyScheduleRules as its own stack frame, so the trace inside
        /// ex.ToString, which the catch at the end logs, names this method and not a caller it was
        /// folded into.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyScheduleRules(AppLib.model.ObjAttendance att, AppLib.model.ObjSche sche, int rowHandle)
        {
            // These defaults apply when the schedule has no settings row: outAsIn and otAsIn are
            // "normal", minusMandatory is "NO" and both allowances are 0. With allowances of 0,
            // every allowance test below takes its zero-allowance path.
            string outAsIn = "normal";
            string otAsIn = "normal";
            string minusMandatory = "NO";
            int breakMinus = 0;
            int otMinus = 0;
            try
            {
                // Times are minutes from midnight, and -1 marks a blank slot. When all six
                // scheduled slots are -1 there is nothing to compare against, so the method
                // returns and leaves the row untouched. The & operators evaluate every test, which
                // changes nothing here because none has side effects.
                if ((sche.sche_in == -1 & (sche.sche_break == -1 & (sche.sche_resume == -1 & (sche.sche_out == -1 & (sche.sche_ot == -1 & sche.sche_done == -1)))))) return;
                // A row whose six punch totals are all -1 also returns before any cell is written,
                // so it keeps whatever values it held before.
                if ((att.total_in == -1 & (att.total_break == -1 & (att.total_resume == -1 & (att.total_out == -1 & (att.total_ot == -1 & att.total_done == -1)))))) return;
                // Each set scheduled slot earlier than sche_in counts as next-day and has 1440
                // minutes (one day) added, which keeps a night schedule in rising order. Example:
                // sche_in 1320 and sche_out 360 give sche_out 1800. A slot equal to sche_in stays
                // where it is. If sche_in itself is -1, no set slot lies below it and nothing
                // moves. The same rule repeats for resume, out, ot and done.
                sche.sche_break = ((sche.sche_break != -1) ? ((sche.sche_in > sche.sche_break) ? (sche.sche_break + 1440) : sche.sche_break) : sche.sche_break);
                sche.sche_resume = ((sche.sche_resume != -1) ? ((sche.sche_in > sche.sche_resume) ? (sche.sche_resume + 1440) : sche.sche_resume) : sche.sche_resume);
                sche.sche_out = ((sche.sche_out != -1) ? ((sche.sche_in > sche.sche_out) ? (sche.sche_out + 1440) : sche.sche_out) : sche.sche_out);
                sche.sche_ot = ((sche.sche_ot != -1) ? ((sche.sche_in > sche.sche_ot) ? (sche.sche_ot + 1440) : sche.sche_ot) : sche.sche_ot);
                sche.sche_done = ((sche.sche_done != -1) ? ((sche.sche_in > sche.sche_done) ? (sche.sche_done + 1440) : sche.sche_done) : sche.sche_done);
                // Type 2 anchors the punches on the employee's own in punch instead of the
                // scheduled start, and only when that punch exists. With total_in at -1, every
                // other punch is left exactly as read.
                if ((sche.ScheType == 2)) {
                    // Example: total_in 1300 and total_break 90 give total_break 1530. A
                    // total_break of 1310 stays, because it follows the in punch. Blank (-1)
                    // punches never shift, since the first test excludes them.
                    att.total_break = ((((att.total_break != -1) 
                                & (att.total_in != -1)) 
                                ? ((att.total_in > att.total_break) ? (att.total_break + 1440) : att.total_break) : att.total_break));
                    att.total_resume = ((((att.total_resume != -1) 
                                & (att.total_in != -1)) 
                                ? ((att.total_in > att.total_resume) ? (att.total_resume + 1440) : att.total_resume) : att.total_resume));
                    att.total_out = ((((att.total_out != -1) 
                                & (att.total_in != -1)) 
                                ? ((att.total_in > att.total_out) ? (att.total_out + 1440) : att.total_out) : att.total_out));
                    att.total_ot = ((((att.total_ot != -1) 
                                & (att.total_in != -1)) 
                                ? ((att.total_in > att.total_ot) ? (att.total_ot + 1440) : att.total_ot) : att.total_ot));
                    att.total_done = ((((att.total_done != -1) 
                                & (att.total_in != -1)) 
                                ? ((att.total_in > att.total_done) ? (att.total_done + 1440) : att.total_done) : att.total_done));
                }
                else {
                    // Other types anchor on sche_in, so any set punch below the scheduled start
                    // has 1440 added. Example: sche_in 1320 and total_out 420 give 1860. The test
                    // looks only at sche_in, so with sche_in 480 a break punch at 470 also becomes
                    // 1910, and every branch below treats it as next-day.
                    att.total_break = ((att.total_break != -1) ? ((sche.sche_in > att.total_break) ? (att.total_break + 1440) : att.total_break) : att.total_break);
                    att.total_resume = ((att.total_resume != -1) ? ((sche.sche_in > att.total_resume) ? (att.total_resume + 1440) : att.total_resume) : att.total_resume);
                    att.total_out = ((att.total_out != -1) ? ((sche.sche_in > att.total_out) ? (att.total_out + 1440) : att.total_out) : att.total_out);
                    att.total_ot = ((att.total_ot != -1) ? ((sche.sche_in > att.total_ot) ? (att.total_ot + 1440) : att.total_ot) : att.total_ot);
                    att.total_done = ((att.total_done != -1) ? ((sche.sche_in > att.total_done) ? (att.total_done + 1440) : att.total_done) : att.total_done);
                }
                // Settings are looked up by att.iSche and read from the first row only. With a
                // null or empty table, the defaults set at the top stay in force for the rest of
                // the method.
                System.Data.DataTable dtSettings = AppLib.lib.clsSQL.Schedule_GetScheduleSettings(att.iSche.ToString());
                try {
                    // The && matters here: it stops Rows.Count being read on a null table.
                    if (((dtSettings != null) 
                                && (0 < dtSettings.Rows.Count))) {
                        outAsIn = dtSettings.Rows[0]["out_as_in"].ToString();
                        otAsIn = dtSettings.Rows[0]["ot_as_in"].ToString();
                        // breakMinus and otMinus act as allowances below. breakMinus is subtracted
                        // from the break length and otMinus from the out-to-ot gap, so both are in
                        // the same minute units as the punch totals.
                        breakMinus = AppLib.lib.clsCommon.ToInt(dtSettings.Rows[0]["sche_break_late_minus"]);
                        otMinus = AppLib.lib.clsCommon.ToInt(dtSettings.Rows[0]["sche_ot_alone_minus"]);
                        minusMandatory = dtSettings.Rows[0]["sche_minus_mandatory"].ToString();
                    }
                }
                finally {
                    // Disposal is in finally, so the table is released even when a column read
                    // above throws. That exception still reaches the outer catch and is logged
                    // there.
                    if ((dtSettings != null)) {
                        dtSettings.Dispose();
                    }
                }
                // Types 0 and 1 use the graced rules that follow. Every other type goes to the
                // final branch, whose window tests carry no grace.
                if (((sche.ScheType == 0) 
                            | (sche.ScheType == 1))) {
                    // otdonetowork 2 with a set sche_done makes done the end of the working day
                    // and judges up to six punches. Otherwise the four-punch rules further down
                    // apply, with out as the end of the day.
                    if (((sche.otdonetowork == 2) 
                                & (sche.sche_done != -1))) {
                        // A punch counts as present when its string differs from "", so a null
                        // string also passes. This first case needs all six punches; the cases
                        // after it handle partial days.
                        if (((((((att.att_in != "") 
                                        & (att.att_break != "")) 
                                        & (att.att_resume != "")) 
                                        & (att.att_out != "")) 
                                        & (att.att_ot != "")) 
                                        & (att.att_done != ""))) {
                            // The day's start and end pairs go first, to In and Out, together with
                            // the late-in and early-out leave and hour settings. Every break and
                            // OT pair after this passes 0 for both settings.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", sche.late_in_leave, sche.late_in_hour);
                            this.Out(rowHandle, sche.sche_done, att.total_done, sche.done_grace, "normal", sche.early_out_leave, sche.early_out_hour);
                            // After In and Out have run, a done total from 0 to 180 inclusive
                            // resets TOTAL_INCOME to 0. For example, 120 resets it and 181 does
                            // not. The total tested is the value left after the next-day shift
                            // above.
                            if (((0 <= att.total_done) 
                                        & (att.total_done <= 180))) {
                                this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            }
                            // With a break allowance, the break is judged as one block. Two tests
                            // pick the case below: whether the break punch is before sche_break
                            // minus break_grace, and whether the resume punch is after sche_resume
                            // plus resume_grace. When both punches are inside their windows, only
                            // the break's length counts.
                            if ((breakMinus != 0)) {
                                if ((((sche.sche_break - sche.break_grace) <= att.total_break) 
                                            & ((sche.sche_resume + sche.resume_grace) >= att.total_resume))) {
                                    // Example: breakMinus 60, resume_grace 5, break 720 and resume
                                    // 790 give a 70-minute break. That is over 65, so BREAK_LATE
                                    // takes GetTotalShort(10), the minutes past the allowance. The
                                    // grace widens the threshold but is not subtracted. A
                                    // 64-minute break zeroes both cells.
                                    if (((att.total_resume - att.total_break) 
                                                > (breakMinus + sche.resume_grace))) {
                                        // Convert.ToDecimal parses the GetTotalShort string with
                                        // the current culture. A string that is not a number in
                                        // that culture throws FormatException, which the catch at
                                        // the end logs; cells already written stay as they are.
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume - (att.total_break + breakMinus))));
                                        // BREAK_INCOME is cleared in the same step, so a break
                                        // inside its window yields at most a BREAK_LATE figure and
                                        // never both.
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                    }
                                }
                                else if ((((sche.sche_break - sche.break_grace) 
                                            > att.total_break) 
                                            & ((sche.sche_resume + sche.resume_grace) 
                                            < att.total_resume))) {
                                    // Out early and back late: the allowance is not applied. The
                                    // break pair goes to Out and the resume pair to In, each with
                                    // its own scheduled time and grace.
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                }
                                else if (((sche.sche_break - sche.break_grace) 
                                            > att.total_break)) {
                                    // Out early only: lateness is counted from the scheduled break
                                    // plus allowance and grace, not from the break punch. Example:
                                    // sche_break 720, breakMinus 60 and resume_grace 5 give a
                                    // limit of 785, so resume 790 writes GetTotalShort(5) to
                                    // BREAK_LATE and resume 780 writes 0. The break pair goes to
                                    // Out in both paths.
                                    if ((att.total_resume 
                                                > (sche.sche_break + breakMinus + sche.resume_grace))) {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume 
                                                        - (sche.sche_break + breakMinus + sche.resume_grace))));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                    }
                                }
                                else if (((sche.sche_resume + sche.resume_grace) 
                                            < att.total_resume)) {
                                    // Back late, but the break began before sche_resume minus
                                    // breakMinus. lRF starts at 0 and is passed by ref to
                                    // fTimeRoundOK for the resume pair. The minutes from the break
                                    // punch to sche_resume minus breakMinus are then added to it
                                    // by Report_AddTwoStringTime, and the sum goes to
                                    // BREAK_INCOME. A break at or after that point skips this:
                                    // BREAK_LATE is cleared and the resume pair goes to In.
                                    if ((att.total_break 
                                                < (sche.sche_resume - breakMinus))) {
                                        decimal lRF = default(decimal);
                                        this.fTimeRoundOK(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0, ref lRF);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        // With sche_resume 780 and breakMinus 60, the latest
                                        // allowed start is 720, so a break at 700 gives
                                        // GetTotalShort(20), and that string is added to lRF's
                                        // text.
                                        string lSResume = AppLib.lib.clsFuncs.GetTotalShort(((sche.sche_resume - breakMinus) - att.total_break));
                                        // lRF.ToString formats with the current culture, and
                                        // Convert.ToDecimal parses the sum with the current
                                        // culture. A result that is not numeric in that culture
                                        // throws into the catch below.
                                        decimal lResume = System.Convert.ToDecimal(AppLib.lib.clsFuncs.Report_AddTwoStringTime(lRF.ToString(), lSResume, true));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", lResume);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                }
                            }
                            else {
                                if (((minusMandatory == "YES") 
                                            & ((breakMinus > 0) 
                                            & ((att.total_resume - att.total_break) > breakMinus)))) {
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume - att.total_break) 
                                                    - breakMinus));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                }
                                else {
                                    // The break and resume punches go to Out and In against
                                    // sche_break and sche_resume with their own graces, and no
                                    // allowance is applied.
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                }
                            }
                            // The out-to-ot gap uses the same four cases as the break. sche_out
                            // and out_grace take the place of the break window, and sche_ot and
                            // ot_grace the place of the resume window. Excess goes to OT_MINUS,
                            // and the fTimeRoundOK route fills OT_INCOME.
                            if ((otMinus != 0)) {
                                if ((((sche.sche_out - sche.out_grace) <= att.total_out) 
                                            & ((sche.sche_ot + sche.ot_grace) >= att.total_ot))) {
                                    // Example: otMinus 30, ot_grace 5, out 1080 and ot 1120 give a
                                    // 40-minute gap. That is over 35, so OT_MINUS takes
                                    // GetTotalShort(10) and OT_INCOME is set to 0. A 35-minute gap
                                    // zeroes both cells.
                                    if (((att.total_ot - att.total_out) 
                                                > (otMinus + sche.ot_grace))) {
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot - att.total_out) 
                                                        - otMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                    }
                                }
                                else if ((((sche.sche_out - sche.out_grace) 
                                            > att.total_out) 
                                            & ((sche.sche_ot + sche.ot_grace) 
                                            < att.total_ot))) {
                                    // Out early and ot late: as with the break, no allowance
                                    // applies, and the two pairs go to Out and In with out_grace
                                    // and ot_grace.
                                    this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                }
                                else if (((sche.sche_out - sche.out_grace) 
                                            > att.total_out)) {
                                    // Out early only: excess is measured from sche_out plus
                                    // otMinus plus ot_grace. Example: sche_out 1080, otMinus 30,
                                    // ot_grace 5 and ot 1125 give 1125 - 1115 = 10 in OT_MINUS,
                                    // after the out pair has gone to Out. An ot of 1115 or earlier
                                    // writes 0.
                                    if ((att.total_ot 
                                                > (sche.sche_out + otMinus + sche.ot_grace))) {
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot 
                                                        - (sche.sche_out + otMinus + sche.ot_grace))));
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                    }
                                }
                                else if (((sche.sche_ot + sche.ot_grace) 
                                            < att.total_ot)) {
                                    // OT began late, but out was before sche_ot minus otMinus. The
                                    // ref result of fTimeRoundOK for the ot pair is joined with
                                    // the minutes from out to that point. Example: sche_ot 1110,
                                    // otMinus 30 and out 1070 add GetTotalShort(10), and the sum
                                    // is written to OT_INCOME. A later out clears OT_MINUS and
                                    // passes the ot pair to In.
                                    if ((att.total_out 
                                                < (sche.sche_ot - otMinus))) {
                                        decimal lOTF = default(decimal);
                                        this.fTimeRoundOK(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0, ref lOTF);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                        string lSOT = AppLib.lib.clsFuncs.GetTotalShort(((sche.sche_ot - otMinus) 
                                                        - att.total_out));
                                        decimal lOT = System.Convert.ToDecimal(AppLib.lib.clsFuncs.Report_AddTwoStringTime(lOTF.ToString(), lSOT, true));
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", lOT);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                        this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                }
                            }
                            else {
                                if (((minusMandatory == "YES") 
                                            & ((otMinus > 0) 
                                            & ((att.total_ot - att.total_out) > otMinus)))) {
                                    this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                    decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot - att.total_out) 
                                                    - otMinus));
                                    this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                }
                                else {
                                    // The out and ot pairs go to Out and In against their own
                                    // scheduled times and graces, with no allowance.
                                    this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                }
                            }
                        }
                        else if (((att.att_in != "") 
                                    & (att.att_done != ""))) {
                            // In and done are present, but not all six punches. The start and end
                            // pairs go to In and Out as above. Then the break pair is handled if
                            // both break and resume exist, otherwise the out/ot pair if both
                            // exist, otherwise all four break and OT cells are zeroed.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", sche.late_in_leave, sche.late_in_hour);
                            this.Out(rowHandle, sche.sche_done, att.total_done, sche.done_grace, "normal", sche.early_out_leave, sche.early_out_hour);
                            if (((0 <= att.total_done) 
                                        & (att.total_done <= 180))) {
                                this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            }
                            if (((att.att_break != "") 
                                        & (att.att_resume != ""))) {
                                // Both break cells are cleared before the case analysis, so any
                                // cell that a case below does not write is left at 0 and not at an
                                // earlier value.
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                // Unlike the six-punch case, the early-only and late-only tests
                                // below are strict on both sides. An early break with resume
                                // exactly at sche_resume plus resume_grace matches neither, and
                                // falls to the final else, which passes both pairs to Out and In.
                                if ((breakMinus != 0)) {
                                    if ((((sche.sche_break - sche.break_grace) <= att.total_break) 
                                                & ((sche.sche_resume + sche.resume_grace) >= att.total_resume))) {
                                        if (((att.total_resume - att.total_break) 
                                                    > (breakMinus + sche.resume_grace))) {
                                            // Same length rule as the full-day branch. With
                                            // breakMinus 45 and resume_grace 5, a 52-minute break
                                            // is over 50 and writes GetTotalShort(7) to
                                            // BREAK_LATE, while a 50-minute break writes 0.
                                            decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume - (att.total_break + breakMinus))));
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                        }
                                        else {
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        }
                                    }
                                    else if ((((sche.sche_break - sche.break_grace) 
                                                > att.total_break) 
                                                & ((sche.sche_resume + sche.resume_grace) 
                                                < att.total_resume))) {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                    else if ((((sche.sche_break - sche.break_grace) 
                                                > att.total_break) 
                                                & ((sche.sche_resume + sche.resume_grace) 
                                                > att.total_resume))) {
                                        // The limit is sche_break plus breakMinus plus
                                        // resume_grace. With 720, 60 and 10 it is 790, so resume
                                        // 800 writes GetTotalShort(10) and resume 785 writes 0. In
                                        // both paths the early break pair goes to Out.
                                        if ((att.total_resume 
                                                    > (sche.sche_break + breakMinus + sche.resume_grace))) {
                                            this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                            decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume 
                                                            - (sche.sche_break + breakMinus + sche.resume_grace))));
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                        }
                                        else {
                                            this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        }
                                    }
                                    else if ((((sche.sche_resume + sche.resume_grace) 
                                                < att.total_resume) 
                                                & ((sche.sche_break - sche.break_grace) 
                                                < att.total_break))) {
                                        // Late resume with a break at or after its window start. A
                                        // break before sche_resume minus breakMinus gets
                                        // fTimeRoundOK's ref result plus the remaining gap to that
                                        // point in BREAK_INCOME. Any other break clears BREAK_LATE
                                        // and passes the resume pair to In.
                                        if ((att.total_break 
                                                    < (sche.sche_resume - breakMinus))) {
                                            decimal lRF = default(decimal);
                                            this.fTimeRoundOK(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0, ref lRF);
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                            string lSResume = AppLib.lib.clsFuncs.GetTotalShort(((sche.sche_resume - breakMinus) 
                                                            - att.total_break));
                                            decimal lResume = System.Convert.ToDecimal(AppLib.lib.clsFuncs.Report_AddTwoStringTime(lRF.ToString(), lSResume, true));
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", lResume);
                                        }
                                        else {
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                            this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                        }
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    if (((minusMandatory == "YES") 
                                                & ((breakMinus > 0) 
                                                & ((att.total_resume - att.total_break) > breakMinus)))) {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume - att.total_break) 
                                                        - breakMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                }
                            }
                            else if (((att.att_out != "") 
                                        & (att.att_ot != ""))) {
                                // Without a full break pair, the out/ot pair is handled instead.
                                // Both OT cells are cleared first, so cases that only call Out or
                                // In leave 0 in the cells they do not write.
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                if ((otMinus != 0)) {
                                    if ((((sche.sche_out - sche.out_grace) <= att.total_out) 
                                                & ((sche.sche_ot + sche.ot_grace) >= att.total_ot))) {
                                        if (((att.total_ot - att.total_out) 
                                                    > (otMinus + sche.ot_grace))) {
                                            decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot - att.total_out) 
                                                            - otMinus));
                                            // Example: otMinus 20, ot_grace 0, out 1020 and ot
                                            // 1050 give a 30-minute gap. That is over 20, so
                                            // OT_MINUS takes GetTotalShort(10) and OT_INCOME is 0.
                                            this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                        }
                                        else {
                                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                            this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                        }
                                    }
                                    else if ((((sche.sche_out - sche.out_grace) 
                                                > att.total_out) 
                                                & ((sche.sche_ot + sche.ot_grace) 
                                                < att.total_ot))) {
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                    }
                                    else if ((((sche.sche_out - sche.out_grace) 
                                                > att.total_out) 
                                                & ((sche.sche_ot + sche.ot_grace) 
                                                > att.total_ot))) {
                                        // Example: sche_out 1080, otMinus 30, ot_grace 5 and ot
                                        // 1130 give 1130 - 1115 = 15 for OT_MINUS after the early
                                        // out pair goes to Out. An ot of 1110 writes 0.
                                        if ((att.total_ot 
                                                    > (sche.sche_out + otMinus + sche.ot_grace))) {
                                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                            decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot 
                                                            - (sche.sche_out + otMinus + sche.ot_grace))));
                                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                        }
                                        else {
                                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                        }
                                    }
                                    else if ((((sche.sche_ot + sche.ot_grace) 
                                                < att.total_ot) 
                                                & ((sche.sche_out - sche.out_grace) 
                                                < att.total_out))) {
                                        // Ot after its window while out stayed in its window: an
                                        // out before sche_ot minus otMinus adds that gap to
                                        // fTimeRoundOK's ref result in OT_INCOME. Otherwise
                                        // OT_MINUS is cleared and the ot pair goes to In.
                                        if ((att.total_out 
                                                    < (sche.sche_ot - otMinus))) {
                                            decimal lOTF = default(decimal);
                                            this.fTimeRoundOK(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0, ref lOTF);
                                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                            string lSOT = AppLib.lib.clsFuncs.GetTotalShort(((sche.sche_ot - otMinus) 
                                                            - att.total_out));
                                            decimal lOT = System.Convert.ToDecimal(AppLib.lib.clsFuncs.Report_AddTwoStringTime(lOTF.ToString(), lSOT, true));
                                            this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", lOT);
                                        }
                                        else {
                                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                            this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                        }
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    if (((minusMandatory == "YES") 
                                                & ((otMinus > 0) 
                                                & ((att.total_ot - att.total_out) > otMinus)))) {
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot - att.total_out) 
                                                        - otMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                    }
                                }
                            }
                            else {
                                // Neither pair is complete, so all four break and OT cells are
                                // zeroed. TOTAL_INCOME is not written here apart from the 0-to-180
                                // rule above.
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                            }
                        }
                        else if (((att.att_in != "") 
                                    | ((att.att_break != "") 
                                    | ((att.att_resume != "") 
                                    | ((att.att_out != "") 
                                    | (att.att_ot != "")))))) {
                            // Reached when the six-punch and in-with-done cases did not match but
                            // at least one of in, break, resume, out or ot is set, so done may
                            // still be set when in is blank. In receives the start pair even when
                            // att_in is blank, and TOTAL_INCOME is always zeroed.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", sche.late_in_leave, sche.late_in_hour);
                            this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            // Whichever late punch is present stands in for done. With out set,
                            // early leave is sche_done minus total_out when out falls before
                            // sche_done minus done_grace, and it is written to OT_INCOME. Example:
                            // sche_done 1080, done_grace 10 and out 1020 give GetTotalShort(60),
                            // while out 1075 gives 0.
                            if ((att.att_out != "")) {
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                if (((sche.sche_done - sche.done_grace) > att.total_out)) {
                                    decimal lEarlyOut = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(sche.sche_done - att.total_out));
                                    this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", lEarlyOut);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                }
                                // The break pair then uses the same allowance cases as the
                                // in-with-done branch, but only when both break and resume are
                                // present. Otherwise both break cells are zeroed.
                                if (((att.att_break != "") 
                                            & (att.att_resume != ""))) {
                                    if ((breakMinus != 0)) {
                                        if ((((sche.sche_break - sche.break_grace) <= att.total_break) 
                                                    & ((sche.sche_resume + sche.resume_grace) >= att.total_resume))) {
                                            if (((att.total_resume - att.total_break) 
                                                        > (breakMinus + sche.resume_grace))) {
                                                // Same allowance arithmetic, measured from the break
                                                // punch: break 735, resume 810, breakMinus 60 and
                                                // resume_grace 0 give GetTotalShort(15) in
                                                // BREAK_LATE.
                                                decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume - (att.total_break + breakMinus))));
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                            }
                                            else {
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                            }
                                        }
                                        else if ((((sche.sche_break - sche.break_grace) 
                                                    > att.total_break) 
                                                    & ((sche.sche_resume + sche.resume_grace) 
                                                    < att.total_resume))) {
                                            this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                            this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                        }
                                        else if ((((sche.sche_break - sche.break_grace) 
                                                    > att.total_break) 
                                                    & ((sche.sche_resume + sche.resume_grace) 
                                                    > att.total_resume))) {
                                            if ((att.total_resume 
                                                        > (sche.sche_break + breakMinus + sche.resume_grace))) {
                                                this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                                decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume 
                                                                - (sche.sche_break + breakMinus + sche.resume_grace))));
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                            }
                                            else {
                                                this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                            }
                                        }
                                        else if ((((sche.sche_resume + sche.resume_grace) 
                                                    < att.total_resume) 
                                                    & ((sche.sche_break - sche.break_grace) 
                                                    < att.total_break))) {
                                            if ((att.total_break 
                                                        < (sche.sche_resume - breakMinus))) {
                                                decimal lRF = default(decimal);
                                                this.fTimeRoundOK(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0, ref lRF);
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                                string lSResume = AppLib.lib.clsFuncs.GetTotalShort(((sche.sche_resume - breakMinus) 
                                                                - att.total_break));
                                                decimal lResume = System.Convert.ToDecimal(AppLib.lib.clsFuncs.Report_AddTwoStringTime(lRF.ToString(), lSResume, true));
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", lResume);
                                            }
                                            else {
                                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                                this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                            }
                                        }
                                        else {
                                            this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                            this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                        }
                                    }
                                    else {
                                        if (((minusMandatory == "YES") 
                                                    & ((breakMinus > 0) 
                                                    & ((att.total_resume - att.total_break) > breakMinus)))) {
                                            this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                            decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume - att.total_break) 
                                                            - breakMinus));
                                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                        }
                                        else {
                                            this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                            this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                        }
                                    }
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                }
                            }
                            else if ((att.att_ot != "")) {
                                // Ot without out makes ot the last punch. OT_MINUS gets sche_done
                                // minus total_ot when ot is before sche_done minus done_grace, and
                                // the other three cells are zeroed.
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                if (((sche.sche_done - sche.done_grace) > att.total_ot)) {
                                    decimal lEarlyOut = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(sche.sche_done - att.total_ot));
                                    this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lEarlyOut);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                }
                            }
                            else if ((att.att_break != "")) {
                                // Break set with neither out nor ot: break is treated as the last
                                // punch, and its early leave against sche_done goes to
                                // BREAK_INCOME. Example: sche_done 1080, done_grace 10 and break
                                // 720 give GetTotalShort(360).
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                if (((sche.sche_done - sche.done_grace) > att.total_break)) {
                                    decimal lEarlyOut = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(sche.sche_done - att.total_break));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", lEarlyOut);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                }
                            }
                            else if ((att.att_resume != "")) {
                                // Resume without break, out or ot: its early leave against
                                // sche_done goes to BREAK_LATE, not BREAK_INCOME.
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                if (((sche.sche_done - sche.done_grace) > att.total_resume)) {
                                    decimal lEarlyOut = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(sche.sche_done - att.total_resume));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lEarlyOut);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                }
                            }
                            else {
                                // No break, resume, out or ot is set, so all four break and OT
                                // cells are zeroed.
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            }
                        }
                        else if (((att.att_done != "") 
                                    | ((att.att_break != "") 
                                    | ((att.att_resume != "") 
                                    | ((att.att_out != "") 
                                    | (att.att_ot != "")))))) {
                            // Reached only when in, break, resume, out and ot are all blank, since
                            // any one of them matches the branch above, so done is the only punch.
                            // OT_MINUS is cleared and the done pair goes to Out with the early-out
                            // leave and hour settings.
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.Out(rowHandle, sche.sche_done, att.total_done, sche.done_grace, "normal", sche.early_out_leave, sche.early_out_hour);
                            if ((att.att_resume != "")) {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                if ((att.total_resume > (sche.sche_in + sche.in_grace))) {
                                    decimal lLateIn = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - sche.sche_in));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lLateIn);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                }
                                if (((att.att_out != "") 
                                            & (att.att_ot != ""))) {
                                    if ((otMinus != 0)) {
                                        if ((((sche.sche_out - sche.out_grace) <= att.total_out) 
                                                    & ((sche.sche_ot + sche.ot_grace) >= att.total_ot))) {
                                            if (((att.total_ot - att.total_out) 
                                                        > (otMinus + sche.ot_grace))) {
                                                decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot - att.total_out) 
                                                                - otMinus));
                                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                            }
                                            else {
                                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                            }
                                        }
                                        else if ((((sche.sche_out - sche.out_grace) 
                                                    > att.total_out) 
                                                    & ((sche.sche_ot + sche.ot_grace) 
                                                    < att.total_ot))) {
                                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                            this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                        }
                                        else if ((((sche.sche_out - sche.out_grace) 
                                                    > att.total_out) 
                                                    & ((sche.sche_ot + sche.ot_grace) 
                                                    > att.total_ot))) {
                                            if ((att.total_ot 
                                                        > (sche.sche_out + otMinus + sche.ot_grace))) {
                                                this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                                decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot 
                                                                - (sche.sche_out + otMinus + sche.ot_grace))));
                                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                            }
                                            else {
                                                this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                            }
                                        }
                                        else if ((((sche.sche_ot + sche.ot_grace) 
                                                    < att.total_ot) 
                                                    & ((sche.sche_out - sche.out_grace) 
                                                    < att.total_out))) {
                                            if ((att.total_out 
                                                        < (sche.sche_ot - otMinus))) {
                                                decimal lOTF = default(decimal);
                                                this.fTimeRoundOK(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0, ref lOTF);
                                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                                string lSOT = AppLib.lib.clsFuncs.GetTotalShort(((sche.sche_ot - otMinus) 
                                                                - att.total_out));
                                                decimal lOT = System.Convert.ToDecimal(AppLib.lib.clsFuncs.Report_AddTwoStringTime(lOTF.ToString(), lSOT, true));
                                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", lOT);
                                            }
                                            else {
                                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                                this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                            }
                                        }
                                        else {
                                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                            this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                        }
                                    }
                                    else {
                                        if (((minusMandatory == "YES") 
                                                    & ((otMinus > 0) 
                                                    & ((att.total_ot - att.total_out) > otMinus)))) {
                                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                            decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_ot - att.total_out) 
                                                            - otMinus));
                                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                        }
                                        else {
                                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                            this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                        }
                                    }
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                    this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                }
                            }
                            else if ((att.att_break != "")) {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                if ((att.total_break > (sche.sche_in + sche.in_grace))) {
                                    decimal lLateIn = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_break - sche.sche_in));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", lLateIn);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                }
                            }
                            else if ((att.att_ot != "")) {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                if ((att.total_ot > (sche.sche_in + sche.in_grace))) {
                                    decimal lLateIn = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_ot - sche.sche_in));
                                    this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lLateIn);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                }
                            }
                            else if ((att.att_out != "")) {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                if ((att.total_out > (sche.sche_in + sche.in_grace))) {
                                    decimal lLateIn = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_out - sche.sche_in));
                                    this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", lLateIn);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                }
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            }
                        }
                        else if (((att.att_resume != "") 
                                    & (att.att_out != ""))) {
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            if ((att.total_resume > (sche.sche_in + sche.in_grace))) {
                                decimal lLateIn = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - sche.sche_in));
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lLateIn);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            }
                            if (((sche.sche_done - sche.done_grace) > att.total_out)) {
                                decimal lEarlyOut = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(sche.sche_done - att.total_out));
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", lEarlyOut);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                            }
                        }
                        else {
                            // No punch string is set, so every break, OT and total cell is zeroed.
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                        }
                    }
                    else {
                        // Four-punch rules for types 0 and 1 without a done-based day. With in,
                        // break, resume and out all present, the start and out pairs go to In and
                        // Out, and the break uses the same graced allowance cases as above. Ot and
                        // done are not examined in this branch.
                        if ((((att.att_in != "") 
                                    & (att.att_break != "")) 
                                    & ((att.att_resume != "") 
                                    & (att.att_out != "")))) {
                            // The leave and hour settings travel with the out pair here, because
                            // out ends the day in this mode.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", sche.late_in_leave, sche.late_in_hour);
                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", sche.early_out_leave, sche.early_out_hour);
                            if ((breakMinus != 0)) {
                                if ((((sche.sche_break - sche.break_grace) <= att.total_break) 
                                            & ((sche.sche_resume + sche.resume_grace) >= att.total_resume))) {
                                    // Example: breakMinus 30, resume_grace 0, break 750 and resume
                                    // 790 give a 40-minute break, so BREAK_LATE takes
                                    // GetTotalShort(10) and BREAK_INCOME is 0.
                                    if (((att.total_resume - att.total_break) 
                                                > (breakMinus + sche.resume_grace))) {
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume - (att.total_break + breakMinus))));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                    }
                                }
                                else if ((((sche.sche_break - sche.break_grace) 
                                            > att.total_break) 
                                            & ((sche.sche_resume + sche.resume_grace) 
                                            < att.total_resume))) {
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                }
                                else if ((((sche.sche_break - sche.break_grace) 
                                            > att.total_break) 
                                            & ((sche.sche_resume + sche.resume_grace) 
                                            > att.total_resume))) {
                                    // The limit counts from sche_break: with 720, breakMinus 30
                                    // and resume_grace 5, resume 760 is past 755 and gives
                                    // GetTotalShort(5).
                                    if ((att.total_resume 
                                                > (sche.sche_break + breakMinus + sche.resume_grace))) {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort((att.total_resume 
                                                        - (sche.sche_break + breakMinus + sche.resume_grace))));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                    }
                                }
                                else if ((((sche.sche_resume + sche.resume_grace) 
                                            < att.total_resume) 
                                            & ((sche.sche_break - sche.break_grace) 
                                            < att.total_break))) {
                                    // A break starting before sche_resume minus breakMinus adds
                                    // that gap to fTimeRoundOK's ref result in BREAK_INCOME.
                                    // Otherwise the resume pair goes to In.
                                    if ((att.total_break 
                                                < (sche.sche_resume - breakMinus))) {
                                        decimal lRF = default(decimal);
                                        this.fTimeRoundOK(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0, ref lRF);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        string lSResume = AppLib.lib.clsFuncs.GetTotalShort(((sche.sche_resume - breakMinus) 
                                                        - att.total_break));
                                        decimal lResume = System.Convert.ToDecimal(AppLib.lib.clsFuncs.Report_AddTwoStringTime(lRF.ToString(), lSResume, true));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", lResume);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                }
                            }
                            else {
                                if ((((minusMandatory == "YES") 
                                            & (breakMinus > 0)) 
                                            & ((att.total_resume - att.total_break) > breakMinus))) {
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", (att.total_resume - att.total_break) - breakMinus);
                                }
                                else {
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                }
                            }
                        }
                        else if (((att.att_in != "") 
                                    & (att.att_out != ""))) {
                            // Only in and out are present among the four: both pairs go to In and
                            // Out, and both break cells are cleared. The OT cells are not written.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", sche.late_in_leave, sche.late_in_hour);
                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", sche.early_out_leave, sche.early_out_hour);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                        }
                        else if (((att.att_in != "") 
                                    | ((att.att_break != "") 
                                    | (att.att_resume != "")))) {
                            // Out is blank here. The start pair goes to In even when att_in is
                            // blank, and the break cells come from whichever of break or resume
                            // exists, measured against sche_out as the end.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", sche.late_in_leave, sche.late_in_hour);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            if ((att.att_break != "")) {
                                // Example: sche_out 1020, out_grace 10 and break 960 give
                                // GetTotalShort(60) in BREAK_INCOME, while a break at 1012 gives
                                // 0. TOTAL_INCOME is zeroed either way.
                                if ((sche.sche_out - sche.out_grace) > att.total_break) {
                                    decimal lBreakIncome = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(sche.sche_out - att.total_break));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", lBreakIncome);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                }
                                this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            }
                            else if ((att.att_resume != "")) {
                                // The same rule is used with the resume punch when break is blank:
                                // sche_out 1020 and resume 900 give GetTotalShort(120).
                                if ((sche.sche_out - sche.out_grace) > att.total_resume) {
                                    decimal lBreakIncome = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(sche.sche_out - att.total_resume));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", lBreakIncome);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                }
                                this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            }
                        }
                        else if (((att.att_out != "") 
                                    | ((att.att_break != "") 
                                    | (att.att_resume != "")))) {
                            // Reached only when in, break and resume are all blank, since any of
                            // them matches the branch above, so out is the only punch. BREAK_LATE
                            // is cleared and the out pair goes to Out with the early-out leave and
                            // hour settings.
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", sche.early_out_leave, sche.early_out_hour);
                            if ((att.att_break != "")) {
                                if ((att.total_break > (sche.sche_in + sche.in_grace))) {
                                    decimal lBreakLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_break - sche.sche_in));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakLate);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                }
                                this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            }
                            else if ((att.att_resume != "")) {
                                if ((att.total_resume > (sche.sche_in + sche.in_grace))) {
                                    decimal lBreakLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - sche.sche_in));
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakLate);
                                }
                                else {
                                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                }
                                this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                            }
                        }
                        else {
                            // No punch among in, break, resume and out: the four break and OT
                            // cells are zeroed, but TOTAL_INCOME is not.
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                        }
                    }
                }
                else {
                    // Types other than 0 and 1 land here. Job-costed schedules and type 3 look
                    // only at in and out, with leave and hour passed as 0. When neither punch is
                    // set, nothing is written.
                    if (((sche.job_costing == "YES") 
                                | (sche.ScheType == 3))) {
                        // Both present: the pairs go to In and Out and all four break and OT cells
                        // are zeroed. TOTAL_INCOME is not written in this case.
                        if (((att.att_in != "") 
                                    & (att.att_out != ""))) {
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", 0, 0);
                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                        }
                        else if ((att.att_in != "")) {
                            // In without out: the start pair goes to In and every other cell,
                            // TOTAL_INCOME included, is zeroed. The out-only case below mirrors
                            // this with Out.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", 0, 0);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                        }
                        else if ((att.att_out != "")) {
                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                            this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                        }
                    }
                    else {
                        // The remaining types, among them type 2 without job costing, judge up to
                        // six punches with windows that carry no grace. The tests compare punches
                        // directly with sche_break, sche_resume, sche_out and sche_ot, and the
                        // allowance thresholds leave grace out too.
                        if (((((((att.att_in != "") 
                                        & (att.att_break != "")) 
                                        & (att.att_resume != "")) 
                                        & (att.att_out != "")) 
                                        & (att.att_ot != "")) 
                                        & (att.att_done != ""))) {
                            // The start and end pairs of a full day go to In and Out with leave
                            // and hour both 0, unlike in types 0 and 1.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", 0, 0);
                            this.Out(rowHandle, sche.sche_done, att.total_done, sche.done_grace, "normal", 0, 0);
                            if ((breakMinus != 0)) {
                                // Break inside the ungraced window: a break longer than breakMinus
                                // writes its excess to BREAK_LATE. Example: breakMinus 60, break
                                // 730 and resume 805 give GetTotalShort(15), while a 60-minute
                                // break zeroes both cells.
                                if (((sche.sche_break <= att.total_break) 
                                            & (sche.sche_resume >= att.total_resume))) {
                                    if (((att.total_resume - att.total_break) 
                                                > breakMinus)) {
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - att.total_break 
                                                        - breakMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                    }
                                }
                                else if ((sche.sche_break 
                                            <= att.total_break)) {
                                    // Break on time but resume after sche_resume: the same length
                                    // test applies. A break within the allowance clears
                                    // BREAK_INCOME and passes the resume pair to In.
                                    if (((att.total_resume - att.total_break) 
                                                > breakMinus)) {
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - att.total_break 
                                                        - breakMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                }
                                else if ((sche.sche_resume 
                                            >= att.total_resume)) {
                                    // Break before sche_break with an on-time resume. An over-long
                                    // break writes its excess to BREAK_LATE before the break pair
                                    // goes to Out. Otherwise both pairs go to Out and In.
                                    if (((att.total_resume - att.total_break) 
                                                > breakMinus)) {
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - att.total_break 
                                                        - breakMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                }
                            }
                            else {
                                this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                            }
                            // The out/ot gap uses the same three ungraced cases with otMinus and
                            // writes the excess to OT_MINUS. Example: otMinus 30, out 1080 and ot
                            // 1125 give GetTotalShort(15).
                            if ((otMinus != 0)) {
                                if (((sche.sche_out <= att.total_out) 
                                            & (sche.sche_ot >= att.total_ot))) {
                                    if (((att.total_ot - att.total_out) 
                                                > otMinus)) {
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_ot - att.total_out - otMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                    }
                                }
                                else if ((sche.sche_out <= att.total_out)) {
                                    // Out on time and ot after sche_ot: an over-long gap writes
                                    // its excess to OT_MINUS. Otherwise OT_INCOME is cleared and
                                    // the ot pair goes to In.
                                    if (((att.total_ot - att.total_out) 
                                                > otMinus)) {
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_ot - att.total_out - otMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                        this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                    }
                                }
                                else if ((sche.sche_ot >= att.total_ot)) {
                                    // Out before sche_out with ot on time: excess goes to OT_MINUS
                                    // after the out pair is passed to Out. Otherwise both pairs go
                                    // to Out and In.
                                    if (((att.total_ot - att.total_out) 
                                                > otMinus)) {
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_ot - att.total_out - otMinus));
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                }
                            }
                            else {
                                this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                            }
                        }
                        else if (((((((att.att_in != "") 
                                        & (att.att_break != "")) 
                                        & (att.att_resume != "")) 
                                        & (att.att_out != "")) 
                                        & (att.att_ot != "")) 
                                        | ((((att.att_in != "") 
                                        & (att.att_break != "")) 
                                        & (att.att_resume != "")) 
                                        & (att.att_out != "")))) {
                            // The first alternative implies the second, so this case holds
                            // whenever in, break, resume and out are all present and the all-six
                            // case did not match. Ot is optional. The start and out pairs go to In
                            // and Out, and the break uses the ungraced allowance cases.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", 0, 0);
                            this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                            if ((att.att_ot != "")) {
                                // When ot is set it goes to In against sche_ot, and the out-to-ot
                                // gap gets no allowance check in this case.
                                this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                            }
                            if ((breakMinus != 0)) {
                                if (((sche.sche_break <= att.total_break) 
                                            & (sche.sche_resume >= att.total_resume))) {
                                    if (((att.total_resume - att.total_break) 
                                                > breakMinus)) {
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - att.total_break 
                                                        - breakMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                    }
                                }
                                else if ((sche.sche_break 
                                            <= att.total_break)) {
                                    if (((att.total_resume - att.total_break) 
                                                > breakMinus)) {
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - att.total_break 
                                                        - breakMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                }
                                else if ((sche.sche_resume 
                                            >= att.total_resume)) {
                                    if (((att.total_resume - att.total_break) 
                                                > breakMinus)) {
                                        decimal lBreakAsLate = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_resume - att.total_break 
                                                        - breakMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", lBreakAsLate);
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                                }
                            }
                            else {
                                this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                                this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                            }
                        }
                        else if (((att.att_in != "") 
                                    & ((att.att_out != "") 
                                    & ((att.att_ot != "") 
                                    & (att.att_done != ""))))) {
                            // In, out, ot and done are present without a full break pair. The
                            // start and done pairs go to In and Out, then the out/ot gap uses the
                            // ungraced otMinus cases.
                            this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", 0, 0);
                            this.Out(rowHandle, sche.sche_done, att.total_done, sche.done_grace, "normal", 0, 0);
                            // Example: otMinus 15, out 1050 and ot 1080 inside their windows give
                            // GetTotalShort(15) for OT_MINUS and 0 for OT_INCOME.
                            if ((otMinus != 0)) {
                                if (((sche.sche_out <= att.total_out) 
                                            & (sche.sche_ot >= att.total_ot))) {
                                    if (((att.total_ot - att.total_out) 
                                                > otMinus)) {
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_ot - att.total_out - otMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                    }
                                }
                                else if ((sche.sche_out <= att.total_out)) {
                                    if (((att.total_ot - att.total_out) 
                                                > otMinus)) {
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_ot - att.total_out - otMinus));
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                                        this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                    }
                                }
                                else if ((sche.sche_ot >= att.total_ot)) {
                                    if (((att.total_ot - att.total_out) 
                                                > otMinus)) {
                                        decimal lOTAlone = System.Convert.ToDecimal(AppLib.lib.clsFuncs.GetTotalShort(att.total_ot - att.total_out - otMinus));
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", lOTAlone);
                                    }
                                    else {
                                        this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                        this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                    }
                                }
                                else {
                                    this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                    this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                                }
                            }
                            else {
                                this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                                this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                            }
                        }
                        else {
                            // Any other mix handles each present punch on its own: in, resume and
                            // ot go to In, and break, out and done go to Out, each against its own
                            // scheduled time and grace. Every missing punch clears only
                            // BREAK_LATE, so the other cells keep their earlier values.
                            if ((att.att_in != "")) {
                                this.In(rowHandle, sche.sche_in, att.total_in, sche.in_grace, "normal", 0, 0);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            }
                            if ((att.att_break != "")) {
                                this.Out(rowHandle, sche.sche_break, att.total_break, sche.break_grace, "normal", 0, 0);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            }
                            if ((att.att_resume != "")) {
                                this.In(rowHandle, sche.sche_resume, att.total_resume, sche.resume_grace, "normal", 0, 0);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            }
                            if ((att.att_out != "")) {
                                this.Out(rowHandle, sche.sche_out, att.total_out, sche.out_grace, "normal", 0, 0);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            }
                            if ((att.att_ot != "")) {
                                this.In(rowHandle, sche.sche_ot, att.total_ot, sche.ot_grace, "normal", 0, 0);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            }
                            if ((att.att_done != "")) {
                                this.Out(rowHandle, sche.sche_done, att.total_done, sche.done_grace, "normal", 0, 0);
                            }
                            else {
                                this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                            }
                        }
                    }
                }
                // These checks run after every branch above, so a flag of 1 overrides whatever was
                // computed. in_x and out_x clear TOTAL_INCOME, break_x clears BREAK_LATE, resume_x
                // clears BREAK_INCOME, ot_x clears OT_MINUS and done_x clears OT_INCOME. The early
                // returns at the top skip these checks as well.
                if ((att.in_x == 1)) {
                    this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                }
                if ((att.break_x == 1)) {
                    this.gridControl1.SetCellValue(rowHandle, "BREAK_LATE", 0d);
                }
                if ((att.resume_x == 1)) {
                    this.gridControl1.SetCellValue(rowHandle, "BREAK_INCOME", 0d);
                }
                if ((att.out_x == 1)) {
                    this.gridControl1.SetCellValue(rowHandle, "TOTAL_INCOME", 0d);
                }
                if ((att.ot_x == 1)) {
                    this.gridControl1.SetCellValue(rowHandle, "OT_MINUS", 0d);
                }
                if ((att.done_x == 1)) {
                    this.gridControl1.SetCellValue(rowHandle, "OT_INCOME", 0d);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is logged with the module name and the full exception text and is
                // not rethrown. Cells written before the failure keep their new values, so the row
                // may be left partly updated.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AttendanceSheet (cmbSummaryAdvanced_SelectionChanged)", "CP0330()", ex.ToString());
            }
        }
    }
}

#pragma warning restore 1591
