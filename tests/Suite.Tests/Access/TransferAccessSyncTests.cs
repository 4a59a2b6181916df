/*
 * Checks the database reads that a per-device access sync takes its data from. The test seeds a
 * time set, an access group, two doors on one device, a group-door link, a user and a group-user
 * link, all keyed on one random ID. It then asserts what each read returns and removes every
 * seeded row in a finally block.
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
    /// <summary>The reads that winTransferAccess's per-device sync takes its access groups and users from.</summary>
    [Collection("SystemSettings")]
    public class TransferAccessSyncTests
    {
        /// <summary>
        /// Points every read and write in the test at the local MySQL database through
        /// SystemSettings, which the test sets before its first insert.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// Asserts that each seeding write succeeds, so a failed insert stops the test before any
        /// read runs against partial data.
        /// </summary>
        private static void Run(string sql, Dictionary<string, object> p)
        {
            Assert.True(clsCommon.SQLUpdateCommand(sql, p));
        }

        [Fact]
        public void AnAccessGroupsDoorsAndUsersCarryWhatTheDeviceSyncReads()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // One random value in 700000–799999 serves as the time set, access group, door and
            // device ID, so the seeded rows stay apart from other data and are easy to delete.
            int id = new Random().Next(700000, 799999);
            string user = "X" + id;
            var p = new Dictionary<string, object> { ["@id"] = id, ["@user"] = user };
            try
            {
                Run("INSERT INTO timeset (TimeSetID, Name, Zone1, Zone2, Zone3) VALUES (@id, 'T', 4, 5, 6)", p);
                Run("INSERT INTO accessgroup (AccessGroupID, Name, UserGroup, TimeSetID) VALUES (@id, 'G', 7, @id)", p);
                // Both doors sit on device @id: the front door has an empty DoorPassageTZ and the
                // back door (DoorID @id + 1) has '1'. Only the front door is linked to the group.
                Run("INSERT INTO door (DoorID, DoorName, DoorNo, DeviceID, DoorPassageTZ) VALUES (@id, 'Front', 1, @id, ''), (@id + 1, 'Back', 2, @id, '1')", p);
                Run("INSERT INTO accessgroup_door (AccessGroupID, DoorID) VALUES (@id, @id)", p);
                Run("INSERT INTO users (UserID, Name, CardNo, Password, Privilege) VALUES (@user, 'Ann', 'C1', 'pw', 0)", p);
                Run("INSERT INTO accessgroup_user (AccessGroupID, UserID) VALUES (@id, @user)", p);

                string devices = string.Empty, users = string.Empty;
                // Also fills devices by ref with the group's device IDs; here there is only the
                // one device, @id.
                DataTable doors = clsSQL.Access_GetAccess_Device_Group(id.ToString(), ref devices);
                Assert.Equal(id.ToString(), devices);
                // The row's TimeZone joins the time set's three zones with colons, so zones 4, 5
                // and 6 read as "4:5:6".
                Assert.Equal("4:5:6", doors.Rows[0]["TimeZone"].ToString());
                Assert.Equal(7, Convert.ToInt32(doors.Rows[0]["UserGroup"]));
                // ProcessControllerSync authorizes the group's door 1 of the controller's doors 1 and 2 (bit 1).
                Assert.Equal("1", clsFuncs.Controller_GetAccessGroupDoors(id.ToString(), id.ToString()));

                // Also fills users by ref with the group's user IDs. The row maps users.Name to
                // Title, Password to StaffPassword and CardNo to FormattedCardID.
                DataRow row = clsSQL.Access_GetAccess_User_Group(id.ToString(), ref users).Rows[0];
                Assert.Equal(user, users);
                Assert.Equal(id, Convert.ToInt32(row["AccessID"]));
                Assert.Equal(user, row["UserCode"].ToString());
                Assert.Equal("Ann", row["Title"].ToString());
                Assert.Equal("pw", row["StaffPassword"].ToString());
                Assert.Equal("C1", row["FormattedCardID"].ToString());
                // No active flag is inserted for the user, yet the row reads as an active card.
                Assert.True(Convert.ToBoolean(row["CardIsActive"]));

                // The back door's DoorPassageTZ of '1' makes the device count as always open.
                // Setting it to '0' on the next line turns that off.
                Assert.True(clsSQL.Access_CheckDevice_BackDoorAlwaysOpen(id.ToString()));
                Run("UPDATE door SET DoorPassageTZ = '0' WHERE DoorID = @id + 1", p);
                Assert.False(clsSQL.Access_CheckDevice_BackDoorAlwaysOpen(id.ToString()));
            }
            finally
            {
                // Deletes the link rows before the doors, group, time set and user they point to.
                // Each delete runs even if an assertion failed.
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE AccessGroupID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_door WHERE AccessGroupID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DeviceID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup WHERE AccessGroupID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM timeset WHERE TimeSetID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
            }
        }
    }
}
