/*
 * Checks that the reads the user screens make through AppLib return what those screens use,
 * against a live database. Each test creates its own rows, calls clsSQL and clsFuncs in the order
 * the screen would, asserts on the returned columns, and deletes its rows in a finally block so
 * they are removed even when an assertion fails. Most tests name their rows with a two-letter
 * prefix and eight hex digits of a new GUID so that runs don't clash. The two attendance tests use
 * fixed user IDs instead, and they clean up by deleting that user's attendancesheet rows. Sharing
 * the "SystemSettings" collection makes xUnit run these tests one at a time, never alongside other
 * tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppLib.lib;
using Xunit;
using static Suite.Tests.Access.AccessListTests;

namespace Suite.Tests.User
{
    /// <summary>The user screens' reads of a user's details, access, fingerprints and log, as the screens call AppLib.</summary>
    [Collection("SystemSettings")]
    public class UserScreenReadTests
    {
        [Fact]
        public void ChangeOfIDOnAControllerReadsTheUsersDoorGroupAndHolidayFlagAsNumbers()
        {
            // Each test calls this before any clsSQL or clsCommon call.
            UseDatabase();
            // The "N" format gives 32 hex digits with no hyphens, so the ID is ten characters
            // long, such as "wg" + "3f2a9c1e".
            string user = "wg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // Only UserID and Name are set, so every other detail is left unset. The insert is
                // asserted so that a failed insert can't pass as a default read.
                Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@id, @id)", P("@id", user)));

                // winChangeUserID.ChangeSteps:54 and .DeviceTransactions:425, for a user whose details were never set.
                Assert.Equal(0, Convert.ToInt32(clsSQL.UserInfo_GetSingleRecord(user, "WGParent")));
                // Convert.ToInt32 also turns a null into 0, so the WGParent check passes when that
                // value is null. HolidayFlag, by contrast, must be the exact text "0".
                Assert.Equal("0", clsSQL.UserInfo_GetSingleRecord(user, "HolidayFlag"));
            }
            finally
            {
                // The delete matches this test's own ID, so no other row is touched.
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @id", P("@id", user));
            }
        }

        [Fact]
        public void NewUsersAccessGroupReadsItsMonitorsAndLinksTheUser()
        {
            UseDatabase();
            string user = "mo" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The group is created outside the try, so if creation throws, the finally has nothing
            // to remove.
            int group = clsSQL.Access_CreateAccessGroup(user, 0);
            try
            {
                // winAddNew.xaml.cs:365-368
                clsCommon.LastException = null;
                // LastException is cleared just before this read, so the null check that follows
                // fails only on an error raised by this read of a new group's MonitorID.
                string sMonitorIDs = clsSQL.Access_AccessGroup_GetSingleRecord(group.ToString(), "MonitorID");
                Assert.Null(clsCommon.LastException);
                // Whatever MonitorID text came back, even empty, is passed on unchanged when
                // linking the user.
                Assert.True(clsSQL.Access_CreateAccessGroup_User(group.ToString(), sMonitorIDs, user));
                // The link shows up as the user's Access detail, which holds the group ID as text.
                Assert.Equal(group.ToString(), clsSQL.UserInfo_GetSingleRecord(user, "Access"));
                // winMultipleChange.Update.cs:101, the group's name for the change log.
                Assert.Equal(user, clsSQL.Access_AccessGroup_GetSingleRecord(group.ToString(), "AccessGroup"));
            }
            finally
            {
                clsSQL.Access_RemoveAccessGroup(group.ToString());
            }
        }

        [Fact]
        public void KeylockUsbExportReadsTheTimeSetsAndTheHolidaySlots()
        {
            UseDatabase();
            string name = "KL" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Both sets take the same name, and each create call returns its new ID as an int.
            int timeSet = clsSQL.Access_CreateTimeSet(name), holiday = clsSQL.Access_CreateHolidayTimeSet(name);
            try
            {
                Assert.True(clsSQL.Access_CreateHolidayTimeZone(holiday.ToString(), 0));
                // winExportUser.ExportKeylockUser (winExportUser.xaml.cs:1587-1650)
                System.Data.DataRow set = clsSQL.Access_GetTimeSet().Select("TimeSetID = " + timeSet)[0];
                // DataTable.Select takes a filter such as "TimeSetID = 42". The [0] throws if no
                // row matches, so a missing set fails the test here.
                Assert.Equal(timeSet, clsCommon.ToInt(set["TimeSet_ID"]));
                System.Data.DataRow hol = clsSQL.Access_GetTimeZone_Holiday().Select("TimeZoneID = " + holiday)[0];
                // Substring(0, 8) throws if the Holiday text is shorter than eight characters. The
                // first eight characters must convert to 0.
                Assert.Equal(0, clsFuncs.ConvertTimezoneTimeFormat_ToDecimal(hol["Holiday"].ToString().Substring(0, 8)));
                // Must be "TZ" followed by a number with no leading zero, so "TZ1" and "TZ12"
                // pass, while "TZ0" and "TZ01" fail.
                Assert.Matches("^TZ[1-9][0-9]*$", hol["TMZ_Day"].ToString());
            }
            finally
            {
                // The holiday time zone is removed before the time set it was built with.
                clsSQL.Access_RemoveHolidayTimeZone(holiday.ToString());
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
            }
        }

        [Fact]
        public void AccessTabListsTheGroupsDoorsWithTheirTimeSet()
        {
            UseDatabase();
            string name = "AT" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int group = clsSQL.Access_CreateAccessGroup(name, 0), timeSet = clsSQL.Access_CreateTimeSet(name);
            // The door gets DeviceID 7, which must come back as dev_id. Its DoorID is then read
            // back as text by name.
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DeviceID) VALUES (@id, 7)", P("@id", name));
            string door = clsCommon.SQLGetSingleRecord("SELECT DoorID FROM door WHERE DoorName = @id", P("@id", name));
            try
            {
                // pnlAccessDetail's save (written here; no first-commit screen sets a group's time set): name, cboTimeSet, ticked doors.
                Assert.True(clsSQL.Access_UpdateAccessGroup(group.ToString(), name, timeSet.ToString()));
                // The ticked doors are passed as a string array. Here it holds the one new door.
                Assert.True(clsSQL.Access_UpdateAccessGroup_Door(group.ToString(), new[] { door }));
                // pnlUser.PopulateGridDoor (pnlUser.SaveAndCards.cs:77-94)
                System.Data.DataRow row = clsSQL.User_GetAllAccessInfo(group.ToString()).Rows[0];
                Assert.Equal(door, row["door_id"].ToString());
                Assert.Equal(7, clsCommon.ToInt(row["dev_id"]));
                Assert.Equal(name, row["door_name"].ToString());
                // The in-zone and out-zone both use the group's single time set. The name columns
                // match the group name because both were created from the same name.
                Assert.Equal(timeSet, clsCommon.ToInt(row["inzone_map_id"]));
                Assert.Equal(name, row["inzone_map_name"].ToString());
                Assert.Equal(timeSet, clsCommon.ToInt(row["outzone_map_id"]));
                // The value is turned to text first, so ToInt parses a string.
                Assert.Equal(0, clsCommon.ToInt(row["doorhh_flag"].ToString()));
            }
            finally
            {
                // The group, the time set and the door are removed independently of one another.
                clsSQL.Access_RemoveAccessGroup(group.ToString());
                clsSQL.Access_RemoveTimeSet(timeSet.ToString());
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorName = @id", P("@id", name));
            }
        }

        [Fact]
        public void LogTabSearchShowsTheUsersTransactionsWithTheirDoor()
        {
            UseDatabase();
            string user = "lg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The device's name and SerialNo are both the random ID. The log row finds the device
            // by serialno, and the door finds it by DeviceID.
            clsCommon.SQLUpdateCommand("INSERT INTO device (DeviceName, SerialNo) VALUES (@id, @id)", P("@id", user));
            string device = clsCommon.SQLGetSingleRecord("SELECT DeviceID FROM device WHERE SerialNo = @id", P("@id", user));
            // DoorNo 2 is what later shows up as the " - 2" suffix on the time.
            clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DoorNo, DeviceID) VALUES (@id, 2, @dev)", new Dictionary<string, object> { ["@id"] = user, ["@dev"] = device });
            // One entry with description 'in', at a fixed time inside the one-day window searched
            // below.
            clsCommon.SQLUpdateCommand("INSERT INTO devicetransactionlog (serialno, userid, logtime, description) VALUES (@id, @id, '2026-03-04 08:05:00', 'in')", P("@id", user));
            try
            {
                // pnlUser.btnRegenerateSheet_Click (pnlUser.Buttons.cs:201-215)
                using (System.Data.DataTable dt = clsSQL.User_GetEventLog(user, new DateTime(2026, 3, 4), new DateTime(2026, 3, 5)))
                {
                    // This user has only one log row, so it is row 0.
                    System.Data.DataRow row = dt.Rows[0];
                    // The time is read as text and parsed back, so it must equal the inserted
                    // timestamp to the second.
                    Assert.Equal(new DateTime(2026, 3, 4, 8, 5, 0), clsCommon.ToDateTime(row["Time"].ToString()));
                    // The formatted time replaces the cell, mirroring the screen. The door number
                    // passed here produces the suffix checked below.
                    row["Time"] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(row["Time"].ToString()), row["DoorNo"].ToString(), false, true);
                    // An IC of "F" blanks the description. Otherwise EvDesc is copied, so
                    // expecting "in" means this row's IC isn't "F".
                    row["EventDesc"] = row["IC"].ToString() == "F" ? string.Empty : row["EvDesc"].ToString();
                    Assert.EndsWith(" - 2", row["Time"].ToString());
                    Assert.Equal("in", row["EventDesc"]);
                    Assert.Equal(user, row["DeviceName"]);
                    Assert.Equal(user, row["DoorName"]);
                }
            }
            finally
            {
                // The rows are deleted in the reverse of creation order: log, then door, then
                // device.
                clsCommon.SQLUpdateCommand("DELETE FROM devicetransactionlog WHERE userid = @id", P("@id", user));
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DoorName = @id", P("@id", user));
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE SerialNo = @id", P("@id", user));
            }
        }

        [Fact]
        public void FingerprintTabShowsEachEnrolledFingersDate()
        {
            UseDatabase();
            string user = "fp" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Finger 3 with version 9 is inserted without giving a creation date.
            clsCommon.SQLUpdateCommand("INSERT INTO usertemplate (UserID, FingerIndex, Template, Version) VALUES (@id, 3, 'T', 9)", P("@id", user));
            try
            {
                // pnlUser.LoadFP (pnlUser.Credentials.cs:52-78)
                System.Data.DataTable dtFinger = clsSQL.User_GetFPTemplateDisplay(user, false);
                // FP_VerTime is passed as the second argument, in the same place the log test
                // passes a door number.
                string shown = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dtFinger.Rows[0]["DateCreate"].ToString()), dtFinger.Rows[0]["FP_VerTime"].ToString(), false, false);
                // The shown text must equal the current time formatted with an empty second
                // argument. So DateCreate must be the insert time as far as the format shows it.
                Assert.Equal(clsFuncs.Process_DateTime(DateTime.Now, "", false, false), shown);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @id", P("@id", user));
            }
        }

        [Fact]
        public void TheUserPanelsRegenerateLeavesADayWithoutAPlanUnscheduledAndNotAbsent()
        {
            UseDatabase();
            // This is a fixed ID, and its attendancesheet rows are deleted afterwards.
            string user = "978002";
            // The dates are two consecutive days.
            DateTime mon = new DateTime(2031, 9, 8), tue = mon.AddDays(1);
            try
            {
                // pnlUser.btnRegenerate_Click (pnlUser.Buttons.cs:316-423) for a user whose roster plans nothing: iYear { -1, -1, -1 }, iMonthIndex new int[3].
                System.Data.DataTable users = new System.Data.DataTable();
                // These are the five columns the screen's user table carries. The one row has an
                // empty roster, pay class and dates.
                foreach (string c in new[] { "UserID", "rosterName", "payClass", "issueDate", "expiryDate" }) users.Columns.Add(c);
                System.Data.DataRow row = users.Rows.Add(user, "", "", "", "");
                int[] year = { -1, -1, -1 };
                // These tables are read once for the two days and disposed when the block ends.
                using (System.Data.DataTable sches = clsSQL.Sche_All_Get(), planner = clsSQL.Planner_Get(mon, tue), original = clsSQL.Attn_Get_Sche(mon, tue))
                {
                    // Generate runs first and regenerate second. Then each day is recalculated
                    // against a sheet read fresh after both.
                    clsFuncs.GenerateAttendanceRow(null, planner, users, original, user, mon, tue, "", "", year, false);
                    clsFuncs.RegenerateAttendanceSheet(sches, null, users, original, planner, clsSQL.AttnSheet_GetAuditData(user, mon, tue), row, mon, tue, new int[3], false);
                    using (System.Data.DataTable sheet = clsSQL.Attn_Get(user, mon, tue))
                        foreach (DateTime d in new[] { mon, tue }) clsFuncs.ReCalculateAttendanceSheet(sches, null, users, sheet, planner, user, d, year, false);
                }
                // As the sheet's Generate leaves them: no schedule (none is numbered 0) and not absent.
                System.Data.DataTable days = clsSQL.Attn_Get(user, mon, tue);
                // Exactly one row per day, so no extra shift rows.
                Assert.Equal(2, days.Rows.Count);
                foreach (System.Data.DataRow d in days.Rows)
                    Assert.Equal("|", d["ScheduleID"] + "|" + (days.Columns.Contains("Absent") ? d["Absent"] : ""));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @id", P("@id", user));
            }
        }

        [Fact]
        public void TheUserPanelsRegenerateOfOneDayWithoutAPlanMakesNoFurtherShifts()
        {
            UseDatabase();
            // This test uses a different fixed user and week from the two-day test, so their rows
            // don't mix.
            string user = "985001";
            DateTime mon = new DateTime(2031, 9, 15);
            try
            {
                // pnlUser.btnRegenerate_Click with start = end: RegenerateAttendanceSheet takes iMonthIndex (new int[3]) as the day's plan.
                System.Data.DataTable users = new System.Data.DataTable();
                foreach (string c in new[] { "UserID", "rosterName", "payClass", "issueDate", "expiryDate" }) users.Columns.Add(c);
                System.Data.DataRow row = users.Rows.Add(user, "", "", "", "");
                // With the start equal to the end, the regenerate covers a single day.
                using (System.Data.DataTable sches = clsSQL.Sche_All_Get(), planner = clsSQL.Planner_Get(mon, mon))
                    clsFuncs.RegenerateAttendanceSheet(sches, null, users, clsSQL.Attn_Get_Sche(mon, mon), planner, clsSQL.AttnSheet_GetAuditData(user, mon, mon), row, mon, mon, new int[3], false);
                // One row (shift 0) without a schedule, no shifts 1 and 2 of schedule 0.
                System.Data.DataTable days = clsSQL.Attn_Get(user, mon, mon);
                // Each row becomes "ShiftNo|ScheduleID". The only allowed result is "0|", so any
                // extra row such as "1|0" fails the test.
                Assert.Equal(new[] { "0|" }, days.Rows.Cast<System.Data.DataRow>().Select(d => d["ShiftNo"] + "|" + d["ScheduleID"]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM attendancesheet WHERE UserID = @id", P("@id", user));
            }
        }
    }
}
