using System;
using System.Data;
using AppLib.lib;
using AppLib.model;

namespace AppLib.core
{
    public static partial class AttendanceAlgorithm
    {
        // A punch goes on the sheet day of its date, in the user's next free time slot of that day
        // (field TimeN of shift 0, "HH:mm"); the slots already taken come from the stored sheet
        // and from the punches of this run (the buffer of clsFuncs.TableBuffer_Init). The state
        // array (user, day, slot) carries the last punch placed over to the next call, so a run of
        // one user's punches of a day takes slot after slot.

        /// <summary>
        /// Places a punch on the attendance sheet buffer (see above), with the users' schedules,
        /// rosters, planner and stored sheet of the period at hand; sets the punch's day and slot.
        /// </summary>
        public static void ConvertAuditData(AuditData audit, DataTable schedules, DataTable rosters, DataTable users, DataTable planner, DataTable sheet, DataTable buffer, int[] previous, bool isInsert)
        {
            PlacePunch(audit, sheet, buffer, previous, isInsert);
        }

        /// <summary>
        /// Places a punch on the attendance sheet buffer (see above), with the rosters' shifts, work
        /// codes, leave types, leaves and holidays at hand; sets the punch's day and slot.
        /// </summary>
        public static void ConvertAuditData(AuditData audit, DataTable rosterShifts, DataTable workCodes, DataTable leaveTypes, DataTable leaves, DataTable holidays, DataTable buffer, int[] previous, bool[] allowNextDayLeave, bool isInsert)
        {
            PlacePunch(audit, null, buffer, previous, isInsert);
        }

        private static void PlacePunch(AuditData audit, DataTable sheet, DataTable buffer, int[] previous, bool isInsert)
        {
            DateTime day = audit.cDate.Date;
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
                buffer.Rows.Add(audit.userid, day, 0, "Time" + slot, audit.cDate.ToString("HH:mm"));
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
                        for (int slot = 1; sheet.Columns.Contains("Time" + slot); slot++)
                            if (row["Time" + slot] != DBNull.Value && row["Time" + slot].ToString() != string.Empty && slot > taken)
                                taken = slot;
            foreach (DataRow row in buffer.Rows)
                if (row["UserID"].ToString() == userID && (DateTime)row["WorkDate"] == day && row["Name"].ToString().StartsWith("Time"))
                    taken = Math.Max(taken, clsCommon.ToInt(row["Name"].ToString().Substring(4)));
            return taken;
        }
    }
}
