using System;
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

            DataTable dt = clsCommon.SQLDataTable("SELECT checktime, checksum FROM auditdata WHERE userid = '" + user + "'");
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal(time, clsCommon.ToDateTime(dt.Rows[0]["checktime"]));
            Assert.Equal(sum, dt.Rows[0]["checksum"].ToString());
            Assert.Equal("1", clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM auditdata WHERE userid = '" + user + "'"));
            Assert.True(clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = '" + user + "'"));
        }

        [Fact]
        public void AWrongConnectionIsRefused()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            Assert.False(DatabaseManagement.IsConnectionValid_ConnectionString(Connection.Replace("Password=ingress", "Password=wrong")));
        }
    }
}
