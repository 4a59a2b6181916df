/*
 * Returns true only when the bound value is a DataTable with at least one row, otherwise false,
 * for use in WPF bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Data;

namespace Ingress.Access
{
    public class ValueToMasterDetailsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Any exception while reading the value gives false instead of reaching the binding.
            try
            {
                bool sValue;
                // Example: a DataTable with 3 rows gives true, while null, another type or zero
                // rows gives false.
                if (value == null) { sValue = false; }
                else if (! (value as DataTable != null)) { sValue = false; }
                else if (! ((value as DataTable).Rows.Count > 0)) { sValue = false; }
                else { sValue = true; }
                return sValue;
            }
            catch { return false; }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
