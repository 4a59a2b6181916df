using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rAccessLevelListing_User report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rAccessLevelListing_User : XtraReport
    {
        public Report Options { get; }

        public rAccessLevelListing_User(Report options)
        {
            Options = options;
            DisplayName = "rAccessLevelListing_User";
        }
    }
}
