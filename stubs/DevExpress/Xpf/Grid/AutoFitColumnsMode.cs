// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.AutoFitColumnsMode, how a view fits its columns to their content.
namespace DevExpress.Xpf.Grid
{
    public enum AutoFitColumnsMode
    {
        Default,
        Off
    }
}
