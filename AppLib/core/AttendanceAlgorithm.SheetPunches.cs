using System;
using System.Data;
using System.Linq;
using AppLib.lib;
using AppLib.model;

namespace AppLib.core
{
    public static partial class AttendanceAlgorithm
    {
        // A punch goes on the sheet day of its date (or of the day before, when that day's schedule
        // runs past midnight and the punch is nearer its end than the next start, as the sheet screen rolls a
        // day's times before its schedule's start to the next day), in the user's next free time slot of that day
        // (slots 1, 2, 3, ... are the fields In1, Out1, In2, ... of shift 0, "HH:mm", as
        // clsFuncs.RegenerateAttendanceSheet writes them); the slots already taken come from the stored sheet
        // and from the punches of this run (the buffer of clsFuncs.TableBuffer_Init). The state
        // array (user, day, slot) carries the last punch placed over to the next call, so a run of
        // one user's punches of a day takes slot after slot.

        /// <summary>
        /// Places a punch on the attendance sheet buffer (see above), with the users' schedules,
        /// rosters, planner and stored sheet of the period at hand; sets the punch's day and slot.
        /// </summary>
        public static void ConvertAuditData(AuditData audit, DataTable schedules, DataTable rosters, DataTable users, DataTable planner, DataTable sheet, DataTable buffer, int[] previous, bool isInsert)
        {
            PlacePunch(audit, AttendDay(audit.userid, audit.cDate, rosters, users, planner), sheet, buffer, previous, isInsert);
        }

        /// <summary>
        /// The sheet day of a punch: the day before its date when that day's schedule (of the
        /// rosters, users and planner at hand; the planner of those days when no planner is handed in)
        /// runs past midnight and the punch is nearer its end than the next start (of the punch
        /// date's own schedule, else of the same shift again), else its date.
        /// </summary>
        internal static DateTime AttendDay(string userID, DateTime punch, DataTable rosters, DataTable users, DataTable planner)
        {
            DateTime before = punch.Date.AddDays(-1);
            bool[] existed = null;
            bool isOpen = false;
            int sche, next;
            bool isPlanner = planner != null && planner.Columns.Contains("UserID") && planner.Columns.Contains("WorkDate") && planner.Columns.Contains("Code");
            using (DataTable dayPlanner = isPlanner ? null : clsSQL.Planner_Get(before, punch.Date))
            {
                sche = GetCurrentSchedule(userID, before, rosters, users, isPlanner ? planner : dayPlanner, null, null, ref existed, ref isOpen)[0];
                next = GetCurrentSchedule(userID, punch.Date, rosters, users, isPlanner ? planner : dayPlanner, null, null, ref existed, ref isOpen)[0];
            }
            ObjSche schedule = new ObjSche(), nextSchedule = new ObjSche();
            if (sche >= 0) clsFuncs.SetObjectSchedule(schedule, new ObjScheSettings(), before, sche);
            if (next >= 0) clsFuncs.SetObjectSchedule(nextSchedule, new ObjScheSettings(), punch.Date, next);
            int start = next >= 0 && nextSchedule.sche_in != nextSchedule.sche_out ? nextSchedule.sche_in : schedule.sche_in;
            bool overnight = sche >= 0 && schedule.sche_out < schedule.sche_in && punch.TimeOfDay.TotalMinutes <= (schedule.sche_out + Math.Max(schedule.sche_out, start)) / 2.0;
            return overnight ? before : punch.Date;
        }

        /// <summary>
        /// Places a punch on the attendance sheet buffer (see above), with the rosters' shifts, work
        /// codes, leave types, leaves and holidays at hand; sets the punch's day and slot.
        /// </summary>
        public static void ConvertAuditData(AuditData audit, DataTable rosterShifts, DataTable workCodes, DataTable leaveTypes, DataTable leaves, DataTable holidays, DataTable buffer, int[] previous, bool[] allowNextDayLeave, bool isInsert)
        {
            PlacePunch(audit, AttendDay(audit.userid, audit.cDate, null, null, null), null, buffer, previous, isInsert);
        }

        private static void PlacePunch(AuditData audit, DateTime day, DataTable sheet, DataTable buffer, int[] previous, bool isInsert)
        {
            int user = audit.userid == null ? 0 : audit.userid.GetHashCode();
            int dayNumber = (int)(day.Ticks / TimeSpan.TicksPerDay);
            int slot;
            if (previous != null && previous.Length > 2 && previous[0] == user && previous[1] == dayNumber)
                slot = previous[2] + 1;
            else
                slot = TakenSlots(audit.userid, day, sheet, buffer) + 1;

            audit.attendDate = day;
            audit.attendSlot = slot;
            if (isInsert)
                buffer.Rows.Add(audit.userid, day, 0, SlotField(slot), audit.cDate.ToString("HH:mm"));
            if (previous != null && previous.Length > 2)
            {
                previous[0] = user;
                previous[1] = dayNumber;
                previous[2] = slot;
            }
        }

        // The highest time slot of the user's day already filled on the stored sheet or in the buffer.
        private static int TakenSlots(string userID, DateTime day, DataTable sheet, DataTable buffer)
        {
            int taken = 0;
            if (sheet != null && sheet.Columns.Contains("UserID") && sheet.Columns.Contains("WorkDate"))
                foreach (DataRow row in sheet.Rows)
                    if (row["UserID"].ToString() == userID && clsCommon.ToDateTime(row["WorkDate"]).Date == day)
                        for (int slot = 1; sheet.Columns.Contains(SlotField(slot)); slot++)
                            if (row[SlotField(slot)] != DBNull.Value && row[SlotField(slot)].ToString() != string.Empty && slot > taken)
                                taken = slot;
            foreach (DataRow row in buffer.Rows)
                if (row["UserID"].ToString() == userID && (DateTime)row["WorkDate"] == day)
                    taken = Math.Max(taken, SlotOf(row["Name"].ToString()));
            return taken;
        }

