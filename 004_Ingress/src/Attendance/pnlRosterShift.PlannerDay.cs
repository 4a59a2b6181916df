/*
 * Writes one day's planner settings for the current roster (iRoster_ID) to the roster calendar
 * and, for UpdatePlannerDay, to the attendance sheet as well. UpdatePlannerDay compares the
 * incoming values with the department defaults held in dtDeptRoster. It queues only the fields
 * that differ into parallel key and value lists and sends them in one batch write. Only if that
 * batch succeeds does it write the matching attendance-sheet fields one by one and add audit log
 * entries. ResetRosterDay rewrites all five calendar fields of a day from a data row, and
 * UpdateRosterCalendarField writes a single column. The TRACE symbol keeps the Trace.WriteLine
 * call in the exception handler compiled in.
 */
#define TRACE

#region "Imports"

using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

#endregion "Imports"

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRosterShift.xaml
    /// </summary>
    public partial class pnlRosterShift : UserControl
    {
        /// <summary>
        /// Works in two phases: first it builds and sends the calendar batch, then it runs the
        /// attendance-sheet writes. Values that are normalised in the first phase, such as an empty
        /// shift becoming DEFAULT_SHIFT, are the ones the second phase compares and writes.
        /// NoInlining keeps this method as its own frame in the stack trace that the handler below
        /// logs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatePlannerDay(int rowIndex, string day, int columnIndex, string shift, string schedule, string unpaid1, string unpaid2, string note, bool applyUnpaid2, bool applyNote)
        {
            string deptShift = string.Empty;
            string deptSchedule = string.Empty;
            string deptUnpaid1 = string.Empty;
            string deptUnpaid2 = string.Empty;
            string deptNote = string.Empty;
            string publicSchedule = string.Empty;
            string schedInKey = string.Empty;
            string shiftKey = string.Empty;
            string unpaid1Key = string.Empty;
            string unpaid2Key = string.Empty;
            string noteKey = string.Empty;

            clsCommon.SetLocale();
            try
            {
                // rowIndex is the zero-based month. For example, rowIndex 2 with day "15" gives 15
                // March of iYear_Now, and the department columns read below end in "15".
                DateTime iWorkingDate = clsFuncs.Convert_ToActualDateTime(iYear_Now, rowIndex + 1, clsCommon.ToInt(day));
                // Settings by Department
                deptSchedule = publicSchedule = dtDeptRoster.Rows[rowIndex][resDbCol.DEPT_SCHED + day].ToString();
                deptShift = dtDeptRoster.Rows[rowIndex][resDbCol.DEPT_SHIFT + day].ToString();
                // Each department value comes from row rowIndex of dtDeptRoster, in a column made
                // of a resDbCol prefix plus the day text. A missing row or column throws, and the
                // catch below handles it.
                deptUnpaid1 = dtDeptRoster.Rows[rowIndex][resDbCol.DEPT_TIMEIN + day].ToString();
                deptUnpaid2 = dtDeptRoster.Rows[rowIndex][resDbCol.DEPT_TIMEOUT + day].ToString();
                deptNote = dtDeptRoster.Rows[rowIndex][resDbCol.DEPT_UNPAID1 + day].ToString();

                // Settings by Public Calendar
                using (DataTable vtbl = clsSQL.Planner_GetPublic(iWorkingDate))
                {
                    // Only the first public-calendar row is used, and only when its SCHED_STATUS
                    // is not empty.
                    if (vtbl.Rows.Count > 0)
                    {
                        publicSchedule = vtbl.Rows[0]["SCHED_STATUS"].ToString() != string.Empty ? vtbl.Rows[0]["SCHED_STATUS"].ToString() : publicSchedule;    // Schedule
                    }
                }

                // The calendar keys carry the day of the month without padding, for example
                // "SHIFT_5".
                schedInKey = "SCHEDIN_" + iWorkingDate.Day.ToString();
                shiftKey = "SHIFT_" + iWorkingDate.Day.ToString();
                unpaid1Key = "UNPAID1_" + iWorkingDate.Day.ToString();
                unpaid2Key = "UNPAID2_" + iWorkingDate.Day.ToString();
                noteKey = "NOTE_" + iWorkingDate.Day.ToString();

                // m1 holds column keys and m2 holds their values. Entries at the same index form
                // one pair, so every Add to one list must be matched in the other.
                List<string> m1 = new List<string>();
                List<string> m2 = new List<string>();
                // Split always returns at least one element, so vArrShift[0] exists. A null shift
                // throws here instead.
                string[] vArrShift = shift.Split('|');
                // An off-duty day with a default or empty unpaid1 first queues BLANK under
                // shiftKey. The steps below can add further entries for the same key after it, in
                // order.
                if ((unpaid1 == clsDbConsts.DEFAULT_SHIFTTIME || unpaid1 == string.Empty) && schedule == clsDbConsts.OFFDUTY)
                {
                    m1.Add(shiftKey);
                    m2.Add(clsDbConsts.BLANK);
                }

                if (deptSchedule != schedule)
                {
                    // An empty schedule becomes ONDUTY. This replaced value is also what the
                    // second-phase comparison and write use.
                    schedule = schedule == string.Empty ? clsDbConsts.ONDUTY : schedule;
                    m1.Add(shiftKey);
                    m2.Add(schedule);
                }

                // shift
                if (deptShift != shift)
                {
                    // A changed shift on a day that is not off duty or on leave, and is neither
                    // the default nor empty, turns the schedule into ONTRAVEL. For example, a
                    // shift of "X|Y" on an ONDUTY day queues ONTRAVEL under shiftKey.
                    if (schedule != clsDbConsts.OFFDUTY & schedule != clsDbConsts.ONLEAVE & shift != clsDbConsts.DEFAULT_SHIFT & shift != string.Empty)
                    {
                        schedule = clsDbConsts.ONTRAVEL;
                        m1.Add(shiftKey);
                        m2.Add(schedule);
                    }

                    shift = shift == string.Empty ? clsDbConsts.DEFAULT_SHIFT : shift;

                    // Only the first '|' segment of the shift is queued, under schedInKey. An
                    // empty first segment becomes DEFAULT_SHIFT.
                    vArrShift[0] = vArrShift[0] == "" ? clsDbConsts.DEFAULT_SHIFT : vArrShift[0];
                    m1.Add(schedInKey);
                    m2.Add(vArrShift[0]);
                }

                // unpaid 1
                if (deptUnpaid1 != unpaid1)
                {
                    unpaid1 = unpaid1 == string.Empty ? clsDbConsts.STD_UNPD1 : unpaid1;
                    m1.Add(unpaid1Key);
                    m2.Add(unpaid1);
                }

                // unpaid 2
                if (deptUnpaid2 != unpaid2 & applyUnpaid2)
                {
                    // The note and both unpaid fields are only queued when they differ from the
                    // department value, and unpaid2 and the note also need their apply flag set.
                    unpaid2 = unpaid2 == string.Empty ? clsDbConsts.NONBILL_2 : unpaid2;
                    m1.Add(unpaid2Key);
                    m2.Add(unpaid2);
                }

                // note
                if (deptNote != note & applyNote)
                {
                    note = note == string.Empty ? clsDbConsts.NOTE_PAYGROUP : note;
                    m1.Add(noteKey);
                    m2.Add(note);
                }

                // Update schedule and shifts for roster
                if (clsSQL.Roster_Calendar_UpdateMultiRecord(iRoster_ID.ToString(), iWorkingDate, m1, m2))
                {
                    // Shift
                    if (deptShift != shift)
                    {
                        // A shift value of BLANK is written to the attendance sheet as OFFCAL.
                        shift = shift == clsDbConsts.BLANK ? clsDbConsts.OFFCAL : shift;
                        if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), iWorkingDate, clsDbConsts.DEPT_STAT, shift))
                        {
                            clsFuncs.WriteClientAttendanceLog("Planner", sAuditCaption,
                                "DEPT_STAT", "Clicked MAIN Planner Scheduke", deptShift, shift);
                        }
                    }

                    // Schedule
                    if (deptSchedule != schedule)
                    {
                        // A schedule of STD_SHIFTID is not written to the sheet, and DEFAULT_SHIFT
                        // is written as an empty string.
                        if (schedule != clsDbConsts.STD_SHIFTID)
                        {
                            schedule = schedule == clsDbConsts.DEFAULT_SHIFT ? "" : schedule;
                            // Because of &&, SHIFT_ISCHANGED is not attempted if the SHIFT_ID
                            // write fails. The log entry needs both writes to succeed.
                            if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), iWorkingDate, clsDbConsts.SHIFT_ID, schedule)
                                && clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), iWorkingDate, clsDbConsts.SHIFT_ISCHANGED, "True"))
                            {
                                clsFuncs.WriteClientAttendanceLog("Planner", sAuditCaption,
                                    "SHIFT_ID", "Clicked MAIN Planner Shift", deptSchedule, schedule);
                            }
                        }
                    }

                    // Unpaid 1
                    if (deptUnpaid1 != unpaid1)
                    {
                        unpaid1 = unpaid1 == string.Empty ? clsDbConsts.STD_UNPD1 : unpaid1;
                        if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), iWorkingDate, clsDbConsts.STD_IN_UNPAID_1, unpaid1, ""))
                        {
                            // Audit entries for unpaid and note changes are skipped while either
                            // isEventsCleared or isAutoScheduleSet is set.
                            if (!isEventsCleared && !isAutoScheduleSet)
                                clsFuncs.WriteClientAttendanceLog("Planner", sAuditCaption, "DEPT_UNPAID1",
                                    "Clicked MAIN Planner Shift", deptUnpaid1, unpaid1);
                        }
                    }

                    // Unpaid 2
                    if (deptUnpaid2 != unpaid2 & applyUnpaid2)
                    {
                        unpaid2 = unpaid2 == string.Empty ? clsDbConsts.STD_UNPD1 : unpaid2;
                        if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), iWorkingDate, clsDbConsts.STD_IN_UNPAID_2, unpaid2, ""))
                        {
                            if (!isEventsCleared && !isAutoScheduleSet)
                                clsFuncs.WriteClientAttendanceLog("Planner", sAuditCaption, "DEPT_UNPAID2",
                                    "Clicked MAIN Planner Shift", deptUnpaid2, unpaid2);
                        }
                    }

                    // Note
                    if (deptNote != note & applyNote)
                    {
                        note = note == string.Empty ? clsDbConsts.NOTE_PAYGROUP : note;
                        if (clsSQL.Attendance_Sheet_UpdateSingleRecord_FromPlanner(iRoster_ID.ToString(), iWorkingDate, clsDbConsts.NOTE, note, ""))
                        {
                            if (!isEventsCleared && !isAutoScheduleSet)
                                clsFuncs.WriteClientAttendanceLog("Planner", sAuditCaption, "NOTE",
                                    "Clicked MAIN Planner Shift", deptNote, note);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining writes. Writes that already succeeded stay in
                // place.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Unlike UpdatePlannerDay, this compares nothing with the department defaults. It always
        /// queues all five fields of the day and does not touch the attendance sheet or the audit
        /// log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetRosterDay(DataRow row)
        {
            int iYear = 0;
            int iMonth = 0;
            int iDay = 0;
            string iSchedule = string.Empty;
            string iShift = string.Empty;
            string iUnpaid1 = string.Empty;
            string iUnpaid2 = string.Empty;
            string iNote = string.Empty;
            string sSchedule = string.Empty;
            string sShift = string.Empty;
            string sUnpaid1 = string.Empty;
            string sUnpaid2 = string.Empty;
            string sNote = string.Empty;

            clsCommon.SetLocale();
            try
            {
                // The row must carry YEAR, MONTH and DAY columns. These build the date that picks
                // both the calendar record and the day suffix of each key.
                iYear = clsCommon.ToInt(row[clsDbConsts.YEAR]);
                iMonth = clsCommon.ToInt(row[clsDbConsts.MONTH]);
                iDay = clsCommon.ToInt(row[clsDbConsts.DAY]);

                DateTime iWorkingDate = clsFuncs.Convert_ToActualDateTime(iYear, iMonth, iDay);

                iSchedule = row[clsDbConsts.SCHEDULE].ToString();
                iShift = row[clsDbConsts.SHIFT].ToString();
                iUnpaid1 = row[clsDbConsts.UNPAID1].ToString();
                iUnpaid2 = row[clsDbConsts.UNPAID2].ToString();
                iNote = row[clsDbConsts.NOTE].ToString();

                sSchedule = "SCHEDIN_" + iWorkingDate.Day.ToString();
                sShift = "SHIFT_" + iWorkingDate.Day.ToString();
                sUnpaid1 = "UNPAID1_" + iWorkingDate.Day.ToString();
                sUnpaid2 = "UNPAID2_" + iWorkingDate.Day.ToString();
                sNote = "NOTE_" + iWorkingDate.Day.ToString();

                List<string> m1 = new List<string>();
                List<string> m2 = new List<string>();

                // Each empty field is replaced by its default before it is queued: DEFAULT_SHIFT,
                // ONDUTY, STD_UNPD1, NONBILL_2 and NOTE_PAYGROUP.
                iShift = iShift == string.Empty ? clsDbConsts.DEFAULT_SHIFT : iShift;
                m1.Add(sShift);
                m2.Add(iShift);

                iSchedule = iSchedule == string.Empty ? clsDbConsts.ONDUTY : iSchedule;
                m1.Add(sSchedule);
                m2.Add(iSchedule);

                iUnpaid1 = iUnpaid1 == string.Empty ? clsDbConsts.STD_UNPD1 : iUnpaid1;
                m1.Add(sUnpaid1);
                m2.Add(iUnpaid1);

                iUnpaid2 = iUnpaid2 == string.Empty ? clsDbConsts.NONBILL_2 : iUnpaid2;
                m1.Add(sUnpaid2);
                m2.Add(iUnpaid2);

                iNote = iNote == string.Empty ? clsDbConsts.NOTE_PAYGROUP : iNote;
                m1.Add(sNote);
                m2.Add(iNote);

                // The result of the write is ignored, and the empty catch below silently drops any
                // failure, including a missing column in the row.
                clsSQL.Roster_Calendar_UpdateMultiRecord(iRoster_ID.ToString(), iWorkingDate, m1, m2);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes one roster calendar column for the given date. The success result has no effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRosterCalendarField(string column, string value, DateTime workingDate)
        {
            if (clsSQL.Roster_Calendar_UpdateSingleRecord(iRoster_ID.ToString(), workingDate, column, value))
            {

            }
        }
    }
}
