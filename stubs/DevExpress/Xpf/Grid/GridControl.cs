// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridControl, a grid over the rows of its
// ItemsSource, shown through its View (a TableView).
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataControlBase
    {
        private DataViewBase view;

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public event CustomColumnSortEventHandler CustomColumnSort;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public DataViewBase View
        {
            get { return view; }
            set
            {
                if (view != null)
                    view.DataControl = null;
                view = value;
                if (view != null)
                    view.DataControl = this;
            }
        }

        internal override void OnFocusedRowChanged(int oldHandle, object oldRow, int newHandle, object newRow)
        {
            if (view != null)
                view.RaiseFocusedRowChanged(oldRow, newRow);
        }

        // The value's text, as the grid's CustomColumnDisplayText handler makes it.
        internal override string GetDisplayText(int rowHandle, string fieldName, object value)
        {
            string text = value == null ? string.Empty : value.ToString();
            if (CustomColumnDisplayText == null)
                return text;
            CustomColumnDisplayTextEventArgs e = new CustomColumnDisplayTextEventArgs(Columns.GetColumnByFieldName(fieldName), rowHandle, GetListIndexByRowHandle(rowHandle), value, text);
            CustomColumnDisplayText(this, e);
            return e.DisplayText;
        }
    }
}
