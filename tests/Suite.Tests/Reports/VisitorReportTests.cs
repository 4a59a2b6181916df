/*
 * Inserts one prebooked, checked-in visitor under a unique name. It then runs the current-status
 * visitor report over a window from yesterday to tomorrow, filtered on that name, and checks that
 * the single row carries the columns and values the panel reads. The finally block deletes the
 * visitor by name even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Reports
{
    /// <summary>The visitor reports' rows under the names pnlReport_VMS reads from them.</summary>
    [Collection("SystemSettings")]
    public class VisitorReportTests
    {
        [Fact]
        public void TheCurrentStatusRowsCarryTheColumnsThePanelFormats()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // The GUID suffix makes the name unique, so both the report's name filter and the
            // delete touch only this test's row.
            string name = "VisitorReportTests " + Guid.NewGuid().ToString("N");
            var p = new Dictionary<string, object> { ["@name"] = name };
            clsCommon.SQLUpdateCommand("INSERT INTO visitor (Name, IsPrebook, PrebookDate, CheckIn) VALUES (@name, 1, NOW(), NOW())", p);
            try
            {
                DataTable dt = clsSQL.VMS_Report_CurrentStatus(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), name, "", "");

                // Assert.Single fails unless the name filter and date window leave exactly the one
                // inserted visitor.
                DataRow dr = Assert.Single(dt.Rows.Cast<DataRow>());
                Assert.Equal("", dr["profile_photo_pass"].ToString());
                Assert.Equal("D", dr["type_of_visitor"].ToString());
                Assert.Equal("1", dr["ReservedType"].ToString());
                Assert.NotEqual("", dr["later_date_and_time"].ToString());
                // Writing to timeInOut throws if the column is missing or read-only, so this line
                // proves the panel can store its formatted text there.
                dr["timeInOut"] = "formatted";
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM visitor WHERE Name = @name", p);
            }
        }
    }
}
