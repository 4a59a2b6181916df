using System;

namespace AppLib.model
{
    /// <summary>A pay period: its first and last day.</summary>
    public class AttendancePayrollCalendar
    {
        public DateTime dStartDate { get; set; }
        public DateTime dEndDate { get; set; }
    }
}
