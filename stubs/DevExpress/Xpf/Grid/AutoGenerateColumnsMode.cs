// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.AutoGenerateColumnsMode, whether a grid makes
// columns from its rows' fields.
namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew
    }
}
