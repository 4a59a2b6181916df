// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridControl, a grid over the rows of its
// ItemsSource, shown through its View (a TableView). It shows a table (Themes/Generic.xaml) of its rows
// in its columns (GridCellColumn); a click there focuses and selects the row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataControlBase
    {
        static GridControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GridControl), new FrameworkPropertyMetadata(typeof(GridControl)));
        }

        private readonly Dictionary<KeyValuePair<object, string>, object> unboundValues = new Dictionary<KeyValuePair<object, string>, object>();
        private DataViewBase view;
        private DataGrid table;
        private bool showingSelection;
        private bool pressTaken;
        private bool committingCell;
        private bool refreshAfterCommit;

        public GridControl()
        {
            Columns.CollectionChanged += (sender, e) => ShowRows();
            DataChanged += (sender, e) => ShowRows();
        }

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public event CustomColumnSortEventHandler CustomColumnSort;

        public event RowFilterEventHandler CustomRowFilter;

        public event GridColumnDataEventHandler CustomUnboundColumnData;

        public event CustomColumnSortEventHandler CustomColumnGroup;

        public event CustomGroupDisplayTextEventHandler CustomGroupDisplayText;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public ObservableCollection<GridControlBand> Bands { get; } = new ObservableCollection<GridControlBand>();

        public ObservableCollection<GridSummaryItem> GroupSummary { get; } = new ObservableCollection<GridSummaryItem>();
        public ObservableCollection<GridSummaryItem> TotalSummary { get; } = new ObservableCollection<GridSummaryItem>();

        public DetailDescriptorBase DetailDescriptor { get; set; }

        public bool ShowBorder { get; set; } = true;

        public double RowHeight { get; set; } = double.NaN;

        public System.Windows.Media.Brush ItemForeground { get; set; }

        public IList<TableCell> SelectedCells
        {
            get { return view is TableView table ? table.SelectedCells : new TableCell[0]; }
        }

        public DataViewBase View
        {
            get { return view; }
            set
            {
                if (view != null)
                    view.DataControl = null;
                view = value;
                if (view != null)
                {
                    view.DataControl = this;
                    view.FocusedRowHandle = FocusedRowHandle;
                }
            }
        }

        internal override void OnFocusedRowChanged()
        {
            if (view != null)
                view.SyncFocusedRowHandle();
            ShowSelection();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            table = GetTemplateChild("PART_Rows") as DataGrid;
            if (table == null)
                return;
            table.SelectionChanged += OnTableSelectionChanged;
            table.BeginningEdit += (sender, e) => e.Cancel = !(e.Column is GridCellColumn column && column.OpensEditor(e.Row.Item));
            // The table's cells take the mouse press to select their row; the grid's own MouseDown
            // handlers still get it (after the row is focused), the elements around the grid do not.
            table.AddHandler(MouseDownEvent, new MouseButtonEventHandler((sender, e) => { pressTaken = e.Handled; e.Handled = false; }), true);
            AddHandler(MouseDownEvent, new MouseButtonEventHandler((sender, e) => { e.Handled |= pressTaken; pressTaken = false; }), true);
            // A right click on a cell asks the view for its cell menu (ShowGridMenu, sent by the cell).
            table.MouseRightButtonUp += (sender, e) => (view as GridViewBase)?.RaiseShowGridMenu(Core.Native.LayoutHelper.FindParentObject<GridCellContentPresenter>(e.OriginalSource as DependencyObject));
            ShowRows();
        }

        // The table's columns (the grid's and its bands' columns, in VisibleIndex order; the source's
        // fields where the grid has none) over the rows.
        private void ShowRows()
        {
            if (table == null)
                return;
            if (committingCell)
            {
                refreshAfterCommit = true;
                return;
            }
            table.CommitEdit(DataGridEditingUnit.Row, true);
            List<GridColumn> columns = Columns.Concat(Bands.SelectMany(band => band.Columns)).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            table.AutoGenerateColumns = columns.Count == 0;
            if (columns.Count > 0)
                table.Columns.Clear();
            foreach (GridColumn column in columns)
                table.Columns.Add(new GridCellColumn(this, column));
            table.SelectionMode = SelectionMode == MultiSelectMode.None ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended;
            IList rows = Rows;
            showingSelection = true;
            try
            {
                if (table.ItemsSource == rows)
                    table.Items.Refresh();
                else
                    table.ItemsSource = rows;
            }
            finally { showingSelection = false; }
            ShowSelection();
        }

        // Shows the focused row and the selected rows in the table.
        private void ShowSelection()
        {
            if (table == null || showingSelection)
                return;
            showingSelection = true;
            try
            {
                table.SelectedItem = GetFocusedRow();
                if (table.SelectionMode == DataGridSelectionMode.Extended)
                {
                    foreach (object row in SelectedItems)
                    {
                        if (!table.SelectedItems.Contains(row) && table.Items.Contains(row))
                            table.SelectedItems.Add(row);
                    }
                }
                if (table.SelectedItem != null)
                    table.ScrollIntoView(table.SelectedItem);
            }
            finally { showingSelection = false; }
        }

        // A click in the table focuses the row (raising SelectedItemChanged) and selects the rows
        // picked; the table's own SelectionChanged, which would bubble to the screen's handlers, stops here.
        private void OnTableSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            if (showingSelection)
                return;
            showingSelection = true;
            try
            {
                FocusedRowHandle = GetRowHandleByRow(table.SelectedItem);
                if (SelectionMode != MultiSelectMode.None)
                {
                    SelectedItems.Clear();
                    foreach (object row in table.SelectedItems)
                        SelectedItems.Add(row);
                }
            }
            finally { showingSelection = false; }
        }

        // An edited cell's value (GridCellColumn): written to the row (CellValueChanged), then the view's
        // HiddenEditor. The table's edit of the row ends, and a refresh that the handlers ask for is
        // made, once the table is done with the cell.
        internal void CommitCell(object row, ColumnBase column, object value)
        {
            GridCellData data = new GridCellData(this, new RowData(GetRowHandleByRow(row), row), column);
            committingCell = true;
            try
            {
                if (Convert.ToString(data.Value) != Convert.ToString(value))
                    data.Value = value;
                if (view != null)
                    view.RaiseHiddenEditor(new EditorEventArgs(data.RowData.RowHandle.Value, column));
            }
            finally { committingCell = false; }
            Dispatcher.BeginInvoke(new Action(() =>
            {
                table.CommitEdit(DataGridEditingUnit.Row, true);
                if (refreshAfterCommit)
                {
                    refreshAfterCommit = false;
                    ShowRows();
                }
            }));
        }

        // A cell's new value from its cell (GridCellData.Value): written to the row, then the view's
        // CellValueChanged.
        internal void PostCellValue(RowData rowData, ColumnBase column, object oldValue, object value)
        {
            SetRowValue(rowData.Row, column.FieldName, value);
            if (view != null)
                view.RaiseCellValueChanged(new CellValueChangedEventArgs(rowData.Row, rowData.RowHandle.Value, column, value, oldValue));
        }

        // The value's text: a combo box column's display member for the value, else the value; then
        // as the grid's CustomColumnDisplayText handler makes it.
        internal override string GetDisplayText(int rowHandle, string fieldName, object value)
        {
            GridColumn column = Columns.GetColumnByFieldName(fieldName);
            object shown = value;
            if (column != null && column.EditSettings is ComboBoxEditSettings combo && combo.ItemsSource != null && !string.IsNullOrEmpty(combo.ValueMember))
            {
                IList items = combo.ItemsSource is IListSource source ? source.GetList() : combo.ItemsSource as IList;
                object item = items == null ? null : items.Cast<object>().FirstOrDefault(i => Equals(Convert.ToString(GetRowValue(i, combo.ValueMember)), Convert.ToString(value)));
                if (item != null)
                    shown = string.IsNullOrEmpty(combo.DisplayMember) ? item : GetRowValue(item, combo.DisplayMember);
            }
            string text = shown == null ? string.Empty : shown.ToString();
            if (CustomColumnDisplayText == null)
                return text;
            CustomColumnDisplayTextEventArgs e = new CustomColumnDisplayTextEventArgs(column, rowHandle, value, text);
            CustomColumnDisplayText(this, e);
            return e.DisplayText;
        }

        // An unbound column's value comes from CustomUnboundColumnData, else from what was set.
        internal override object GetRowValue(object row, string fieldName)
        {
            GridColumn column = UnboundColumn(fieldName);
            if (row == null || column == null)
                return base.GetRowValue(row, fieldName);
            object value;
            unboundValues.TryGetValue(new KeyValuePair<object, string>(row, fieldName), out value);
            if (CustomUnboundColumnData == null)
                return value;
            GridColumnDataEventArgs e = new GridColumnDataEventArgs(column, SourceRows.IndexOf(row), true, value, field => base.GetRowValue(row, field));
            CustomUnboundColumnData(this, e);
            return e.Value;
        }

        internal override void SetRowValue(object row, string fieldName, object value)
        {
            GridColumn column = UnboundColumn(fieldName);
            if (row == null || column == null)
            {
                base.SetRowValue(row, fieldName, value);
                return;
            }
            unboundValues[new KeyValuePair<object, string>(row, fieldName)] = value;
            if (CustomUnboundColumnData != null)
                CustomUnboundColumnData(this, new GridColumnDataEventArgs(column, SourceRows.IndexOf(row), false, value, field => base.GetRowValue(row, field)));
        }

        private GridColumn UnboundColumn(string fieldName)
        {
            GridColumn column = Columns.GetColumnByFieldName(fieldName);
            return column != null && column.UnboundType != DevExpress.Data.UnboundColumnType.Bound ? column : null;
        }

        public void GroupBy(string fieldName)
        {
            GroupBy(fieldName, false);
        }

        public void GroupBy(string fieldName, bool append)
        {
            if (!append)
                ClearGrouping();
            GridColumn column = Columns.GetColumnByFieldName(fieldName);
            if (column == null)
                return;
            int index = 0;
            foreach (GridColumn other in Columns)
                index = Math.Max(index, other.GroupIndex + 1);
            column.GroupIndex = index;
        }

        public void ClearGrouping()
        {
            foreach (GridColumn column in Columns)
                column.GroupIndex = -1;
        }

        // The master row of a detail grid; this grid is shown as no master row's detail.
        public int GetMasterRowHandle()
        {
            return InvalidRowHandle;
        }

        // Detail rows are not drawn here, so expanding or collapsing a master row changes nothing.
        public void ExpandMasterRow(int rowHandle, string detailName = null)
        {
        }

        public void CollapseMasterRow(int rowHandle, string detailName = null)
        {
        }

        protected override void OnItemsSourceChanged()
        {
            unboundValues.Clear();
            base.OnItemsSourceChanged();
        }
    }
}
