using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rDeviceListing report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rDeviceListing : XtraReport
    {
        public Report Options { get; }

        public rDeviceListing(Report options)
        {
            Options = options;
            DisplayName = "rDeviceListing";
        }
    }
}
