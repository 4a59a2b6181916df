/*
 * Checks how AttendanceAlgorithm.Get_Rounding_Audit rounds a punch time. It passes minutes since
 * midnight and returns both the minute count and the "hh:mm" text through ref parameters. Step
 * rounding is tested on a schedule with no windows, then a punch inside a first-rounding window is
 * tested.
 */
using AppLib.core;
using AppLib.model;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    public class RoundingTests
    {
        /// <summary>
        /// Every rounding window field is set to -1, so no window applies and only the mode and
        /// step decide the result.
        /// </summary>
        private static ObjSche NoWindows() => new ObjSche
        {
            first_rounding = -1, first_rounding_from = -1, first_rounding_to = -1,
            last_rounding = -1, last_rounding_from = -1, last_rounding_to = -1
        };

        [Fact]
        public void APunchRoundsUpOrDownToItsStep()
        {
            int minute = 0; string time = null;
            // Mode 1 with step 15: 8*60+7 = 487 minutes rounds up to 495, which is "08:15".
            AttendanceAlgorithm.Get_Rounding_Audit(NoWindows(), 1, 15, 8 * 60 + 7, "08:07", ref minute, ref time);
            Assert.Equal("08:15", time);
            // Mode 2 rounds the same 487 down to 480, and both ref outputs are checked.
            AttendanceAlgorithm.Get_Rounding_Audit(NoWindows(), 2, 15, 8 * 60 + 7, "08:07", ref minute, ref time);
            Assert.Equal(8 * 60, minute);
            Assert.Equal("08:00", time);
        }

        [Fact]
        public void APunchInsideTheFirstRoundingWindowTakesItsTime()
        {
            ObjSche sche = NoWindows();
            // The window runs from 525 to 545 minutes (08:45–09:05) and its time is 540.
            sche.first_rounding = 9 * 60; sche.first_rounding_from = 8 * 60 + 45; sche.first_rounding_to = 9 * 60 + 5;
            int minute = 0; string time = null;
            // The punch at 530 minutes lies inside the window, so the expected result is the
            // window's 09:00.
            AttendanceAlgorithm.Get_Rounding_Audit(sche, 1, 30, 8 * 60 + 50, "08:50", ref minute, ref time);
            Assert.Equal("09:00", time);
        }
    }
}
