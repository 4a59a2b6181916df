// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.FocusedRowChangedEventArgs, the rows before and
// after a view's focus moved.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class FocusedRowChangedEventArgs : RoutedEventArgs
    {
        public FocusedRowChangedEventArgs(object oldRow, object newRow)
        {
            OldRow = oldRow;
            NewRow = newRow;
        }

        public object OldRow { get; private set; }

        public object NewRow { get; private set; }
    }
}
