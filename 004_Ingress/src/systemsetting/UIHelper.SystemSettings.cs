using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ingress
{
    /// <summary>
    /// Tree helpers of the system settings tree.
    /// </summary>
    internal partial class UIHelper
    {
        /// <summary>
        /// A node's header: the image that the application's resources hold under that key, if
        /// any, then the caption.
        /// </summary>
        public static StackPanel GetTreeHeader(string resourceImage, string caption)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            if (!string.IsNullOrEmpty(resourceImage) && Application.Current?.TryFindResource(resourceImage) is ImageSource source)
                header.Children.Add(new Image { Source = source, Width = 16, Height = 16, Margin = new Thickness(0, 0, 5, 0) });
            header.Children.Add(new TextBlock { Text = caption, VerticalAlignment = VerticalAlignment.Center });
            return header;
        }
    }
}
