using System;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>A new schedule's week as the new-schedule window creates it, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class ScheduleCreateTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ANewWeeklyScheduleHasSevenDaysWithTheRestDayOff()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            RestdaySelection restingDay = SystemSettings.RestingDay;
            string sche = new Random().Next(100000, 999999).ToString();
            try
            {
                SystemSettings.RestingDay = RestdaySelection.Friday;
                Assert.True(clsSQL.Schedule_Create(sche, "Weekly", "", 0));
                Assert.True(clsSQL.Schedule_Weekly_Create(sche));

                DataTable week = clsSQL.Schedule_GetScheduleWeekday(sche);
                Assert.Equal(7, week.Rows.Count);
                Assert.Equal(new[] { "0", "0", "0", "0", "0", "1", "0" },
                    week.Rows.Cast<DataRow>().OrderBy(r => clsCommon.ToInt(r["Weekday"])).Select(r => r[clsSQL.ScheduleWeekday_DayType].ToString()).ToArray());
            }
            finally
            {
                SystemSettings.RestingDay = restingDay;
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void LayingOutTheWeekAgainKeepsTheDaysAlreadySet()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = new Random().Next(100000, 999999).ToString();
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Daily", "", 1));
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, "2", new[] { clsSQL.ScheduleWeekday_DayType }, new[] { "1" }));
                Assert.True(clsSQL.Schedule_Daily_Create(sche));

                DataTable week = clsSQL.Schedule_GetScheduleWeekday(sche);
                Assert.Equal(7, week.Rows.Count);
                Assert.Equal("1", week.Rows.Cast<DataRow>().Single(r => clsCommon.ToInt(r["Weekday"]) == 2)[clsSQL.ScheduleWeekday_DayType].ToString());
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }

        [Fact]
        public void ADailySchedulesRangeTimesAreLoadedBackUnderTheNamesItsGridSavesThemFrom()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string sche = new Random().Next(100000, 999999).ToString();
            try
            {
                Assert.True(clsSQL.Schedule_Create(sche, "Daily", "", 1));
                // pnlScheduleDaily's save of the range grid's row.
                Assert.True(clsSQL.Schedule_Weekday_UpdateMultiRecord(sche, "list", new[] { "strWorking_IO", "strDone_IO" }, new[] { "08:00", "17:00" }));
                DataRow range = clsSQL.Schedule_GetScheduleWeekday_Daily(sche, "").Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { "08:00", "17:00", "" }, new[] { range["strWorking"], range["strDone"], range["strBreak"] }.Select(v => (object)v.ToString()).ToArray());
            }
            finally
            {
                clsSQL.Schedule_Remove(sche);
            }
        }
    }
}
