// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.ColumnFilterPopupMode, the kind of a column's filter popup.
namespace DevExpress.Xpf.Grid
{
    public enum ColumnFilterPopupMode
    {
        Default,
        ExcelStyle
    }
}
