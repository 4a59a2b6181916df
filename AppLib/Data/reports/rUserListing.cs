using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rUserListing report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rUserListing : XtraReport
    {
        public Report Options { get; }

        public rUserListing(Report options)
        {
            Options = options;
            DisplayName = "rUserListing";
        }
    }
}
