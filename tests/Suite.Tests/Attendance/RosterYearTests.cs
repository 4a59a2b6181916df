using System;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The roster screens' year list and next-year calendar, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class RosterYearTests
    {
        static void UseMariaDb()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void OpeningARosterLaysOutNextYearsCalendarOnce()
        {
            UseMariaDb();
            string id = "Y" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(clsSQL.Roster_Create(id, id, "", 0));
            int nextYear = DateTime.Now.Year + 1;
            Assert.False(clsSQL.Roster_CheckCalendarExisted(id, nextYear));

            clsFuncs.Roster_CheckNextYear(id, 0);
            clsFuncs.Roster_CheckNextYear(id, 0);

            DataTable days = clsSQL.Roster_GetRosterCalendarDisplay(id, new DateTime(nextYear, 1, 1), new DateTime(nextYear, 12, 31));
            Assert.Equal(DateTime.IsLeapYear(nextYear) ? 366 : 365, days.Rows.Count);
        }

        [Fact]
        public void NoRosterChosenLaysOutNothing()
        {
            UseMariaDb();
            clsFuncs.Roster_CheckNextYear(0, 0);
            Assert.False(clsSQL.Roster_CheckCalendarExisted("0", DateTime.Now.Year + 1));
        }

        [Fact]
        public void TheYearListEndsWithTheNextYear()
        {
            var years = clsFuncs.List_GetYear(2026);
            Assert.Equal(2027, years.Last().YearNo);
            Assert.Contains(years, y => y.YearNo == 2026 && y.YearText == "2026");
        }

        [Fact]
        public void AYearsHolidaysAreThoseOverlappingIt()
        {
            UseMariaDb();
            SystemSettings.Calendar = CalendarType.Gregorian;
            string name = "H" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(clsCommon.SQLUpdateCommand("INSERT INTO holiday (Name, StartDate, EndDate) VALUES (@name, @start, @end)",
                new System.Collections.Generic.Dictionary<string, object> { { "@name", name }, { "@start", new DateTime(2030, 12, 31) }, { "@end", new DateTime(2031, 1, 1) } }));
            Assert.Contains(Function.Attendance_GetHoliday("2030").Rows.Cast<DataRow>(), r => r["Name"].ToString() == name);
            Assert.Contains(Function.Attendance_GetHoliday("2031").Rows.Cast<DataRow>(), r => r["Name"].ToString() == name);
            Assert.DoesNotContain(Function.Attendance_GetHoliday("2029").Rows.Cast<DataRow>(), r => r["Name"].ToString() == name);
        }
    }
}
