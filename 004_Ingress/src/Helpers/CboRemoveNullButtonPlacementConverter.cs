/*
 * Converts any value to EditorPlacement.None, so a placement bound through it is always None,
 * whatever the editor holds.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Xpf.Editors;

namespace Ingress.Helpers
{
    /// <summary>A disabled editor shows no clear button, whatever it holds.</summary>
    internal class CboRemoveNullButtonPlacementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return EditorPlacement.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding that writes back through this converter throws.
            throw new NotSupportedException();
        }
    }
}
