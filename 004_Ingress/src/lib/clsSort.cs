using System;

namespace Ingress.lib
{
    /// <summary>Sort order of grid cells that show times as text.</summary>
    public static class clsSort
    {
        /// <summary>Times compare as times ("9:00" before "10:00", "08:00 PM" after "09:00 AM"); text that is no time sorts as text, after the times.</summary>
        public static int Compare(string value1, string value2)
        {
            DateTime time1, time2;
            bool isTime1 = DateTime.TryParse(value1, out time1);
            bool isTime2 = DateTime.TryParse(value2, out time2);
            if (isTime1 && isTime2) return time1.TimeOfDay.CompareTo(time2.TimeOfDay);
            if (isTime1 != isTime2) return isTime1 ? -1 : 1;
            return string.Compare(value1, value2, StringComparison.CurrentCulture);
        }
    }
}
