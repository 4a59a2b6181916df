// Stand-in for FarsiLibrary.FX.Utils.CultureHelper: the calendar in use, as a
// System.Globalization calendar, and the first day of the week.
using System;
using System.Globalization;

namespace FarsiLibrary.FX.Utils
{
    public static class CultureHelper
    {
        public static CalendarType CalendarType { get; set; } = CalendarType.Gregorian;

        /// <summary>The first day of the week that the date controls show.</summary>
        public static DayOfWeek DayOfWeek { get; set; } = DayOfWeek.Sunday;

        public static Calendar CurrentCalendar
        {
            get
            {
                switch (CalendarType)
                {
                    case CalendarType.Persian:
                        return new PersianCalendar();
                    case CalendarType.Hijri:
                        return new HijriCalendar();
                    default:
                        return new GregorianCalendar();
                }
            }
        }
    }
}
