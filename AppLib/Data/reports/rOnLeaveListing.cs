using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rOnLeaveListing report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rOnLeaveListing : XtraReport
    {
        public Report Options { get; }

        public rOnLeaveListing(Report options)
        {
            Options = options;
            DisplayName = "rOnLeaveListing";
        }
    }
}
