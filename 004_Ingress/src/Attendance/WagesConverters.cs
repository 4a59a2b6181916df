/*
 * WPF binding converters that read a wage string of three pipe-separated parts and turn it into
 * display hints. Two single-value converters return bold and italic when any part differs from
 * "0.0000". A multi-value converter builds a ToolTip from a time, the wage string and an optional
 * staff incentive value. The checks compare text, so a zero written any other way, such as "0" or
 * "0.00", counts as nonzero. All three convert one way only, because ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Ingress.Attendance;

namespace Ingress.Attendance
{
    public class WagesToFontWeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value yields null, not FontWeights.Normal.
            if (value == null)
                return null;

            string[] wageInfoArray = value.ToString().Split('|');

            // Only a string with exactly three parts is checked. Any other count, such as "1|2",
            // falls through to Normal.
            if (wageInfoArray.Length == 3)
            {
                // "0.0000|0.0000|0.0000" stays Normal. "0.0000|1.5000|0.0000" gives Bold, since
                // one part differs.
                if (wageInfoArray[0] != "0.0000" || wageInfoArray[1] != "0.0000" || wageInfoArray[2] != "0.0000")
                    return FontWeights.Bold;
            }
            return FontWeights.Normal;
        }       

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class WagesToFontStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            string[] wageInfoArray = value.ToString().Split('|');

            if (wageInfoArray.Length == 3)
            {
                // Same three-part rule as the weight converter, so both mark the same values.
                if (wageInfoArray[0] != "0.0000" || wageInfoArray[1] != "0.0000" || wageInfoArray[2] != "0.0000")
                    return FontStyles.Italic;
            }
            return FontStyles.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class WagesToTooltipConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)        
        {
            if (values == null || values.Length == 0)
                return null;

            // values[0] is the time text that is appended to the tooltip.
            string time = values[0].ToString();

            // The string form of UnsetValue is the marker for "no staff incentive". Both the final
            // check and the content builder compare against it.
            string staffIncentiveWages = DependencyProperty.UnsetValue.ToString();

            string normalWages = "0.0000";

            string otWages = "0.0000";

            string incentiveWages = "0.0000";

            ToolTip tooltip;

            if (values.Length == 2)
            {
                // With two values, the wage text "Update" suppresses the tooltip.
                if (values[1].ToString() == "Update")
                    return null;

                string wage = values[1].ToString();

                string[] tempWageArray = wage.Split('|');
                if (tempWageArray.Length == 3)
                {
                    normalWages = tempWageArray[0];
                    otWages = tempWageArray[1];
                    incentiveWages = tempWageArray[2];
                }
            }
            else if (values.Length == 3)
            {
                // Null is returned only when the wage is "Update" or unset and the staff value is
                // also unset. Otherwise either source can produce a tooltip.
                if ((values[1].ToString() == "Update" || values[1] == DependencyProperty.UnsetValue) && values[2] == DependencyProperty.UnsetValue)
                    return null;

                string wage = values[1].ToString();

                string[] tempWageArray = wage.Split('|');
                // A wage string without exactly three parts keeps the "0.0000" defaults.
                if (tempWageArray.Length == 3)
                {
                    normalWages = tempWageArray[0];
                    otWages = tempWageArray[1];
                    incentiveWages = tempWageArray[2];
                }

                if (values[2] != DependencyProperty.UnsetValue)
                    staffIncentiveWages = values[2].ToString();                
            }

            // Any other length of values, such as 1 or 4, keeps all defaults, so it lands here and
            // returns null.
            if (normalWages == "0.0000" && otWages == "0.0000" && incentiveWages == "0.0000" && staffIncentiveWages == DependencyProperty.UnsetValue.ToString())
                return null;

            else
            {
                tooltip = new ToolTip();
                // Time "08:00", wage "1.0000|0.0000|0.0000" and no staff value give
                // "NW1.0000OT0.0000Incentive0.0000time08:00".
                tooltip.Content = "NW" + normalWages + "OT" + otWages + "Incentive" + incentiveWages + "time" + time + (staffIncentiveWages == DependencyProperty.UnsetValue.ToString() ? "" : "staff wages" + staffIncentiveWages);

                return tooltip;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)        
        {
            throw new NotImplementedException();
        }
    }
}
