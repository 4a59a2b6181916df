// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.DataControlBase, the bound rows, focused row
// and selection of a grid. Rows are the items of ItemsSource (a DataTable or DataView gives its
// DataRowViews); a row handle is the row's index among them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataControlBase : Control
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = -2147483647;
        public const int AutoFilterRowHandle = -2147483646;

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(object), typeof(DataControlBase), new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnItemsSourceChanged()));

        private int focusedRowHandle = InvalidRowHandle;
        private int dataUpdateLock;
        private CriteriaOperator filterCriteria;
        private DataView filteredRows;

        protected DataControlBase()
        {
            SelectedItems = new ObservableCollection<object>();
        }

        public event SelectedItemChangedEventHandler SelectedItemChanged;

        // Raised when the grid takes new rows (ItemsSource) or refreshes them.
        public event RoutedEventHandler DataChanged;

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public MultiSelectMode SelectionMode { get; set; }

        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }

        public bool ShowLoadingPanel { get; set; }

        public IList SelectedItems { get; set; }

        public object SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] : null; }
            set
            {
                SelectedItems.Clear();
                if (value != null)
                    SelectedItems.Add(value);
            }
        }

        public ColumnBase CurrentColumn { get; set; }

        internal int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set
            {
                if (!IsValidRowHandle(value))
                    value = InvalidRowHandle;
                if (value == focusedRowHandle)
                    return;
                focusedRowHandle = value;
                object newRow = GetRow(value);
                if (SelectionMode == MultiSelectMode.None || SelectionMode == MultiSelectMode.Row)
                    SelectedItem = newRow;
                OnFocusedRowChanged();
                if (SelectedItemChanged != null)
                    SelectedItemChanged(this, new SelectedItemChangedEventArgs());
            }
        }

        internal abstract void OnFocusedRowChanged();

        // The rows of ItemsSource, in their order.
        protected IList SourceRows
        {
            get
            {
                object source = ItemsSource;
                if (source is DataTable table)
                    return table.DefaultView;
                if (source is IListSource listSource)
                    return listSource.GetList();
                if (source is IList list)
                    return list;
                if (source is IEnumerable items)
                    return items.Cast<object>().ToList();
                return new object[0];
            }
        }

        // The rows that pass FilterCriteria (a DataTable's or DataView's rows filtered by it).
        protected IList Rows
        {
            // No column sorting or grouping is applied in this stub, so a row handle is a row's
            // position in the source or filtered DataView; in DevExpress, row handles follow the
            // grid's sort and group order.
            get
            {
                if (filterCriteria == null || string.IsNullOrEmpty(filterCriteria.ToString()))
                    return SourceRows;
                DataView source = SourceRows as DataView;
                if (source == null)
                    return SourceRows;
                if (filteredRows == null)
                    filteredRows = new DataView(source.Table, filterCriteria.ToString(), source.Sort, DataViewRowState.CurrentRows);
                return filteredRows;
            }
        }

        /// <summary>
        /// Filtering works here only when the rows form a DataView, whose row filter is the
        /// criteria's text; other sources stay unfiltered, whereas DevExpress filters any data
        /// source.
        /// </summary>
        public CriteriaOperator FilterCriteria
        {
            get { return filterCriteria; }
            set
            {
                filterCriteria = value;
                filteredRows = null;
                RefreshData();
            }
        }

        public int VisibleRowCount
        {
            get { return Rows.Count; }
        }

        internal bool IsValidRowHandle(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Rows.Count;
        }

        public bool IsGroupRowHandle(int rowHandle)
        {
            return rowHandle < 0 && rowHandle > AutoFilterRowHandle;
        }

        public int GetRowHandleByVisibleIndex(int visibleIndex)
        {
            // A visible index is used as the row handle itself here; DevExpress maps it through
            // sorting and grouping, where group rows have negative handles.
            return IsValidRowHandle(visibleIndex) ? visibleIndex : InvalidRowHandle;
        }

        internal int GetRowHandleByListIndex(int listIndex)
        {
            IList source = SourceRows;
            return listIndex >= 0 && listIndex < source.Count ? GetRowHandleByRow(source[listIndex]) : InvalidRowHandle;
        }

        // A filtered grid holds its own DataRowViews, so a row is found in the source by its DataRow.
        public int GetListIndexByRowHandle(int rowHandle)
        {
            object row = GetRow(rowHandle);
            IList source = SourceRows;
            for (int i = 0; i < source.Count; i++)
                if (row is DataRowView view ? (source[i] as DataRowView)?.Row == view.Row : Equals(source[i], row))
                    return i;
            return -1;
        }

        // Rows are not grouped here, so a data row stands at level 0 and is its own data row.
        public int GetDataRowHandleByGroupRowHandle(int groupRowHandle)
        {
            return IsGroupRowHandle(groupRowHandle) ? InvalidRowHandle : groupRowHandle;
        }

        public int GetRowLevelByRowHandle(int rowHandle)
        {
            // Always 0 in this stub, since rows are never grouped; DevExpress gives how deep a row
            // sits under group rows.
            return 0;
        }

        internal int GetRowHandleByRow(object row)
        {
            int index = Rows.IndexOf(row);
            return index >= 0 ? index : InvalidRowHandle;
        }

        public object GetRow(int rowHandle)
        {
            IList rows = Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        public object GetFocusedRow()
        {
            return GetRow(focusedRowHandle);
        }

        public object GetCellValue(int rowHandle, string fieldName)
        {
            return GetRowValue(GetRow(rowHandle), fieldName);
        }

        public object GetCellValue(int rowHandle, ColumnBase column)
        {
            return GetCellValue(rowHandle, column.FieldName);
        }

        public object GetCellValueByListIndex(int listIndex, string fieldName)
        {
            return GetCellValue(GetRowHandleByListIndex(listIndex), fieldName);
        }

        public object GetFocusedValue()
        {
            return CurrentColumn == null ? null : GetCellValue(focusedRowHandle, CurrentColumn);
        }

        public object GetFocusedRowCellValue(string fieldName)
        {
            return GetCellValue(focusedRowHandle, fieldName);
        }

        public object GetFocusedRowCellValue(ColumnBase column)
        {
            return GetCellValue(focusedRowHandle, column);
        }

        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            SetRowValue(GetRow(rowHandle), fieldName, value);
        }

        public void SetCellValue(int rowHandle, ColumnBase column, object value)
        {
            SetCellValue(rowHandle, column.FieldName, value);
        }

        public void SetFocusedRowCellValue(string fieldName, object value)
        {
            SetCellValue(focusedRowHandle, fieldName, value);
        }

        public void SetFocusedRowCellValue(ColumnBase column, object value)
        {
            SetCellValue(focusedRowHandle, column, value);
        }

        public string GetCellDisplayText(int rowHandle, string fieldName)
        {
            return GetDisplayText(rowHandle, fieldName, GetCellValue(rowHandle, fieldName));
        }

        public string GetCellDisplayText(int rowHandle, ColumnBase column)
        {
            return GetCellDisplayText(rowHandle, column.FieldName);
        }

        public string GetFocusedRowCellDisplayText(string fieldName)
        {
            return GetCellDisplayText(focusedRowHandle, fieldName);
        }

        public string GetFocusedRowCellDisplayText(ColumnBase column)
        {
            return GetCellDisplayText(focusedRowHandle, column);
        }

        internal abstract string GetDisplayText(int rowHandle, string fieldName, object value);

        // A field of a row: a DataRowView's column, else the object's property.
        internal virtual object GetRowValue(object row, string fieldName)
        {
            if (row == null || fieldName == null)
                return null;
            if (row is DataRowView view)
                return view.Row.Table.Columns.Contains(fieldName) ? view.Row[fieldName] : null;
            // Only a direct property of the row is found here, so a dotted FieldName such as A.B
            // gives null; DevExpress reads nested property paths.
            PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(fieldName, false);
            return property == null ? null : property.GetValue(row);
        }

        internal virtual void SetRowValue(object row, string fieldName, object value)
        {
            if (row == null || fieldName == null)
                return;
            if (row is DataRowView view)
            {
                if (view.Row.Table.Columns.Contains(fieldName))
                    view.Row[fieldName] = value ?? DBNull.Value;
                return;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(fieldName, false);
            if (property == null || property.IsReadOnly)
                return;
            if (value != null && !property.PropertyType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            property.SetValue(row, value);
        }

        public void BeginDataUpdate()
        {
            dataUpdateLock++;
        }

        public void EndDataUpdate()
        {
            if (dataUpdateLock > 0 && --dataUpdateLock == 0)
                RefreshData();
        }

        // Keeps the focused row on a row that still exists.
        public void RefreshData()
        {
            if (dataUpdateLock > 0)
                return;
            int count = Rows.Count;
            if (focusedRowHandle >= count)
                FocusedRowHandle = count - 1;
            else if (focusedRowHandle == InvalidRowHandle && count > 0)
                FocusedRowHandle = 0;
            if (DataChanged != null)
                DataChanged(this, new RoutedEventArgs());
        }

        protected virtual void OnItemsSourceChanged()
        {
            filteredRows = null;
            SelectedItems.Clear();
            FocusedRowHandle = InvalidRowHandle;
            RefreshData();
        }

        internal void DeleteRow(int rowHandle)
        {
            object row = GetRow(rowHandle);
            if (row == null)
                return;
            if (row is DataRowView view)
                view.Delete();
            else
                SourceRows.Remove(row);
            SelectedItems.Remove(row);
            RefreshData();
        }

        public void SelectAll()
        {
            SelectedItems.Clear();
            foreach (object row in Rows)
                SelectedItems.Add(row);
        }

        public void UnselectAll()
        {
            SelectedItems.Clear();
        }

        public void SelectItem(int rowHandle)
        {
            object row = GetRow(rowHandle);
            if (row != null && !SelectedItems.Contains(row))
                SelectedItems.Add(row);
        }

        public int[] GetSelectedRowHandles()
        {
            IList rows = Rows;
            List<int> handles = new List<int>();
            foreach (object item in SelectedItems)
            {
                int handle = rows.IndexOf(item);
                if (handle >= 0)
                    handles.Add(handle);
            }
            handles.Sort();
            return handles.ToArray();
        }

        public int FindRowByValue(string fieldName, object value)
        {
            int count = Rows.Count;
            for (int handle = 0; handle < count; handle++)
            {
                if (Equals(GetCellValue(handle, fieldName), value))
                    return handle;
            }
            return InvalidRowHandle;
        }
    }
}
