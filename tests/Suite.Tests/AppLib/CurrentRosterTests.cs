/*
 * Checks, against MySQL, that a user's current roster carries the overtime settings of the roster
 * named by the user's duty group. The test creates a roster, sets two fields, and adds a user
 * pointing at it. It then loads an ObjRoster for the user and deletes both rows.
 */
using System;
using System.Collections.Generic;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    /// <summary>Against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class CurrentRosterTests
    {
        [Fact]
        public void AUserTakesTheOvertimeRulesOfTheRosterTheirDutyGroupNames()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // The one ID serves as roster ID, roster name and user ID.
            string id = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(clsSQL.Roster_Create(id, id, "", 0));
            // OTOnlyAfter is stored as "08:30" and loads as 510 minutes (8 × 60 + 30).
            Assert.True(clsSQL.Roster_UpdateSingleRecord(id, "OTOnlyAfter", "08:30"));
            Assert.True(clsSQL.Roster_UpdateSingleRecord(id, "7thDayOT", "1"));
            // The last argument names the roster, linking this user to the roster created above.
            Assert.True(clsSQL.User_InsertUserInfo(id, "n", "", 0, true, "0", id));

            ObjRoster roster = new ObjRoster();
            AttendanceAlgorithm.GetCurrentRoster(roster, id);
            Assert.Equal(510, roster.OT_Only_After);
            Assert.Equal(1, roster.Seventh_Day_OT);
            // Daily_Totals was never set, so it reads 0.
            Assert.Equal(0, roster.Daily_Totals);

            // Deletes the user before the roster it points to.
            clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @id", new Dictionary<string, object> { ["@id"] = id });
            clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @id", new Dictionary<string, object> { ["@id"] = id });
        }
    }
}
