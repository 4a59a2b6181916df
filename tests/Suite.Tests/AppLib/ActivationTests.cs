using System.Data;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    public class ActivationTests
    {
        [Fact]
        public void ATerminalReadWithNoRowIsNotStored()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("SerialNo");
            Assert.False(clsFuncs.StoreDeviceInfoToDB(1, 0, dt));
            Assert.False(clsFuncs.StoreIngressusInfoToDB(1, "Door", 0, true, null));
        }

        [Fact]
        public void OnlyAnIngressusNameIsTakenForAnIngressusDevice()
        {
            Assert.True(clsFuncs.IsIngressusDevice("INGRESSUS II"));
            Assert.False(clsFuncs.IsIngressusDevice("F18"));
            Assert.False(clsFuncs.IsIngressusDevice(null));
        }

        [Fact]
        public void NoTrialRangeIsGiven()
        {
            Assert.Equal(string.Empty, clsFuncs.GetDeviceTrialDateRange("1"));
        }
    }
}
