using System;
using System.Data;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>pnlRoster's day: set in its cell, saved by a click (SaveCalendarSetting), loaded again and read by Generate, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class RosterDaySaveTests
    {
        [Fact]
        public void ADaySetOnTheRosterPageIsSavedShownAgainAndGenerated()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string id = new Random().Next(100000, 999999).ToString();
            DateTime day = new DateTime(2032, 3, 5), start = DateTime.MinValue, end = DateTime.MinValue;
            bool isLeapYear = false;
            Assert.True(clsSQL.Roster_Create(id, id, "", 0));
            Assert.True(clsSQL.Roster_Weekly_Create_Simple(id, 2032));
            try
            {
                // GetSituation: the year's months in the grid, a copy kept as loaded.
                clsFuncs.Get_CurrentYearStartEnd(2032, ref start, ref end, ref isLeapYear);
                DataTable grid = clsSQL.Roster_GetRosterCalendarDisplay(id, start, end);
                DataTable loaded = grid.Copy();
                // The import (or the day menu's updateSel_Grid) puts schedule 7 in March 5's cell; a public holiday that day.
                Assert.Equal(string.Empty, grid.Rows[2]["Status5"].ToString());
                grid.Rows[2]["Schedule5"] = "7";

                // SaveCalendarSetting(2, "5", ..): the public shift, then the loaded shift against the grid's.
                Assert.True(clsSQL.Planner_Create(string.Empty, day, "H"));
                Assert.Equal("H", clsSQL.Planner_GetPublic(day).Rows[0]["班次"].ToString());
                Assert.Equal(string.Empty, loaded.Rows[2]["班次_5"].ToString());
                Assert.Equal("7", grid.Rows[2]["選取班次_5"].ToString());
                Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord(id, day, new[] { "班DE5" }, new[] { grid.Rows[2]["選取班次_5"].ToString() }));

                DataRow march = clsSQL.Roster_GetRosterCalendarDisplay(id, start, end).Rows[2];
                Assert.Equal(new object[] { "7", "7", "7" }, new[] { march["Schedule5"], march["班次_5"], march["選取班次_5"] });

                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                users.Columns.Add("DutyGroup");
                users.Rows.Add("U" + id, id);
                bool[] existed = null;
                bool open = false;
                Assert.Equal(7, AttendanceAlgorithm.GetCurrentSchedule("U" + id, day, null, users, null, null, null, ref existed, ref open)[0]);
            }
            finally
            {
                clsSQL.Planner_Remove(string.Empty, day);
                clsSQL.Roster_Remove(id);
            }
        }
    }
}
