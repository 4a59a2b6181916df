/*
 * Runs one door open time zone through its whole life against a live database. The zone is created
 * as a holiday zone, named, given a description, shown as unused, then tied to a new door's
 * passage holiday setting so it counts as used, and finally removed. The finally block deletes the
 * door and the zone even when an assertion fails partway through.
 */
using System;
using System.Collections.Generic;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Door
{
    /// <summary>The door open time zones as the door module adds, names, uses and removes them (against the MariaDB that .ci/db starts).</summary>
    [Collection("SystemSettings")]
    public class DoorOpenTimezoneTests
    {
        /// <summary>
        /// Every clsFuncs call reads this through SystemSettings.ConnectionString, so it must be
        /// assigned before the first insert.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ATimeZoneInADoorsPassageCantBeMistakenForFreeAndIsGoneOnceRemoved()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "TZ" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long id = clsFuncs.InsertNewDoorTimezone(name, 1);
            try
            {
                Assert.True(id > 0);
                Assert.Equal(name, clsFuncs.GetDoorTimezoneNameByID(id.ToString()));
                Assert.True(clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(id.ToString(), "Description", "night"));
                // A column argument that carries extra assignment text makes the update return
                // false.
                Assert.False(clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(id.ToString(), "Name = 'x', Description", "night"));
                Assert.Equal("night", clsFuncs.GetPermenantDoorOpenTimezoneDetails(id.ToString()).Rows[0]["Description"].ToString());

                Assert.False(clsFuncs.IsDoorOpenTimezoneInUsed(id.ToString()));
                // pnlDoor_Save with the time zone picked as the door's passage holiday time zone
                long door = clsFuncs.InsertNewDoor(name, 0, "1");
                Assert.True(clsFuncs.UpdateDoorSettingsByID(door.ToString(), clsConst.Client_Door.DoorPsgHolidayTZ.ToString(), id.ToString()));
                Assert.True(clsFuncs.IsDoorOpenTimezoneInUsed(id.ToString()));

                Assert.True(clsFuncs.RemoveDoorOpenTimezone((int)id, name));
                Assert.Equal(string.Empty, clsFuncs.GetDoorTimezoneNameByID(id.ToString()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorName = @name", new Dictionary<string, object> { ["@name"] = name });
                clsCommon.SQLUpdateCommand("DELETE FROM permenantdooropentimezone WHERE PermenantDoorOpenTimezone_ID = @id", new Dictionary<string, object> { ["@id"] = id });
            }
        }
    }
}
