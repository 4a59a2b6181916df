// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.DataViewBase, the view that shows a grid's
// rows and holds its focused row.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataViewBase : Control, DevExpress.Xpf.Printing.IPrintableControl
    {
        public static readonly DependencyProperty FocusedRowHandleProperty = DependencyProperty.Register("FocusedRowHandle", typeof(int), typeof(DataViewBase), new PropertyMetadata(DataControlBase.InvalidRowHandle, (d, e) => ((DataViewBase)d).OnFocusedRowHandleChanged((int)e.NewValue)));

        public event CellValueChangedEventHandler CellValueChanged;

        public event EditorEventHandler HiddenEditor;

        public static bool DisableOptimizedModeVerification { get; set; }

        public DataControlBase DataControl { get; internal set; }

        public MasterRootRowsContainer MasterRootRowsContainer
        {
            get { return new MasterRootRowsContainer(this); }
        }

        /// <summary>
        /// AllowEditing and AllowSorting are plain properties in this stub, so a XAML Binding on
        /// them fails at load, unlike DevExpress, where they are dependency properties.
        /// </summary>
        public bool AllowEditing { get; set; } = true;

        public bool AllowSorting { get; set; } = true;

        public ShowSearchPanelMode ShowSearchPanelMode { get; set; }

        public string SearchColumns { get; set; }

        public string SearchString { get; set; }

        public object FocusedRow
        {
            get { return DataControl == null ? null : DataControl.GetFocusedRow(); }
            set
            {
                if (DataControl != null)
                    FocusedRowHandle = DataControl.GetRowHandleByRow(value);
            }
        }

        public int FocusedRowHandle
        {
            get { return (int)GetValue(FocusedRowHandleProperty); }
            set { SetValue(FocusedRowHandleProperty, value); }
        }

        private void OnFocusedRowHandleChanged(int rowHandle)
        {
            if (DataControl != null)
            {
                DataControl.FocusedRowHandle = rowHandle;
                if (DataControl.FocusedRowHandle != rowHandle)
                    FocusedRowHandle = DataControl.FocusedRowHandle;
            }
        }

        internal void SyncFocusedRowHandle()
        {
            FocusedRowHandle = DataControl.FocusedRowHandle;
        }

        internal void RaiseCellValueChanged(CellValueChangedEventArgs e)
        {
            if (CellValueChanged != null)
                CellValueChanged(this, e);
        }

        internal void RaiseHiddenEditor(EditorEventArgs e)
        {
            if (HiddenEditor != null)
                HiddenEditor(this, e);
        }

        // No cell editor is left open by this view, so there is no pending value to post.
        public bool CommitEditing()
        {
            // Always true in this stub, unlike DevExpress, which posts the value of an open cell
            // editor and gives false when that value fails validation.
            return true;
        }

        // The row of the element the mouse is over: the first element up the tree whose data context
        // is one of the grid's rows.
        public int GetRowHandleByMouseEventArgs(MouseEventArgs e)
        {
            return GetRowHandleByTreeElement(e.OriginalSource as DependencyObject);
        }

        public int GetRowHandleByTreeElement(DependencyObject element)
        {
            for (DependencyObject current = element; current != null && current != this && DataControl != null; current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
            {
                if (current is FrameworkElement fe && fe.DataContext != null)
                {
                    int handle = DataControl.GetRowHandleByRow(fe.DataContext);
                    if (handle != DataControlBase.InvalidRowHandle)
                        return handle;
                }
            }
            return DataControlBase.InvalidRowHandle;
        }
    }
}
