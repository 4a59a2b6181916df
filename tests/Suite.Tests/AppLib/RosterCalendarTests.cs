/*
 * Checks that a weekly roster layout leaves a day that was already set by hand unchanged, working
 * against a live database. The test writes one day first, then builds the year's layout. It reads
 * the year back and removes its rows at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    /// <summary>Against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class RosterCalendarTests
    {
        [Fact]
        public void AWeeklyRosterMakesTheRestDayARestDayAndKeepsDaysAlreadySet()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            SystemSettings.RestingDay = RestdaySelection.Sunday;
            // The roster ID is "R" plus eight hex characters from a new GUID, so repeated runs
            // never share rows; the closing delete removes every row with this ID.
            string roster = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Monday 5 January 2026 set by hand before the layout.
            Assert.True(clsSQL.Roster_Calendar_UpdateSingleRecord(roster, new DateTime(2026, 1, 5), clsSQL.RosterCalendar_DayType, "3"));

            // The layout runs after the hand-set day on purpose, so the test shows that it keeps a
            // day that already exists.
            Assert.True(clsSQL.Roster_Weekly_Create_Simple(roster, 2026));

            DataTable days = clsSQL.Roster_GetRosterCalendarDisplay(roster, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            // The display query returns twelve rows for the year's range.
            Assert.Equal(12, days.Rows.Count);
            Assert.Equal("1", days.Rows[0]["DayType4"]);
            Assert.Equal("0", days.Rows[0]["DayType6"]);
            // The first row's DayType5 still holds the hand-set "3", so the layout did not
            // overwrite it, while DayType4 and DayType6 hold the values the layout wrote.
            Assert.Equal("3", days.Rows[0]["DayType5"]);
            clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @roster", new Dictionary<string, object> { ["@roster"] = roster });
        }
    }
}
