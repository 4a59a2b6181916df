using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>Translated headers for grid columns and windows.</summary>
    public static class DataTemplateMultilangualLib
    {
        /// <summary>A header template that shows the (already translated) text.</summary>
        public static DataTemplate GetItemTemplate(string text)
        {
            FrameworkElementFactory block = new FrameworkElementFactory(typeof(TextBlock));
            block.SetValue(TextBlock.TextProperty, text);
            return new DataTemplate { VisualTree = block };
        }

        /// <summary>Translates the element's texts into the system's language.</summary>
        public static void ApplyLocalization(DependencyObject element)
        {
            clsFuncs.ApplyTranslation(element);
        }
    }
}
