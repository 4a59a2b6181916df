// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.TableView, the table layout of a GridControl,
// with its selected rows and cells.
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class TableView : GridViewBase
    {
        private readonly List<TableCell> selectedCells = new List<TableCell>();

        public bool AutoWidth { get; set; }

        public bool ShowIndicator { get; set; } = true;

        public bool AllowMasterDetail { get; set; } = true;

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

        public IList<TableCell> SelectedCells
        {
            get { return selectedCells; }
        }

        public TableCell FocusedCell
        {
            get { return Grid == null ? null : NewCell(FocusedRowHandle, Grid.CurrentColumn as GridColumn); }
        }

        private TableCell NewCell(int rowHandle, GridColumn column)
        {
            return new TableCell(rowHandle, column, Grid.GetRow(rowHandle), column == null ? null : Grid.GetCellValue(rowHandle, column));
        }

        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            return new TableViewHitInfo(GetRowHandleByTreeElement(element), null);
        }

        // Removes the row from the grid's ItemsSource.
        public void DeleteRow(int rowHandle)
        {
            if (DataControl != null)
                DataControl.DeleteRow(rowHandle);
        }

        // Columns have no measured content here, so their widths stay as set.
        public void BestFitColumns()
        {
        }
    }
}
