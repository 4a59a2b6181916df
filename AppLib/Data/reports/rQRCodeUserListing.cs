using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rQRCodeUserListing report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rQRCodeUserListing : XtraReport
    {
        public Report Options { get; }

        public rQRCodeUserListing(Report options)
        {
            Options = options;
            DisplayName = "rQRCodeUserListing";
        }
    }
}
