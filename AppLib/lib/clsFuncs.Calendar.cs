using System;
using System.Globalization;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The calendar that SystemSettings.Calendar names; the Gregorian calendar for Gregorian
        /// and for the calendars that .NET does not hold (Nepali, Ethiopian).
        /// </summary>
        private static Calendar GetSystemCalendar()
        {
            switch (SystemSettings.Calendar)
            {
                case CalendarType.Persian: return new PersianCalendar();
                case CalendarType.Hijri: return new HijriCalendar();
                case CalendarType.Minguo: return new TaiwanCalendar();
                default: return new GregorianCalendar();
            }
        }

        /// <summary>This year in the system's calendar.</summary>
        public static int GetCurrentYear_Globalization()
        {
            return GetSystemCalendar().GetYear(DateTime.Today);
        }

        /// <summary>The year, month and day of the date in the system's calendar.</summary>
        public static void DateTime_GetYearMonthDay(DateTime dtValue, ref int iYear, ref int iMonth, ref int iDay)
        {
            Calendar calendar = GetSystemCalendar();
            iYear = calendar.GetYear(dtValue);
            iMonth = calendar.GetMonth(dtValue);
            iDay = calendar.GetDayOfMonth(dtValue);
        }

        /// <summary>The date of a year, month and day of the system's calendar; a day past the month's end is its last day.</summary>
        public static DateTime Convert_ToActualDateTime(int iYear, int iMonth, int iDay)
        {
            Calendar calendar = GetSystemCalendar();
            iDay = Math.Min(Math.Max(iDay, 1), calendar.GetDaysInMonth(iYear, iMonth));
            return calendar.ToDateTime(iYear, iMonth, iDay, 0, 0, 0, 0);
        }

        /// <summary>The first and last day of a year of the system's calendar, and whether it is a leap year.</summary>
        public static void Get_CurrentYearStartEnd(int iYear, ref DateTime dtStart, ref DateTime dtEnd, ref bool isLeapYear)
        {
            Calendar calendar = GetSystemCalendar();
            int iLastMonth = calendar.GetMonthsInYear(iYear);
            dtStart = calendar.ToDateTime(iYear, 1, 1, 0, 0, 0, 0);
            dtEnd = calendar.ToDateTime(iYear, iLastMonth, calendar.GetDaysInMonth(iYear, iLastMonth), 0, 0, 0, 0);
            isLeapYear = calendar.IsLeapYear(iYear);
        }

        /// <summary>The Gregorian year, month and day of the first and last day of a year of the system's calendar.</summary>
        public static void Get_CurrentYearStartEnd(int iYear, out int iStartYear, out int iStartMonth, out int iStartDay, out int iEndYear, out int iEndMonth, out int iEndDay)
        {
            DateTime dtStart = DateTime.MinValue, dtEnd = DateTime.MinValue;
            bool isLeapYear = false;
            Get_CurrentYearStartEnd(iYear, ref dtStart, ref dtEnd, ref isLeapYear);
            iStartYear = dtStart.Year; iStartMonth = dtStart.Month; iStartDay = dtStart.Day;
            iEndYear = dtEnd.Year; iEndMonth = dtEnd.Month; iEndDay = dtEnd.Day;
        }
    }
}
