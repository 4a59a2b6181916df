// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs, a cell's
// value and the text that the handler gives it.
using System;

namespace DevExpress.Xpf.Grid
{
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(ColumnBase column, int rowHandle, object value, string displayText)
        {
            Column = column;
            RowHandle = rowHandle;
            Value = value;
            DisplayText = displayText;
        }

        public ColumnBase Column { get; private set; }

        public int RowHandle { get; private set; }

        public object Value { get; private set; }

        public string DisplayText { get; set; }
    }
}
