using System.Collections.Generic;
using System.Globalization;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Fills the list with the months of the year (iValue 1 to 12, sValue the month's name in the screens' culture).</summary>
        public static void List_ReturnMonth(List<CalendarHoliday> lstMonths)
        {
            if (lstMonths == null)
                return;
            for (int iMonth = 1; iMonth <= 12; iMonth++)
                lstMonths.Add(new CalendarHoliday { iValue = iMonth, sValue = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(iMonth) });
        }

        /// <summary>Fills the list with the days of the longest month (1 to 31), so any day of any month can be chosen.</summary>
        public static void List_ReturnDay_Max(List<CalendarHoliday> lstDays)
        {
            if (lstDays == null)
                return;
            for (int iDay = 1; iDay <= 31; iDay++)
                lstDays.Add(new CalendarHoliday { iValue = iDay, sValue = iDay.ToString() });
        }

        /// <summary>The pattern of a date in the system's date format (as GetToStringDateFormat, e.g. "yyyy-MM-dd").</summary>
        public static string sReturnDateFormat()
        {
            return GetToStringDateFormat();
        }
    }
}
