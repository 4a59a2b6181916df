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
            int zone = new Random().Next(100000, 999999);
            clsCommon.SQLUpdateCommand("INSERT INTO holiday (Name, StartDate, EndDate, TimeZoneID) VALUES ('Span', '2026-12-31', '2027-01-02', @zone)", new Dictionary<string, object> { ["@zone"] = zone });

            using (DataTable dt = clsFuncs.Holiday_GetGlobalization())
            {
                DataRow[] rows = dt.Select(clsConst.HolidayColumn_TimeZone + " = " + zone);
                Assert.Equal(3, rows.Length);
                Assert.Equal(31, rows[0][clsConst.HolidayColumn_Day]);
                Assert.Equal(2027, rows[2][clsConst.HolidayColumn_Year]);
                Assert.Equal(1, rows[2][clsConst.HolidayColumn_Month]);
                Assert.Equal(clsCommon.ToInt(rows[0][ClientCmd_Field.ID]) + 2, rows[2][ClientCmd_Field.ID]);
                string controller = clsFuncs.Controller_GetHolidayFromDataTable(new DataView(dt, clsConst.HolidayColumn_TimeZone + " = " + zone, "", DataViewRowState.CurrentRows).ToTable());
                Assert.Equal("Holiday=20261231\tHolidayType=0\tLoop=0\r\nHoliday=20270101\tHolidayType=0\tLoop=0\r\nHoliday=20270102\tHolidayType=0\tLoop=0", controller);
            }
            clsCommon.SQLUpdateCommand("DELETE FROM holiday WHERE TimeZoneID = @zone", new Dictionary<string, object> { ["@zone"] = zone });
        }

        [Fact]
        public void NewAccessGroupTakesTheNextUserGroup()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            int next = clsSQL.Access_GetUserGroup();
            int id = clsSQL.Access_CreateAccessGroup("G" + next, next);

            Assert.Equal(next + 1, clsSQL.Access_GetUserGroup());
            clsSQL.Access_RemoveAccessGroup(id.ToString());
        }
    }
}
