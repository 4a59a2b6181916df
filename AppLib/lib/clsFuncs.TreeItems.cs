using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The brush of a colour code (0 default, 1 light grey, 2 violet, 3 aqua, 4 light blue, 5 light green, 6 light yellow, 7 light salmon, 8 light coral); 0 and unknown codes are the default (white).</summary>
        public static SolidColorBrush getColorFrom(string sColorCode)
        {
            Color[] arrCodeColors =
            {
                Colors.White, Colors.LightGray, Colors.Violet, Colors.Aqua, Colors.LightBlue,
                Colors.LightGreen, Colors.LightYellow, Colors.LightSalmon, Colors.LightCoral
            };
            int iCode = clsCommon.ToInt(sColorCode);
            return new SolidColorBrush(iCode >= 0 && iCode < arrCodeColors.Length ? arrCodeColors[iCode] : arrCodeColors[0]);
        }

        /// <summary>A 16 x 16 image filled with the brush's colour (a bar item's glyph); a transparent one for no brush.</summary>
        public static ImageSource ConvertColor(SolidColorBrush brush)
        {
            DrawingImage image = new DrawingImage(new GeometryDrawing(brush ?? Brushes.Transparent, new Pen(Brushes.Gray, 1), new RectangleGeometry(new Rect(0, 0, 16, 16))));
            image.Freeze();
            return image;
        }

        /// <summary>The template of a header held as { image path, text, count text }: the image, then the text and the count.</summary>
        private static DataTemplate ArrayHeaderTemplate()
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
            image.SetValue(FrameworkElement.WidthProperty, 16d);
            image.SetValue(FrameworkElement.HeightProperty, 16d);
            image.SetBinding(Image.SourceProperty, new Binding("[0]"));
            panel.AppendChild(image);
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("[1]"));
            text.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 0, 0, 0));
            panel.AppendChild(text);
            FrameworkElementFactory count = new FrameworkElementFactory(typeof(TextBlock));
            count.SetBinding(TextBlock.TextProperty, new Binding("[2]"));
            panel.AppendChild(count);
            return new DataTemplate { VisualTree = panel };
        }

        /// <summary>
        /// A tree item whose header is held as { image path, text, count text } (callers read the
        /// text back from Header[1]); its image, then its text.
        /// </summary>
        public static TreeViewItem CreateItem(string sText, string sImagePath, bool isExpanded, bool isSelected)
        {
            return new TreeViewItem
            {
                Header = new object[] { string.IsNullOrEmpty(sImagePath) ? null : sImagePath, sText, string.Empty },
                HeaderTemplate = ArrayHeaderTemplate(),
                IsExpanded = isExpanded,
                IsSelected = isSelected
            };
        }

        /// <summary>Shows a tree item made by CreateItem with its text and its number of children, "Text (4)".</summary>
        public static void SetHeaderText(TreeViewItem item, int iCount, string sText)
        {
            if (item == null)
                return;
            object[] arrHeader = item.Header as object[];
            item.Header = new object[] { arrHeader != null && arrHeader.Length > 0 ? arrHeader[0] : null, sText, " (" + iCount + ")" };
            if (item.HeaderTemplate == null)
                item.HeaderTemplate = ArrayHeaderTemplate();
        }

        /// <summary>
        /// A tree item whose header is a panel of its image (a pack path), its text
        /// (LblDepartmentText), a box to rename it in (LblDepartmentModify, hidden until the screen
        /// shows it) and its count (LblDepartmentCount, UpdateDeparmentCount).
        /// </summary>
        public static TreeViewItem CreateTreeViewItem(string sText, string sImagePath, bool isExpanded, bool isSelected)
        {
            TreeViewItem item = clsCommon.CreateMenuItem(sText, sImagePath ?? string.Empty, isExpanded, isSelected);
            StackPanel panel = (StackPanel)item.Header;
            ((TextBlock)panel.Children[1]).Name = "LblDepartmentText";
            panel.Children.Add(new TextBox { Name = "LblDepartmentModify", Text = sText, Visibility = Visibility.Collapsed });
            panel.Children.Add(new TextBlock { Name = "LblDepartmentCount" });
            return item;
        }

        /// <summary>A tree item whose header is a panel of its image (a pack path) and its text.</summary>
        public static TreeViewItem InitTreeViewItem(string sText, string sImagePath, bool isExpanded, bool isSelected = false)
        {
            return clsCommon.CreateMenuItem(sText, sImagePath ?? string.Empty, isExpanded, isSelected);
        }

        /// <summary>A tab header of the given size and font size that shows the text, in the given style (a TextBlock style; none when null).</summary>
        public static object MakeTabItemHeader(string sText, double dWidth, double dHeight, double dFontSize, Style style)
        {
            TextBlock header = new TextBlock { Text = sText, Width = dWidth, Height = dHeight, FontSize = dFontSize, TextAlignment = TextAlignment.Center };
            if (style != null && style.TargetType.IsAssignableFrom(typeof(TextBlock)))
                header.Style = style;
            return header;
        }
    }
}
