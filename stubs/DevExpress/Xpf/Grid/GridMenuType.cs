// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridMenuType, where a view's context menu opens.
namespace DevExpress.Xpf.Grid
{
    public enum GridMenuType
    {
        Column,
        RowCell
    }
}
