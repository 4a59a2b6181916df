/*
 * Tests how AttendanceAlgorithm.GetCurrentSchedule picks a user's schedules for a day and how the
 * attendance sheet is written per shift, against a live database. A day's schedules can come from
 * planner rows written by UserDutySetBatch or direct SQL, or from the roster named in the user's
 * duty group. Each test makes a fresh user id with NewID, writes a plan, then reads it back as a
 * three-slot array in planned order, with -1 in every unused slot. Remove clears the user's
 * planner, planner-field and attendance-sheet rows afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.Attendance;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>A user's planned day (duty batch, user roster, roster of the duty group) as the day's schedule, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class DutyPlanTests
    {
        /// <summary>
        /// Sets the global database settings as a side effect, then returns D followed by the first
        /// eight hex digits of a new GUID, so ids differ from run to run.
        /// </summary>
        private static string NewID()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            return "D" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Deletes the user from each of the three tables the planners write, with the id passed as
        /// a parameter rather than pasted into the SQL.
        /// </summary>
        private static void Remove(string user)
        {
            foreach (string table in new[] { "ts_t_planner", "plannerfield", "attendancesheet" })
                clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE UserID = @id", new Dictionary<string, object> { ["@id"] = user });
        }

        [Fact]
        public void TheDutyBatchsSchedulesAreTheUsersSchedulesOfTheDay()
        {
            string user = NewID();
            DateTime day = new DateTime(2026, 4, 6);
            DataTable users = new DataTable();
            users.Columns.Add("UserID");
            users.Rows.Add(user);
            // The batch plans schedule 12 alone over a two-day range; the empty Sche2 and Sche3
            // leave those slots unset.
            new UserDutySetBatch(new UserDutyPlanner { IsSche = true, Sche1 = "12", Sche2 = "", Sche3 = "" }, user, day, day.AddDays(1)).SetData(users.Rows[0]);

            bool[] existed = null;
            bool open = false;
            // Asks for the range's second day with the planner table as the only source. existed
            // and open are ref outputs that the test does not check.
            int[] sche = AttendanceAlgorithm.GetCurrentSchedule(user, day.AddDays(1), null, null, clsSQL.Planner_Get(day, day.AddDays(1)), null, null, ref existed, ref open);
            Assert.Equal(new[] { 12, -1, -1 }, sche);
            Remove(user);
        }

        [Fact]
        public void TheScheduleWrittenLastOfTheDutyBatchAndTheRosterImportIsTheDays()
        {
            string user = NewID();
            DateTime day = new DateTime(2026, 4, 9);
            DataTable users = new DataTable();
            users.Columns.Add("UserID");
            users.Rows.Add(user);
            bool[] existed = null;
            bool open = false;
            try
            {
                new UserDutySetBatch(new UserDutyPlanner { IsSche = true, Sche1 = "12", Sche2 = "", Sche3 = "" }, user, day, day).SetData(users.Rows[0]);
                // winImportRosterFile's update of the day the batch made, to the file's schedule 14.
                Assert.True(clsCommon.SQLUpdateCommand("UPDATE ts_t_planner SET remark = '' , sche_id = '14' WHERE userid ='" + user + "' and code = '" + day.ToString("dd/MM/yyyy") + "';"));
                Assert.Equal(new[] { 14, -1, -1 }, AttendanceAlgorithm.GetCurrentSchedule(user, day, null, null, clsSQL.Planner_Get(day, day), null, null, ref existed, ref open));

                // Running the batch again over the same day overwrites the imported 14, so the
                // last writer decides and both planned schedules come back in order.
                new UserDutySetBatch(new UserDutyPlanner { IsSche = true, Sche1 = "12", Sche2 = "13", Sche3 = "" }, user, day, day).SetData(users.Rows[0]);
                Assert.Equal(new[] { 12, 13, -1 }, AttendanceAlgorithm.GetCurrentSchedule(user, day, null, null, clsSQL.Planner_Get(day, day), null, null, ref existed, ref open));
            }
            finally { Remove(user); }
        }

        [Fact]
        public void ADayWithoutAPlanTakesTheRosterOfTheDutyGroupHandedIn()
        {
            string user = NewID(), roster = NewID();
            DateTime day = new DateTime(2026, 4, 7);
            // Schedule 5 is stored under the roster calendar's SHIFT_7 field for a roster id that
            // no planner row refers to.
            Assert.True(clsSQL.Roster_Calendar_UpdateSingleRecord(roster, day, "SHIFT_7", "5"));
            DataTable userRoster = new DataTable();
            userRoster.Columns.Add("UserID");
            userRoster.Columns.Add("DutyGroup");
            userRoster.Rows.Add(user, roster);

            bool[] existed = null;
            bool open = false;
            // The planner source is null, so the schedule can come only from the roster named in
            // the user's DutyGroup column.
            Assert.Equal(new[] { 5, -1, -1 }, AttendanceAlgorithm.GetCurrentSchedule(user, day, null, userRoster, null, null, null, ref existed, ref open));
            clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @id", new Dictionary<string, object> { ["@id"] = roster });
        }

        [Fact]
        public void AUserRosterDayPutsEachShiftsScheduleOnTheSheetShift()
        {
            string user = NewID();
            DateTime day = new DateTime(2026, 4, 8);
            int[] sche = null;
            string column = "", offDay = "", wages = "", inTime = "", outTime = "", color = "";
            // The string arguments alternate with ref outputs. The 3 and 4 passed ahead of inTime
            // and outTime come back in sche as the first two schedules, and the -1 arguments leave
            // the third slot empty.
            clsSQL.Planner_UpdateAttendanceSheet("R1", user, day, ref sche, ref column, "-1", ref offDay, "-1", ref wages, "3", ref inTime, "4", ref outTime, "-1", ref color, "");

            DataTable sheet = clsSQL.Attn_Get(user, day, day);
            Assert.Equal(new[] { 3, 4, -1 }, sche);
            // Each shift gets its own sheet row keyed by ShiftNo, counted from 0: 3 is shift 0, 4
            // is shift 1, and the unused third slot gets no row at all.
            Assert.Equal("3", sheet.Select("ShiftNo = 0")[0]["ScheduleID"].ToString());
            Assert.Equal("4", sheet.Select("ShiftNo = 1")[0]["ScheduleID"].ToString());
            Assert.Empty(sheet.Select("ShiftNo = 2"));
            Remove(user);
        }
    }
}
