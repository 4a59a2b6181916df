// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridColumnDataEventArgs, a value of an unbound
// column that the handler gives (IsGetData) or keeps for one source row.
using System;

namespace DevExpress.Xpf.Grid
{
    public class GridColumnDataEventArgs : EventArgs
    {
        private readonly Func<string, object> sourceFieldValue;

        public GridColumnDataEventArgs(ColumnBase column, int listSourceRowIndex, bool isGetData, object value, Func<string, object> sourceFieldValue)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            IsGetData = isGetData;
            Value = value;
            this.sourceFieldValue = sourceFieldValue;
        }

        public ColumnBase Column { get; private set; }

        public int ListSourceRowIndex { get; private set; }

        public bool IsGetData { get; private set; }

        public object Value { get; set; }

        public object GetListSourceFieldValue(string fieldName)
        {
            return sourceFieldValue(fieldName);
        }
    }
}
