using System;
using System.Collections.Generic;
using System.Globalization;

namespace Ingress.Attendance
{
    public partial class winWages
    {
        /// <summary>The wage rates of a day as whole numbers.</summary>
        private static class wages
        {
            // Work, overtime and differential overtime rates, each rounded to a whole number;
            // a rate that is no number counts as 0. The day type does not change them.
            public static List<string> ConvertStringToIntegerValues(string work, string ot, string diffOT, string dayType)
            {
                List<string> values = new List<string>();
                foreach (string rate in new[] { work, ot, diffOT })
                {
                    decimal d;
                    decimal.TryParse((rate ?? string.Empty).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out d);
                    values.Add(Math.Round(d, MidpointRounding.AwayFromZero).ToString("0", CultureInfo.InvariantCulture));
                }
                return values;
            }
        }
    }
}
