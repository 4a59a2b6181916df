// Stand-in for DevExpress charts: DevExpress.XtraCharts.SeriesBase, a series of a chart and how it is drawn (View).
namespace DevExpress.XtraCharts
{
    public class SeriesBase
    {
        public SeriesViewBase View { get; set; }
    }
}
