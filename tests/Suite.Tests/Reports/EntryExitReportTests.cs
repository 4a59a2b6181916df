/*
 * Exercises the event, transaction, health-screening and fire roll-call report reads against a
 * live MySQL database. Each test inserts its own rows, calls the report function the way its panel
 * does, and deletes the rows in a finally block. Report_GetEventLog is the common path: its fourth
 * and fifth arguments are the controller and standalone event pickers, and its quoted user list
 * limits the rows. Its seventh and eighth arguments limit the rows by department and by door
 * group. The xUnit collection keeps these tests from running alongside the others that set the
 * static SystemSettings.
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

namespace Suite.Tests.Reports
{
    /// <summary>The entry/exit, transaction and health screen listings' reads, as their panels call them, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class EntryExitReportTests
    {
        [Fact]
        public void TheEntryExitReportListsTheUsersDoorEventsWithTheirInOutStateUnderTheTableItsPanelShows()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // An eight-character slice of a new GUID gives a fresh user ID, so the report finds
            // only the row inserted here.
            string user = "E" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var p = new Dictionary<string, object> { ["@u"] = user, ["@t"] = new DateTime(2031, 9, 3, 8, 20, 0) };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, userid, inoutstate) VALUES ('controller', @t, @u, '1')", p);
                // The range runs from midnight to 23:59:59 of the event's day, so the 08:20 event
                // falls inside it, and the quoted user is the only user filter.
                DataTable dt = Function.Report_GetEventLog(new DateTime(2031, 9, 3).ToString(clsCommon.DateFormatOdbc), new DateTime(2031, 9, 3, 23, 59, 59).ToString(clsCommon.DateFormatOdbc),
                    "", "", "", "'" + user + "'", "0", "", "EN", 0, "0", true);
                // The table name is what the entry/exit panel binds, so it is asserted along with
                // the data.
                Assert.Equal("tblEventLog", dt.TableName);
                Assert.Single(dt.Rows);
                Assert.Equal("1", dt.Rows[0]["inoutstate"]);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE userid = @u", p);
            }
        }

        [Fact]
        public void TheDoorEventListingKeepsEachKindsAllWhateverTheOtherKindsPick()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "V" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var p = new Dictionary<string, object> { ["@u"] = user, ["@t"] = new DateTime(2031, 9, 4, 8, 20, 0) };
            try
            {
                // Two events on the same user, one from each source: type 5 from a controller and
                // type 7 from a standalone door.
                clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, eventtype, userid) VALUES ('controller', @t, '5', @u), ('door', @t, '7', @u)", p);
                // pnlReport_AccessControl_Event's two event pickers: "" all of that kind, "-1" none, else the types picked
                Func<string, string, int> listed = (controller, stand) => Function.Report_GetEventLog(new DateTime(2031, 9, 4).ToString(clsCommon.DateFormatOdbc),
                    new DateTime(2031, 9, 4, 23, 59, 59).ToString(clsCommon.DateFormatOdbc), "", controller, stand, "'" + user + "'", "0", "", "EN", 0, "0", true).Rows.Count;
                // With both pickers empty, both events are listed. Picking only type 7 in the
                // standalone picker still keeps the controller event, because the controller
                // picker left its kind at all. "-1" drops the door event and leaves 1.
                Assert.Equal(2, listed("", ""));
                Assert.Equal(2, listed("", "7"));
                Assert.Equal(1, listed("", "-1"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE userid = @u", p);
            }
        }

        [Fact]
        public void TheDoorEventListingKeepsToTheRolesDepartmentsAndDoorGroups()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The device number comes from a range apart from the picker tests' devices, so the
            // door lookups below find only this test's door.
            int device = new Random().Next(700000, 799999), deptA = 0, deptB = 0;
            var p = new Dictionary<string, object> { ["@a"] = "A" + tag, ["@b"] = "B" + tag, ["@t"] = new DateTime(2031, 9, 5, 8, 20, 0), ["@dev"] = device, ["@g"] = "G" + tag };
            try
            {
                deptA = clsSQL.Department_Create("A" + tag, "0", "A" + tag);
                deptB = clsSQL.Department_Create("B" + tag, "0", "B" + tag);
                p["@da"] = deptA; p["@db"] = deptB;
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, DepartmentID) VALUES (@a, 'Ann', @da), (@b, 'Bob', @db)", p);
                clsCommon.SQLUpdateCommand("INSERT INTO doorgroup (Name) VALUES (@g)", p);
                // The group name carries the tag, so MAX picks the group inserted just above.
                string group = clsCommon.SQLGetSingleRecord("SELECT MAX(DoorGroupID) FROM doorgroup WHERE Name = @g", p);
                p["@grp"] = group;
                clsCommon.SQLUpdateCommand("INSERT INTO door (DoorName, DeviceID, DoorGroupID) VALUES (@g, @dev, @grp)", p);
                // Ann at the group's door, Bob at another device
                clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, deviceid, eventtype, userid) VALUES ('controller', @t, @dev, '5', @a), ('controller', @t, @dev + 1, '5', @b)", p);

                // pnlReport_AccessControl_Event passes SystemSettings.UserRoleDepartment and UserRoleDoorGroup ("0": all, as AssignSystemUserRoles sets them)
                Func<string, string, string[]> listed = (departments, doorGroups) => Function.Report_GetEventLog(new DateTime(2031, 9, 5).ToString(clsCommon.DateFormatOdbc),
                    new DateTime(2031, 9, 5, 23, 59, 59).ToString(clsCommon.DateFormatOdbc), "", "", "", "'A" + tag + "','B" + tag + "'", departments, doorGroups, "EN", 1, "0", true)
                    .Rows.Cast<DataRow>().Select(r => r["UserID"].ToString()).ToArray();
                // Both filters at "0" return both users. Department B leaves only the second user,
                // and the door group leaves only the first user, whose event is on the group's
                // door. The two filters together leave no one, so they narrow each other rather
                // than widen.
                Assert.Equal(new[] { "A" + tag, "B" + tag }, listed("0", "0"));
                Assert.Equal(new[] { "B" + tag }, listed(deptB.ToString(), "0"));
                Assert.Equal(new[] { "A" + tag }, listed("0", group));
                Assert.Empty(listed(deptB.ToString(), group));
                // A standalone terminal's door event (source 'door') is named by the standalone kinds the event picker lists.
                clsCommon.SQLUpdateCommand("UPDATE eventlog SET source = 'door' WHERE userid = @a", p);
                // After the source changes to 'door', the event is named from the standalone list,
                // and type 5 there comes back as this language-tagged name.
                Assert.Equal("[l]$EventTypeButtonOpen[/l]", Function.Report_GetEventLog(new DateTime(2031, 9, 5).ToString(clsCommon.DateFormatOdbc), new DateTime(2031, 9, 5, 23, 59, 59).ToString(clsCommon.DateFormatOdbc),
                    "", "", "", "'A" + tag + "'", "0", "0", "EN", 1, "0", true).Rows[0]["EventName"]);
            }
            finally
            {
                // Rows that point at others are deleted first: events, then users, then the door,
                // its group and the departments.
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE userid IN (@a, @b)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID IN (@a, @b)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM door WHERE DeviceID = @dev", p);
                clsCommon.SQLUpdateCommand("DELETE FROM doorgroup WHERE Name = @g", p);
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID IN (@da, @db)", p);
            }
        }

        [Fact]
        public void TheTransactionAndHealthScreenListingsShowTheUsersPunchAndScreeningOfThePeriod()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string user = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var p = new Dictionary<string, object> { ["@u"] = user };
            DateTime day = new DateTime(2031, 9, 3);
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@u, 'Ann')", p);
                // The punch and the screening are saved through the same calls the app uses, both
                // on the morning of the test day.
                Assert.True(clsSQL.AuditData_Create("SN7", user, "1", "2031-09-03 08:20:00", "0", "0", "", "", ""));
                Assert.True(Function.HealthScreening_SaveRow("", user, "08:20", "2031-09-03", "36.6", "Yes", ""));
                // pnlReport_TransactionListing and pnlReport_HealthScreenListing, the day's range and the user picked.
                DataTable punches = Function.Report_GetUserMovement("'" + user + "'", "0", "EN", day, day.AddDays(1).AddSeconds(-1), true, false);
                // The range ends one second before the next midnight, so the 08:20 punch is the
                // single row and its checktime comes back unchanged.
                Assert.Equal(new DateTime(2031, 9, 3, 8, 20, 0), Convert.ToDateTime(Assert.Single(punches.Rows.Cast<DataRow>())["checktime"]));
                // Assert.Single both checks that the summary holds exactly one entry for this user
                // and returns that entry for the temperature check.
                Assert.Equal("36.6", Assert.Single(Function.Report_GetHealthScreenSummary(day, day, "'" + user + "'", "0", "EN", 0, true)).Temperature);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM healthscreening WHERE UserId = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
            }
        }

        [Fact]
        public void AnEndDateWithoutATimeCountsItsWholeDayInTheDoorEventsAndTheFireRollCall()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            var p = new Dictionary<string, object>();
            try
            {
                // Fixed IDs let the cleanup delete without knowing what the inserts returned; the
                // user, the event and the punch all share ID 1230011.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES ('1230011', 'S37 d')", p);
                clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, userid) VALUES ('controller', '2058-12-05 08:20', '1230011')", p);
                Assert.True(clsSQL.AuditData_Create("S37SN11", "1230011", "1", "2058-12-05 08:20:00", "0", "0", "", "", ""));
                // pnlReport_AccessControl_Event and pnlReport_FireRollCall pass their dates through clsCommon.ToDate: a one-day range is "2058-12-05" twice
                string day = clsCommon.ToDate(new DateTime(2058, 12, 5, 17, 0, 0));
                Assert.Single(Function.Report_GetEventLog(day, day, "", "", "", "'1230011'", "0", "", "EN", 0, "0", true).Rows);
                // The roll call is filtered to this user because the table may hold other rows for
                // the same period.
                Assert.Single(Function.Report_GetFireRollAdvance(day, day, "", "").Select("UserID = '1230011'"));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM eventlog WHERE userid = '1230011'", p);
                clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE userid = '1230011'", p);
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = '1230011'", p);
            }
        }
    }
}
