using AppLib.Data;
using Xunit;

namespace Suite.Tests.AppLibTests.Data
{
    /// <summary>The company time zone as the device screens send it to the ADMS server.</summary>
    public class ScreenFunctionTests
    {
        [Fact]
        public void TheCompanyTimeZoneLosesItsGmtPrefixAndColon()
        {
            Assert.Equal("+0800", Function.FilterTimeZone("GMT+08:00"));
            Assert.Equal("-0530", Function.FilterTimeZone("GMT-05:30"));
        }
    }
}
