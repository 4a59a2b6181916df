// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.MasterRootRowsContainer, the rows of a master
// view and its detail views, and the one of them that has the focus. Detail views are not shown here,
// so the focus stays in the master view.
namespace DevExpress.Xpf.Grid
{
    public class MasterRootRowsContainer
    {
        public MasterRootRowsContainer(DataViewBase masterView)
        {
            FocusedView = masterView;
        }

        public DataViewBase FocusedView { get; private set; }
    }
}
