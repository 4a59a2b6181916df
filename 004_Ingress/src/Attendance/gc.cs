namespace Ingress.Attendance
{
    /// <summary>
    /// The modes winNewSchedule opens in and the kinds of schedule and roster it creates. A
    /// schedule's kind is its type number (0 weekly, 1 daily, 2 flexible); a roster's is 0 weekly,
    /// 1 shift.
    /// </summary>
    public static class gc
    {
        public enum en_frmUI { frmSimpleSchedule, frmSchedule, frmCopySchedule, frmRoster }

        public static class out_sD
        {
            public enum eSche
            {
                Fixed_Shift_Weekly = 0,
                Weekly_Fixed_Schedule = 0,
                Daily_Fixed_Schedule = 1,
                Flexi_Shift = 2,
                Roaster_Fixed_Schedule = 1
            }
        }
    }
}
