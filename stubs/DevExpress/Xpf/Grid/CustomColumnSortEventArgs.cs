// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.CustomColumnSortEventArgs, two values of a
// column for the handler to compare.
using System;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(DataControlBase source, GridColumn column, int listSourceRowIndex1, int listSourceRowIndex2, object value1, object value2, ColumnSortOrder sortOrder)
        {
            Source = source;
            Column = column;
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
            Value1 = value1;
            Value2 = value2;
            SortOrder = sortOrder;
        }

        public DataControlBase Source { get; private set; }

        public GridColumn Column { get; private set; }

        public int ListSourceRowIndex1 { get; private set; }

        public int ListSourceRowIndex2 { get; private set; }

        public object Value1 { get; private set; }

        public object Value2 { get; private set; }

        public ColumnSortOrder SortOrder { get; private set; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }
}
