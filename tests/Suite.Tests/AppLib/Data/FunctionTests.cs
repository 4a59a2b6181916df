/*
 * Checks helpers of AppLib.Data.Function against MySQL and in memory: report option storage,
 * restoring saved duty calendar options, punch counting and removal, department colour rows,
 * merging batched inserts, last-week date ranges and durations. Each database test uses random IDs
 * or names and deletes its rows afterwards.
 */
using System;
using System.Collections.Generic;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests.Data
{
    /// <summary>The rules of AppLib.Data.Function that the report and download screens rest on.</summary>
    [Collection("SystemSettings")]
    public class FunctionTests
    {
        /// <summary>
        /// Shared by every database test in this class.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ReportOptionsAreInsertedOnceThenReplaced()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // A random system user ID keeps this test's reportsetting row apart from others.
            int user = new Random().Next(100000, 999999);

            // The report row does not exist until it is inserted. Saving afterwards replaces
            // SelectedField, so "1;b" is read back.
            Assert.False(Function.CheckReportExisted(user, "DutyCalendar"));
            Assert.True(Function.InsertReportSettingSelectedField(user, "0;a", "DutyCalendar"));
            Assert.True(Function.CheckReportExisted(user, "DutyCalendar"));
            Assert.True(Function.SaveReportSettingsSelectedField(user, "1;b", "DutyCalendar"));
            Assert.Equal("1;b", clsCommon.SQLGetSingleRecord("SELECT SelectedField FROM reportsetting WHERE SystemUserID = @user", new Dictionary<string, object> { ["@user"] = user }));
            clsCommon.SQLUpdateCommand("DELETE FROM reportsetting WHERE SystemUserID = @user", new Dictionary<string, object> { ["@user"] = user });
        }

        [Fact]
        public void SavedDutyCalendarOptionsAreRestored()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            int user = new Random().Next(100000, 999999);
            // Fields are separated by ";": an all-duty flag, start, end, a duty list, then order
            // and check values. The list "[5],,[7]" yields two duty rows, so the empty entry is
            // skipped and the brackets are removed.
            Assert.True(Function.InsertReportSettingSelectedField(user, "0;2026/01/02 08:00;2026/01/09 17:00;[5],,[7];2;1;1", "DutyCalendar"));

            var o = new AppLib.Data.model.DutyCalendarReport(user);

            Assert.Equal("2026/01/02 08:00", o.DateStart);
            Assert.False(o.bAllDuty);
            Assert.Equal(2, o.dtDuty.Rows.Count);
            Assert.Equal("7", o.dtDuty.Rows[1]["DutyRosterID"]);
            Assert.Equal(2, o.CboOrderBy);
            Assert.True(o.ChkUser);
            clsCommon.SQLUpdateCommand("DELETE FROM reportsetting WHERE SystemUserID = @user", new Dictionary<string, object> { ["@user"] = user });
        }

        [Fact]
        public void PunchesAreCountedAndRemovedForTheListedUsers()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = new Random().Next(100000, 999999).ToString();
            // Two punches for the same user on 2 and 3 January.
            Assert.True(clsSQL.AuditData_Create("SN1", user, "1", "2026-01-02 08:00:00", "0", "0", "t", "c1", "T"));
            Assert.True(clsSQL.AuditData_Create("SN1", user, "1", "2026-01-03 08:00:00", "0", "0", "t", "c2", "T"));

            // The day's range holds only the first punch, so the count is 1. The user list is
            // pre-quoted for the count and parenthesised for the removal.
            Assert.Equal(1, Function.AuditData_Count("2026-01-02 00:00:00", "2026-01-02 23:59:59", "'" + user + "'"));
            Assert.True(Function.AuditData_RemoveByUserID("(" + user + ")"));
            // After removal nothing is left for the user across the whole month.
            Assert.Equal(0, Function.AuditData_Count("2026-01-01 00:00:00", "2026-01-31 23:59:59", user));
        }

        [Fact]
        public void DepartmentColoursNameTheDepartmentAbove()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The department step's save (pnlWDepartment): a top department, then one under it.
            int parent = clsSQL.Department_Create(name + "P", "0", name + "P");
            try
            {
                Assert.True(clsSQL.Department_Create(name + "C", parent.ToString(), name + "P") > 0);

                // In a DataTable filter, "*" is the LIKE wildcard. Sorting by name puts the child
                // ("…C") before the parent ("…P").
                var rows = Function.RearrangeDepartmentColor_Get().Select("DepartmentName LIKE '" + name + "*'", "DepartmentName ASC");

                Assert.Equal(2, rows.Length);
                // The child row carries its parent's ID and name. The top department has no group
                // department, so that column holds DBNull.
                Assert.Equal(parent, clsCommon.ToInt(rows[0]["GroupDepartmentID"]));
                Assert.Equal(name + "P", rows[0]["GroupDeptName"]);
                Assert.Equal(DBNull.Value, rows[1]["GroupDepartmentID"]);
                Assert.IsType<int>(rows[1]["DepartmentNumber"]);
            }
            finally
            {
                // Removes both departments through the shared name prefix, even if an assertion
                // failed.
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentName LIKE @name", new Dictionary<string, object> { ["@name"] = name + "%" });
            }
        }

        [Fact]
        public void ABatchOfInsertsBecomesOneMultiRowInsert()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            // The ";" inside 'a;b' is part of a quoted value and does not split the batch.
            string batch = "INSERT INTO auditdata (userid, memo) VALUES ('1', 'a;b');INSERT INTO auditdata (userid, memo) VALUES ('2', 'c');";

            // The two inserts merge into one statement whose value groups are joined by commas. By
            // default INSERT IGNORE is written; with false the plain INSERT is kept.
            Assert.Equal("INSERT IGNORE INTO auditdata (userid, memo) VALUES ('1', 'a;b'),('2', 'c');", Function.ProcessQuery(batch));
            Assert.Equal("INSERT INTO auditdata (userid, memo) VALUES ('1', 'a;b'),('2', 'c');", Function.ProcessQuery(batch, false));
        }

        [Fact]
        public void LastWeekStartsOnTheConfiguredFirstDay()
        {
            // FirstDayOfWeek is global, and the last-week range starts on it.
            SystemSettings.FirstDayOfWeek = DayOfWeek.Monday;
            DateTime from = DateTime.MinValue, to = DateTime.MinValue;

            // Gives the full Monday-to-Sunday week that ends before the current week, so today is
            // within seven days after its end.
            Function.GetDateSelection(DateSelection.LastWeek, ref from, ref to);

            Assert.Equal(DayOfWeek.Monday, from.DayOfWeek);
            Assert.Equal(from.AddDays(6), to);
            Assert.True(to < DateTime.Today && DateTime.Today <= to.AddDays(7));
        }

        [Fact]
        public void DurationsAddUpPastADay()
        {
            // Durations add past 24 hours, so 23:45 + 1:25 gives 25:10 rather than wrapping to
            // 01:10.
            Assert.Equal("25:10", Function.AddTwoStringTime("23:45", "1:25", false));
            Assert.Equal("1", Function.CalculateRows(Function.CalculateRows("0", "0:15", false), "", false));
        }
    }
}
