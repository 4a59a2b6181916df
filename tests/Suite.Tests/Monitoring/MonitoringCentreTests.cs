/*
 * Checks, against the live database, what the monitoring centre window writes and reads. The tests
 * cover a remote door command logged and read back by door, the door list's status filters, the
 * mapping from a device state to a door state word, and the door-group tree of the camera picker.
 * Each test that uses the database sets the shared SystemSettings itself. Doors and groups are
 * inserted under random or high fixed IDs so the test can pick its own rows out of tables that may
 * hold others. Each test deletes its rows at the end, inside finally where it has one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
            // A random device ID keeps this run's door and log rows apart. The door is tied to it,
            // and the cleanup deletes the log row by this device ID, so the command must be stored
            // under the door's device.
            int device = new Random().Next(100000, 999999);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DeviceID) VALUES ('Centre', @device)", new Dictionary<string, object> { ["@device"] = device });
            // The new door's ID is read back as the highest DoorID on that device, since the
            // insert does not return it.
            string door = clsCommon.SQLGetSingleRecord("SELECT MAX(DoorID) FROM door WHERE DeviceID = @device", new Dictionary<string, object> { ["@device"] = device });

            Assert.True(clsFuncs.InsertDoorRemoteEventLog(7, door));

            // A window of an hour on either side of now covers the row just written, whatever time
            // the test runs.
            string from = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"), to = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");
            using (DataTable dt = clsFuncs.GetMonitoringStandAloneDoorRemoteLog(from, to, door, string.Empty))
            {
                // Reading by the door alone returns exactly one row, with the command code 7 as
                // its Event Type.
                Assert.Single(dt.Rows);
                Assert.Equal("7", dt.Rows[0]["Event Type"].ToString());
            }
            clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE deviceid = @device", new Dictionary<string, object> { ["@device"] = device });
            clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DeviceID = @device", new Dictionary<string, object> { ["@device"] = device });
        }

        [Fact]
        public void DoorListStatusTicksListTheirDoors()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // Three doors with fixed high IDs: the first has no doorstate row, and the second and
            // third have states with codes 16 and 5.
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName) VALUES (958001, 'Normal'), (958002, 'Fail'), (958003, 'Alarm')");
            clsCommon.SQLUpdateCommand("INSERT INTO doorstate (DoorID, Status, StatusCode) VALUES (958002, 'Fail', 16), (958003, 'Alarm', 5)");
            try
            {
                // The asserts show that in this table a door with no doorstate row has status 255,
                // while the other doors carry their StatusCode.
                using (DataTable doors = clsFuncs.GetAllDoor(false))
                {
                    // pnlMonitor.GetCheckFilter's text for one tick (leading " OR " dropped) or All, selected as LoadGridDoorZone does.
                    Func<string, string> listed = filter => string.Join(",", doors.Select("(" + filter + ") AND ( (1=1) )", "id")
                        .Select(r => (int)r["id"]).Where(id => id > 958000 && id < 958004));
                    // GetCheckFilter's text starts with " OR ", and Remove(0, 4) drops those four
                    // characters so the rest can be put in parentheses and joined with AND. Two
                    // ticks give "status <> 255 OR ...", which picks both doors that have a state.
                    // Rows are sorted by id, and only this test's three IDs are kept.
                    Assert.Equal("958002,958003", listed((" OR status <> 255 " + " OR not(logtype in(275,274) AND status=255)").Remove(0, 4)));
                    // "status in(16,17)" picks only the door with code 16.
                    Assert.Equal("958002", listed(" OR status in(16,17) ".Remove(0, 4)));
                    Assert.Equal("958001", listed(" OR status=255 ".Remove(0, 4)));
                    // The All case passes "(1=1)" unchanged, so none of the three doors is
                    // filtered out.
                    Assert.Equal("958001,958002,958003", listed(" (1=1) "));
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM doorstate WHERE DoorID BETWEEN 958001 AND 958003");
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID BETWEEN 958001 AND 958003");
            }
        }

        [Fact]
        public void DeviceStateGivesTheDoorState()
        {
            // With the first argument 1, the state values 1, 2 and 3 give Closed, AlarmState and
            // Open. A value outside them, here -2, gives "Unknown".
            Assert.Equal("Closed", clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, 1));
            Assert.Equal("AlarmState", clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, 2));
            Assert.Equal("Open", clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, 3));
            Assert.Equal("Unknown", clsFuncs.GetDeviceStatusDescriptionByDeviceStatus(1, -2));
        }

        [Fact]
        public void TheCameraPickersDoorTreeListsATopDoorGroupAndItsSubGroupForTheSignedInRole()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string role = SystemSettings.UserRoleDoorGroup;
            // The role's door group is static, so it is saved and then restored in finally. It is
            // set to "0" so that the role check in the walk below never hides a group because of a
            // non-zero permission.
            SystemSettings.UserRoleDoorGroup = "0";
            // A random tag makes both group names unique, so the listed names can be compared
            // exactly.
            string tag = "s38x" + Guid.NewGuid().ToString("N").Substring(0, 6);
            long top = clsFuncs.InsertNewDoorGroup(tag + " top", "0", 1);
            // The sub group gets the top group's ID as its parent. The returned IDs drive the tree
            // match and the cleanup.
            long sub = clsFuncs.InsertNewDoorGroup(tag + " sub", top.ToString(), 2);
            try
            {
                // wDoorCamera.LoadDefaultCreateDoorGroupNode (Monitoring/wDoorCamera.xaml.cs:99-139) and its
                // RecursivelyPopulate (:188): a top group, and each group under it, is listed when the door-group table
                // holds its 'Access_Door_Group' row.
                var listed = new List<string>();
                using (DataTable tree = clsFuncs.GetAllDoorGroup(false))
                using (DataSet ds = new DataSet())
                {
                    // The table is put in a DataSet so that a relation from id to parentid can be
                    // added; GetChildRows then yields the groups whose parentid is the top group's
                    // id.
                    ds.Tables.Add(tree);
                    ds.Relations.Add("ParentChild", ds.Tables[0].Columns["id"], ds.Tables[0].Columns["parentid"]);
                    foreach (DataRow row in ds.Tables[0].Rows)
                        if (row.IsNull("parentid") && row["id"].ToString() == top.ToString()
                            && !(row["permission"].ToString() != "0" && SystemSettings.UserRoleDoorGroup == "Access_Door_Group") && row["permission"].ToString() != "2")
                            using (DataTable doorGroupTable = clsFuncs.GetTable_DoorGroup())
                                if (doorGroupTable.Select("permission = 'Access_Door_Group' AND role_id IN ('" + row["id"]?.ToString() + "')").Length > 0)
                                {
                                    listed.Add(row["name"].ToString());
                                    foreach (DataRow childRow in row.GetChildRows("ParentChild"))
                                        if (doorGroupTable.Select("permission = 'Access_Door_Group' AND role_id IN ('" + childRow["id"]?.ToString() + "')").Length > 0)
                                            listed.Add(childRow["name"].ToString());
                                }
                }
                // Both names come back in order, so each new group received its
                // 'Access_Door_Group' row in the door-group table.
                Assert.Equal(new[] { tag + " top", tag + " sub" }, listed);
                // a role given only the top group (clsFuncs.SignedInRole) sees its permission row, not the sub group's
                SystemSettings.UserRoleDoorGroup = top.ToString();
                // The select asks for both IDs, and only the top one comes back once
                // UserRoleDoorGroup holds that ID.
                Assert.Equal(new[] { top.ToString() }, clsFuncs.GetTable_DoorGroup().Select("permission = 'Access_Door_Group' AND role_id IN ('" + top + "','" + sub + "')").Select(r => r["role_id"].ToString()));
            }
            finally
            {
                SystemSettings.UserRoleDoorGroup = role;
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE DoorGroupID IN (@top, @sub)", new Dictionary<string, object> { ["@top"] = top, ["@sub"] = sub });
            }
        }
    }
}
