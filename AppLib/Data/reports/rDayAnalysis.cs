using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rDayAnalysis report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rDayAnalysis : XtraReport
    {
        public Report Options { get; }

        public rDayAnalysis(Report options)
        {
            Options = options;
            DisplayName = "rDayAnalysis";
        }
    }
}
