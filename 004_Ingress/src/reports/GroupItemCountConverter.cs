/*
 * Formats a bound value as a parenthesized count label for WPF, or an empty string when the
 * display setting is off or the value is blank.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using AppLib.IngressLib;

namespace Ingress.reports
{
    public class GroupItemCountConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
            string str = string.Empty;
            try
            {
                // The setting is checked first, so it hides even valid counts.
                if (!SystemSettings.IsDisplayCountTreeView)
                    return str;
                if (value == null)
                    return str;
                if (string.IsNullOrWhiteSpace(value.ToString()))
                    return str;

                // For example, 5 becomes "(5)".
                str = "(" + value.ToString() + ")";
            }
            catch
            {
            }

            // Any exception above leaves str empty, so the label stays blank.
            return str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value,
            Type targetType, object parameter,
            CultureInfo culture)
        {
            // Reverse conversion is refused.
            throw new NotSupportedException();
        }
    }
}
