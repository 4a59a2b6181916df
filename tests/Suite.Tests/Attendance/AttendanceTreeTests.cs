/*
 * Checks that what the attendance tree and its lists read through AppLib matches what was just
 * stored. The first test creates a pay class, a schedule, a roster, a user in that roster and a
 * planned day. It reads them back through the tree-node tables, the schedule and roster lists, the
 * planner user list and the saved user selection. The second test stores a user's issue and expiry
 * dates and reads them from the planner user list. Each test uses random IDs and removes its rows
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The attendance tree's nodes and the lists it opens, as they read AppLib, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class AttendanceTreeTests
    {
        [Fact]
        public void TheTreeAndItsListsShowAStoredPayClassScheduleAndRoster()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // One random number yields all the IDs. The schedule and roster share it, the user
            // gets a T prefix and the pay class a leading 1, so 482913 gives T482913 and 1482913.
            // The pay class needs its own ID because it is also created through Schedule_Create.
            string id = new Random().Next(100000, 999999).ToString(), user = "T" + id, pc = "1" + id;
            var p = new Dictionary<string, object> { ["@id"] = id, ["@user"] = user };
            Assert.True(clsSQL.Schedule_Create(pc, "PC", "", 3));
            Assert.True(clsSQL.Schedule_Create(id, "Day", "Office", 0));
            Assert.True(clsSQL.Roster_Create(id, "Shift", "", 1));
            // ReadFromFile's import of the user in the roster (duty group), with the last name; a planned day.
            Assert.True(clsSQL.User_InsertUserInfo(user, "Ann", "", 0, true, "0", id));
            // Sets the last name Lee, which the planner list must show as lName.
            Assert.True(clsSQL.User_UpdateUserRead(user, false, true, false, false, false, false, "Ann", "", "Lee", "", "", "", ""));
            Assert.True(clsSQL.Planner_Create(user, new DateTime(2026, 1, 1), ""));
            try
            {
                // AttendanceManagement.xaml.cs:145-155, 186-194, 239-250: each node's ID, name, sID and (empty) expiry.
                Func<DataTable, string, string> node = (t, x) => t.Rows.Cast<DataRow>().Where(r => r[x + "_sID"].ToString() == (x == "f" ? pc : id))
                    .Select(r => Convert.ToInt32(r[x + "_Index"]) + "|" + r[x + "_Name"] + "|" + r[x + "_ExpiryDate"]).Single();
                // node picks the one row whose prefix_sID equals the created ID (the pay-class ID
                // for f, the shared ID otherwise) and joins its Index, Name and ExpiryDate with
                // bars. The trailing bar means an empty expiry, and Single fails on zero or
                // duplicate matches.
                Assert.Equal(pc + "|PC|", node(clsSQL.PayClass_Get(), "f"));
                Assert.Equal(id + "|Day|", node(clsSQL.Schedule_Get(), "d"));
                Assert.Equal(id + "|Shift|", node(clsSQL.Roster_Get("0"), "h"));

                // pnlAttendance.LoadSchedule (:172-178), LoadRoster (:222-232) and the Use of Roster list (pnlUserList:115-127).
                DataRow sche = clsSQL.Schedule_Get().Select("ScheduleID = '" + id + "'")[0];
                Assert.Equal("Office", sche["Remark1"]);
                DataRow roster = clsSQL.Roster_Get("0").Select("RosterID = '" + id + "'")[0];
                // The expected Slip of 1 matches the last argument given to Roster_Create.
                Assert.Equal("Shift 1 0", roster["Name"] + " " + roster["Slip"] + " " + roster["UserID"]);
                DataRow planned = clsSQL.Planner_GetUser().Select("UserID = '" + user + "'")[0];
                // The roster group's ID and name come from the roster the user was inserted with.
                Assert.Equal("Ann Lee " + id + " Shift", planned["Name"] + " " + planned["lName"] + " " + planned["RosterGroupID"] + " " + planned["RosterGroupName"]);
                // The sheet's saved user selection (AttendanceManagement.xaml.cs:1360-1366).
                DataRow picked = clsSQL.User_GetTransferList_New(user).Rows[0];
                Assert.Equal(user + " Ann", picked["f_USN"] + " " + picked["f_UserName"]);
            }
            finally
            {
                // This cleanup runs even if an assertion failed: the planner and user rows go
                // first, then both schedules and the roster.
                clsCommon.SQLUpdateCommand("DELETE FROM ts_t_planner WHERE userid = @user", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
                clsSQL.Schedule_Remove(pc);
                clsSQL.Schedule_Remove(id);
                clsSQL.Roster_Remove(id);
            }
        }

        [Fact]
        public void TheDutyPlannerUserListCarriesTheUsersIssueAndExpiryDates()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "T" + new Random().Next(100000, 999999);
            // The dates are set by a direct UPDATE after the insert, since the insert call passes
            // none. The empty last argument there leaves this user without a roster.
            var p = new Dictionary<string, object> { ["@user"] = user, ["@issue"] = new DateTime(2026, 1, 5), ["@expiry"] = new DateTime(2026, 11, 30) };
            Assert.True(clsSQL.User_InsertUserInfo(user, "Ann", "", 0, true, "0", ""));
            Assert.True(clsCommon.SQLUpdateCommand("UPDATE users SET IssueDate = @issue, ExpiryDate = @expiry WHERE UserID = @user", p));
            Assert.True(clsSQL.Planner_Create(user, new DateTime(2026, 1, 6), ""));
            try
            {
                // pnlUserList's double-click reads the row's IssueDate and ExpiryDate for the roster panel.
                DataRow planned = clsSQL.Planner_GetUser().Select("UserID = '" + user + "'")[0];
                // ToDateTime turns each cell into a DateTime, so both dates are compared with the
                // expected pair in one assertion.
                Assert.Equal(new[] { new DateTime(2026, 1, 5), new DateTime(2026, 11, 30) }, new[] { clsCommon.ToDateTime(planned["IssueDate"]), clsCommon.ToDateTime(planned["ExpiryDate"]) });
            }
            finally
            {
                // Only a planner row and a user row were created, so only those are removed.
                clsCommon.SQLUpdateCommand("DELETE FROM ts_t_planner WHERE userid = @user", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @user", p);
            }
        }
    }
}
