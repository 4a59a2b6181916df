using System;

namespace AppLib.model
{
    /// <summary>
    /// A day of a user's roster over a year (the user roster grid): its date, the shift of an
    /// on-demand roster, or the round of a rotating roster and the day within the round.
    /// </summary>
    public class AttendanceRoster
    {
        public DateTime dTime { get; set; }
        public int iShiftIndex { get; set; }
        public int iRoundIndex { get; set; }
        public int iDayIndex { get; set; }
    }
}
