using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    /// <summary>Builds the user scheduler screens' headers, tooltips and colour items from their texts.</summary>
    public static class UiDecoder
    {
        /// <summary>A header that shows the text.</summary>
        public static object Decode(string text)
        {
            return new TextBlock { Text = text };
        }

        /// <summary>A header template that shows the text.</summary>
        public static DataTemplate DecodeTemplate(string text)
        {
            FrameworkElementFactory block = new FrameworkElementFactory(typeof(TextBlock));
            block.SetValue(TextBlock.TextProperty, text);
            return new DataTemplate { VisualTree = block };
        }

        /// <summary>A tooltip with a bold title over its text.</summary>
        public static object DecodeToolTip(string title, string text)
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = text });
            return new ToolTip { Content = panel };
        }

        /// <summary>A colour pick-list item: a swatch of the brush and, when asked, the colour's name.</summary>
        public static ComboBoxEditItem CreateColorItem(string name, Brush brush, bool showName)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new Rectangle { Width = 16, Height = 16, Fill = brush, Stroke = Brushes.Gray, Margin = new Thickness(0, 0, 5, 0) });
            if (showName)
                panel.Children.Add(new TextBlock { Text = name });
            return new ComboBoxEditItem { Content = panel, Tag = name };
        }
    }
}
