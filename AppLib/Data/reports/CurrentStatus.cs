using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The CurrentStatus report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class CurrentStatus : XtraReport
    {
        public Report Options { get; }

        public CurrentStatus(Report options)
        {
            Options = options;
            DisplayName = "CurrentStatus";
        }
    }
}
