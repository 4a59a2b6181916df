/*
 * Saves the database cleaning plan's execution time under the empty activity, as the database page
 * does, and checks that the page's load reads that time from the first row. The earlier time for
 * that activity is captured and put back afterwards, or the row is deleted if none existed.
 */
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The database page's cleaning plan as pnlDatabase saves and loads it.</summary>
    [Collection("SystemSettings")]
    public class DatabaseCleaningTests
    {
        [Fact]
        public void TheExecutionTimeSavedUnderTheEmptyActivityIsTheOneTheLoadReads()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // The existing time for the empty activity, if any, is kept so that finally can
            // restore it.
            DataTable before = clsCommon.SQLDataTable("SELECT ExecutionTime FROM dbcleaning WHERE Activity = ''");
            try
            {
                // pnlDatabase.UpdateDatabaseCleaning: DbCleaningUpdate(executionTime, execTime, "")
                Assert.True(Function.DbCleaningUpdate("02:30", "01:00", ""));

                // pnlDatabase.GetDBCleaning: the first row's ExecutionTime
                using (DataTable dt = Function.GetDbCleaning())
                    Assert.Equal("02:30", dt.Rows[0]["ExecutionTime"].ToString());
            }
            finally
            {
                // With no prior row, the update created one, so it is deleted here.
                if (before.Rows.Count == 0) clsCommon.SQLUpdateCommand("DELETE FROM dbcleaning WHERE Activity = ''");
                else clsCommon.SQLUpdateCommand("UPDATE dbcleaning SET ExecutionTime = @time WHERE Activity = ''", new System.Collections.Generic.Dictionary<string, object> { ["@time"] = before.Rows[0][0] });
            }
        }
    }
}
