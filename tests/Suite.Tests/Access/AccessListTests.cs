/*
 * Checks that AppLib's reads return the rows, column names and value types that the access screens
 * read. These are the access page's folders, the door picker's tree, the time zone panels and the
 * transfer tree. Each test makes its rows under a name with a random Guid suffix against the local
 * MySQL ingress database. It asserts on the reads by id or name and deletes what it made in
 * finally. P and UseDatabase are shared with the other Access test classes, which call them before
 * touching the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Access
{
    /// <summary>The access page's list (pnlAccess.ShowPanel) for each folder and the verify type's door picker, read as the screens read AppLib.</summary>
    [Collection("SystemSettings")]
    public class AccessListTests
    {
        internal static Dictionary<string, object> P(string name, object value) => new Dictionary<string, object> { [name] = value };

        /// <summary>
        /// Every test calls this first, since the AppLib calls take the database type and
        /// connection string from these static settings.
        /// </summary>
        internal static void UseDatabase()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void EachFolderListsItsRowsUnderTheColumnsThePanelReads()
        {
            UseDatabase();
            // Eight hex digits of a new Guid keep the name unique per run; the suffixes H, V and G
            // keep the holiday, verify and group names apart.
            string name = "AP" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int timeSet = clsSQL.Access_CreateTimeSet(name), holiday = clsSQL.Access_CreateHolidayTimeSet(name + "H");
            int verify = clsSQL.Access_CreateVerify(name + "V"), group = clsSQL.Access_CreateAccessGroup(name + "G", 0);
            try
            {
                // Gives the time set its time zones, which the Time and HolidayType reads below
                // expect.
                Assert.True(clsSQL.Access_CreateTimeZone(timeSet.ToString()));
                // The user's id and name are both the test name, and finally deletes the user by
                // that id.
                Assert.True(clsSQL.User_InsertUserInfo(name, name, "", 0, true, "0", ""));
                // Puts the new user into the new group, which makes the one group-user row checked
                // below.
                Assert.True(clsSQL.Access_CreateAccessGroup_User(group.ToString(), "", name));

                // "AccessGroup" (pnlAccess.cs:110-140)
                // (Field<int> there unboxes: the ids must come back as int.)
                DataRow g = Function.Access_GetTreeView("").Rows.Cast<DataRow>().Single(x => (int)x["access_id"] == group);
                // The group was made with department 0 and must read back 0 as an int.
                Assert.Equal(0, (int)g["dept_id"]);
                // Exactly one group-user row for this group, the user added above; the cast again
                // requires access_id to come back as int.
                Assert.Equal(1, clsSQL.Access_GetAccessGroup_User().Rows.Cast<DataRow>().Count(x => ((int)x["access_id"]).Equals(group)));
                // With group "0" only the column is checked, not any rows.
                Assert.True(Function.Access_GetDoorInfo_AccessGroup("0").Columns.Contains("device_name"));
                // "Time" (pnlAccess.cs:200-226)
                DataRow set = clsSQL.Access_GetTimeSet().Select("time_id = " + timeSet)[0];
                Assert.True(Convert.ToInt32(set["row_num"]) > 0);
                Assert.Equal(name, set["name"]);
                // Three positive integers without leading zeros joined by colons, e.g. "1:2:3"; a
                // 0 or an empty part fails.
                Assert.Matches("^[1-9][0-9]*:[1-9][0-9]*:[1-9][0-9]*$", set["time_str"].ToString());
                DataRow hol = clsSQL.Access_GetHolidayTimeZone().Select("holtimezone_id = " + holiday)[0];
                Assert.Equal(name + "H", hol["name"]);
                Assert.True(Convert.ToInt32(hol["row_num"]) > 0 && hol.Table.Columns.Contains("time_str"));
                // "HolidayType" (pnlAccess.cs:259-271)
                DataRow zone = clsSQL.Access_GetTimeZone_WithoutHolidayTZ().Select("intTS_ID = " + timeSet)[0];
                // Assert.Equal compares the two boxed values, so both columns must hold the same
                // number and the same type; an int and a long of equal value differ.
                Assert.Equal(zone["TimeZoneID"], zone["timezone_id"]);
                Assert.True(Convert.ToInt32(zone["row_num"]) > 0 && zone.Table.Columns.Contains("timezone_type"));
                // "Verify" (pnlAccess.cs:310-320)
                DataRow ver = clsSQL.Access_GetVerify().Select("verifytype_id = " + verify)[0];
                Assert.Equal(name + "V", ver["name"]);
                Assert.True(Convert.ToInt32(ver["row_num"]) > 0 && ver.Table.Columns.Contains("time_str"));
            }
            finally
            {
                // Removal runs group, user, verify type, holiday, then the time zones before their
                // time set.
                clsSQL.Access_RemoveAccessGroup(group.ToString());
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @id", P("@id", name));
                clsSQL.Access_RemoveVerifyType(verify.ToString());
                clsSQL.Access_RemoveHolidayTimeZone(holiday.ToString());
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @n", P("@n", "TS" + timeSet));
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
            }
        }

        [Fact]
        public void DoorPickerRelatesTheDoorGroupsAndFindsTheirDoors()
        {
            UseDatabase();
            string name = "DP" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // DoorManagement's adds: a door group at the top, one under it, then a door in that one.
            long top = clsFuncs.InsertNewDoorGroup(name, "0", 0);
            long sub = clsFuncs.InsertNewDoorGroup(name + "S", top.ToString(), 1);
            // The door goes into the sub group, and InsertNewDoor must return an id above 0.
            Assert.True(clsFuncs.InsertNewDoor(name, sub, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(792082)) > 0);
            try
            {
                // TreeViewDevice.GenerateTreeView (TreeViewDevice.cs:80-125)
                using (DataTable dtDoorTreeView = clsSQL.Door_Get())
                using (DataTable dtDoorGroup = clsSQL.Door_GetDoorGroup())
                {
                    DataSet ds0 = new DataSet();
                    ds0.Tables.Add(dtDoorGroup);
                    // With its default constraints, Relations.Add throws if any ParentID has no
                    // matching DoorGroupID, so the whole doorgroup table must hang together, not
                    // just the test's rows.
                    ds0.Relations.Add("NodeRelation", ds0.Tables[0].Columns["DoorGroupID"], ds0.Tables[0].Columns["ParentID"]);
                    DataRow drTop = dtDoorGroup.Select("DoorGroupName = '" + name + "'")[0];
                    // The top group was inserted with parent "0" but must read back a null
                    // ParentID, which makes it a root of the relation.
                    Assert.True(drTop.IsNull("ParentID"));
                    // Single throws unless the top group has exactly one child group.
                    DataRow drSub = drTop.GetChildRows("NodeRelation").Single();
                    // Doors are found by DoorGroup_ID, so the door must read back under its sub
                    // group's id.
                    DataRow door = dtDoorTreeView.Select("DoorGroup_ID = " + drSub["DoorGroupID"])[0];
                    Assert.Equal(name, door["DoorName"]);
                    // Compared as text; the door's AccessType must not be "8".
                    Assert.NotEqual("8", door["AccessType"].ToString());
                }
            }
            finally
            {
                // The pattern name% removes both the top group and the sub group named name plus
                // "S".
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorName = @n", P("@n", name));
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE Name LIKE @n", P("@n", name + "%"));
            }
        }

        [Fact]
        public void TimeZonePanelShowsTheZonesIDNameAndWeekTimes()
        {
            UseDatabase();
            // One "08001700" block for each of the seven days, 56 characters in all.
            string name = "TZ" + Guid.NewGuid().ToString("N").Substring(0, 8), week = string.Concat(Enumerable.Repeat("08001700", 7));
            int timeSet = clsSQL.Access_CreateTimeSet(name);
            try
            {
                Assert.True(clsSQL.Access_CreateTimeZone(timeSet.ToString()));
                // Zone1 of the new time set holds the id of a time zone that Access_CreateTimeZone
                // made, and the test works on that zone.
                string zone = clsCommon.SQLGetSingleRecord("SELECT Zone1 FROM timeset WHERE TimeSetID = @id", P("@id", timeSet));
                Assert.True(clsSQL.Access_TimeZone_UpdateTimeZone_ByTZIndex(zone, week));
                // pnlTZ.Panel_ShowPanel / Panel_PopulateDateAndTimeInformation (pnlTZ.xaml.cs:194-199, 269-275)
                Assert.Equal(zone, clsSQL.Access_GetTimeZone(zone).Rows[0]["TZID"].ToString());
                // The first four characters of WeekInfo must be the first day's "0800".
                Assert.Equal("0800", clsSQL.Access_GetTimeZone_ByTZIndex(zone).Rows[0]["WeekInfo"].ToString().Substring(0, 4));
                // pnlTimeZone (pnlTimeZone.xaml.cs:186-192)
                Assert.Equal(week, clsSQL.Access_GetTimeZone_ByTimeZoneID(zone).Rows[0]["TimeZone"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE Name = @n", P("@n", "TS" + timeSet));
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
            }
        }

        [Fact]
        public void TransferTreeListsTheAccessGroupsAndVerifyTypes()
        {
            UseDatabase();
            string name = "TT" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int group = clsSQL.Access_CreateAccessGroup(name, 0), verify = clsSQL.Access_CreateVerify(name);
            try
            {
                // winTransferAccess.PopulateAccessData / PopulateVerificationData (winTransferAccess.xaml.cs:86-101, 127-137)
                DataRow g = clsSQL.Access_Get().Select("AccessGroupID = " + group)[0];
                // Access_ID must give the group's id.
                Assert.Equal(group, Convert.ToInt32(g["Access_ID"]));
                // Remark and Rec_Status must read empty, null or DBNull, since each adds its text
                // to the name.
                Assert.Equal(name, g["Access_Name"].ToString() + g["Remark"] + g["Rec_Status"]);
                DataRow v = clsSQL.Access_GetVerify().Select("VerifyID = " + verify)[0];
                // VerType_No must give the verify type's id.
                Assert.Equal(verify.ToString(), v["VerType_No"].ToString());
                // VerType_Code must read empty, null or DBNull for the joined text to equal the
                // name.
                Assert.Equal(name, v["VerType_Name"].ToString() + v["VerType_Code"]);
            }
            finally
            {
                clsSQL.Access_RemoveAccessGroup(group.ToString());
                clsSQL.Access_RemoveVerifyType(verify.ToString());
            }
        }
    }
}
