// Stand-in for DevExpress charts: DevExpress.XtraCharts.ChartTitle, a title of a chart.
namespace DevExpress.XtraCharts
{
    public class ChartTitle
    {
        public string Text { get; set; } = string.Empty;
    }
}
