// Stand-in for DevExpress WPF grid: the column of the table that shows a grid column (GridControl's
// look): its Header / HeaderTemplate, its Visible state, and each cell as the column's CellTemplate
// over the cell's GridCellData, else a check box (CheckEditSettings or a bool value), else the
// cell's display text.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Utils;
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

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return GenerateElement(cell, dataItem);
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
                box.IsEnabled = (grid.View == null || grid.View.AllowEditing) && column.AllowEditing != DefaultBoolean.False && !column.ReadOnly;
                box.Click += (sender, e) => data.Value = box.IsChecked;
                presenter.Content = box;
            }
            else
                presenter.Content = new TextBlock { Text = grid.GetCellDisplayText(rowHandle, column) };
            return presenter;
        }
    }
}
