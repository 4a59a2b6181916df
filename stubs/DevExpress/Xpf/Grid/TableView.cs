// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.TableView, the table layout of a GridControl.
namespace DevExpress.Xpf.Grid
{
    public class TableView : DataViewBase
    {
        public bool AutoWidth { get; set; }

        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowIndicator { get; set; } = true;

        public GridViewNavigationStyle NavigationStyle { get; set; }
    }
}
