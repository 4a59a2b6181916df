/*
 * Checks the cloud API clients when their server cannot be reached, and the CSV export that the
 * migration writes. The failed sign-in must leave the client disconnected with an error starting
 * "-1;", and reads must come back empty rather than throw.
 */
using System.IO;
using System.Data;
using AppLib.Data;
using AppLib.Data.api;
using Xunit;

namespace Suite.Tests.AppLibTests.Data
{
    /// <summary>The cloud clients and the migration export, as the sync and export screens use them.</summary>
    public class CloudApiTests
    {
        [Fact]
        public void AServerThatCannotBeReachedRefusesTheSignInAndReturnsNothing()
        {
            // Nothing answers on this loopback port, so the sign-in returns false.
            Assert.False(ADMSapi.LoginAsync("admin", "pw", "http://127.0.0.1:9").GetAwaiter().GetResult());
            Assert.False(ADMSapi.Connected);
            Assert.StartsWith("-1;", ADMSapi.LastError);
            Assert.Empty(ADMSapi.GetAllPerson().GetAwaiter().GetResult());
            Assert.Equal(0, WDMSapi.GetAllUserAsync().GetAwaiter().GetResult().Rows.Count);
        }

        [Fact]
        public void CsvQuotesOnlyTheValuesThatNeedIt()
        {
            DataTable table = new DataTable();
            table.Columns.Add("UserID");
            table.Columns.Add("Name");
            table.Rows.Add("1", "Smith, \"Jo\"");
            string file = Path.GetTempFileName();

            // Only the Name value holds a comma and quotes, so only it is wrapped in quotes, with
            // each inner quote doubled.
            Ingress_Migration.ToCSV(table, file);

            // Line endings are normalised to CRLF before comparing, so the check holds whichever
            // newline the file uses.
            Assert.Equal("UserID,Name\r\n1,\"Smith, \"\"Jo\"\"\"\r\n", File.ReadAllText(file).Replace("\r\n", "\n").Replace("\n", "\r\n"));
            File.Delete(file);
        }
    }
}
