// Stand-in for DevExpress WPF charts: DevExpress.Xpf.Charts.ChartHitInfo, the series point under a point
// of a chart.
namespace DevExpress.Xpf.Charts
{
    public class ChartHitInfo
    {
        public ChartHitInfo(SeriesPoint seriesPoint)
        {
            SeriesPoint = seriesPoint;
        }

        public SeriesPoint SeriesPoint { get; private set; }
    }
}
