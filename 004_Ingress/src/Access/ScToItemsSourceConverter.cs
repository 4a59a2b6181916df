using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace Ingress.Access
{
    /// <summary>
    /// Value converter that ignores its input and always hands back AttendanceSheet._scheCollection,
    /// so any bound list shows that shared collection.
    /// </summary>
    public class ScToItemsSourceConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Ingress.Attendance.AttendanceSheet._scheCollection;
        }

        /// <summary>
        /// One-way only; a two-way binding through this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension with no
        /// resource entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
