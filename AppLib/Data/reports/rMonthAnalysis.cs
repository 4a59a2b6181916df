using AppLib.model;
using DevExpress.XtraReports.UI;

namespace AppLib.Data.reports
{
    /// <summary>The rMonthAnalysis report: its rows are the DataSource its panel hands it; the options it was made with are kept.</summary>
    public class rMonthAnalysis : XtraReport
    {
        public Report Options { get; }

        public rMonthAnalysis(Report options)
        {
            Options = options;
            DisplayName = "rMonthAnalysis";
        }
    }
}
