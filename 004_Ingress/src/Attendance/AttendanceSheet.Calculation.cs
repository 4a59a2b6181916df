/*
 * Turns one day's clock punches into late and early minute figures. fn_cal first checks that both
 * the schedule and the punches hold something, then rolls times past midnight and reads the break
 * and OT allowances from the schedule settings. It then picks a rule set by ScheType, job_costing
 * and otdonetowork, and within that set by which of the six punch strings in att are non-empty.
 * Arrivals (in, resume, OT) are scored through fn_cal_in and departures (break, out, done) through
 * fn_cal_done, with gap rules between break/resume and out/OT when an allowance is set. The
 * per-punch x flags run last.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Security.Principal;
using System.Diagnostics;

using AppLib.lib;

using Ingress;
using VideoOS.Platform;
using AppLib.model;


namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : UserControl
    {
        /// <summary>
        /// Fills the late and early minute columns of dr[0] for one day from clock times and the
        /// schedule. All times are minutes from midnight and -1 marks an empty slot. Both sche and
        /// att are changed in place by the overnight shift below, so any caller that reuses them
        /// after this call sees the shifted values. Any exception is logged and swallowed, which
        /// can leave the row partly written.
        /// </summary>
        private void fn_cal(DataRow[] dr, ObjAttendance att, ObjSche sche)
        {
            // These localized strings are only fallbacks. They are replaced by the schedule
            // settings row when that row exists.
            string sche_break_collect_times = clsFuncs.PopulateMultilangual("att_break_collect_times");
            string sche_resume_collect_times = clsFuncs.PopulateMultilangual("att_resume_collect_times");
            string formula_and_or = clsFuncs.PopulateMultilangual("att_formula_and_or");
            // Both allowances start at 0. A value of 0 sends each break/resume and out/OT pair to
            // the per-punch scoring in the else branches, unless the settings row supplies a
            // nonzero value.
            int sche_break_hour = 0;
            int sche_resume_hour = 0;
            // This value is computed but nothing below reads it.
            int i_sche_shift_no_in = Convert.ToInt32(att.cDate.DayOfWeek);

            // A failing settings query, or a column that dr[0] lacks, ends the day's scoring at
            // that step, and the catch at the end logs the error.
            try
            {
                // Nothing is written when every scheduled slot is empty. Any values already in the
                // row stay as they were.
                if (sche.sche_in == -1 && sche.sche_break == -1 && sche.sche_resume == -1 && sche.sche_out == -1 && sche.sche_ot == -1 && sche.sche_done == -1)
                    return;

                // Nothing is written when there are no clock times at all. Any earlier values in
                // the row stay as they were.
                if (att.total_in == -1 && att.total_break == -1 && att.total_resume == -1 && att.total_out == -1 && att.total_ot == -1 && att.total_done == -1)
                    return;

                // Shifts each scheduled slot that falls before sche_in onto the next day by adding
                // 1440, so an overnight shift compares in order. For example, with sche_in 1320
                // (22:00) and sche_out 360 (06:00), sche_out becomes 1800. Slots at -1 are left
                // alone so the empty marker stays intact.
                sche.sche_break = sche.sche_break != -1 ? (sche.sche_in > sche.sche_break ? sche.sche_break += 1440 : sche.sche_break) : sche.sche_break;
                // Each slot is compared with sche_in as it stands, and sche_in itself is never
                // shifted, so the order of these five lines does not change the result. When
                // sche_in is -1 nothing moves, because no slot is below -1.
                sche.sche_resume = sche.sche_resume != -1 ? (sche.sche_in > sche.sche_resume ? sche.sche_resume += 1440 : sche.sche_resume) : sche.sche_resume;
                sche.sche_out = sche.sche_out != -1 ? (sche.sche_in > sche.sche_out ? sche.sche_out += 1440 : sche.sche_out) : sche.sche_out;
                sche.sche_ot = sche.sche_ot != -1 ? (sche.sche_in > sche.sche_ot ? sche.sche_ot += 1440 : sche.sche_ot) : sche.sche_ot;
                sche.sche_done = sche.sche_done != -1 ? (sche.sche_in > sche.sche_done ? sche.sche_done += 1440 : sche.sche_done) : sche.sche_done;

                //Calculate Schedule
                if (sche.ScheType == 2)
                {
                    // For ScheType 2 the clock times are rolled past midnight against the
                    // employee's own clock-in rather than the scheduled one. When total_in is
                    // empty, nothing is shifted.
                    att.total_break = !(att.total_break == -1 || att.total_in == -1) ? (att.total_in > att.total_break ? att.total_break += 1440 : att.total_break) : att.total_break;
                    // For example, total_in 1380 (23:00) and total_out 420 (07:00) make total_out
                    // 1860, and sche_in plays no part. total_in itself is never shifted.
                    att.total_resume = !(att.total_resume == -1 || att.total_in == -1) ? (att.total_in > att.total_resume ? att.total_resume += 1440 : att.total_resume) : att.total_resume;
                    att.total_out = !(att.total_out == -1 || att.total_in == -1) ? (att.total_in > att.total_out ? att.total_out += 1440 : att.total_out) : att.total_out;
                    att.total_ot = !(att.total_ot == -1 || att.total_in == -1) ? (att.total_in > att.total_ot ? att.total_ot += 1440 : att.total_ot) : att.total_ot;
                    att.total_done = !(att.total_done == -1 || att.total_in == -1) ? (att.total_in > att.total_done ? att.total_done += 1440 : att.total_done) : att.total_done;
                }
                else
                {
                    // For every other type, clock times are rolled against sche_in. For example,
                    // with sche_in 480, a break punch at 30 (00:30) becomes 1470.
                    att.total_break = att.total_break != -1 ? (sche.sche_in > att.total_break ? att.total_break += 1440 : att.total_break) : att.total_break;
                    // A punch before sche_in that has no later slot to compare with still moves,
                    // but a punch at or after sche_in never does. With sche_in 1320, an arrival at
                    // 1330 stays 1330 while an out at 350 becomes 1790. When sche_in is -1, no
                    // punch is shifted.
                    att.total_resume = att.total_resume != -1 ? (sche.sche_in > att.total_resume ? att.total_resume += 1440 : att.total_resume) : att.total_resume;
                    att.total_out = att.total_out != -1 ? (sche.sche_in > att.total_out ? att.total_out += 1440 : att.total_out) : att.total_out;
                    att.total_ot = att.total_ot != -1 ? (sche.sche_in > att.total_ot ? att.total_ot += 1440 : att.total_ot) : att.total_ot;
                    att.total_done = att.total_done != -1 ? (sche.sche_in > att.total_done ? att.total_done += 1440 : att.total_done) : att.total_done;
                }

                // Reads the break and resume allowances and the and/or formula flag for this
                // schedule. When no row comes back, both allowances stay 0 and the lang-string
                // defaults remain in place.
                using (DataTable dt_get_sche_1 = clsSQL.Schedule_GetScheduleSettings(att.iSche.ToString()))
                {
                    // A null table and an empty one are treated alike, and the defaults stay.
                    if (dt_get_sche_1 != null && dt_get_sche_1.Rows.Count > 0)
                    {
                        sche_break_collect_times = dt_get_sche_1.Rows[0]["sche_break_collect_times"].ToString();
                        sche_resume_collect_times = dt_get_sche_1.Rows[0]["sche_resume_collect_times"].ToString();
                        // sche_break_hour is the allowed break length in minutes. It is compared
                        // directly with differences of minute values.
                        sche_break_hour = clsCommon.ToInt(dt_get_sche_1.Rows[0]["sche_break_hour"]);
                        // sche_resume_hour is the allowance between out and OT. The out/OT blocks
                        // below compare it with the gap total_ot minus total_out.
                        sche_resume_hour = clsCommon.ToInt(dt_get_sche_1.Rows[0]["sche_resume_hour"]);
                        // formula_and_or is only ever compared with the string "0" below.
                        formula_and_or = dt_get_sche_1.Rows[0]["formula_and_or"].ToString();
                    }
                }

                // Types 0 and 1 use grace windows and leave rules. Other types fall through to the
                // job-costing or plain branches further down.
                if (sche.ScheType == 0 || sche.ScheType == 1)
                {
                    // The full six-punch layout applies only when the schedule has a done slot and
                    // otdonetowork is 2. In that case the day ends at sche_done rather than
                    // sche_out.
                    if (sche.otdonetowork == 2 && sche.sche_done != -1)
                    {
                        #region otdonetowork == 2

                        // All six punches are present. The late-in and early-out figures come from
                        // in and done, and the break and OT pairs are worked out separately.
                        if ((att.att_in != "" && att.att_break != "" && att.att_resume != "" && att.att_out != "" && att.att_ot != "" && att.att_done != ""))
                        {
                            #region in_break_resume_out_ot_done

                            // Late-in and early-out are the only calls that pass the leave
                            // settings (late_in_leave, late_in_hour, early_out_leave and
                            // early_out_hour). Every break, resume, out-pair and OT call below
                            // passes 0 for both.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", sche.late_in_leave, sche.late_in_hour);
                            // In this layout early-out is measured against sche_done with
                            // done_grace. The out punch only feeds the out/OT pair.
                            fn_cal_done(dr, sche.sche_done, att.total_done, sche.done_grace, "n_early_out_min", sche.early_out_leave, sche.early_out_hour);
                            // A done time between 00:00 and 03:00 on the raw clock, that is one
                            // not shifted past midnight, clears the half-day flag.
                            if (att.total_done >= 0 && att.total_done <= 180)
                                dr[0]["n_half_day"] = 0d;

                            #region break_resume
                            // A nonzero break allowance measures the break by its length as well
                            // as by its scheduled times.
                            if (sche_break_hour != 0)
                            {
                                // Both break punches fall inside the grace window, so only an
                                // overlong break counts, and the whole excess goes to late resume.
                                // For example, with break 720 to resume 800, an allowance of 60
                                // and grace 5, the 80-minute gap exceeds 65, so the late figure is
                                // 80 - 60 = 20.
                                if (sche.sche_break - sche.break_grace <= att.total_break && sche.sche_resume + sche.resume_grace >= att.total_resume)
                                {
                                    if (att.total_resume - att.total_break > (sche_break_hour + sche.resume_grace))
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = 0d;
                                    }
                                }
                                else if (sche.sche_break - sche.break_grace > att.total_break && sche.sche_resume + sche.resume_grace < att.total_resume)
                                {
                                    // Break left before its window and resume came back after its
                                    // window, so each punch is scored alone and the allowance
                                    // plays no part. For example, with sche_break 720 and
                                    // break_grace 5, a break at 700 goes to fn_cal_done. With
                                    // sche_resume 780 and resume_grace 5, a resume at 800 goes to
                                    // fn_cal_in.
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                }
                                else if (sche.sche_break - sche.break_grace > att.total_break)
                                {
                                    // Break left early but resume came back inside its window.
                                    // Late resume is counted past sche_break plus the allowance
                                    // plus resume_grace. For example, sche_break 720, sche_resume
                                    // 800, an allowance of 60, resume_grace 5, a break at 700 and
                                    // a resume at 795 give 795 - 785 = 10 late-resume minutes.
                                    if (att.total_resume > (sche.sche_break + sche_break_hour + sche.resume_grace))
                                    {
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        decimal n_late_resume = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - (sche.sche_break + sche_break_hour + sche.resume_grace)));
                                        dr[0]["n_late_resume_min"] = n_late_resume;
                                    }
                                    else
                                    {
                                        // The resume came back by sche_break plus the allowance
                                        // plus grace, so only the early break is scored.
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        dr[0]["n_late_resume_min"] = 0d;
                                    }
                                }
                                else if (!(sche.sche_resume + sche.resume_grace > att.total_resume))
                                {
                                    // Here the break started on time and resume came back after
                                    // its window. When the break began before sche_resume minus
                                    // the allowance, that extra time is added to the late-resume
                                    // figure. For example, sche_resume 780, an allowance of 60 and
                                    // a break at 700 give 780 - 60 - 700 = 20 extra minutes.
                                    if (att.total_break < (sche.sche_resume - sche_break_hour))
                                    {
                                        decimal n_late_break = 0;

                                        // This ref overload returns the computed late minutes in
                                        // n_late_break, so they can be added to the shortfall
                                        // below.
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0, ref n_late_break);

                                        dr[0]["n_late_break_min"] = 0d;
                                        string no_show_break_1 = clsFuncs.GetTotalShort(sche.sche_resume - sche_break_hour - att.total_break);
                                        // The final flag passed to Report_AddTwoStringTime goes
                                        // along with the two time strings produced by
                                        // GetTotalShort. The sum is then written as the
                                        // late-resume figure.
                                        decimal no_show_break_2 = Convert.ToDecimal(clsFuncs.Report_AddTwoStringTime(n_late_break.ToString(), no_show_break_1, true));
                                        dr[0]["n_late_resume_min"] = no_show_break_2;
                                    }
                                    else
                                    {
                                        // A break at or after sche_resume minus the allowance adds
                                        // nothing, so only the resume punch is scored.
                                        dr[0]["n_late_break_min"] = 0d;
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }

                                }
                                else
                                {
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                }
                            }
                            else
                            {
                                // With a zero allowance this test can never pass, because
                                // sche_break_hour > 0 fails. So this branch always falls through
                                // to the plain per-punch check in the else.
                                if (formula_and_or == "0" && sche_break_hour > 0 && (att.total_resume - att.total_break) > sche_break_hour)
                                {
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                    dr[0]["n_late_resume_min"] = n_late_break;
                                }
                                else
                                {
                                    // With a zero allowance, break and resume are each scored
                                    // against their own slot and grace, with no gap rule.
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                }
                            }
                            #endregion

                            #region out_ot
                            // The out/OT pair follows the same rules as the break/resume pair,
                            // with out acting as the break and ot acting as the resume, and
                            // sche_resume_hour as the allowance.
                            if (sche_resume_hour != 0)
                            {
                                if (sche.sche_out - sche.out_grace <= att.total_out && sche.sche_ot + sche.ot_grace >= att.total_ot)
                                {
                                    // For example, with out at 1020, ot at 1110 and an allowance
                                    // of 60, the 90-minute gap leaves 30 early-OT minutes,
                                    // provided it exceeds 60 plus ot_grace.
                                    if (att.total_ot - att.total_out > (sche_resume_hour + sche.ot_grace))
                                    {
                                        decimal n_early_out = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                        dr[0]["n_early_out_min"] = 0d;
                                        dr[0]["n_early_ot_min"] = n_early_out;
                                    }
                                    else
                                    {
                                        dr[0]["n_early_out_min"] = 0d;
                                        dr[0]["n_early_ot_min"] = 0d;
                                    }
                                }
                                else if (sche.sche_out - sche.out_grace > att.total_out && sche.sche_ot + sche.ot_grace < att.total_ot)
                                {
                                    // Out left before its window and OT came back after its
                                    // window, so each is scored alone. fn_cal_done gives early-out
                                    // and fn_cal_in gives early-OT.
                                    fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                }
                                else if (sche.sche_out - sche.out_grace > att.total_out)
                                {
                                    // Out left early while OT came back inside its window. Early
                                    // OT is counted past sche_out plus the allowance plus
                                    // ot_grace. For example, sche_out 1020, sche_ot 1110, an
                                    // allowance of 60, ot_grace 5 and an OT at 1100 give 1100 -
                                    // 1085 = 15.
                                    if (att.total_ot > (sche.sche_out + sche_resume_hour + sche.ot_grace))
                                    {
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        decimal n_early_ot = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - (sche.sche_out + sche_resume_hour + sche.ot_grace)));
                                        dr[0]["n_early_ot_min"] = n_early_ot;
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        // OT returned by sche_out plus the allowance plus
                                        // ot_grace, so only the early out is scored.
                                        dr[0]["n_early_ot_min"] = 0d;
                                    }
                                }
                                else if (sche.sche_ot + sche.ot_grace < att.total_ot)
                                {
                                    // Out was on time but OT returned late. Any unused allowance
                                    // before out, measured from sche_ot minus the allowance, is
                                    // added to the early-OT figure.
                                    if (att.total_out < (sche.sche_ot - sche_resume_hour))
                                    {
                                        decimal n_early_out = 0;

                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0, ref n_early_out);

                                        dr[0]["n_early_out_min"] = 0d;
                                        // For example, sche_ot 1110, an allowance of 60 and an out
                                        // at 1000 put 1110 - 60 - 1000 = 50 minutes into no_. That
                                        // amount is added to the figure that fn_cal_in returned.
                                        string no_ = clsFuncs.GetTotalShort(sche.sche_ot - sche_resume_hour - att.total_out);
                                        decimal no_2 = Convert.ToDecimal(clsFuncs.Report_AddTwoStringTime(n_early_out.ToString(), no_, true));
                                        dr[0]["n_early_ot_min"] = no_2;
                                    }
                                    else
                                    {
                                        // An out at or after sche_ot minus the allowance adds
                                        // nothing, so only the OT return is scored.
                                        dr[0]["n_early_out_min"] = 0d;
                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                    }
                                }
                                else
                                {
                                    fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                }
                            }
                            else
                            {
                                if (formula_and_or == "0" && sche_resume_hour > 0 && (att.total_ot - att.total_out) > sche_resume_hour)
                                {
                                    fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                    decimal n_early_out = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                    dr[0]["n_early_ot_min"] = n_early_out;
                                }
                                else
                                {
                                    // With a zero OT allowance, out and OT are each scored against
                                    // their own slot and grace.
                                    fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                }
                            }
                            #endregion

                            #endregion
                        }
                        else if (att.att_in != "" && att.att_done != "")
                        {
                            #region in_done

                            // In and done are both punched but at least one of the other four is
                            // missing. Late-in and early-out come from in and done as in the
                            // six-punch case.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", sche.late_in_leave, sche.late_in_hour);
                            fn_cal_done(dr, sche.sche_done, att.total_done, sche.done_grace, "n_early_out_min", sche.early_out_leave, sche.early_out_hour);
                            if (att.total_done >= 0 && att.total_done <= 180)
                                dr[0]["n_half_day"] = 0d;

                            // When break and resume form a pair, only that pair is scored next.
                            // Out and OT are not looked at, even when punched.
                            if (att.att_break != "" && att.att_resume != "")
                            {
                                // The early-out value just written from done is reset to 0 here,
                                // because this pair handles the break case.
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                                #region break_resume
                                if (sche_break_hour != 0)
                                {
                                    // These cases follow the six-punch break rules, but the third
                                    // and fourth tests also need the resume or break to be
                                    // strictly past a window edge. For example, with sche_resume
                                    // 780 and resume_grace 5, an early break with a resume at
                                    // exactly 785 fails both tests and reaches the final else.
                                    if (sche.sche_break - sche.break_grace <= att.total_break && sche.sche_resume + sche.resume_grace >= att.total_resume)
                                    {
                                        if (att.total_resume - att.total_break > (sche_break_hour + sche.resume_grace))
                                        {
                                            decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                            dr[0]["n_late_break_min"] = 0d;
                                            dr[0]["n_late_resume_min"] = n_late_break;
                                        }
                                        else
                                        {
                                            dr[0]["n_late_break_min"] = 0d;
                                            dr[0]["n_late_resume_min"] = 0d;
                                        }
                                    }
                                    else if (sche.sche_break - sche.break_grace > att.total_break && sche.sche_resume + sche.resume_grace < att.total_resume)
                                    {
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }
                                    else if (sche.sche_break - sche.break_grace > att.total_break && sche.sche_resume + sche.resume_grace > att.total_resume)
                                    {
                                        if (att.total_resume > (sche.sche_break + sche_break_hour + sche.resume_grace))
                                        {
                                            fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                            decimal n_late_resume = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - (sche.sche_break + sche_break_hour + sche.resume_grace)));
                                            dr[0]["n_late_resume_min"] = n_late_resume;
                                        }
                                        else
                                        {
                                            fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                            dr[0]["n_late_resume_min"] = 0d;
                                        }
                                    }
                                    else if (sche.sche_resume + sche.resume_grace < att.total_resume && sche.sche_break - sche.break_grace < att.total_break)
                                    {
                                        // Same shortfall rule as the six-punch case. The time from
                                        // the break to sche_resume minus the allowance is added to
                                        // late resume.
                                        if (att.total_break < (sche.sche_resume - sche_break_hour))
                                        {
                                            decimal n_late_break = 0;

                                            fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0, ref n_late_break);

                                            dr[0]["n_late_break_min"] = 0d;
                                            string no_show_break_1 = clsFuncs.GetTotalShort(sche.sche_resume - sche_break_hour - att.total_break);
                                            decimal no_show_break_2 = Convert.ToDecimal(clsFuncs.Report_AddTwoStringTime(n_late_break.ToString(), no_show_break_1, true));
                                            dr[0]["n_late_resume_min"] = no_show_break_2;
                                        }
                                        else
                                        {
                                            dr[0]["n_late_break_min"] = 0d;
                                            fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                        }
                                    }
                                    else
                                    {
                                        // Only edge cases reach here: an early break with the
                                        // resume exactly at sche_resume plus grace, or a late
                                        // resume with the break exactly at sche_break minus grace.
                                        // Each punch is then scored alone.
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }
                                }
                                else
                                {
                                    if (formula_and_or == "0" && sche_break_hour > 0 && (att.total_resume - att.total_break) > sche_break_hour)
                                    {
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }
                                }
                                #endregion
                            }
                            else if (att.att_out != "" && att.att_ot != "")
                            {
                                // This runs only when break/resume is not a full pair. It clears
                                // the break figures before the out/OT pair is measured.
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                                #region out_ot
                                // Every path below rewrites n_early_out_min from the out punch. So
                                // the early-out from done, written above, does not survive when
                                // out and OT form a pair.
                                if (sche_resume_hour != 0)
                                {
                                    // The edge rule above applies here too. An OT exactly at
                                    // sche_ot plus ot_grace after an early out, or an out exactly
                                    // at sche_out minus out_grace with a late OT, is scored per
                                    // punch in the final else.
                                    if (sche.sche_out - sche.out_grace <= att.total_out && sche.sche_ot + sche.ot_grace >= att.total_ot)
                                    {
                                        if (att.total_ot - att.total_out > (sche_resume_hour + sche.ot_grace))
                                        {
                                            decimal n_early_out = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                            dr[0]["n_early_out_min"] = 0d;
                                            dr[0]["n_early_ot_min"] = n_early_out;
                                        }
                                        else
                                        {
                                            dr[0]["n_early_out_min"] = 0d;
                                            dr[0]["n_early_ot_min"] = 0d;
                                        }
                                    }
                                    else if (sche.sche_out - sche.out_grace > att.total_out && sche.sche_ot + sche.ot_grace < att.total_ot)
                                    {
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                    }
                                    else if (sche.sche_out - sche.out_grace > att.total_out && sche.sche_ot + sche.ot_grace > att.total_ot)
                                    {
                                        if (att.total_ot > (sche.sche_out + sche_resume_hour + sche.ot_grace))
                                        {
                                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                            decimal n_early_ot = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - (sche.sche_out + sche_resume_hour + sche.ot_grace)));
                                            dr[0]["n_early_ot_min"] = n_early_ot;
                                        }
                                        else
                                        {
                                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                            dr[0]["n_early_ot_min"] = 0d;
                                        }
                                    }
                                    else if (sche.sche_ot + sche.ot_grace < att.total_ot && sche.sche_out - sche.out_grace < att.total_out)
                                    {
                                        if (att.total_out < (sche.sche_ot - sche_resume_hour))
                                        {
                                            decimal n_early_out = 0;

                                            fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0, ref n_early_out);

                                            dr[0]["n_early_out_min"] = 0d;
                                            string no_ = clsFuncs.GetTotalShort(sche.sche_ot - sche_resume_hour - att.total_out);
                                            decimal no_2 = Convert.ToDecimal(clsFuncs.Report_AddTwoStringTime(n_early_out.ToString(), no_, true));
                                            dr[0]["n_early_ot_min"] = no_2;
                                        }
                                        else
                                        {
                                            dr[0]["n_early_out_min"] = 0d;
                                            fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                        }
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                    }
                                }
                                else
                                {
                                    if (formula_and_or == "0" && sche_resume_hour > 0 && (att.total_ot - att.total_out) > sche_resume_hour)
                                    {
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        decimal n_early_out = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                        dr[0]["n_early_ot_min"] = n_early_out;
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                // With neither pair complete, the early-out from done is cleared
                                // as well, so of the minute figures only late-in remains.
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                            }

                            #endregion
                        }
                        else if (att.att_in != "")
                        {
                            #region in_break_resume_out_ot_XXXX
                            // In is punched but done is not. The first of out, OT, break or resume
                            // that was punched stands in for done and is measured against
                            // sche_done.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", sche.late_in_leave, sche.late_in_hour);
                            // The half-day flag is always cleared when in is punched without done.
                            dr[0]["n_half_day"] = 0d;

                            if (att.att_out != "")
                            {
                                dr[0]["n_early_ot_min"] = 0d;
                                // The early-out minutes here are the full gap to sche_done,
                                // without grace being subtracted. Grace only decides whether
                                // anything is counted at all. For example, a done of 1080, grace
                                // 10 and out 1000 gives 80.
                                if (sche.sche_done - sche.done_grace > att.total_out)
                                {
                                    decimal n_early_ot = Convert.ToDecimal(clsFuncs.GetTotalShort(sche.sche_done - att.total_out));
                                    dr[0]["n_early_out_min"] = n_early_ot;
                                }
                                else
                                    dr[0]["n_early_out_min"] = 0d;

                                // With out punched, a full break/resume pair is scored by the same
                                // rules as the in/done case. OT is not scored here, which is why
                                // n_early_ot_min was zeroed above.
                                if (att.att_break != "" && att.att_resume != "")
                                {
                                    #region break_resume
                                    if (sche_break_hour != 0)
                                    {
                                        if (sche.sche_break - sche.break_grace <= att.total_break && sche.sche_resume + sche.resume_grace >= att.total_resume)
                                        {
                                            if (att.total_resume - att.total_break > (sche_break_hour + sche.resume_grace))
                                            {
                                                decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                                dr[0]["n_late_break_min"] = 0d;
                                                dr[0]["n_late_resume_min"] = n_late_break;
                                            }
                                            else
                                            {
                                                dr[0]["n_late_break_min"] = 0d;
                                                dr[0]["n_late_resume_min"] = 0d;
                                            }
                                        }
                                        else if (sche.sche_break - sche.break_grace > att.total_break && sche.sche_resume + sche.resume_grace < att.total_resume)
                                        {
                                            fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                            fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                        }
                                        else if (sche.sche_break - sche.break_grace > att.total_break && sche.sche_resume + sche.resume_grace > att.total_resume)
                                        {
                                            if (att.total_resume > (sche.sche_break + sche_break_hour + sche.resume_grace))
                                            {
                                                fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                                decimal n_late_resume = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - (sche.sche_break + sche_break_hour + sche.resume_grace)));
                                                dr[0]["n_late_resume_min"] = n_late_resume;
                                            }
                                            else
                                            {
                                                fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                                dr[0]["n_late_resume_min"] = 0d;
                                            }
                                        }
                                        else if (sche.sche_resume + sche.resume_grace < att.total_resume && sche.sche_break - sche.break_grace < att.total_break)
                                        {
                                            if (att.total_break < (sche.sche_resume - sche_break_hour))
                                            {
                                                decimal n_early_break = 0;

                                                fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0, ref n_early_break);

                                                dr[0]["n_late_break_min"] = 0d;
                                                string no_ = clsFuncs.GetTotalShort(sche.sche_resume - sche_break_hour - att.total_break);
                                                decimal no_2 = Convert.ToDecimal(clsFuncs.Report_AddTwoStringTime(n_early_break.ToString(), no_, true));
                                                dr[0]["n_late_resume_min"] = no_2;
                                            }
                                            else
                                            {
                                                dr[0]["n_late_break_min"] = 0d;
                                                fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                            }
                                        }
                                        else
                                        {
                                            fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                            fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                        }
                                    }
                                    else
                                    {
                                        if (formula_and_or == "0" && sche_break_hour > 0 && (att.total_resume - att.total_break) > sche_break_hour)
                                        {
                                            fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                            decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                            dr[0]["n_late_resume_min"] = n_late_break;
                                        }
                                        else
                                        {
                                            fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                            fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                        }
                                    }

                                    #endregion
                                }
                                else
                                {
                                    // Out without a full break/resume pair clears the break and
                                    // resume figures, so only late-in and early-out count.
                                    dr[0]["n_late_break_min"] = 0d;
                                    dr[0]["n_late_resume_min"] = 0d;
                                }
                            }
                            else if (att.att_ot != "")
                            {
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                                // With only OT and no out, the early OT is the OT punch's gap to
                                // sche_done.
                                if (sche.sche_done - sche.done_grace > att.total_ot)
                                {
                                    decimal n_early_out = Convert.ToDecimal(clsFuncs.GetTotalShort(sche.sche_done - att.total_ot));
                                    dr[0]["n_early_ot_min"] = n_early_out;
                                }
                                else
                                    dr[0]["n_early_ot_min"] = 0d;
                            }
                            else if (att.att_break != "")
                            {
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                                // A lone break is measured like an out, as its full gap to
                                // sche_done, with done_grace deciding only whether anything
                                // counts. For example, sche_done 1080, grace 10 and a break at 900
                                // give 180 late-break minutes.
                                if (sche.sche_done - sche.done_grace > att.total_break)
                                {
                                    decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(sche.sche_done - att.total_break));
                                    dr[0]["n_late_break_min"] = n_late_break;
                                }
                                else
                                    dr[0]["n_late_break_min"] = 0d;
                            }
                            else if (att.att_resume != "")
                            {
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                                // A lone resume is measured the same way. sche_done 1080 and a
                                // resume at 1000 give 80 late-resume minutes whenever done_grace
                                // is under 80.
                                if (sche.sche_done - sche.done_grace > att.total_resume)
                                {
                                    decimal n_late_resume = Convert.ToDecimal(clsFuncs.GetTotalShort(sche.sche_done - att.total_resume));
                                    dr[0]["n_late_resume_min"] = n_late_resume;
                                }
                                else
                                    dr[0]["n_late_resume_min"] = 0d;
                            }
                            else
                            {
                                // Only in was punched, so every minute column except late-in is
                                // zeroed.
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                            }
                            #endregion
                        }
                        else if (att.att_done != "" || (att.att_break != "" || att.att_resume != "" || att.att_out != "" || att.att_ot != ""))
                        {
                            #region done_break_resume_out_ot_XXX
                            // In is missing here, so late-in is cleared and the early-out from
                            // done is written first. The punch checks below may then replace or
                            // clear it.
                            dr[0]["n_late_in_min"] = 0d;
                            fn_cal_done(dr, sche.sche_done, att.total_done, sche.done_grace, "n_early_out_min", sche.early_out_leave, sche.early_out_hour);
                            // A resume stands in for the missing in. Its late figure goes to
                            // n_late_resume_min, and n_late_in_min stays 0.
                            if (att.att_resume != "")
                            {
                                dr[0]["n_late_break_min"] = 0d;
                                // Resume used as the arrival counts minutes past sche_in with no
                                // grace deducted. For example, sche_in 480, grace 10 and resume
                                // 500 give 20.
                                if (att.total_resume > (sche.sche_in + sche.in_grace))
                                {
                                    decimal n_late_in = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - sche.sche_in));
                                    dr[0]["n_late_resume_min"] = n_late_in;
                                }
                                else
                                {
                                    dr[0]["n_late_resume_min"] = 0d;
                                }
                                // Out and OT as a pair are scored by the same rules as above.
                                // Every path rewrites n_early_out_min and so replaces the done
                                // figure.
                                if (att.att_out != "" && att.att_ot != "")
                                {
                                    if (sche_resume_hour != 0)
                                    {
                                        if (sche.sche_out - sche.out_grace <= att.total_out && sche.sche_ot + sche.ot_grace >= att.total_ot)
                                        {
                                            if (att.total_ot - att.total_out > (sche_resume_hour + sche.ot_grace))
                                            {
                                                decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                                dr[0]["n_early_out_min"] = 0d;
                                                dr[0]["n_early_ot_min"] = n_late_break;
                                            }
                                            else
                                            {
                                                dr[0]["n_early_out_min"] = 0d;
                                                dr[0]["n_early_ot_min"] = 0d;
                                            }
                                        }
                                        else if (sche.sche_out - sche.out_grace > att.total_out && sche.sche_ot + sche.ot_grace < att.total_ot)
                                        {
                                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                            fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                        }
                                        else if (sche.sche_out - sche.out_grace > att.total_out && sche.sche_ot + sche.ot_grace > att.total_ot)
                                        {
                                            if (att.total_ot > (sche.sche_out + sche_resume_hour + sche.ot_grace))
                                            {
                                                fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                                decimal n_early_ot = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - (sche.sche_out + sche_resume_hour + sche.ot_grace)));
                                                dr[0]["n_early_ot_min"] = n_early_ot;
                                            }
                                            else
                                            {
                                                fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                                dr[0]["n_early_ot_min"] = 0d;
                                            }
                                        }
                                        else if (sche.sche_ot + sche.ot_grace < att.total_ot && sche.sche_out - sche.out_grace < att.total_out)
                                        {
                                            if (att.total_out < (sche.sche_ot - sche_resume_hour))
                                            {
                                                decimal n_late_out = 0;

                                                fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0, ref n_late_out);

                                                dr[0]["n_early_out_min"] = 0d;
                                                string no_ = clsFuncs.GetTotalShort(sche.sche_ot - sche_resume_hour - att.total_out);
                                                decimal no_2 = Convert.ToDecimal(clsFuncs.Report_AddTwoStringTime(n_late_out.ToString(), no_, true));
                                                dr[0]["n_early_ot_min"] = no_2;
                                            }
                                            else
                                            {
                                                dr[0]["n_early_out_min"] = 0d;
                                                fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                            }
                                        }
                                        else
                                        {
                                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                            fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                        }
                                    }
                                    else
                                    {
                                        if (formula_and_or == "0" && sche_resume_hour > 0 && (att.total_ot - att.total_out) > sche_resume_hour)
                                        {
                                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                            decimal n_early_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                            dr[0]["n_early_ot_min"] = n_early_break;
                                        }
                                        else
                                        {
                                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                            fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                        }
                                    }
                                }
                                else
                                {
                                    // Without an out/OT pair, the early-out from done is cleared
                                    // along with early-OT, so only the resume figure remains.
                                    dr[0]["n_early_out_min"] = 0d;
                                    dr[0]["n_early_ot_min"] = 0d;
                                }
                            }
                            else if (att.att_break != "")
                            {
                                // A break with no in or resume counts its minutes past sche_in as
                                // late-break once past in_grace, as a resume does above. For
                                // example, sche_in 480, in_grace 10 and a break at 495 give 15.
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                                if (att.total_break > (sche.sche_in + sche.in_grace))
                                {
                                    decimal n_late_resume = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_break - sche.sche_in));
                                    dr[0]["n_late_break_min"] = n_late_resume;
                                }
                                else
                                    dr[0]["n_late_break_min"] = 0d;
                            }
                            else if (att.att_ot != "")
                            {
                                // An OT punch alone is scored against sche_in like a late arrival,
                                // and the result goes to n_early_ot_min. The early-out from done
                                // is cleared.
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                                dr[0]["n_late_break_min"] = 0d;
                                if (att.total_ot > (sche.sche_in + sche.in_grace))
                                {
                                    decimal n_lateee_in = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - sche.sche_in));
                                    dr[0]["n_early_ot_min"] = n_lateee_in;
                                }
                                else
                                    dr[0]["n_early_ot_min"] = 0d;
                            }
                            else if (att.att_out != "")
                            {
                                // An out punch alone replaces the done figure in n_early_out_min
                                // with its minutes past sche_in. sche_in 480 and an out at 600
                                // give 120 whenever in_grace is under 120.
                                dr[0]["n_late_resume_min"] = 0d;
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                                if (att.total_out > (sche.sche_in + sche.in_grace))
                                {
                                    decimal n_lateee_out = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_out - sche.sche_in));
                                    dr[0]["n_early_out_min"] = n_lateee_out;
                                }
                                else
                                    dr[0]["n_early_out_min"] = 0d;
                            }
                            else
                            {
                                // Only done was punched, yet its early-out figure written above is
                                // cleared here with the rest, so every minute column ends at 0.
                                dr[0]["n_early_out_min"] = 0d;
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                            }
                            #endregion
                        }
                        else if (att.att_resume != "" && att.att_out != "")
                        {
                            #region resume_out
                            dr[0]["n_late_in_min"] = 0d;
                            dr[0]["n_late_break_min"] = 0d;
                            dr[0]["n_early_ot_min"] = 0d;
                            dr[0]["n_half_day"] = 0d;
                            if (att.total_resume > (sche.sche_in + sche.in_grace))
                            {
                                decimal n_late_in = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - sche.sche_in));
                                dr[0]["n_late_resume_min"] = n_late_in;
                            }
                            else
                            {
                                dr[0]["n_late_resume_min"] = 0d;
                            }
                            if (sche.sche_done - sche.done_grace > att.total_out)
                            {
                                decimal n_early_out = Convert.ToDecimal(clsFuncs.GetTotalShort(sche.sche_done - att.total_out));
                                dr[0]["n_early_out_min"] = n_early_out;
                            }
                            else
                            {
                                dr[0]["n_early_out_min"] = 0d;
                            }
                            #endregion
                        }
                        else
                        {
                            // No punch string is set at all, so every figure and the half-day flag
                            // are zeroed.
                            dr[0]["n_late_in_min"] = 0d;
                            dr[0]["n_early_out_min"] = 0d;
                            dr[0]["n_late_break_min"] = 0d;
                            dr[0]["n_late_resume_min"] = 0d;
                            dr[0]["n_early_ot_min"] = 0d;
                            dr[0]["n_half_day"] = 0d;
                        }
                        #endregion
                    }
                    else
                    {
                        #region otdonetowork != 2

                        // Without the done layout, the day ends at sche_out, and the OT and done
                        // punches are not scored here except by the x flags at the end.
                        if (att.att_in != "" && att.att_break != "" && att.att_resume != "" && att.att_out != "") //Complete A4
                        {
                            #region complete

                            // The four-punch day needs in, break, resume and out. Early-out here
                            // uses sche_out, out_grace and the early-out leave settings.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", sche.late_in_leave, sche.late_in_hour);
                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", sche.early_out_leave, sche.early_out_hour);

                            if (sche_break_hour != 0)
                            {
                                // Break/resume scoring follows the in/done block, including the
                                // strict edge tests that send a punch exactly on a window boundary
                                // to the per-punch else.
                                if (sche.sche_break - sche.break_grace <= att.total_break && sche.sche_resume + sche.resume_grace >= att.total_resume)
                                {
                                    if (att.total_resume - att.total_break > (sche_break_hour + sche.resume_grace))
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = 0d;
                                    }
                                }
                                else if (sche.sche_break - sche.break_grace > att.total_break && sche.sche_resume + sche.resume_grace < att.total_resume)
                                {
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                }
                                else if (sche.sche_break - sche.break_grace > att.total_break && sche.sche_resume + sche.resume_grace > att.total_resume)
                                {
                                    if (att.total_resume > (sche.sche_break + sche_break_hour + sche.resume_grace))
                                    {
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        decimal n_late_resume = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - (sche.sche_break + sche_break_hour + sche.resume_grace)));
                                        dr[0]["n_late_resume_min"] = n_late_resume;
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        dr[0]["n_late_resume_min"] = 0d;
                                    }
                                }
                                else if (sche.sche_resume + sche.resume_grace < att.total_resume && sche.sche_break - sche.break_grace < att.total_break)
                                {
                                    if (att.total_break < (sche.sche_resume - sche_break_hour))
                                    {
                                        decimal n_late_break = 0;

                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0, ref n_late_break);

                                        dr[0]["n_late_break_min"] = 0d;
                                        string no_show_break_1 = clsFuncs.GetTotalShort(sche.sche_resume - sche_break_hour - att.total_break);
                                        decimal no_show_break_2 = Convert.ToDecimal(clsFuncs.Report_AddTwoStringTime(n_late_break.ToString(), no_show_break_1, true));
                                        dr[0]["n_late_resume_min"] = no_show_break_2;
                                    }
                                    else
                                    {
                                        dr[0]["n_late_break_min"] = 0d;
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }
                                }
                                else
                                {
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                }
                            }
                            else
                            {
                                if (formula_and_or == "0" && sche_break_hour > 0 && (att.total_resume - att.total_break) > sche_break_hour)
                                {
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    // This writes a raw int minute count instead of a
                                    // GetTotalShort string, as the other branches do. It is also
                                    // unreachable, because sche_break_hour is 0 in this else.
                                    dr[0]["n_late_resume_min"] = (att.total_resume - att.total_break - sche_break_hour);
                                }
                                else
                                {
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                }
                            }

                            #endregion
                        }
                        else if (att.att_in != "" && att.att_out != "")
                        {
                            #region in_out
                            // Neither this branch nor the complete one above writes n_early_ot_min
                            // or n_half_day, so those columns keep whatever the row already held.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", sche.late_in_leave, sche.late_in_hour);
                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", sche.early_out_leave, sche.early_out_hour);

                            dr[0]["n_late_break_min"] = 0d;
                            dr[0]["n_late_resume_min"] = 0d;
                            #endregion
                        }
                        else if (att.att_in != "" || ((att.att_break != "" || att.att_resume != "")))
                        {
                            #region in_break_resume_XXXX
                            // Reached when in is set without out, or when in is missing and a
                            // break or resume exists. In the second case any out punch is not
                            // scored, and early-out is cleared.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", sche.late_in_leave, sche.late_in_hour);
                            dr[0]["n_early_out_min"] = 0d;
                            if (att.att_break != "")
                            {
                                // A lone break or resume without out counts as leaving early,
                                // measured as the full gap to sche_out.
                                if (sche.sche_out - sche.out_grace > att.total_break)
                                {
                                    decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(sche.sche_out - att.total_break));
                                    dr[0]["n_late_break_min"] = n_late_break;
                                }
                                else
                                {
                                    dr[0]["n_late_break_min"] = 0d;
                                }
                                dr[0]["n_late_resume_min"] = 0d;
                            }
                            else if (att.att_resume != "")
                            {
                                // A lone resume is measured as its full gap to sche_out. sche_out
                                // 1020 and a resume at 900 give 120 whenever out_grace is under
                                // 120. When a break exists, the break is scored instead of the
                                // resume.
                                if (sche.sche_out - sche.out_grace > att.total_resume)
                                {
                                    decimal n_late_resume = Convert.ToDecimal(clsFuncs.GetTotalShort(sche.sche_out - att.total_resume));
                                    dr[0]["n_late_resume_min"] = n_late_resume;
                                }
                                else
                                {
                                    dr[0]["n_late_resume_min"] = 0d;
                                }
                                dr[0]["n_late_break_min"] = 0d;
                            }
                            else
                            {
                                // Only in was punched, so the other minute figures are cleared.
                                dr[0]["n_early_ot_min"] = 0d;
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                            }
                            #endregion
                        }
                        else if (att.att_out != "" || ((att.att_break != "" || att.att_resume != "")))
                        {
                            #region out_break_resume_XXXX
                            // Out without in: late-in is cleared, and early-out comes from the out
                            // punch with the early-out leave settings.
                            dr[0]["n_late_in_min"] = 0d;
                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", sche.early_out_leave, sche.early_out_hour);

                            if (att.att_break != "")
                            {
                                if (att.total_break > (sche.sche_in + sche.in_grace))
                                {
                                    decimal n_lateEarly_hr = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_break - sche.sche_in));
                                    dr[0]["n_late_break_min"] = n_lateEarly_hr;
                                }
                                else
                                {
                                    dr[0]["n_late_break_min"] = 0d;
                                }
                                dr[0]["n_late_resume_min"] = 0d;
                            }
                            else if (att.att_resume != "")
                            {
                                if (att.total_resume > (sche.sche_in + sche.in_grace))
                                {
                                    decimal n_lateEarly_hr = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - sche.sche_in));
                                    dr[0]["n_late_resume_min"] = n_lateEarly_hr;
                                }
                                else
                                {
                                    dr[0]["n_late_resume_min"] = 0d;
                                }
                                dr[0]["n_late_break_min"] = 0d;
                            }
                            else
                            {
                                dr[0]["n_late_break_min"] = 0d;
                                dr[0]["n_late_resume_min"] = 0d;
                                dr[0]["n_early_ot_min"] = 0d;
                            }
                            #endregion
                        }
                        else
                        {
                            // With no in, out, break or resume, the other figures are zeroed, but
                            // n_late_in_min is left as the row had it.
                            dr[0]["n_early_out_min"] = 0d;
                            dr[0]["n_late_break_min"] = 0d;
                            dr[0]["n_late_resume_min"] = 0d;
                            dr[0]["n_early_ot_min"] = 0d;
                        }

                        #endregion
                    }
                }
                else
                {
                    // Job-costing and type 3 days score only in and out with no leave rules. The
                    // break, OT and part-a leave columns are cleared. When neither in nor out
                    // exists, nothing is written for this day.
                    if (sche.job_costing == "1" || sche.ScheType == 3)
                    {
                        #region job_costing

                        if (att.att_in != "" && att.att_out != "")
                        {
                            // Both ends punched: late-in and early-out are scored with 0 for both
                            // leave arguments, unlike types 0 and 1, and every other figure is
                            // cleared.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", 0, 0);
                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);

                            dr[0]["n_late_break_min"] = 0d;
                            dr[0]["n_late_resume_min"] = 0d;

                            dr[0]["n_early_ot_min"] = 0d;
                            dr[0]["n_late_leave_hr_part_a_min"] = 0d;
                        }
                        else if (att.att_in != "")
                        {
                            // In without out: early-out is cleared with the other columns.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", 0, 0);

                            dr[0]["n_early_out_min"] = 0d;

                            dr[0]["n_late_break_min"] = 0d;
                            dr[0]["n_late_resume_min"] = 0d;

                            dr[0]["n_early_ot_min"] = 0d;
                            dr[0]["n_late_leave_hr_part_a_min"] = 0d;
                        }
                        else if (att.att_out != "")
                        {
                            // Out without in: late-in is cleared along with the break, OT and
                            // part-a columns.
                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);

                            dr[0]["n_late_in_min"] = 0d;
                            dr[0]["n_late_break_min"] = 0d;
                            dr[0]["n_late_resume_min"] = 0d;

                            dr[0]["n_early_ot_min"] = 0d;
                            dr[0]["n_late_leave_hr_part_a_min"] = 0d;
                        }
                        #endregion
                    }
                    else
                    {
                        #region ALL COMPLETED A4
                        // The plain branches compare break and resume windows without grace,
                        // although the grace still goes into the fn_cal_in and fn_cal_done calls.
                        if (att.att_in != "" && att.att_break != "" && att.att_resume != "" && att.att_out != "" && att.att_ot != "" && att.att_done != "") //Complete A4
                        {
                            #region complete normal
                            // The six-punch normal day scores arrival against sche_in and
                            // departure against sche_done, with no leave settings.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", 0, 0);
                            fn_cal_done(dr, sche.sche_done, att.total_done, sche.done_grace, "n_early_out_min", 0, 0);

                            if (sche_break_hour != 0)
                            {
                                // Break within its scheduled times and no grace in the test: only
                                // a gap longer than the allowance counts, all of it as late
                                // resume. For example, sche_break 720, sche_resume 780, an
                                // allowance of 60, a break at 725 and a resume at 775 leave a
                                // 50-minute gap, so both figures are 0.
                                if (sche.sche_break <= att.total_break && sche.sche_resume >= att.total_resume)
                                {
                                    if (att.total_resume - att.total_break > sche_break_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = 0d;
                                    }
                                }
                                else if (!(sche.sche_break > att.total_break))
                                {
                                    if (att.total_resume - att.total_break > sche_break_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_late_break_min"] = 0d;
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }
                                }
                                else if (sche.sche_resume >= att.total_resume)
                                {
                                    if (att.total_resume - att.total_break > sche_break_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }
                                }
                                else
                                {
                                    // Break early and resume late: each punch is scored alone.
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                }
                            }
                            else
                            {
                                // With a zero allowance, break and resume are scored per punch
                                // with their grace.
                                fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                            }

                            if (sche_resume_hour != 0)
                            {
                                // The out/OT pair runs the same four cases without grace, using
                                // sche_out, sche_ot and sche_resume_hour. Every path writes
                                // n_early_out_min, replacing the figure from done.
                                if (sche.sche_out <= att.total_out && sche.sche_ot >= att.total_ot)
                                {
                                    if (att.total_ot - att.total_out > sche_resume_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                        dr[0]["n_early_out_min"] = 0d;
                                        dr[0]["n_early_ot_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_early_out_min"] = 0d;
                                        dr[0]["n_early_ot_min"] = 0d;
                                    }
                                }
                                else if (!(sche.sche_out > att.total_out))
                                {
                                    if (att.total_ot - att.total_out > sche_resume_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                        dr[0]["n_early_out_min"] = 0d;
                                        dr[0]["n_early_ot_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_early_out_min"] = 0d;
                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                    }
                                }
                                else if (sche.sche_ot >= att.total_ot)
                                {
                                    if (att.total_ot - att.total_out > sche_resume_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        dr[0]["n_early_ot_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                    }
                                }
                                else
                                {
                                    fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                }
                            }
                            else
                            {
                                fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                            }

                            #endregion
                        }
                        else if ((att.att_in != "" && att.att_break != "" && att.att_resume != "" && att.att_out != "" && att.att_ot != "") || att.att_in != "" && att.att_break != "" && att.att_resume != "" && att.att_out != "")
                        {
                            #region in_break_resume_out_ot || in_break_resume_out
                            // Matches whenever in, break, resume and out are all punched. The
                            // six-punch day was taken above, so here at least one of OT and done
                            // is missing. Departure is scored against sche_out, and a done punch
                            // is not scored.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", 0, 0);
                            fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                            // The OT return is scored only when it was punched.
                            if (att.att_ot != "")
                                fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);


                            // Break/resume follows the same no-grace cases as the six-punch normal
                            // day.
                            if (sche_break_hour != 0)
                            {
                                if (sche.sche_break <= att.total_break && sche.sche_resume >= att.total_resume)
                                {
                                    if (att.total_resume - att.total_break > sche_break_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = 0d;
                                    }
                                }
                                else if (!(sche.sche_break > att.total_break))
                                {
                                    if (att.total_resume - att.total_break > sche_break_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        dr[0]["n_late_break_min"] = 0d;
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_late_break_min"] = 0d;
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }
                                }
                                else if (sche.sche_resume >= att.total_resume)
                                {
                                    if (att.total_resume - att.total_break > sche_break_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_resume - att.total_break - sche_break_hour));
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        dr[0]["n_late_resume_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                    }
                                }
                                else
                                {
                                    fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                                }
                            }
                            else
                            {
                                fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                                fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                            }
                            #endregion
                        }
                        else if (att.att_in != "" && att.att_out != "" && att.att_ot != "" && att.att_done != "")
                        {
                            #region in_out_ot_done

                            // Break and resume are not both punched here. This branch writes
                            // neither n_late_break_min nor n_late_resume_min, so both keep the
                            // row's earlier values.
                            fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", 0, 0);
                            fn_cal_done(dr, sche.sche_done, att.total_done, sche.done_grace, "n_early_out_min", 0, 0);

                            if (sche_resume_hour != 0)
                            {
                                // The out/OT cases match the six-punch normal day. Each path
                                // rewrites n_early_out_min and so replaces the done figure just
                                // written.
                                if (sche.sche_out <= att.total_out && sche.sche_ot >= att.total_ot)
                                {
                                    if (att.total_ot - att.total_out > sche_resume_hour)
                                    {
                                        decimal n_late_break = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                        dr[0]["n_early_out_min"] = 0d;
                                        dr[0]["n_early_ot_min"] = n_late_break;
                                    }
                                    else
                                    {
                                        dr[0]["n_early_out_min"] = 0d;
                                        dr[0]["n_early_ot_min"] = 0d;
                                    }
                                }
                                else if (!(sche.sche_out > att.total_out))
                                {
                                    if (att.total_ot - att.total_out > sche_resume_hour)
                                    {
                                        decimal n_late_break_ot = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                        dr[0]["n_early_out_min"] = 0d;
                                        dr[0]["n_early_ot_min"] = n_late_break_ot;
                                    }
                                    else
                                    {
                                        dr[0]["n_early_out_min"] = 0d;
                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                    }
                                }
                                else if (sche.sche_ot >= att.total_ot)
                                {
                                    if (att.total_ot - att.total_out > sche_resume_hour)
                                    {
                                        decimal n_late_break_ot = Convert.ToDecimal(clsFuncs.GetTotalShort(att.total_ot - att.total_out - sche_resume_hour));
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        dr[0]["n_early_ot_min"] = n_late_break_ot;
                                    }
                                    else
                                    {
                                        fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                        fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                    }
                                }
                                else
                                {
                                    fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                    fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                                }
                            }
                            else
                            {
                                fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                                fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                            }
                            #endregion
                        }
                        else
                        {
                            #region ALL ELSE STATUS
                            // Fallback for any other mix of punches. Each punched slot is scored
                            // alone against its own schedule and grace, each missing one is
                            // zeroed, and no allowance rule applies.
                            if (att.att_in != "")
                                fn_cal_in(dr, sche.sche_in, att.total_in, sche.in_grace, "n_late_in_min", 0, 0);
                            else
                                dr[0]["n_late_in_min"] = 0d;

                            if (att.att_break != "")
                                fn_cal_done(dr, sche.sche_break, att.total_break, sche.break_grace, "n_late_break_min", 0, 0);
                            else
                                dr[0]["n_late_break_min"] = 0d;

                            if (att.att_resume != "")
                                fn_cal_in(dr, sche.sche_resume, att.total_resume, sche.resume_grace, "n_late_resume_min", 0, 0);
                            else
                                dr[0]["n_late_resume_min"] = 0d;

                            if (att.att_out != "")
                                fn_cal_done(dr, sche.sche_out, att.total_out, sche.out_grace, "n_early_out_min", 0, 0);
                            else
                                dr[0]["n_early_out_min"] = 0d;

                            if (att.att_ot != "")
                                fn_cal_in(dr, sche.sche_ot, att.total_ot, sche.ot_grace, "n_early_ot_min", 0, 0);
                            else
                                dr[0]["n_early_ot_min"] = 0d;

                            // Done, when punched, sets the early-out figure in place of the one
                            // from out.
                            if (att.att_done != "")
                                fn_cal_done(dr, sche.sche_done, att.total_done, sche.done_grace, "n_early_out_min", 0, 0);
                            else if (att.att_out == "")
                                dr[0]["n_early_out_min"] = 0d;

                            #endregion
                        }
                        #endregion
                    }
                }

                // These per-punch x flags run last on purpose, so that they override every branch
                // above and force that punch's minutes to 0.
                if (att.in_x == 1)
                    dr[0]["n_late_in_min"] = 0d;

                if (att.break_x == 1)
                    dr[0]["n_late_break_min"] = 0d;

                if (att.resume_x == 1)
                    dr[0]["n_late_resume_min"] = 0d;

                if (att.out_x == 1)
                    dr[0]["n_early_out_min"] = 0d;

                if (att.ot_x == 1)
                    dr[0]["n_early_ot_min"] = 0d;

                // done_x clears n_early_out_min, the same column that out_x clears.
                if (att.done_x == 1)
                    dr[0]["n_early_out_min"] = 0d;
            }
            catch (Exception ex)
            {
                // The error is recorded with the module name, a fixed method label, the stack
                // trace and the full exception text. Nothing is rethrown.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Ingresus.Attendance.AttendanceSheet.fn_cal", ex.StackTrace, ex.ToString());
            }
        }
    }
}
