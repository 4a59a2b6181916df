// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.CellValueChangedEventArgs, a cell's row, column,
// new value and old value after an edit.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(object row, int rowHandle, ColumnBase column, object value, object oldValue)
        {
            Row = row;
            RowHandle = rowHandle;
            Column = column;
            Value = value;
            OldValue = oldValue;
        }

        public object Row { get; private set; }

        public int RowHandle { get; private set; }

        public ColumnBase Column { get; private set; }

        public object Value { get; set; }

        public object OldValue { get; private set; }
    }
}
