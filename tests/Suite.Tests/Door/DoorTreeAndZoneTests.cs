/*
 * Drives the door module's data calls the way its tree, panels, wizards and visual map use them,
 * against a live database. The constructor points the shared static SystemSettings at that
 * database. The Collection attribute runs these tests one after another with other classes in the
 * same collection, since they share those settings. Each test seeds its own rows, using a random
 * name suffix or a fixed high ID, and asserts what a screen would read back. It then deletes those
 * rows in a finally block. Two helpers build and remove the rows a zone panel needs, and DoorLog
 * rebuilds a door's merged event grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.Door.zone;
using Xunit;

namespace Suite.Tests.Door
{
    /// <summary>The door tree's nodes and reads, the door picker of the visual map, and adding a zone (against the MariaDB that .ci/db starts).</summary>
    [Collection("SystemSettings")]
    public class DoorTreeAndZoneTests
    {
        /// <summary>
        /// This is the same connection the time zone tests use; the constructor assigns it.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// xUnit creates a new instance for every test, so this runs before each one and resets
        /// static settings that another class in the collection may have changed.
        /// </summary>
        public DoorTreeAndZoneTests()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
        }

        [Fact]
        public void ASelectedDoorOffersRemoveAndAddDeviceUntilItHasAMasterDevice()
        {
            // The second argument is the door group ID (0 here), and "1" is the door type, which
            // later tests read back as doorType.
            long door = clsFuncs.InsertNewDoor("R" + Guid.NewGuid().ToString("N").Substring(0, 8), 0, "1");
            var p = new Dictionary<string, object> { ["@door"] = door };
            try
            {
                // A new door with nothing linked can be removed and still offers Add Device.
                Assert.True(clsFuncs.IsDoorAbleToRemove(door.ToString()));
                Assert.True(clsFuncs.IsDoorAvailableAddDevice(door.ToString()));
                // DeviceTree.AddDeviceToDoor
                Assert.True(clsFuncs.AddDeviceToDoor(door.ToString(), "1"));
                // Once any device is linked, the door no longer offers Add Device.
                Assert.False(clsFuncs.IsDoorAvailableAddDevice(door.ToString()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
            }
        }

        [Fact]
        public void ADoorTheAccessControlWizardSavedWithNoDeviceTakesADeviceLater()
        {
            long door = clsFuncs.InsertNewDoor("W" + Guid.NewGuid().ToString("N").Substring(0, 8), 0, "1");
            try
            {
                // wSetupWizard.Access_Control's Done on a row left at its defaults ("-1": no entry or exit device).
                Assert.True(clsFuncs.UpdateDoorSimpleAccessControlSettings(door.ToString(), "-1", "-1", "No Sensor", "8", "10", ""));
                // With "-1" meaning no device, the door still offers Add Device, and its entry
                // device reads back as "0", not "-1".
                Assert.True(clsFuncs.IsDoorAvailableAddDevice(door.ToString()));
                Assert.Equal("0", clsFuncs.GetDoorFullAccessAndEntryDevice(door.ToString()).Rows[0]["IIDEntryDevice"].ToString());
            }
            finally
            {
                clsFuncs.RemoveDoorByID(door.ToString());
            }
        }

        [Fact]
        public void ADoorTheAccessControlWizardSavedWithASensorAndNoExitDeviceGetsNoSlaveReader()
        {
            // A fixed ID lets the wizard call below name the door as a string, and the cleanup
            // deletes by the same ID.
            var p = new Dictionary<string, object> { ["@door"] = 1650001 };
            try
            {
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DoorType) VALUES (@door, 'W1650001', '1')", p));
                // wSetupWizard.Access_Control's Done on a row with a normally open sensor and no exit device ("-1"): its reader name is the blank "-1" item's plus " (Auto)".
                Assert.True(clsFuncs.UpdateDoorSimpleAccessControlSettings("1650001", "-1", "-1", "2", "8", "10", " (Auto)"));
                // A normally open sensor with no exit device must add no slave reader under the
                // door; the cleanup still clears doorslavereader in case one was added.
                Assert.False(clsFuncs.IsSlaveReaderExistUnderDoor("1650001"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM doorslavereader WHERE DoorID = @door", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
            }
        }

        [Fact]
        public void TheRibbonsRemoveDeviceOnADoorsDeviceTakesItOffTheDoor()
        {
            string name = "V" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long door = clsFuncs.InsertNewDoor(name, 0, "1");
            var p = new Dictionary<string, object> { ["@door"] = door, ["@name"] = name };
            // The device row is inserted with only its random name, so its generated DeviceID can
            // be fetched back by that name.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceName) VALUES (@name)", p);
            // DeviceTree.AddDeviceToDoor
            clsFuncs.AddDeviceToDoor(door.ToString(), clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE DeviceName = @name", p));
            try
            {
                // MainWindow.TreeNodeBar case "33" on the device node under its door ("door"): a plain door, so Remove Device is on;
                // RemoveDeviceFromDoor then takes the device off the door the tree reads
                string device = Assert.Single(clsFuncs.GetAllDeviceUnderDoor_TreeView(door.ToString()).Rows.Cast<DataRow>())["DeviceID"].ToString();
                // Remove Device is on for a plain door, so the door must be neither a controller
                // door nor a keylock door.
                Assert.False(clsFuncs.IsControllerDoor(door.ToString()) || clsFuncs.IsKeylockDoor(door.ToString()));
                Assert.True(clsFuncs.RemoveDeviceFromDoor(door.ToString(), device));
                // The same tree read now returns no rows, so the door node shows no device under
                // it.
                Assert.Empty(clsFuncs.GetAllDeviceUnderDoor_TreeView(door.ToString()).Rows);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
                // The device is deleted by name because its generated ID was only ever read
                // through a query.
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceName = @name", p);
            }
        }

        [Fact]
        public void TheDoorsDevicePickerOffersAFreeTerminalAndNotOneAddedToADoor()
        {
            string name = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long door = clsFuncs.InsertNewDoor(name, 0, "1");
            var p = new Dictionary<string, object> { ["@door"] = door, ["@name"] = name };
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceName) VALUES (@name)", p);
            try
            {
                // DeviceTree.DisabledAddedDevice disables a node whose IsIDLink (Tag[5]) is not empty; AddDeviceToDoor adds the ticked one.
                Func<DataRow> row = () => Assert.Single(AppLib.Data.Function.GetAllStandAloneDevice().Select("DeviceName = '" + name + "'"));
                // An unlinked device has an empty IsIDLink, so DisabledAddedDevice leaves its
                // picker node enabled.
                Assert.Equal("", row()[clsConst.Field_IsIDLink].ToString());
                Assert.True(clsFuncs.AddDeviceToDoor(door.ToString(), row()[clsConst.Field_DeviceID].ToString()));
                // After linking, IsIDLink holds the door's ID, so the picker disables that node.
                Assert.Equal(door.ToString(), row()[clsConst.Field_IsIDLink].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceName = @name", p);
            }
        }

        [Fact]
        public void ASlaveReaderIsBuiltUnderItsDoorAndRemovedByItsNodesName()
        {
            long door = clsFuncs.InsertNewDoor("P" + Guid.NewGuid().ToString("N").Substring(0, 8), 0, "1");
            var p = new Dictionary<string, object> { ["@door"] = door };
            try
            {
                // DeviceTree adds the reader; the door tree builds its node from ReaderID and ReaderName; RemoveDeviceFromDoor removes it by the node's name (Tag[1]).
                long reader = clsFuncs.AddSlaveReaderToDoor(door.ToString(), "Gate");
                DataRow row = Assert.Single(clsFuncs.GetAllSlaveReaderUnderDoor(door.ToString()).Rows.Cast<DataRow>());
                Assert.Equal(new[] { reader.ToString(), "Gate" }, new[] { row["ReaderID"].ToString(), row["ReaderName"].ToString() });
                Assert.True(clsFuncs.RemoveSlaveReader(door.ToString(), row["ReaderName"].ToString()));
                // This turns false only if the named reader was the door's only one, and the test
                // added just that one.
                Assert.False(clsFuncs.IsSlaveReaderExistUnderDoor(door.ToString()));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM doorslavereader WHERE DoorID = @door", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
            }
        }

        [Fact]
        public void ADoorsCameraIsReadAsTheTreeLoadsIt()
        {
            string name = "D" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long door = clsFuncs.InsertNewDoor(name, 0, "1");
            try
            {
                // The camera is tied to the door by its ID, and its given name comes back both as
                // Cam_Name and as Cam_Note.
                long camera = clsFuncs.InsertCamera_Milestone(name + "cam", door.ToString());
                using (DataTable dt = clsFuncs.GetAllCamera_TreeView())
                {
                    // The filter keeps only enabled cameras on this door, so a new camera must be
                    // stored as enabled for the single match to hold.
                    DataRow[] rows = dt.Select("Door_ID = " + door + " AND Enabled = 1");
                    Assert.Single(rows);
                    Assert.Equal(camera.ToString(), rows[0]["Cam_ID"].ToString());
                    Assert.Equal(name + "cam", rows[0]["Cam_Name"].ToString());
                    Assert.Equal(name + "cam", rows[0]["Cam_Note"].ToString());
                    // Server_indx is checked only for being non-zero, not for a particular value.
                    Assert.NotEqual("0", rows[0]["Server_indx"].ToString());
                }
                // Selecting the camera node (its ID) shows and saves that camera in pnlCamera; the map asks the door.
                Assert.True(clsFuncs.UpdateCameraDescription(camera.ToString(), "lobby"));
                Assert.Equal("lobby", clsFuncs.GetAllCameraInfo(camera.ToString()).Rows[0]["Description"].ToString());
                // GetAllCameraInfo and GetCameraDescription must agree on the one stored
                // Description.
                Assert.Equal("lobby", clsFuncs.GetCameraDescription(camera.ToString()));
                // A linked camera makes the door report CCTV, which is what the map asks.
                Assert.True(clsFuncs.IsDoorHasCCTV(door.ToString()));
            }
            finally
            {
                // Cameras are deleted by doorid, so the cleanup needs no camera ID.
                clsCommon.SQLUpdateCommand("DELETE FROM camera WHERE doorid = @door", new Dictionary<string, object> { ["@door"] = door });
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", new Dictionary<string, object> { ["@door"] = door });
            }
        }

        [Fact]
        public void TheDoorPickerFindsADoorUnderItsNestedGroup()
        {
            string name = "G" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The top group passes parent "0", and the subgroup passes the top group's ID as its
            // parent.
            long top = clsFuncs.InsertNewDoorGroup(name, "0", 0);
            long sub = clsFuncs.InsertNewDoorGroup(name + "s", top.ToString(), 1);
            long door = clsFuncs.InsertNewDoor(name + "d", sub, "1");
            try
            {
                using (DataTable doors = clsFuncs.GetAllDoor())
                using (DataTable groups = clsFuncs.GetAllDoorGroup())
                using (DataSet ds = new DataSet())
                {
                    // The groups table must belong to a DataSet before a relation between its own
                    // columns can be added.
                    ds.Tables.Add(groups);
                    // The self-relation links each group's doorGroupID to its children's ParentID,
                    // and adding it builds a constraint that needs every non-null ParentID to
                    // match an existing group.
                    ds.Relations.Add("ParentChild", ds.Tables[0].Columns["doorGroupID"], ds.Tables[0].Columns["ParentID"]);
                    DataRow topRow = groups.Select("doorGroupID = " + top)[0];
                    // The top group is stored with parent "0" but must read back with a null
                    // ParentID, so it counts as a root and breaks no constraint.
                    Assert.True(topRow.IsNull("ParentID"));
                    DataRow subRow = Assert.Single(topRow.GetChildRows("ParentChild"));
                    Assert.Equal(name + "s", subRow["doorGroupname"].ToString());
                    // The door is found by its group's ID, the way the picker hangs doors under
                    // group rows.
                    DataRow doorRow = Assert.Single(doors.Select("doorgroupID = " + subRow["doorGroupID"]));
                    Assert.Equal(door.ToString(), doorRow["doorID"].ToString());
                    Assert.Equal(name + "d", doorRow["doorName"].ToString());
                    Assert.Equal("1", doorRow["doorType"].ToString());
                    // A door given no icon reads back an empty IconPath; a null would also print
                    // as empty here.
                    Assert.Equal(string.Empty, doorRow["IconPath"].ToString());
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", new Dictionary<string, object> { ["@door"] = door });
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE DoorGroupID IN (@top, @sub)", new Dictionary<string, object> { ["@top"] = top, ["@sub"] = sub });
            }
        }

        [Fact]
        public void TheDoorGroupPanelWalksAGroupsSubgroupsToTheirDoorsAndDevices()
        {
            string name = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long top = clsFuncs.InsertNewDoorGroup(name, "0", 0);
            long sub = clsFuncs.InsertNewDoorGroup(name + "s", top.ToString(), 1);
            long door = clsFuncs.InsertNewDoor(name + "d", sub, "1");
            var p = new Dictionary<string, object> { ["@name"] = name, ["@door"] = door, ["@top"] = top, ["@sub"] = sub };
            // The device gets model F18 so the read-back can check modelname.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceName, Model) VALUES (@name, 'F18')", p);
            // DeviceTree.AddDeviceToDoor
            clsFuncs.AddDeviceToDoor(door.ToString(), clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE DeviceName = @name", p));
            // LockOpenDuration is set directly so the grid's LockOpenDurationID has a known value
            // of "5".
            clsCommon.SQLUpdateCommand("UPDATE door SET LockOpenDuration = '5' WHERE DoorID = @door", p);
            try
            {
                // Passing true asks for the reads with FKIdDoorGroup, id and device columns, which
                // the panel follows from group to door to device.
                using (DataTable groups = clsFuncs.GetAllDoorGroup(true))
                using (DataTable doors = clsFuncs.GetGridViewDoor(true))
                using (DataTable devices = clsFuncs.GetAllDoorDevice())
                {
                    // Only the subgroup has the top group as its FKIdDoorGroup, so exactly one row
                    // comes back.
                    DataRow subRow = Assert.Single(groups.Select("FKIdDoorGroup=" + top));
                    // The door grid holds more than one DoorModel, so the filter keeps the door
                    // row; its device column is the key that device rows name in FKIdDoor.
                    DataRow doorRow = doors.Select("FKIdDoorGroup=" + subRow["id"] + " AND DoorModel = 'Door'")[0];
                    Assert.Equal("5", doorRow["LockOpenDurationID"].ToString());
                    // Together with FKIdAccessEvent=28, the door's key leaves exactly one device
                    // row.
                    DataRow deviceRow = Assert.Single(devices.Select("FKIdDoor=" + doorRow["device"] + " and FKIdAccessEvent=28"));
                    Assert.Equal("F18", deviceRow["modelname"].ToString());
                    // The code column carries the device's name.
                    Assert.Equal(name, deviceRow["code"].ToString());
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceName = @name", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE DoorGroupID IN (@top, @sub)", p);
            }
        }

        [Fact]
        public void AHolidayDoorTimeZoneIsTakenForOneByTheTreeAndTheDoorPanel()
        {
            string name = "H" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The second argument sets the zone's kind: 1 reads back as Holiday, and 0 as
            // something else.
            long holiday = clsFuncs.InsertNewDoorTimezone(name, 1);
            long week = clsFuncs.InsertNewDoorTimezone(name + "w", 0);
            try
            {
                using (DataTable dt = clsFuncs.GetAllPermenantDoorOpenTimezone_TreeView())
                {
                    // The tree read returns all zones, so each test zone is picked out by its ID.
                    DataRow h = dt.Select("PermenantDoorOpenTimezone_ID = " + holiday)[0], w = dt.Select("PermenantDoorOpenTimezone_ID = " + week)[0];
                    Assert.Equal("Holiday", h["TimezoneType"].ToString());
                    Assert.Equal("Holiday", h["Basic_Holiday"].ToString());
                    Assert.NotEqual("Holiday", w["TimezoneType"].ToString());
                    Assert.Equal(name, h["TimeZoneName"].ToString());
                    // For the holiday zone, PermenantTimeZoneForStand holds that zone's own ID.
                    Assert.Equal(holiday.ToString(), h["PermenantTimeZoneForStand"].ToString());
                    // The name is checked under TimeZoneName for the holiday row and under name
                    // for the weekly row.
                    Assert.Equal(name + "w", w["name"].ToString());
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM permenantdooropentimezone WHERE PermenantDoorOpenTimezone_ID IN (@h, @w)", new Dictionary<string, object> { ["@h"] = holiday, ["@w"] = week });
            }
        }

        [Fact]
        public void AZoneAddedOnATypeBranchOrThroughTheWindowIsListedUnderThatBranch()
        {
            // The anti-passback branch carries zone type "1" in Tag[4] (DeviceManagement.LoadTree); ZoneAddZone reads it by name,
            // wAddZone finds that branch by the ID of the name it offers.
            Assert.Equal("1", clsFuncs.GetZoneTypeIDByZoneTypeName("1"));
            // The name "1" comes back unchanged, since it is already the type ID, while
            // "Antipassback" maps to ZONE_TYPE.AP.
            Assert.Equal(clsConst.ZONE_TYPE.AP, clsFuncs.GetZoneTypeIDByZoneTypeName("Antipassback"));
            string name = "Z" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The zone's type is resolved from the branch's "1", as ZoneAddZone does.
            long zone = clsFuncs.InsertNewZone(name, clsFuncs.GetZoneTypeIDByZoneTypeName("1"));
            var p = new Dictionary<string, object> { ["@zone"] = zone, ["@name"] = name };
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceName) VALUES (@name)", p);
            // The raw device's generated ID is fetched back by its random name.
            string deviceID = clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE DeviceName = @name", p);
            try
            {
                // wZoneAddDevice: the zone's type by its ID, then the device into the zone.
                string zoneTypeID = clsFuncs.GetZoneTypeIDByZoneID(zone.ToString());
                // The zone's devices get their remove menu by this type (wZoneAddDevice's "1", DeviceManagement.ZoneNodes's ZONE_TYPE.AP).
                Assert.Equal(clsConst.ZONE_TYPE.AP, zoneTypeID);
                // DeviceManagement.GetAddNewZoneName checks a new name against column 0 of the type's stored zones.
                Assert.Contains(name, clsFuncs.GetAllZoneNameByZoneType(clsFuncs.GetZoneTypeIDByZoneTypeName("1")).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                Assert.True(clsFuncs.IsDeviceAllowAddIntoZone(zone.ToString(), zoneTypeID, deviceID));
                Assert.True(clsFuncs.AddDeviceToZone(zone.ToString(), deviceID));
                // The lookup goes by name within type "1" and returns an int, so the long zone ID
                // is cast to compare.
                Assert.Equal((int)zone, clsFuncs.GetZoneIDByZoneName(name, "1"));
                using (DataTable zones = clsFuncs.GetAllZone())
                using (DataTable zoneDevices = clsFuncs.GetAllZoneDevice())
                {
                    // The filter is built from two constants around the type ID "1"; other type-1
                    // zones may exist, so Assert.Single's predicate narrows the rows to this name.
                    DataRow row = Assert.Single(zones.Select(clsConst.SQL_QUERY_ZONE_BYZONEUSAGETYPEID + "1" + clsConst.SQL_QUERY_ZONE_BYZONEORDERBYZONENAME), r => r[clsConst.SQL_INDEX_ZONE_ZONENAME].ToString() == name);
                    Assert.Equal(zone.ToString(), row[clsConst.SQL_INDEX_ZONE_ID].ToString());
                    // The zone-device filter appends the zone ID to a constant prefix.
                    DataRow device = Assert.Single(zoneDevices.Select(clsConst.SQL_QUERY_ZONEDEVICE_BYZONEID + zone));
                    Assert.Equal(name, device[clsConst.SQL_INDEX_ZONEDEVICE_DEVICENAME].ToString());
                }
            }
            finally
            {
                // The link row goes first, then the device and the zone it refers to.
                clsCommon.SQLUpdateCommand("DELETE FROM zonedevice WHERE ZoneID = @zone", p);
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceName = @name", p);
                clsCommon.SQLUpdateCommand("DELETE FROM zone WHERE ZoneID = @zone", p);
            }
        }

        [Fact]
        public void TheDoorPanelReadsBackWhatItsSaveWrote()
        {
            long door = clsFuncs.InsertNewDoor("S" + Guid.NewGuid().ToString("N").Substring(0, 8), 0, "1");
            try
            {
                // pnlDoor_Save writes by clsConst.Client_Door; pnlDoor.LoadDetails's tabs read these names.
                Assert.True(clsFuncs.UpdateDoorSettingsByID(door.ToString(), clsConst.Client_Door.EmergencyDoor.ToString(), clsConst.Yes));
                Assert.True(clsFuncs.UpdateDoorSettingsByID(door.ToString(), clsConst.Client_Door.LockOpenDuration.ToString(), "7"));
                Assert.True(clsFuncs.UpdateDoorSettingsByID(door.ToString(), clsConst.Client_Door.IIDEntryDevice.ToString(), "3"));
                // The standalone tab's keep-open and holiday time zones.
                Assert.True(clsFuncs.UpdateDoorSettingsByID(door.ToString(), clsConst.Client_Door.DoorPassageTZ.ToString(), "2"));
                Assert.True(clsFuncs.UpdateDoorSettingsByID(door.ToString(), clsConst.Client_Door.DoorPsgHolidayTZ.ToString(), "4"));
                using (DataTable dt = clsFuncs.GetDoorSettings(door.ToString()))
                {
                    Assert.Equal(1, dt.Rows.Count);
                    DataRow row = dt.Rows[0];
                    // The DoorPassageTZ save reads back under DoorTcKeepOpenTZ, so the save and
                    // the load use different names for one value.
                    Assert.Equal(new[] { "2", "4", "1" }, new[] { row["DoorTcKeepOpenTZ"].ToString(), row["DoorPsgHolidayTZ"].ToString(), row["EmergencyDoor"].ToString() });
                    Assert.Equal("1", row["DoorIfTempEgress"].ToString());
                    Assert.Equal("1", row["isEmergency"].ToString());
                    // One LockOpenDuration save shows in both RelayLockOpenDuration and openDelay,
                    // and the IIDEntryDevice save reads back as DoorSensorDevice.
                    Assert.Equal("7", row["RelayLockOpenDuration"].ToString());
                    Assert.Equal("7", row["openDelay"].ToString());
                    Assert.Equal("3", row["DoorSensorDevice"].ToString());
                    // These columns are checked only for existence, so the panel's tabs can read
                    // them without a missing-column error.
                    foreach (string name in new[] { "AlarmWarningDelay", "DoorDuressPwd", "DoorEmergencyPwd", "DoorIfReverseLock", "DoorPassageHolidayGrp", "DoorSensorType", "DoorTcKeepOpenTZ",
                        "IsVirtualDoor", "NormalDevice", "RetryTimes", "DoorDuressDI_1", "DoorDuressDI_2", "DoorDuressDI_3", "doorInOutMode", "downloadLockDelayTimezone", "duressPassword", "openDoorPassword", "sensorSignal" })
                        Assert.True(dt.Columns.Contains(name), name);
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", new Dictionary<string, object> { ["@door"] = door });
            }
        }

        [Fact]
        public void EachDoorTabsSensorTypeIsReadBackAsItsSaveStoredIt()
        {
            // @v equals @c, so the controller door's DeviceID points at the device marked with
            // ControllerFlag '1'.
            var p = new Dictionary<string, object> { ["@c"] = 991001, ["@s"] = 991002, ["@a"] = 991003, ["@v"] = 991001 };
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, ControllerFlag) VALUES (@v, 'C991001', '1')", p);
            // One insert makes three doors: a controller door on that device, a standalone door on
            // device 0, and a door with a non-empty AdmsID.
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DeviceID, AdmsID) VALUES (@c, 'C991001', @v, ''), (@s, 'S991002', 0, ''), (@a, 'A991003', 0, 'a1')", p);
            try
            {
                // pnlDoor_Save stores Normal Close: a controller door its box's index 2, a standalone door GetStandDoorSensorType's "3";
                // the ADMS tab Normal Open as index 1. pnlDoor.LoadDetails reads DoorSensorType ("1" / "02") and sensorSignal ("NO").
                Assert.True(clsFuncs.UpdateDoorSettingsByID("991001", clsConst.Client_Door.DoorSensor.ToString(), "2"));
                Assert.True(clsFuncs.UpdateDoorSettingsByID("991002", clsConst.Client_Door.DoorSensor.ToString(), "3"));
                Assert.True(clsFuncs.UpdateDoorSettingsByID("991003", clsConst.Client_Door.DoorSensor.ToString(), "1"));
                // These checks confirm the first and third saves went down the controller and ADMS
                // paths.
                Assert.True(clsFuncs.IsControllerDoor("991001") && clsFuncs.IsAdmsDoor("991003"));
                // Traced through the saves: controller "2" reads as "1", standalone "3" reads as
                // "02", and the ADMS "1" reads as sensorSignal "NO".
                Assert.Equal(new[] { "1", "02", "NO" }, new[] { clsFuncs.GetDoorSettings("991001").Rows[0]["DoorSensorType"].ToString(),
                    clsFuncs.GetDoorSettings("991002").Rows[0]["DoorSensorType"].ToString(), clsFuncs.GetDoorSettings("991003").Rows[0]["sensorSignal"].ToString() });
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID IN (@c, @s, @a)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @v", p);
            }
        }

        [Fact]
        public void AControllerDoorsTickedCloseAndReverseIsReadBackTicked()
        {
            var p = new Dictionary<string, object> { ["@d"] = 1170101 };
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, AdmsID) VALUES (@d, 'C1170101', '')", p);
            try
            {
                // pnlDoor_Save stores a ticked close-and-reverse as clsConst.NumMax, an unticked one as IntZeroStr; pnlDoor.LoadDetails ticks it on DoorIfReverseLock "1".
                Assert.True(clsFuncs.UpdateDoorSettingsByID("1170101", clsConst.Client_Door.CloseAndReverseAlarm.ToString(), clsConst.NumMax));
                // NumMax reads back as "1", the value LoadDetails ticks on.
                Assert.Equal("1", clsFuncs.GetDoorSettings("1170101").Rows[0]["DoorIfReverseLock"].ToString());
                Assert.True(clsFuncs.UpdateDoorSettingsByID("1170101", clsConst.Client_Door.CloseAndReverseAlarm.ToString(), clsConst.IntZeroStr));
                // IntZeroStr reads back as "0", which leaves the box unticked.
                Assert.Equal("0", clsFuncs.GetDoorSettings("1170101").Rows[0]["DoorIfReverseLock"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @d", p);
            }
        }

        [Fact]
        public void EachDoorTabsVerifyModeIsReadBackAsTheCodeOfTheItemItsSaveStoredItFrom()
        {
            var p = new Dictionary<string, object> { ["@c"] = 1170102, ["@a"] = 1170103 };
            // The second door's non-empty AdmsID makes it the ADMS door, so one VerifyMode save is
            // stored two ways.
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, AdmsID) VALUES (@c, 'C1170102', ''), (@a, 'A1170103', 'a1')", p);
            try
            {
                // GetVerifyMode: the controller tab's item 2 (Card or FP) as "FP&Password", the ADMS tab's item 4 (Card) as "4";
                // SetVerifyMode selects them for the controller's code "4" (VerifyModeCode) and the ADMS code "196802" (doorInOutMode).
                Assert.True(clsFuncs.UpdateDoorSettingsByID("1170102", clsConst.Client_Door.VerifyMode.ToString(), "FP&Password"));
                Assert.True(clsFuncs.UpdateDoorSettingsByID("1170103", clsConst.Client_Door.VerifyMode.ToString(), "4"));
                // The text "FP&Password" reads back as code "4", and the ADMS value "4" reads back
                // as doorInOutMode "196802".
                Assert.Equal("4", clsFuncs.GetDoorSettings("1170102").Rows[0]["VerifyModeCode"].ToString());
                Assert.Equal("196802", clsFuncs.GetDoorSettings("1170103").Rows[0]["doorInOutMode"].ToString());
                // The save compares against the stored text, which stays as it stored it.
                Assert.Equal("FP&Password", clsFuncs.GetDoorSettings("1170102").Rows[0]["VerifyMode"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID IN (@c, @a)", p);
            }
        }

        [Fact]
        public void AMapsSavedBackgroundAndPlacedDoorAreReadBackByTheMapScreen()
        {
            string name = "M" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A visual map's ID comes back as an int, while door IDs are long.
            int map = clsFuncs.InsertNewVisualMap(name);
            long door = clsFuncs.InsertNewDoor(name, 0, "1");
            byte[] image;
            // A 30 by 20 image is drawn in memory so the stored width and height can be checked.
            using (var bitmap = new System.Drawing.Bitmap(30, 20))
            using (var ms = new System.IO.MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                image = ms.ToArray();
            }
            var p = new Dictionary<string, object> { ["@map"] = map, ["@door"] = door };
            try
            {
                // pnlMap's Apply: UploadImageToServer, then UpdateMap_DoorBackground with the canvas's places.
                Assert.True(clsFuncs.UploadVisualImageToDB(map, image, ".jpg"));
                Assert.True(clsFuncs.InsertDoorToVisualMap(map.ToString(), door.ToString(), "40.5", "12", "40", "40"));
                using (DataTable dt = clsFuncs.GetVisualMapInfoFromDB(map.ToString()))
                {
                    // Both visualMapBackgroundBase64 and ImageFile must hold the base64 of the
                    // uploaded bytes.
                    Assert.Equal(Convert.ToBase64String(image), dt.Rows[0]["visualMapBackgroundBase64"].ToString());
                    Assert.Equal(Convert.ToBase64String(image), dt.Rows[0]["ImageFile"].ToString());
                    Assert.Equal("30", dt.Rows[0]["visualMapImageWidth"].ToString());
                    Assert.Equal("20", dt.Rows[0]["visualMapImageHeight"].ToString());
                }
                using (DataTable dt = clsFuncs.GetAllDoorDetailsUnderVisualMap(map.ToString()))
                {
                    DataRow row = dt.Rows[0];
                    Assert.Equal(door.ToString(), row["idDoor"].ToString());
                    Assert.Equal(name, row["doorName"].ToString());
                    // location_x passes through clsCommon.ToInt before the compare, so the 40.5
                    // placement is checked as 40.
                    Assert.Equal(40, clsCommon.ToInt(row["location_x"].ToString()));
                }
            }
            finally
            {
                // The placement row goes before the map and the door it references.
                clsCommon.SQLUpdateCommand("DELETE FROM visualmapdoor WHERE VisualMapID = @map", p);
                clsCommon.SQLUpdateCommand("DELETE FROM visualmap WHERE VisualMapID = @map", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
            }
        }

        [Fact]
        public void TheMapsDoorPickerOffersADoorUnlessItIsPlacedOnAnotherMap()
        {
            string name = "K" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int map = clsFuncs.InsertNewVisualMap(name);
            int other = clsFuncs.InsertNewVisualMap(name + "o");
            long door = clsFuncs.InsertNewDoor(name, 0, "1");
            var p = new Dictionary<string, object> { ["@map"] = map, ["@other"] = other, ["@door"] = door };
            try
            {
                // DoorTree.IsDoorAdded reads the door's map: 0 (on no map) or the map the picker is opened for
                // (MainWindow.selectedVisualMapID) leaves its box enabled, and a click picks a door whose box is enabled;
                // a door on another map has its box disabled.
                Assert.Equal(0, clsFuncs.GetVisualMapIDByDoorID(door.ToString()));
                // Placing the door on the other map makes its map ID that map's, so a picker
                // opened for the first map would disable its box.
                Assert.True(clsFuncs.InsertDoorToVisualMap(other.ToString(), door.ToString(), "1", "1", "40", "40"));
                Assert.Equal(other, clsFuncs.GetVisualMapIDByDoorID(door.ToString()));
            }
            finally
            {
                // Placements are deleted by door, which covers whichever map the door ended up on.
                clsCommon.SQLUpdateCommand("DELETE FROM visualmapdoor WHERE iddoor = @door", p);
                clsCommon.SQLUpdateCommand("DELETE FROM visualmap WHERE VisualMapID IN (@map, @other)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
            }
        }

        // A user (numeric ID, as the first-card panel's Convert(UserID) asks), its department, a door on a device and a time set.
        private static string[] AddZonePanelRows(string name, Dictionary<string, object> p)
        {
            // The caller's dictionary gains @name here and @door below, and must already hold
            // @user, so RemoveZonePanelRows can delete every row with the same parameters.
            p["@name"] = name;
            clsCommon.SQLUpdateCommand("INSERT INTO department (DepartmentName) VALUES (@name)", p);
            // The user copies DepartmentID from the department just inserted under the same name,
            // so the department must go in first.
            clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, FirstName, DepartmentID) SELECT @user, @name, @name, DepartmentID FROM department WHERE DepartmentName = @name", p);
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceName) VALUES (@name)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO timeset (Name) VALUES (@name)", p);
            // The door is named with an added "d", while the department, user, device and time set
            // all use the bare name.
            long door = clsFuncs.InsertNewDoor(name + "d", 0, "1");
            p["@door"] = door;
            // DeviceTree.AddDeviceToDoor
            clsFuncs.AddDeviceToDoor(door.ToString(), clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE DeviceName = @name", p));
            // It returns the door's ID and its name, which the panels' door rows show.
            return new[] { door.ToString(), name + "d" };
        }

        private static void RemoveZonePanelRows(Dictionary<string, object> p)
        {
            foreach (string sql in new[] { "DELETE FROM users WHERE UserID = @user", "DELETE FROM department WHERE DepartmentName = @name",
                "DELETE FROM device WHERE DeviceName = @name", "DELETE FROM timeset WHERE Name = @name", "DELETE FROM door WHERE DoorID = @door" })
                clsCommon.SQLUpdateCommand(sql, p);
        }

        [Fact]
        public void TheFirstCardUnlockPanelReloadsTheTimesetDoorAndUserItsApplyWrote()
        {
            string name = "K" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The user ID is a 9 followed by seven random digits, so it stays numeric for the
            // first-card panel.
            var p = new Dictionary<string, object> { ["@user"] = "9" + new Random().Next(1000000, 9999999) };
            string[] door = AddZonePanelRows(name, p);
            // The zone is made with type "4", and its ID is kept as a string for the panel calls.
            string zone = clsFuncs.InsertNewZone(name, "4").ToString();
            try
            {
                // btnAddPersonel (all users): the user ID, name and department read under the panel's column names.
                DataRow picked = Assert.Single(clsFuncs.GetAllUserOrderByUserID().Select("UserID = '" + p["@user"] + "'"));
                // Both full name and department come back as the bare name, because the helper
                // gave both rows that name.
                string user = picked[SourceFiles.grcolItemID].ToString();
                Assert.Equal(p["@user"], user);
                Assert.Equal(name, picked[SourceFiles.grfullname].ToString());
                Assert.Equal(name, picked[SourceFiles.grgroupname].ToString());

                // StoreFirstCardUnlock: the chosen time set, the door (DeviceDoorTree's {device, door ID, door name}) and the user row's UserID.
                Assert.True(clsFuncs.RemoveZoneFirstCardUnlock(zone));
                Assert.True(clsFuncs.InsertZoneFirstCardUnlockTimeset(zone, clsFuncs.GetTimesetIDByTimesetName(name)));
                // The && skips the insert when the removal returns false, and the assert then
                // fails.
                Assert.True(clsFuncs.RemoveAllZoneFirstCardUnclockDoor(zone) && clsFuncs.InsertZoneFirstCardUnlockDoor(zone, door[0]));
                Assert.True(clsFuncs.RemoveAllZoneFirstCardUnclockUser(zone) && clsFuncs.InsertZoneFirstCardUnlockUser(zone, user));

                // LoadDefault: the time set the combo selects, users item[0..2], doors item[0] ID, item[2] device, item[1] door.
                Assert.Equal(name, clsFuncs.GetZoneFirstCardUnclockTimesetName(zone));
                Assert.Contains(clsFuncs.GetAllTimesetName().Rows.Cast<DataRow>(), r => r[0].ToString() == name);
                DataRow u = Assert.Single(clsFuncs.GetAllZoneFirstCardUser(zone).Rows.Cast<DataRow>());
                Assert.Equal(new[] { user, name, name }, new[] { u[0].ToString(), u[1].ToString(), u[2].ToString() });
                DataRow d = Assert.Single(clsFuncs.GetAllZoneFirstCardDoor(zone).Rows.Cast<DataRow>());
                // The door row comes back as ID, door name, device name, so the bare device name
                // is d[2] and the door name is d[1].
                Assert.Equal(new[] { door[0], name, door[1] }, new[] { d[0].ToString(), d[2].ToString(), d[1].ToString() });
            }
            finally
            {
                // Cleanup undoes the store steps, then the zone, and then the shared rows.
                clsFuncs.RemoveZoneFirstCardUnlock(zone);
                clsFuncs.RemoveAllZoneFirstCardUnclockDoor(zone);
                clsFuncs.RemoveAllZoneFirstCardUnclockUser(zone);
                clsFuncs.RemoveZone(zone);
                RemoveZonePanelRows(p);
            }
        }

        [Fact]
        public void TheMulticardPanelsReloadTheGroupsUsersAndTheCombinationTheirApplyWrote()
        {
            string name = "M" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Here the user ID is the random text name rather than a number.
            var p = new Dictionary<string, object> { ["@user"] = name };
            string[] door = AddZonePanelRows(name, p);
            // Group and combination IDs are kept as strings for the later calls.
            string group = clsFuncs.InsertNewZoneMulticardUserGroup(name + "g").ToString();
            string combination = clsFuncs.InsertNewZoneMulticardCombinationGroup(name + "c").ToString();
            try
            {
                // pnlZone_MulticardAddUserGroup.btnAddPersonel (all users): UserID, FirstName, Department.
                DataTable all = clsFuncs.GetAllUserOrderByUserID();
                DataRow picked = Assert.Single(all.Select("UserID = '" + name + "'"));
                // The group's members are replaced by removing them, then inserting the picked
                // user.
                Assert.True(clsFuncs.RemoveZoneMulticardUserGroup(group) && clsFuncs.InsertZoneMulticardUserGroup(group, picked["UserID"].ToString()));
                DataRow shown = Assert.Single(clsFuncs.GetZoneMulticardUserGroupByID(group).Rows.Cast<DataRow>());
                Assert.Equal(new[] { name, picked["FirstName"].ToString(), picked["Department"].ToString() },
                    new[] { shown["UserID"].ToString(), shown["FirstName"].ToString(), shown["Department"].ToString() });

                // DeviceManagement.ZoneNodes: the zone branch's group nodes take their ID (Tag[0]) and name from these columns.
                Assert.Equal(name + "g", Assert.Single(clsFuncs.GetAllZoneMulticardUserGroup().Select(clsConst.SQL_INDEX_ZONEMULTICARDGROUP_ID + " = " + group))[clsConst.SQL_INDEX_ZONEMULTICARDGROUP_NAME].ToString());
                Assert.Equal(name + "c", Assert.Single(clsFuncs.GetAllZoneMulticardCombinationGroup().Select(clsConst.SQL_INDEX_ZONEMULTICARDGROUP_ID + " = " + combination))[clsConst.SQL_INDEX_ZONEMULTICARDGROUP_NAME].ToString());

                // pnlZone_MulticardAddCombination: the group's row read as "strUserGroupName" and 2 picked; its door.
                DataRow row = Assert.Single(clsFuncs.GetAllZoneMulticardUserGroup().Select("intUserGroupID = " + group));
                Assert.Contains("strUserGroupName", row.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.True(clsFuncs.RemoveZoneMulticardCombinationGroupUser(combination) &&
                            clsFuncs.InsertZoneMulticardCombinationGroupUser(combination, row["strUserGroupName"].ToString(), 2));
                Assert.True(clsFuncs.RemoveZoneMulticardCombinationGroupDoor(combination) && clsFuncs.InsertZoneMulticardCombinationGroupDoor(combination, door[0]));

                // LoadDefault: strUserCount, strUserGroupTotal (Total Quantity) and the door row's dr[0] ID, dr[2] device, dr[1] door.
                Assert.Equal(1, clsFuncs.GetZoneMulticardUserGroupUserCount(row["intUserGroupID"].ToString()));
                Assert.Equal(2, clsFuncs.GetZoneMulticardCombinationAndUserGroupTotalUser(combination, row["intUserGroupID"].ToString()));
                DataRow d = Assert.Single(clsFuncs.GetAllZoneMulticardCombinationDoor(combination).Rows.Cast<DataRow>());
                Assert.Equal(new[] { door[0], name, door[1] }, new[] { d[0].ToString(), d[2].ToString(), d[1].ToString() });
            }
            finally
            {
                // The group and combination go before the shared rows that their links point at.
                clsFuncs.RemoveMulticardUserGroup(group);
                clsFuncs.RemoveMulticardCombinationGroup(combination);
                RemoveZonePanelRows(p);
            }
        }

        [Fact]
        public void ARefusedRenameRestoresTheNameStoredForItsNodeType()
        {
            // One ID is shared by a door group, a door and a time zone, so only the node type
            // decides which table's name comes back.
            var p = new Dictionary<string, object> { ["@id"] = 953001 };
            clsCommon.SQLUpdateCommand("INSERT INTO doorgroup (DoorGroupID, Name) VALUES (@id, 'G953001')", p);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName) VALUES (@id, 'D953001')", p);
            clsCommon.SQLUpdateCommand("INSERT INTO permenantdooropentimezone (PermenantDoorOpenTimezone_ID, Name) VALUES (@id, 'T953001')", p);
            try
            {
                // DoorManagement.Nodes's GetRenameNodeOriginalName passes the node's Tag[0] and Tag[3] as the tree writes them.
                Assert.Equal("G953001", clsFuncs.GetTreeNodeOriginalName("953001", global::Ingress.Glo.RowType.DOORGROUP));
                // A door with the same ID exists, yet DOORCYCLE still returns the time zone's
                // name.
                Assert.Equal("T953001", clsFuncs.GetTreeNodeOriginalName("953001", global::Ingress.Glo.RowType.DOORCYCLE));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE DoorGroupID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM permenantdooropentimezone WHERE PermenantDoorOpenTimezone_ID = @id", p);
            }
        }

        [Fact]
        public void ADoorNodesPanelReadsThatDoor()
        {
            // The door's ID differs from its group's, so a lookup that mixed the two would miss.
            var p = new Dictionary<string, object> { ["@g"] = 953010, ["@d"] = 953550 };
            clsCommon.SQLUpdateCommand("INSERT INTO doorgroup (DoorGroupID, Name) VALUES (@g, 'G953010')", p);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DoorGroupID) VALUES (@d, 'D953550', @g)", p);
            try
            {
                // The door node's Tag[0] (a click's selectedNodeID) is what pnlDoor.GetParentItemID gives for Tag[3] "door".
                string id = Assert.Single(clsFuncs.GetAllDoorByDoorGroup("953010").Rows.Cast<DataRow>())["DoorID"].ToString();
                Assert.Equal("D953550", Assert.Single(clsFuncs.GetDoorDetails(id).Rows.Cast<DataRow>())["DoorName"].ToString());
                // The settings read also gives exactly one row for this door.
                Assert.Single(clsFuncs.GetDoorSettings(id).Rows.Cast<DataRow>());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @d", p);
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE DoorGroupID = @g", p);
            }
        }

        /// <summary>pnlDoor.LoadGridViewLog's table: its four text columns, each read of the door's events merged in, sorted newest first and numbered.</summary>
        private static DataTable DoorLog(string door, string from, string to)
        {
            // The table starts with the four grid columns; Merge adds any other column a read
            // carries, such as UserID.
            DataTable combineDT = new DataTable();
            foreach (string c in new[] { "No", "LogDateTime", "Event", "EventDoorName" })
                combineDT.Columns.Add(c);
            var reads = new List<DataTable>();
            // A controller door has a single event read, while any other door gathers each linked
            // device's transactions, door events and status, then the door's remote events.
            if (clsFuncs.IsControllerDoor(door))
                reads.Add(clsFuncs.GetIngressusEventLogByDoor(door, from, to));
            else
            {
                foreach (DataRow device in clsFuncs.GetAllDeviceUnderDoor(door).Rows)
                {
                    reads.Add(clsFuncs.GetStandAloneTransactionByDevice(device[0].ToString(), from, to));
                    reads.Add(clsFuncs.GetStandAloneDoorEventLogByDevice(device[0].ToString(), from, to));
                    reads.Add(AppLib.Data.Function.GetStandAloneStatusByDevice(device[0].ToString(), from, to));
                }
                reads.Add(clsFuncs.GetStandAloneDoorRemoteEventLogByDoor(door, from, to));
            }
            foreach (DataTable read in reads)
                if (read.Rows.Count > 0) combineDT.Merge(read);
            // The view sorts LogDateTime as text, newest first, and ToTable copies the rows in
            // that order.
            DataTable dt = new DataView(combineDT) { Sort = "LogDateTime desc" }.ToTable();
            // Numbering after the sort makes No 1 the newest row; for example, events at 10:30 and
            // 09:15 become No 1 and No 2.
            for (int i = 0; i < dt.Rows.Count; i++)
                dt.Rows[i]["No"] = (i + 1).ToString();
            return dt;
        }

        [Fact]
        public void AStandaloneDoorsEventLogListsItsTerminalsEventsNewestFirst()
        {
            // The device and the door share one fixed ID, and the door names the device, so it is
            // a standalone door with that terminal.
            var p = new Dictionary<string, object> { ["@id"] = 1340001, ["@sn"] = "SN1340001" };
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, SerialNo) VALUES (@id, 'T1340001', @sn)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DeviceID) VALUES (@id, 'D1340001', @id)", p);
            // The door event is matched to the device by deviceid, while the transaction below is
            // matched by serial number.
            clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, deviceid, description) VALUES ('door', '2021-06-01 09:15:00', @id, 'Door opened')", p);
            clsCommon.SQLUpdateCommand("INSERT INTO devicetransactionlog (serialno, userid, logtime, description) VALUES (@sn, 'U1340001', '2021-06-01 10:30:00', 'Granted')", p);
            try
            {
                // The Event tab's Get Log for 2021-06-01 00:00 to 23:59 (one minute added to the end).
                DataTable dt = DoorLog("1340001", "2021-06-01 00:00:00", "2021-06-02 00:00:00");
                // The later transaction comes first as No 1, then the door event as No 2, both
                // under the door's name.
                Assert.Equal(new[] { "1|2021-06-01 10:30:00|Granted|D1340001", "2|2021-06-01 09:15:00|Door opened|D1340001" },
                    dt.Rows.Cast<DataRow>().Select(r => r["No"] + "|" + r["LogDateTime"] + "|" + r["Event"] + "|" + r["EventDoorName"]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM devicetransactionlog WHERE serialno = @sn", p);
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE deviceid = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @id", p);
            }
        }

        [Fact]
        public void AControllerDoorsEventLogGivesEachEventsUserID()
        {
            var p = new Dictionary<string, object> { ["@id"] = 1340002 };
            // ControllerFlag '1' on the door's device makes it a controller door, so DoorLog takes
            // the single controller read.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceID, DeviceName, SerialNo, ControllerFlag) VALUES (@id, 'C1340002', 'SN1340002', '1')", p);
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName, DeviceID) VALUES (@id, 'D1340002', @id)", p);
            clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, deviceid, description, userid) VALUES ('controller', '2021-06-02 08:00:00', @id, 'Granted', 'U1340002')", p);
            try
            {
                // The grid's User ID column (FieldName UserID) shows the row's UserID.
                DataRow row = Assert.Single(DoorLog("1340002", "2021-06-02 00:00:00", "2021-06-03 00:00:00").Rows.Cast<DataRow>());
                // UserID is not one of DoorLog's four columns; it is there because Merge brought
                // it in from the read.
                Assert.Equal("U1340002", row["UserID"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE deviceid = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @id", p);
            }
        }

        [Fact]
        public void TheSyncWindowsDoorGroupTreeShowsEachGroupWithItsDoorCount()
        {
            // A short random tag keeps these groups apart from other rows in the shared table.
            string tag = "s38x" + Guid.NewGuid().ToString("N").Substring(0, 6);
            long top = clsFuncs.InsertNewDoorGroup(tag + " top", "0", 1);
            long sub = clsFuncs.InsertNewDoorGroup(tag + " sub", top.ToString(), 2);
            // One door sits in the top group and two in the subgroup, so the top caption should
            // count 3 and the subgroup caption 2.
            long d1 = clsFuncs.InsertNewDoor(tag + " d1", top, "1");
            long d2 = clsFuncs.InsertNewDoor(tag + " d2", sub, "1");
            long d3 = clsFuncs.InsertNewDoor(tag + " d3", sub, "1");
            try
            {
                // wSyncDeviceSettings.LoadTreeView / LoadDefaultCreateDoorGroupNode (wSyncDeviceSettings.xaml.cs:266, 306-349)
                // and RecursivelyPopulate (wSyncDeviceSettings.Status.cs:141-152): each group's caption and its count of doors.
                var shown = new List<string>();
                // These reads use GroupID, Descriptions and tblPathName, not the master read's
                // column names.
                using (DataTable dTableDoor = clsSQL.Door_Get())
                using (DataTable dTable = clsFuncs.GetAllDoorGroup(isMaster: false))
                using (DataSet dSetTreeView = new DataSet())
                {
                    dSetTreeView.Tables.Add(dTable);
                    // The relation joins GroupID to the children's ParentID, so root groups must
                    // come back with a null ParentID.
                    dSetTreeView.Relations.Add("Parent/Child", dSetTreeView.Tables[0].Columns["GroupID"], dSetTreeView.Tables[0].Columns["ParentID"]);
                    foreach (DataRow rw in dSetTreeView.Tables[0].Rows)
                        if (rw.IsNull("ParentID") && rw["GroupID"].ToString() == top.ToString())
                        {
                            int own = dTableDoor.Select("GroupID = " + rw["GroupID"].ToString() + @" ").Length;
                            int below = 0;
                            // Only direct children are walked, which covers this test's two
                            // levels.
                            foreach (DataRow child in rw.GetChildRows("Parent/Child"))
                            {
                                int childOwn = dTableDoor.Select("GroupID = " + child["GroupID"]).Length;
                                shown.Add(child["Descriptions"] + " " + childOwn + " " + child["tblPathName"]);
                                below += childOwn;
                            }
                            // The top caption goes in first, after the children are summed: its
                            // own door plus its child's two gives 1 + 2 = 3.
                            shown.Insert(0, rw["Descriptions"] + " " + (own + below) + " " + rw["tblPathName"]);
                        }
                }
                // Each caption is description, count and path, and the path equals the description
                // for these groups.
                Assert.Equal(new[] { tag + " top 3 " + tag + " top", tag + " sub 2 " + tag + " sub" }, shown);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID IN (@d1, @d2, @d3)", new Dictionary<string, object> { ["@d1"] = d1, ["@d2"] = d2, ["@d3"] = d3 });
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE DoorGroupID IN (@top, @sub)", new Dictionary<string, object> { ["@top"] = top, ["@sub"] = sub });
            }
        }

        [Fact]
        public void ARemovedDoorIsNoLongerListedByItsFirstCardZoneOrMulticardCombination()
        {
            // The fixed ID serves as the door, zone and combination ID alike, which the links and
            // the cleanup both rely on.
            var p = new Dictionary<string, object> { ["@id"] = 1430001 };
            try
            {
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO door (DoorID, DoorName) VALUES (@id, 's38c Door')", p));
                Assert.True(clsFuncs.InsertZoneFirstCardUnlockDoor("1430001", "1430001"));
                Assert.True(clsFuncs.InsertZoneMulticardCombinationGroupDoor("1430001", "1430001"));

                // DoorManagement.ConfirmRemoveDoor: the door row, then its links (Tag[0], the door's ID).
                Assert.True(clsFuncs.RemoveDoorByID("1430001"));
                // The device and reader reads are made and disposed only to follow that path;
                // their rows are not checked.
                clsFuncs.GetAllDeviceUnderDoor_TreeView("1430001").Dispose();
                clsFuncs.GetAllSlaveReaderUnderDoor("1430001").Dispose();
                // The checks below expect this delete, after the door removal, to leave no
                // first-card or multicard row for the door.
                Assert.True(clsFuncs.DeleteAllDoorByDoorID_AccessGroupDoor_DoorDevice("1430001"));

                // pnlZone_FirstCardUnlock / pnlZone_MulticardAddCombination LoadDefault list the zone's and combination's doors.
                Assert.Empty(clsFuncs.GetAllZoneFirstCardDoor("1430001").Rows.Cast<DataRow>());
                Assert.Empty(clsFuncs.GetAllZoneMulticardCombinationDoor("1430001").Rows.Cast<DataRow>());
            }
            finally
            {
                // Cleanup deletes by either column, so no link row is left whichever key held it.
                clsCommon.SQLUpdateCommand("DELETE FROM zonefirstcarddoor WHERE ZoneID = @id OR DoorID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM zonemulticardcombinationdoor WHERE CombinationID = @id OR DoorID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @id", p);
            }
        }
    }
}
