/*
 * Tests how time sets, their time zones, holiday time zones, verify types and access groups are
 * made, renamed, linked and deleted through clsSQL and clsFuncs. Results are read back under the
 * column names that the transfer screens, the access tree and the panels use. Each test sets the
 * static SystemSettings, creates what it needs with unique names or fixed ids, and removes it in a
 * finally block. Access_CreateTimeZone gives a new time set three zones named TS plus its id, so
 * cleanup deletes zones by that name before removing the set. A week of times is a string of seven
 * eight-digit start and end pairs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Access
{
    /// <summary>Time sets as the access screens make, apply and rename them, the renames of holiday time zones and verify types, an access group's doors and users (against the MariaDB that .ci/db starts).</summary>
    [Collection("SystemSettings")]
    public class TimeSetTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// Seven copies of one pair: 56 characters, one pair per day.
        /// </summary>
        private static readonly string Week = string.Concat(System.Linq.Enumerable.Repeat("08001700", 7));

        [Fact]
        public void AppliedTimesAreReadBackAsTheTransferAndExportReadThem()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "TS" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int timeSet = clsSQL.Access_CreateTimeSet(name);
            // The holiday time zone shares the time set's base name with an h suffix, so the two
            // can be told apart.
            int holiday = clsSQL.Access_CreateHolidayTimeSet(name + "h");
            try
            {
                Assert.True(clsSQL.Access_CreateTimeZone(timeSet.ToString()));
                // Zone1 is read before the updates so the test can check that they leave it
                // unchanged.
                string zone1 = clsCommon.SQLGetSingleRecord("SELECT Zone1 FROM timeset WHERE TimeSetID = @id", new Dictionary<string, object> { ["@id"] = timeSet });

                Assert.True(clsSQL.Access_TimeSet_UpdateTimeZone_1(timeSet.ToString(), Week));
                // Replace turns every 0800 into 1800, giving a week of 18001700 pairs, which must
                // show up in the TZ2 row.
                Assert.True(clsSQL.Access_TimeSet_UpdateTimeZone_2(timeSet.ToString(), Week.Replace("0800", "1800"), 2));
                // Writing times must not change which time zone Zone1 points to.
                Assert.Equal(zone1, clsCommon.SQLGetSingleRecord("SELECT Zone1 FROM timeset WHERE TimeSetID = @id", new Dictionary<string, object> { ["@id"] = timeSet }));

                using (DataTable dt = clsSQL.Access_GetTimeZone_ByTimeSetID(timeSet.ToString()))
                {
                    // One row per zone, TZ1 to TZ3 in order; one query serves the transfer, the
                    // terminal call and the access tree, so several columns carry the same value
                    // under different names.
                    Assert.Equal(3, dt.Rows.Count);
                    Assert.Equal("TZ1", dt.Rows[0]["TMZ_Day"].ToString());
                    Assert.Equal(Week, dt.Rows[0]["TMZ_Timezone"].ToString());
                    Assert.Equal(Week, dt.Rows[0]["TimeZone"].ToString());
                    Assert.Equal(zone1, dt.Rows[0]["TZIndex"].ToString());
                    // winTransferTimeSet.Machine_Action: a terminal's SetTZInfo(TimeSetID, StandardTZ).
                    Assert.Equal(zone1, dt.Rows[0]["TimeSetID"].ToString());
                    Assert.Equal(Week, dt.Rows[0]["StandardTZ"].ToString());
                    Assert.Equal("TZ2", dt.Rows[1]["TMZ_Day"].ToString());
                    Assert.StartsWith("18001700", dt.Rows[1]["TimeZone"].ToString());
                    // The access tree's door time zone node of a new time set.
                    Assert.Equal(timeSet.ToString(), dt.Rows[0]["intTS_ID"].ToString());
                    Assert.Equal(zone1, dt.Rows[0]["intDTZ_TimeZoneID"].ToString());
                    Assert.Equal(string.Empty, dt.Rows[0]["strDRPG_Description"].ToString());
                    // A new time set's node has no door and no group yet, so both read as 0 and
                    // its description is empty.
                    Assert.Equal("0", dt.Rows[0]["intDTZ_DoorID"].ToString());
                    Assert.Equal("0", dt.Rows[0]["intGRP_ID"].ToString());
                }
                // winTransferTimeSet.TZList: the ticked time set's zones and a ticked holiday time zone in one table.
                DataTable merged = new DataTable();
                // Merge appends the holiday time zone after the time set's three rows, so row 3 is
                // the holiday's and its TimeSetID column holds the holiday id.
                merged.Merge(clsSQL.Access_GetTimeZone_ByTimeSetID(timeSet.ToString()));
                merged.Merge(clsSQL.Access_GetHolidayTimeZone_TZ(holiday.ToString()));
                Assert.Equal(holiday.ToString(), merged.Rows[3]["TimeSetID"].ToString());
                // The time set transfer's tree.
                DataRow set = clsSQL.Access_GetTimeSet().Select("TimeSetID = " + timeSet)[0];
                Assert.Equal(name, set["TimeSetName"].ToString());
                // StandardTimeZone joins three numbers with colons: first Zone1, then two positive
                // numbers without leading zeros.
                Assert.Matches("^" + zone1 + ":[1-9][0-9]*:[1-9][0-9]*$", set["StandardTimeZone"].ToString());
                using (DataTable dt = clsSQL.Access_GetTimeZone_WithoutHolidayTZ())
                    Assert.Equal(timeSet.ToString(), dt.Select("intDTZ_TimeZoneID = " + zone1)[0]["intTS_ID"].ToString());
            }
            finally
            {
                // The zones go first, by their TS-plus-id name, then the time set and the holiday
                // time zone.
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @name", new Dictionary<string, object> { ["@name"] = "TS" + timeSet });
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
                clsSQL.Access_RemoveHolidayTimeZone(holiday.ToString());
            }
        }

        [Fact]
        public void RenamesAndDescriptionsLandUnderTheNamesTheScreensPass()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int timeSet = clsSQL.Access_CreateTimeSet(name);
            int holiday = clsSQL.Access_CreateHolidayTimeSet(name + "h");
            int verify = clsSQL.Access_CreateVerify(name + "v");
            // The group is given the next user group number at creation.
            int group = clsSQL.Access_CreateAccessGroup(name, clsSQL.Access_GetUserGroup());
            try
            {
                // pnlTime's Apply.
                Assert.True(clsFuncs.Update_AccessInformation(name + "2", name, "TimeSet", "UpdateName", "Update", timeSet, "", "", "admin"));
                // The same call serves renames and descriptions: the first argument is the new
                // text and the second the old name, left empty for a description, and the later
                // arguments name the kind, the columns and the id.
                Assert.True(clsFuncs.Update_AccessInformation("night", "", "TimeSet", "UpdateDescription", "Update", timeSet, "", "", "admin"));
                // Read back by id, the set shows both the new Name and the Description.
                DataRow set = clsSQL.Access_GetTimeSet(timeSet.ToString()).Rows[0];
                Assert.Equal(name + "2", set["Name"].ToString());
                Assert.Equal("night", set["Description"].ToString());
                // The access tree's renames of a time set and an access group, and the time set's node.
                Assert.True(clsFuncs.Update_AccessInformation(name + "T", name + "2", "TimeSet", "intTS_ID", "strTS_Description", timeSet, "TimeSet", "", "TimeSet"));
                // The time set list shows the name as strTS_Description, keyed by intTS_ID.
                Assert.Equal(name + "T", clsSQL.Access_GetTimeSet().Select("intTS_ID = " + timeSet)[0]["strTS_Description"].ToString());
                Assert.True(clsFuncs.Update_AccessInformation(name + "G", name, "AccessGroup", "intGRP_ID", "strGRP_Description", group, "AccessControl Group", "", "AccessControl Group"));
                // The access group rename lands in its Name column.
                Assert.Equal(name + "G", clsSQL.Access_AccessGroup_GetSingleRecord(group.ToString(), "Name"));

                // The access tree's rename of a holiday time zone, then pnlTimeZone's save of its remarks.
                Assert.True(clsFuncs.Update_AccessInformation(name + "H", name + "h", "HolidayTimeZone", "intZone_ID", "strZone_Description", holiday, "Holiday TimeSet", "", "Holiday TimeSet"));
                // The remarks call names TimeZoneAccessInformation with TimeZoneID and Remarks,
                // and passes the holiday id.
                Assert.True(clsFuncs.Update_AccessInformation("closed", "", "TimeZoneAccessInformation", "TimeZoneID", "Remarks", holiday, "", "", "Description"));
                DataRow zone = clsSQL.Access_GetHolidayTimeZone(holiday.ToString()).Rows[0];
                Assert.Equal(name + "H", clsSQL.Access_GetHolidayTimeZone().Select("HolidayTZID = " + holiday)[0]["HolidayTZName"].ToString());
                // The rename appears under three names: HolidayTZName in the list, Description in
                // the single read and strZone_Description for the tree.
                Assert.Equal(name + "H", zone["Description"].ToString());
                Assert.Equal(name + "H", clsSQL.Access_GetHolidayTimeZone().Select("intZone_ID = " + holiday)[0]["strZone_Description"].ToString());
                // The remarks stay separate from the renamed description.
                Assert.Equal("closed", zone["Remarks"].ToString());

                // The access tree's rename of a verify type, then pnlVerify's description.
                Assert.True(clsFuncs.Update_AccessInformation(name + "V", name + "v", "Verify", "intType_ID", "strType_Name", verify, "Verify", "", "Verify"));
                // The description call passes the kind in lower case, as pnlVerify passes it.
                Assert.True(clsFuncs.Update_AccessInformation("card", "", "verify", "VerifyID", "Description", verify, "verify", "", "Keterangan"));
                Assert.Equal(name + "V", clsSQL.Access_GetVerify().Select("intType_ID = " + verify)[0]["strType_Name"].ToString());
                // CONCAT reads name and description as one value, showing that the rename and the
                // description each kept its own column.
                Assert.Equal(name + "V|card", clsCommon.SQLGetSingleRecord("SELECT CONCAT(Name, '|', Description) FROM verify WHERE VerifyID = @id", new Dictionary<string, object> { ["@id"] = verify }));
            }
            finally
            {
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
                clsSQL.Access_RemoveHolidayTimeZone(holiday.ToString());
                clsCommon.SQLUpdateCommand("DELETE FROM verify WHERE VerifyID = @id", new Dictionary<string, object> { ["@id"] = verify });
                clsSQL.Access_RemoveAccessGroup(group.ToString());
            }
        }

        [Fact]
        public void AnAccessGroupSavesTheTickedDoorsAndUsers()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "A" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int userGroup = clsSQL.Access_GetUserGroup();
            int group = clsSQL.Access_CreateAccessGroup(name, userGroup);
            long door = clsFuncs.InsertNewDoor(name, 0, "1");
            var p = new Dictionary<string, object> { ["@user"] = name, ["@door"] = door, ["@group"] = group };
            // A user is inserted for the group to tick.
            Assert.True(clsSQL.User_InsertUserInfo(name, name, "", 0, true, "0", ""));
            try
            {
                // Before any update the door is listed for the group but not selected, and the
                // group shows no doors.
                DataRow doorRow = clsSQL.Access_GetAccessGroup_DoorSelection(group.ToString()).Select("DoorID = " + door)[0];
                Assert.Equal(0, Convert.ToInt32(doorRow["Selected"]));
                Assert.Equal(0, clsSQL.Access_GetDoorDisplay(group.ToString()).Rows.Count);

                // The update calls take the full set of ticked ids for the group.
                Assert.True(clsSQL.Access_UpdateAccessGroup_Door(group.ToString(), new[] { door.ToString() }));
                Assert.True(clsSQL.Access_UpdateAccessGroup_User(group.ToString(), new[] { name }));

                // Assert.Single checks that there is exactly one row and returns it, so its
                // door_id and UserID can be compared.
                Assert.Equal(door.ToString(), Assert.Single(clsSQL.Access_GetDoorDisplay(group.ToString()).Rows.Cast<DataRow>())["door_id"].ToString());
                Assert.Equal(name, Assert.Single(clsSQL.Access_GetAccess_User(group.ToString()).Rows.Cast<DataRow>())["UserID"].ToString());
                // The user selection marks the saved user with Selected 1.
                Assert.Equal(1, Convert.ToInt32(clsSQL.Access_GetAccessGroup_UserSelection(group.ToString()).Select("UserID = '" + name + "'")[0]["Selected"]));

                // The user group winRemoveAccessUser sets the remaining users in.
                Assert.Equal(userGroup, clsSQL.Access_GetUserGroup(group));

                // An empty array removes every door of the group.
                Assert.True(clsSQL.Access_UpdateAccessGroup_Door(group.ToString(), new string[0]));
                Assert.Equal(0, clsSQL.Access_GetDoorDisplay(group.ToString()).Rows.Count);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE AccessGroupID = @group", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorID = @door", p);
                clsSQL.Access_RemoveAccessGroup(group.ToString());
            }
        }

        [Fact]
        public void AWeekStartingOnMondayReloadsEachDaysWindowIntoTheRowItWasTypedIn()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // AccessManagement.CreateTimeSet.
            string id = clsSQL.Access_CreateTimeSet("TS1210001").ToString();
            try
            {
                Assert.True(clsSQL.Access_CreateTimeZone(id));
                // pnlTime's rows from Monday: row d is weekday (1 + d) % 7, typed as that weekday's hour ("01:00" Monday .. "00:00" Sunday).
                string[] rows = Enumerable.Range(0, 7).Select(d => clsFuncs.Convert_ProperTimezone(((1 + d) % 7).ToString("00") + ":00") + "2300").ToArray();
                // InsertTimeZoneIntoTimeSet's Monday case: the Sat box, then the Sun box .. the Fri box.
                Assert.True(clsSQL.Access_TimeSet_UpdateTimeZone_1(id, rows[6] + string.Concat(rows.Take(6))));

                string stored = clsSQL.Access_GetTimeZone_ByTimeSetID(id).Rows[0]["TimeZone"].ToString();
                // The offsets describe a Monday-first week: offsets[d * 2] is where row d's start
                // sits in the stored string.
                int[] offsets = clsFuncs.TimeZone_GetTimeZoneDayOfWeek(DayOfWeek.Monday);
                // Reading four characters at each start and formatting them must give back every
                // row's typed hour in row order, so a day stored in the wrong slot would show up
                // out of place here.
                Assert.Equal("01:00 02:00 03:00 04:00 05:00 06:00 00:00", string.Join(" ", Enumerable.Range(0, 7).Select(d => clsFuncs.Convert_ProperTimeDisplay(stored.Substring(offsets[d * 2], 4)))));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @name", new Dictionary<string, object> { ["@name"] = "TS" + id });
                clsSQL.Access_RemoveTimeSet(id);
            }
        }

        [Fact]
        public void AUserTickedInAnAccessGroupLeavesTheGroupTheUserPanelShowed()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // Each create takes the number Access_GetUserGroup returns at the moment it runs.
            int first = clsSQL.Access_CreateAccessGroup("G1210002", clsSQL.Access_GetUserGroup());
            int second = clsSQL.Access_CreateAccessGroup("G1210003", clsSQL.Access_GetUserGroup());
            var p = new Dictionary<string, object> { ["@user"] = "1210002" };
            Assert.True(clsSQL.User_InsertUserInfo("1210002", "1210002", "", 0, true, "0", ""));
            try
            {
                // pnlAccessDetail's Apply in the first group, then in the second.
                Assert.True(clsSQL.Access_UpdateAccessGroup_User(first.ToString(), new[] { "1210002" }));
                // The user is saved into the second group after the first.
                Assert.True(clsSQL.Access_UpdateAccessGroup_User(second.ToString(), new[] { "1210002" }));

                // pnlUser's access group box, and the first group's panel on reopening.
                Assert.Equal(second.ToString(), clsSQL.UserInfo_GetSingleRecord("1210002", "Access"));
                Assert.Equal(0, Convert.ToInt32(clsSQL.Access_GetAccessGroup_UserSelection(first.ToString()).Select("UserID = '1210002'")[0]["Selected"]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM accessgroup_user WHERE UserID = @user", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
                clsSQL.Access_RemoveAccessGroup(first.ToString());
                clsSQL.Access_RemoveAccessGroup(second.ToString());
            }
        }

        [Fact]
        public void ANewTimeSetHasTheThreeTimeZonesTheTreeAddsAndRemoves()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string id = clsSQL.Access_CreateTimeSet("TS981001").ToString();
            try
            {
                // AccessManagement.CreateTimeSet, then AddNewAccess's door time zone nodes (RemoveAccess takes three away).
                Assert.True(clsSQL.Access_CreateTimeZone(id));
                using (DataTable dt = clsSQL.Access_GetTimeZone_ByTimeSetID(id))
                    Assert.Equal("TZ1 TZ2 TZ3", string.Join(" ", dt.Rows.Cast<DataRow>().Select(r => r["TMZ_Day"] + (r["intTS_ID"].ToString() == id ? "" : "?"))));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @name", new Dictionary<string, object> { ["@name"] = "TS" + id });
                clsSQL.Access_RemoveTimeSet(id);
            }
        }

        [Fact]
        public void ARemovedTimeSetTakesItsTimeZonesOutOfTheDoorTimeZoneList()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string id = clsSQL.Access_CreateTimeSet("TS981002").ToString();
            try
            {
                Assert.True(clsSQL.Access_CreateTimeZone(id));
                // All three zones named TS plus the id appear in the list of non-holiday zones.
                Assert.Equal(3, clsSQL.Access_GetTimeZone_WithoutHolidayTZ().Select("Name = 'TS" + id + "'").Length);
                // AccessManagement.RemoveAccess, then GenerateTimeZoneItems on the next load.
                Assert.True(clsSQL.Access_RemoveTimeSet(id));
                // After removal none of those zones is listed.
                Assert.Empty(clsSQL.Access_GetTimeZone_WithoutHolidayTZ().Select("Name = 'TS" + id + "'"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @name", new Dictionary<string, object> { ["@name"] = "TS" + id });
                // Removing again in cleanup covers a failure that happens before the removal
                // above.
                clsSQL.Access_RemoveTimeSet(id);
            }
        }

        [Fact]
        public void ATimeSetIsDeletedUnlessAGroupOrAZoneUsesIt()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string name = "D" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int unused = clsSQL.Access_CreateTimeSet(name);
            int used = clsSQL.Access_CreateTimeSet(name + "u");
            int group = clsSQL.Access_CreateAccessGroup(name, clsSQL.Access_GetUserGroup());
            // A random zone id gets the first card unlock link, so the zone check has something to
            // find.
            int zone = new Random().Next(100000, 999999);
            try
            {
                // AccessManagement's delete of a time set: refused while either check holds.
                Assert.False(clsSQL.Access_CheckTimeSetUsed_AccessGroup(unused.ToString()) || clsSQL.Access_CheckTimeSetUsed_Zone(unused.ToString()));
                Assert.True(clsSQL.Access_RemoveTimeSet(unused.ToString()));
                Assert.Empty(clsSQL.Access_GetTimeSet(unused.ToString()).Rows);

                // Giving the group the second time set makes the access group check true for it.
                Assert.True(clsSQL.Access_UpdateAccessGroup(group.ToString(), name, used.ToString()));
                Assert.True(clsSQL.Access_CheckTimeSetUsed_AccessGroup(used.ToString()));
                // Linking the zone's first card unlock to that time set makes the zone check true.
                Assert.True(clsFuncs.InsertZoneFirstCardUnlockTimeset(zone.ToString(), used.ToString()));
                Assert.True(clsSQL.Access_CheckTimeSetUsed_Zone(used.ToString()));
            }
            finally
            {
                // The zone link and the group are removed before the time sets they point to.
                clsFuncs.RemoveZoneFirstCardUnlock(zone.ToString());
                clsSQL.Access_RemoveAccessGroup(group.ToString());
                clsSQL.Access_RemoveTimeSet(unused.ToString());
                clsSQL.Access_RemoveTimeSet(used.ToString());
            }
        }
    }
}
