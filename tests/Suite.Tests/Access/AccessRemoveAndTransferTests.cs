/*
 * Exercises AppLib's access data calls against a live MySQL database the way three screens use
 * them: linking a verify type to a door and removing it, applying times to a time set's first zone
 * and reading them back by zone index, and the door, device and transfer tables that the remove
 * and verify transfer windows join. Each test points the shared settings at the database first and
 * creates its own rows under unique names or random ids. Each test deletes those rows in a finally
 * block, so a failed assertion still cleans up.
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
    /// <summary>The verify type's door removal, the single time set transfer and the door trees of the remove and verify transfer windows, as those screens read AppLib.</summary>
    [Collection("SystemSettings")]
    public class AccessRemoveAndTransferTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        private static Dictionary<string, object> UseDatabase(int n)
        {
            // SystemSettings is static and shared, so every test sets the database type and
            // connection before any AppLib call; the SystemSettings collection keeps tests that
            // change it from running at the same time.
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // All three parameters get the same n, so one random number serves as the id of the
            // door and device rows a test inserts by hand; tests that let AppLib assign ids pass 0
            // and ignore the map.
            return new Dictionary<string, object> { ["@door"] = n, ["@dev"] = n, ["@verify"] = n };
        }

        [Fact]
        public void RemovedDoorLeavesTheVerifyType()
        {
            UseDatabase(0);
            // A prefix plus the first eight hex digits of a new GUID keeps the name unique between
            // runs.
            string name = "vd" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // DoorManagement's new door and AccessManagement's new verify type, then pnlVerify.saveDoor's tick of the door (pnlVerify.xaml.cs:898).
            long door = clsFuncs.InsertNewDoor(name, 0, "");
            int verify = clsSQL.Access_CreateVerify(name);
            Assert.True(clsSQL.Access_Verify_UpdateDoor(verify.ToString(), door.ToString()));
            try
            {
                // pnlVerify.saveDoor (pnlVerify.xaml.cs:879-925): the door's present verify type, then its removal.
                using (DataTable this_Verify = clsSQL.Access_VerifyType())
                {
                    // DataTable.Select filters in memory with the door id quoted as text; if the
                    // link was not stored there is no row and indexing the first one throws.
                    DataRow[] rowOld = this_Verify.Select("DoorID = '" + door + "'");
                    Assert.Equal(verify, Convert.ToInt32(rowOld[0]["VerifyID"]));
                }
                // Before removal exactly one door is linked to the new verify type.
                Assert.Single(clsSQL.Access_GetVerifyType_Door(verify.ToString()).Rows);
                // Removal is keyed by the door, not by the verify type, which stays until the
                // finally block.
                Assert.True(clsSQL.Access_RemoveVerifyType_Door(door.ToString()));
                using (DataTable dt = clsSQL.Access_GetVerifyType_Door(verify.ToString()))
                    Assert.Equal(0, dt.Rows.Count);
            }
            finally
            {
                // The door was made through clsFuncs, so it is deleted by id with plain SQL before
                // the verify type is removed.
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", new Dictionary<string, object> { ["@door"] = door });
                clsSQL.Access_RemoveVerifyType(verify.ToString());
            }
        }

        [Fact]
        public void SingleTimeSetTransferReadsTheZoneIndex()
        {
            UseDatabase(0);
            string name = "ST" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // AccessManagement's new time set with its time zones, then pnlTZ's Apply of the first zone's times.
            int timeSet = clsSQL.Access_CreateTimeSet(name);
            Assert.True(clsSQL.Access_CreateTimeZone(timeSet.ToString()));
            // The new time set's Zone1 column holds the index of its first time zone;
            // SQLGetSingleRecord returns it as a string, the form the ByTZIndex calls take.
            string id = clsCommon.SQLGetSingleRecord("SELECT Zone1 FROM timeset WHERE TimeSetID = @id", new Dictionary<string, object> { ["@id"] = timeSet });
            try
            {
                // Eight digits form one start and end pair, 0800 to 1700 in hours and minutes.
                Assert.True(clsSQL.Access_TimeZone_UpdateTimeZone_ByTZIndex(id, "08001700"));
                // winTransferSingleTimeSet.xaml.cs:347-351 (and :599-603)
                DataRow row = clsSQL.Access_GetTimeZone_ByTZIndex(id).Rows[0];
                Assert.Equal("08001700", row["TimeZone"].ToString());
                // TZIndex comes back as a number, so both sides go through Convert.ToInt32 before
                // comparing.
                Assert.Equal(Convert.ToInt32(id), Convert.ToInt32(row["TZIndex"]));
            }
            finally
            {
                // Access_CreateTimeZone's zones carry the name TS followed by the time set id, so
                // they are deleted by that name before the time set itself.
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @n", new Dictionary<string, object> { ["@n"] = "TS" + timeSet });
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
            }
        }

        [Fact]
        public void RemoveAndVerifyTransferTreesFindTheDoorsDevices()
        {
            // Random.Next's upper bound is exclusive, so the id runs from 100000 to 999998 and
            // keeps this run's hand-inserted rows apart from others'.
            int n = new Random().Next(100000, 999999);
            var p = UseDatabase(n);
            // The device is inserted as enabled with ConnectionStatus '1', the value the transfer
            // list must report below.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, Enabled, ConnectionStatus, IPAddress) VALUES (@dev, 'td', 1, '1', '10.0.0.9')", p);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DoorType, DeviceID) VALUES (@door, 'tr', 'Reader', @dev)", p);
            try
            {
                // The three tables are read once and disposed together when the block ends.
                using (DataTable dtDoor = clsSQL.Door_GetList(n.ToString()))
                using (DataTable dsDevice = clsFuncs.GetAllDoorDevice())
                using (DataTable dtTransfer = clsSQL.Device_GetTransferList())
                {
                    // winRemoveAccessUser.xaml.cs:120-141: a non-EM door's device is online by its transfer row.
                    DataRow r = dsDevice.Select("door_id = " + dtDoor.Rows[0]["door_id"])[0];
                    // The device list's iddevice matches the transfer list's idTransfer, and the
                    // status read there must be the ConnectionStatus inserted above.
                    DataRow[] ext = dtTransfer.Select("idTransfer = " + r["iddevice"]);
                    Assert.Equal("1", ext[0]["reader_group_status"].ToString());

                    // winVerifyTransferStatus.xaml.cs:97-120 (FormObject's names).
                    DataRow rDoor = dtDoor.Rows[0];
                    Assert.Equal("tr", rDoor["DoorName"]);
                    Assert.Equal("Reader", rDoor["DoorType"]);
                    // The door was inserted without an AccessMode, and it must not read as IN.
                    Assert.NotEqual("IN", rDoor["AccessMode"].ToString());
                    // The same device list also carries DoorID and DeviceID columns, which the
                    // verify transfer window uses in place of door_id and iddevice.
                    DataRow dev = dsDevice.Select("DoorID = '" + rDoor["DoorID"] + "'")[0];
                    Assert.Equal("10.0.0.9", dev["IPAddress"]);
                    // Exactly one transfer row carries this device id.
                    Assert.Single(dtTransfer.Select("DeviceID = '" + dev["DeviceID"] + "'"));
                }
            }
            finally
            {
                // The door is deleted before the device it points to.
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @dev", p);
            }
        }
    }
}
