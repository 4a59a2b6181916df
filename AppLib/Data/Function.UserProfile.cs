using System.Globalization;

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
    }
}
