// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRChart, a chart of a report over its
// DataSource; its document lines are its titles, then its data rows.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraCharts;

namespace DevExpress.XtraReports.UI
{
    public class XRChart : XRControl
    {
        public object DataSource { get; set; }

        public string DataMember { get; set; } = string.Empty;

        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();

        public SeriesBase SeriesTemplate { get; } = new SeriesBase();

        internal override IEnumerable<string[]> DocumentLines()
        {
            return Titles.Select(title => new[] { title.Text }).Concat(DataLines(DataSource, DataMember));
        }
    }
}
