/*
 * Converts a bound value to a background brush: light coral when its text is exactly "Prob",
 * otherwise null, so only those cells are tinted. Because it is also a markup extension that
 * returns itself, XAML can use it directly as a binding's converter without declaring a resource.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows;
namespace Ingress.Attendance
{
    public class ColorError : MarkupExtension, IValueConverter
    {
        public ColorError()
        {
        }
       
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return null;
                }
                else
                {

                    if (value.ToString() == "Prob")
                    {
                        return new SolidColorBrush(Colors.LightCoral);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// One-way only; edits never flow back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
