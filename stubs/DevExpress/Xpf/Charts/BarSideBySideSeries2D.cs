// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.BarSideBySideSeries2D, a bar series.
namespace DevExpress.Xpf.Charts
{
    public class BarSideBySideSeries2D : Series
    {
    }
}
