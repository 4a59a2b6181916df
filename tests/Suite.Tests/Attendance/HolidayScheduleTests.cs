/*
 * Tests the roster calendar that the holiday schedule dialog and the roster pages write, read back
 * the way the holiday list, the dialog and schedule generation read it, and also the holiday
 * list's saved start and end. Each roster test creates a roster with a random six-digit id and
 * fills its weekly calendar for one year. It then edits one day, by raw SQL or by the clsSQL and
 * clsFuncs builders, and checks Roster_Get, RosterCalendar_GetYearandMonth and GetCurrentSchedule.
 * A month row's A columns hold one schedule per day of the month, so A5 is the fifth. Fixtures are
 * removed in finally.
 */
using System;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.core;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The holiday list and winHolidaySche's schedule for a roster's holiday, read back as the list, the dialog and the sheet read them, against MariaDB.</summary>
    [Collection("SystemSettings")]
    public class HolidayScheduleTests
    {
        [Fact]
        public void AHolidaysScheduleIsWhatTheDialogAndTheSheetRead()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string id = new Random().Next(100000, 999999).ToString();
            // The roster uses the same value as both id and name. Its weekly calendar must exist
            // for the year, or the month lookup below has no row to find or update.
            Assert.True(clsSQL.Roster_Create(id, id, "", 0));
            Assert.True(clsSQL.Roster_Weekly_Create_Simple(id, 2031));
            try
            {
                // DisplayMain: the active rosters (Status, RosterID, ScheCode, RosterName) and their month by RosterCode.
                DataRow roster = clsSQL.Roster_Get().Select("RosterID = '" + id + "'")[0];
                Assert.Equal("Active", roster["Status"].ToString());
                // A new roster has no ScheCode yet, so the column holds DBNull rather than an
                // empty string.
                Assert.Equal(DBNull.Value, roster["ScheCode"]);
                // The roster has exactly one calendar row for the month, matched through its
                // RosterCode.
                Assert.Single(Function.RosterCalendar_GetYearandMonth(2031, 3).Select("RosterCode=" + roster["RosterCode"]));

                // The statement btnUpdate_Click builds when schedule 7 is picked for a one-day holiday (5 March).
                Assert.True(clsCommon.SQLUpdateCommand("Update Atnd_RosterCalendar Set A5 = 7 Where RosterCode = '" + id + "' and AYear = 2031 and AMonth = 3;"));

                DataRow[] month = Function.RosterCalendar_GetYearandMonth(2031, 3).Select("RosterCode=" + id);
                Assert.Equal("7", month[0]["A5"].ToString());

                DataTable users = new DataTable();
                users.Columns.Add("UserID");
                users.Columns.Add("DutyGroup");
                users.Rows.Add("U" + id, id);
                bool[] existed = null;
                bool open = false;
                // The user belongs to the roster through DutyGroup, so the first slot generated
                // for the fifth is the 7 written to A5.
                Assert.Equal(7, AttendanceAlgorithm.GetCurrentSchedule("U" + id, new DateTime(2031, 3, 5), null, users, null, null, null, ref existed, ref open)[0]);
            }
            finally
            {
                clsSQL.Roster_Remove(id);
            }
        }

        [Fact]
        public void GenerateReadsTheRosterDaySavedLastByTheRosterPageOrTheHolidayDialog()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string id = new Random().Next(100000, 999999).ToString();
            DateTime day = new DateTime(2031, 3, 5);
            Assert.True(clsSQL.Roster_Create(id, id, "", 0));
            Assert.True(clsSQL.Roster_Weekly_Create_Simple(id, 2031));
            DataTable users = new DataTable();
            users.Columns.Add("UserID");
            users.Columns.Add("DutyGroup");
            users.Rows.Add("U" + id, id);
            bool[] existed = null;
            bool open = false;
            // Each call reads the database again, so it returns whichever write reached the day
            // last.
            Func<int[]> generate = () => AttendanceAlgorithm.GetCurrentSchedule("U" + id, day, null, users, null, null, null, ref existed, ref open);
            // pnlRosterShift's regeneration of a workday (day type 0) with shifts 3 and 4, as it commits it.
            string rosterPage = clsFuncs.Roster_Calendar_ReturnUpdateQuery(id, day, clsSQL.RosterCalendar_DayType + "='0', SHIFT_5='3|4'");
            try
            {
                Assert.True(clsCommon.SQLUpdateCommand(rosterPage));
                Assert.Equal(new[] { 3, 4, -1 }, generate());
                // The day type is read from the display column named by the day-type prefix plus
                // the day number.
                Assert.Equal("0", clsSQL.Roster_GetRosterCalendarDisplay(id, day, day).Rows[0][clsSQL.RosterCalendar_DayType + day.Day].ToString());
                // A5 shows only the first shift, 3, while generation still returns both 3 and 4.
                Assert.Equal("3", Function.RosterCalendar_GetYearandMonth(2031, 3).Select("RosterCode=" + id)[0]["A5"].ToString());

                // winHolidaySche picks schedule 7, then the roster page saves the day again: the last save is what Generate reads.
                Assert.True(clsCommon.SQLUpdateCommand("Update Atnd_RosterCalendar Set A5 = 7 Where RosterCode = '" + id + "' and AYear = 2031 and AMonth = 3;"));
                // Writing A5 directly replaces both shifts with the single schedule 7.
                Assert.Equal(new[] { 7, -1, -1 }, generate());
                Assert.True(clsCommon.SQLUpdateCommand(rosterPage));
                // Replaying the roster page's save brings back 3 and 4: the write that came last
                // decides.
                Assert.Equal(new[] { 3, 4, -1 }, generate());

                // winRosterBatch sets schedule 5 and, on a "Level1" roster, shift-off schedule 6 (its SaveData's pairs).
                Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord(id, day, "s5='5'so, so5='6'"));
                Assert.Equal(new[] { 5, 6, -1 }, generate());
            }
            finally
            {
                clsSQL.Roster_Remove(id);
            }
        }

        [Fact]
        public void TheHolidayListReadsASavedHolidayUnderItsColumns()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string name = "H" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The list's save (pnlHolidayList.Lost.cs): a holiday from 30 December to 2 January of 2032.
            Assert.True(clsSQL.Holiday_Create(name, clsFuncs.Convert_ToActualDateTime(2032, 12, 30), clsFuncs.Convert_ToActualDateTime(2032, 1, 2)));
            try
            {
                // Access_ShowData's reads of the year's holidays.
                DataRow row = clsSQL.Access_GetHoliday(2032, 2032).Select("Description = '" + name + "'")[0];
                // idHolidayDay carries the year, followed by the start month and day and the end
                // month and day. The end month 1 is below the start month 12, and the read keeps
                // them as saved.
                Assert.Equal(new[] { 2032, 12, 30, 1, 2 }, new[] { "idHolidayDay", "startMonth", "startDay", "endMonth", "endDay" }.Select(c => clsCommon.ToInt(row[c])).ToArray());
                // idHolidayMonth repeats the holiday's id rather than a month.
                Assert.Equal(row["HolidayID"].ToString(), row["idHolidayMonth"].ToString());
                Assert.Equal(string.Empty, row["HolidayLocale"].ToString());
            }
            finally
            {
                // The holiday is found and deleted by its unique generated name.
                clsCommon.SQLUpdateCommand("DELETE FROM holiday WHERE Name = @name", new System.Collections.Generic.Dictionary<string, object> { { "@name", name } });
            }
        }
    }
}
