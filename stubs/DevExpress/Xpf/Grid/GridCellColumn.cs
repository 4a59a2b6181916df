// Stand-in for DevExpress WPF grid: the column of the table that shows a grid column (GridControl's
// look): its Header / HeaderTemplate, its Visible state, and each cell as the column's CellTemplate
// over the cell's GridCellData, else a check box (CheckEditSettings or a bool value), else the
// cell's display text. Where editing is allowed, a text cell opens a text box (a combo box of the
// list for ComboBoxEditSettings) whose value is written to the row when the edit ends.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    internal class GridCellColumn : DataGridColumn
    {
        private readonly GridControl grid;
        private readonly ColumnBase column;

        public GridCellColumn(GridControl grid, ColumnBase column)
        {
            this.grid = grid;
            this.column = column;
            BindingOperations.SetBinding(this, HeaderProperty, new Binding("Header") { Source = column, TargetNullValue = column.FieldName });
            BindingOperations.SetBinding(this, HeaderTemplateProperty, new Binding("HeaderTemplate") { Source = column });
            BindingOperations.SetBinding(this, VisibilityProperty, new Binding("Visible") { Source = column, Converter = new BooleanToVisibilityConverter() });
            if (!double.IsNaN(column.Width))
                Width = column.Width;
        }

        // The cell follows the row it is shown for (rows are made again as they scroll into view).
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            Border host = new Border();
            host.DataContextChanged += (sender, e) => host.Child = CreateCell(e.NewValue);
            host.Child = CreateCell(dataItem);
            return host;
        }

        // Whether the view and the column let the user change the column's cells.
        private bool AllowsEditing
        {
            get { return (grid.View == null || grid.View.AllowEditing) && column.AllowEditing != DefaultBoolean.False && !column.ReadOnly; }
        }

        // A template's or a check box's cell is changed in place; the others open an editor.
        internal bool OpensEditor(object row)
        {
            return AllowsEditing && column.CellTemplate == null && column.CellTemplateSelector == null && !(column.EditSettings is CheckEditSettings)
                && !(grid.GetCellValue(grid.GetRowHandleByRow(row), column) is bool);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            object value = grid.GetCellValue(grid.GetRowHandleByRow(dataItem), column);
            if (column.EditSettings is ComboBoxEditSettings combo)
                return new ComboBox { ItemsSource = ItemMember.List(combo.ItemsSource, null), DisplayMemberPath = combo.DisplayMember, SelectedValuePath = combo.ValueMember, SelectedValue = value };
            return new TextBox { Text = Convert.ToString(value) };
        }

        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            editingElement.Focus();
            return null;
        }

        // A value the row's field cannot take keeps the cell open.
        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            string text = (editingElement as TextBox)?.Text;
            object value = editingElement is ComboBox box ? box.SelectedValue : text == string.Empty ? null : text;
            try { grid.CommitCell(editingElement.DataContext, column, value); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException) { return false; }
            return true;
        }

        private UIElement CreateCell(object row)
        {
            int rowHandle = grid.GetRowHandleByRow(row);
            if (rowHandle == DataControlBase.InvalidRowHandle)
                return null;
            GridCellData data = new GridCellData(grid, new RowData(rowHandle, row), column);
            GridCellContentPresenter presenter = new GridCellContentPresenter { Column = column };
            if (column.CellTemplate != null || column.CellTemplateSelector != null)
            {
                presenter.ContentTemplate = column.CellTemplate;
                presenter.ContentTemplateSelector = column.CellTemplateSelector;
                presenter.Content = data;
            }
            else if (column.EditSettings is CheckEditSettings || data.Value is bool)
            {
                CheckBox box = new CheckBox { IsChecked = data.Value as bool? ?? false, HorizontalAlignment = HorizontalAlignment.Center };
                box.IsEnabled = AllowsEditing;
                box.Click += (sender, e) => data.Value = box.IsChecked;
                presenter.Content = box;
            }
            else
                presenter.Content = new TextBlock { Text = grid.GetCellDisplayText(rowHandle, column) };
            return presenter;
        }
    }
}
