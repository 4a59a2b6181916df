/*
 * Tests the attendance sheet's rules the way the roster and sheet screens call them, against a
 * live database. The tests build a schedule, feed in-memory punch and planner tables to the
 * sheet's generate and recalculate calls, and read the stored sheet back. They cover late and
 * early counts, which schedule a made day gets, weekday overrides, the extended break filter and
 * the leave import's type lookup. Each test sets the shared static settings itself, and a finally
 * block deletes the rows it wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The attendance sheet's rules as the roster and sheet screens call them, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class AttendanceSheetRuleTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ASheetDayIsRegeneratedFromThePunchesAndRecalculatedAgainstItsSchedule()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // The schedule ID is a random six-digit number so it can be parsed into the int array
            // below; the user is "T" plus eight hex characters.
            string sche = new Random().Next(100000, 999999).ToString(), user = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var day = new DateTime(2026, 3, 5);
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Day shift", "", 0));
                // 09:00-18:00, 10 minutes' grace in, 5 out.
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "in_grace", "sche_out", "out_grace" }, new[] { "540", "10", "1080", "5" }));

                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                DataRow row = users.Rows.Add(user);
                DataTable audit = new DataTable();
                audit.Columns.Add("userid");
                audit.Columns.Add("checktime", typeof(DateTime));
                // Two punches fall on each of the two days; the columns match what the regenerate
                // call reads, userid and checktime.
                foreach (DateTime t in new[] { day.AddHours(9).AddMinutes(25), day.AddHours(17).AddMinutes(30), day.AddDays(1).AddHours(9).AddMinutes(10), day.AddDays(1).AddHours(17).AddMinutes(55) })
                    audit.Rows.Add(user, t);

                // Regenerating over both days assigns the new schedule from the first slot of the
                // array, where -1 marks an unused slot.
                clsFuncs.RegenerateAttendanceSheet(clsSQL.Sche_Get(), null, users, null, null, audit, row, day, day.AddDays(1), new[] { int.Parse(sche), -1, -1 }, false);
                foreach (DateTime d in new[] { day, day.AddDays(1) })
                    clsFuncs.ReCalculateAttendanceSheet(clsSQL.Sche_Get(), null, users, clsSQL.Attn_Get(user, d, d), null, user, d, new[] { -1, -1, -1 }, false);

                DataTable sheet = clsSQL.Attn_Get(user, day, day.AddDays(1));
                Assert.Equal(sche, sheet.Rows[0]["ScheduleID"]);
                // 09:25-17:30: 8:05 worked; past the grace the whole gap counts, as the sheet's own
                // code counts it (AttendanceSheet.Calculation's fn_cal_in: total > sche_in + in_grace gives total - sche_in):
                // late 09:25 - 09:00 = 0:25, early 18:00 - 17:30 = 0:30.
                Assert.Equal(new object[] { "8:05", "0:25", "0:30" }, new[] { sheet.Rows[0]["WorkHour"], sheet.Rows[0]["LateIn"], sheet.Rows[0]["EarlyOut"] });
                // 09:10 and 17:55 are within the grace: neither late nor early.
                Assert.Equal(new object[] { "8:45", "0:00", "0:00" }, new[] { sheet.Rows[1]["WorkHour"], sheet.Rows[1]["LateIn"], sheet.Rows[1]["EarlyOut"] });
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void MissingSheetDaysAreMadeWithThePlannersScheduleAndKeptDaysStay()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var day = new DateTime(2026, 3, 5);
            try
            {
                DataTable planner = new DataTable();
                planner.Columns.Add("UserID");
                planner.Columns.Add("WorkDate", typeof(DateTime));
                planner.Columns.Add("Code");
                // The planner gives only the second day a code, "7".
                planner.Rows.Add(user, day.AddDays(1), "7");

                // The fallback schedule 3 goes to days the planner does not name, so the stored
                // rows read 3 and then 7.
                clsFuncs.GenerateAttendanceRow(null, planner, null, null, user, day, day.AddDays(2), "", day.AddDays(1).ToString("yyyy-MM-dd"), new[] { 3, -1, -1 }, true);
                DataTable sheet = clsSQL.Attn_Get(user, day, day.AddDays(2));
                Assert.Equal(2, sheet.Rows.Count);
                Assert.Equal("3", sheet.Rows[0]["ScheduleID"]);
                Assert.Equal("7", sheet.Rows[1]["ScheduleID"]);

                // With the last argument true, the day already in the sheet keeps schedule 3.
                clsFuncs.GenerateAttendanceRow(null, null, null, sheet, user, day, day, "", "", new[] { 5, -1, -1 }, true);
                Assert.Equal("3", clsSQL.Attn_Get(user, day, day).Rows[0]["ScheduleID"]);
                // With false, the same call rewrites the day with schedule 5.
                clsFuncs.GenerateAttendanceRow(null, null, null, sheet, user, day, day, "", "", new[] { 5, -1, -1 }, false);
                Assert.Equal("5", clsSQL.Attn_Get(user, day, day).Rows[0]["ScheduleID"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
            }
        }

        [Fact]
        public void AWeekDaysOwnRuleOverridesTheSchedulesSetting()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = new Random().Next(100000, 999999).ToString();
            var thursday = new DateTime(2026, 3, 5);
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Day shift", "", 0));
                // The base settings are 08:00 in, rounding "Y" and in devices "1,2".
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "rounding", "in_device" }, new[] { "480", "Y", "1,2" }));
                // The weekday key is the DayOfWeek number, which is 4 for Thursday, and it sets
                // 09:00 for that day only.
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, ((int)thursday.DayOfWeek).ToString(), new[] { "sche_in" }, new[] { "540" }));

                ObjSche thu = new ObjSche(), fri = new ObjSche();
                clsFuncs.SetObjectSchedule(thu, new ObjScheSettings(), thursday, int.Parse(sche));
                clsFuncs.SetObjectSchedule(fri, new ObjScheSettings(), thursday.AddDays(1), int.Parse(sche));

                Assert.Equal(540, thu.sche_in);
                // Friday has no weekday row, so it falls back to the schedule's 480; the device
                // list comes back split into an array.
                Assert.Equal(480, fri.sche_in);
                Assert.Equal("Y", fri.rounding);
                Assert.Equal(new[] { "1", "2" }, fri.in_device);
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void OnlyADayWithABreakPastTheSchedulesIsCountedByTheSheetsExtendedBreakFilter()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // Fixed schedule and user IDs and a day far in the future keep these rows apart from
            // the random ones used by the other tests.
            string sche = "35501", user = "993002";
            var day = new DateTime(2037, 3, 5);
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Day shift", "", 0));
                // 09:00-18:00 with the 12:00-13:00 break.
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "sche_break", "sche_resume", "sche_out" }, new[] { "540", "720", "780", "1080" }));
                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                DataRow row = users.Rows.Add(user);
                DataTable audit = new DataTable();
                audit.Columns.Add("userid");
                audit.Columns.Add("checktime", typeof(DateTime));
                // Thursday no break; Friday 12:00-13:30, 0:30 past the hour.
                foreach (double h in new[] { 9, 18, 24 + 9, 24 + 12, 24 + 13.5, 24 + 18 })
                    audit.Rows.Add(user, day.AddHours(h));
                clsFuncs.RegenerateAttendanceSheet(clsSQL.Sche_Get(), null, users, null, null, audit, row, day, day.AddDays(1), new[] { int.Parse(sche), -1, -1 }, false);
                foreach (DateTime d in new[] { day, day.AddDays(1) })
                    clsFuncs.ReCalculateAttendanceSheet(clsSQL.Sche_Get(), null, users, clsSQL.Attn_Get(user, d, d), null, user, d, new[] { -1, -1, -1 }, false);

                // The sheet's Run table, counted by GetGroupSummaries' filter (AttendanceSheet.Summaries).
                DataRow[] extended = clsSQL.Attn_Sheet_Get(false, null, users, day, day.AddDays(1), "").Select("ExtendedBreak <> '' AND ExtendedBreak <> '00:00'");
                // Assert.Single returns the only matching row; the break runs 90 minutes against
                // the scheduled 60, which gives "0:30".
                Assert.Equal(new object[] { day.AddDays(1), "0:30" }, new[] { Assert.Single(extended)["DateValue"], extended[0]["ExtendedBreak"] });
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void TheLeaveImportPreviewFindsAFilesLeaveTypeByItsID()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // The returned leave type ID is what the file row's fifth value carries.
            long id = clsSQL.LeaveType_Create("S38 Annual", string.Empty);
            try
            {
                // winImportLeave.txtFileName_EditValueChanging (winImportLeave.xaml.cs:243-245): a file row's 5th value is the leave type's ID.
                string[] values = { "1", "1375001", "Ann", "2026-03-05", id.ToString(), "1", "8" };
                using (DataTable dTableLvTaken = clsSQL.LeaveType_Get())
                {
                    // The select filters the leave types on RosterID with that ID, and only the
                    // new type must match.
                    DataRow[] rws = dTableLvTaken.Select("RosterID = " + values[4].ToString() + "");
                    Assert.Single(rws);
                    Assert.Equal("S38 Annual", rws[0]["LeaveType"].ToString());
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM leavetype WHERE LeaveTypeID = @id", new Dictionary<string, object> { ["@id"] = id });
            }
        }
    }
}
