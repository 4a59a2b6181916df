using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The tables that the report panels bind by name, read as the panels read them, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class ReportTableNamesTests
    {
        [Fact]
        public void TheAuditTrailReportReadsItsEntriesUnderTheTableItsPanelBinds()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "A" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var p = new Dictionary<string, object> { ["@u"] = user, ["@t"] = new DateTime(2031, 9, 4, 10, 0, 0) };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO audittrail (logtime, tablename, userid, username) VALUES (@t, 'User', @u, @u)", p);
                DataSet ds = Function.Report_GetAuditTrail(clsCommon.ToDate(new DateTime(2031, 9, 4)), clsCommon.ToDate(new DateTime(2031, 9, 4)), "0", "", 0, "0", "0", "EN");
                DataTable dt = ds.Tables["dtResult"]; // pnlReport_Log_Client's DataMember
                Assert.Equal("dtResult", dt.TableName);
                Assert.Contains(dt.Select(), r => r["userid"].ToString() == user);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM audittrail WHERE userid = @u", p);
            }
        }
    }
}
