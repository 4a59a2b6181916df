using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rAccessLevelListing_Door report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rAccessLevelListing_Door : XtraReport
    {
        public Report Options { get; }

        public rAccessLevelListing_Door(Report options)
        {
            Options = options;
            DisplayName = "rAccessLevelListing_Door";
        }
    }
}
