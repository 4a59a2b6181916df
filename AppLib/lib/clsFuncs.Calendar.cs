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
        public static Calendar GetSystemCalendar()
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
        /// <summary>The weekday numbers counted from 1 (1 = Sunday) of the seven days in a week that starts on the given first day.</summary>
        public static int[] TimeZone_GetValueDayOfWeek(DayOfWeek firstDayOfWeek)
        {
            int[] arrValues = new int[7];
            for (int i = 0; i < 7; i++)
                arrValues[i] = ((int)firstDayOfWeek + i) % 7 + 1;
            return arrValues;
        }

        /// <summary>
        /// Where each shown day's start and end time stand in a time zone string, which holds the
        /// seven days as "HHmmHHmm" from Sunday (as the time zone screens save them): fourteen
        /// offsets in the order the screens show the days from the given first day, first day's
        /// start, first day's end, ... last day's end.
        /// </summary>
        public static int[] TimeZone_GetTimeZoneDayOfWeek(DayOfWeek firstDayOfWeek)
        {
            int[] arrOffsets = new int[14];
            for (int iDay = 0; iDay < 7; iDay++)
            {
                int iPlace = ((int)firstDayOfWeek + iDay) % 7;
                arrOffsets[iDay * 2] = iPlace * 8;
                arrOffsets[iDay * 2 + 1] = iPlace * 8 + 4;
            }
            return arrOffsets;
        }

        /// <summary>The weekday (0 = Sunday) at the given place of a week that starts on the given first day.</summary>
        public static int Verify_ActualDayOfWeek(DayOfWeek firstDayOfWeek, int iIndex)
        {
            return (((int)firstDayOfWeek + iIndex) % 7 + 7) % 7;
        }

        /// <summary>The year, month and day, in the system's calendar, of a date given as text; all 0 when it is not a date.</summary>
        public static void SplitSpecialDate(string sDate, out int iYear, out int iMonth, out int iDay)
        {
            iYear = iMonth = iDay = 0;
            DateTime dtValue = clsCommon.ToDateTime(sDate);
            if (dtValue != DateTime.MinValue)
                DateTime_GetYearMonthDay(dtValue, ref iYear, ref iMonth, ref iDay);
        }

        /// <summary>The last day of the pay period (SystemSettings.PayrollCycle) that starts on the date.</summary>
        public static DateTime GetEndDatePayPeriod(DateTime dtStart)
        {
            switch (SystemSettings.PayrollCycle)
            {
                case PayrollCycle.Weekly: return dtStart.Date.AddDays(6);
                case PayrollCycle.BiWeekly: return dtStart.Date.AddDays(13);
                case PayrollCycle.SemiMonthly: return dtStart.Day <= 15 ? new DateTime(dtStart.Year, dtStart.Month, 15) : new DateTime(dtStart.Year, dtStart.Month, DateTime.DaysInMonth(dtStart.Year, dtStart.Month));
                default: return dtStart.Date.AddMonths(1).AddDays(-1);
            }
        }
    }
}
