// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridViewBase, the views of a GridControl.
namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Raises ShowGridMenu only for right-clicked cells; DevExpress also raises it for column
    /// headers.
    /// </summary>
    public abstract class GridViewBase : DataViewBase
    {
        public event GridMenuEventHandler ShowGridMenu;

        public bool ShowGroupPanel { get; set; } = true;

        public bool IsRowCellMenuEnabled { get; set; } = true;

        public DataControlPopupMenu GridMenu { get; } = new DataControlPopupMenu();

        internal void RaiseShowGridMenu(GridCellContentPresenter cell)
        {
            if (cell != null)
                ShowGridMenu?.Invoke(cell, new GridMenuEventArgs(GridMenuType.RowCell, cell));
        }

        public GridControl Grid
        {
            get { return DataControl as GridControl; }
        }
    }
}
