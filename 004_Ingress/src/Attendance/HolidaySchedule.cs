namespace Ingress.Attendance
{
    /// <summary>
    /// One holiday of the holiday list being edited: its year and its first and last month and day.
    /// </summary>
    public class HolidaySchedule
    {
        public int iYear { get; set; }
        public int iMonthStart { get; set; }
        public int iDayStart { get; set; }
        public int iMonthEnd { get; set; }
        public int iDayEnd { get; set; }
    }
}
