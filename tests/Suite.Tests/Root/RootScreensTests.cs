/*
 * Checks three root-screen paths against the shared MySQL test database: purging punches by a date
 * range, reading back the saved options of the user listing report, and listing a department's
 * users for a chart slice. Each test first calls UseDatabase, builds its own rows under random or
 * fixed IDs, and removes them at the end. The SystemSettings collection stops xUnit from running
 * these tests in parallel with others that change the same static settings.
 */
using System;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Root
{
    /// <summary>The purge of punches (winPurgeAtt) and the saved options of the user listing (pnlReport_User).</summary>
    [Collection("SystemSettings")]
    public class RootScreensTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// Sets the static database type and connection that every data call reads. Each test calls
        /// it first because SystemSettings is shared across the whole collection.
        /// </summary>
        private static void UseDatabase()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
        }

        [Fact]
        public void PurgeRemovesOnlyThePunchesOfTheDates()
        {
            UseDatabase();
            // A random six-digit number after P keeps these punches apart from other users' rows,
            // so the query after the purge sees only this test's data.
            string user = "P" + new Random().Next(100000, 999999);
            DateTime day = new DateTime(2020, 3, 10);
            // Four punches: 23:00 the day before, 08:00 and 17:00 on the day, and 08:00 the day
            // after. Only the middle two fall inside the purge range.
            foreach (DateTime time in new[] { day.AddDays(-1).AddHours(23), day.AddHours(8), day.AddHours(17), day.AddDays(1).AddHours(8) })
                Assert.True(clsSQL.AuditData_Create("SN1", user, "1", time.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", user, "", ""));

            // The range runs from midnight of the day to one second before the next midnight, so
            // the 08:00 punch of the following day is outside it.
            Assert.True(Function.AuditData_RemoveByDate(day, day.AddDays(1).AddSeconds(-1)));

            DataTable left = clsCommon.SQLDataTable("SELECT checktime FROM auditdata WHERE userid = '" + user + "' ORDER BY checktime");
            // Exactly the two punches outside the day remain, compared in checktime order.
            Assert.Equal(new[] { day.AddDays(-1).AddHours(23), day.AddDays(1).AddHours(8) }, left.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r[0])).ToArray());
            clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = '" + user + "'");
        }

        [Fact]
        public void UserListingOptionsAreReadAsSaved()
        {
            UseDatabase();
            int systemUser = new Random().Next(100000, 999999);

            // A fresh random system user has no saved setting, so the report falls back to all
            // users.
            Assert.True(new UserListingReport(systemUser).bAllUser);

            // As the asserts below read it, this string holds the badge IDs 12 and 34 between
            // commas, with the empty items dropped. After the ampersands come order-by 1,
            // direction 0 and group-by 2.
            Assert.True(Function.InsertReportSettingSelectedField(systemUser, ",12,,,34,&1&0&2", "ReportUserListing"));
            UserListingReport chosen = new UserListingReport(systemUser);
            Assert.False(chosen.bAllUser);
            Assert.Equal(new[] { "12", "34" }, chosen.dtUser.Rows.Cast<DataRow>().Select(r => r["Badge_ID"].ToString()).ToArray());
            Assert.Equal(1, chosen.CboOrderBy);
            Assert.Equal(0, chosen.CboDirection);
            Assert.Equal(2, chosen.CboGroupBy);

            // The second save goes through a different call. It turns the listing back to all
            // users and moves order-by to 2 and direction to 1, as the reload shows.
            Assert.True(Function.SaveReportSettingsSelectedField(systemUser, "0000000000&&2&1&0", "ReportUserListing"));
            UserListingReport all = new UserListingReport(systemUser);
            Assert.True(all.bAllUser);
            Assert.Equal(2, all.CboOrderBy);
            Assert.Equal(1, all.CboDirection);
            clsCommon.SQLUpdateCommand("DELETE FROM reportsetting WHERE SystemUserID = " + systemUser);
        }

        [Fact]
        public void ADepartmentSliceOfTheUserChartListsThatDepartmentsUsers()
        {
            UseDatabase();
            var p = new System.Collections.Generic.Dictionary<string, object>();
            try
            {
                // UserManagement.CreateDepartment (two top ones); the import's User_InsertUserInfo (ReadFromUSB.Import: name, its enabled flag, the department). The face comes from a terminal.
                p["@a"] = clsSQL.Department_Create("S25 Sales", clsSQL.const_UserGroup_AllUsers, "S25 Sales");
                p["@b"] = clsSQL.Department_Create("S25 HR", clsSQL.const_UserGroup_AllUsers, "S25 HR");
                clsSQL.User_InsertUserInfo("994001", "A", "", 0, true, p["@a"].ToString(), "");
                clsSQL.User_InsertUserInfo("994002", "B", "", 0, false, p["@a"].ToString(), "");
                clsSQL.User_InsertUserInfo("994003", "C", "", 0, true, p["@b"].ToString(), "");
                clsCommon.SQLUpdateCommand("INSERT INTO userface (UserID, Template) VALUES ('994003', 'x')");
                // wTotalUserChart's click on the "S25 Sales" slice: new wChartDetails(1, "S25 Sales", title, TotalFaceUsers); its Load_Data's choice.
                ChartSeriesTitle series = ChartSeriesTitle.TotalFaceUsers;
                // The series is TotalFaceUsers, not Yearly, so the list comes from TotalUsersList
                // with the slice index 1 rather than from the department name.
                DataTable dt = series == ChartSeriesTitle.Yearly ? Function.DepartmentUsersList("S25 Sales") : Function.TotalUsersList(1, series);
                // Both Sales users come back, including 994002 whose enabled flag is false. The HR
                // user 994003, who has a face template, is left out.
                Assert.Equal(new[] { "994001", "994002" }, dt.Rows.Cast<DataRow>().Select(r => r["UserID"].ToString()).ToArray());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM userface WHERE UserID = '994003'");
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN ('994001', '994002', '994003')");
                // The department IDs returned by Department_Create were kept in p, so this delete
                // removes exactly the two departments created above.
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@a, @b)", p);
            }
        }
    }
}
