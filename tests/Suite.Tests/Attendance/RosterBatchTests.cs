/*
 * Checks the batch roster update against the local ingress database. Each test points the static
 * SystemSettings at that database and creates a roster under a fixed ID. It writes one calendar
 * cell through the clsSQL call the batch window uses. It then reads the cell back the way the
 * display grid or AttendanceAlgorithm does. The finally blocks delete by the roster ID, so the
 * rows go even when an assertion fails. The SystemSettings collection runs these tests one at a
 * time with other tests that change the same static settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>winRosterBatch (Attendance Batch Update Roster), against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class RosterBatchTests
    {
        [Fact]
        public void TheBatchListsTheRosterAndItsScheduleOfTheDayReachesTheSheet()
        {
            // SystemSettings is static, so the database type and connection string must be set
            // before the first clsSQL call.
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            DateTime day = new DateTime(2033, 3, 14);
            // One parameter set serves both deletes, because rostercalendar and roster are both
            // keyed by RosterID.
            var p = new Dictionary<string, object> { ["@id"] = "35201" };
            try
            {
                Assert.True(clsSQL.Roster_Create("35201", "Batch 35201", "", 1));
                // LoadUser: the roster's row as the grid keeps it.
                DataRow row = clsSQL.Roster_Get("0").Select("RosterID = '35201'")[0];
                // The grid row gives the roster ID back as a number in Id, and both UserNo and
                // Name carry the roster name. Roster_Create's last argument, 1, comes back as
                // iMustRoster.
                Assert.Equal(new object[] { 35201, "Batch 35201", 1, "Batch 35201" },
                    new object[] { clsCommon.ToInt(row["Id"]), row["UserNo"].ToString(), clsCommon.ToInt(row["iMustRoster"]), row["Name"].ToString() });

                // SaveData: schedule 5 ticked for the day.
                Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord(clsCommon.ToInt(row["Id"]).ToString(), day, "s14='5'"));
                // pnlRoster shows it (Schedule<day>, from its 班DE<day>).
                Assert.Equal("5", clsSQL.Roster_GetRosterCalendarDisplay("35201", day, day).Rows[0]["Schedule14"]);
                // GetCurrentSchedule takes the user-to-roster link from a table with UserID and
                // DutyGroup columns. This one-row table ties user 983001 to roster 35201 without
                // inserting a user.
                DataTable userRoster = new DataTable();
                userRoster.Columns.Add("UserID");
                userRoster.Columns.Add("DutyGroup");
                userRoster.Rows.Add("983001", "35201");
                bool[] existed = null;
                bool open = false;
                // The ticked schedule 5 fills the first of three slots, and the other two hold -1.
                // existed and open are passed by ref and the call may set them.
                Assert.Equal(new[] { 5, -1, -1 }, AttendanceAlgorithm.GetCurrentSchedule("983001", day, null, userRoster, null, null, null, ref existed, ref open));
            }
            finally
            {
                // These deletes run even after a failed assertion: the calendar rows first, then
                // the roster.
                clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @id", p);
            }
        }

        [Fact]
        public void TheBatchsDayTypeIsTheRosterDayTypeTheSheetReads()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            DateTime day = new DateTime(2044, 3, 14);
            var p = new Dictionary<string, object> { ["@id"] = "1050001" };
            // The four day-type captions are static and other tests read them, so their values are
            // kept here and put back in finally.
            string[] captions = { SystemSettings.ContentWorkday, SystemSettings.ContentRestday, SystemSettings.ContentOffday, SystemSettings.ContentHoliday };
            try
            {
                // The day-type captions the start loads (MainWindow.gContent*, SystemSettings.Content*), which the batch's combo lists.
                SystemSettings.ContentWorkday = "Workday"; SystemSettings.ContentRestday = "Restday"; SystemSettings.ContentOffday = "Offday"; SystemSettings.ContentHoliday = "Holiday";
                Assert.True(clsSQL.Roster_Create("1050001", "Batch 1050001", "", 1));
                // GetOriginalDayType takes a user ID, so a user is inserted under the same number
                // as the roster. The delete from users by @id removes it.
                Assert.True(clsSQL.User_InsertUserInfo("1050001", "Ann", "", 0, true, "0", "1050001"));

                // SaveData with the day type ticked and Rest day chosen (cboAttendanceDaytype index 2).
                Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord("1050001", day, "dt14='Restday'"));
                // The calendar cell holds the caption text "Restday", not a number. The expected
                // "1" matches ContentRestday's place after ContentWorkday in the caption order, so
                // the captions set above must match the stored text.
                Assert.Equal("1", AttendanceAlgorithm.GetOriginalDayType("1050001", day));
            }
            finally
            {
                // The captions are restored before the deletes, so a delete that throws still
                // leaves the settings as they were.
                SystemSettings.ContentWorkday = captions[0]; SystemSettings.ContentRestday = captions[1]; SystemSettings.ContentOffday = captions[2]; SystemSettings.ContentHoliday = captions[3];
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @id", p);
            }
        }
    }
}
