using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AppLib.core;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Renames a schedule or a pay class (a schedule of type 3), or changes its description, and
        /// logs the change. The description is meant when the field or the log event speaks of a
        /// description or remarks; otherwise the name. False when nothing was written.
        /// </summary>
        public static bool Update_ScheduleInformation(string sNewValue, string sOldValue, string sField, object objID, string sLogName, string sLogEvent)
        {
            if (sNewValue == sOldValue) return false;
            bool isDescription = Mentions(sField, "desc") || Mentions(sField, "remark") || Mentions(sLogEvent, "desc");
            return UpdateInformation("schedule", "ScheduleID", isDescription ? "Long_Description" : "ScheduleName", sNewValue, sOldValue, objID, sLogName, sLogEvent);
        }

        /// <summary>
        /// Renames a roster or changes its description (when the log event speaks of a
        /// description), and logs the change. False when nothing was written.
        /// </summary>
        public static bool Update_RosterInformation(string sNewValue, string sOldValue, string sField, object objID, string sLogName, string sLogEvent)
        {
            if (sNewValue == sOldValue) return false;
            return UpdateInformation("roster", "RosterID", Mentions(sLogEvent, "desc") ? "Description" : "RosterName", sNewValue, sOldValue, objID, sLogName, sLogEvent);
        }

        /// <summary>Sets one rule column of a roster (DailyTotals, AutoCalcOT, ShiftsDay ...) when it changed, and logs the change.</summary>
        public static bool Update_RosterDetails(string sNewValue, string sOldValue, string sColumn, object objRosterID, string sLogName, string sLogEvent)
        {
            if (sNewValue == sOldValue) return false;
            return UpdateInformation("roster", "RosterID", sColumn, sNewValue, sOldValue, objRosterID, sLogName, sLogEvent);
        }

        private static bool Mentions(string text, string word)
        {
            return (text ?? string.Empty).IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool UpdateInformation(string sTable, string sKeyColumn, string sColumn, string sNewValue, string sOldValue, object objID, string sLogName, string sLogEvent)
        {
            bool isUpdated = clsCommon.SQLUpdateCommand("UPDATE " + sTable + " SET " + DatabaseManagement.SQL_ReservedWord(sColumn) + " = @value WHERE " + sKeyColumn + " = @id",
                new Dictionary<string, object> { { "@value", sNewValue }, { "@id", Convert.ToString(objID) } });
            if (isUpdated)
                WriteAuditTrail(sTable, sLogEvent, objID, sLogName, sColumn, sOldValue, sNewValue, string.Empty);
            return isUpdated;
        }

        /// <summary>
        /// Puts the planner's days (the user's or roster's own, and those of all users) between two
        /// dates over a calendar of a row a month (columns DAY_1.. or d1..), and gives the days
        /// set: a row each, the day number in column m&lt;month row&gt; (m0 the first month).
        /// </summary>
        public static void Update_RosterPlanner(object objID, DateTime dStart, DateTime dEnd, DataTable dtCalendar, ref DataTable dtPlanner)
        {
            dtPlanner = new DataTable();
            using (DataTable planner = clsCommon.SQLDataTable("SELECT userid AS UserID, WorkDate, COALESCE(sche_id, '') AS Code, code AS PlannerDay FROM ts_t_planner WHERE (UserID = @id OR UserID = '') AND WorkDate BETWEEN @from AND @to ORDER BY WorkDate, UserID DESC",
                new Dictionary<string, object> { { "@id", Convert.ToString(objID) }, { "@from", dStart.Date }, { "@to", dEnd.Date } }))
            {
                foreach (DataRow row in planner.Rows)
                {
                    DateTime date = Convert.ToDateTime(row["WorkDate"]);
                    int month = (date.Year - dStart.Year) * 12 + date.Month - dStart.Month;
                    string column = "m" + month;
                    if (!dtPlanner.Columns.Contains(column)) dtPlanner.Columns.Add(column);
                    DataRow marked = dtPlanner.NewRow();
                    marked[column] = date.Day.ToString();
                    dtPlanner.Rows.Add(marked);

                    if (dtCalendar == null || month < 0 || month >= dtCalendar.Rows.Count) continue;
                    string day = dtCalendar.Columns.Contains("DAY_" + date.Day) ? "DAY_" + date.Day : "d" + date.Day;
                    if (dtCalendar.Columns.Contains(day) && !dtCalendar.Columns[day].ReadOnly)
                        dtCalendar.Rows[month][day] = Convert.ChangeType(row["Code"], dtCalendar.Columns[day].DataType, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Fills a schedule's rules for a date: every setting the schedule stores (schedulesetting),
        /// then those of the date's week day (scheduleweekday), each into the property of its name.
        /// </summary>
        public static void SetObjectSchedule(ObjSche objSche, ObjScheSettings objScheSettings, DateTime dDate, int iScheduleID)
        {
            if (objSche != null) objSche.ScheduleID = iScheduleID.ToString();
            Dictionary<string, object> p = new Dictionary<string, object> { { "@id", iScheduleID.ToString() }, { "@weekday", (int)dDate.DayOfWeek } };
            using (DataTable settings = clsCommon.SQLDataTable("SELECT Name, Value FROM schedulesetting WHERE ScheduleID = @id", p))
            using (DataTable weekday = clsCommon.SQLDataTable("SELECT Name, Value FROM scheduleweekday WHERE ScheduleID = @id AND Weekday = @weekday", p))
            {
                foreach (DataRow row in settings.Rows.Cast<DataRow>().Concat(weekday.Rows.Cast<DataRow>()))
                {
                    SetNamedValue(objSche, row["Name"].ToString(), row["Value"]);
                    SetNamedValue(objScheSettings, row["Name"].ToString(), row["Value"]);
                }
            }
        }

        // The rules that the weekly schedule panel saves under its own names (grace minutes, rounding
        // minutes, and rounding method: List_GetRounding's code, 1 up, 2 down, 3 nearest).
        private static readonly Dictionary<string, string> ScheduleRuleNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "GraceIn", "in_grace" }, { "GraceBreak", "break_grace" }, { "GraceResume", "resume_grace" }, { "GraceOut", "out_grace" }, { "GraceOT", "ot_grace" }, { "GraceDone", "done_grace" },
            { "RoundIn", "round_in_min" }, { "RoundBreak", "round_break_min" }, { "RoundResume", "round_resume_min" }, { "RoundOut", "round_out_min" }, { "RoundOT", "round_ot_min" }, { "RoundDone", "round_done_min" },
            { "RoundInUnit", "round_in" }, { "RoundBreakUnit", "round_break" }, { "RoundResumeUnit", "round_resume" }, { "RoundOutUnit", "round_out" }, { "RoundOTUnit", "round_ot" }, { "RoundDoneUnit", "round_done" },
        };

        private static void SetNamedValue(object target, string name, object value)
        {
            // The schedule panels store the day's times as MIN_IN, MIN_OUT, ... ("HH:mm", in capitals:
            // the flexible schedule panel's Min_OT is its minimum overtime) and the rules under the
            // names of ScheduleRuleNames; an amount in decimal hours (its Max_OT "2.00", or "2", which its panel reads as hours) is read as minutes.
            if (name.StartsWith("MIN_", StringComparison.Ordinal)) name = "sche_" + name.Substring(4);
            if (ScheduleRuleNames.TryGetValue(name, out string rule)) name = rule;
            PropertyInfo property = target?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite || property.Name == "ScheduleID") return;
            string text = Convert.ToString(value) ?? string.Empty;
            if (property.PropertyType == typeof(string)) property.SetValue(target, text);
            else if (property.PropertyType == typeof(int)) property.SetValue(target, text.Contains(":") ? Minute(text) : text.Contains(".") || name == "Max_OT" ? GetTotalMinuteByHour(text) : text.ToInt());
            else if (property.PropertyType == typeof(bool)) property.SetValue(target, text == "1" || text.Equals("Y", StringComparison.OrdinalIgnoreCase) || text.Equals("True", StringComparison.OrdinalIgnoreCase));
            else if (property.PropertyType == typeof(List<string>)) property.SetValue(target, new List<string>(Array.ConvertAll(text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), Trim)));
        }

        /// <summary>
        /// Writes the user's sheet days between two dates (the user: a user row or the user ID;
        /// within the user's issue and expiry dates, when the user row gives them): each day's schedule (the planner's code of the
        /// day when it names a schedule, else the first of the day's plan, else the one handed in) and its punches (In/Out, in
        /// order, from the attendance records; a punch goes on the day AttendanceAlgorithm.AttendDay
        /// gives it, so one after midnight that ends a night shift goes on the shift's day). Days marked Modified are kept when asked.
        /// <paramref name="iSche"/> holds the schedules of the day's shifts (-1 or 0 none: schedules number from 1), carried
        /// from one day to the next: its first is the day's schedule after each day. Each day gives
        /// each further shift of its plan (AttendanceAlgorithm.GetCurrentSchedule of the day, a day without
        /// one keeping the day before's; a run of one day starts from the shifts handed in) its row
        /// too (ShiftNo 1, 2) with its schedule, and each shift the punches that PunchShift gives it
        /// (the slots of the day's other shifts' punches emptied); the day's rows of other shifts, and its older In/Out slots, go.
        /// </summary>
        public static void RegenerateAttendanceSheet(DataTable dtSchedule, DataTable dtRosterDetails, DataTable dtRoster, DataTable dtAttn, DataTable dtPlanner, DataTable dtAuditData,
            object objUser, DateTime dStart, DateTime dEnd, int[] iSche, bool isKeepModified)
        {
            DataRow drUser = objUser as DataRow;
            string sUserID = drUser == null ? Convert.ToString(objUser) : (drUser.Table.Columns.Contains("UserID") ? drUser["UserID"] : drUser[0]).ToString();
            DateTime dIssue = DateOf(drUser, "issueDate", DateOf(drUser, "dtValidFrom", DateTime.MinValue)), dExpiry = DateOf(drUser, "expiryDate", DateOf(drUser, "dtValidTo", DateTime.MaxValue));
            int[] plan = dStart.Date == dEnd.Date ? iSche : null;
            foreach (DateTime day in EachDay(dStart.Date, dEnd.Date))
            {
                bool[] isRowExisted = null;
                bool isOpenSche = false;
                plan = AttendanceAlgorithm.GetCurrentSchedule(sUserID, day, null, null, dtPlanner, null, plan, ref isRowExisted, ref isOpenSche);
                if (day < dIssue.Date || day > dExpiry.Date) continue;
                DataRow old = SheetDay(dtAttn, sUserID, day);
                if (isKeepModified && old != null && old.Table.Columns.Contains("Modified") && old["Modified"].ToString() == "1") continue;

                int iDaySche = DaySchedule(dtSchedule, dtPlanner, sUserID, day, plan[0] < 0 ? iSche : plan);
                if (iSche != null && iSche.Length > 0) iSche[0] = iDaySche;
                List<int> shifts = new List<int> { iDaySche };
                shifts.AddRange(plan.Skip(1).TakeWhile(s => s > 0));
                List<DateTime> punches = new List<DateTime>();
                foreach (DataRow r in dtAuditData == null ? new DataRow[0] : dtAuditData.Select())
                {
                    DateTime t = Convert.ToDateTime(r["checktime"]);
                    if (r["userid"].ToString() == sUserID && (t.Date == day || t.Date == day.AddDays(1)) && AttendanceAlgorithm.AttendDay(sUserID, t, null, null, null) == day) punches.Add(t);
                }
                punches.Sort();
                clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @userid AND WorkDate = @workdate AND (Name LIKE 'In_' OR Name LIKE 'Out_')", Params("@userid", sUserID, "@workdate", day));
                for (int shift = 0; shift < shifts.Count; shift++)
                {
                    List<DateTime> own = punches.Where(t => shifts.Count == 1 || PunchShift(shifts, day, t) == shift).ToList();
                    List<string> fields = new List<string> { "ScheduleID" }, values = new List<string> { shifts[shift] < 0 ? string.Empty : shifts[shift].ToString() };
                    for (int i = 0; i < punches.Count; i++)
                    {
                        fields.Add((i % 2 == 0 ? "In" : "Out") + (i / 2 + 1));
                        values.Add(i < own.Count ? own[i].ToString("HH:mm") : string.Empty);
                    }
                    clsSQL.Attn_Sheet_UpdateMultiRecord(sUserID, day, shift.ToString(), fields, values);
                }
                clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @userid AND WorkDate = @workdate AND ShiftNo >= @shifts", Params("@userid", sUserID, "@workdate", day, "@shifts", shifts.Count));
            }
        }

        // The shift of a day that a punch belongs to: the one whose schedule's span (start to end, past
        // midnight for a night shift) it falls in or is nearest to, the earlier on a tie, as a punch
        // between a night shift's end and the next start goes to the night shift up to halfway.
        private static int PunchShift(List<int> shifts, DateTime day, DateTime punch)
        {
            double minute = (punch - day.Date).TotalMinutes, nearest = double.MaxValue;
            int found = 0;
            for (int shift = 0; shift < shifts.Count; shift++)
            {
                ObjSche sche = new ObjSche();
                SetObjectSchedule(sche, new ObjScheSettings(), day, shifts[shift]);
                int end = sche.sche_out < sche.sche_in ? sche.sche_out + 1440 : sche.sche_out;
                double distance = Math.Max(0, Math.Max(sche.sche_in - minute, minute - end));
                if (distance < nearest) { nearest = distance; found = shift; }
            }
            return found;
        }

        /// <summary>
        /// Makes the user's sheet days between two dates that are missing (within the issue and
        /// expiry dates, when given): each with the day's schedule, the planner's code of the day
        /// when it is a schedule number, else the first of the shifts' schedules handed in (-1
        /// none). Without <paramref name="isKeepModified"/> the existing days take the schedule
        /// again too.
        /// </summary>
        public static void GenerateAttendanceRow(DataTable dtRoster, DataTable dtPlanner, DataTable dtUser, DataTable dtAttn, string sUserID, DateTime dStart, DateTime dEnd,
            string sIssueDate, string sExpiryDate, int[] iSche, bool isKeepModified)
        {
            DateTime dIssue = DateTime.TryParse(sIssueDate, out DateTime issue) ? issue.Date : DateTime.MinValue;
            DateTime dExpiry = DateTime.TryParse(sExpiryDate, out DateTime expiry) ? expiry.Date : DateTime.MaxValue;
            foreach (DateTime day in EachDay(dStart.Date, dEnd.Date))
            {
                if (day < dIssue || day > dExpiry) continue;
                bool isExisting = dtAttn != null && dtAttn.Columns.Contains("UserID") ? SheetDay(dtAttn, sUserID, day) != null : clsSQL.Attn_Get(sUserID, day, day).Rows.Count > 0;
                if (isExisting && isKeepModified) continue;
                int iDaySche = FirstSchedule(iSche);
                if (dtPlanner != null && dtPlanner.Columns.Contains("WorkDate") && dtPlanner.Columns.Contains("UserID") && dtPlanner.Columns.Contains("Code"))
                    foreach (DataRow row in dtPlanner.Select())
                        if (Convert.ToDateTime(row["WorkDate"]).Date == day && (row["UserID"].ToString() == sUserID || row["UserID"].ToString() == string.Empty) && int.TryParse(row["Code"].ToString(), out int code))
                        {
                            iDaySche = code;
                            if (row["UserID"].ToString() == sUserID) break;
                        }
                clsSQL.Attn_Sheet_UpdateSingleRecord(sUserID, day, "0", "ScheduleID", iDaySche < 0 ? string.Empty : iDaySche.ToString());
            }
        }

        /// <summary>Regenerates one day of the user's sheet, from the user's attendance records of that day (and of the morning after).</summary>
        public static void RegenerateAttendanceSheet(DataTable dtSchedule, DataTable dtRosterDetails, DataTable dtRoster, DataTable dtAttn, DataTable dtPlanner,
            string sUserID, DateTime dDate, int[] iSche, bool isKeepModified)
        {
            using (DataTable audit = clsSQL.AttnSheet_GetAuditData(sUserID, dDate, dDate))
                RegenerateAttendanceSheet(dtSchedule, dtRosterDetails, dtRoster, dtAttn, dtPlanner, audit, sUserID, dDate, dDate, iSche, isKeepModified);
        }

        /// <summary>
        /// Works out the user's sheet day from its punches (In1, Out1, In2, ... as generated) and
        /// its schedule, under the names that the sheet's totals read: InTime and OutTime (the first
        /// punch rounded by round_in, the last by round_out), the worked time within the schedule
        /// (WorkHour) and beyond it (OT, none under min_ot, at most max_ot), their sum (Total),
        /// the time between the pairs (Break) and beyond the schedule's break (ExtendedBreak, empty when none, as the sheet's count takes any other value),
        /// WorkDays (1 when worked), the minutes late after sche_in and left before sche_out, once past
        /// in_grace (LateIn) and out_grace (EarlyOut), as the sheet counts them, "H:mm"; MissPunch (a pair not closed) and
        /// Absent (a workday without punches) as 1, and the holiday's name (Holiday). A holiday,
        /// a leave day (LeaveType; of fewer leave hours than the day: the rest) or a day that the roster does not make a workday (DayType)
        /// has no scheduled work: all its work is overtime and it is neither late nor absent; on a
        /// day without a schedule all work is work. A sheet day without its own LeaveType or DayType
        /// takes those the planner gives the day (Planner_Get's LeaveTypeID and DayTypeID: the duty
        /// batch's, the roster import's, the holiday list's public day), and its LeaveType is written (and the planner's as PlannedLeave: a LeaveType so taken follows the planner).
        /// The overtime that takes the roster period's overtime past the differential threshold is
        /// DiffOT, not OT (AttendanceSheet.CustomOutput's second tier); Overtime and DiffOTDay mark (1) a day
        /// with overtime and with DiffOT, which the sheet's summary counts. Days marked Modified are kept when asked.
        /// </summary>
        public static void ReCalculateAttendanceSheet(DataTable dtSchedule, DataTable dtRosterDetails, DataTable dtRoster, DataTable dtAttn, DataTable dtPlanner,
            string sUserID, DateTime dDate, int[] iSche, bool isKeepModified)
        {
            // Each shift of the day (its row, ShiftNo 0, 1, 2) is worked out on its own.
            foreach (DataRow day in SheetDays(dtAttn, sUserID, dDate))
                ReCalculateShift(day, dtPlanner, sUserID, dDate, iSche, isKeepModified);
        }

        private static void ReCalculateShift(DataRow day, DataTable dtPlanner, string sUserID, DateTime dDate, int[] iSche, bool isKeepModified)
        {
            if (isKeepModified && day.Table.Columns.Contains("Modified") && day["Modified"].ToString() == "1") return;
            int iScheduleID = day.Table.Columns.Contains("ScheduleID") && day["ScheduleID"].ToString() != string.Empty ? day["ScheduleID"].ToInt() : FirstSchedule(iSche);
            ObjSche sche = new ObjSche();
            ObjScheSettings settings = new ObjScheSettings();
            if (iScheduleID >= 0) SetObjectSchedule(sche, settings, dDate, iScheduleID);

            List<int> punches = new List<int>();
            for (int i = 1; day.Table.Columns.Contains("In" + i); i++)
                punches.AddRange(new[] { Minute(day["In" + i]), day.Table.Columns.Contains("Out" + i) ? Minute(day["Out" + i]) : -1 });
            while (punches.Count > 0 && punches[punches.Count - 1] < 0) punches.RemoveAt(punches.Count - 1);
            string inTime = string.Empty, outTime = string.Empty;
            int firstIn = -1, lastOut = -1, worked = 0, breaks = 0;
            if (punches.Count > 0) AttendanceAlgorithm.Get_Rounding_Audit(sche, sche.round_in, sche.round_in_min, punches[0], string.Empty, ref firstIn, ref inTime);
            if (punches.Count > 1 && punches.Count % 2 == 0) AttendanceAlgorithm.Get_Rounding_Audit(sche, sche.round_out, sche.round_out_min, punches[punches.Count - 1], string.Empty, ref lastOut, ref outTime);
            if (firstIn >= 0) punches[0] = firstIn;
            if (lastOut >= 0) punches[punches.Count - 1] = lastOut;
            for (int i = 0; i + 1 < punches.Count; i++)
                if (punches[i] >= 0 && punches[i + 1] >= 0)
                {
                    if (i % 2 == 0) worked += Span(punches[i], punches[i + 1], "x", "x");
                    else breaks += Span(punches[i], punches[i + 1], "x", "x");
                }

            string leave = Field(day, "LeaveType"), planned = PlannedDay(dtPlanner, sUserID, dDate, "LeaveTypeID"), holiday = HolidayName(dDate);
            // "-1" is the user roster's empty leave cell (NEG_1), as for its day type; a leave taken from the planner before (PlannedLeave) follows the planner.
            if (leave == string.Empty || leave == "-1" || leave == Field(day, "PlannedLeave")) leave = planned;
            if (leave == "-1") leave = string.Empty;
            if (holiday == string.Empty) holiday = Field(day, "PublicName");
            bool isDayOff = leave != string.Empty || holiday != string.Empty || SheetDayType(day, dtPlanner, sUserID, dDate) > 0;
            bool isWorkday = iScheduleID >= 0 && !isDayOff;
            bool hasTimes = sche.sche_in != sche.sche_out;
            int scheduleBreak = Span(sche.sche_break, sche.sche_resume, "x", "x");
            int fullDay = Span(sche.sche_in, sche.sche_out, "x", "x") - (settings.break_paid ? 0 : scheduleBreak);
            // Leave of fewer hours than the scheduled day (the planner's Leave_Hour, as Planner_GetLeave reads it; the duty batch gives a leave its day type) leaves the rest of the day scheduled work;
            // on a rest, off or holiday day type (the roster import's O, F, H, the user roster's) there is none, so all its work stays overtime.
            int partLeave = leave != string.Empty && holiday == string.Empty && iScheduleID >= 0 && hasTimes && !new[] { 1, 2, 3 }.Contains(SheetDayType(day, dtPlanner, sUserID, dDate)) ? (int)Math.Round(PlannedDay(dtPlanner, sUserID, dDate, "Leave_Hour").ToDouble() * 60) : 0;
            int scheduled = partLeave > 0 && partLeave < fullDay ? fullDay - partLeave : isDayOff ? 0 : isWorkday && hasTimes ? fullDay : worked;
            int overtime = Math.Max(0, worked - scheduled);
            if (overtime < settings.min_ot) overtime = 0;
            if (settings.max_ot > 0) overtime = Math.Min(overtime, settings.max_ot);
            int diffOvertime = DiffOvertime(sUserID, dDate, overtime);
            overtime -= diffOvertime;
            int work = Math.Min(worked, scheduled);
            int late = isWorkday && hasTimes && firstIn > sche.sche_in + sche.in_grace ? firstIn - sche.sche_in : 0;
            // On a shift that ends after midnight, a last punch on the evening side is the shift's first calendar day.
            int early = sche.sche_out - lastOut + (sche.sche_out < sche.sche_in && lastOut > (sche.sche_in + sche.sche_out) / 2 ? 1440 : 0);
            if (!isWorkday || !hasTimes || lastOut < 0 || early <= sche.out_grace) early = 0;
            clsSQL.Attn_Sheet_UpdateMultiRecord(sUserID, dDate, day.Table.Columns.Contains("ShiftNo") ? day["ShiftNo"].ToString() : "0",
                new[] { "InTime", "OutTime", "WorkHour", "OT", "DiffOT", "Total", "Break", "ExtendedBreak", "WorkDays", "LateIn", "EarlyOut", "MissPunch", "Absent", "Holiday",
                    "LeaveType", "Overtime", "DiffOTDay", "PlannedLeave" },
                new[] { inTime, outTime, HoursMinutes(work), HoursMinutes(overtime), HoursMinutes(diffOvertime), HoursMinutes(work + overtime + diffOvertime), HoursMinutes(breaks),
                    scheduleBreak > 0 && breaks > scheduleBreak ? HoursMinutes(breaks - scheduleBreak) : string.Empty, worked > 0 ? "1" : "0", HoursMinutes(late), HoursMinutes(early),
                    punches.Contains(-1) || punches.Count % 2 == 1 ? "1" : string.Empty, isWorkday && punches.Count == 0 ? "1" : string.Empty, holiday,
                    leave, overtime + diffOvertime > 0 ? "1" : string.Empty, diffOvertime > 0 ? "1" : string.Empty, planned });
        }

        /// <summary>
        /// The day type of a sheet day (0 workday, 1 rest day, 2 off day, 3 holiday, else the day type's ID; -1 none):
        /// its own DayType, else the planner's (Planner_Get's DayTypeID), else the roster calendar's, else
        /// that of its schedule's week day (Day_Type, as schedule creation and pnlSchedule store it).
        /// </summary>
        internal static int SheetDayType(DataRow day, DataTable dtPlanner, string sUserID, DateTime dDate)
        {
            int dayType = DayTypeNumber(Field(day, "DayType"));
            if (dayType < 0) dayType = DayTypeNumber(PlannedDay(dtPlanner, sUserID, dDate, "DayTypeID"));
            if (dayType < 0) dayType = DayTypeNumber(AttendanceAlgorithm.GetOriginalDayType(sUserID, dDate));
            if (dayType < 0) dayType = DayTypeNumber(clsCommon.SQLGetSingleRecord("SELECT Value FROM scheduleweekday WHERE ScheduleID = @id AND Weekday = @day AND Name = @name",
                new Dictionary<string, object> { { "@id", Field(day, "ScheduleID") }, { "@day", (int)dDate.DayOfWeek }, { "@name", clsSQL.ScheduleWeekday_DayType } }));
            return dayType;
        }

        // A day type as its writers store it: the roster calendar's and the duty batch's number, the roster
        // import's R, O, F, H (workday, rest day, off day, holiday), the holiday list's "Holiday"; -1 none (the user roster's NEG_1).
        private static int DayTypeNumber(string dayType)
        {
            int letter = Array.IndexOf(new[] { "R", "O", "F", "H" }, dayType);
            if (letter >= 0) return letter;
            if (dayType == "Holiday") return 3;
            return int.TryParse(dayType, out int number) && number >= 0 ? number : -1;
        }

        // A field of the user's planner day (Planner_Get's columns; read when the table handed in lacks them), else of the public (all users') day.
        private static string PlannedDay(DataTable dtPlanner, string sUserID, DateTime dDate, string column)
        {
            DataTable planner = dtPlanner != null && dtPlanner.Columns.Contains(column) && dtPlanner.Columns.Contains("UserID") && dtPlanner.Columns.Contains("WorkDate") ? dtPlanner : clsSQL.Planner_Get(dDate, dDate);
            return planner.Rows.Cast<DataRow>().Where(r => Convert.ToDateTime(r["WorkDate"]).Date == dDate.Date && (r["UserID"].ToString() == sUserID || r["UserID"].ToString() == string.Empty))
                .OrderByDescending(r => r["UserID"].ToString() == sUserID).Select(r => r[column].ToString()).FirstOrDefault(v => v != string.Empty) ?? string.Empty;
        }

        // The part of a day's overtime that takes the overtime (OT and DiffOT) of the roster's period (its
        // "overtime only after" week or month) beyond DiffOT_Only_After less OT_Only_After; 0 when the roster sets none.
        private static int DiffOvertime(string sUserID, DateTime dDate, int overtime)
        {
            ObjRoster roster = new ObjRoster();
            AttendanceAlgorithm.GetCurrentRoster(roster, sUserID);
            if (roster.DiffOT_Only_After <= 0 || overtime <= 0) return 0;
            DateTime from = dDate, to = dDate;
            AttendanceAlgorithm.GetNextAndLastPaymentDate(IngressLib.SystemSettings.PayrollDate, dDate, ReturnCurrentSelectionDate(roster.OT_Only_After_If), IngressLib.SystemSettings.FirstDayOfWeek, ref from, ref to);
            int before = 0;
            using (DataTable days = clsSQL.Attn_Get(sUserID, from, dDate.AddDays(-1)))
                foreach (DataRow row in days.Rows)
                    before += GetTotalMinuteByHour(Field(row, "OT")) + GetTotalMinuteByHour(Field(row, "DiffOT"));
            return Math.Min(overtime, Math.Max(0, before + overtime - Math.Max(0, roster.DiffOT_Only_After - roster.OT_Only_After)));
        }

        private static string Field(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? row[column].ToString() : string.Empty;
        }

        // The name of the holiday (holiday table) that a date falls in; empty when none.
        private static string HolidayName(DateTime dDate)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Name FROM holiday WHERE @date BETWEEN StartDate AND EndDate ORDER BY StartDate",
                new Dictionary<string, object> { { "@date", dDate.Date } });
        }

        private static DataRow SheetDay(DataTable dtAttn, string sUserID, DateTime dDate)
        {
            return SheetDays(dtAttn, sUserID, dDate).FirstOrDefault();
        }

        private static IEnumerable<DataRow> SheetDays(DataTable dtAttn, string sUserID, DateTime dDate)
        {
            if (dtAttn == null || !dtAttn.Columns.Contains("UserID") || !dtAttn.Columns.Contains("WorkDate")) return new DataRow[0];
            return dtAttn.Rows.Cast<DataRow>().Where(r => r["UserID"].ToString() == sUserID && Convert.ToDateTime(r["WorkDate"]).Date == dDate.Date).ToList();
        }

        private static int FirstSchedule(int[] iSche)
        {
            foreach (int i in iSche ?? new int[0])
                if (i > 0) return i;
            return -1;
        }

        private static int DaySchedule(DataTable dtSchedule, DataTable dtPlanner, string sUserID, DateTime dDate, int[] iSche)
        {
            if (dtPlanner == null || dtSchedule == null || !dtSchedule.Columns.Contains("ScheduleID") || !dtPlanner.Columns.Contains("WorkDate") || !dtPlanner.Columns.Contains("UserID") || !dtPlanner.Columns.Contains("Code"))
                return FirstSchedule(iSche);
            foreach (DataRow row in dtPlanner.Rows.Cast<DataRow>().Where(r => Convert.ToDateTime(r["WorkDate"]).Date == dDate.Date).OrderByDescending(r => r["UserID"].ToString() == sUserID))
            {
                if (row["UserID"].ToString() != sUserID && row["UserID"].ToString() != string.Empty) continue;
                string code = row["Code"].ToString();
                if (dtSchedule.Rows.Cast<DataRow>().Any(s => s["ScheduleID"].ToString() == code)) return code.ToInt();
            }
            return FirstSchedule(iSche);
        }

        private static string Trim(string text)
        {
            return text.Trim();
        }

        private static DateTime DateOf(DataRow row, string column, DateTime none)
        {
            return row != null && row.Table.Columns.Contains(column) && DateTime.TryParse(row[column].ToString(), out DateTime date) ? date : none;
        }

        private static int Minute(object time)
        {
            return DateTime.TryParse(Convert.ToString(time), out DateTime t) ? t.Hour * 60 + t.Minute : -1;
        }

        private static string HoursMinutes(int minutes)
        {
            return (minutes / 60) + ":" + (minutes % 60).ToString("00");
        }
    }
}
