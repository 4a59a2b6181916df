// Stand-in for DevExpress charts: DevExpress.XtraCharts.SeriesViewBase, how a series is drawn.
namespace DevExpress.XtraCharts
{
    public abstract class SeriesViewBase
    {
    }
}
