using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rZoneListing report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rZoneListing : XtraReport
    {
        public Report Options { get; }

        public rZoneListing(Report options)
        {
            Options = options;
            DisplayName = "rZoneListing";
        }
    }
}
