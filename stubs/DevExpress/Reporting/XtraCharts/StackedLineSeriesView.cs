// Stand-in for DevExpress charts: DevExpress.XtraCharts.StackedLineSeriesView, a series drawn as stacked lines.
namespace DevExpress.XtraCharts
{
    public class StackedLineSeriesView : SeriesViewBase
    {
    }
}
