/*
 * Points the stored time-attendance cloud sign-in at a local port where no answer is expected,
 * runs the audit-data upload and expects -1 from it. The row's previous server value is captured
 * first. Afterwards it is restored, or the row is removed if the test created it.
 */
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The T&amp;A settings panel's upload to the time-attendance cloud, at the address of its stored sign-in (this machine).</summary>
    [Collection("SystemSettings")]
    public class CloudUploadTests
    {
        [Fact]
        public void AnUploadWhoseServerDoesNotAnswerReportsTheRefusedSignIn()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // An empty result means no TimeAttendance row existed, which decides both the insert
            // below and the cleanup in finally.
            DataTable before = clsCommon.SQLDataTable("SELECT sServer FROM cloudlogin WHERE Name = 'TimeAttendance'");
            try
            {
                if (before.Rows.Count == 0) Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO cloudlogin (Name) VALUES ('TimeAttendance')"));
                // A loopback address and port with nothing expected to listen, so the sign-in
                // request gets no answer.
                Assert.True(clsCommon.SQLUpdateCommand("UPDATE cloudlogin SET sServer = 'http://127.0.0.1:9/' WHERE Name = 'TimeAttendance'"));
                // The async call is waited on synchronously, and -1 is the result expected when
                // the sign-in fails.
                Assert.Equal(-1, WelbeRixApi.GetAccessLog_AuditData().GetAwaiter().GetResult());
            }
            finally
            {
                if (before.Rows.Count == 0) clsCommon.SQLUpdateCommand("DELETE FROM cloudlogin WHERE Name = 'TimeAttendance'");
                else clsCommon.SQLUpdateCommand("UPDATE cloudlogin SET sServer = @server WHERE Name = 'TimeAttendance'", new Dictionary<string, object> { ["@server"] = before.Rows[0][0] });
            }
        }
    }
}
