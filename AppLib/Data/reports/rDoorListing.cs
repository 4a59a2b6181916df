using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rDoorListing report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rDoorListing : XtraReport
    {
        public Report Options { get; }

        public rDoorListing(Report options)
        {
            Options = options;
            DisplayName = "rDoorListing";
        }
    }
}