        // The sheet field of a time slot: 1 In1, 2 Out1, 3 In2, ...
        private static string SlotField(int slot)
        {
            return (slot % 2 == 1 ? "In" : "Out") + ((slot + 1) / 2);
        }

        // The time slot of a sheet field (In1 1, Out1 2, In2 3, ...); 0 for other fields.
        private static int SlotOf(string field)
        {
            int n = field.StartsWith("In") ? clsCommon.ToInt(field.Substring(2)) : field.StartsWith("Out") ? clsCommon.ToInt(field.Substring(3)) : 0;
            if (n <= 0) return 0;
            return field.StartsWith("In") ? 2 * n - 1 : 2 * n;
        }

        /// <summary>
        /// The pay periods (each a range of days, none running past a pay period's end) from a day
        /// to another, for the approval of a screen.
        /// </summary>
        public static ObjCustomDateRange_v3 GetListOfCustomDateRange(string userID, DateTime from, DateTime to, ApprovalPageMode mode)
        {
            ObjCustomDateRange_v3 ranges = new ObjCustomDateRange_v3();
            for (DateTime start = from.Date; start <= to.Date;)
            {
                DateTime end = clsFuncs.GetEndDatePayPeriod(start).Date;
                if (end < start || end > to.Date) end = to.Date;
                ranges.objDataRange.Add(new ObjDateRange { dSDate = start, dEDate = end, blCTEPP = false });
                start = end.AddDays(1);
            }
            return ranges;
        }

        /// <summary>
        /// Works the overtime of a period's totals (the row of clsSQL.Attn_Sheet_GetTotalSum, with
        /// its user and dates) as the payslip's mandatory day types (weekMandatory) count them.
        /// </summary>
        public static void InsertAttendanceTotalsSum(ObjRoster roster, DataTable totals, AppLib.SetupData.PaysliparamSet payslip)
        {
            InsertAttendanceTotalsSum(roster, totals, payslip?.weekMandatory);
        }

        /// <summary>
        /// Works the overtime of a period's totals under the roster's rules and writes it on the
        /// sheet (shift 0): the worked time (Total, of all the day's shifts) of the period's days whose day type counts
        /// (rows 0 to 3 of DayType_Get: workday, rest day, off day, holiday; all when none are
        /// given; a day's type as clsFuncs.SheetDayType reads it, a holiday as type 3, none as a
        /// workday) beyond the "overtime only after" minutes goes into OTOnlyAfter ("H:mm") of the
        /// totals and of the period's last day; with seventh-day overtime on, each day that is the
        /// seventh or later worked day in a row takes its worked time as OT7thDay.
        /// </summary>
        public static void InsertAttendanceTotalsSum(ObjRoster roster, DataTable totals, bool[] mandatoryDayTypes)
        {
            if (roster == null || totals == null || totals.Rows.Count == 0 || !totals.Columns.Contains("UserID")) return;
            DataRow sum = totals.Rows[0];
            string userID = sum["UserID"].ToString();
            DateTime from = clsCommon.ToDateTime(sum["DateFrom"]), to = clsCommon.ToDateTime(sum["DateTo"]);
            int worked = 0, inRow = 0;
            DateTime previous = DateTime.MinValue;
            using (DataTable days = clsSQL.Attn_Get(userID, from, to))
            using (DataTable planner = clsSQL.Planner_Get(from, to))
                foreach (DataRow day in days.Select("ShiftNo = 0", "WorkDate"))
                {
                    int minutes = days.Columns.Contains("Total") ? days.Rows.Cast<DataRow>().Where(r => r["WorkDate"].Equals(day["WorkDate"])).Sum(r => Minutes(r["Total"].ToString())) : 0;
                    DateTime date = clsCommon.ToDateTime(day["WorkDate"]);
                    // A day that Generate found a holiday (its Holiday) is of the holiday type.
                    int type = days.Columns.Contains("Holiday") && day["Holiday"].ToString() != string.Empty ? 3 : Math.Max(0, clsFuncs.SheetDayType(day, planner, userID, date));
                    if (mandatoryDayTypes == null || type >= mandatoryDayTypes.Length || mandatoryDayTypes[type]) worked += minutes;
                    inRow = minutes == 0 ? 0 : date == previous.AddDays(1) ? inRow + 1 : 1;
                    previous = date;
                    if (roster.Seventh_Day_OT != 0 && inRow >= 7) clsSQL.Attn_Sheet_7thDaysOT_Update(userID, date, "0", (minutes / 60) + ":" + (minutes % 60).ToString("00"));
                }
            if (roster.OT_Only_After == 0) return;
            if (!totals.Columns.Contains("OTOnlyAfter")) totals.Columns.Add("OTOnlyAfter");
            int over = Math.Max(0, worked - roster.OT_Only_After);
            sum["OTOnlyAfter"] = (over / 60) + ":" + (over % 60).ToString("00");
            clsSQL.Attn_Sheet_UpdateSingleRecord(userID, to, "0", "OTOnlyAfter", sum["OTOnlyAfter"].ToString());
        }
    }
}
