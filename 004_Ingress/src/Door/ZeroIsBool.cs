using System;
using System.Globalization;
using System.Windows.Data;

namespace Ingress.Converter
{
    /// <summary>
    /// pnlTimezone's force open/close choice: an ID of 0 is false, any other is true.
    /// </summary>
    public class ZeroIsBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToInt32(value) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? 1 : 0;
        }
    }
}
