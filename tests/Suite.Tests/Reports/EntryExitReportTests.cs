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
    /// <summary>The entry/exit report's read of the door events, as pnlReport_EntryExit calls it, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class EntryExitReportTests
    {
        [Fact]
        public void TheEntryExitReportListsTheUsersDoorEventsWithTheirInOutStateUnderTheTableItsPanelShows()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "E" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var p = new Dictionary<string, object> { ["@u"] = user, ["@t"] = new DateTime(2031, 9, 3, 8, 20, 0) };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, userid, inoutstate) VALUES ('controller', @t, @u, '1')", p);
                DataTable dt = Function.Report_GetEventLog(new DateTime(2031, 9, 3).ToString(clsCommon.DateFormatOdbc), new DateTime(2031, 9, 3, 23, 59, 59).ToString(clsCommon.DateFormatOdbc),
                    "", "", "", "'" + user + "'", "0", "", "EN", 0, "0", true);
                Assert.Equal("tblEventLog", dt.TableName);
                Assert.Single(dt.Rows);
                Assert.Equal("1", dt.Rows[0]["inoutstate"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE userid = @u", p);
            }
        }
    }
}
