/*
 * WPF value converter, usable directly in XAML as a markup extension, that turns the string "Type"
 * into a color-validity value from the application data layer and every other input into null;
 * conversion is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Ingress.systemsetting
{
    public class ColorIsValid : MarkupExtension, IValueConverter
    {
        public ColorIsValid()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Null or empty input gives null, and any exception thrown by the lookup below is
                // also caught and returned as null.
                if ((value == null) || (value.ToString() == ""))
                {
                    return null;
                }
                else if (value.ToString() == "Type")
                {
                    return AppLib.Data.Function.GetIsValidColorTypeFromUserDefined(8);
                }
                else
                {
                    return null;
                }
            }
            catch 
            {
                return null;
            }
            
        }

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
