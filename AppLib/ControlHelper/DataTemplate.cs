using System.Windows;
using System.Windows.Controls;

namespace AppLib.ControlHelper
{
    /// <summary>Header templates of the grid columns.</summary>
    public static class DataTemplate
    {
        /// <summary>A template that shows <paramref name="text"/>.</summary>
        public static System.Windows.DataTemplate SetDataTemplate(string text)
        {
            FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
            textBlock.SetValue(TextBlock.TextProperty, text);
            return new System.Windows.DataTemplate { VisualTree = textBlock };
        }
    }
}
