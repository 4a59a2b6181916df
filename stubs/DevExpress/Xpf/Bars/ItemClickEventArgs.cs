// Stand-in for DevExpress WPF (DevExpress.Xpf.Bars.ItemClickEventArgs): the item that was clicked.
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
            Source = item;
        }

        public BarItem Item { get; }
    }
}
