/*
 * Tests the reads that feed the removal of users from terminals: the devices of the ticked doors,
 * the chosen users, an access group's time zone for a device, and the controller lines that
 * authorize users. The first test inserts its own doors, access group, links and users, with ids
 * built from one random number, and deletes them in a finally block. The last test works only on a
 * table built in memory.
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
    /// <summary>The reads that winRemoveAccessUser's terminal removal starts from: the ticked doors' devices and the chosen users.</summary>
    [Collection("SystemSettings")]
    public class RemoveAccessDeviceTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void TickedDoorsGiveTheirDevicesAndChosenUsersTheirIDs()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            int n = new Random().Next(100000, 999999);
            // Doors d1 and d2 sit on device dev1 and d3 on dev2; the group links d1 and d3, and
            // the two users differ only by an r or s prefix.
            var p = new Dictionary<string, object> { ["@d1"] = n, ["@d2"] = n + 1, ["@d3"] = n + 2, ["@dev1"] = n, ["@dev2"] = n + 1, ["@g"] = n, ["@u1"] = "r" + n, ["@u2"] = "s" + n };
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorNo, DeviceID) VALUES (@d1, 1, @dev1), (@d2, 2, @dev1), (@d3, 1, @dev2)", p);
            // UserGroup 3 is the value the device read must return as its time zone below.
            clsCommon.SQLUpdateCommand("INSERT INTO accessgroup (AccessGroupID, Name, UserGroup) VALUES (@g, 'g', 3)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO accessgroup_door (AccessGroupID, DoorID) VALUES (@g, @d1), (@g, @d3)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u1, 'a'), (@u2, 'b')", p);
            try
            {
                string devices = string.Empty, users = string.Empty;
                // Asking for d1 and d2 returns both rows, and the ref string lists their devices
                // once each; both are on dev1, so it is just n.
                using (DataTable dt = clsSQL.Access_GetAccess_Device(0, n + "," + (n + 1), ref devices))
                    Assert.Equal(2, dt.Rows.Count);
                Assert.Equal(n.ToString(), devices);

                // Only the user whose id is passed comes back, and the ref string holds that one
                // id.
                using (DataTable dt = clsSQL.Access_GetAccess_User(0, "s" + n, ref users))
                    Assert.Equal(1, dt.Rows.Count);
                Assert.Equal("s" + n, users);

                // With n and n+1 as arguments exactly one row comes back, and its
                // FLD_INT_ACCESS_TZ is the group's UserGroup of 3.
                using (DataTable dt = clsSQL.Access_GetAccessGroup_Device(n.ToString(), (n + 1).ToString()))
                {
                    Assert.Equal(1, dt.Rows.Count);
                    Assert.Equal(3, Convert.ToInt32(dt.Rows[0]["FLD_INT_ACCESS_TZ"]));
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN (@u1, @u2)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_door WHERE AccessGroupID = @g", p);
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup WHERE AccessGroupID = @g", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID IN (@d1, @d2, @d3)", p);
            }
        }

        [Fact]
        public void ControllerAuthorizationRowsOneAUser()
        {
            // A table with only a UserID column holding two users.
            DataTable dt = new DataTable();
            dt.Columns.Add("UserID");
            dt.Rows.Add("7");
            dt.Rows.Add("8");
            // Both users fit in one batch; each becomes a Pin line carrying time zone 2 and door
            // id FIRST, and the lines are joined by CRLF.
            var batches = clsFuncs.Controller_GetUserAuthorizeFromDataTable_Batch(dt, "FIRST", 2);
            Assert.Single(batches);
            Assert.Equal("Pin=7\tAuthorizeTimezoneId=2\tAuthorizeDoorId=FIRST\r\nPin=8\tAuthorizeTimezoneId=2\tAuthorizeDoorId=FIRST", batches[0]);
        }
    }
}
