using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rDeviceUserListing report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rDeviceUserListing : XtraReport
    {
        public Report Options { get; }

        public rDeviceUserListing(Report options)
        {
            Options = options;
            DisplayName = "rDeviceUserListing";
        }
    }
}
