using System;
using System.Collections.Generic;
using System.Data;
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
            Assert.True(DatabaseManagement.IsConnectionValid_ConnectionString());

            string user = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var time = new DateTime(2026, 1, 2, 3, 4, 5);
            string sum = AttendanceAlgorithm.AuditData_GetCheckSum(time, user, "SN1", "K");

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
                Assert.True(clsSQL.Schedule_Create(id, "Day shift", "", 0));
                DataTable sche = clsSQL.Sche_Get(id);
                Assert.Equal("Day shift", sche.Rows[0]["Description"]);
                Assert.Equal("Day shift", sche.Rows[0]["Sname"]);
                Assert.Equal(0, Convert.ToInt32(sche.Rows[0]["work_type1"]));
                DataTable all = clsSQL.Schedule_Get();
                DataRow row = all.Select("WorkScheduleID = '" + id + "'")[0];
                Assert.Equal("Day shift", row["Name"]);
                Assert.Equal(0, Convert.ToInt32(row["IsFlexible"]));
                Assert.Equal(all.Rows.IndexOf(row) + 1, Convert.ToInt32(row["Serial"]));
                Assert.True(clsSQL.Schedule_Settings_UpdateMultiRecord(id, new[] { "InTime", "OutTime" }, new[] { "08:00", "17:00" }));
                Assert.True(clsSQL.Schedule_Settings_UpdateSingleRecord(id, "OutTime = '18:00', Note = 'it''s late', "));
                DataTable settings = clsSQL.Schedule_GetScheduleSettings(id);
                Assert.Equal("08:00", settings.Rows[0]["InTime"]);
                Assert.Equal("18:00", settings.Rows[0]["OutTime"]);
                Assert.Equal("it's late", settings.Rows[0]["Note"]);

                Assert.True(clsSQL.Planner_Create(id, day, id));
                Assert.True(clsSQL.Planner_UpdateMultiRecord(id, day, new[] { "Remark" }, new[] { "late" }));
                DataTable planner = clsSQL.Planner_Get(id, day, day);
                Assert.Equal(id, planner.Rows[0]["Code"]);
                Assert.Equal("late", planner.Rows[0]["Remark"]);
            }
            finally
            {
                clsSQL.Planner_Remove(id, day);
                clsSQL.Schedule_Remove(id);
            }
        }
        [Fact]
        public void PrivilegesFollowTheSignedInRole()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            clsCommon.SQLUpdateCommand("REPLACE INTO systemrole (SystemRoleID, RoleName) VALUES (901, 'Clerk')");
            clsCommon.SQLUpdateCommand("REPLACE INTO systemroleprivilege (SystemRoleID, Privilege) VALUES (901, 'User.View')");
            try
            {
                SystemSettings.UserRolesID = "901";
                Assert.True(UserPrivilege.User.View);
                Assert.False(UserPrivilege.Device.View);
                SystemSettings.UserRolesID = "1";
                Assert.True(UserPrivilege.Device.View);
            }
            finally
            {
                SystemSettings.UserRolesID = string.Empty;
                clsCommon.SQLUpdateCommand("DELETE FROM systemroleprivilege WHERE SystemRoleID = 901");
                clsCommon.SQLUpdateCommand("DELETE FROM systemrole WHERE SystemRoleID = 901");
            }
        }
    }
}
