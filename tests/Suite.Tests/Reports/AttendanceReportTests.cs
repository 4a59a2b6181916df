/*
 * Runs the attendance reports against one generated attendance-sheet day. Each report read is
 * called with the arguments its panel passes, and the values are checked under the table the panel
 * binds. OnGeneratedDay builds the fixture for every test: a new user and schedule, and two
 * punches made into a sheet day by RegenerateAttendanceSheet and then ReCalculateAttendanceSheet.
 * The test's read then runs with the user ID. The user's sheet rows, the user and the schedule are
 * removed afterwards even when the read fails. Tests that add a leave type remove it in their own
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The attendance reports' reads of a generated sheet day, as their panels call them, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class AttendanceReportTests
    {
        /// <summary>
        /// The fixed day on which every fixture sheet row falls.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2031, 9, 3);

        // Generates the day of a new user on a 8:00-17:00 schedule (grace 5) from punches at 8:20 and 18:00, runs the report's read, then removes the rows.
        private static void OnGeneratedDay(Action<string> read)
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // A random schedule number and a random user ID keep one run's rows apart from those
            // of another.
            string sche = new Random().Next(100000, 999999).ToString(), user = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var p = new Dictionary<string, object> { ["@u"] = user };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", p);
                clsSQL.Schedule_Create(sche, "Day shift", "", 0);
                // The times are in minutes: 480 is 8:00 and 1020 is 17:00.
                clsSQL.Schedule_Settings_UpdateMultiRecord(sche, new[] { "sche_in", "in_grace", "sche_out" }, new[] { "480", "5", "1020" });
                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                // The user table has only UserID, and its single row is also passed to Regenerate
                // as the row for this user.
                DataRow row = users.Rows.Add(user);
                DataTable audit = new DataTable();
                audit.Columns.Add("userid");
                audit.Columns.Add("checktime", typeof(DateTime));
                // The in punch is 20 minutes after the start, and the out punch is an hour after
                // the end.
                audit.Rows.Add(user, Day.AddHours(8).AddMinutes(20));
                audit.Rows.Add(user, Day.AddHours(18));
                // The schedule ID goes first in the array, with -1 in the other two places.
                clsFuncs.RegenerateAttendanceSheet(clsSQL.Sche_Get(), null, users, null, null, audit, row, Day, Day, new[] { int.Parse(sche), -1, -1 }, false);
                // Recalculate reads, through Attn_Get, the sheet row that Regenerate wrote, so it
                // must run second.
                clsFuncs.ReCalculateAttendanceSheet(clsSQL.Sche_Get(), null, users, clsSQL.Attn_Get(user, Day, Day), null, user, Day, new[] { -1, -1, -1 }, false);
                read(user);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsSQL.Schedule_Remove(sche);
            }
        }

        private static string Value(DataTable dt, string name)
        {
            // Single fails the test when the name is on no row or on more than one.
            return dt.Rows.Cast<DataRow>().Where(r => r["Name"].ToString() == name).Select(r => r["Value"].ToString()).Single();
        }

        [Fact]
        public void TheTardinessReportListsTheKindsTickedOfTheDaysThatHaveThem()
        {
            OnGeneratedDay(user =>
            {
                // pnlReport_Tardiness's flags: Late In and Early Out ticked, "All", "> 0"; the day is late, not early.
                DataTable dt = Function.Report_GetTardiness(Day, Day, user, "0;1;0;1;0;0;0;1;>;0", false, 0, "0", "EN", true).Tables["dtTardiness"];
                Assert.Equal("LateIn", dt.Rows.Cast<DataRow>().Single()["Name"]);
                // The in punch is 20 minutes past 8:00 and the out punch is after 17:00, so only a
                // LateIn row appears. Its 0:20 shows the grace of 5 does not shorten the lateness.
                Assert.Equal("0:20", Value(dt, "LateIn"));
            });
        }

        [Fact]
        public void TheWagesReportsHaveTheDaysWorkUnderTheTablesTheirPanelShows()
        {
            OnGeneratedDay(user =>
            {
                // pnlReport_GrossWages's DataMember of each mode.
                Assert.Equal("9:00", Value(Function.Report_GetGrossWages(Day, Day, user, "0", false, false, false, null, true).Tables["Gross_Wages"], "WorkHour"));
                Assert.Equal("9:00", Value(Function.Report_GetWeeklyWages(Day, Day, user, "0", true).Tables["Weekly_Wages"], "WorkHour"));
            });
        }

        [Fact]
        public void TheDetailedETCReportHasTheDaysOvertimeUnderTheTableItsPanelShows()
        {
            OnGeneratedDay(user =>
            {
                DataTable dt = Function.Report_GetDetailedETC(Day, Day, user, false, 0, false, false, false, "0", "EN", true).Tables["ReportResult"];
                // 0:40 equals the hour after 17:00 less the 20 late minutes, or the 9:40 between
                // the punches less the 9:00 scheduled.
                Assert.Equal("0:40", Value(dt, "OT"));
            });
        }

        [Fact]
        public void TheOnLeaveListingShowsTheLeaveDayWithItsLeaveTypesNameUnderTheTableItsPanelShows()
        {
            OnGeneratedDay(user =>
            {
                // The user ID is passed as the first argument, and the listing returns it as
                // LeaveTypeName, which makes the name unique to this run; the returned ID is what
                // the sheet stores.
                string annual = clsSQL.LeaveType_Create(user, "Annual").ToString();
                try
                {
                    // The day planned as the leave type (its ID on the sheet), generated again: Generate keeps it.
                    clsSQL.Attn_Sheet_UpdateSingleRecord(user, Day, "0", "LeaveType", annual);
                    clsFuncs.ReCalculateAttendanceSheet(clsSQL.Sche_Get(), null, null, clsSQL.Attn_Get(user, Day, Day), null, user, Day, new[] { -1, -1, -1 }, false);
                    DataRow row = Function.Report_GetOnLeaveListing(Day, Day, user, "0").Tables["dtOnLeaveListing"].Rows.Cast<DataRow>().Single();
                    // The listing row gives the day, the leave type's ID and its name.
                    Assert.Equal(new object[] { Day, annual, user }, new[] { row["WorkDate"], row["LeaveType"], row["LeaveTypeName"] });
                }
                finally { clsSQL.LeaveType_Remove(annual); }
            });
        }

        [Fact]
        public void TheTardinessReportsOnLeaveKeepsTheLeaveDaysNotTheUserRostersEmptyLeaveCells()
        {
            OnGeneratedDay(user =>
            {
                string annual = clsSQL.LeaveType_Create(user, "Annual").ToString();
                try
                {
                    // The user roster's save of the next two days: Annual on the first, the empty leave cell (-1) on the second.
                    foreach (var day in new[] { Tuple.Create(Day.AddDays(1), annual), Tuple.Create(Day.AddDays(2), "-1") })
                    {
                        // Each day gets fresh locals for the values the planner call writes back
                        // through ref. Only the date and the leave argument differ between the two
                        // days.
                        int[] schedules = new int[3];
                        string column = "", offDay = "", wages = "", inTime = "", outTime = "", color = "";
                        clsSQL.Planner_UpdateAttendanceSheet("", user, day.Item1, ref schedules, ref column, day.Item2, ref offDay, "-1", ref wages, "-1", ref inTime, "-1", ref outTime, "-1", ref color, "");
                    }
                    // pnlReport_Tardiness with only On Leave ticked.
                    DataRow row = Function.Report_GetTardiness(Day, Day.AddDays(2), user, "0;0;0;0;0;1;0;1;>;0", false, 0, "0", "EN", true).Tables["dtTardiness"].Rows.Cast<DataRow>().Single();
                    Assert.Equal(new object[] { Day.AddDays(1), annual }, new[] { row["WorkDate"], row["Value"] });
                }
                finally { clsSQL.LeaveType_Remove(annual); }
            });
        }
    }
}
