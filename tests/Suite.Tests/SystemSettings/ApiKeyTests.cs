using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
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
            Assert.True(Function.UpdateApiKey("KEY-2"));
            var dt = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.PowerBI);
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("KEY-2", dt.Rows[0]["licence_key"]);
        }
    }
}
