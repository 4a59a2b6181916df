/*
 * Turns a bound value into display text for WPF bindings. It returns ClientStatus.UnknownTagName
 * when the value is null, its text is empty, or ToString throws. The converter can be used
 * directly inline in XAML.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Ingress.User
{
	public class NullColorConverter : MarkupExtension, IValueConverter
	{
		public NullColorConverter() : base()
        {
            
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A ToString that returns null is also caught by IsNullOrEmpty on the next branch.
                if (value == null)
                    return ClientStatus.UnknownTagName;
                else if (string.IsNullOrEmpty(value.ToString()))
                    return ClientStatus.UnknownTagName;
                else
                    return value.ToString();
            }
            catch
            {}
            // Reached only when ToString throws, because the empty catch swallows the exception.
            return ClientStatus.UnknownTagName;
        }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance lets XAML use the converter inline without declaring a
            // resource.
            return this;
        }
	}	
}
