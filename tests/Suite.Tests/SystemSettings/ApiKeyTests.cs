/*
 * Checks two values of the web reporting settings page: the stored API key and the web import
 * time. Each is saved through the same calls the page uses and read back the way the page loads
 * it.
 */
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The reporting service's API key as pnlWdmsSetting stores and reloads it, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class ApiKeyTests
    {
        public ApiKeyTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void TheStoredKeyIsTheOneTheScreenLoadsBack()
        {
            Assert.True(Function.UpdateApiKey("KEY-1"));
            // The second update must replace the first, leaving one row that holds the later key.
            Assert.True(Function.UpdateApiKey("KEY-2"));
            // The key is read back through the cloud login lookup the page uses on load, and it is
            // kept in the licence_key column.
            var dt = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.PowerBI);
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("KEY-2", dt.Rows[0]["licence_key"]);
        }

        [Fact]
        public void TheImportTimeSavedIsTheOneThePageSelectsOnLoad()
        {
            // The current value is captured so finally can put it back and leave the shared
            // database as it was found.
            string before = clsFuncs.GetSystemSettingsValue("webimportTime");
            try
            {
                // pnlWdmsSetting: UpdateSystemSettings("webimportTime", ...), then Select("module = 'webimportTime'")[0][1]
                Assert.True(clsFuncs.UpdateSystemSettings("webimportTime", "06:15"));
                // Column 1 of the matching settings row holds the value.
                Assert.Equal("06:15", clsFuncs.GetAllSystemSettings().Select("module = 'webimportTime'")[0][1]);
            }
            finally
            {
                clsFuncs.UpdateSystemSettings("webimportTime", before);
            }
        }
    }
}
