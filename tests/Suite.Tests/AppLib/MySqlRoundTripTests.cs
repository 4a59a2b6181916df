/*
 * Round-trip tests for AppLib's MySQL data path. Each test points the static SystemSettings at the
 * test database, writes rows through the AppLib calls the screens use, reads them back through
 * AppLib's reads and asserts on the column names and values those screens expect. Keys get a GUID
 * fragment so runs do not collide, and most tests remove what they wrote in a finally block so a
 * failed assertion still cleans up. The SystemSettings collection serialises these tests with
 * others that swap the same static settings, since every call here reads them.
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

namespace Suite.Tests.AppLibTests
{
    /// <summary>Writes and reads back through the MySQL path against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class MySqlRoundTripTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void APunchIsWrittenAndReadBackWithItsChecksum()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // The connection is checked first, so a missing database shows up as this assertion
            // rather than as a failed insert later.
            Assert.True(DatabaseManagement.IsConnectionValid_ConnectionString());

            string user = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var time = new DateTime(2026, 1, 2, 3, 4, 5);
            // The checksum is computed before the write and passed in as the stored value, so the
            // read-back must match it character for character.
            string sum = AttendanceAlgorithm.AuditData_GetCheckSum(time, user, "SN1", "K");

            // The time is written as text in yyyy-MM-dd HH:mm:ss form; reading checktime back
            // equal to the original DateTime shows no part of it was lost.
            Assert.True(clsSQL.AuditData_Create("SN1", user, "1", time.ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "tester", sum, "T"));

            DataTable dt = clsCommon.SQLDataTable("SELECT checktime, checksum FROM auditdata WHERE userid = @user", new Dictionary<string, object> { ["@user"] = user });
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal(time, clsCommon.ToDateTime(dt.Rows[0]["checktime"]));
            Assert.Equal(sum, dt.Rows[0]["checksum"].ToString());
            Assert.True(clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @user", new Dictionary<string, object> { ["@user"] = user }));
        }

        [Fact]
        public void AWrongConnectionIsRefused()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            // The connection string is passed in directly, so SystemSettings.ConnectionString
            // stays as it was, and only the password differs from the working one.
            Assert.False(DatabaseManagement.IsConnectionValid_ConnectionString(Connection.Replace("Password=ingress", "Password=wrong")));
        }
        [Fact]
        public void NamedFieldsOfSchedulesAndPlannerDaysReadBackAsColumns()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string id = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var day = new DateTime(2026, 3, 5);
            try
            {
                // Sche_Get exposes the schedule's name under both Description and Sname, and the
                // flexible flag given as 0 reads back in work_type1.
                Assert.True(clsSQL.Schedule_Create(id, "Day shift", "", 0));
                DataTable sche = clsSQL.Sche_Get(id);
                Assert.Equal("Day shift", sche.Rows[0]["Description"]);
                Assert.Equal("Day shift", sche.Rows[0]["Sname"]);
                Assert.Equal(0, Convert.ToInt32(sche.Rows[0]["work_type1"]));
                DataTable all = clsSQL.Schedule_Get();
                DataRow row = all.Select("WorkScheduleID = '" + id + "'")[0];
                Assert.Equal("Day shift", row["Name"]);
                Assert.Equal(0, Convert.ToInt32(row["IsFlexible"]));
                // Serial is the row's 1-based position in the list Schedule_Get returns, so the
                // row at index 0 carries Serial 1.
                Assert.Equal(all.Rows.IndexOf(row) + 1, Convert.ToInt32(row["Serial"]));
                // The multi-record update pairs names and values by position, while the
                // single-record update takes a ready SET fragment with a trailing comma and a
                // doubled quote, which reads back as one apostrophe.
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(id, new[] { "InTime", "OutTime" }, new[] { "08:00", "17:00" }));
                Assert.True(clsSQL.Schedule_Settings_UpdateSingleRecord(id, "OutTime = '18:00', Note = 'it''s late', "));
                DataTable settings = clsSQL.Schedule_GetScheduleSettings(id);
                Assert.Equal("08:00", settings.Rows[0]["InTime"]);
                Assert.Equal("18:00", settings.Rows[0]["OutTime"]);
                Assert.Equal("it's late", settings.Rows[0]["Note"]);

                // The planner day takes the schedule ID as its code, and Planner_Get over a
                // one-day range returns that day with its Code and Remark.
                Assert.True(clsSQL.Planner_Create(id, day, id));
                Assert.True(clsSQL.Planner_UpdateMultiRecord(id, day, new[] { "Remark" }, new[] { "late" }));
                DataTable planner = clsSQL.Planner_Get(id, day, day);
                Assert.Equal(id, planner.Rows[0]["Code"]);
                Assert.Equal("late", planner.Rows[0]["Remark"]);
            }
            finally
            {
                // The planner row is removed before the schedule it refers to.
                clsSQL.Planner_Remove(id, day);
                clsSQL.Schedule_Remove(id);
            }
        }
        [Fact]
        public void ARolesTickedRightsAndOnlyThoseAreItsUsersAndAFullRightRoleHasAll()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // the role editor's tree: the Device (38) and Personnel (53) masters' modules it shows, as wSystem_Role1.CreateSubNode selects them
            DataTable modules = clsFuncs.GetSystemUserRoleModuleDetails();
            // Single also asserts that Device.AddDevice is listed exactly once under the Device
            // master, while the user view module is simply the first visible one under Personnel.
            string addDevice = modules.Select("ModuleRelatedID=38 and IsVisibleStandardVersion=true").Single(r => r["ModuleName"].ToString() == "Device.AddDevice")["ModuleID"].ToString();
            string userView = modules.Select("ModuleRelatedID=53 and IsVisibleStandardVersion=true")[0]["ModuleID"].ToString();
            // its save: a customised role (2) with the two ticked, and a full right role (1)
            long custom = clsFuncs.InsertSystemUserRoles("MySqlRoundTripTests custom", "", "-1", "-1", 2);
            long full = clsFuncs.InsertSystemUserRoles("MySqlRoundTripTests full", "", "-1", "-1", 1);
            try
            {
                Assert.True(clsFuncs.InsertSystemUserRolesModulesDetails(custom, addDevice, 1));
                Assert.True(clsFuncs.InsertSystemUserRolesModulesDetails(custom, userView, 1));

                // Setting UserRolesID makes the UserPrivilege reads below answer for that role:
                // the customised role grants only its two ticked modules, so AddUser and
                // UserAccount stay false.
                SystemSettings.UserRolesID = custom.ToString();
                Assert.True(UserPrivilege.Device.AddDevice);
                Assert.True(UserPrivilege.User.View);
                Assert.False(UserPrivilege.User.AddUser);
                Assert.False(UserPrivilege.SystemSettings.UserAccount);

                // The full-right role has no module rows of its own, yet every right checked here
                // reads true.
                SystemSettings.UserRolesID = full.ToString();
                Assert.True(UserPrivilege.Device.AddDevice);
                Assert.True(UserPrivilege.User.AddUser);
                Assert.True(UserPrivilege.SystemSettings.UserAccount);
            }
            finally
            {
                // UserRolesID is cleared before the roles are removed, so the static setting does
                // not keep pointing at a removed role.
                SystemSettings.UserRolesID = string.Empty;
                clsFuncs.RemoveSystemUserRole(custom.ToString());
                clsFuncs.RemoveSystemUserRole(full.ToString());
            }
        }

        [Fact]
        public void SyncDetailRowsAreTickedByTheirSelect1ColumnAndLeaveWhenAcknowledged()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "Y" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The row is inserted with Source 6, the same value GetSyncDetailGrid is read with
            // below, so it appears in that grid.
            clsCommon.SQLUpdateCommand("INSERT INTO logusergroupsync (Source, UserID, Remark) VALUES (6, @user, 'moved')", new Dictionary<string, object> { ["@user"] = user });

            DataTable dt = clsFuncs.GetSyncDetailGrid(6);
            DataRow row = dt.Select("UserID = '" + user + "'")[0];
            // A fresh row starts unticked; setting its Select1 to true makes the DataTable filter
            // Select1=1 match it.
            Assert.DoesNotContain(row, dt.Select("Select1=1"));
            row["Select1"] = true;
            Assert.Contains(row, dt.Select("Select1=1"));

            // Once the flag is updated for the user, a fresh read of the grid no longer lists the
            // row.
            Assert.True(clsFuncs.UpdateLogUserGroupSynchronizeFlag(user, true));
            Assert.Empty(clsFuncs.GetSyncDetailGrid(6).Select("UserID = '" + user + "'"));
            clsCommon.SQLUpdateCommand("DELETE FROM logusergroupsync WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
        }

        [Fact]
        public void TemplatesOfATypeCarryTheColumnsEachListReads()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string type = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // B is created first and so has the lower ID, yet the read lists A first, so RowOrder
            // follows the name rather than the creation order.
            long b = clsSQL.ExportAttn_Template_Create(type, "B");
            long a = clsSQL.ExportAttn_Template_Create(type, "A");
            try
            {
                DataTable dt = clsSQL.ExportAttn_GetTemplate_Check(type, "Template");
                Assert.Equal(new[] { 1, 2 }, new[] { Convert.ToInt32(dt.Rows[0]["RowOrder"]), Convert.ToInt32(dt.Rows[1]["RowOrder"]) });
                // Each row carries its id and name under several aliases: fExportKey holds the id,
                // sExportKey the name, and DayTypeShortForm and SQLID the id again.
                Assert.Equal(a, Convert.ToInt64(dt.Rows[0]["export_attendance_id"]));
                Assert.Equal("A", dt.Rows[0]["export_attendance_name"]);
                Assert.Equal(a.ToString(), dt.Rows[0]["fExportKey"].ToString());
                Assert.Equal("B", dt.Rows[1]["sExportKey"]);
                Assert.Equal(b, clsCommon.ToInt(dt.Rows[1]["DayTypeShortForm"]));
                Assert.Equal(b, clsCommon.ToInt(dt.Rows[1]["SQLID"]));
            }
            finally
            {
                clsSQL.ExportAttn_Template_Remove(a.ToString());
                clsSQL.ExportAttn_Template_Remove(b.ToString());
            }
        }

        [Fact]
        public void USPayrollFlagsSavedByTheTemplateWindowReadTrueForTheExport()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string id = clsSQL.ExportAttn_Template_Create("US", "Weekly US").ToString();
            // Flags are saved as 1 or 0 text and the path separately; the read turns SeparateFile
            // and Warn_MissPunch into true and false, leaves IncludeNoHours as 1 and gives an
            // empty string for the unsaved WD_Work.
            Assert.True(clsSQL.ExportAttn_USPayroll_UpdateMultiRecord(id, new List<string> { "SeparateFile", "Warn_MissPunch", "IncludeNoHours" }, new List<string> { "1", "0", "1" }));
            Assert.True(clsSQL.ExportAttn_USPayroll_UpdateSingleRecord(id, "", "/tmp/us.csv"));

            DataRow row = clsSQL.ExportAttn_USPayroll_Get(id).Rows[0];
            Assert.Equal("Weekly US", row["TemplateName"]);
            Assert.Equal("/tmp/us.csv", row["Path"]);
            Assert.Equal("true", row["SeparateFile"]);
            Assert.Equal("false", row["Warn_MissPunch"]);
            Assert.Equal("1", row["IncludeNoHours"]);
            Assert.Equal("", row["WD_Work"]);
            clsSQL.ExportAttn_Template_Remove(id);
        }

        [Fact]
        public void ADatevTemplateReadsEmptyForASettingNeverSaved()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string id = clsSQL.ExportAttn_Template_Create("Datev", "Monthly DATEV").ToString();
            // Only Path is saved; ConsultantNumber and ZahlungID read back as empty strings.
            Assert.True(AppLib.Data.Function.ExportAttn_DatevPayroll_UpdateSingleRecord(id, "Path", "/tmp/datev.txt"));

            DataRow row = AppLib.Data.Function.ExportAttn_DatevPayroll_Get(id).Rows[0];
            Assert.Equal("/tmp/datev.txt", row["Path"]);
            Assert.Equal("", row["ConsultantNumber"]);
            Assert.Equal("", row["ZahlungID"]);
            clsSQL.ExportAttn_Template_Remove(id);
        }

        [Fact]
        public void EverySummaryTemplateReadsItsIdAndEmptyForALeaveFieldNeverSaved()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string id = clsSQL.ExportAttn_Template_Create("Summary", "Leave summary").ToString();
            Assert.True(clsSQL.ExportAttn_Summary_UpdateSingleRecord(id, "export_format", "3,5"));

            // ExportAttn_Summary_Get takes no argument and returns every summary template, so the
            // new one is picked out by its id; the unsaved index_excel reads back as empty text.
            DataRow row = clsSQL.ExportAttn_Summary_Get().Select("id = '" + id + "'")[0];
            Assert.Equal("3,5", row["export_format"]);
            Assert.Equal("", row["index_excel"].ToString());
            clsSQL.ExportAttn_Template_Remove(id);
        }

        [Fact]
        public void TemplatesOfTheUsersAreFoundInEveryFormTheirListIsPassed()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // b holds an apostrophe, so each form of the user list is tried with a quoted value;
            // in the raw workcode filter it is doubled.
            string a = "P" + Guid.NewGuid().ToString("N").Substring(0, 8), b = "O'" + Guid.NewGuid().ToString("N").Substring(0, 6);
            clsSQL.User_InsertFPTemplate(a, 3, "TA", 0, 0, 10);
            clsSQL.User_InsertFPTemplate(b, 4, "TB", 0, 0, 10);
            try
            {
                // The same two users are passed in three forms: a condition on workcode, a person
                // #a#,#b# list for the count, and a plain comma-separated list.
                DataTable upload = clsSQL.User_GetFPTemplate_UserList("workcode = '" + a + "' or workcode = '" + b.Replace("'", "''") + "' ", true);
                Assert.Equal(2, upload.Rows.Count);
                Assert.Equal(4, clsCommon.ToInt(upload.Select("workcode = '" + b.Replace("'", "''") + "'")[0]["fingerid"]));
                Assert.Equal(2, clsSQL.User_GetFPTotalCount("person #" + a + "#,#" + b + "#", true));
                Assert.Equal(2, clsSQL.User_GetFPTemplate_UserList(a + "," + b, true).Rows.Count);
                // With the last argument false, the same user gives no rows.
                Assert.Equal(0, clsSQL.User_GetFPTemplate_UserList(a, false).Rows.Count);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID IN (@a, @b)", new Dictionary<string, object> { ["@a"] = a, ["@b"] = b });
            }
        }

        [Fact]
        public void VisitsAreTotalledADayAsTheStatisticalReportReadsThem()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string company = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Two visits fall on one day and one on another day of the same month, so the daily
            // totals must come out as 2 and 1.
            foreach (string time in new[] { "2026-05-04 09:00:00", "2026-05-04 15:00:00", "2026-05-06 10:00:00" })
                clsCommon.SQLUpdateCommand("INSERT INTO visitor (Name, CompanyName, CheckIn) VALUES ('V', @c, @t)", new Dictionary<string, object> { ["@c"] = company, ["@t"] = DateTime.Parse(time) });

            DataTable dt = clsSQL.VMS_Report_Statistical(new DateTime(2026, 5, 1), new DateTime(2026, 5, 31, 23, 59, 59), company, "");
            // TotalCount comes back as text, hence the string comparison, and ReportMonth reads as
            // a date whose month is the visits' month.
            Assert.Equal("2", dt.Select("ReportDate = '2026-05-04'")[0]["TotalCount"]);
            Assert.Equal("1", dt.Select("ReportDate = '2026-05-06'")[0]["TotalCount"]);
            Assert.Equal(5, clsCommon.ToDateTime(dt.Rows[0]["ReportMonth"]).Month);
            clsCommon.SQLUpdateCommand("DELETE FROM visitor WHERE CompanyName = @c", new Dictionary<string, object> { ["@c"] = company });
        }

        [Fact]
        public void PastelAndGarleroExportTheChosenUsersOrAll()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string a = "E" + Guid.NewGuid().ToString("N").Substring(0, 8), b = "E" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DateTime day = new DateTime(2026, 6, 3);
            foreach (string user in new[] { a, b })
                Assert.True(clsSQL.AuditData_Create("SN1", user, "1", day.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss"), "0", "0", "tester", "x", "T"));
            string pastel = System.IO.Path.GetTempFileName(), garlero = System.IO.Path.GetTempFileName();
            try
            {
                // Pastel is given only a, quoted, and must export it without b, while Garlero is
                // given an empty UserID and exports both users.
                Assert.True(AppLib.Data.PastelPayroll.ExportToFile(new AppLib.Data.ObjExportPastelPayroll { UsersSelected = "'" + a + "'", StartDate = day, EndDate = day, Path = pastel }));
                Assert.True(AppLib.Data.GarleroPayroll.ExportGarleroPayroll(new AppLib.Data.GarleroPayroll.Kakitangan { UserID = "", PayrollPath = garlero }, day, day));
                string chosen = System.IO.File.ReadAllText(pastel), all = System.IO.File.ReadAllText(garlero);
                Assert.True(chosen.Contains(a) && !chosen.Contains(b));
                Assert.True(all.Contains(a) && all.Contains(b));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid IN (@a, @b)", new Dictionary<string, object> { ["@a"] = a, ["@b"] = b });
                System.IO.File.Delete(pastel);
                System.IO.File.Delete(garlero);
            }
        }
    }
}
