/*
 * Reacts to each edited cell of the attendance grid. It first sets a companion "_1" flag column
 * for the edited field, chosen by the field name's shape. When "iSCol", "shiftNo" or
 * "attsheet_showdetail" changes, it recomputes the row's regular hours, two overtime values and
 * leave, and may run the roster's period-wide overtime rules. Finally it records the row's
 * (userid, cDate, iSCol) key in attendanceData once. The steps depend on state shared with the
 * rest of the control: isInitialized, firstChangeIgnored, isLoading and skipAuditCheck.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;

using AppLib.lib;
using AppLib.model;
using AppLib.core;
using AppLib;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Threading;
using AppLib.IngressLib;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    public partial class AttendanceSheet : UserControl
    {

        /// <summary>
        /// The JIT never inlines this handler, so it keeps its own frame in the stack trace that
        /// the catch block writes to the error log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // This check sits outside the try, so an exception thrown by it is not caught or
            // logged by this handler.
            if (MainWindow.IsServerConfigurationChange()) { return; }
            try
            {
                // Only the first change raised before initialization is swallowed. For example,
                // with isInitialized false, the first call sets firstChangeIgnored and returns,
                // while a second call before initialization continues normally.
                if (!isInitialized && !firstChangeIgnored)
                {
                    firstChangeIgnored = true;
                    return;
                }
                // While the grid is being loaded, no flags, recomputation or key recording happen
                // for any cell.
                if (isLoading)
                    return;
                // Value and OldValue are compared as objects, so this returns only when both are
                // the same reference, for example when both are null.
                if (e.Value == e.OldValue)
                    return;
                string fieldName = e.Column.FieldName.ToString();
                // The handler writes these flag columns itself through SetCellValue, so edits to
                // them return here and are not treated as user edits.
                if (fieldName == "in_1" || fieldName == "out_1" || fieldName == "ot_1" || fieldName == "break_1" || (fieldName == "resume_1" || fieldName == "done_1") || (fieldName == "leavers_1" || fieldName == "reason_1"))
                    return;
                // Examples of the split: "in_2" gives two parts, "late" gives one, and
                // "attsheet_reg_hours" gives three. A three-part name skips both flag branches
                // below but still reaches the key-recording step at the end.
                string[] fieldParts = e.Column.FieldName.ToString().Split('_');
                int rowHandle = e.RowHandle;
                // A two-part name such as "in_2" or "break_3" is a punch field whose suffix names
                // another column holding the comparison value. The "_1" flags, "_processed" and
                // "attsheet_showdetail" are excluded here.
                if (fieldParts.Length == 2 && fieldParts[1] != "1" && fieldParts[1] != "processed" && fieldName != "attsheet_showdetail")
                {
                    // Rows whose iSCol is "-8" get no flag update for two-part punch fields, and
                    // they also skip the rest of the handler.
                    if (gridControl1.GetCellValue(rowHandle, "iSCol").ToString() == "-8")
                        return;
                    // The "as" cast yields null for a non-string value, which the checks below
                    // treat like an empty entry and flag as 0.
                    string newValue = e.Value as string;
                    // For "in", "out" and "ot", the flag only reflects presence: 1 when the cell
                    // holds text and 0 when it was cleared. No comparison value is consulted.
                    if (fieldParts[0] == "in" || fieldParts[0] == "out" || fieldParts[0] == "ot")
                    {
                        if (!string.IsNullOrEmpty(newValue))
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 1);
                        else
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 0);
                    }
                    else
                    {
                        // For the other punch fields, the new text is compared with the column
                        // named by the suffix. When TimeFormat is 0, that stored value is first
                        // passed through Convert2400ToAMPM so that both sides are in the same
                        // display form.
                        if (!string.IsNullOrEmpty(newValue))
                        {
                            if (newValue == (IngressLib.SystemSettings.TimeFormat == 0 ? clsFuncs.Convert2400ToAMPM(gridControl1.GetCellValue(rowHandle, fieldParts[1]).ToString()) : gridControl1.GetCellValue(rowHandle, fieldParts[1]).ToString()))
                            {
                                // A value equal to the comparison value counts as unchanged, so
                                // the flag becomes 0.
                                gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 0);
                            }
                            else
                            {
                                // A differing value gets flag 2 or 1. When skipAuditCheck is set,
                                // it gets 2 without touching the database. Otherwise the audit
                                // lookup receives the user, the date, the full field name, the
                                // comparison value as "yyyy-MM-dd HH:mm:ss" and the new value in
                                // single quotes. A found record gives 2 and none gives 1.
                                if (skipAuditCheck)
                                    gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 2);
                                else if (clsSQL.AuditData_CheckExisted(gridControl1.GetCellValue(rowHandle, "userid").ToString(), clsCommon.ToDateTime(gridControl1.GetCellValue(rowHandle, "cDate").ToString()), e.Column.FieldName.ToString(), clsCommon.ToDateTime(gridControl1.GetCellValue(rowHandle, fieldParts[1]).ToString()).ToString("yyyy-MM-dd HH:mm:ss"), "'" + (IngressLib.SystemSettings.TimeFormat == 0 ? clsFuncs.ProcessDateTimeFormat(newValue, true) : newValue) + "'"))
                                    gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 2);
                                else
                                    gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 1);
                            }
                        }
                        else
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 0);
                    }
                }
                else if (fieldParts.Length == 1)
                {
                    // Single-part names read e.Value through ToString, with no string cast.
                    string value = e.Value.ToString();
                    // "leavehour", "late" and "early" use the presence rule: 1 for any text and 0
                    // for empty.
                    if (fieldParts[0] == "leavehour" || fieldParts[0] == "late" || fieldParts[0] == "early")
                    {
                        if (!string.IsNullOrEmpty(value))
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 1);
                        else
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 0);
                    }
                    else if (fieldParts[0] == "leavers")
                    {
                        // "leavers" is flagged 1 for any value other than the literal "None",
                        // including an empty string. Only "None" resets it to 0.
                        if (value != "None")
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 1);
                        else
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 0);
                    }
                    else
                    {
                        // Every other single-part name, including "iSCol" and "shiftNo", gets the
                        // presence rule. This sets their "_1" flag before the recomputation below
                        // runs.
                        if (!string.IsNullOrEmpty(value))
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 1);
                        else
                            gridControl1.SetCellValue(rowHandle, fieldParts[0] + "_1", 0);
                    }
                }
                // Changing the row's iSCol or shift number rebuilds an attendance record from the
                // grid's current cells and rewrites the computed hour columns.
                if (fieldParts[0] == "iSCol" || fieldParts[0] == "shiftNo")
                {
                    ObjSche objSche = new ObjSche();
                    ObjScheSettings settings = new ObjScheSettings();
                    ObjRoster objRoster = new ObjRoster();
                    string userid = gridControl1.GetCellValue(rowHandle, "userid").ToString();
                    // GetCurrentRoster fills objRoster for the row's user. Its OT_Only_After_If,
                    // OT_Only_After and Seventh_Day_OT values decide the period-wide step at the
                    // end of this branch.
                    AttendanceAlgorithm.GetCurrentRoster(objRoster, userid);
                    // clsCommon.ToInt converts the shiftNo cell. That number, together with cDate,
                    // picks the schedule loaded into objSche and settings at the SetObjectSchedule
                    // call.
                    int iShift = clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "shiftNo"));
                    DateTime cDate = Convert.ToDateTime(gridControl1.GetCellValue(rowHandle, "cDate"));
                    string iSCol = gridControl1.GetCellValue(rowHandle, "iSCol").ToString();
                    clsFuncs.SetObjectSchedule(objSche, settings, cDate, iShift);
                    // Display text is read, not the raw value, so the punches are in the grid's
                    // shown format. ProcessDateTimeFormat(..., true) then normalizes each one
                    // before GetTotalMinute turns it into minutes.
                    string inText = gridControl1.GetCellDisplayText(rowHandle, "in");
                    string breakText = gridControl1.GetCellDisplayText(rowHandle, "break");
                    string resumeText = gridControl1.GetCellDisplayText(rowHandle, "resume");
                    string outText = gridControl1.GetCellDisplayText(rowHandle, "out");
                    string otText = gridControl1.GetCellDisplayText(rowHandle, "ot");
                    string doneText = gridControl1.GetCellDisplayText(rowHandle, "done");
                    // The row's cDate text is passed as the last argument of CalculateWorkOTShort.
                    string who = gridControl1.GetCellValue(rowHandle, "cDate").ToString();
                    string leavehour = gridControl1.GetCellValue(rowHandle, "leavehour").ToString();
                    string attIn = clsFuncs.ProcessDateTimeFormat(inText, true);
                    string attBreak = clsFuncs.ProcessDateTimeFormat(breakText, true);
                    string attResume = clsFuncs.ProcessDateTimeFormat(resumeText, true);
                    string attOut = clsFuncs.ProcessDateTimeFormat(outText, true);
                    string attOt = clsFuncs.ProcessDateTimeFormat(otText, true);
                    string attDone = clsFuncs.ProcessDateTimeFormat(doneText, true);
                    // In decimal hour format, the leave cell is converted with ConvertHHTOHM
                    // before it is turned into minutes by GetTotalMinuteByHour.
                    if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                        leavehour = clsFuncs.ConvertHHTOHM(leavehour);
                    ObjAttendance objAttendance = new ObjAttendance();
                    objAttendance.cDate = cDate;
                    // In this path the record carries an empty userid and shiftNo "1". The
                    // showdetail path below fills both from the row.
                    objAttendance.userid = "";
                    objAttendance.iSche = iShift;
                    objAttendance.shiftNo = "1";
                    objAttendance.att_in = attIn;
                    objAttendance.att_break = attBreak;
                    objAttendance.att_resume = attResume;
                    objAttendance.att_out = attOut;
                    objAttendance.att_ot = attOt;
                    objAttendance.att_done = attDone;
                    objAttendance.total_in = clsFuncs.GetTotalMinute(attIn);
                    objAttendance.total_break = clsFuncs.GetTotalMinute(attBreak);
                    objAttendance.total_resume = clsFuncs.GetTotalMinute(attResume);
                    objAttendance.total_out = clsFuncs.GetTotalMinute(attOut);
                    objAttendance.total_ot = clsFuncs.GetTotalMinute(attOt);
                    objAttendance.total_done = clsFuncs.GetTotalMinute(attDone);
                    // The flag columns written above are read back as display text and parsed to
                    // ints, so the flag set by this same edit is already included.
                    objAttendance.in_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "in_1"));
                    objAttendance.break_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "break_1"));
                    objAttendance.resume_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "resume_1"));
                    objAttendance.out_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "out_1"));
                    objAttendance.ot_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "ot_1"));
                    objAttendance.done_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "done_1"));
                    // An empty leave cell is treated as "00:00", which gives zero minutes.
                    if (string.IsNullOrEmpty(leavehour))
                        objAttendance.leavehour = clsFuncs.GetTotalMinuteByHour("00:00");
                    else
                        objAttendance.leavehour = clsFuncs.GetTotalMinuteByHour(leavehour);
                    // ApplyScheduleRules and then SetLeaveAndMC adjust the record before the hours
                    // are computed. The showdetail path calls only ApplyScheduleRules.
                    ApplyScheduleRules(objAttendance, objSche, rowHandle);
                    SetLeaveAndMC(objAttendance, objSche, rowHandle);
                    // From the indices used below: workHours[0] is regular hours, workHours[1] is
                    // overtime as "a|b", and workHours[2] is leave.
                    string[] workHours = clsFuncs.CalculateWorkOTShort(objAttendance, objSche, settings, iSCol, who);
                    // When workHours[1] is null, both overtime values fall back to "0".
                    string[] otParts = new string[2] { "0", "0" };
                    if (workHours[1] != null)
                        otParts = workHours[1].Split('|');
                    string overtime15 = "0";
                    string overtime20 = "0";
                    // For example, "1:30|0:45" gives overtime15 "1:30" and overtime20 "0:45". A
                    // text without "|" fills only overtime15, leaving overtime20 at "0". Parts
                    // beyond two are ignored because the else branch keeps only the first part.
                    if (otParts.Length == 2)
                    {
                        overtime15 = otParts[0];
                        overtime20 = otParts[1];
                    }
                    else
                        overtime15 = otParts[0];
                    // Null regular or leave hours become "0.0". Because "0.0" is not equal to "0",
                    // those defaults are also passed through ConvertHMToHH along with every other
                    // non-"0" value.
                    if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                    {
                        if (workHours[0] == null)
                            workHours[0] = "0.0";
                        if (workHours[2] == null)
                            workHours[2] = "0.0";
                        workHours[0] = workHours[0] != "0" ? clsFuncs.ConvertHMToHH(workHours[0]) : workHours[0];
                        overtime15 = overtime15 != "0" ? clsFuncs.ConvertHMToHH(overtime15) : overtime15;
                        overtime20 = overtime20 != "0" ? clsFuncs.ConvertHMToHH(overtime20) : overtime20;
                        workHours[2] = workHours[2] != "0" ? clsFuncs.ConvertHMToHH(workHours[2]) : workHours[2];
                    }
                    // Under a culture whose decimal separator is a comma, the dots are replaced so
                    // the grid shows, for example, "7,5" instead of "7.5". A null workHours[0]
                    // stays null.
                    if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                    {
                        workHours[0] = workHours[0]?.Replace('.', ',');
                        overtime15 = overtime15.Replace('.', ',');
                        overtime20 = overtime20.Replace('.', ',');
                        workHours[2] = workHours[2]?.Replace('.', ',');
                    }
                    // Each result column is written only when its marker cell holds the expected
                    // code: 1 for regular hours, 2 and 3 for the overtime columns, and 5 for
                    // leave. A "0" result is shown as an empty cell, and the matching "_x" column
                    // is reset to 0 in both cases.
                    if (gridControl1.GetCellValue(rowHandle, "attsheet_reg_iscol").ToString() == "1")
                    {
                        if (workHours[0] != "0")
                        {
                            gridControl1.SetCellValue(rowHandle, "attsheet_reg_hours", workHours[0]);
                            gridControl1.SetCellValue(rowHandle, "attsheet_reg_hours_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "attsheet_reg_hours", "");
                            gridControl1.SetCellValue(rowHandle, "attsheet_reg_hours_x", 0);
                        }
                    }
                    if (gridControl1.GetCellValue(rowHandle, "att_1_5_iSCol").ToString() == "2")
                    {
                        if (overtime15 != "0")
                        {
                            gridControl1.SetCellValue(rowHandle, "att_1_5", overtime15);
                            gridControl1.SetCellValue(rowHandle, "att_1_5_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "att_1_5", "");
                            gridControl1.SetCellValue(rowHandle, "att_1_5_x", 0);
                        }
                    }
                    if (gridControl1.GetCellValue(rowHandle, "att_2_0_iSCol").ToString() == "3")
                    {
                        if (overtime20 != "0")
                        {
                            gridControl1.SetCellValue(rowHandle, "att_2_0", overtime20);
                            gridControl1.SetCellValue(rowHandle, "att_2_0_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "att_2_0", "");
                            gridControl1.SetCellValue(rowHandle, "att_2_0_x", 0);
                        }
                    }
                    if (gridControl1.GetCellValue(rowHandle, "attsheet_leave_iscol").ToString() == "5")
                    {
                        if (workHours[2] != "0")
                        {
                            gridControl1.SetCellValue(rowHandle, "attsheet_leave", workHours[2]);
                            gridControl1.SetCellValue(rowHandle, "attsheet_leave_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "attsheet_leave", "");
                            gridControl1.SetCellValue(rowHandle, "attsheet_leave_x", 0);
                        }
                    }
                    // This step runs only when the roster has both OT_Only_After values set, or
                    // has Seventh_Day_OT set. Both checks read the whole grid table, not just the
                    // edited row.
                    if ((objRoster.OT_Only_After_If != 0 && objRoster.OT_Only_After != 0) || objRoster.Seventh_Day_OT != 0)
                    {
                        DateTime StartDate = new DateTime();
                        DateTime EndDate = new DateTime();
                        DayOfWeek firstDayOfWeek = IngressLib.SystemSettings.FirstDayOfWeek;
                        // The grid's ItemsSource is read as a DataTable, and the Select and
                        // SetBonusOTHour/SetTravelBonus calls below run against it.
                        DataTable ItemsSource = gridControl1.ItemsSource as DataTable;
                        if (objRoster.OT_Only_After_If != 0 && objRoster.OT_Only_After != 0)
                        {
                            // The pay period around cDate is found from PayrollDate and the
                            // frequency returned for OT_Only_After_If. Rows for the same user are
                            // then selected by day, from EndDate through cDate, where
                            // attsheet_holiday equals Language.gstrNormal. These rows are handed
                            // to SetBonusOTHour.
                            AttendanceAlgorithm.GetNextAndLastPaymentDate(IngressLib.SystemSettings.PayrollDate, cDate, clsFuncs.ReturnCurrentSelectionDate(objRoster.OT_Only_After_If), firstDayOfWeek, ref StartDate, ref EndDate);
                            string filterCondition = "cDate >= '" + EndDate.ToString("yyyy-MM-dd") + " 00:00:00' AND cDate <= '" + cDate.ToString("yyyy-MM-dd") + " 23:59:59' AND userid = '" + userid + "' AND attsheet_holiday = '" + global::Language.gstrNormal + "'";
                            DataRow[] matchedRows = ItemsSource.Select(filterCondition);
                            SetBonusOTHour(objRoster, ItemsSource, matchedRows, cDate, StartDate, EndDate, userid);
                        }
                        if (objRoster.Seventh_Day_OT != 0)
                        {
                            // StartDate and EndDate are overwritten here with the weekly period
                            // that contains cDate.
                            AttendanceAlgorithm.GetNextAndLastPaymentDate(IngressLib.SystemSettings.PayrollDate, cDate, PaymentFrequency.Weekly, firstDayOfWeek, ref StartDate, ref EndDate);
                            // The dates are compared as "yyyy-MM-dd" text, so time of day is
                            // ignored. SetTravelBonus runs only when the edited row falls on the
                            // last day of that week.
                            if (cDate.ToString("yyyy-MM-dd") == EndDate.ToString("yyyy-MM-dd"))
                                SetTravelBonus(ItemsSource, StartDate, EndDate, userid);
                        }
                    }
                }
                // Toggling "attsheet_showdetail" recomputes the row using the schedule number in
                // "attsheet_shift_no", the row's user and shift, and the leave value from the
                // "mls" column.
                if (fieldName == "attsheet_showdetail")
                {
                    string inText = gridControl1.GetCellDisplayText(rowHandle, "in");
                    string breakText = gridControl1.GetCellDisplayText(rowHandle, "break");
                    string resumeText = gridControl1.GetCellDisplayText(rowHandle, "resume");
                    string outText = gridControl1.GetCellDisplayText(rowHandle, "out");
                    string otText = gridControl1.GetCellDisplayText(rowHandle, "ot");
                    string doneText = gridControl1.GetCellDisplayText(rowHandle, "done");
                    // Convert.ToInt32 reads the schedule number from its display text, and the
                    // result is used both for the title lookup and for SetObjectSchedule.
                    int scheduleNo = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "attsheet_shift_no"));
                    DateTime cDate = Convert.ToDateTime(gridControl1.GetCellValue(rowHandle, "cDate"));
                    string userid = gridControl1.GetCellValue(rowHandle, "userid").ToString();
                    string shift = gridControl1.GetCellValue(rowHandle, "shiftNo").ToString();
                    string iSCol = gridControl1.GetCellValue(rowHandle, "iSCol").ToString();
                    string leavehour = gridControl1.GetCellValue(rowHandle, "mls").ToString();
                    string scheduleTitle = clsSQL.Schedule_Settings_GetSingleRecord(scheduleNo.ToString(), "title");
                    // A "-" title is shown unchanged, and any other title is shown as "+ "
                    // followed by the title.
                    if (scheduleTitle == "-")
                        gridControl1.SetCellValue(rowHandle, "shf_ss", scheduleTitle);
                    else
                        gridControl1.SetCellValue(rowHandle, "shf_ss", "+ " + scheduleTitle);
                    // The row's detail is collapsed before the hours are recomputed.
                    gridControl1.CollapseMasterRow(rowHandle);
                    ObjSche objSche = new ObjSche();
                    ObjScheSettings settings = new ObjScheSettings();
                    ObjRoster objRoster = new ObjRoster();
                    clsFuncs.SetObjectSchedule(objSche, settings, cDate, scheduleNo);
                    AttendanceAlgorithm.GetCurrentRoster(objRoster, userid);
                    inText = clsFuncs.ProcessDateTimeFormat(inText, true);
                    breakText = clsFuncs.ProcessDateTimeFormat(breakText, true);
                    resumeText = clsFuncs.ProcessDateTimeFormat(resumeText, true);
                    outText = clsFuncs.ProcessDateTimeFormat(outText, true);
                    otText = clsFuncs.ProcessDateTimeFormat(otText, true);
                    doneText = clsFuncs.ProcessDateTimeFormat(doneText, true);
                    ObjAttendance objAttendance = new ObjAttendance();
                    objAttendance.cDate = cDate;
                    objAttendance.userid = userid;
                    objAttendance.iSche = scheduleNo;
                    objAttendance.shiftNo = shift;
                    objAttendance.att_in = inText;
                    objAttendance.att_break = breakText;
                    objAttendance.att_resume = resumeText;
                    objAttendance.att_out = outText;
                    objAttendance.att_ot = otText;
                    objAttendance.att_done = doneText;
                    objAttendance.total_in = clsFuncs.GetTotalMinute(inText);
                    objAttendance.total_break = clsFuncs.GetTotalMinute(breakText);
                    objAttendance.total_resume = clsFuncs.GetTotalMinute(resumeText);
                    objAttendance.total_out = clsFuncs.GetTotalMinute(outText);
                    objAttendance.total_ot = clsFuncs.GetTotalMinute(otText);
                    objAttendance.total_done = clsFuncs.GetTotalMinute(doneText);
                    objAttendance.in_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "in_1"));
                    objAttendance.break_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "break_1"));
                    objAttendance.resume_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "resume_1"));
                    objAttendance.out_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "out_1"));
                    objAttendance.ot_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "ot_1"));
                    objAttendance.done_x = clsCommon.ToInt(gridControl1.GetCellDisplayText(rowHandle, "done_1"));
                    // The "mls" text goes straight to GetTotalMinuteByHour. This path has no
                    // empty-to-"00:00" default and no decimal-hour conversion.
                    objAttendance.leavehour = clsFuncs.GetTotalMinuteByHour(leavehour);
                    ApplyScheduleRules(objAttendance, objSche, rowHandle);
                    // This call passes userid and iSCol as the last two arguments and uses the
                    // same result layout as the earlier call.
                    string[] workHours = clsFuncs.CalculateWorkOTShort(objAttendance, objSche, settings, userid, iSCol);
                    // The "|" split follows the same one-or-two-part rule as the iSCol/shiftNo
                    // path.
                    string[] otParts = workHours[1].Split('|');
                    string overtime15 = "0";
                    string overtime20 = "0";
                    if (otParts.Length == 2)
                    {
                        overtime15 = otParts[0];
                        overtime20 = otParts[1];
                    }
                    else
                        overtime15 = otParts[0];
                    // This path has no null defaults before the conversion and no comma
                    // replacement for the decimal separator.
                    if (IngressLib.SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                    {
                        workHours[0] = workHours[0] != "0" ? clsFuncs.ConvertHMToHH(workHours[0]) : workHours[0];
                        overtime15 = overtime15 != "0" ? clsFuncs.ConvertHMToHH(overtime15) : overtime15;
                        overtime20 = overtime20 != "0" ? clsFuncs.ConvertHMToHH(overtime20) : overtime20;
                        workHours[2] = workHours[2] != "0" ? clsFuncs.ConvertHMToHH(workHours[2]) : workHours[2];
                    }
                    // The result columns are written under the same marker codes and the same
                    // zero-to-empty rule as in the iSCol/shiftNo path.
                    if (gridControl1.GetCellValue(rowHandle, "attsheet_reg_iscol").ToString() == "1")
                    {
                        if (workHours[0] != "0")
                        {
                            gridControl1.SetCellValue(rowHandle, "attsheet_reg_hours", workHours[0]);
                            gridControl1.SetCellValue(rowHandle, "attsheet_reg_hours_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "attsheet_reg_hours", "");
                            gridControl1.SetCellValue(rowHandle, "attsheet_reg_hours_x", 0);
                        }
                    }
                    if (gridControl1.GetCellValue(rowHandle, "att_1_5_iSCol").ToString() == "2")
                    {
                        if (overtime15 != "0")
                        {
                            gridControl1.SetCellValue(rowHandle, "att_1_5", overtime15);
                            gridControl1.SetCellValue(rowHandle, "att_1_5_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "att_1_5", "");
                            gridControl1.SetCellValue(rowHandle, "att_1_5_x", 0);
                        }
                    }
                    if (gridControl1.GetCellValue(rowHandle, "att_2_0_iSCol").ToString() == "3")
                    {
                        if (overtime20 != "0")
                        {
                            gridControl1.SetCellValue(rowHandle, "att_2_0", overtime20);
                            gridControl1.SetCellValue(rowHandle, "att_2_0_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "att_2_0", "");
                            gridControl1.SetCellValue(rowHandle, "att_2_0_x", 0);
                        }
                    }
                    if (gridControl1.GetCellValue(rowHandle, "attsheet_leave_iscol").ToString() == "5")
                    {
                        if (workHours[2] != "0")
                        {
                            gridControl1.SetCellValue(rowHandle, "attsheet_leave", workHours[2]);
                            gridControl1.SetCellValue(rowHandle, "attsheet_leave_x", 0);
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "attsheet_leave", "");
                            gridControl1.SetCellValue(rowHandle, "attsheet_leave_x", 0);
                        }
                    }
                    // The period-wide overtime steps repeat here for the showdetail path, with the
                    // same roster conditions, filter and weekly last-day check.
                    if ((objRoster.OT_Only_After_If != 0 && objRoster.OT_Only_After != 0) || objRoster.Seventh_Day_OT != 0)
                    {
                        DateTime StartDate = new DateTime();
                        DateTime EndDate = new DateTime();
                        DayOfWeek firstDayOfWeek = IngressLib.SystemSettings.FirstDayOfWeek;
                        DataTable ItemsSource = gridControl1.ItemsSource as DataTable;
                        if (objRoster.OT_Only_After_If != 0 && objRoster.OT_Only_After != 0)
                        {
                            AttendanceAlgorithm.GetNextAndLastPaymentDate(IngressLib.SystemSettings.PayrollDate, cDate, clsFuncs.ReturnCurrentSelectionDate(objRoster.OT_Only_After_If), firstDayOfWeek, ref StartDate, ref EndDate);
                            string filterCondition = "cDate >= '" + EndDate.ToString("yyyy-MM-dd") + " 00:00:00' AND cDate <= '" + cDate.ToString("yyyy-MM-dd") + " 23:59:59' AND userid = '" + userid + "' AND attsheet_holiday = '" + global::Language.gstrNormal + "'";
                            DataRow[] matchedRows = ItemsSource.Select(filterCondition);
                            SetBonusOTHour(objRoster, ItemsSource, matchedRows, cDate, StartDate, EndDate, userid);
                        }
                        if (objRoster.Seventh_Day_OT != 0)
                        {
                            AttendanceAlgorithm.GetNextAndLastPaymentDate(IngressLib.SystemSettings.PayrollDate, cDate, PaymentFrequency.Weekly, firstDayOfWeek, ref StartDate, ref EndDate);
                            if (cDate.ToString("yyyy-MM-dd") == EndDate.ToString("yyyy-MM-dd"))
                                SetTravelBonus(ItemsSource, StartDate, EndDate, userid);
                        }
                    }
                }
                // Every edit that gets past the early returns reaches this step, including the
                // flag-only ones.
                string rowUserId = gridControl1.GetCellValue(rowHandle, "userid").ToString();
                string rowDate = gridControl1.GetCellValue(rowHandle, "cDate").ToString();
                string rowSchedule = gridControl1.GetCellValue(rowHandle, "iSCol").ToString();
                string processedText = gridControl1.GetCellDisplayText(rowHandle, "processed").ToString();
                // The key fields are matched as quoted text. For example, user "7", the row's
                // cDate text and schedule "2" together match only an entry holding those exact
                // strings.
                DataRow[] existingRows = attendanceData.Select("att_userid = '" + rowUserId + "' AND att_cDate = '" + rowDate + "' AND att_iSche = '" + rowSchedule + "'");
                // A key already present stops here, so each (userid, cDate, iSCol) key is added at
                // most once and skipAuditCheck is left unchanged.
                if (existingRows.Length != 0)
                    return;
                DataRow row = attendanceData.NewRow();
                row["att_userid"] = rowUserId;
                row["att_cDate"] = rowDate;
                row["att_iSche"] = rowSchedule;
                attendanceData.Rows.Add(row);
                // skipAuditCheck is cleared only after a new key has been added, so later punch
                // edits go back to the database audit lookup.
                skipAuditCheck = false;
            }
            catch (Exception ex)
            {
                // An exception from any step is only logged. Flags and cells written before the
                // failure stay as they are.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "Attendance Sheet", "Main_Exception_Error", ex.ToString());
            }
        }
    }
}
