/*
 * Picks a brush for a holiday calendar day from its bound value. Null or empty input gives null. A
 * value equal to the looked-up string gives dark gray, and any other value gives the shared
 * MainWindow.gColorHoliday brush. ProvideValue returns the instance, so XAML can use it directly
 * as a markup extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Jqjn5mRAshI2bvUF4lw;

namespace Ingress.Attendance
{
    public class HolidayCalendarDayType : MarkupExtension, IValueConverter
    {

        #region Converter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            try
            {
                if (value == null) return null;
                if (value.ToString() == "") return null;

                // Only this one value is grayed; every other non-empty value counts as a holiday
                // colour.
                if (value.ToString() == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1484924))
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                else
                    return MainWindow.gColorHoliday;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Always returns null, so nothing is written back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion

        #region Markup

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion
    }
}
