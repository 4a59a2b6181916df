// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridMenuInfo, what a view's context menu was
// opened on.
namespace DevExpress.Xpf.Grid
{
    public class GridMenuInfo
    {
        public GridMenuInfo(GridMenuType menuType, ColumnBase column)
        {
            MenuType = menuType;
            Column = column;
        }

        public GridMenuType MenuType { get; private set; }

        public ColumnBase Column { get; private set; }
    }
}
