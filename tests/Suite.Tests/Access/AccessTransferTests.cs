/*
 * Checks how AppLib expands stored holidays into one row per day for the terminals and formats
 * those days as controller lines, and how a new access group is numbered. The holiday tests insert
 * rows straight into the holiday or timezone tables and read them back through
 * clsFuncs.Holiday_GetGlobalization. They filter those rows by time zone id or by year and month,
 * so rows from other tests are ignored. Each test sets the static SystemSettings itself before
 * touching the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Access
{
    /// <summary>The reads under the access screens: holidays as the terminals take them, the user group of a new access group.</summary>
    [Collection("SystemSettings")]
    public class AccessTransferTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void HolidaySpanGivesOneRowADayWithItsTimeZone()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // A random time zone id marks this test's holiday, so the filter and the final delete
            // touch only it.
            int zone = new Random().Next(100000, 999999);
            // One stored holiday row spans three days across a year end.
            clsCommon.SQLUpdateCommand("INSERT INTO holiday (Name, StartDate, EndDate, TimeZoneID) VALUES ('Span', '2026-12-31', '2027-01-02', @zone)", new Dictionary<string, object> { ["@zone"] = zone });

            using (DataTable dt = clsFuncs.Holiday_GetGlobalization())
            {
                // The column names come from clsConst; the three days of the one stored row must
                // expand to three rows.
                DataRow[] rows = dt.Select(clsConst.HolidayColumn_TimeZone + " = " + zone);
                Assert.Equal(3, rows.Length);
                Assert.Equal(31, rows[0][clsConst.HolidayColumn_Day]);
                Assert.Equal(2027, rows[2][clsConst.HolidayColumn_Year]);
                Assert.Equal(1, rows[2][clsConst.HolidayColumn_Month]);
                // The ID column numbers the expanded days one after another, so the third day's ID
                // is the first one's plus two.
                Assert.Equal(clsCommon.ToInt(rows[0][ClientCmd_Field.ID]) + 2, rows[2][ClientCmd_Field.ID]);
                // A DataView filtered to this zone is turned back into a table, so the text covers
                // only the three days: each day is a tab-separated Holiday line with HolidayType
                // and Loop 0, joined by CRLF with no trailing break.
                string controller = clsFuncs.Controller_GetHolidayFromDataTable(new DataView(dt, clsConst.HolidayColumn_TimeZone + " = " + zone, "", DataViewRowState.CurrentRows).ToTable());
                Assert.Equal("Holiday=20261231\tHolidayType=0\tLoop=0\r\nHoliday=20270101\tHolidayType=0\tLoop=0\r\nHoliday=20270102\tHolidayType=0\tLoop=0", controller);
            }
            clsCommon.SQLUpdateCommand("DELETE FROM holiday WHERE TimeZoneID = @zone", new Dictionary<string, object> { ["@zone"] = zone });
        }

        [Fact]
        public void AHolidaySavedFromTheHolidayListIsSentUnderTheFirstHolidayTimeZone()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // The fixed id is inserted as a holiday time zone (IsHoliday 1), and the unique name
            // is also the holiday's name, used for cleanup.
            var p = new Dictionary<string, object> { ["@zone"] = 1020001, ["@name"] = "H" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            clsCommon.SQLUpdateCommand("INSERT INTO timezone (TimeZoneID, Name, IsHoliday) VALUES (@zone, @name, 1)", p);
            try
            {
                // pnlHolidayList's save (InsertHolidayIntoHolidayGroup) of 1-2 May 2041; winTransferHoliday.SendCommand writes the rows whose time zone is not 0.
                Assert.True(clsSQL.Holiday_Create(p["@name"].ToString(), clsFuncs.Convert_ToActualDateTime(2041, 5, 1), clsFuncs.Convert_ToActualDateTime(2041, 5, 2)));
                // Year and month pick out this test's two days.
                DataRow[] rows = clsFuncs.Holiday_GetGlobalization().Select(clsConst.HolidayColumn_Year + " = 2041 AND " + clsConst.HolidayColumn_Month + " = 5");
                Assert.Equal(2, rows.Length);
                // Each expanded day must carry the value Access_GetFirstHolidayTZ returns.
                Assert.All(rows, r => Assert.Equal(clsSQL.Access_GetFirstHolidayTZ(), r[clsConst.HolidayColumn_TimeZone]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM holiday WHERE Name = @name", p);
                clsCommon.SQLUpdateCommand("DELETE FROM timezone WHERE TimeZoneID = @zone", p);
            }
        }

        [Fact]
        public void NewAccessGroupTakesTheNextUserGroup()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // With no argument, Access_GetUserGroup gives the next user group number; creating a
            // group with it must raise that number by one.
            int next = clsSQL.Access_GetUserGroup();
            int id = clsSQL.Access_CreateAccessGroup("G" + next, next);

            Assert.Equal(next + 1, clsSQL.Access_GetUserGroup());
            clsSQL.Access_RemoveAccessGroup(id.ToString());
        }
    }
}
