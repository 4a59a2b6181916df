/*
 * Turns a string key from a WPF binding into an entry of MainWindow.gTempSolidColorBrushList for
 * the minimap grid background, and serves as its own markup extension so XAML can use it inline.
 */
using System;
using System.Globalization;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Animation;
namespace Ingress.Door
{
  /// <summary>
  /// ChangeGridBackgroundColor_MiniMap
  /// </summary>
  public class ChangeGridBackgroundColor_MiniMap : MarkupExtension, IValueConverter
  {
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			try
			{
				return string.IsNullOrEmpty((System.String)value) ? null : MainWindow.gTempSolidColorBrushList[(System.String)value];
			}
			catch
			{
				// A non-string value or a failed lookup lands here, so the binding gets null.
				return null;
			}
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public override Object ProvideValue(IServiceProvider serviceProvider)
		{
			// The extension hands back itself, the object that acts as the converter.
			return this;
		}
  }
}
