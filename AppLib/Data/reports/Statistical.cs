using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The Statistical report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class Statistical : XtraReport
    {
        public Report Options { get; }

        /// <summary>The chart of the statistics, the report's only content.</summary>
        public XRChart xrChart1 { get; } = new XRChart();

        public Statistical(Report options)
        {
            Options = options;
            DisplayName = "Statistical";
            DetailBand detail = new DetailBand();
            detail.Controls.Add(xrChart1);
            Bands.Add(detail);
        }
    }
}
