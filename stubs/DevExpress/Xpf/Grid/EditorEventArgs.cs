// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.EditorEventArgs, the cell whose editor a view
// opened or closed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class EditorEventArgs : RoutedEventArgs
    {
        public EditorEventArgs(int rowHandle, ColumnBase column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; private set; }

        public ColumnBase Column { get; private set; }
    }
}
