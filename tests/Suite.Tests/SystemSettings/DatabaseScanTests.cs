/*
 * Two checks on the database screen's tools. The user scan sets a user's department to 0 when the
 * stored department ID has no department. The error log report lists an error written today.
 */
using System;
using System.Collections.Generic;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The database scan of the database screen mends records that point at removed ones.</summary>
    [Collection("SystemSettings")]
    public class DatabaseScanTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void UsersOfARemovedDepartmentGoToNoDepartment()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // The random suffix keeps the inserted user apart from real ones, and the same ID
            // scopes the check and the delete.
            string id = "SCAN" + new Random().Next(100000, 999999);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@id"] = id };
            // 987654321 is used here as a department ID that no department is expected to have.
            clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES (@id, 'Scan', 987654321)", p);

            DatabaseDiagnostic.Scan_User();

            // After the scan, the dangling department ID has been replaced by 0.
            Assert.Equal("0", clsCommon.SQLGetSingleRecord("SELECT DepartmentID FROM users WHERE UserID = @id", p));
            clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @id", p);
        }

        [Fact]
        public void ErrorLogReportListsTheErrorsWrittenThatDay()
        {
            // A new GUID in the message makes the match below unique to this run.
            string message = "scan test " + Guid.NewGuid();
            clsFuncs.WriteErrorLog("Reports", "ErrorLogTest", "Run", message);

            System.Data.DataTable dt = AppLib.Data.Function.Report_GetErrorLog(DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd"), "0", 0, "1", "en");

            // Both the message and the method name must match, so a row from another caller with
            // the same text would not pass.
            Assert.Contains(dt.Select(), r => r["Message"].ToString() == message && r["Method"].ToString() == "Run");
        }
    }
}
