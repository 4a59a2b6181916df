// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.TableView, the table layout of a GridControl,
// with its selected rows and cells.
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Setting AutoWidth, NavigationStyle and the other options here only stores the value, while
    /// in DevExpress they change the view's layout and behavior; selected rows and the focused cell
    /// are read from the owning grid.
    /// </summary>
    public class TableView : GridViewBase
    {
        public bool AutoWidth { get; set; }

        public bool ShowIndicator { get; set; } = true;

        public bool AllowMasterDetail { get; set; } = true;

        /// <summary>
        /// Defaults to Row here, the enum's first value, while DevExpress defaults to Cell.
        /// </summary>
        public GridViewNavigationStyle NavigationStyle { get; set; }

        public Style RowStyle { get; set; }

        public Style RowCellStyle { get; set; }

        public MultiSelectMode SelectionMode { get; set; }

        public CellSelectionMode CellSelectionMode { get; set; }

        public bool ShowColumnHeaders { get; set; } = true;

        public bool ShowTotalSummary { get; set; }

        public TotalSummaryPosition TotalSummaryPosition { get; set; }

        public bool ShowGroupedColumns { get; set; }

        public bool AllowColumnMoving { get; set; } = true;

        public bool AllowColumnResizing { get; set; } = true;

        public bool AllowDragDrop { get; set; }

        public bool AllowEditIndicator { get; set; } = true;

        public bool AllowLiveDataShaping { get; set; }

        public bool AllowPerPixelScrolling { get; set; }

        public bool ShowPerPixelHorizontalScrollAnimation { get; set; }

        public bool EnableRowAnimation { get; set; }

        public bool FadeSelectionOnLostFocus { get; set; } = true;

        public bool UseLightweightKeyboardHandling { get; set; }

        public bool ColumnMemberwiseLayout { get; set; }

        public bool SupportMouseActions { get; set; } = true;

        public bool SearchPanelFocusToEditor { get; set; }

        public string SearchPanelNullText { get; set; }

        public int DetailDataChangedDelay { get; set; }

        public ScrollBarVisibility VerticalScrollbarVisibility { get; set; }

        public ScrollBarVisibility HorizontalScrollbarVisibility { get; set; }

        public AutoFitColumnsMode AutoFitColumnsMode { get; set; }

        public ColumnHeaderClickMode ColumnHeaderClickMode { get; set; }

        public AutoFilterRowClickMode AutoFilterRowClickMode { get; set; }

        public ColumnFilterClickMode ColumnFilterClickMode { get; set; }

        public ColumnFilterPopupMode ColumnFilterPopupMode { get; set; }

        public IList SelectedRows
        {
            get { return DataControl == null ? new object[0] : DataControl.SelectedItems; }
        }

        // The table here selects whole rows, so no cell is selected on its own.
        public IList<TableCell> SelectedCells { get; } = new List<TableCell>();

        public TableCell FocusedCell
        {
            get
            {
                if (Grid == null)
                    return null;
                GridColumn column = Grid.CurrentColumn as GridColumn;
                return new TableCell(FocusedRowHandle, column, Grid.GetRow(FocusedRowHandle), column == null ? null : Grid.GetCellValue(FocusedRowHandle, column));
            }
        }

        // The row and the column of the cell that holds the element.
        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            ColumnBase column = null;
            for (DependencyObject current = element; current != null && column == null; current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
                column = (current as GridCellContentPresenter)?.Column;
            return new TableViewHitInfo(GetRowHandleByTreeElement(element), column);
        }

        // Removes the row from the grid's ItemsSource.
        public void DeleteRow(int rowHandle)
        {
            if (DataControl != null)
                DataControl.DeleteRow(rowHandle);
        }

        // The table sizes its columns to their content itself.
        public void BestFitColumns()
        {
        }
    }
}
