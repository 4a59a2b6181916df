/*
 * Checks two device reads against the local MySQL ingress database. The first read gives the
 * devices that an access group's doors belong to, as the access transfer gathers them. The second
 * gives the activation key that a multimedia upload finds for a device. Each test points the
 * static SystemSettings at that database, writes its own rows, runs the reads and deletes the rows
 * in finally, so a failed assert leaves nothing behind. The SystemSettings collection keeps xUnit
 * from running these in parallel with other tests that set the same static settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Access
{
    /// <summary>The device rows that the access transfer and the multimedia upload read.</summary>
    [Collection("SystemSettings")]
    public class AccessDeviceReadTests
    {
        /// <summary>
        /// The same server and credentials as AccessListTests.UseDatabase, written out again here.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void AccessTransferGetsItsGroupsDevicesNoneHeldIdle()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // One random id from 100000 to 999998 (Next excludes its upper bound) serves as
            // DeviceID, DoorID and AccessGroupID alike, which ties the four rows together and lets
            // finally delete each by it.
            int n = new Random().Next(100000, 999999);
            var p = new Dictionary<string, object> { ["@n"] = n };
            // Builds the chain the group-to-device read walks: a device, a door on it, a group
            // with UserGroup 2, then the link from the group to the door.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName) VALUES (@n, 'dev')", p);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorNo, DeviceID) VALUES (@n, 1, @n)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO accessgroup (AccessGroupID, Name, UserGroup) VALUES (@n, 'g', 2)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO accessgroup_door (AccessGroupID, DoorID) VALUES (@n, @n)", p);
            try
            {
                string devices = string.Empty;
                // The group read hands the group's devices through the ref string to Device_Get,
                // which must then give exactly device n.
                using (DataTable dtAccess = clsSQL.Access_GetAccess_Device_Group(n.ToString(), ref devices))
                using (DataTable dt = clsSQL.Device_Get(devices))
                {
                    Assert.Single(dt.Rows);
                    // Compared as text, so a null, empty or 0 passes; only "1" fails the test.
                    Assert.NotEqual("1", dt.Rows[0]["hasIdle"].ToString());
                    Assert.Equal(n, Convert.ToInt32(dt.Rows[0]["DeviceID"]));
                }
            }
            finally
            {
                // Deletes run in the reverse of the insert order, so each row that refers to
                // another goes before it.
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_door WHERE AccessGroupID = @n", p);
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup WHERE AccessGroupID = @n", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @n", p);
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @n", p);
            }
        }

        [Fact]
        public void MultimediaUploadChecksTheDevicesOwnActivationKey()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // wAddDevice's Add, then its activation (UpdateDeviceActivationInfo with the key and serial number).
            long n = AppLib.Data.Function.InsertDevice_WithDeviceGroup("10.0.0.8", "", 4370, "", "0", "mm" + Guid.NewGuid().ToString("N").Substring(0, 6), 0, "0", "", 1, "", 0);
            var p = new Dictionary<string, object> { ["@n"] = n };
            // The key is "K" plus the id and the serial "SNmm" plus it, so the assert below can
            // rebuild the expected key from n alone.
            Assert.True(clsFuncs.UpdateDeviceActivationInfo((int)n, "K" + n, "SNmm" + n));
            try
            {
                using (DataTable dt = clsFuncs.GetSMSTerminalList())
                {
                    // rows[0] throws if the terminal list leaves out the new device, which fails
                    // the test as well.
                    DataRow[] rows = dt.Select("DeviceID = '" + n + "'");
                    // The list holds the device's ActivationID, not its key;
                    // GetDeviceActivationKey takes that id as text and must lead back to the key
                    // that UpdateDeviceActivationInfo stored.
                    int iActivationKey = clsCommon.ToInt(rows[0]["ActivationID"]);
                    Assert.Equal("K" + n, clsFuncs.GetDeviceActivationKey(iActivationKey.ToString()));
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @n", p);
            }
        }
    }
}
