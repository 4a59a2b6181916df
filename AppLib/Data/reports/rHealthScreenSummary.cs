using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rHealthScreenSummary report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rHealthScreenSummary : XtraReport
    {
        public Report Options { get; }

        public rHealthScreenSummary(Report options)
        {
            Options = options;
            DisplayName = "rHealthScreenSummary";
        }
    }
}
