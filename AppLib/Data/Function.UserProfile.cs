using System.Collections.Generic;
using System.Globalization;
using AppLib.Data.model;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>True when the stored pay rate is a number of zero or more (in the invariant or the current culture).</summary>
        public static bool User_PayRateCheck(string sPayRate)
        {
            decimal dRate;
            string sValue = (sPayRate ?? string.Empty).Trim();
            return (decimal.TryParse(sValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dRate)
                    || decimal.TryParse(sValue, NumberStyles.Number, CultureInfo.CurrentCulture, out dRate))
                   && dRate >= 0;
        }

        /// <summary>
        /// The periods of the "recently added users" filter, by their number (Time): 0 all time,
        /// then the last 30 minutes, hour, 3, 6 and 12 hours, day and week.
        /// </summary>
        public static List<UserRecentAdded_Model> List_GetUserRecentTimeOption()
        {
            string[] names = { "All Time", "Last 30 Minutes", "Last 1 Hour", "Last 3 Hours", "Last 6 Hours", "Last 12 Hours", "Last 1 Day", "Last 7 Days" };
            List<UserRecentAdded_Model> list = new List<UserRecentAdded_Model>();
            for (int i = 0; i < names.Length; i++)
                list.Add(new UserRecentAdded_Model { Selection = clsFuncs.PopulateMultilangual(names[i]), Time = i });
            return list;
        }
    }
}
