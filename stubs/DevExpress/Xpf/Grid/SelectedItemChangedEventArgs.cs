// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.SelectedItemChangedEventArgs, the grid's selected item
// changed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
    }
}
