// Stand-in for DevExpress charts: DevExpress.XtraCharts.ChartTitleCollection, the titles of a chart.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    public class ChartTitleCollection : Collection<ChartTitle>
    {
        public void AddRange(ChartTitle[] titles)
        {
            foreach (ChartTitle title in titles)
                Add(title);
        }
    }
}
