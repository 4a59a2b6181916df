/*
 * Pure tests of clsFuncs' time formatting that need no database: adding hour-and-minute strings
 * with a carry at 60 minutes, formatting minute counts as clock times, and unpacking a
 * controller's packed seconds.
 */
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    public class ReportTimeTests
    {
        [Fact]
        public void TwoTimesAddWithTheMinutesCarriedIntoTheHours()
        {
            // 45 plus 30 minutes is 75, carried as 1 hour 15, so 1.45 plus 0.30 gives 2.15; the
            // flag picks the dot form over the colon form.
            Assert.Equal("2.15", clsFuncs.Report_AddTwoStringTime("1.45", "0.30", true));
            Assert.Equal("02:15", clsFuncs.Report_AddTwoStringTime("1:45", "0:30", false));
            Assert.Equal(2.15m, decimal.Parse(clsFuncs.Report_AddTwoStringTime("0", clsFuncs.GetTotalShort(135), true), System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ATimeOfDayWrapsAtMidnightButATotalDoesNot()
        {
            // 1500 minutes is 25 hours: as a time of day it wraps to 01:00, and as a total it
            // stays 25:00.
            Assert.Equal("01:00", clsFuncs.GetWOSHour(1500, false));
            Assert.Equal("25:00", clsFuncs.GetWOSHour(1500, true));
        }

        [Fact]
        public void AControllersPackedTimeReadsBackAsItsDate()
        {
            // 2026-03-05 08:30:15: ((26 * 12 + 2) * 31 + 4) days, then the time of day.
            int packed = ((26 * 12 + 2) * 31 + 4) * 86400 + 8 * 3600 + 30 * 60 + 15;
            Assert.Equal("2026-03-05 08:30:15", clsFuncs.Controller_ConvertTimeSecondToCheckTime(packed));
        }
    }
}
