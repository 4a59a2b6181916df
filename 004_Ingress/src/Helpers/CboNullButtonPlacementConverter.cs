using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Xpf.Editors;

namespace Ingress.Helpers
{
    /// <summary>An editor's clear button shows in its box once it holds a value.</summary>
    internal class CboNullButtonPlacementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? EditorPlacement.None : EditorPlacement.EditBox;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
