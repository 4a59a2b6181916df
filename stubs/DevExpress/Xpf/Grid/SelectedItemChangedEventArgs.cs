// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.SelectedItemChangedEventArgs, the rows before
// and after the grid's selected item changed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        public SelectedItemChangedEventArgs(object oldItem, object newItem)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        public object OldItem { get; private set; }

        public object NewItem { get; private set; }
    }
}
