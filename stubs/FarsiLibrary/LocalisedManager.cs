// Stand-in for FarsiLibrary.FX.Utils.LocalisedManager: the month and weekday names and the Today
// text that the date controls show; null names mean the calendar's own.
using System.Collections.Generic;

namespace FarsiLibrary.FX.Utils
{
    public static class LocalisedManager
    {
        public static List<string> ListMonthNames { get; set; }

        public static List<string> ListWeekdayNames { get; set; }

        public static string Today { get; set; }
    }
}
