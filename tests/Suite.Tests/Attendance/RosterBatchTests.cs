using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>winRosterBatch (Attendance Batch Update Roster), against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class RosterBatchTests
    {
        [Fact]
        public void TheBatchListsTheRosterAndItsScheduleOfTheDayReachesTheSheet()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            DateTime day = new DateTime(2033, 3, 14);
            var p = new Dictionary<string, object> { ["@id"] = "35201" };
            try
            {
                Assert.True(clsSQL.Roster_Create("35201", "Batch 35201", "", 1));
                // LoadUser: the roster's row as the grid keeps it.
                DataRow row = clsSQL.Roster_Get("0").Select("RosterID = '35201'")[0];
                Assert.Equal(new object[] { 35201, "Batch 35201", 1, "Batch 35201" },
                    new object[] { clsCommon.ToInt(row["Id"]), row["UserNo"].ToString(), clsCommon.ToInt(row["iMustRoster"]), row["Name"].ToString() });

                // SaveData: schedule 5 ticked for the day.
                Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord(clsCommon.ToInt(row["Id"]).ToString(), day, "s14='5'"));
                DataTable userRoster = new DataTable();
                userRoster.Columns.Add("UserID");
                userRoster.Columns.Add("DutyGroup");
                userRoster.Rows.Add("983001", "35201");
                bool[] existed = null;
                bool open = false;
                Assert.Equal(new[] { 5, -1, -1 }, AttendanceAlgorithm.GetCurrentSchedule("983001", day, null, userRoster, null, null, null, ref existed, ref open));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @id", p);
            }
        }
    }
}
