using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Monitoring
{
    /// <summary>What the monitoring centre window writes and reads: its remote commands' log and the door state of a device state.</summary>
    [Collection("SystemSettings")]
    public class MonitoringCentreTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void RemoteCommandIsLoggedUnderTheDoorsDevice()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            int device = new Random().Next(100000, 999999);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DeviceID) VALUES ('Centre', @device)", new Dictionary<string, object> { ["@device"] = device });
            string door = clsCommon.SQLGetSingleRecord("SELECT MAX(DoorID) FROM door WHERE DeviceID = @device", new Dictionary<string, object> { ["@device"] = device });

            Assert.True(clsFuncs.InsertDoorRemoteEventLog(7, door));

            string from = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"), to = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");
            using (DataTable dt = clsFuncs.GetMonitoringStandAloneDoorRemoteLog(from, to, device.ToString(), string.Empty))
            {
                Assert.Single(dt.Rows);
                Assert.Equal("7", dt.Rows[0]["Event Type"].ToString());
            }
            clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE deviceid = @device", new Dictionary<string, object> { ["@device"] = device });
            clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DeviceID = @device", new Dictionary<string, object> { ["@device"] = device });
        }

        [Fact]
        public void DeviceStateGivesTheDoorState()
        {
            Assert.Equal("Closed", clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, 1));
            Assert.Equal("AlarmState", clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, 2));
            Assert.Equal("Open", clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, 3));
            Assert.Equal("Unknown", clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, -2));
        }
    }
}
