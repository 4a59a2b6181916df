/*
 * Checks that a new schedule ID carries the schedule's row, its settings, roster calendar cells
 * and a roster's auto-schedule to the new ID. Each rename takes two calls in this order.
 * Schedule_UpdateSingleRecord first changes the ID field, named "Schedule" by the pay panel and
 * "sch_id" by the daily one. Schedule_UpdateScheduleID(new, old) then moves what still refers to
 * the old ID. Cleanup removes every ID used, old and new, because which one exists depends on how
 * far the test got.
 */
using System;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>A schedule's new ID as the pay and daily schedule panels save it, read back, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class ScheduleIDChangeTests
    {
        [Fact]
        public void TheNewIDCarriesTheScheduleAndItsSettings()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // n is at most 899998, so n + 2 is at most 900000 and all three IDs keep six digits.
            int n = new Random().Next(100000, 899999);
            string a = n.ToString(), b = (n + 1).ToString(), c = (n + 2).ToString();
            Assert.True(clsSQL.Schedule_Create(a, "S" + a, "", 3));
            // A setting stored under the first ID lets the test show that it follows both renames.
            Assert.True(clsSQL.Schedule_Settings_UpdateSingleRecord(a, "MaxWorkHour = '9'"));
            try
            {
                // pnlPay.Update_ScheduleSingleRecord (pnlPay.xaml.cs:291) then StoreID_ToDPT_ID (:327).
                Assert.True(clsSQL.Schedule_UpdateSingleRecord(a, "Schedule", b));
                // The arguments are new then old.
                clsSQL.Schedule_UpdateScheduleID(b, a);
                // pnlScheduleDaily.Schedule_UpdateScheduleID (pnlScheduleDaily.Apply.cs:150) then UpdateScheduleIDInRoster (:175).
                Assert.True(clsSQL.Schedule_UpdateSingleRecord(b, "sch_id", c));
                clsSQL.Schedule_UpdateScheduleID(c, b);

                // Neither earlier ID may remain as a schedule.
                Assert.False(clsSQL.Schedule_CheckExisted(a) || clsSQL.Schedule_CheckExisted(b));
                Assert.Equal("S" + a, clsSQL.Sche_Get(c).Rows[0]["Name"].ToString());
                // MaxWorkHour, set to '9' under a, must read back under c.
                Assert.Equal("9", clsSQL.Schedule_Settings_GetSingleRecord(c, "MaxWorkHour"));
            }
            finally
            {
                foreach (string id in new[] { a, b, c }) clsSQL.Schedule_Remove(id);
            }
        }

        [Fact]
        public void TheRostersDaysOfAScheduleGivenANewIDHoldItUnderTheNewID()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            Assert.True(clsSQL.Schedule_Create("1420003", "s38i Day", "", 0));
            Assert.True(clsSQL.Roster_Create("1420003", "s38i Roster", "", 0));
            try
            {
                // Lays out the roster's 2026 calendar, so the March row exists for the two writes
                // below.
                Assert.True(clsSQL.Roster_Weekly_Create_Simple("1420003", 2026));
                // pnlRoster.SaveCalendar's save of day 6 (班DE6, 日DE6, 選DE6), and winHolidaySche's schedule of day 5 (its own UPDATE).
                Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord("1420003", new DateTime(2026, 3, 6), new[] { "班DE6", "日DE6", "選DE6" }, new[] { "1420003", "(默認)", "(默認)" }));
                // A raw UPDATE writes the schedule ID into column A5 of the March row, as
                // winHolidaySche does. Day 6 goes through the roster save, so the rename is
                // checked on cells written both ways.
                Assert.True(clsCommon.SQLUpdateCommand("Update Atnd_RosterCalendar Set A5 = 1420003 Where RosterCode = '1420003' and AYear = 2026 and AMonth = 3"));
                // pnlScheduleDaily.Schedule_UpdateScheduleID, then UpdateScheduleIDInRoster.
                Assert.True(clsSQL.Schedule_UpdateSingleRecord("1420003", "sch_id", "1420004"));
                clsSQL.Schedule_UpdateScheduleID("1420004", "1420003");

                // pnlRoster's month and winHolidaySche's list (the schedules Generate takes) under the new ID.
                Assert.Equal("1420004", clsSQL.Roster_Calendar_Get("1420003", 2026, 3).Rows[0]["Schedule6"].ToString());
                // Roster_Calendar_GetMonth returns every roster's row for the month, so it is
                // filtered by RosterCode.
                System.Data.DataRow month = clsSQL.Roster_Calendar_GetMonth(2026, 3).Select("RosterCode = '1420003'")[0];
                Assert.Equal("1420004", month["A5"].ToString());
                // A6 is the day-6 cell the roster save wrote; both day cells must now hold the new
                // ID.
                Assert.Equal("1420004", month["A6"].ToString());
            }
            finally
            {
                // The roster and both schedule IDs are removed; 1420003 is removed too in case the
                // rename never ran.
                clsSQL.Roster_Remove("1420003");
                clsSQL.Schedule_Remove("1420003");
                clsSQL.Schedule_Remove("1420004");
            }
        }

        [Fact]
        public void TheRostersAutoScheduleOfAScheduleGivenANewIDHoldsItUnderTheNewID()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            Assert.True(clsSQL.Schedule_Create("1425001", "s38j Day", "", 0));
            Assert.True(clsSQL.Roster_Create("1425001", "s38j Roster", "", 0));
            try
            {
                // pnlRosterShift.Apply's save of the auto-schedule dialog (AutoSche_DayType, AutoSche_Sche_1..3).
                Assert.True(clsSQL.Roster_UpdateMultiRecord("1425001", new[] { "AutoSche_DayType", "AutoSche_Sche_1", "AutoSche_Sche_2", "AutoSche_Sche_3" }, new[] { "1", "1425001", "1425003", "1425001" }));
                // pnlScheduleDaily.Schedule_UpdateScheduleID, then UpdateScheduleIDInRoster.
                Assert.True(clsSQL.Schedule_UpdateSingleRecord("1425001", "sch_id", "1425002"));
                clsSQL.Schedule_UpdateScheduleID("1425002", "1425001");

                // pnlRoster.Load reads the dialog's schedules back with Roster_GetAllInfo.
                System.Data.DataRow roster = clsSQL.Roster_GetAllInfo("1425001").Rows[0];
                // Only the matching slots change: 1425001 becomes 1425002 in slots 1 and 3, and
                // 1425003 stays.
                Assert.Equal("1425002|1425003|1425002", roster["AutoSchedule_Schedule_1"] + "|" + roster["AutoSchedule_Schedule_2"] + "|" + roster["AutoSchedule_Schedule_3"]);
            }
            finally
            {
                clsSQL.Roster_Remove("1425001");
                clsSQL.Schedule_Remove("1425001");
                clsSQL.Schedule_Remove("1425002");
            }
        }
    }
}
