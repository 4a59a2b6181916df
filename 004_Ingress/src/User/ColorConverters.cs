/*
 * WPF binding converters that derive colours. SetLightenColor and SetDarkenColor pass the bound
 * value's text and a numeric converter parameter to the AppHelper lighten or darken routines, and
 * yield null on missing input or any failure. SetStrokeColor returns a brush built from a resource
 * colour string when its first two bound values match as strings, and black otherwise.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using AppLib.lib;

namespace Ingress.User
{
	public class SetLightenColor : MarkupExtension, IValueConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (parameter == null || value == null)
			{
				// A missing value or parameter returns null without calling the helper.
				return null;
			}
			try
			{
				// float.Parse uses the current thread culture, not the culture argument. A parse
				// failure or any helper exception is caught and becomes null.
				return Helpers.AppHelper.LightenColor(value.ToString(), float.Parse(parameter.ToString()));
			}
			catch
			{
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only, so a reverse conversion yields null.
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Returning itself lets XAML use the converter inline as a markup extension, without
			// declaring a resource.
			return this;
		}
	}

	public class SetDarkenColor : MarkupExtension, IValueConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (parameter == null || value == null)
			{
				return null;
			}
			try
			{
				return Helpers.AppHelper.DarkenColor(value.ToString(), float.Parse(parameter.ToString()));
			}
			catch
			{
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}

	public class SetStrokeColor : IMultiValueConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				if (values != null && values[0] != null && values[1] != null)
				{
					// An array with fewer than three entries throws here and ends in the catch,
					// giving black.
					int size = clsCommon.ToInt(values[2]);
					SolidColorBrush obj = new SolidColorBrush((Color)ColorConverter.ConvertFromString(StringResource.Get(431494)));
					// UnsetValue marks an unresolved binding. Matching is by ToString, so the int
					// 5 and the string "5" count as equal.
					if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && values[0].ToString() == values[1].ToString())
					{
						return obj;
					}
				}
				return Brushes.Black;
			}
			catch
			{
			}
			// Any exception, including a colour string that cannot be parsed, falls back to black.
			return Brushes.Black;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
