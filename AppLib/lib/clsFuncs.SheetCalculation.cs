using System;
using System.Collections.Generic;
using System.Data;
using AppLib.IngressLib;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        // The attendance sheet's calculations. Times of day are minutes from midnight
        // (GetTotalMinute); results are "HH:mm" (GetTotalHourByMinut).

        /// <summary>
        /// The worked time, the overtime and the short time of a sheet day from its punches and its
        /// schedule: [0] the work inside the schedule, [1] the overtime after the schedule's end
        /// (beyond its minimum) and the overtime punched in the overtime slot (ot to done), joined
        /// by '|', [2] the scheduled work not worked. Work time on a day with no schedule is all
        /// work and no short.
        /// </summary>
        public static string[] CalculateWorkOTShort(ObjAttendance att, ObjSche sche, ObjScheSettings settings, string timeRoster, string workMode)
        {
            int worked = Span(att.total_in, att.total_out, att.att_in, att.att_out);
            int breakTime = Span(att.total_break, att.total_resume, att.att_break, att.att_resume);
            if (!settings.break_paid) worked = Math.Max(0, worked - breakTime);
            int scheduled = Math.Max(0, Span(sche.sche_in, sche.sche_out, "x", "x") - (settings.break_paid ? 0 : Span(sche.sche_break, sche.sche_resume, "x", "x")));
            if (sche.sche_in == sche.sche_out) scheduled = worked;

            int overtime = Math.Max(0, worked - scheduled);
            if (overtime < settings.min_ot) overtime = 0;
            if (settings.max_ot > 0) overtime = Math.Min(overtime, settings.max_ot);
            int overtime2 = Span(att.total_ot, att.total_done, att.att_ot, att.att_done);
            int work = Math.Min(worked, scheduled);
            int shortTime = Math.Max(0, scheduled - worked);
            return new[] { GetTotalHourByMinut(work), GetTotalHourByMinut(overtime) + "|" + GetTotalHourByMinut(overtime2), GetTotalHourByMinut(shortTime) };
        }

        // The minutes from one time of day to another (the next day when it is earlier); 0 when either text is empty.
        private static int Span(int from, int to, string fromText, string toText)
        {
            if (string.IsNullOrEmpty(fromText) || string.IsNullOrEmpty(toText)) return 0;
            return to >= from ? to - from : to + 1440 - from;
        }

        /// <summary>
        /// The job costing of a day's job list (LogIn_Time_DL to LogOut_Time_DL a row): [0] its work
        /// time up to the planned work time plus the setup time, [1] the overtime beyond it, [2] the
        /// planned work not worked. The break (minutes) is taken off the worked time. A punch list
        /// of a sheet day (no job times) gives back the special-day type it was handed ("-" when
        /// none) and no special calendars ("-").
        /// </summary>
        public static string[] CalculateWorkOTShortJobCosting(ObjSche sche, DataTable jobs, int setupTime, string breakTime, int breakMinute, string workTime)
        {
            int worked = 0;
            if (jobs == null || !jobs.Columns.Contains("LogIn_Time_DL") || !jobs.Columns.Contains("LogOut_Time_DL"))
                return new[] { string.IsNullOrEmpty(breakTime) ? "-" : breakTime, "-", "-" };
            foreach (DataRow row in jobs.Rows)
                worked += Span(GetTotalMinute(row["LogIn_Time_DL"].ToString()), GetTotalMinute(row["LogOut_Time_DL"].ToString()), row["LogIn_Time_DL"].ToString(), row["LogOut_Time_DL"].ToString());
            worked = Math.Max(0, worked - breakMinute);
            int planned = GetTotalMinute(workTime) + setupTime;
            return new[] { GetTotalHourByMinut(Math.Min(worked, planned)), GetTotalHourByMinut(Math.Max(0, worked - planned)), GetTotalHourByMinut(Math.Max(0, planned - worked)) };
        }

        /// <summary>
        /// Stores the sheet buffer (rows of TableBuffer_Init) on the attendance sheet and adds each
        /// user and day it touched to touched (columns userid, dDate) once.
        /// </summary>
        public static void Attendance_BatchUpdateBuffer(DataTable buffer, ref DataTable touched)
        {
            System.Text.StringBuilder records = new System.Text.StringBuilder();
            foreach (DataRow row in buffer.Rows)
            {
                records.Append(clsSQL.AttnSheet_UpdateAttnTime_Get(row));
                string day = ((DateTime)row["WorkDate"]).ToString("yyyy-MM-dd");
                if (touched.Select("userid = '" + row["UserID"].ToString().Replace("'", "''") + "' AND dDate = '" + day + "'").Length == 0)
                    touched.Rows.Add(row["UserID"].ToString(), day);
            }
            clsSQL.AttnSheet_UpdateAttnTime_Set(records.ToString());
        }

        /// <summary>Marks the punches worked (processed, valid or not) with the day and slot they went to.</summary>
        public static void AuditData_BatchUpdateBuffer(List<AuditData> audits)
        {
            foreach (AuditData audit in audits)
                if (!string.IsNullOrEmpty(audit.id))
                    clsSQL.AuditData_SetProcessed(audit.id, audit.flag, audit.attendDate, audit.attendSlot);
        }

        /// <summary>The start and end of a sheet shift's schedule on its day (its row's WorkDate and ScheduleID).</summary>
        public static ObjScheduleTimeInfo GenerateScheduleTimeInfo(DataRow shift)
        {
            ObjScheduleTimeInfo info = new ObjScheduleTimeInfo();
            if (!shift.Table.Columns.Contains("ScheduleID") || shift["ScheduleID"].ToString() == string.Empty) return info;
            DateTime day = clsCommon.ToDateTime(shift["WorkDate"]).Date;
            ObjSche sche = new ObjSche();
            SetObjectSchedule(sche, new ObjScheSettings(), day, clsCommon.ToInt(shift["ScheduleID"]));
            info.dtStartTime = day.AddMinutes(sche.sche_in);
            info.dtEndTime = day.AddMinutes(sche.sche_out < sche.sche_in ? sche.sche_out + 1440 : sche.sche_out);
            info.IsValid = sche.sche_out != sche.sche_in;
            return info;
        }

        /// <summary>Works out a user's sheet day again from its shifts (rows of clsSQL.Attn_GetV3).</summary>
        public static void ReCalculateAttendance_v3(DataTable workCodes, DataTable leaveTypes, DataTable leaves, DataTable shifts, DataTable holidays, string userID, DateTime day)
        {
            ReCalculateAttendanceSheet(null, null, null, shifts, null, userID, day, new[] { -1 }, false);
        }

        /// <summary>As ReCalculateAttendanceSheet, for the passes that carry the next-day leave flags of the shifts; the day is worked out again in full.</summary>
        public static void ReCalculateAttendanceSheet(DataTable dtSchedule, DataTable dtRosterDetails, DataTable dtRoster, DataTable dtAttn, DataTable dtPlanner,
            string sUserID, DateTime dDate, int[] iSche, bool[] allowNextDayLeave)
        {
            ReCalculateAttendanceSheet(dtSchedule, dtRosterDetails, dtRoster, dtAttn, dtPlanner, sUserID, dDate, iSche, false);
        }

        /// <summary>Makes the user's missing sheet days of a period (as GenerateAttendanceRow, the rows of the newer sheet).</summary>
        public static void GenerateAttendanceRow_v2(DataTable dtRoster, DataTable dtPlanner, DataTable dtUser, DataTable dtAttn, string sUserID, DateTime dStart, DateTime dEnd,
            string sIssueDate, string sExpiryDate, int[] iSche, bool isKeepModified)
        {
            GenerateAttendanceRow(dtRoster, dtPlanner, dtUser, dtAttn, sUserID, dStart, dEnd, sIssueDate, sExpiryDate, iSche, isKeepModified);
        }

        /// <summary>The current pay period of the "overtime only after" setting (1 weekly, else monthly).</summary>
        public static AttendancePayrollCalendar ReturnCurrentSelectionDate_v2(int iOTOnlyAfterIf)
        {
            DateTime from = DateTime.Today, to = DateTime.Today;
            AppLib.core.AttendanceAlgorithm.GetNextAndLastPaymentDate(SystemSettings.PayrollDate, DateTime.Today, ReturnCurrentSelectionDate(iOTOnlyAfterIf), SystemSettings.FirstDayOfWeek, ref from, ref to);
            return new AttendancePayrollCalendar { dStartDate = from, dEndDate = to };
        }

        /// <summary>The time slot of a sheet column (In1 1, Out1 2, In2 3, ...; "in"/"out" columns with a number); 0 for others.</summary>
        public static int AuditData_GetAttendSlotByHeader(string header)
        {
            string text = (header ?? string.Empty).ToLowerInvariant();
            int i = text.Length;
            while (i > 0 && char.IsDigit(text[i - 1])) i--;
            int n = i < text.Length ? clsCommon.ToInt(text.Substring(i)) : 0;
            if (n <= 0) return 0;
            if (text.StartsWith("in")) return 2 * n - 1;
            if (text.StartsWith("out")) return 2 * n;
            return 0;
        }
    }
}
