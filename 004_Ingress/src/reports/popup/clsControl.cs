using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Ingress.reports.popup
{
    // The door group tree's nodes: a check box, a picture and a text in the header.
    internal static class clsControl
    {
        public static TreeViewItem AddTree(string text, string picture, bool withCheckBox, bool isChecked)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            if (withCheckBox)
                header.Children.Add(new CheckBox { IsChecked = isChecked, VerticalAlignment = VerticalAlignment.Center });
            Uri uri;
            if (Uri.TryCreate(picture, UriKind.Absolute, out uri))
                header.Children.Add(new Image { Source = new BitmapImage(uri), Width = 16, Height = 16, Margin = new Thickness(3, 0, 0, 0) });
            header.Children.Add(new TextBlock { Text = text, Margin = new Thickness(3, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center });
            return new TreeViewItem { Header = header };
        }

        /// <summary>Adds the count to the node's text, e.g. "Lobby (3 Door Groups)".</summary>
        public static void AddNumber(TreeViewItem item, int count, string suffix)
        {
            TextBlock text = ((StackPanel)item.Header).Children.OfType<TextBlock>().LastOrDefault();
            if (text != null)
                text.Text = text.Text + " (" + count + suffix + ")";
        }

        /// <summary>Ticks (clear false) or clears (clear true) the boxes of every node under the item.</summary>
        public static void CheckAllTree(TreeViewItem item, bool clear)
        {
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
            {
                SetBox(child, !clear);
                CheckAllTree(child, clear);
            }
        }

        /// <summary>Ticks the box of the item and of every node under it.</summary>
        public static void TickAllCheckBox(TreeViewItem item)
        {
            SetBox(item, true);
            CheckAllTree(item, false);
        }

        private static void SetBox(TreeViewItem item, bool check)
        {
            CheckBox box = (item.Header as StackPanel)?.Children.OfType<CheckBox>().FirstOrDefault();
            if (box != null)
                box.IsChecked = check;
        }
    }
}
